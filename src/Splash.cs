using UnityEngine;
using UnityEngine.SceneManagement;


public class Splash : MonoBehaviour {

	// Use this for initialization
	void Start () {

        // Keeps the splash for 2 seconds of scaled time, then loads Menu.
        Invoke("loadMainMenu", 2);	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    void loadMainMenu()
    {
        SceneManager.LoadScene("Menu");
    }
}
