using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds scene references set in the Inspector; Start and Update are empty.
/// </summary>
public class FinishPoint : MonoBehaviour {

    public GameObject levelWalkingSanta;
    public GameObject cam;
    public GameObject mainCam;

	// Use this for initialization
	void Start () {
	
	
	
	
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
