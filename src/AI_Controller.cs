using UnityEngine;

/// <summary>
/// Feeds keyboard axes straight into AI_Physics so the car can be driven by hand.
/// </summary>
public class AI_Controller : MonoBehaviour
{
    private AI_Physics aiphy;
    private float inputHor;
    private float inputVer;
    // Start is called before the first frame update
    void Start()
    {
        aiphy = GetComponent<AI_Physics>();
    }

    // Update is called once per frame
    void Update()
    {
        inputHor = Input.GetAxisRaw("Horizontal");
        inputVer = Input.GetAxisRaw("Vertical");
        aiphy.setInput(inputVer,inputHor);
    }
}
