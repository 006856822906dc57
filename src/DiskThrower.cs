/*
 * Throws one disk at a time. FirePublic launches a copy of the prefab from the held disk's spot,
 * colored like it, then hides the held disk for five seconds and refuses throws until it
 * reappears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class DiskThrower : MonoBehaviour
    
{
    public float diskSpeed = 40;
    public GameObject diskPrefab;

    public GameObject diskPlace;

    bool isSent;
    public delegate void DiskThrowerCountdown();
    public static DiskThrowerCountdown diskThrowerCountdown;
    void Start()
    {


        isSent = false;
    }
    public void FirePublic()
    {
        if (!isSent)
        {
            StartCoroutine(FireDisk());
        }

    }

    IEnumerator FireDisk()
    {
        // The flag is set before any yield, so a second FirePublic in the same frame is refused.
        isSent = true;
        // Only a thrower tagged Player raises the static countdown, and only when something has
        // subscribed to it.
        if (diskThrowerCountdown != null && tag == "Player") { diskThrowerCountdown(); }
        
        GameObject disk = Instantiate(diskPrefab, diskPlace.transform.position, transform.rotation);
        disk.GetComponent<MeshRenderer>().material = diskPlace.GetComponent<MeshRenderer>().material;
        disk.GetComponent<TrailRenderer>().material = diskPlace.GetComponent<MeshRenderer>().material;

        disk.GetComponent<Rigidbody>().velocity = transform.forward * diskSpeed;
        diskPlace.SetActive(false);

        yield return new WaitForSeconds(5);

        diskPlace.SetActive(true);
        isSent = false;
    }

}
