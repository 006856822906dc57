/*
 * Drives a WheelCollider car from the Vertical and Horizontal axes and Space, and shows the
 * physics on screen. FixedUpdate adds downforce, retunes rear sideways slip from the slide angle
 * and eases steering. It runs fourDrive when is4Drive is set, then picks gas, speed cap, brake or
 * reverse, and finally sets rear friction for the handbrake. Update copies wheel poses to the
 * visible wheels, refreshes the sliders, skid trails and brake lights, and toggles the camera with
 * C. Trails, slip and scoring use the angle between heading and velocity, folded so that straight
 * backward motion counts as no slide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class DontHitPlayer : MonoBehaviour
{
    public Transform wheelFrontleft;
    public Transform wheelFrontRight;
    public Transform wheelBackLeft;
    public Transform wheelBackRight;

    /// <summary>
    /// Its local position becomes the rigidbody's center of mass in Start.
    /// </summary>
    public Transform centerOfmass;

    public WheelCollider colliderFrontLeft;
    public WheelCollider colliderFrontRight;
    public WheelCollider colliderBackLeft;
    public WheelCollider colliderBackRight;

    public Slider gasSlider;
    public Slider speedSlider;

    /// <summary>
    /// True while a BrakeLights coroutine runs, so that only one runs at a time.
    /// </summary>
    private bool isBraking;

    /// <summary>
    /// Used only for reverse; forward drive takes its factor from torqueCurve instead.
    /// </summary>
    [SerializeField] float torque = 5;
    [SerializeField] float maxSteer = 25;
    /// <summary>
    /// Rate for easing the front steer angles toward their target each physics step.
    /// </summary>
    [SerializeField] float turnspeed = 6;
    /// <summary>
    /// Front brake torque per unit of input, times speed plus 10; full brake at speed 20 gives 500
    /// * 30 = 15000.
    /// </summary>
    [SerializeField] float brakePower = 500f;

    public bool is4Drive;

    [Header("Slip Values")]
    [SerializeField] float beforeSlip = 0.4f;
    [SerializeField] float afterSlip = 1.5f;

    /// <summary>
    /// Maps speed to a forward drive factor, which is then scaled by throttle and multiplier.
    /// </summary>
    [SerializeField] AnimationCurve torqueCurve;

    Rigidbody rg;
    [Header("Interior")]
    public GameObject body;

    [Header("Materials")]
    public Material shine;
    public Material brake;

    [Header("Trails")]
    public TrailRenderer trailBL;
    public TrailRenderer trailBR;
    public TrailRenderer trailFL;
    public TrailRenderer trailFR;

    /// <summary>
    /// Set to 500 in Start; scales both forward and reverse motor torque.
    /// </summary>
    float multiplier;
    /// <summary>
    /// Seconds since the last camera toggle, counted in FixedUpdate. C acts only after 0.5 s, so
    /// holding the key does not flip the camera every frame.
    /// </summary>
    float time;
    /// <summary>
    /// Stored by setSliders and read by setTrails in the same Update.
    /// </summary>
    float speed;

    [Header("Cam")]
    public GameObject cam;

    void Start()
    {
        rg = GetComponent<Rigidbody>();
        rg.centerOfMass = centerOfmass.localPosition;
        isBraking = false;
        multiplier = 500;
        time = 0;

    }
    void Update()
    {
        Vector3 position = Vector3.zero;
        Quaternion rotation = Quaternion.identity;

        // GetWorldPose returns the collider's simulated wheel position and spin, and each visible
        // wheel copies them.
        colliderFrontLeft.GetWorldPose(out position, out rotation);
        wheelFrontleft.position = position;
        wheelFrontleft.rotation = rotation;

        colliderFrontRight.GetWorldPose(out position, out rotation);
        wheelFrontRight.position = position;
        wheelFrontRight.rotation = rotation * Quaternion.Euler(new Vector3(0, 0, 0));

        colliderBackLeft.GetWorldPose(out position, out rotation);
        wheelBackLeft.position = position;
        wheelBackLeft.rotation = rotation;

        colliderBackRight.GetWorldPose(out position, out rotation);
        wheelBackRight.position = position;
        wheelBackRight.rotation = rotation * Quaternion.Euler(new Vector3(0, 0, 0));

        // setSliders must run before setTrails, which reads the speed it stores.
        setSliders();
        setTrails();
        BrakeVisuals();

        if (Input.GetKey(KeyCode.C) && time > 0.5f)
        {

            switchCam();
            time = 0;
        }

    }
    private void FixedUpdate()
    {


        // Pushes down with a constant 1000 newtons each physics step, in addition to gravity.
        rg.AddForce(-Vector3.up * 1000); //NOT LOSING GRIP

        // Slip is retuned first; the handbrake block at the end of this step then sets the rear
        // stiffness.
        setDynamicSlip();

        time += Time.deltaTime;

        // fourDrive sets the front wheels. The rear torque is then set again by the branch below,
        // which repeats the wheel-spin check.
        lerpSteering();
        if (is4Drive) { fourDrive(); }

        // Gas: rear torque is throttle * torqueCurve(speed) * multiplier; for example, throttle 1
        // with a curve value of 0.8 gives 400.
        if (Input.GetAxis("Vertical") >= 0 && rg.velocity.magnitude < 55) //GASSSSS
        {
            colliderBackLeft.motorTorque = Input.GetAxis("Vertical") * torqueCurve.Evaluate(rg.velocity.magnitude) * multiplier;
            colliderBackRight.motorTorque = Input.GetAxis("Vertical") * torqueCurve.Evaluate(rg.velocity.magnitude) * multiplier;

            //left wheel spin
            if (colliderBackLeft.rpm > colliderBackRight.rpm + 100)
            {
                colliderBackLeft.motorTorque = 0;
            }
            //right wheel spin
            else if (colliderBackLeft.rpm + 100 < colliderBackRight.rpm)
            {
                colliderBackRight.motorTorque = 0;
            }

            colliderFrontLeft.brakeTorque = 0;
            colliderFrontRight.brakeTorque = 0;
            colliderBackLeft.brakeTorque = 0;
            colliderBackRight.brakeTorque = 0;
        }


        else if (Input.GetAxis("Vertical") >= 0 && rg.velocity.magnitude >= 55)
        {
            colliderBackLeft.motorTorque = 0;
            colliderBackRight.motorTorque = 0;

            colliderFrontLeft.brakeTorque = 0;
            colliderFrontRight.brakeTorque = 0;
            colliderBackLeft.brakeTorque = 0;
            colliderBackRight.brakeTorque = 0;
        }

        else if (Vector3.Dot(transform.forward, rg.velocity) > 3 && Input.GetAxis("Vertical") < 0) //BRAKE
        {
            colliderBackLeft.motorTorque = 0;
            colliderBackRight.motorTorque = 0;

            colliderFrontLeft.brakeTorque = (brakePower * Mathf.Abs(Input.GetAxis("Vertical"))) * (rg.velocity.magnitude + 10);
            colliderFrontRight.brakeTorque = (brakePower * Mathf.Abs(Input.GetAxis("Vertical"))) * (rg.velocity.magnitude + 10);
            colliderBackLeft.brakeTorque = 0;
            colliderBackRight.brakeTorque = 0;

        }

        else if (Input.GetAxis("Vertical") < 0) //REVERSE
        {
            colliderBackLeft.motorTorque = Input.GetAxis("Vertical") * torque * multiplier;
            colliderBackRight.motorTorque = Input.GetAxis("Vertical") * torque * multiplier;

            colliderFrontLeft.brakeTorque = 0;
            colliderFrontRight.brakeTorque = 0;
            colliderBackLeft.brakeTorque = 0;
            colliderBackRight.brakeTorque = 0;
        }

        // The handbrake runs last, so its rear brake torque of 1000 and stiffness of 0.7 replace
        // what the branches above set. Without it, rear stiffness is set back to 1.5.
        if (Input.GetKey(KeyCode.Space))     //DRIFT
        {
            colliderBackLeft.brakeTorque = 1000;
            colliderBackRight.brakeTorque = 1000; // SPACE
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
    void setSliders()
    {
        if (gasSlider != null && gasSlider.IsActive())
        {
            gasSlider.value = Input.GetAxis("Vertical");

        }

        speed = rg.velocity.magnitude;

        if (speedSlider.IsActive())
        {

            // Speed 60 fills the slider; for example, speed 30 shows half.
            speedSlider.value = Mathf.Abs(speed) / 60;
        }
    }
    /// <summary>
    /// Alternates between the camera object and the two sliders: showing one hides the other.
    /// </summary>
    void switchCam()
    {
        if (cam.activeSelf)
        {
            cam.SetActive(false);
            gasSlider.gameObject.SetActive(true);
            speedSlider.gameObject.SetActive(true);

        }
        else
        {
            cam.SetActive(true);
            gasSlider.gameObject.SetActive(false);
            speedSlider.gameObject.SetActive(false);

        }

    }
    void BrakeVisuals()
    {
        // Brake lights start when either left wheel has brake torque, including the rear torque
        // from the handbrake.
        if (!isBraking)
        {
            if (colliderFrontLeft.brakeTorque > 0 || colliderBackLeft.brakeTorque > 0)
            {
                StartCoroutine(BrakeLights());


            }
        }
    }
    IEnumerator BrakeLights()
    {
        isBraking = true;
        Material trailMaterial = shine;
        // Keeps the body's material array to put back afterward. Only slot 1 is swapped for the
        // brake material, so the renderer needs at least four materials.
        Material[] body_org = body.GetComponent<MeshRenderer>().materials;
        body.GetComponent<MeshRenderer>().materials = new[] { body.GetComponent<MeshRenderer>().materials[0], brake,
            body.GetComponent<MeshRenderer>().materials[2] , body.GetComponent<MeshRenderer>().materials[3] };

        trailBL.material = brake;
        trailBR.material = brake;

        trailFL.material = brake;
        trailFR.material = brake;

        // Checks every 0.2 s until neither left wheel has brake torque, then restores the body
        // materials and gives the trails the shine material.
        while (colliderFrontLeft.brakeTorque > 0 || colliderBackLeft.brakeTorque > 0)
        {
            yield return new WaitForSeconds(.2f);
        }




        body.GetComponent<MeshRenderer>().materials = body_org;
        trailBL.material = trailMaterial;
        trailBR.material = trailMaterial;

        trailFL.material = trailMaterial;
        trailFR.material = trailMaterial;
        isBraking = false;
    }
    void OnCollisionEnter(Collision collision)
    {
    }


    void setTrails()
    {
        float angle = Vector3.Angle(transform.forward, rg.velocity - transform.forward);
        // Rolling straight back, as at rest or in reverse, is no slide.
        angle = Mathf.Min(angle, 180 - angle);

        // Rear trails need speed over 10 and a slide over 5 degrees. Front trails show above 15
        // degrees at any speed.
        if (speed > 10 && angle > 5f)
        {
            trailBL.emitting = true;
            trailBR.emitting = true;
        }
        else
        {
            trailBL.emitting = false;
            trailBR.emitting = false;
        }

        if (angle > 15)
        {
            trailFL.emitting = true;
            trailFR.emitting = true;
        }
        else
        {
            trailFR.emitting = false;
            trailFL.emitting = false;
        }

    }

    void lerpSteering()
    {



        // Full right input gives a target of 25. The right front wheel gets 10 more, so it aims
        // for 35 while the left aims for 25; left input mirrors this. The wheel on the inside of
        // the turn therefore steers further.
        float iSteer = Input.GetAxis("Horizontal") * maxSteer;
        float extraLeft = 0;
        float extraRight = 0;

        if (iSteer != 0)
        {
            if (iSteer > 0)
            {
                extraRight = 10;
                extraLeft = 0;
            }
            else
            {
                extraRight = 0;
                extraLeft = -10;
            }
        }

        // Each step covers deltaTime * turnspeed of the gap; for example, 0.02 * 6 = 0.12 of the
        // way.
        colliderFrontLeft.steerAngle = Mathf.Lerp(colliderFrontLeft.steerAngle, (iSteer + extraLeft), Time.deltaTime * turnspeed);
        colliderFrontRight.steerAngle = Mathf.Lerp(colliderFrontRight.steerAngle, (iSteer + extraRight), Time.deltaTime * turnspeed);
    }

    /// <summary>
    /// Adds front-wheel drive on top of the rear drive already set in FixedUpdate; braking or
    /// reversing takes the drive off the front wheels.
    /// </summary>
    void fourDrive()

    {
        // Gives the front wheels the same throttle torque as the rear. The spin check here
        // compares and cuts the rear wheels.
        if (Input.GetAxis("Vertical") >= 0 && rg.velocity.magnitude < 55) //GASSSSS
        {
            colliderFrontLeft.motorTorque = Input.GetAxis("Vertical") * torqueCurve.Evaluate(rg.velocity.magnitude) * multiplier;
            colliderFrontRight.motorTorque = Input.GetAxis("Vertical") * torqueCurve.Evaluate(rg.velocity.magnitude) * multiplier;

            //left wheel spin
            if (colliderBackLeft.rpm > colliderBackRight.rpm + 100)
            {
                colliderBackLeft.motorTorque = 0;
            }
            //right wheel spin
            else if (colliderBackLeft.rpm + 100 < colliderBackRight.rpm)
            {
                colliderBackRight.motorTorque = 0;
            }

            colliderFrontLeft.brakeTorque = 0;
            colliderFrontRight.brakeTorque = 0;
            colliderBackLeft.brakeTorque = 0;
            colliderBackRight.brakeTorque = 0;
        }


        else if (Input.GetAxis("Vertical") >= 0 && rg.velocity.magnitude >= 55)
        {
            colliderFrontLeft.motorTorque = 0;
            colliderFrontRight.motorTorque = 0;

            colliderFrontLeft.brakeTorque = 0;
            colliderFrontRight.brakeTorque = 0;
            colliderBackLeft.brakeTorque = 0;
            colliderBackRight.brakeTorque = 0;
        }

        else
        {
            colliderFrontLeft.motorTorque = 0;
            colliderFrontRight.motorTorque = 0;
        }
    }

    void setDynamicSlip()
    {
        // WheelFrictionCurve is a struct, so this copy is edited and then written back to both
        // rear wheels.
        WheelFrictionCurve tireFriction = colliderBackLeft.sidewaysFriction;
        float angle = Vector3.Angle(transform.forward, rg.velocity - transform.forward);
        // Rolling straight back, as at rest or in reverse, is no slide.
        angle = Mathf.Min(angle, 180 - angle);

        // Drift slip rises linearly from beforeSlip and reaches afterSlip at 40 degrees, then
        // stays there; for example, 20 degrees gives 0.4 + 1.1 * 0.5 = 0.95.
        float driftSlip = beforeSlip + System.Math.Min((afterSlip - beforeSlip) * (angle / 40), afterSlip - beforeSlip);

        Debug.Log(driftSlip);
        // Only a slide over 15 degrees at speed over 20 uses the steeper drift slip. Otherwise the
        // slope is half as steep and reaches afterSlip at 80 degrees; for example, 20 degrees
        // gives 0.4 + 1.1 * 0.25 = 0.675.
        if (angle > 15)
        {
            if (rg.velocity.magnitude > 20)
            {
                tireFriction.extremumSlip = driftSlip;
                tireFriction.asymptoteSlip = driftSlip;
                colliderBackLeft.sidewaysFriction = tireFriction;
                colliderBackRight.sidewaysFriction = tireFriction;
                return;
            }
        }

        tireFriction.extremumSlip = beforeSlip + (afterSlip - beforeSlip) * (angle / 80);
        tireFriction.asymptoteSlip = beforeSlip + (afterSlip - beforeSlip) * (angle / 80);
        colliderBackLeft.sidewaysFriction = tireFriction;
        colliderBackRight.sidewaysFriction = tireFriction;
    }
}
