/*
 * Runs one gameplay round. Start reads CarSelect, SelectedLevel and Sound from PlayerPrefs to
 * activate the chosen car and the AI, then freezes time behind the level text panel until ok is
 * pressed. Repeating timers count the clock down each second and the score up ten times a second.
 * When the clock reaches zero, Update calls Complete once, which shows results and adds the
 * player's currentScore to TotalEarning.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class gameManagerScript : MonoBehaviour {

    /// <summary>
    /// Assigned in Start, and each scene load replaces it.
    /// </summary>
    public static gameManagerScript instance;

    public GameObject[] player;
    public GameObject[] AI;
    public collection Playercollectionscript;


    public int score;
    public Text scoreText;
    public Text scoreTextForComplete;
    public Text earningTextForComplete;

    public int time;
    public Text timeText;

    public GameObject completePanel;
    public GameObject pausePanel;
    public GameObject loadingPanel;
    public GameObject levelTextPanel;

    /// <summary>
    /// Cleared after the first completion, so Complete runs only once per round.
    /// </summary>
    bool failBool = true;

	// Use this for initialization
	void Start () {

        instance = this;

        Time.timeScale = 1;

        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            AudioListener.pause = true;
        }
        else
        {
            AudioListener.pause = false;
        }

        // Exactly three player entries are hidden, so player needs at least three entries and
        // CarSelect must be 0 to 2.
        for (int i = 0; i < 3; i++)
        {
            player[i].SetActive(false);
        }
        
       
        player[PlayerPrefs.GetInt("CarSelect")].SetActive(true);

        // Level 0 runs without the two AI cars; every other level enables both.
        if(PlayerPrefs.GetInt("SelectedLevel") == 0)
        {
            AI[0].SetActive(false);
            AI[1].SetActive(false);
        }
        else
        {
            AI[0].SetActive(true);
            AI[1].SetActive(true);
        }


        Playercollectionscript = player[PlayerPrefs.GetInt("CarSelect")].GetComponent<collection>();

        timeText.text = time.ToString();

        // InvokeRepeating follows scaled time, so neither the clock nor the score advances while
        // timeScale is 0.
        InvokeRepeating("TimeRun", 1, 1);
        InvokeRepeating("ScoreRun", 1, 0.1f);

        levelTextPanel.SetActive(true);
        // Gameplay stays frozen until the ok button restores timeScale.
        Time.timeScale = 0;
	
	}

    void TimeRun()
    {
        time = time - 1;
        timeText.text = time.ToString();
    }

    void ScoreRun()
    {
        score = score + 1;
        scoreText.text = score.ToString();
    }

    public void Complete()
    {
        AdsManager.Instance.OnGameComplete();

        scoreTextForComplete.text = score.ToString();
        earningTextForComplete.text = Playercollectionscript.currentScore.ToString();

        completePanel.SetActive(true);

        EarningUpdate();

        Time.timeScale = 0;
    }
	
    // Update is called once per frame
	void Update () {
        // For example, with time set to 60, after sixty unpaused seconds time reaches 0 and the
        // round completes.
        if(time <= 0 & failBool)
        {
            Complete();
            failBool = false;
        }
	    
	}

    public void GamePlay(GameObject B)
    {
        switch (B.name)
        {
            case "pause":

                AdsManager.Instance.OnGamePause();

                pausePanel.SetActive(true);
                Time.timeScale = 0;
                // Pausing also silences all audio at the listener; resume lifts that unless sound is muted.
                AudioListener.pause = true;
                break;
            case "resume":
                Time.timeScale = 1;
                pausePanel.SetActive(false);
                // Resume keeps audio muted when the saved Sound setting is off.
                AudioListener.pause = PlayerPrefs.GetInt("Sound") == 0;
                break;
            case "home":

                AdsManager.Instance.OnHomeButton();

                loadingPanel.SetActive(true);
                SceneManager.LoadScene("Menu");
                break;
            case "restart":

                AdsManager.Instance.OnReplayButton();

                loadingPanel.SetActive(true);
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                break;
            case "next":


                AdsManager.Instance.OnNextButton();

                loadingPanel.SetActive(true);
                // Advances SelectedLevel by one with no upper limit, then reloads the gameplay
                // scene.
                PlayerPrefs.SetInt("SelectedLevel", PlayerPrefs.GetInt("SelectedLevel") + 1);
                SceneManager.LoadScene("GamePlay");

                break;

            case "ok":
                Time.timeScale = 1;
                levelTextPanel.SetActive(false);
                break;



        }
    }

    /// <summary>
    /// Adds the round's collected amount to the saved balance; Complete calls it once per round.
    /// </summary>
    public void EarningUpdate()
    {
        PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") + Playercollectionscript.currentScore);
    }

}
