using UnityEngine;

public class CarRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Spins about the vertical axis at 50 degrees per second, independent of frame rate.
        transform.Rotate(Vector3.up * 50 * Time.deltaTime);
	
	}
}
