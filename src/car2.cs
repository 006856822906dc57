/*
 * Car pushed along world +Z every physics step, with steering from the horizontal axis as its only
 * control; Update copies each WheelCollider's pose onto its visible wheel.
 */
using UnityEngine;

public class car2 : MonoBehaviour
{
    public WheelCollider colliderFrontLeft, colliderFrontRight,colliderBackLeft,colliderBackRight;
    public Transform wheelFrontleft, wheelFrontRight, wheelBackLeft,wheelBackRight,centerOfmass;
    [SerializeField] private float maxSteer = 25f;
    private Rigidbody rg;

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
    }

    private void FixedUpdate()
    {
        // ForceMode.Acceleration ignores mass, giving 10 units/s² along world Z whatever way the
        // car faces; the wheels get no motor torque.
        rg.AddForce(Vector3.forward*10f,ForceMode.Acceleration);
        // Steering follows the smoothed Horizontal axis directly, up to ±25 degrees with the
        // default maxSteer.
        colliderFrontLeft.steerAngle = Input.GetAxis("Horizontal") * maxSteer;
        colliderFrontRight.steerAngle = Input.GetAxis("Horizontal") * maxSteer;
    }
}
