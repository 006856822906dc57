/*
 * Keeps four audio mixer volumes in step with saved PlayerPrefs values and their UI sliders, and
 * toggles the music object with the M key. Awake and Start load each value (default 1) and send it
 * to the mixer as decibels through Log10(value) * 20, while each Set method applies a new slider
 * value the same way and saves it under the same key.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Audio;

public class Control : MonoBehaviour
{
    GameObject Music;
    /// <summary>
    /// Seconds since the last M toggle; because GetKey fires every frame M is held, this limits the
    /// toggle to once per half second.
    /// </summary>
    private float time;
    public Slider masterSlider;
    public Slider fxSlider;
    public Slider musicSlider;
    public Slider engineSlider;
    public AudioMixer mixer;
    private void Awake()
    {
        time = 0;
        Time.timeScale = 1;
        // An unsaved key reads as 1, which Log10(1) * 20 turns into 0 dB; a saved 0.1 gives -20
        // dB.
        float master = PlayerPrefs.GetFloat("masterValue", 1f);
        float fx = PlayerPrefs.GetFloat("fxValue", 1f);
        float music = PlayerPrefs.GetFloat("musicValue", 1f);
        float engine = PlayerPrefs.GetFloat("engineValue", 1f);

        mixer.SetFloat("MasterVolume", Mathf.Log10(master) * 20);
        mixer.SetFloat("FxVolume", Mathf.Log10(fx) * 20);
        mixer.SetFloat("MusicVolume", Mathf.Log10(music) * 20);
        mixer.SetFloat("EngineVolume", Mathf.Log10(engine) * 20);
        masterSlider.value = master;
        fxSlider.value = fx;
        musicSlider.value = music;
        engineSlider.value = engine;
    }
    void Start()
    {
        Music = GameObject.FindGameObjectWithTag("music");
        float master = PlayerPrefs.GetFloat("masterValue", 1f);
        float fx = PlayerPrefs.GetFloat("fxValue", 1f);
        float music = PlayerPrefs.GetFloat("musicValue", 1f);
        float engine = PlayerPrefs.GetFloat("engineValue", 1f);

        mixer.SetFloat("MasterVolume", Mathf.Log10(master) * 20);
        mixer.SetFloat("FxVolume", Mathf.Log10(fx) * 20);
        mixer.SetFloat("MusicVolume", Mathf.Log10(music) * 20);
        mixer.SetFloat("EngineVolume", Mathf.Log10(engine) * 20);
        masterSlider.value = master;
        fxSlider.value = fx;
        musicSlider.value = music;
        engineSlider.value = engine;
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        if(Input.GetKey(KeyCode.M) && time  > 0.5f)
        {
            if (Music.activeSelf)
            {
                Music.SetActive(false);
            }
            else
            {
                Music.SetActive(true);
            }
            time = 0;
        }
    }
    /// <summary>
    /// Stores the raw slider value, not the decibels, under the key Awake and Start read back.
    /// </summary>
    public void SetMasterVolume(float sliderValue)
    {
        mixer.SetFloat("MasterVolume", Mathf.Log10(sliderValue) * 20);
        PlayerPrefs.SetFloat("masterValue", sliderValue);
    }
    public void SetFxVolume(float fxValue)
    {
        mixer.SetFloat("FxVolume", Mathf.Log10(fxValue) * 20);
        PlayerPrefs.SetFloat("fxValue", fxValue);

    }
    public void SetMusicVolume(float musicValue)
    {
        mixer.SetFloat("MusicVolume", Mathf.Log10(musicValue) * 20);
        PlayerPrefs.SetFloat("musicValue", musicValue);
    }
   public void SetEngineVolume(float engineValue)
    {
        mixer.SetFloat("EngineVolume", Mathf.Log10(engineValue) * 20);
        PlayerPrefs.SetFloat("engineValue", engineValue);
    }
    public void GoToMainMenu() //goto main menu
    {
        // timeScale survives a scene load, so it is reset before MainMenu loads.
        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");
    }
}
