/*
 * Spawns traffic at this point. While no car from here exists and the player is within 400, it
 * spawns a random prefab and gives it a route from this object's NPC_node. The check interval is
 * distance/400 s, at least 1 s, so 800 units away waits 2 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPC_instantiate : MonoBehaviour
{
    [SerializeField]
    GameObject player;
    [SerializeField]
    GameObject npc;
    [Header("NPCs")]
    public GameObject[] npcList;

    float distance;
    void Start()
    {
        player = GameObject.FindWithTag("Player");
        StartCoroutine(instantiate());
    }

    IEnumerator instantiate()
    {
        while (true)
        {
            distance = Vector3.Distance(gameObject.transform.position, player.transform.position);
            // A destroyed object compares equal to null in Unity, so npc frees itself when its car
            // destroys itself.
            if (npc == null && distance < 400)
            {
                npc = Instantiate(npcList[Random.Range(0, npcList.Length)], gameObject.transform.position, gameObject.transform.localRotation);

                npc.GetComponent<NPC_car>().setRoute(GetComponent<NPC_node>().getRandomRoute());

            }

            float waitTime = (distance / 400.0f);
            yield return new WaitForSecondsRealtime(Mathf.Max(1, waitTime));
        }

    }
}
