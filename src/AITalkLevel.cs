/*
 * Runs a scripted level: a three-second countdown in storyText enables the player and agent
 * components, then FixedUpdate types each entry of strings in turn through the Typer coroutine,
 * which raises typing until the text is shown and a two-second hold has passed. When strings is
 * used up, End hides the wall and road meshes, types two closing lines, drops the player to y = -2
 * in slowed time, records Level6 in PlayerPrefs and freezes time behind failCompleteLabel. Escape
 * toggles a pause through Time.timeScale until isComplete is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class AITalkLevel : MonoBehaviour
{
    public GameObject Player;
    public GameObject AI;
    public GameObject Stad_wall1;
    public GameObject Stad_wall2;
    public GameObject Stad_road;
    private bool pause;
    public GameObject pauseLabel;
    public GameObject failCompleteLabel;
    public TextMeshProUGUI fClabelText;
    public TextMeshProUGUI storyText;
    private bool begin;
    private bool typing;
    private bool isComplete;
    public string[] strings;

    private int stringIndex;

    void Start()
    {
        // Time.timeScale is global and persists across scene loads, so it is set back to 1 in case
        // it was left frozen or slowed.
        Time.timeScale = 1f;
        StartCoroutine(Begin());
    }

    void Update(){
        // Pausing is blocked once isComplete is set, so Escape cannot unfreeze the end screen.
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
        if(begin == true){
            
            // typing is the only gate between lines: a new Typer starts only after the previous
            // one clears the flag. StartCoroutine runs Typer up to its first yield before
            // returning, so the flag is already set on the next physics step.
            if(typing == false ){
                if(stringIndex < strings.Length){
                    StartCoroutine(Typer(strings[stringIndex]));
                    stringIndex++;
                }
                else{
                    // WaitForSeconds counts scaled time, so a paused time scale of 0 would stall
                    // End's waits; the pause is cleared first.
                    if(pause==true){
                        Time.timeScale = 1f;
                        pause = false;
                        pauseLabel.SetActive(false);
                    }
                    // End sets isComplete on its first step, so it starts once even though
                    // FixedUpdate keeps reaching this branch.
                    if(isComplete==false){
                        StartCoroutine(End());
                    }
                    
                }
            }
            
        }
    }


    IEnumerator Begin(){
        storyText.text = "3";
        yield return new WaitForSeconds(1f);

        storyText.text = "2";
        yield return new WaitForSeconds(1f);

        storyText.text = "1";
        yield return new WaitForSeconds(1f);

        // The player and agent scripts stay disabled until the countdown ends; begin then lets
        // FixedUpdate start typing.
        Player.GetComponent<sanddBox_player>().enabled = true;
        AI.GetComponent<AI_Agent>().enabled = true;
        

        begin = true;
    }

      /// <summary>
      /// Adds one character every 0.05 s of scaled time, e.g. a 20-character line takes 1 s plus
      /// the 2 s hold before typing clears.
      /// </summary>
      IEnumerator Typer(string word){
        typing = true;
        char[] chars = word.ToCharArray();
        string typed = "";
        for(int i = 0; i < chars.Length; i++){
            typed += chars[i];
            storyText.text = typed;
            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(2f);
        typing = false;
    }

    public void restart(){
        Time.timeScale = 1f;
        SceneManager.LoadScene("AITalk");
    }

    public void quit(){
        Time.timeScale = 1f;
        SceneManager.LoadScene("MainScene");
    }

     IEnumerator End(){
        isComplete = true;
        // This Typer sets typing at once; the loop below waits for it to clear before the last
        // line.
        StartCoroutine(Typer("AI: WHAT HAPPENS WHEN YOU DON'T HAVE THE PATH?"));
        Stad_wall1.GetComponent<MeshRenderer>().enabled = false;
        Stad_wall2.GetComponent<MeshRenderer>().enabled = false;
        Stad_road.GetComponent<MeshRenderer>().enabled = false;

        while(typing == true){
            yield return new WaitForSeconds(0.1f);
        }

        StartCoroutine(Typer("YOU FALL"));
        // Slowed time stretches the 3 s wait below to about 7.5 s of real time (3 / 0.4).
        Time.timeScale = 0.4f;
        Player.transform.position = new Vector3(Player.transform.position.x, -2f, Player.transform.position.z);

        yield return new WaitForSeconds(3f);
        PlayerPrefs.SetInt("Level6", 1);
        // A time scale of 0 stops physics and any scaled waits behind the end label.
        Time.timeScale = 0f;
        failCompleteLabel.SetActive(true);
    }
}
