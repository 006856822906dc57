/*
 * Sets the engine pitch from rigidbody speed every frame: minPitch below minSpeed, maxPitch above
 * maxSpeed, and minPitch plus speed / 50 in between.
 */
using UnityEngine;

public class EngineSound : MonoBehaviour
{

    Rigidbody rg;
    AudioSource audioSource;

    public float minSpeed;
    public float maxSpeed;

    public float minPitch;
    public float maxPitch;

    float speed;
    float pitch;
    void Start()
    {
        rg = GetComponent<Rigidbody>();
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

        speed = rg.velocity.magnitude;
        // For example, speed 25 gives minPitch + 0.5. At exactly minSpeed or maxSpeed no branch
        // matches, so the pitch stays as it was.
        pitch = rg.velocity.magnitude / 50;

        if (speed < minSpeed)
        { audioSource.pitch = minPitch; }

        if (speed > minSpeed && speed < maxSpeed)
        {
            audioSource.pitch = minPitch + pitch;
        }

        if (speed > maxSpeed)
        {
            audioSource.pitch = maxPitch;
        }
    }
}
