/*
 * Holding F calls FirePublic on every physics step. A "disk_npc" hit raises playerGetHit, which
 * FrisbeeManager handles, then destroys the disk and spawns the hit effect at its position.
 */
using UnityEngine;

public class Player_DiskThrower : MonoBehaviour
{
    public static PlayerGetHit playerGetHit;

    public GameObject getHitAnim;
    void FixedUpdate()
    {
        if (Input.GetKey(KeyCode.F))
        {
            GetComponent<DiskThrower>().FirePublic();
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag.Equals("disk_npc"))
        {
            if (playerGetHit != null)
            {
                playerGetHit();
            }
            Destroy(collision.gameObject);
            Instantiate(getHitAnim, collision.gameObject.transform.position, Quaternion.identity);
        }
    }
    public delegate void PlayerGetHit();
}
