/*
 * Shows a prompt while the tagged player is within 4 units and loads the FAcA scene if Return is
 * pressed then. Until the player is found, Update looks for it again every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class FAcAStarter : MonoBehaviour
{

    public GameObject enterText;
    float distance = 5;
    GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }
        // With no player found, the prompt is neither shown nor hidden.
        if (player == null) { return; }
        distance = Vector3.Distance(gameObject.transform.position, player.transform.position);

       

        if (distance < 4)
        {
            enterText.SetActive(true);
            if (Input.GetKeyDown(KeyCode.Return))
            {
                SceneManager.LoadScene("FAcA");
            }
        }
        else {
            enterText.SetActive(false);
        }


    }
}
