/*
 * Drives the player's car from the Vertical and Horizontal axes through four wheel colliders, with
 * rear-wheel drive, front-wheel braking and a Space handbrake. Update re-applies the centre of
 * mass and copies each collider's pose onto its wheel mesh. Each physics step pushes the body
 * down, eases the steering toward the input, then takes exactly one of four branches by throttle
 * sign and speed. Every branch sets all four brake torques, so braking from an earlier step never
 * lingers. The handbrake is applied last and overrides the rear brakes for that step.
 */
using UnityEngine;

public class sanddBox_player : MonoBehaviour
{
    [SerializeField] private float torque = 5f;
    [SerializeField] private float maxSteer = 25f;
    [SerializeField] private float turnspeed = 6f;
    [SerializeField] private float brakePower = 500f;
    public Transform wheelFrontleft;
    public Transform wheelFrontRight;
    public Transform wheelBackLeft;
    public Transform wheelBackRight;
    public Transform centerOfmass;
    public WheelCollider colliderFrontLeft;
    public WheelCollider colliderFrontRight;
    public WheelCollider colliderBackLeft;
    public WheelCollider colliderBackRight;

    [SerializeField] private AnimationCurve torqueCurve;
    private Rigidbody rg;
    private float multiplier;
    private float time;
    private float speed;
    // Start is called before the first frame update
    void Start()
    {
        // timeScale is global across scene loads, so it is reset to 1 here.
        Time.timeScale = 1;
        rg = GetComponent<Rigidbody>();
        rg.centerOfMass = centerOfmass.localPosition;
        multiplier = 500;
        time = 0;
    }

    // Update is called once per frame
    void Update()
    {
        rg.centerOfMass = centerOfmass.localPosition;
        Vector3 pos = Vector3.zero;
        Quaternion quat = Quaternion.identity;

        colliderFrontLeft.GetWorldPose(out pos, out quat);
        wheelFrontleft.position = pos;
        wheelFrontleft.rotation = quat;

        colliderFrontRight.GetWorldPose(out pos, out quat);
        wheelFrontRight.position = pos;
        wheelFrontRight.rotation = quat * Quaternion.Euler(0, 0, 0);

        colliderBackLeft.GetWorldPose(out pos, out quat);
        wheelBackLeft.position = pos;
        wheelBackLeft.rotation = quat;

        colliderBackRight.GetWorldPose(out pos, out quat);
        wheelBackRight.position = pos;
        wheelBackRight.rotation = quat * Quaternion.Euler(0, 0, 0);
    }

    private void FixedUpdate()
    {
        // Adds a constant 1000 downward force every step on top of gravity.
        rg.AddForce(-Vector3.up * 1000);
        time += Time.deltaTime;
        lerpSteering();

        // Drive torque applies only below a speed of 120; at or above it the next branch lets the
        // car coast.
        if (Input.GetAxis("Vertical") >= 0 && rg.velocity.magnitude < 120)
        {
            // Input.GetAxis("Vertical") will return [-1.0, 1.0] that also returns as a type float
            // let it multiply the curve this returns.
            colliderBackLeft.motorTorque = Input.GetAxis("Vertical") * torqueCurve.Evaluate(rg.velocity.magnitude) * multiplier;
            colliderBackRight.motorTorque = Input.GetAxis("Vertical") * torqueCurve.Evaluate(rg.velocity.magnitude) * multiplier;

            // A rear wheel spinning more than 100 rpm faster than the other loses its torque: at
            // 400 and 250 rpm the left gets none this step.
            if (colliderBackLeft.rpm > colliderBackRight.rpm + 100)
            {
                colliderBackLeft.motorTorque = 0;
            }
            else if (colliderBackLeft.rpm + 100 < colliderBackRight.rpm)
            {
                colliderBackRight.motorTorque = 0;
            }

            colliderFrontLeft.brakeTorque = 0;
            colliderFrontRight.brakeTorque = 0;
            colliderBackLeft.brakeTorque = 0;
            colliderBackRight.brakeTorque = 0;
        }
        else if (Input.GetAxis("Vertical") >= 0 && rg.velocity.magnitude >= 120)
        {
            colliderBackLeft.motorTorque = 0;
            colliderBackRight.motorTorque = 0;

            colliderFrontLeft.brakeTorque = 0;
            colliderFrontRight.brakeTorque = 0;
            colliderBackLeft.brakeTorque = 0;
            colliderBackRight.brakeTorque = 0;
        }
        else if(Vector3.Dot(transform.forward, rg.velocity) > 3 && Input.GetAxis("Vertical") < 0){ 
            // Reached when the throttle is negative while velocity along the car's facing exceeds
            // 3, so the input brakes instead of reversing.
            colliderBackLeft.motorTorque = 0;
            colliderBackRight.motorTorque = 0;

            // Front brake torque grows with input and speed: brakePower 500, full input and speed
            // 20 give 500 × 1 × 30 = 15000.
            colliderFrontLeft.brakeTorque = brakePower * Mathf.Abs(Input.GetAxis("Vertical")) * (rg.velocity.magnitude + 10);
            colliderFrontRight.brakeTorque = brakePower * Mathf.Abs(Input.GetAxis("Vertical")) * (rg.velocity.magnitude + 10);
            colliderBackLeft.brakeTorque = 0;
            colliderBackRight.brakeTorque = 0;
        }
        else if (Input.GetAxis("Vertical") < 0)
        {
            // Reverse torque skips the curve: with torque 5, full reverse gives −1 × 5 × 500 =
            // −2500 per rear wheel.
            colliderBackLeft.motorTorque = Input.GetAxis("Vertical") * torque * multiplier;
            colliderBackRight.motorTorque = Input.GetAxis("Vertical") * torque * multiplier;

            colliderFrontLeft.brakeTorque = 0;
            colliderFrontRight.brakeTorque = 0;
            colliderBackLeft.brakeTorque = 0;
            colliderBackRight.brakeTorque = 0;
        }

        if (Input.GetKey(KeyCode.Space))
        {
            // The handbrake sets rear brake torque to 1000 and lowers sideways stiffness to 0.7;
            // releasing Space restores 1.5, and the next step's branch clears the brake.
            colliderBackLeft.brakeTorque = 1000;
            colliderBackRight.brakeTorque = 1000;
            WheelFrictionCurve tireFriction = colliderBackLeft.sidewaysFriction;
            tireFriction.stiffness = 0.7f;
            colliderBackLeft.sidewaysFriction = tireFriction;
            colliderBackRight.sidewaysFriction = tireFriction;
        }
        else
        {
            WheelFrictionCurve tireFriction = colliderBackLeft.sidewaysFriction;
            tireFriction.stiffness = 1.5f;
            colliderBackLeft.sidewaysFriction = tireFriction;
            colliderBackRight.sidewaysFriction = tireFriction;
        }
    }
    private void lerpSteering()
    {
        float steer = Input.GetAxis("Horizontal") * maxSteer;
        // Lerp with t = deltaTime × turnspeed closes a fixed share of the remaining gap each step:
        // with a 0.02 s step and turnspeed 6, 12%.
        colliderFrontLeft.steerAngle = Mathf.Lerp(colliderFrontLeft.steerAngle, steer, Time.deltaTime * turnspeed);
        colliderFrontRight.steerAngle = Mathf.Lerp(colliderFrontRight.steerAngle, steer, Time.deltaTime * turnspeed);
    }
}
