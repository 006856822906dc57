/*
 * Each physics step pushes the body down, eases the front steer angle toward the input and picks
 * one of four drive modes from throttle sign and speed: curve-scaled rear drive below 120,
 * coasting at or above it, front braking while still moving forward faster than 3, or flat reverse
 * torque. Update copies each WheelCollider's pose onto its visible wheel and reapplies the centre
 * of mass. Inputs keep their last values until setInput is called again, and ResetCar clears
 * torques and velocities for a respawn.
 */
using UnityEngine;

/// <summary>
/// Drives a rear-wheel car from inputs in [-1,1] set through setInput, shared by the agent and the
/// manual controller.
/// </summary>
public class AI_Physics : MonoBehaviour
{
    public Transform wheelFrontleft, wheelFrontRight, wheelBackLeft,wheelBackRight,centerOfmass;
    public WheelCollider colliderFrontLeft, colliderFrontRight,colliderBackLeft,colliderBackRight;
    [SerializeField] private AnimationCurve torqueCurve;
    [SerializeField] private float torque = 5f;
    [SerializeField] private float maxSteer = 25f;
    [SerializeField] private float turnspeed = 6f;
    [SerializeField] private float brakePower = 500f;
    private Rigidbody rg;
    /// <summary>
    /// Scales all motor torque; set to 500 in Start, so the serialized torque field only affects
    /// reverse drive.
    /// </summary>
    private float multiplier;
    private float verticalInput;
    private float horizontalInput;

    // Start is called before the first frame update
    void Start()
    {
        rg = GetComponent<Rigidbody>();
        rg.centerOfMass = centerOfmass.localPosition;
        multiplier = 500f;
    }

    // Update is called once per frame
    void Update()
    {

        // Reapplied every frame, so moving centerOfmass at runtime takes effect.
        rg.centerOfMass = centerOfmass.localPosition;

        Vector3 position = Vector3.zero;
        Quaternion rotation = Quaternion.identity;

        colliderFrontLeft.GetWorldPose(out position, out rotation);
        wheelFrontleft.position = position;
        wheelFrontleft.rotation = rotation;

        colliderFrontRight.GetWorldPose(out position, out rotation);
        wheelFrontRight.position = position;
        wheelFrontRight.rotation = rotation*Quaternion.Euler(0f,0f,0f);

        colliderBackLeft.GetWorldPose(out position, out rotation);
        wheelBackLeft.position = position;
        wheelBackLeft.rotation = rotation;

        colliderBackRight.GetWorldPose(out position, out rotation);
        wheelBackRight.position = position;
        wheelBackRight.rotation = rotation*Quaternion.Euler(0f,0f,0f);
    }

    public void setInput(float verInput, float horInput){
        verticalInput = verInput;
        horizontalInput = horInput;
    }


    private void FixedUpdate()
    {
      // Adds a constant downward force on top of gravity every step, independent of speed.
      rg.AddForce(-Vector3.up*1000f);
      lerpSteering();  
      
      // Forward drive: torque = input × torqueCurve(speed) × 500, e.g. input 1 with a curve value
      // of 0.8 gives 400 on each rear wheel.
      if(verticalInput >= 0 && rg.velocity.magnitude<120f)
        {
            colliderBackLeft.motorTorque = verticalInput*torqueCurve.Evaluate(rg.velocity.magnitude)*multiplier;
            colliderBackRight.motorTorque = verticalInput*torqueCurve.Evaluate(rg.velocity.magnitude)*multiplier;
            // If one rear wheel turns more than 100 rpm faster than the other, it gets no drive
            // this step.
            if(colliderBackLeft.rpm>colliderBackRight.rpm+100f){
                colliderBackLeft.motorTorque = 0f;
            }
            else if(colliderBackLeft.rpm+100f<colliderBackRight.rpm){
                colliderBackRight.motorTorque = 0f;
            }
            colliderFrontLeft.brakeTorque = 0f;
            colliderFrontRight.brakeTorque = 0f;
            colliderBackLeft.brakeTorque = 0f;
            colliderBackRight.brakeTorque = 0f; 
        }
        else if(verticalInput >= 0 && rg.velocity.magnitude>=120f){
            colliderBackLeft.motorTorque = 0f;
            colliderBackRight.motorTorque = 0f;
            colliderFrontLeft.brakeTorque = 0f;
            colliderFrontRight.brakeTorque = 0f;
            colliderBackLeft.brakeTorque = 0f;
            colliderBackRight.brakeTorque = 0f; 


        }
        else if (Vector3.Dot(transform.forward, rg.velocity)>3f && verticalInput <0){
            colliderBackLeft.motorTorque = 0f;
            colliderBackRight.motorTorque = 0f;

            colliderFrontLeft.brakeTorque = brakePower * Mathf.Abs(verticalInput)* (rg.velocity.magnitude+10);
            colliderFrontRight.brakeTorque = brakePower * Mathf.Abs(verticalInput)* (rg.velocity.magnitude+10);   
            colliderBackLeft.brakeTorque = 0f;
            colliderBackRight.brakeTorque = 0f;

        }
        else if (verticalInput <0){
            colliderBackLeft.motorTorque = verticalInput*torque*multiplier;
            colliderBackRight.motorTorque = verticalInput*torque*multiplier;
            colliderFrontLeft.brakeTorque = 0f;
            colliderFrontRight.brakeTorque = 0f;
            colliderBackLeft.brakeTorque = 0f;
            colliderBackRight.brakeTorque = 0f; 
        }

        // Space is read from the keyboard here, so it acts whoever supplies the inputs. It locks
        // the rear wheels with 1000 brake torque and lowers their sideways grip to 0.7; otherwise
        // the stiffness goes back to 1.5.
        if(Input.GetKey(KeyCode.Space))
        {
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

    /// <summary>
    /// Lerp by deltaTime × turnspeed closes a fraction of the gap each step: with a 0.02 s step and
    /// turnspeed 6 that is 12%, so from 0 toward 25 the angle reaches 3 after one step.
    /// </summary>
    private void lerpSteering(){
        float steerAngle = horizontalInput * maxSteer;

        colliderFrontLeft.steerAngle = Mathf.Lerp(colliderFrontLeft.steerAngle,steerAngle,Time.deltaTime*turnspeed);
        colliderFrontRight.steerAngle = Mathf.Lerp(colliderFrontRight.steerAngle,steerAngle,Time.deltaTime*turnspeed);
    }

    /// <summary>
    /// Leaves steerAngle and the stored inputs as they are; the next setInput call replaces the
    /// inputs.
    /// </summary>
    public void ResetCar(){
        colliderFrontLeft.brakeTorque = 0f;
        colliderFrontRight.brakeTorque = 0f;
        colliderBackLeft.brakeTorque = 0f;
        colliderBackRight.brakeTorque = 0f;
        colliderBackLeft.motorTorque = 0;
        colliderBackRight.motorTorque = 0;
        rg.velocity = Vector3.zero;
        rg.angularVelocity = Vector3.zero;
    }

}
