/*
 * Manually driven rear-wheel car with a stepped gear multiplier: Shift and Control raise or lower
 * gear by 500 at most once per 0.5 s, and rear motor torque is the vertical axis times torque
 * times gear. Update copies each WheelCollider's pose onto its visible wheel and shows throttle
 * and speed on two sliders. Space locks the rear wheels and lowers their sideways grip.
 */
using UnityEngine;
using UnityEngine.UI;

public class car : MonoBehaviour
{
    [SerializeField] private float torque = 5f;
    [SerializeField] private float maxSteer = 25f;
    public Transform wheelFrontleft, wheelFrontRight, wheelBackLeft,wheelBackRight,centerOfmass;
    public WheelCollider colliderFrontLeft, colliderFrontRight,colliderBackLeft,colliderBackRight;
    public Slider gasSlider;
    public Slider speedSlider;
    private Rigidbody rg;
    /// <summary>
    /// Starts at 0, so there is no drive until Shift has been pressed; a negative gear turns
    /// forward throttle into reverse torque.
    /// </summary>
    private float gear;
    private float time;


    // Start is called before the first frame update
    void Start()
    {
        rg = GetComponent<Rigidbody>();
        rg.centerOfMass = centerOfmass.localPosition;
        
    }

    // Update is called once per frame
    void Update()
    {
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
        setSliders();
    }

    private void FixedUpdate()
    {
        // Time since the last gear change; the 0.5 s cooldown means holding Shift changes gear
        // about twice a second.
        time += Time.deltaTime;
        colliderFrontLeft.steerAngle = Input.GetAxis("Horizontal") * maxSteer;
        colliderFrontRight.steerAngle = Input.GetAxis("Horizontal") * maxSteer;

        // With no vertical input the last motor torque stays on the wheels.
        if(Mathf.Abs(Input.GetAxis("Vertical")) > 0)
        {
            colliderBackLeft.motorTorque = Input.GetAxis("Vertical") * torque * gear;
            colliderBackRight.motorTorque = Input.GetAxis("Vertical") * torque * gear;
            colliderFrontLeft.brakeTorque = 0f;
            colliderFrontRight.brakeTorque = 0f;
            colliderBackLeft.brakeTorque = 0f;
            colliderBackRight.brakeTorque = 0f; 
        }

        // Shift is checked first, so holding both keys only raises gear.
        if(Input.GetKey(KeyCode.LeftShift) && (time>0.5f)){
            time = 0f;
            gear += 500f;
        }else if(Input.GetKey(KeyCode.LeftControl) && (time>0.5f)){
            time = 0f;
            gear -= 500f;
        }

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

    void setSliders(){
        gasSlider.value = Input.GetAxis("Vertical");
        float speed = rg.velocity.magnitude;
        // The slider value reaches 1 at speed 60, e.g. speed 30 gives 0.5.
        speedSlider.value = Mathf.Abs(speed)/60f;
    }
}
