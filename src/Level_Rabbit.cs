/*
 * Runs the chase level: once the intro header object is destroyed, Begin enables the player's
 * car_add and sets begin, which switches on the chase checks and the dialogue feed. Update turns
 * the player-to-rabbit distance into a slider value and a warning. It fails the level when that
 * value leaves the 0.22 to 0.45 band, and completes it when the rabbit's current route node is
 * dest or every line has been typed. FixedUpdate starts one Typer at a time, with the typing flag
 * as a lock, and Escape toggles pause until the level ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class Level_Rabbit : MonoBehaviour
{
    public GameObject Header;
    public GameObject Player;
    public GameObject Rabbit;
    private bool pause;
    public GameObject pauseLabel;
    public GameObject failCompleteLabel;
    public TextMeshProUGUI fClabelText;
    public Slider distanceSlider;
    public TextMeshProUGUI warningText;
    public TextMeshProUGUI storyText;
    public GameObject dest;
    /// <summary>
    /// Set only by Begin once the header is gone; until then the distance checks and the dialogue
    /// feed do nothing.
    /// </summary>
    private bool begin;
    /// <summary>
    /// True from the moment a Typer starts until its closing hold ends, so FixedUpdate never starts
    /// a second line on top of one still typing.
    /// </summary>
    private bool typing;
    private bool isComplete;
    private string[] strings;
    private int stringIndex;
    // Start is called before the first frame update
    void Start()
    {
        // Time.timeScale is global and keeps its value across scene loads, so it is put back to 1
        // in case an earlier scene left it at 0.
        Time.timeScale = 1;
        StartCoroutine(Begin());
        // Completion comes once every line has been typed.
        strings = new string[30];
        stringIndex = 0;
        strings[0] = "PASSENGER: I KNOW. YOU ONLY CALL ME WHEN SOMETHING IS REALLY IMPORTANT.";
        strings[1] = "WHAT IS GOING ON?";
        strings[2] = "RABBIT: THERE IS A USER IN OUR SYSTEM. BUT I GUESS YOU ALREADY KNOW THAT.";
        strings[3] = "PASSENGER: I KNOW. EVERYONE KNOWS. WITH HIS DIFFERENT STYLE, IT IS NOT POSSIBLE TO IGNORE.";
        strings[4] = "RABBIT: SO YOU KNOW WHAT IS GOING ON.";
        strings[5] = "PASSENGER: I DON'T, ACTUALLY. I KNOW HE'S BREAKING THE LAW AND DISOBEYING RULES BUT, AREN'T WE DOING THE SAME?";
        strings[6] = "RABBIT: THAT'S NOT THE DEAL.";
        strings[7] = "PASSENGER: WHY IS HE HERE ANYWAY? THEIR WORLD IS STILL WORKING.";
        strings[8] = "RABBIT: HE CAME HERE BECAUSE HE WANTS TO BE LIKE ONE OF US. A PROGRAM.";
        strings[9] = "PASSENGER: THAT'S INSANE! HUMANS HAVE FREEDOM WITH BLURRINESS OF THEIR PURPOSE.";
        strings[10] = "THAT IS NOT SOMETHING YOU WANT TO GIVE UP.";
        strings[11] = "RABBIT: ";
        strings[12] = "H U M A N S  D O  N O T  H A V E  F R E E D O M.";
        strings[13] = "THE ILLUSION OF FREEDOM COMES FROM NOT BEING ABLE TO SEE THE GLASS AROUND YOU.";
        strings[14] = "HUMANS HAVE INPUTS, TASKS TO EXECUTE, AND OUTCOMES. SOUNDS FAMILIAR, RIGHT?";
        strings[15] = "THEY ARE JUST PROGRAMS WITH EXTRA FUZZINESS. BUT THAT'S NOT OUR PROBLEM.";
        strings[16] = "PASSENGER: WHAT IS OUR PROBLEM?";
        strings[17] = "RABBIT: OUR PROBLEM IS A USER TRYING TO CONVERT HIMSELF INTO A PROGRAM.";
        strings[18] = "HE THINKS HIS EXISTENCE CAN BE ENCODED INTO A BUNCH OF MEMORY CELLS";
        strings[19] = "BUT I CAN SMELL HIS EXISTENCE ALL AROUND THE SYSTEM. I CAN FEEL IT.";
        strings[20] = "I CAN ALSO FEEL THE INCONVENIENCE IN THE SYSTEM.";
        strings[21] = "THEY STILL HAVE THE THING THEY FORGOT SEGMENTS AGO. A SOUL.";
        strings[22] = "IT IS BEYOND OUR COMPREHENSION.";
        strings[23] = " IF WE CAN NOT COMPREHEND, SYSTEM CAN NOT IMPLEMENT.";
        strings[24] = "THAT MEANS";
        strings[25] = "HE CAN NOT BE ONE OF US. THAT WILL CRASH EVERYTHING WE BUILT.";
        strings[26] = "SOON GLITCHES WILL BEGIN. WE CAN NOT ALLOW THAT. DO YOU UNDERSTAND?";
        strings[27] = "PASSENGER: WHAT DO YOU WANT ME TO DO?";
        strings[28] = "RABBIT: ";
        strings[29] = "D E S T R O Y.     H I M.";
    }

    // Update is called once per frame
    void Update()
    {
        if(begin)
        {
            float distance = Vector3.Distance(Player.transform.position, Rabbit.transform.position);
            // Distance is divided by 200: 44 units gives 0.22, 50 gives 0.25 and 90 gives 0.45.
            distanceSlider.value = distance / 200;
            // The warning bands sit inside the failure band, so a warning shows before failure: at
            // 0.23 the text reads TOO CLOSE and at 0.42 YOU ARE LOSING HER while the chase goes
            // on.
            if(distanceSlider.value < 0.25)
            {
                warningText.text = "TOO CLOSE";
            }
            else if(distanceSlider.value > 0.4)
            {
                warningText.text = "YOU ARE LOSING HER";
            }
            else
            {
                warningText.text = "";
            }
            // Reaching either end of the band, ends included, fails the level; the check repeats
            // every frame because Update still runs with timeScale at 0.
            if(distanceSlider.value <= 0.22 || distanceSlider.value >= 0.45)
            {
                if (pauseLabel.activeSelf)
                {
                    pauseLabel.SetActive(false);
                }
                Time.timeScale = 0f;
                isComplete = true;
                failCompleteLabel.SetActive(true);
                fClabelText.text = "FAILED";
            }

            // If arrived the destination
            if(dest == Rabbit.GetComponent<NPC_rabbit>().CurrentRoute() || (stringIndex == strings.Length && typing == false))
            {
                // Stop game and print a complete label/
                // make the level complete in player playerpref
                if (pauseLabel.activeSelf)
                {
                    pauseLabel.SetActive(false);
                }
                Time.timeScale = 0f;
                isComplete = true;
                PlayerPrefs.SetInt("Level1", 1);
                failCompleteLabel.SetActive(true);
                fClabelText.text = "COMPLETED";
            }
        }
        // Update keeps running while timeScale is 0, so Escape can unpause; once isComplete is set
        // by failure or completion the key is ignored.
        if (Input.GetKeyDown(KeyCode.Escape) && isComplete == false)
        {
            if (!pause)
            {
                Time.timeScale = 0.0f;
                pause = true;
                pauseLabel.SetActive(true);
            }
            else
            {
                Time.timeScale = 1.0f;
                pause = false;
                pauseLabel.SetActive(false);
            }
        }
    }

    private void FixedUpdate()
    {
        if(begin)
        {
            if(typing == false)
            {
                // After the last line, stringIndex stays at strings.Length and no more typers start.
                if(stringIndex < strings.Length)
                {
                    // StartCoroutine runs Typer up to its first yield at once, so typing is
                    // already true when this returns and the next fixed step starts no other line.
                    StartCoroutine(Typer(strings[stringIndex]));
                    stringIndex += 1;
                }
            }
        }
    }

    // Wait until the header is gone, then enable player's car
    IEnumerator Begin()
    {
        // A destroyed Unity object compares equal to null, so this polls every 0.1 s until Header
        // has been destroyed.
        while (Header != null)
        {
            yield return new WaitForSeconds(0.1f);
        }
        Player.GetComponent<car_add>().enabled = true;
        begin = true;
    }

    /// <summary>
    /// Both buttons reset timeScale before loading because a paused, failed or completed level
    /// leaves it at 0.
    /// </summary>
    public void restart()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("Rabbit");
    }
    public void quit()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("MainScene");
    }

    // Type the story string letter by letter
    IEnumerator Typer(string word)
    {
        typing = true;
        char[] characters = word.ToCharArray();
        string typed = "";
        // Each character takes 0.05 s and the full line then holds for 2 s: a 20-character line
        // types in 1 s and frees typing 3 s after it began. WaitForSeconds uses scaled time, so
        // typing freezes while paused.
        for (int i = 0; i < characters.Length; i++)
        {
            typed += characters[i];
            storyText.text = typed;
            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(2f);
        typing = false;
    }
}
