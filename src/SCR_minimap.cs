/*
 * Keeps this object on a minimap in step with the player: the player's x/z offset from
 * playerBasePoint is scaled and added to nodeBasePoint, while this object keeps its own height.
 */
using UnityEngine;

public class SCR_minimap : MonoBehaviour
{
    public GameObject player;
    Vector2 nodeBasePoint;
    Vector2 playerBasePoint;
    float scaleValx = 0.077754095f;
    float scaleValz = 0.07718725f;
    float playerx;
    float playerz;
    private void Awake()
    {
        nodeBasePoint = new Vector2(-106.75f, -1670.66f);
        playerBasePoint = new Vector2(-115f, -5f);
    }
    // Update is called once per frame
    void Update()
    {
        if(player == null)
            player = GameObject.FindGameObjectWithTag("Player");
        if(player == null)
            return;
        playerx = player.transform.position.x;
        playerz = player.transform.position.z;

        // Example: a player at x = −15 is 100 past the base, giving 100 × 0.0777 ≈ 7.78, so x
        // becomes −106.75 + 7.78 ≈ −98.97.
        float offsetX = (playerx - playerBasePoint.x) * scaleValx;
        float offsetZ = (playerz - playerBasePoint.y) * scaleValz;

        this.transform.position = new Vector3(nodeBasePoint.x + offsetX, this.transform.position.y, nodeBasePoint.y + offsetZ);
        float rot = player.transform.localRotation.eulerAngles.y;
        // Tilted 90° about x, with its z rotation set to minus the player's yaw.
        this.transform.rotation = Quaternion.Euler(90f, 0f, -rot);
    }
}
