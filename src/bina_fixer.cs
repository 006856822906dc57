using UnityEngine;

/// <summary>
/// Runs in edit mode too, so tagged objects are moved and rescaled in the editor as well as in
/// play.
/// </summary>
[ExecuteInEditMode]
public class bina_fixer : MonoBehaviour
{
    public GameObject[] turqbina;
    public GameObject[] violetbina;
    // Start is called before the first frame update
    void Awake()
    {
        violetbina = GameObject.FindGameObjectsWithTag("violetbina");
        turqbina = GameObject.FindGameObjectsWithTag("turqbina");
        Debug.Log("true");

        foreach(GameObject bina in turqbina){
            bina.transform.position = new Vector3(bina.transform.position.x, -2f, bina.transform.position.z);
            bina.transform.localScale = new Vector3(150,150,400);
        }

        foreach(GameObject bina in violetbina){
            bina.transform.position = new Vector3(bina.transform.position.x, -2f, bina.transform.position.z);
            bina.transform.localScale = new Vector3(150,150,400);
            // In play only, violet objects also get a 180-degree turn about Y and -90 degrees about
            // X; each run in the editor would add another turn.
            if (Application.isPlaying)
                bina.transform.rotation = Quaternion.Euler(-90,bina.transform.rotation.eulerAngles.y + 180,0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
