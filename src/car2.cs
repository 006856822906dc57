using UnityEngine;

/// <summary>
/// Car pushed constantly along world +Z, with only steering controlled by the player.
/// </summary>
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
        Vector3 positon = Vector3.zero;
        Quaternion rotation = Quaternion.identity;

        colliderFrontLeft.GetWorldPose(out positon, out rotation);
        wheelFrontleft.position = positon;
        wheelFrontleft.rotation = rotation;

        colliderFrontRight.GetWorldPose(out positon, out rotation);
        wheelFrontRight.position = positon;
        wheelFrontRight.rotation = rotation*Quaternion.Euler(0f,0f,0f);

        colliderBackLeft.GetWorldPose(out positon, out rotation);
        wheelBackLeft.position = positon;
        wheelBackLeft.rotation = rotation;

        colliderBackRight.GetWorldPose(out positon, out rotation);
        wheelBackRight.position = positon;
        wheelBackRight.rotation = rotation*Quaternion.Euler(0f,0f,0f);
    }

    private void FixedUpdate()
    {
        // Acceleration mode ignores mass. The push is along world Z, not the car's facing.
        rg.AddForce(Vector3.forward*10f,ForceMode.Acceleration);
        colliderFrontLeft.steerAngle = Input.GetAxis("Horizontal") * maxSteer;
        colliderFrontRight.steerAngle = Input.GetAxis("Horizontal") * maxSteer;
    }
}
