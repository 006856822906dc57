/*
 * Draws editor gizmos for the route graph: on each gizmo pass it finds every object tagged node,
 * draws a line to each route its NPC_node returns, and marks the node with a wire sphere of radius
 * 3.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPC_PathDrawer : MonoBehaviour
{
    private GameObject[] path;
    private List<GameObject> routes;
    public Color color;
    // Start is called before the first frame update
    void Start()
    {
        routes = new List<GameObject>();
    }

    void OnDrawGizmos()
    {
        Gizmos.color = color;
        path = GameObject.FindGameObjectsWithTag("node");
        foreach (GameObject go in path)
        {
            routes = go.GetComponent<NPC_node>().getAllRoutes();
            foreach(GameObject route in routes)
            {
                Gizmos.DrawLine(go.transform.position, route.transform.position);
            }
            Gizmos.DrawWireSphere(go.transform.position,3f);
        }
    }
}
