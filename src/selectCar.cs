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

    private Vector3 spawnVec;
    private Quaternion spawnQuae;
    private GameObject swapped;
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log(cars[0].name);
        spawnVec = spawnPoint.position;
        spawnQuae = spawnPoint.rotation;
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
    GameObject objectToDestroy(GameObject tempObject)
    {
        GameObject highestParent = tempObject;
        // The root object is destroyed, so the whole car goes, not just the collider child.
        while(highestParent.transform.parent != null)
        {
            Debug.Log(highestParent.transform.parent.gameObject.name);
            highestParent = highestParent.transform.parent.gameObject;
        }
        return highestParent;
    }

    IEnumerator deleteAndInstantiate(int val, GameObject toDestroy)
    {
        GameObject root = objectToDestroy(toDestroy);
        // Destroy waits for the frame's end, so a car already swapped this frame is not swapped
        // again.
        if (root == swapped) { yield break; }
        swapped = root;
        Destroy(root);
        // The new car spawns at the spawn point's pose as captured at Start.
        Instantiate(cars[val],spawnVec,spawnQuae);
        yield return null; 
    }
}
