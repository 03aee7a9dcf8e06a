/*
 * Hides a car's lock image and buy button when its saved unlock flag is 1. The flag is chosen by
 * carNo, which is matched against 0 to 5; any other value leaves both visible. The work is done in
 * Awake, and Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class carlock : MonoBehaviour {

    public int carNo;
    public GameObject lockImage;
    public GameObject buyBtn;

	// Use this for initialization
	void Awake () {
	    // A first run is detected by UnLockCar0 being absent: car 0 starts unlocked and cars 1 to
	    // 5 locked. Missing keys already read as 0, so the zeros make the locked state explicit.
	    if(!PlayerPrefs.HasKey("UnLockCar0"))
        {
            PlayerPrefs.SetInt("UnLockCar0",1);
            PlayerPrefs.SetInt("UnLockCar1", 0);
            PlayerPrefs.SetInt("UnLockCar2", 0);
            PlayerPrefs.SetInt("UnLockCar3", 0);
            PlayerPrefs.SetInt("UnLockCar4", 0);
            PlayerPrefs.SetInt("UnLockCar5", 0);
        }
        // carNo is compared as a string, so only the exact texts "0" to "5" match.
        switch (carNo.ToString())
        {
            case "0":
                if (PlayerPrefs.GetInt("UnLockCar0") == 1)
                {
                    lockImage.SetActive(false);
                    buyBtn.SetActive(false);
                }
                break;
            case "1":
                if (PlayerPrefs.GetInt("UnLockCar1") == 1)
                {
                    lockImage.SetActive(false);
                    buyBtn.SetActive(false);
                }
                break;
            case "2":
                if (PlayerPrefs.GetInt("UnLockCar2") == 1)
                {
                    lockImage.SetActive(false);
                    buyBtn.SetActive(false);
                }
                break;
            case "3":
                if (PlayerPrefs.GetInt("UnLockCar3") == 1)
                {
                    lockImage.SetActive(false);
                    buyBtn.SetActive(false);
                }
                break;
            case "4":
                if (PlayerPrefs.GetInt("UnLockCar4") == 1)
                {
                    lockImage.SetActive(false);
                    buyBtn.SetActive(false);
                }
                break;
            case "5":
                if (PlayerPrefs.GetInt("UnLockCar5") == 1)
                {
                    lockImage.SetActive(false);
                    buyBtn.SetActive(false);
                }
                break;
        }        
       
	
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
