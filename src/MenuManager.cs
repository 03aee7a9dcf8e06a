/*
 * Drives the main menu scene. Start restores the coin balance and sound settings from PlayerPrefs,
 * then shows the main panel with one car preview. Button handlers pick an action from the clicked
 * object's name and swap which panel is visible. Car browsing, buying and picking write unlock
 * flags, TotalEarning and CarSelect to PlayerPrefs. The gameplay scene reads these, along with the
 * SelectedLevel that LevelSelection stores. A finished rewarded video credits coins through
 * HandleShowResult.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class MenuManager : MonoBehaviour {

    public GameObject menuPanel;
    public GameObject levelPanel;
    public GameObject carPanel;
    public GameObject exitPanel;
    public GameObject settingPanel;
    public GameObject loadingPanel;

    public GameObject carsObject;
    /// <summary>
    /// cars, spec and price are parallel arrays all indexed by selectedCar, so they must hold the
    /// same order of cars.
    /// </summary>
    public GameObject[] cars;
    public GameObject[] spec;
    public int[] price;

    /// <summary>
    /// Starts from its inspector value each time the menu loads; the saved CarSelect value is not
    /// read back here.
    /// </summary>
    public int selectedCar;

    public Text totalEarningText;
    /// <summary>
    /// Shown for two seconds when a purchase is unaffordable, then hidden by EnoughCashOff.
    /// </summary>
    public Text notEnoughCash;

    public AudioClip click;
    /// <summary>
    /// Assigned at the end of Start; both click handlers play through it, so they rely on Start
    /// having run.
    /// </summary>
    AudioSource audioS;


    /// <summary>
    /// soundOff and musicOff are overlays that are active while the matching setting is off.
    /// </summary>
    public GameObject soundOff;
    public GameObject musicOff;
	// Use this for initialization
	void Start () {

            // Time.timeScale is static and keeps its value across scene loads, and the gameplay
            // scene leaves it at 0 on pause or completion, so it is reset here.
            Time.timeScale = 1;



            AdsManager.Instance.ShowBanner();

            // Car 0 is marked unlocked on every menu load, so the default car can always be
            // selected.
            PlayerPrefs.SetInt("UnLockCar0", 1);
			
		// A first run is detected by TotalEarning being absent: it seeds 100 coins with sound and
		// music on. Later, a missing Sound or Music key reads as 0, which means off.
		if(!PlayerPrefs.HasKey("TotalEarning"))
		{
			PlayerPrefs.SetInt("TotalEarning",100);
            PlayerPrefs.SetInt("Sound", 1);
            PlayerPrefs.SetInt("Music", 1);
		}

        // Pausing the AudioListener mutes all audio in the scene at once.
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            AudioListener.pause = true;
            soundOff.SetActive(true);
        }
        else {
            AudioListener.pause = false;
            soundOff.SetActive(false);
        }

        // Music only drives the overlay here; no audio is changed by this flag in this script.
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            musicOff.SetActive(true);
        }
        else
        {
            musicOff.SetActive(false);
        }
		
		menuPanel.SetActive (true);
		levelPanel.SetActive (false);
		carPanel.SetActive (false);

        // The 3D car previews stay hidden until the car panel is opened.
        carsObject.SetActive(false);

        totalEarningText.text = PlayerPrefs.GetInt("TotalEarning").ToString();

		// All previews and spec panels are hidden, then only the selected one is shown;
		// selectedCar must be a valid index into both arrays.
		for(int i=0;i<cars.Length;i++)
		{
			cars[i].SetActive(false);
		}
        for (int i = 0; i < spec.Length; i++)
        {
            spec[i].SetActive(false);
        }

		cars [selectedCar].SetActive (true);
        spec[selectedCar].SetActive(true);

        audioS = GetComponent<AudioSource>();
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Dispatches on the clicked object's name, so renaming a button object silently disables its
    /// action; a name with no case only plays the click.
    /// </summary>
    public void MainMenuButtonClick(GameObject B)
    {

        audioS.PlayOneShot(click);

        switch (B.name)
        {
            case "exit":

                AdsManager.Instance.OnExitScreen();

                menuPanel.SetActive(false);
                exitPanel.SetActive(true);
                break;
            case "exityes":
                Application.Quit();
                break;
            case "exitno":
                exitPanel.SetActive(false);
                menuPanel.SetActive(true);
                break;
            // Play leads to car selection, not straight to levels; the level panel is reached
            // through the select case in CarSelection.
            case "play":

                AdsManager.Instance.ShowAdmobInterstetials();

                menuPanel.SetActive(false);
                carPanel.SetActive(true);
                carsObject.SetActive(true);
                break;
            case "settings":


                AdsManager.Instance.OnSettingsScreen();

                menuPanel.SetActive(false);
                settingPanel.SetActive(true);
                break;
            case "rateus":
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.selmevan.futuristic.tornado.hero.free.top.io.games.2k19");
                break;
            case "more":
                Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
                break;
            case "freecash":
                playUnityRewardedVideo();
                break;
            // The soundon button is the one clicked while sound is on: it mutes, saves 0 and shows
            // the overlay, and soundoff reverses all three.
            case "soundon":
                soundOff.SetActive(true);
                AudioListener.pause = true;
                PlayerPrefs.SetInt("Sound",0);
                break;
            case "soundoff":
                soundOff.SetActive(false);
                AudioListener.pause = false;
                PlayerPrefs.SetInt("Sound", 1);
                break;
            // Same pattern as sound, but it only saves the flag and toggles the overlay.
            case "musicon":
                musicOff.SetActive(true);
                PlayerPrefs.SetInt("Music", 0);
                break;
            case "musicoff":
                musicOff.SetActive(false);
                PlayerPrefs.SetInt("Music", 1);
                break;
            case "settingsclose":
                menuPanel.SetActive(true);
                settingPanel.SetActive(false);
                break;
            // Returns from the level panel to car selection and shows the previews again.
            case "modeback":
                carPanel.SetActive(true);
                carsObject.SetActive(true);
                levelPanel.SetActive(false);
                break;
            case "carback":
                carPanel.SetActive(false);
                menuPanel.SetActive(true);
                carsObject.SetActive(false);
                break;
            // No action beyond the click sound.
            case "groundback":
                break;



        }

    }

    /// <summary>
    /// Lev is stored as SelectedLevel for the gameplay scene, where level 0 runs without the AI
    /// cars; the loading panel is activated before the scene load is requested.
    /// </summary>
    public void LevelSelection(int Lev)
    {

        AdsManager.Instance.OnLoading();

        PlayerPrefs.SetInt("SelectedLevel", Lev);

        loadingPanel.SetActive(true);
        SceneManager.LoadScene("GamePlay");
    }


    /// <summary>
    /// Browses, buys and picks cars by button name, keeping one preview and spec visible and
    /// keeping the coin label in step with PlayerPrefs.
    /// </summary>
    public void CarSelection(GameObject B)
    {

        audioS.PlayOneShot(click);

        switch(B.name)
        {
            case "left":
                // At index 0, left does nothing but play the click.
                if (selectedCar > 0)
                {
                    selectedCar = selectedCar - 1;
                    for (int i = 0; i < cars.Length; i++)
                    {
                        cars[i].SetActive(false);
                    }
                    for (int i = 0; i < spec.Length; i++)
                    {
                        spec[i].SetActive(false);
                    }
                    cars[selectedCar].SetActive(true);
                    spec[selectedCar].SetActive(true);
                }
                break;
            case "right":
                // The upper bound is a fixed 2, not cars.Length, so left and right move
                // selectedCar within 0 to 2; from 2, right does nothing.
                if (selectedCar < 2)
                {
                    selectedCar = selectedCar + 1;
                    for (int i = 0; i < cars.Length; i++)
                    {
                        cars[i].SetActive(false);
                    }
                    for (int i = 0; i < spec.Length; i++)
                    {
                        spec[i].SetActive(false);
                    }
                    cars[selectedCar].SetActive(true);
                    spec[selectedCar].SetActive(true);
                }
                break;
            case "buy":

                // selectedCar is matched as a string against the cases "1" to "5"; car 0 has no
                // case, since it is always unlocked.
                switch (selectedCar.ToString())
                {
                    case "1":
                        // Affordable when the price is at most the balance. For example, a price
                        // of 150 against 200 leaves 50, while a price of 300 shows the message for
                        // two seconds instead.
                        if (price[selectedCar] <= PlayerPrefs.GetInt("TotalEarning"))
                        {
                            PlayerPrefs.SetInt("UnLockCar1", 1);
                            // Hides the first two children of this car's spec object at once, so
                            // the change shows without reloading the menu.
                            spec[selectedCar].transform.GetChild(0).gameObject.SetActive(false);
                            spec[selectedCar].transform.GetChild(1).gameObject.SetActive(false);
                            // Reads the stored balance again and subtracts the price, then
                            // refreshes the label from the saved value.
                            PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") - price[selectedCar]);
                            totalEarningText.text = PlayerPrefs.GetInt("TotalEarning").ToString();
                        }
                        else
                        {
                            notEnoughCash.gameObject.SetActive(true);
                            // Invoke runs after 2 seconds of scaled time; clicking repeatedly
                            // schedules several calls, and the first one hides the message.
                            Invoke("EnoughCashOff", 2);
                        }
                        break;
                    case "2":
                        if (price[selectedCar] <= PlayerPrefs.GetInt("TotalEarning"))
                        {
                            PlayerPrefs.SetInt("UnLockCar2", 1);
                            spec[selectedCar].transform.GetChild(0).gameObject.SetActive(false);
                            spec[selectedCar].transform.GetChild(1).gameObject.SetActive(false);
                            PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") - price[selectedCar]);
                            totalEarningText.text = PlayerPrefs.GetInt("TotalEarning").ToString();
                        }
                        else
                        {
                            notEnoughCash.gameObject.SetActive(true);
                            Invoke("EnoughCashOff", 2);
                        }

                        break;
                    case "3":
                        if (price[selectedCar] <= PlayerPrefs.GetInt("TotalEarning"))
                        {
                            PlayerPrefs.SetInt("UnLockCar3", 1);
                            spec[selectedCar].transform.GetChild(0).gameObject.SetActive(false);
                            spec[selectedCar].transform.GetChild(1).gameObject.SetActive(false);
                            PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") - price[selectedCar]);
                            totalEarningText.text = PlayerPrefs.GetInt("TotalEarning").ToString();
                        }
                        else
                        {
                            notEnoughCash.gameObject.SetActive(true);
                            Invoke("EnoughCashOff", 2);
                        }
                        break;
                    case "4":
                        if (price[selectedCar] <= PlayerPrefs.GetInt("TotalEarning"))
                        {
                            PlayerPrefs.SetInt("UnLockCar4", 1);
                            spec[selectedCar].transform.GetChild(0).gameObject.SetActive(false);
                            spec[selectedCar].transform.GetChild(1).gameObject.SetActive(false);
                            PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") - price[selectedCar]);
                            totalEarningText.text = PlayerPrefs.GetInt("TotalEarning").ToString();
                        }
                        else
                        {
                            notEnoughCash.gameObject.SetActive(true);
                            Invoke("EnoughCashOff", 2);
                        }
                        break;
                    case "5":
                        if (price[selectedCar] <= PlayerPrefs.GetInt("TotalEarning"))
                        {
                            PlayerPrefs.SetInt("UnLockCar5", 1);
                            spec[selectedCar].transform.GetChild(0).gameObject.SetActive(false);
                            spec[selectedCar].transform.GetChild(1).gameObject.SetActive(false);
                            PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") - price[selectedCar]);
                            totalEarningText.text = PlayerPrefs.GetInt("TotalEarning").ToString();
                        }
                        else
                        {
                            notEnoughCash.gameObject.SetActive(true);
                            Invoke("EnoughCashOff", 2);
                        }
                        break;
                }

                break;
            // Only an unlocked car moves on to the level panel; a locked one only plays the click.
            // CarSelect later indexes the gameplay scene's player array.
            case "select":

                switch (selectedCar.ToString())
                {
                    case "0":
                        // Case 0 activates the panels in a different order than the others, but
                        // the end state is the same.
                        if (PlayerPrefs.GetInt("UnLockCar0") == 1)
                        {
                            PlayerPrefs.SetInt("CarSelect", selectedCar);
                            carPanel.SetActive(false);
                            carsObject.SetActive(false);
                            levelPanel.SetActive(true);
                        }
                        break;
                    case "1":
                        if (PlayerPrefs.GetInt("UnLockCar1") == 1)
                        {
                            PlayerPrefs.SetInt("CarSelect", selectedCar);
                            carPanel.SetActive(false);
                            levelPanel.SetActive(true);
                            carsObject.SetActive(false);
                        }
                        break;
                    case "2":
                        if (PlayerPrefs.GetInt("UnLockCar2") == 1)
                        {
                            PlayerPrefs.SetInt("CarSelect", selectedCar);
                            carPanel.SetActive(false);
                            levelPanel.SetActive(true);
                            carsObject.SetActive(false);
                        }
                        break;
                    case "3":
                        if (PlayerPrefs.GetInt("UnLockCar3") == 1)
                        {
                            PlayerPrefs.SetInt("CarSelect", selectedCar);
                            carPanel.SetActive(false);
                            levelPanel.SetActive(true);
                            carsObject.SetActive(false);
                        }
                        break;
                    case "4":
                        if (PlayerPrefs.GetInt("UnLockCar4") == 1)
                        {
                            PlayerPrefs.SetInt("CarSelect", selectedCar);
                            carPanel.SetActive(false);
                            levelPanel.SetActive(true);
                            carsObject.SetActive(false);
                        }
                        break;
                    case "5":
                        if (PlayerPrefs.GetInt("UnLockCar5") == 1)
                        {
                            PlayerPrefs.SetInt("CarSelect", selectedCar);
                            carPanel.SetActive(false);
                            levelPanel.SetActive(true);
                            carsObject.SetActive(false);
                        }
                        break;
                }


                


                break;



        }
    }

    /// <summary>
    /// Called only by name through Invoke, so renaming it breaks the two-second hide.
    /// </summary>
    void EnoughCashOff()
    {
        notEnoughCash.gameObject.SetActive(false);
    }




    /// <summary>
    /// Shows the rewardedVideo placement when the ads SDK reports it ready; otherwise nothing
    /// happens and the player gets no feedback.
    /// </summary>
    public void playUnityRewardedVideo()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            // The result callback receives the outcome once the ad closes, and only that path can
            // grant coins.
            var options = new ShowOptions { resultCallback = HandleShowResult };
            
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {

        }

    }

    /// <summary>
    /// Only a fully watched ad pays out; a skip or a failure just logs.
    /// </summary>
    public void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");

              

                // Adds 200 coins to the saved balance, so 100 becomes 300, then refreshes the
                // label.
                PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") + 200);
                totalEarningText.text = PlayerPrefs.GetInt("TotalEarning").ToString();

                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }



}
