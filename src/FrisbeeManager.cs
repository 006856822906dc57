/*
 * Referees the frisbee duel. It listens to the static hit delegates of the player and the NPC, and
 * each hit takes 20 from a health of 100, so the fifth hit ends the round. A 3-second countdown
 * keeps both controllers disabled before play. The end of a round freezes time and shows a result
 * label. Beating the NPC stores the "Level4" key that MissionStarter checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class FrisbeeManager : MonoBehaviour
{
    [Header("UI Elements")]
    public Slider playerSlider;
    public Slider npcSlider;
    public GameObject failCompleteLabel;
    public TextMeshProUGUI fClabelText;
    public TextMeshProUGUI CountdownText;
    public GameObject pauseLabel;
    int playerHealth;
    int npcHealth;

    [Header("Players")]
    public GameObject player;
    public GameObject npc;
    /// <summary>
    /// The delegates are static and outlive this scene, so each += here is paired with a -= in
    /// OnDisable. Without it, a reload would leave handlers bound to a destroyed manager.
    /// </summary>
    void OnEnable()
    {
        Player_DiskThrower.playerGetHit += _playerGetsHit;
        Frisbee_NPC.npcGetHit += _npcGetsHit;
    }
    void OnDisable()
    {
        Player_DiskThrower.playerGetHit -= _playerGetsHit;
        Frisbee_NPC.npcGetHit -= _npcGetsHit;
    }
    /// <summary>
    /// StartCoroutine runs Begin up to its first yield, showing "3", before the controllers are
    /// disabled. Both are re-enabled only after the countdown.
    /// </summary>
    void Start()
    {
        playerHealth = 100;
        npcHealth = 100;

        StartCoroutine(Begin());
        player.GetComponent<sanddBox_player>().enabled = false;
        npc.GetComponent<Frisbee_NPC>().enabled = false;
    }

    /// <summary>
    /// Shows 3, 2 and 1 for one second each. After the third wait, time is 0, the text is hidden
    /// and both controllers start.
    /// </summary>
    IEnumerator Begin()
    {
        int time = 3;
        while (time>0)
        {
            CountdownText.text = time.ToString();
            time--;
            yield return new WaitForSeconds(1);
        }
        CountdownText.gameObject.SetActive(false);
        player.GetComponent<sanddBox_player>().enabled = true;
        npc.GetComponent<Frisbee_NPC>().enabled = true;
    }

    /// <summary>
    /// Health goes 100, 80, 60, 40, 20, shown as slider values 0.8 down to 0.2. The fifth hit
    /// reaches 0, hides the pause label so it cannot overlap the result, and stops time.
    /// </summary>
    void _playerGetsHit()
    {
        playerHealth -= 20;
        if (playerHealth <= 0)
        {
            playerSlider.value = 0;
            if (pauseLabel.activeSelf)
            {
                pauseLabel.SetActive(false);
            }
            Time.timeScale = 0;
            failCompleteLabel.SetActive(true);
            fClabelText.text = "FAILED";

        }
        else
        {
            playerSlider.value = playerHealth / 100.0f;
        }
    }
    void _npcGetsHit()
    {
        npcHealth -= 20;
        if (npcHealth <= 0)
        {
            npcSlider.value = 0;
            if (pauseLabel.activeSelf)
            {
                pauseLabel.SetActive(false);
            }
            Time.timeScale = 0;
            failCompleteLabel.SetActive(true);
            fClabelText.text = "COMPLETED";

            // Only the presence of this key matters to MissionStarter; the value 1 is never read
            // there.
            PlayerPrefs.SetInt("Level4",1);
        }
        else
        {
            npcSlider.value = npcHealth / 100.0f;
        }
    }

    /// <summary>
    /// Time.timeScale is global and survives scene loads. Both exits reset it from the end-of-round
    /// 0 so the next scene is not frozen.
    /// </summary>
    public void QuitButton()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("MainScene");
    }
    public void restart()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("Frisbee");

    }
}
