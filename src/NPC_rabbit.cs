/*
 * Drives a wheel-collider car toward the node held in route: each physics step steers toward it,
 * applies rear torque, moves on to a random next node within 5 units, and times any stall to
 * trigger a short reverse. Update only copies the colliders' poses onto the wheel meshes.
 * CurrentRoute exposes the node being driven to, which Level_Rabbit compares with its destination.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Follows its route node by node.
// If a rabbit doesn't move or cannot arrive to a point it will go reverse.
public class NPC_rabbit : MonoBehaviour
{
    public float maxSteer = 35;
    public float maxSpeed = 1500;
    public float torque = 2500;
    public float rayDistance = 5;

    public GameObject route;
    public WheelCollider wheelFL, wheelFR, wheelBL, wheelBR;
    public float brakePower = 100;
    private Rigidbody rg;
    public Transform centerofMass;

    public Transform meshFL;
    public Transform meshFR;
    public Transform meshBL;
    public Transform meshBR;
    private GameObject player;
    public float time;
    private float lockTime;
    private bool goReverse = false;
    // Start is called before the first frame update
    void Start()
    {
        rg = GetComponent<Rigidbody>();
        rg.centerOfMass = centerofMass.localPosition;
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Graphically move wheels
    void Update()
    {
        Vector3 pos = Vector3.zero;
        Quaternion quat = Quaternion.identity;

        wheelFL.GetWorldPose(out pos, out quat);
        meshFL.position = pos;
        meshFL.rotation = quat;

        wheelFR.GetWorldPose(out pos, out quat);
        meshFR.position = pos;
        meshFR.rotation = quat;

        wheelBL.GetWorldPose(out pos, out quat);
        meshBL.position = pos;
        meshBL.rotation = quat;

        wheelBR.GetWorldPose(out pos, out quat);
        meshBR.position = pos;
        meshBR.rotation = quat;
    }
    private void FixedUpdate()
    {
        AutoSteer();
        AutoMotor();
        NextRoute();
        Reverse();
    }
    private void AutoSteer()
    {
        Vector3 rel = transform.InverseTransformPoint(route.transform.position);
        // rel.x divided by rel.magnitude is the sine of the angle to the target: a node 10 right
        // and 10 ahead gives 10 / 14.14 ≈ 0.71, so with maxSteer 35 the wheels turn about 24.7°.
        // While reversing the angle is mirrored.
        float angle = rel.x / rel.magnitude * maxSteer;
        if (!goReverse)
        {
            wheelFL.steerAngle = angle;
            wheelFR.steerAngle = angle;
        }
        else
        {
            wheelFL.steerAngle = -angle;
            wheelFR.steerAngle = -angle;

        }
    }
    private void AutoMotor()
    {
        if (!goReverse)
        {
            // Drive torque is cut when either rear wheel's rpm times 2π exceeds maxSpeed; with
            // 1500 that is above about 238.7 rpm. Reverse torque has no such limit.
            if (wheelBL.rpm * Mathf.PI * 2 > maxSpeed || wheelBR.rpm * Mathf.PI * 2 > maxSpeed)
            {
                wheelBL.motorTorque = 0;
                wheelBR.motorTorque = 0;
            }
            else
            {
                wheelBL.motorTorque = torque;
                wheelBR.motorTorque = torque;
            }
        }
        else
        {
            wheelBL.motorTorque = -torque;
            wheelBR.motorTorque = -torque;
        }
    }
    private void NextRoute()
    {
        // Within 5 units the target becomes a random neighbour of the current node, so the car
        // wanders the node graph.
        if(Vector3.Distance(transform.position, route.transform.position) < 5)
            route = route.GetComponent<NPC_node>().getRandomRoute();
    }
    public void setRoute(GameObject route)
    {
        this.route = route;
    }

    public GameObject CurrentRoute()
    {
        return route;
    }
    private void Reverse()
    {
        // Stall time builds only while the rear-left wheel has no brake torque and speed is under
        // 1; braking or moving resets it. After more than 2 s stalled, a reverse burst starts.
        if (wheelBL.brakeTorque == 0)
        {
            if (rg.velocity.magnitude < 1)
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
        else
        {
            lockTime = 0;
        }
    }

    IEnumerator GoReverse()
    {
        // The flag keeps bursts from overlapping; the one-second wait uses unscaled time, so it
        // also runs out while the game is paused.
        if (!goReverse)
        {
            goReverse = true;
            yield return new WaitForSecondsRealtime(1f);
            goReverse = false;
        }
    }

    // Destroy the NPC when it is farther than 400 from the player
    IEnumerator destroy()
    {
        while (true)
        {
            if (Vector3.Distance(this.gameObject.transform.position, player.transform.position) > 20*20)
            {
                Destroy(this.gameObject);
            }
            yield return new WaitForSecondsRealtime(1f);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // When the hit collider's parent is tagged npc or building the whole parent is destroyed;
        // otherwise only the collider's own object is.
        if (other.gameObject.tag != "ground" && other.gameObject.tag != "rabbit")
        {
            GameObject parent = null;

            if (other.gameObject.transform.parent != null)
                parent = other.gameObject.transform.parent.gameObject;

            if (parent != null && (parent.tag == "npc" || 
                    parent.tag == "building"))
                Destroy(parent);
            else
                Destroy(other.gameObject);
        }
    }
}
