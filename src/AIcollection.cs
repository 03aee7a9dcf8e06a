using UnityEngine;
using UnityEngine.UI;

public class AIcollection : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Anything hit except street or player is parented under the first child and its box collider
    /// disabled.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Street" || col.gameObject.tag == "Player")
        {

        }
        else {
            col.transform.parent = transform.GetChild(0);


            col.transform.GetComponent<BoxCollider>().enabled = false;

        }
        
    }
}
