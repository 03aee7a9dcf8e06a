using UnityEngine;

public class tornadorotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	
	
	
	
	}
	
	// Update is called once per frame
	void Update () {

        // Spins about its own up axis at 250 degrees per second.
        transform.Rotate(Vector3.up * Time.deltaTime * 250,Space.Self);
	}
}
