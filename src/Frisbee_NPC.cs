/*
 * Drives an NPC car that chases the object tagged "Player" using wheel colliders. Each physics
 * step it steers toward the player, drives the rear wheels, and reverses for one second after
 * being stuck for over 2 s. Update copies each collider's pose to its wheel mesh. When the player
 * lies close to straight ahead or behind, it calls DiskThrower.FirePublic. When a "disk" object
 * hits it, it raises the static npcGetHit delegate.
 */
using UnityEngine;
using System.Collections;


public class Frisbee_NPC : MonoBehaviour
{
    [SerializeField]
    float torque = 5;
    [SerializeField]
    float maxSteer = 25;
    [SerializeField]
    float turnspeed = 6;
    [SerializeField]
    float brakePower = 500;

    float multiplier;
    [SerializeField]
    AnimationCurve torqueCurve;

    public float rayDistance = 5;


    public WheelCollider wheelFL;
    public WheelCollider wheelFR;
    public WheelCollider wheelBL;
    public WheelCollider wheelBR;
    Rigidbody rg;
    public Transform centerofMass;
    public Transform meshFL;
    public Transform meshFR;
    public Transform meshBL;
    public Transform meshBR;


    GameObject player;
    public float time;
    float lockTime;

    bool goReverse = false;

    float steer;
    float throttle;



    public delegate void NpcGetHit();
    /// <summary>
    /// Static, so FrisbeeManager can subscribe without a reference. It is null when nobody
    /// subscribes, which is why it is checked before the call.
    /// </summary>
    public static NpcGetHit npcGetHit;

    public GameObject getHitAnim;


    void Start()
    {
        rg = GetComponent<Rigidbody>();
        rg.centerOfMass = centerofMass.localPosition;
        player = GameObject.FindGameObjectWithTag("Player");

        // throttle starts at +1 for forward. Only GoReverse changes it, setting -1 for one second.
        multiplier = 500;
        throttle = 1.0f;
    }


    /// <summary>
    /// Visual only: copies each collider's world pose to its mesh every frame, so the meshes follow
    /// the physics wheels.
    /// </summary>
    void Update()
    {
        Vector3 wheelPosition = Vector3.zero;
        Quaternion wheelRotation = Quaternion.identity;

        wheelFL.GetWorldPose(out wheelPosition, out wheelRotation);
        meshFL.position = wheelPosition;
        meshFL.rotation = wheelRotation;

        wheelFR.GetWorldPose(out wheelPosition, out wheelRotation);
        meshFR.position = wheelPosition;
        meshFR.rotation = wheelRotation;

        wheelBL.GetWorldPose(out wheelPosition, out wheelRotation);
        meshBL.position = wheelPosition;
        meshBL.rotation = wheelRotation;

        wheelBR.GetWorldPose(out wheelPosition, out wheelRotation);
        meshBR.position = wheelPosition;
        meshBR.rotation = wheelRotation;
    }


    void FixedUpdate()
    {
        AutoSteer();
        AutoMotor();
        Reverse();
    }

    /// <summary>
    /// localTarget.x divided by its magnitude is the sine of the bearing to the player. For
    /// example, 30° to the right gives 0.5 × 25 = 12.5. Lerp closes turnspeed × step of the gap
    /// each step; with a 0.02 s step that is 12%.
    /// </summary>
    void AutoSteer()
    {
        Vector3 localTarget = transform.InverseTransformPoint(player.transform.position);
        steer = (localTarget.x / localTarget.magnitude) * maxSteer;

        if (!goReverse)
        {
            wheelFL.steerAngle = Mathf.Lerp(wheelFL.steerAngle, steer, Time.deltaTime * turnspeed);
            wheelFR.steerAngle = Mathf.Lerp(wheelFR.steerAngle, steer, Time.deltaTime * turnspeed);
        }
        else
        {
            Vector3 directionToTarget = player.transform.position - transform.position;
            // A dot product below -0.97 means the player is within about 14° of straight behind.
            // There the sine is near 0, so steer is forced to full lock to turn around, and it is
            // negated because the car is backing up.
            if (Vector3.Dot(transform.forward, directionToTarget.normalized) < -0.97f)
            {
                steer = maxSteer;
            }
            wheelFL.steerAngle = Mathf.Lerp(wheelFL.steerAngle, -steer, Time.deltaTime * turnspeed);
            wheelFR.steerAngle = Mathf.Lerp(wheelFR.steerAngle, -steer, Time.deltaTime * turnspeed);
        }

        //throw disk
        if (Mathf.Abs(steer) < 5)
        {
            GetComponent<DiskThrower>().FirePublic();
        }
    }

    void AutoMotor()
    {
        // Adds a constant downward push of 1000 on every step, on top of gravity.
        rg.AddForce(-Vector3.up * 1000);
        time += Time.deltaTime;

        // Forward below speed 120: rear torque is the curve value at the current speed × 500 ×
        // throttle, and any braking is released.
        if (throttle >= 0 && rg.velocity.magnitude < 120)
        {
            wheelBL.motorTorque = throttle * torqueCurve.Evaluate(rg.velocity.magnitude) * multiplier;
            wheelBR.motorTorque = throttle * torqueCurve.Evaluate(rg.velocity.magnitude) * multiplier;

            // If one rear wheel turns more than 100 rpm faster than the other, its torque is cut
            // for this step. For example, BL 600 and BR 450 gives BL 0.
            if (wheelBL.rpm > wheelBR.rpm + 100)
            {
                wheelBL.motorTorque = 0;
            }
            else if (wheelBL.rpm + 100 < wheelBR.rpm)
            {
                wheelBR.motorTorque = 0;
            }

            wheelFL.brakeTorque = 0;
            wheelFR.brakeTorque = 0;
            wheelBL.brakeTorque = 0;
            wheelBR.brakeTorque = 0;
        }
        else if (throttle >= 0 && rg.velocity.magnitude >= 120)
        {
            wheelBL.motorTorque = 0;
            wheelBR.motorTorque = 0;

            wheelFL.brakeTorque = 0;
            wheelFR.brakeTorque = 0;
            wheelBL.brakeTorque = 0;
            wheelBR.brakeTorque = 0;
        }
        else if (Vector3.Dot(transform.forward, rg.velocity) > 3 && throttle < 0)
        {
            wheelBL.motorTorque = 0;
            wheelBR.motorTorque = 0;

            wheelFL.brakeTorque = brakePower * throttle * (rg.velocity.magnitude + 10);
            wheelFR.brakeTorque = brakePower * throttle * (rg.velocity.magnitude + 10);
        }

        else if (throttle < 0)
        {
            wheelBL.motorTorque = throttle * torque * multiplier;
            wheelBR.motorTorque = throttle * torque * multiplier;

            wheelFL.brakeTorque = 0;
            wheelFR.brakeTorque = 0;
            wheelBL.brakeTorque = 0;
            wheelBR.brakeTorque = 0;
        }
    }

    /// <summary>
    /// Counts time spent below speed 3 while throttle is positive; any faster step resets the
    /// count. After more than 2 s it triggers one second of reverse. During reverse throttle is
    /// negative, so the count stays at 0.
    /// </summary>
    void Reverse()
    {
        if (rg.velocity.magnitude < 3 && throttle > 0)
        {
            lockTime += Time.deltaTime;
            if (lockTime > 2)
            {
                StartCoroutine(GoReverse());
                lockTime = 0;
            }
        }
        else
        {
            lockTime = 0;
        }
    }

    /// <summary>
    /// Uses unscaled time, so the second runs out even while Time.timeScale is 0.
    /// </summary>
    IEnumerator GoReverse()
    {
        throttle = -1;
        goReverse = true;
        yield return new WaitForSecondsRealtime(1);
        goReverse = false;
        throttle = 1;
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the disk's position can still be read to
    /// place the hit effect.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag.Equals("disk"))
        {
            if (npcGetHit != null)
            {
                npcGetHit();
            }
            Destroy(collision.gameObject);
            Instantiate(getHitAnim, collision.gameObject.transform.position, Quaternion.identity);
        }
    }
}
