/*
 * Destroys each disk ten seconds after it starts.
 */
using UnityEngine;

public class Disk : MonoBehaviour
{
    void Start()
    {
        Destroy(gameObject, 10);
    }

}
