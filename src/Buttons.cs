/*
 * Runs the main menu. Awake restores a saved resolution, and Save writes the current resolution
 * back to PlayerPrefs under the same keys. The level buttons pass a scene name to one loading
 * coroutine, which starts the load and animates three dots until it finishes. The options buttons
 * swap which menu objects are visible, and the resolution buttons apply a size at once without
 * storing it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class Buttons : MonoBehaviour
{

    [Header("Start Game")]
    public GameObject loading;
    public GameObject header;
    public GameObject dot1;
    public GameObject dot2;
    public GameObject dot3;
    public GameObject optionsLabel;
    public GameObject BeginButton;
    public GameObject OptionsButton;
    public GameObject QuitButton;
    /// <summary>
    /// Runs only when a "width" key exists. "F" is 1 for fullscreen and 2 for windowed, as written
    /// by Save. Any other value, such as the 0 that GetInt returns when "F" is missing, leaves the
    /// resolution as it is.
    /// </summary>
    private void Awake()
    {
        if (PlayerPrefs.HasKey("width"))
        {
            int width = PlayerPrefs.GetInt("width");
            int height = PlayerPrefs.GetInt("height");
            int fullScreen = PlayerPrefs.GetInt("F");

            if (fullScreen == 1)
            {
                Screen.SetResolution(width, height, true);
            }
            else if (fullScreen == 2)
            {
                Screen.SetResolution(width, height, false);
            }
        }
    }
    public void playGame()
    {
        StartCoroutine(LoadGame("MainScene"));
    }
    public void Level1()
    {
        StartCoroutine(LoadGame("Rabbit"));
    }
    public void Level2()
    {
        StartCoroutine(LoadGame("Bomb"));
    }
    public void Level3()
    {
        StartCoroutine(LoadGame("Drift"));
    }
    public void Level4()
    {
        StartCoroutine(LoadGame("FAcA_2"));
    }
    public void Level5()
    {
        StartCoroutine(LoadGame("Frisbee"));
    }
    public void Level6()
    {
        StartCoroutine(LoadGame("AITalk"));
    }
    public void Level7()
    {
        StartCoroutine(LoadGame("BusDriver"));
    }
    /// <summary>
    /// The async load starts before the UI changes, so the scene loads while the coroutine
    /// animates. With the default Single load mode, this object is unloaded with the old scene, and
    /// that ends the coroutine.
    /// </summary>
    IEnumerator LoadGame(string scene)
    {
        AsyncOperation op =  SceneManager.LoadSceneAsync(scene);
        header.SetActive(false);
        loading.SetActive(true);

        // One cycle takes 2.5 s: a dot appears every 0.5 s, then all three are hidden for 1 s.
        // isDone is checked only at the start of each cycle.
        while (!op.isDone)
        {
            dot1.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            dot2.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            dot3.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            dot1.SetActive(false);
            dot2.SetActive(false);
            dot3.SetActive(false);
            yield return new WaitForSeconds(1);
        }
    }

    public void Exit()
    {
        Application.Quit();
    }
    /// <summary>
    /// Options hides the three main buttons and shows the options label. OptionsBack undoes exactly
    /// these four changes, so the two must be edited together.
    /// </summary>
    public void Options()
    {
        BeginButton.SetActive(false);
        QuitButton.SetActive(false);
        optionsLabel.SetActive(true);
        OptionsButton.SetActive(false);
    }
    public void OptionsBack()
    {
        BeginButton.SetActive(true);
        QuitButton.SetActive(true);
        optionsLabel.SetActive(false);
        OptionsButton.SetActive(true);
    }

    /// <summary>
    /// Each SetRes method takes effect at once but is lost on restart unless Save is called
    /// afterwards.
    /// </summary>
    public void SetRes800600W()
    {
        Screen.SetResolution(800, 600, false);
    }
    public void SetRes800600F()
    {
        Screen.SetResolution(800, 600, true);
    }
    public void SetRes1366768W()
    {
        Screen.SetResolution(1366, 768, false);
    }
    public void SetRes1366768F()
    {
        Screen.SetResolution(1366, 768, true);
    }

    public void SetRes19201080F()
    {
        Screen.SetResolution(1920, 1080, true);
    }

    /// <summary>
    /// Removes every key, including the saved resolution and the LevelN progress keys that
    /// MissionStarter reads. After this, MissionStarter goes back to the first level.
    /// </summary>
    public void ResetEvrthg()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Stores the actual Screen size, not a requested one. Windowed is stored as 2 rather than 0,
    /// so Awake can tell it apart from a missing key.
    /// </summary>
    public void Save()
    {
        PlayerPrefs.SetInt("width", Screen.width);
        PlayerPrefs.SetInt("height", Screen.height);
        if (Screen.fullScreen)
        {
            PlayerPrefs.SetInt("F", 1);
        }
        else
        {
            PlayerPrefs.SetInt("F", 2);
        }
    }




}
