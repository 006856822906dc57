/*
 * Drives a rear-wheel-drive car from the Vertical and Horizontal input axes and keeps its visuals
 * in step. FixedUpdate sets steering, motor torque, brake torque and rear grip on the wheel
 * colliders. Update then copies collider poses to the wheel transforms and reads the resulting
 * brake torques and speed to drive the sliders, dashboard lamps, trails and brake-light materials;
 * setSliders stores speed, which setInterior and setTrails read, so it must run before them. Brake
 * lights, crash flashing and the L toggle all swap the same material slots, and isgosling decides
 * whether shine or dark is restored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class WheelColliders
{
    public WheelCollider FRWheel;
    public WheelCollider FLWheel;
    public WheelCollider RRWheel;
    public WheelCollider RLWheel;
}

[System.Serializable]
public class WheelMeshes
{
    public MeshRenderer FRWheel;
    public MeshRenderer FLWheel;
    public MeshRenderer RRWheel;
    public MeshRenderer RLWheel;
}

public class car_add : MonoBehaviour
{
    public Transform wheelFrontleft, wheelFrontRight, wheelBackLeft, wheelBackRight;
    public Transform centerOfmass;
    public WheelCollider colliderFrontLeft, colliderFrontRight, colliderBackLeft, colliderBackRight;
    public Slider gasSlider, speedSlider;
    /// <summary>
    /// isblinking keeps one Blink loop alive, collisionanim blocks a second crash sequence,
    /// isgosling records whether the dark look is on, and isBraking blocks a second BrakeLights
    /// coroutine.
    /// </summary>
    private bool isblinking, collisionanim, isgosling, isBraking;

    [SerializeField] AnimationCurve torqueCurve;
    Rigidbody rg;

    [SerializeField] float torque = 5f, maxSteer = 25f, turnspeed = 6f, brakePower = 500f;

    [Header("Interior")]
    public GameObject speed1, speed2, speed3, speed4, speed5, direksiyon;
    public GameObject blink;
    public GameObject body, interior_body;
    public GameObject interior_design;
    [Header("Materials")]
    public Material shine, dark, brake;
    [Header("Trails")]
    public TrailRenderer trailBL, trailBR, trailFL, trailFR;
    /// <summary>
    /// Motor torque scale, set to 500 in Start.
    /// </summary>
    private float multiplier;
    /// <summary>
    /// Shared cooldown for the C and L keys, advanced in FixedUpdate; pressing either one restarts
    /// the half second wait for both.
    /// </summary>
    private float time;
    private float speed;
    [Header("Cam")]
    public GameObject cam;
    private void Start()
    {
        rg = GetComponent<Rigidbody>();
        // localPosition is relative to the marker's parent, so it matches the body's local space
        // only when that parent is the car's own transform.
        rg.centerOfMass = centerOfmass.localPosition;
        isblinking = false;
        collisionanim = false;
        isgosling = false;
        isBraking = false;
        multiplier = 500;
        time = 0;
    }
    void Update()
    {
        Vector3 pos;
        Quaternion quat;

        // GetWorldPose gives the wheel's position after suspension and its rotation including spin
        // and steer, so the meshes follow the physics.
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

        setSliders();
        setInterior();
        setTrails();
        BrakeVisuals();
        if (Input.GetKey(KeyCode.C) && time > 0.5f)
        {
            switchCam();
            time = 0;
        }
        if (Input.GetKey(KeyCode.L) && time > .5f)
        {
            time = 0;
            gosling();
        }
    }
    private void FixedUpdate()
    {
        time += Time.deltaTime;
        lerpSteering();
        // Zero input falls here too, which releases every brake and gives zero motor torque, so
        // the car coasts.
        if (Input.GetAxis("Vertical") >= 0) //FORWARD
        {
            // Torque follows the curve at the current speed: full throttle with a curve value of 2
            // gives 1 * 2 * 500 = 1000.
            colliderBackLeft.motorTorque = Input.GetAxis("Vertical") * torqueCurve.Evaluate(rg.velocity.magnitude) * multiplier;
            colliderBackRight.motorTorque = Input.GetAxis("Vertical") * torqueCurve.Evaluate(rg.velocity.magnitude) * multiplier;

            colliderFrontLeft.brakeTorque = 0;
            colliderFrontRight.brakeTorque = 0;
            colliderBackLeft.brakeTorque = 0;
            colliderBackRight.brakeTorque = 0;

        }
        else if (Vector3.Dot(transform.forward, rg.velocity) > 3f && Input.GetAxis("Vertical") < 0) //BRAKE
        {
            // This branch runs only while the forward part of the velocity exceeds 3 m/s; below
            // that, pressing back falls through to reverse instead of braking.
            colliderBackLeft.motorTorque = 0f;
            colliderBackRight.motorTorque = 0f;

            // Only the front wheels brake, and harder at speed: full input at 20 m/s gives 500 * 1
            // * (20 + 10) = 15000.
            colliderFrontLeft.brakeTorque = brakePower * Mathf.Abs(Input.GetAxis("Vertical")) * (rg.velocity.magnitude + 10);
            colliderFrontRight.brakeTorque = brakePower * Mathf.Abs(Input.GetAxis("Vertical")) * (rg.velocity.magnitude + 10);
            colliderBackLeft.brakeTorque = 0f;
            colliderBackRight.brakeTorque = 0f;
        }
        else if (Input.GetAxis("Vertical") < 0) // REVERSE
        {
            // Reverse uses the flat torque field instead of the curve, so full back input gives -1
            // * 5 * 500 = -2500 whatever the speed.
            colliderBackLeft.motorTorque = Input.GetAxis("Vertical") * torque * multiplier;
            colliderBackRight.motorTorque = Input.GetAxis("Vertical") * torque * multiplier;

            colliderFrontLeft.brakeTorque = 0;
            colliderFrontRight.brakeTorque = 0;
            colliderBackLeft.brakeTorque = 0;
            colliderBackRight.brakeTorque = 0;
        }

        // Runs after the drive branches, so its rear brake torque of 1000 overrides whatever they
        // set; motor torque is left as they set it.
        if (Input.GetKey(KeyCode.Space)) // HAND BRAKE
        {
            colliderBackLeft.brakeTorque = 1000;
            colliderBackRight.brakeTorque = 1000;

            WheelFrictionCurve tireFriction;
            // WheelFrictionCurve is a struct, so the copy must be written back; both rear wheels
            // get the left wheel's curve with only stiffness changed.
            tireFriction = colliderBackLeft.sidewaysFriction;
            tireFriction.stiffness = 0.7f;
            colliderBackLeft.sidewaysFriction = tireFriction;
            colliderBackRight.sidewaysFriction = tireFriction;

        }
        else //NORMAL MODE
        {
            WheelFrictionCurve tireFriction;
            tireFriction = colliderBackLeft.sidewaysFriction;
            tireFriction.stiffness = 1.5f;
            colliderBackLeft.sidewaysFriction = tireFriction;
            colliderBackRight.sidewaysFriction = tireFriction;
        }


    }
    private void setSliders() //gas and speed slider
    {
        if (gasSlider.IsActive())
        {
            // Shows raw throttle from -1 to 1, negative while braking or reversing.
            gasSlider.value = Input.GetAxis("Vertical");
        }
        speed = rg.velocity.magnitude;
        if (speedSlider.IsActive())
        {
            // Speed is shown as a fraction of 60 m/s: 30 m/s sets 0.5.
            speedSlider.value = Mathf.Abs(speed) / 60;
        }
    }
    private void switchCam()
    {
        // The sliders are shown only while cam is inactive, so each press of C flips both the
        // camera and the overlay.
        if (cam.activeSelf == true)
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
    private void setInterior() //SET speeds on panel
    {
        // Maps steer angle to wheel turn: full lock of 25 degrees gives 270, half lock 135.
        float rot = colliderFrontLeft.steerAngle / maxSteer * 270;
        direksiyon.transform.localRotation = Quaternion.Euler(rot, 90, -90);

        // isblinking stops a second Blink loop from starting; it is cleared only above 10, so
        // between 5 and 10 a running blink keeps going.
        if (speed < 5 && !isblinking) //START BLINKING
        {
            isblinking = true;
            StartCoroutine(Blink());
        }
        // Each lamp turns on above its threshold and off below it, so at 25 lamps 1 and 2 are lit;
        // at exactly 10, 20 and so on neither test fires and the lamp keeps its state.
        if (speed > 10)
        {
            speed1.SetActive(true);
            isblinking = false;
        }
        if (speed > 20)
        {
            speed2.SetActive(true);
        }
        if (speed > 30)
        {
            speed3.SetActive(true);
        }
        if (speed > 40)
        {
            speed4.SetActive(true);
        }
        if (speed > 50)
        {
            speed5.SetActive(true);
        }
        if (speed < 10)
        {
            speed1.SetActive(false);
        }
        if (speed < 20)
        {
            speed2.SetActive(false);
        }
        if (speed < 30)
        {
            speed3.SetActive(false);
        }
        if (speed < 40)
        {
            speed4.SetActive(false);
        }
        if (speed < 50)
        {
            speed5.SetActive(false);
        }
    }

    private void BrakeVisuals()
    {
        // Starts one BrakeLights coroutine when the front-left or rear-left wheel has brake
        // torque, which includes the hand brake's 1000.
        if (!isBraking)
        {
            if (colliderFrontLeft.brakeTorque > 0 || colliderBackLeft.brakeTorque > 0)
            {
                StartCoroutine(BrakeLights());
            }
        }
    }
    IEnumerator BrakeLights() //Brake visuals
    {
        isBraking = true;
        // materials returns a new array, so body_org holds the slots as they were before the swap;
        // the new arrays have exactly three and two entries, so body and interior_body need at
        // least three slots and direksiyon at least two.
        Material[] body_org = body.GetComponent<MeshRenderer>().materials;
        Material[] body_mat = new Material[3] { brake, body.GetComponent<MeshRenderer>().materials[1], body.GetComponent<MeshRenderer>().materials[2] };

        Material[] direks_org = direksiyon.GetComponent<MeshRenderer>().materials;
        Material[] direks_mat = new Material[2] { direksiyon.GetComponent<MeshRenderer>().materials[0], brake };

        Material[] in_bodyorg = interior_body.GetComponent<MeshRenderer>().materials;
        Material[] in_body_mat = new Material[3] { brake, interior_body.GetComponent<MeshRenderer>().materials[1], interior_body.GetComponent<MeshRenderer>().materials[2] };

        //SETTING Brake materials
        body.GetComponent<MeshRenderer>().materials = body_mat;
        direksiyon.GetComponent<MeshRenderer>().materials = direks_mat;
        interior_body.GetComponent<MeshRenderer>().materials = in_body_mat;
        trailBL.material = brake;
        trailBR.material = brake;
        trailFL.material = brake;
        trailFR.material = brake;


        // Polls every 0.2 s, so the lights stay on up to 0.2 s after the brakes release.
        while (colliderFrontLeft.brakeTorque > 0 || colliderBackLeft.brakeTorque > 0)
        {
            yield return new WaitForSeconds(0.2f);
        }
        // The shine or dark slot follows isgosling as it is now, as L may switch it meanwhile.
        Material trailMaterial = isgosling ? dark : shine;
        body_org[0] = trailMaterial;
        in_bodyorg[0] = trailMaterial;
        direks_org[1] = trailMaterial;
        //SETTING BACK
        body.GetComponent<MeshRenderer>().materials = body_org;
        direksiyon.GetComponent<MeshRenderer>().materials = direks_org;
        interior_body.GetComponent<MeshRenderer>().materials = in_bodyorg;
        trailBL.material = trailMaterial;
        trailBR.material = trailMaterial;
        trailFL.material = trailMaterial;
        trailFR.material = trailMaterial;

        isBraking = false;
    }
    private void OnCollisionEnter(Collision collision)
    {
        // Collisions while the sequence runs are ignored, for about 3.5 s in all.
        if(!collisionanim)
        {
            StartCoroutine(crash());
        }
        
    }
    IEnumerator Blink()
    {
        // Each cycle lasts one second; when isblinking goes false the loop ends after the current
        // cycle, leaving blink active.
        while (isblinking)
        {
            blink.SetActive(false);
            yield return new WaitForSeconds(.5f);
            blink.SetActive(true);
            yield return new WaitForSeconds(.5f);
        }
    }
    IEnumerator crash()
    {
        collisionanim = true;
        // Slots 1 and 2 are copied from the current renderer, so only slot 0 of the bodies and
        // slot 1 of direksiyon alternate between dark and shine.
        Material[] bodyorig = new Material[3] { shine, body.GetComponent<MeshRenderer>().materials[1], body.GetComponent<MeshRenderer>().materials[2] };
        Material[] bodydark = new Material[3] { dark, body.GetComponent<MeshRenderer>().materials[1], body.GetComponent<MeshRenderer>().materials[2] };

        Material[] in_bodyorig = new Material[3] { shine, interior_body.GetComponent<MeshRenderer>().materials[1], interior_body.GetComponent<MeshRenderer>().materials[2] };
        Material[] in_bodydark = new Material[3] { dark, interior_body.GetComponent<MeshRenderer>().materials[1], interior_body.GetComponent<MeshRenderer>().materials[2] };

        Material[] direks_orig = new Material[2] { direksiyon.GetComponent<MeshRenderer>().materials[0], shine };
        Material[] direks_dark = new Material[2] { direksiyon.GetComponent<MeshRenderer>().materials[0], dark };
        //first
        body.GetComponent<MeshRenderer>().materials = bodydark;
        interior_body.GetComponent<MeshRenderer>().materials = in_bodydark;
        direksiyon.GetComponent<MeshRenderer>().materials = direks_dark;
        interior_design.SetActive(false);
        blink.SetActive(false);
        yield return new WaitForSeconds(.5f);
        //second
        body.GetComponent<MeshRenderer>().materials = bodyorig;
        interior_body.GetComponent<MeshRenderer>().materials = in_bodyorig;
        direksiyon.GetComponent<MeshRenderer>().materials = direks_orig;
        interior_design.SetActive(true);
        blink.SetActive(true);
        yield return new WaitForSeconds(.5f);
        //third
        body.GetComponent<MeshRenderer>().materials = bodydark;
        interior_body.GetComponent<MeshRenderer>().materials = in_bodydark;
        direksiyon.GetComponent<MeshRenderer>().materials = direks_dark;
        interior_design.SetActive(false);
        blink.SetActive(false);
        yield return new WaitForSeconds(.5f);
        //forth
        body.GetComponent<MeshRenderer>().materials = bodyorig;
        interior_body.GetComponent<MeshRenderer>().materials = in_bodyorig;
        direksiyon.GetComponent<MeshRenderer>().materials = direks_orig;
        interior_design.SetActive(true);
        yield return new WaitForSeconds(2f);

        // After the flashes the look is set by isgosling, so an L press during the sequence
        // decides the final materials.
        if (isgosling)
        {
            body.GetComponent<MeshRenderer>().materials = bodydark;
            interior_body.GetComponent<MeshRenderer>().materials = in_bodydark;
            direksiyon.GetComponent<MeshRenderer>().materials = direks_dark;
        }
        else
        {
            body.GetComponent<MeshRenderer>().materials = bodyorig;
            interior_body.GetComponent<MeshRenderer>().materials = in_bodyorig;
            direksiyon.GetComponent<MeshRenderer>().materials = direks_orig;
        }
        collisionanim = false;
    }
    /// <summary>
    /// Each call flips isgosling and swaps the same slots as crash between dark and shine, trails
    /// included; Update calls it at most once per half second through time.
    /// </summary>
    private void gosling() //gosling effect
    {
        Material[] bodyorig = new Material[3] { shine, body.GetComponent<MeshRenderer>().materials[1], body.GetComponent<MeshRenderer>().materials[2] };
        Material[] bodydark = new Material[3] { dark, body.GetComponent<MeshRenderer>().materials[1], body.GetComponent<MeshRenderer>().materials[2] };

        Material[] in_bodyorig = new Material[3] { shine, interior_body.GetComponent<MeshRenderer>().materials[1], interior_body.GetComponent<MeshRenderer>().materials[2] };
        Material[] in_bodydark = new Material[3] { dark, interior_body.GetComponent<MeshRenderer>().materials[1], interior_body.GetComponent<MeshRenderer>().materials[2] };

        Material[] direks_orig = new Material[2] { direksiyon.GetComponent<MeshRenderer>().materials[0], shine };
        Material[] direks_dark = new Material[2] { direksiyon.GetComponent<MeshRenderer>().materials[0], dark };
        if (!isgosling)
        {
            body.GetComponent<MeshRenderer>().materials = bodydark;
            interior_body.GetComponent<MeshRenderer>().materials = in_bodydark;
            direksiyon.GetComponent<MeshRenderer>().materials = direks_dark;

            trailBL.material = dark;
            trailBR.material = dark;
            trailFL.material = dark;
            trailFR.material = dark;

            isgosling = true;
        }

        else
        {
            body.GetComponent<MeshRenderer>().materials = bodyorig;
            interior_body.GetComponent<MeshRenderer>().materials = in_bodyorig;
            direksiyon.GetComponent<MeshRenderer>().materials = direks_orig;

            trailBL.material = shine;
            trailBR.material = shine;
            trailFL.material = shine;
            trailFR.material = shine;

            isgosling = false;
        }
    }
    private void setTrails() //TRAIL
    {
        // Angle in degrees between heading and travel: moving at 20 m/s at 10 degrees off the
        // heading gives close to 10.
        float angle = Vector3.Angle(transform.forward, rg.velocity - transform.forward);
        // Rolling straight back, as at rest or in reverse, is no slide.
        angle = Mathf.Min(angle, 180 - angle);
        // Rear trails need both speed above 10 and more than 5 degrees of slip; the front ones
        // need only more than 15 degrees, with no speed test.
        if (speed > 10 && angle > 5)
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

        float newSteer = Input.GetAxis("Horizontal") * maxSteer;
        // Each step moves the angle a fraction Time.deltaTime * turnspeed of the way: with a 0.02
        // s step that is 0.12, so turning from 0 toward 25 first reaches 3.
        colliderFrontLeft.steerAngle = Mathf.Lerp(colliderFrontLeft.steerAngle, newSteer, Time.deltaTime * turnspeed);
        colliderFrontRight.steerAngle = Mathf.Lerp(colliderFrontRight.steerAngle, newSteer, Time.deltaTime * turnspeed);

    }
}
