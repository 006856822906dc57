/*
 * Drives a traffic car along a graph of NPC_node waypoints. It steers straight at the current
 * target and picks a random next target within 3 units. It brakes when raycasts find a car tagged
 * "npc" and reverses briefly when stuck. The car removes itself when over 400 units from the
 * player, when blocked by another car for over 10 s, or when it touches one in its first 2 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPC_car : MonoBehaviour
{
    public GameObject route;
    public Transform sensor1;
    public Transform sensor2;
    public Transform sensor3;
    public float maxSteer = 35;
    public float maxSpeed = 1500;
    public float rayDistance = 5;
    public float brakePower = 100;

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

    bool isFalseinit = true;
    void Start()
    {
        rg = GetComponent<Rigidbody>();
        rg.centerOfMass = centerofMass.localPosition;
        player = GameObject.FindGameObjectWithTag("Player");
        StartCoroutine(destroy());
        StartCoroutine(falseInit());
    }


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


    /// <summary>
    /// The order matters: Brake runs after AutoMotor, so its zero torque overrides drive when
    /// blocked. Reverse then sees the brake torque Brake just set.
    /// </summary>
    void FixedUpdate()
    {
        AutoSteer();
        AutoMotor();
        NextRoute();
        Brake();
        Reverse();
    }

    /// <summary>
    /// Same sine-based bearing as the chase car, but with maxSteer 35 and applied at once with no
    /// smoothing. For example, 30° right gives 17.5°.
    /// </summary>
    void AutoSteer()
    {
        Vector3 localTarget = transform.InverseTransformPoint(route.transform.position);
        float steer = (localTarget.x / localTarget.magnitude) * maxSteer;
        if (!goReverse)
        {
            wheelFL.steerAngle = steer;
            wheelFR.steerAngle = steer;
        }
        else
        {
            wheelFL.steerAngle = -steer;
            wheelFR.steerAngle = -steer;
        }
    }

    void AutoMotor()
    {
        if (!goReverse)
        {
            // rpm × 2π is radians per minute, compared with maxSpeed, which also serves as the
            // drive torque. With 1500 the cutoff is about 239 rpm.
            if (wheelBL.rpm * Mathf.PI * 2 > maxSpeed || wheelBR.rpm * Mathf.PI * 2 > maxSpeed)
            {
                wheelBL.motorTorque = 0;
                wheelBR.motorTorque = 0;
            }
            else
            {
                wheelBL.motorTorque = maxSpeed;
                wheelBR.motorTorque = maxSpeed;
            }
        }
        else
        {
            // Reverse drives at full negative torque and ignores the rpm limit.
            wheelBL.motorTorque = -maxSpeed;
            wheelBR.motorTorque = -maxSpeed;
        }
    }

    void NextRoute()
    {
        if (Vector3.Distance(transform.position, route.transform.position) < 3)
        {
            // The new target is a random entry of the reached node's targets list. A node with an
            // empty list throws here.
            route = route.GetComponent<NPC_node>().getRandomRoute();
        }
    }

    void Brake()
    {
        // The side rays are turned ±15° about the car's up axis and reach 0.3 × rayDistance (1.5
        // with the default 5). The centre ray reaches the full distance. || stops at the first ray
        // that hits, so hit describes that ray.
        if (Physics.Raycast(sensor1.position, Quaternion.AngleAxis(15, transform.up) * transform.forward, out RaycastHit hit, rayDistance * 0.3f) ||
            Physics.Raycast(sensor2.position, transform.forward, out hit, rayDistance) ||
            Physics.Raycast(sensor3.position, Quaternion.AngleAxis(-15, transform.up) * transform.forward, out hit, rayDistance * 0.3f))
        {
            // Only "npc" cars cause braking and add to the blocked timer. Any other hit, or no
            // hit, releases the brakes and resets the timer to 0.
            if (hit.collider.tag == "npc")
            {
                wheelBL.motorTorque = 0;
                wheelBR.motorTorque = 0;

                wheelFL.brakeTorque = brakePower;
                wheelFR.brakeTorque = brakePower;
                wheelBL.brakeTorque = brakePower;
                wheelBR.brakeTorque = brakePower;
                time += Time.deltaTime;
            }
            else
            {
                wheelFL.brakeTorque = 0;
                wheelFR.brakeTorque = 0;
                wheelBL.brakeTorque = 0;
                wheelBR.brakeTorque = 0;
                time = 0;
            }
        }

        else
        {
            wheelFL.brakeTorque = 0;
            wheelFR.brakeTorque = 0;
            wheelBL.brakeTorque = 0;
            wheelBR.brakeTorque = 0;
            time = 0;
        }

        // Over 10 s of continuous blocking schedules the car's removal 3 s later.
        if (time > 10)
        {
            Destroy(gameObject, 3f);
        }
        Debug.DrawRay(sensor3.position, Quaternion.AngleAxis(-15, transform.up) * transform.forward * 10);
    }


    public void setRoute(GameObject route)
    {
        this.route = route;
    }


    /// <summary>
    /// Stuck means brakes released and speed below 1 for over 2 s. Waiting behind another car sets
    /// brakes, so it never counts as stuck.
    /// </summary>
    void Reverse()
    {
        if (wheelBL.brakeTorque == 0 && rg.velocity.magnitude < 1)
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
    /// The guard keeps a second call from starting an overlapping reverse while one is running.
    /// </summary>
    IEnumerator GoReverse()
    {
        if (!goReverse)
        {
            goReverse = true;
            yield return new WaitForSecondsRealtime(1);
            goReverse = false;
        }
    }

    /// <summary>
    /// Checks the distance to the player every 3 s of unscaled time.
    /// </summary>
    IEnumerator destroy()
    {
        while (true)
        {
            if (Vector3.Distance(gameObject.transform.position, player.transform.position) > 400)
            {
                Destroy(gameObject);
            }
            yield return new WaitForSecondsRealtime(3);
        }
    }

    IEnumerator falseInit ()
    {
        yield return new WaitForSecondsRealtime(2);
        isFalseinit = false;
    }
    /// <summary>
    /// A collision with another "npc" car during the first 2 s counts as a spawn overlap. Clearing
    /// the flag makes this run only once.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "npc" && isFalseinit)
        {
                isFalseinit = false;
                StartCoroutine(fixFalseInit());
            
        }
    }

    IEnumerator fixFalseInit()
    {
        // Drops the car to y -10 at once, clearing it from the other car, then destroys it 3 s
        // later.
        gameObject.transform.position = new Vector3(transform.position.x, -10, transform.position.z);
        yield return new WaitForSeconds(3);
        Destroy(gameObject);
    }

}
