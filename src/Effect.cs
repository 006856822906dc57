/*
 * Destroys any object tagged "music" when the scene starts, then flashes four renderers forever in
 * a 5 s cycle. Each cycle is black 0.5 s, white 1 s, black 0.5 s, white 1 s, then the original
 * materials for 2 s. The grid is recolored in material slot 0 and the three other objects in slot
 * 1. All material arrays are built once, before the loop, and reassigned on each swap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Effect : MonoBehaviour
{
    public GameObject bina1;
    public GameObject bina2;
    public GameObject bina3;
    public GameObject grid;
    public Material white;
    public Material black;
    void Start()
    {
        StartCoroutine(LightEffect());

        //delete music
        GameObject m = GameObject.FindGameObjectWithTag("music");
        if (m != null)
        {
            Destroy(m);
        }


    }
    /// <summary>
    /// The original arrays are read before any swap, so the "org" phase can restore each object's
    /// own materials.
    /// </summary>
    IEnumerator LightEffect()
    {
        //org materials
        Material[] grid_org = grid.GetComponent<MeshRenderer>().materials;
        Material[] grid_black = { black, grid.GetComponent<MeshRenderer>().materials[1] };
        Material[] grid_white = { white, grid.GetComponent<MeshRenderer>().materials[1] };
        Material[] bina1_org = bina1.GetComponent<MeshRenderer>().materials;
        Material[] bina2_org = bina2.GetComponent<MeshRenderer>().materials;
        Material[] bina3_org = bina3.GetComponent<MeshRenderer>().materials;
        // All three objects share these arrays. During the flashes, slots 0 and 2 hold bina1's
        // slot-0 material, and each object's own materials return only in the "org" phase.
        Material[] bina_white = { bina1.GetComponent<MeshRenderer>().materials[0], white, bina1.GetComponent<MeshRenderer>().materials[0] };
        Material[] bina_black = { bina1.GetComponent<MeshRenderer>().materials[0], black, bina1.GetComponent<MeshRenderer>().materials[0] };

        // Time per cycle: 0.5 + 1 + 0.5 + 1 + 2 = 5 s. WaitForSeconds uses scaled time, so the
        // flashing stops while Time.timeScale is 0.
        while (true)
        {
            //black
            grid.GetComponent<MeshRenderer>().materials = grid_black;
            bina1.GetComponent<MeshRenderer>().materials = bina_black;
            bina2.GetComponent<MeshRenderer>().materials = bina_black;
            bina3.GetComponent<MeshRenderer>().materials = bina_black;
            yield return new WaitForSeconds(0.5f);
            //white
            grid.GetComponent<MeshRenderer>().materials = grid_white;
            bina1.GetComponent<MeshRenderer>().materials = bina_white;
            bina2.GetComponent<MeshRenderer>().materials = bina_white;
            bina3.GetComponent<MeshRenderer>().materials = bina_white;
            yield return new WaitForSeconds(1f);

            //black
            grid.GetComponent<MeshRenderer>().materials = grid_black;
            bina1.GetComponent<MeshRenderer>().materials = bina_black;
            bina2.GetComponent<MeshRenderer>().materials = bina_black;
            bina3.GetComponent<MeshRenderer>().materials = bina_black;
            yield return new WaitForSeconds(0.5f);
            //white
            grid.GetComponent<MeshRenderer>().materials = grid_white;
            bina1.GetComponent<MeshRenderer>().materials = bina_white;
            bina2.GetComponent<MeshRenderer>().materials = bina_white;
            bina3.GetComponent<MeshRenderer>().materials = bina_white;
            yield return new WaitForSeconds(1f);

            //org
            grid.GetComponent<MeshRenderer>().materials = grid_org;
            bina1.GetComponent<MeshRenderer>().materials = bina1_org;
            bina2.GetComponent<MeshRenderer>().materials = bina2_org;
            bina3.GetComponent<MeshRenderer>().materials = bina3_org;
            yield return new WaitForSeconds(2f);
        }
    }

}
