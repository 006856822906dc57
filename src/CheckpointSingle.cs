/*
 * Reports each trigger entry to the CheckpointManager on this object or an ancestor, passing this
 * checkpoint and the entering collider's parent.
 */
using UnityEngine;

public class CheckpointSingle : MonoBehaviour
{
    private CheckpointManager checkpointManager;


    private void Awake() {
        checkpointManager = GetComponentInParent<CheckpointManager>();
    }

    private void OnTriggerEnter(Collider other) {
        checkpointManager.triggerResponse(gameObject, other.transform.parent.gameObject);
    }

}
