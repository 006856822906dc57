using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
/// <summary>
/// Level timer with Escape pause; P marks the level done.
/// </summary>
public class FacA2Level : MonoBehaviour
{
    public GameObject failCompleteLabel;
    public TextMeshProUGUI fClabelText;

    public TextMeshProUGUI timerText;

    public GameObject pauseLabel;

    bool isComplete;


    int time;

    bool pause;
    // Start is called before the first frame update
    void Start()
    {
        // Resets time scale, which a paused or finished previous scene may have left at zero.
        Time.timeScale = 1;
        time = 0;
        isComplete = false;
        pause = false;
        StartCoroutine(Timer());
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            if (pauseLabel.activeSelf) { pauseLabel.SetActive(false); }
            // P completes the level at once and saves "Level5", the key MissionStarter reads for this
            // level, as done; the pause label is hidden first.
            Time.timeScale = 0;
            isComplete = true;
            PlayerPrefs.SetInt("Level5", 1);
            failCompleteLabel.SetActive(true);
            fClabelText.text = "COMPLETED";
        }

        // After completion Escape is ignored, so the time scale stays at zero.
        if (Input.GetKeyDown(KeyCode.Escape) && !isComplete)
        {
            if (!pause)
            {
                Time.timeScale = 0;
                pause = true;
                pauseLabel.SetActive(true);
            }
            else
            {
                Time.timeScale = 1;
                pause = false;
                pauseLabel.SetActive(false);
            }
        }

    }

    IEnumerator Timer()
    {
        while (true)
        {

            // time counts tenths of a second, so 37 shows as 3.7.
            time++;
            timerText.text = (time / 10f).ToString();
            yield return new WaitForSeconds(.1f);
        }

    }

    public void Exit()
    {
        SceneManager.LoadScene("MainScene");
    }



}
