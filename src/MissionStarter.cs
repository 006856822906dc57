/*
 * Picks the first level whose "Level1"…"Level6" key is missing from PlayerPrefs, checked in that
 * order. When all six exist it picks "FAcA". Only whether a key exists matters. The scene loads
 * when the player is within 4 units and presses Return.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MissionStarter : MonoBehaviour
{

    public GameObject enterText;
    GameObject player;
    string sceneName;
    void Start()
    {
        player = GameObject.FindWithTag("Player");

        if (!PlayerPrefs.HasKey("Level1")) {
            sceneName = "Rabbit";
        } 
        else if (!PlayerPrefs.HasKey("Level2"))
        {
            sceneName = "Bomb";
        }
        else if (!PlayerPrefs.HasKey("Level3"))
        {
            sceneName = "Drift";
        }
        else if (!PlayerPrefs.HasKey("Level4"))
        {
            sceneName = "Frisbee";
        }
        else if (!PlayerPrefs.HasKey("Level5"))
        {
            sceneName = "FAcA_2";
        }
        else if (!PlayerPrefs.HasKey("Level6"))
        {
            sceneName = "AITalk";
        }
        else
        {
            sceneName = "FAcA";
        }
    }


    /// <summary>
    /// Looks the player up again on every frame until one is found, so a player spawned after Start
    /// is still picked up.
    /// </summary>
    void Update()
    {
        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }
        if (player != null && Vector3.Distance(transform.position, player.transform.position) < 4)
        {
            enterText.SetActive(true);
            if (Input.GetKeyDown(KeyCode.Return))
            {
                SceneManager.LoadScene(sceneName);
            }
        }
        else
        {
            enterText.SetActive(false);
        }
    }
}
