using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Destroy player and spawn specific car as a warp
/// </summary>
public class selectCar : MonoBehaviour
{
    [SerializeField]
    private Transform spawnPoint;

    [SerializeField]
    private List<GameObject> cars;

    private Vector3 spawnPosition;
    private Quaternion spawnRotation;
    private GameObject swapped;
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log(cars[0].name);
        spawnPosition = spawnPoint.position;
        spawnRotation = spawnPoint.rotation;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// OnTriggerStay returning IEnumerator runs as a coroutine each physics step while the player
    /// is inside; holding 1 or 2 picks the car.
    /// </summary>
    public IEnumerator OnTriggerStay(Collider other)
    { 
        Debug.Log("true");
        if (other.gameObject.tag.Equals("Player"))
        {
            if (Input.GetKey(KeyCode.Alpha1))
            {
               yield return StartCoroutine(deleteAndInstantiate(0,other.gameObject));
            } else if(Input.GetKey(KeyCode.Alpha2))
            {
                yield return StartCoroutine(deleteAndInstantiate(1,other.gameObject));
            }
        }
    }
    GameObject objectToDestroy(GameObject part)
    {
        GameObject highestParent = part;
        // The root object is destroyed, so the whole car goes, not just the collider child.
        while(highestParent.transform.parent != null)
        {
            Debug.Log(highestParent.transform.parent.gameObject.name);
            highestParent = highestParent.transform.parent.gameObject;
        }
        return highestParent;
    }

    IEnumerator deleteAndInstantiate(int carIndex, GameObject toDestroy)
    {
        GameObject root = objectToDestroy(toDestroy);
        // Destroy waits for the frame's end, so a car already swapped this frame is not swapped
        // again.
        if (root == swapped) { yield break; }
        swapped = root;
        Destroy(root);
        // The new car spawns at the spawn point's pose as captured at Start.
        Instantiate(cars[carIndex],spawnPosition,spawnRotation);
        yield return null; 
    }
}
