/*
 * Grows the object in steps every 0.1 s of real time, then destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class disk_hit_anim : MonoBehaviour
{
    float scale;
    void Start()
    {
        scale = 0.2f;
        StartCoroutine(getBigger());
    }

    IEnumerator getBigger() {
        
        while (scale <= 1)
        {
            // The step size grows by 0.2 each time until it passes 1, so each step adds more than
            // the last.
            transform.localScale += new Vector3(scale, scale, scale);
            scale += 0.2f;
            yield return new WaitForSecondsRealtime(.1f);
        }

        Destroy(gameObject);
    }
}
