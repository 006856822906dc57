/*
 * Destroys its own object when a collider tagged Player enters its trigger.
 */
using UnityEngine;

public class BombHeader : MonoBehaviour
{
    
    private void OnTriggerEnter(Collider other) {
        if(other.gameObject.tag == "Player"){
            Destroy(gameObject);
        }
    }

}
