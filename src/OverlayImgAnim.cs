/*
 * Jitters the object sideways: the shift alternates -2 and +2 each frame, so x returns to its
 * start every two frames.
 */
using UnityEngine;

public class OverlayImgAnim : MonoBehaviour
{
    private float shift = 1f;
    private bool direction;
    void Start()
    {

    }

    void Update()
    {
        shift = direction? 2 : -2;
        direction = !direction;
        transform.position = new Vector3(transform.position.x + shift, transform.position.y, transform.position.z);
    }
}
