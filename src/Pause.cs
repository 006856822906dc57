using UnityEngine;

/// <summary>
/// Toggles pause on Escape by freezing the global time scale.
/// </summary>
public class Pause : MonoBehaviour
{
    private bool pause;
    public GameObject pauseLabel;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(!pause)
            {
                // A zero time scale stops FixedUpdate and scaled waits, but Update still runs, so
                // Escape can resume.
                Time.timeScale= 0.0f;
                pause = true;
                pauseLabel.SetActive(true);
            }
            else
            {
                Time.timeScale= 1.0f;
                pause = false;
                pauseLabel.SetActive(false);

            }
        }
    }
}
