/*
 * Keeps one music object across scene loads. Whenever nothing is playing, it plays a random clip
 * from the list and shows its name for 3 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class MusicPlayer : MonoBehaviour
{
    public AudioClip[] list;
    public TextMeshProUGUI nowPlaying;
    AudioSource source;
    AudioClip currentClip;

    /// <summary>
    /// The tag search counts this object too, so a count above 1 means another music object already
    /// exists and this one is removed.
    /// </summary>
    void Awake()
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("music");
        if (objs.Length > 1)
        {
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(this.gameObject);
    }
    void Start()
    {
        source = GetComponent<AudioSource>();
        source.loop = false;
        source.pitch = 1;
    }

    void Update()
    {
        // Checked every frame, so a new clip starts in the frame after the last one ends. The
        // random pick can repeat the same clip.
        if (!source.isPlaying){
            currentClip = GetRandomClip();
            source.PlayOneShot(currentClip);
            StartCoroutine(showSongName());
        }
    }
    IEnumerator showSongName()
    {
        nowPlaying.text = "Now Playing: " + currentClip.name;
        yield return new WaitForSeconds(3);
        nowPlaying.text = "";
    }

    AudioClip GetRandomClip()
    {
        // The int overload of Random.Range excludes its upper bound, so the index is always from 0
        // to Length - 1.
        return list[Random.Range(0, list.Length)];
    }

}
