/*
 * Scores drifting and ends the level at a Finish trigger. Each physics step, a slide over 15
 * degrees at speed over 20 adds angle * deltaTime * multiplier to the score. Five seconds of
 * unbroken drift raise the multiplier by one, and five seconds without drifting reset it to 1.
 * Escape toggles pause until the finish. At the finish, the driving script is disabled, all wheels
 * brake, and three seconds later Level5 is saved and the end label shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;




public class DriftCounter : MonoBehaviour
{
    Rigidbody rg;
    float score;
    public WheelCollider colliderFrontLeft;
    public WheelCollider colliderFrontRight;
    public WheelCollider colliderBackLeft;
    public WheelCollider colliderBackRight;

    public GameObject failCompleteLabel;
    public TextMeshProUGUI fClabelText;

    public TextMeshProUGUI scoreText;

    bool isfinish;

    bool pause;

    public GameObject pauseLabel;

    /// <summary>
    /// Seconds of unbroken drift toward the next multiplier step; this also fills multpSlider from
    /// 0 to 5.
    /// </summary>
    float drifttime;
    float notdrifttime;
    int multiplier;

    public Slider multpSlider;

    public TextMeshProUGUI multpText;
    // Start is called before the first frame update
    void Start()
    {
        Time.timeScale = 1;
        rg = GetComponent<Rigidbody>();

        score = 0;

        isfinish = false;

        pause = false;

        drifttime = 0f;
        notdrifttime = 0f;

        multiplier = 1;
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape) && !isfinish)
        {

            if (!pause)
            {
                Time.timeScale = 0;
                pause = true;
                pauseLabel.SetActive(true);
            }
            else
            {
                Time.timeScale = 1;
                pause = false;
                pauseLabel.SetActive(false);
            }
        }
    }
    private void FixedUpdate()
    {

        float angle = Vector3.Angle(transform.forward, rg.velocity - transform.forward);
        // Rolling straight back, as at rest or in reverse, is no slide.
        angle = Mathf.Min(angle, 180 - angle);

        if (angle > 15)
        {
            if (rg.velocity.magnitude > 20)
            {

                // For example, a 30 degree slide for 0.02 s at X2 adds 1.2 points. The label shows
                // the score with the fraction cut off.
                score += angle * Time.deltaTime * multiplier;
                scoreText.text = ((int)score).ToString();
                drifttime += Time.deltaTime;
                notdrifttime = 0;
                multpSlider.value = Mathf.Min(drifttime, 5);

            }
            else { drifttime = 0; notdrifttime += Time.deltaTime; multpSlider.value = 0; }
        }
        else { drifttime = 0; notdrifttime += Time.deltaTime; multpSlider.value = 0; }

        // drifttime goes back to zero after each raise, so each further step needs another full
        // five seconds.
        if (drifttime >= 5)
        {
            multiplier += 1;
            drifttime = 0;
            multpText.text = "X" + multiplier.ToString();
        }

        if (notdrifttime >= 5)
        {
            multiplier = 1;
            notdrifttime = 0;
            multpText.text = "X" + multiplier.ToString();
        }
    }


    private void OnTriggerEnter(Collider other)
    {
        // isfinish stops a second trigger entry from starting Finish again.
        if (other.gameObject.tag.Equals("Finish") && !isfinish)
        {
            StartCoroutine(Finish());
        }
    }

    IEnumerator Finish()
    {
        isfinish = true;

        // The driving script is disabled first, so its FixedUpdate no longer overwrites the
        // torques set here.
        GetComponent<DontHitPlayer>().enabled = false;
        colliderBackLeft.motorTorque = 0;
        colliderBackRight.motorTorque = 0;
        colliderFrontLeft.brakeTorque = 2000;
        colliderFrontRight.brakeTorque = 2000;

        colliderBackLeft.brakeTorque = 2000;
        colliderBackRight.brakeTorque = 2000;



        // The car brakes for three seconds before the result is saved and shown.
        yield return new WaitForSeconds(3);

        PlayerPrefs.SetInt("Level5", 1);

        failCompleteLabel.SetActive(true);
        fClabelText.text = "YOU LOOK LONELY";
    }
    public void Exit()
    {
        fClabelText.text = "LOADING";
        SceneManager.LoadScene("MainScene");
    }
}
