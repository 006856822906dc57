/*
 * Speed-keeping level: once the player first reaches speed 30, a 120-second countdown runs in
 * tenths, and the player must stay above 27 and below 48. Time outside that band adds to failTimer
 * in FixedUpdate, and two seconds out of it in a row fail the level, while reaching zero records
 * Level2 in PlayerPrefs. A looping coroutine flashes the bomb between two materials, faster
 * outside 30–45, and the music pitch rises to 1.2 outside that narrower band. Escape toggles pause
 * until the level ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class Bomb : MonoBehaviour
{
    public GameObject bomb;
    public GameObject failCompleteLabel;
    public TextMeshProUGUI fClabelText;
    public TextMeshProUGUI timerText;
    public GameObject pauseLabel;
    public Material bomb1;
    public Material bomb2;
    private MeshRenderer bombRenderer;
    private GameObject player;
    private Rigidbody rg;
    private float wait;
    private int time;
    private bool begin;
    private bool isComplete;
    private bool pause;
    private float failTimer;
    private GameObject music;

    void Start()
    {
        Time.timeScale = 1f;
        bombRenderer = bomb.GetComponent<MeshRenderer>();
        player = GameObject.FindGameObjectWithTag("Player");
        rg = player.GetComponent<Rigidbody>();
        StartCoroutine(BombVisual());

        // 1200 ticks of 0.1 s make 120 s; Timer shows time/10, e.g. 1199 displays 119.9.
        time = 1200;
        begin = false;
        isComplete = false;
        pause = false;
        failTimer = 0f;
        StartCoroutine(Begin());

        music = GameObject.FindGameObjectWithTag("music");
        


    }

    void Update(){

        if(begin == true){
            
            // Both end checks run every frame while begin is true, since Update still runs at time
            // scale 0; failure is checked first, so if both hold in one frame the label reads
            // COMPLETED.
            if(failTimer >= 2f){
                music.GetComponent<AudioSource>().pitch = 1f;
                if(pauseLabel.activeSelf==true){
                    pauseLabel.SetActive(false);
                }
                Time.timeScale = 0f;
                isComplete = true;
                failCompleteLabel.SetActive(true);
                fClabelText.text = "FAILED";
            }
            if(time<= 0){
                music.GetComponent<AudioSource>().pitch = 1f;
                if(pauseLabel.activeSelf==true){
                    pauseLabel.SetActive(false);
                }
                Time.timeScale = 0f;
                isComplete = true;
                PlayerPrefs.SetInt("Level2", 1);
                failCompleteLabel.SetActive(true);
                fClabelText.text = "COMPLETED";
            }
        
            
        }

        if(Input.GetKeyDown(KeyCode.Escape) && !isComplete){
            if(pause==false){
                Time.timeScale = 0f;
                pause = true;
                pauseLabel.SetActive(true);
            }
            else{
                Time.timeScale = 1f;
                pause = false;
                pauseLabel.SetActive(false);
            }
        }
    }

    void FixedUpdate()
    {
      // Before begin or inside 27–48 failTimer goes back to 0, so only a continuous 2 s spell
      // outside the band fails the level.
      if((rg.velocity.magnitude >27f && rg.velocity.magnitude<48f) || begin == false){
        failTimer = 0f;
        music.GetComponent<AudioSource>().pitch = 1f;
      }
      else{
        music.GetComponent<AudioSource>().pitch = 1.2f;
        failTimer += Time.deltaTime;
      }
      // This second check overrides the pitch just set, so the audible band is the narrower 30–45:
      // at speed 28 the player is safe but the music already plays at 1.2.
      if((rg.velocity.magnitude >30f && rg.velocity.magnitude<45f) || begin == false){
        music.GetComponent<AudioSource>().pitch = 1f;
      }
      else{
        music.GetComponent<AudioSource>().pitch = 1.2f;
      }
    }

    IEnumerator BombVisual(){
        while(true){
            // Half-period of the flash: 0.1 s outside 30–45, 0.3 s inside; the waits use scaled
            // time, so flashing stops while paused.
            if(rg.velocity.magnitude < 30f){
                wait = 0.1f;
            }
            else if(rg.velocity.magnitude >=30f && rg.velocity.magnitude <=45f){
                wait = 0.3f;
            }
            else if(rg.velocity.magnitude > 45f){
                wait = 0.1f;
            }
       
                bombRenderer.material = bomb1;
                yield return new WaitForSeconds(wait);
            
                bombRenderer.material = bomb2;
                yield return new WaitForSeconds(wait);
        }
        
    }

     IEnumerator Begin(){
        // Polls every 0.2 s; the fail timer and the countdown do not run until speed first goes
        // past 30.
        while(rg.velocity.magnitude < 30f){
            yield return new WaitForSeconds(0.2f);
        }
        begin = true;
        StartCoroutine(Timer());
    }

    IEnumerator Timer(){
        // Counts in scaled time, so pausing also stops the countdown.
        while(time>0){
            time--;
            float num = time/10f;
            timerText.text = num.ToString();
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void restart(){
        Time.timeScale = 1f;
        SceneManager.LoadScene("Bomb");
    }

    public void quit(){
        Time.timeScale = 1f;
        SceneManager.LoadScene("MainScene");
    }

   
}
