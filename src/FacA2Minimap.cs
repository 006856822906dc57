/*
 * Keeps a top-down minimap camera over the tagged player at the camera's own height, turning with
 * the player's yaw.
 */
using UnityEngine;

public class FacA2Minimap : MonoBehaviour
{
    public GameObject player;

    void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }
    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z);


        float angle = player.transform.localRotation.eulerAngles.y;


        // Pitch 90 looks straight down, and the player's yaw, negated, is applied as roll.
        transform.rotation = Quaternion.Euler(90f, 0.0f, -angle);

    }
}
