/*
 * Holds a node's outgoing waypoint targets for cars to take. With an empty list, all three getters
 * that index it throw.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPC_node : MonoBehaviour
{
    public List<GameObject> targets;

    public GameObject getMainRoute()
    {
        return targets[0];
    }

    public List<GameObject> getAllRoutes()
    {
        return targets;
    }

    public GameObject getRandomRoute()
    {
        return targets[Random.Range(0, targets.Count)];
    }
}
