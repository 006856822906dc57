/*
 * Pressing R stops the car, stands it upright on its current heading and moves it to the nearest
 * object tagged "node", with a 0.2 s cooldown so a held key repeats at most that often.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class car_reset : MonoBehaviour
{
    Rigidbody rg;
    GameObject[] nodes;
    bool isreset;
    void Awake()
    {
        rg = GetComponent<Rigidbody>();
        // Nodes are gathered once here; at least one must exist, as ResetCar starts from nodes[0].
        nodes = GameObject.FindGameObjectsWithTag("node");
    }
    void Update()
    {
        if(Input.GetKey(KeyCode.R)&& !isreset)
        {
            StartCoroutine(ResetCar());
        }
    }
    IEnumerator ResetCar()
    {
        isreset = true;
        rg.velocity = Vector3.zero;
        rg.angularVelocity = Vector3.zero;
        // y is flattened only for the distance test, since the final position takes the node's own
        // height.
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        transform.rotation = Quaternion.Euler(0, transform.localEulerAngles.y, 0);
        GameObject nearest = nodes[0];
        float distance = Vector3.Distance(transform.position, nodes[0].transform.position);
        for (int i=1;i<nodes.Length;i++)
        {
            if(Vector3.Distance(transform.position,nodes[i].transform.position) < distance)
            {
                nearest = nodes[i];
                distance = Vector3.Distance(transform.position, nodes[i].transform.position);
            }
        }
        transform.position = nearest.transform.position;

        yield return new WaitForSeconds(0.2f);
        isreset = false;
    }
}
