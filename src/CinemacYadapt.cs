/*
 * Every 0.9 seconds, eases the FreeLook camera's vertical axis toward a value taken from the
 * tagged player's pitch. Pitches outside 5 to 30 degrees leave the axis as it is.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;

public class CinemacYadapt : MonoBehaviour
{
    CinemachineFreeLook freelook;
    GameObject Player;

    public float alignSpeed = 0.5f;


    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        freelook = GetComponent<CinemachineFreeLook>();
        StartCoroutine(yAlignment());
    }

    IEnumerator yAlignment()
    {
        while (true)
        {
            float angle = Player.transform.rotation.eulerAngles.x;
            if (angle >= 5 && angle < 30)
            {
                // Maps 5 to 30 degrees onto about 0.58 to 1.0; for example, 18 degrees gives 18 /
                // 60 + 0.5 = 0.8.
                float value = (angle / 60) + 0.5f;
                freelook.m_YAxis.Value = Mathf.Lerp(freelook.m_YAxis.Value, Mathf.Min(value, 1f), Time.deltaTime * alignSpeed);
            }

            yield return new WaitForSeconds(.9f);
        }

    }


}
