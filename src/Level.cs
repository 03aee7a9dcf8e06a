using UnityEngine;
using UnityEngine.UI;


public class Level : MonoBehaviour {

    public int levNo;
    public GameObject lockImage;

	// Use this for initialization
	void Start () {

        // Levels numbered up to UnLockLevel are opened. An unset key reads 0, which leaves only
        // level 0 open.
        if (levNo <= PlayerPrefs.GetInt("UnLockLevel"))
        {
            lockImage.SetActive(false);
            gameObject.GetComponent<Button>().enabled = true;
        }

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
