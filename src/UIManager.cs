/*
 * Runs the in-game HUD and the end-of-round flow. A countdown from timeMax feeds the timer text,
 * and at zero it waits one second and then offers either the retrieve panel, if enough coins are
 * held, or game over. It registers itself in GameManager._UIManager during Awake. It reads coins,
 * hearts and the game-over flag from GameManager and pauses through Time.timeScale. Stars, level
 * progress and coins are stored in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

    public GameObject maskPanel;
    public GameObject pausePanel, retrievePanel, gameOverPanel, levelClearPanel;
    public Text timerText, coinValueText;
	public float timeMax;
	private float currentTimer;
	public GameObject[] heart;
    public int coinToRetrieve;

    public Sprite[] starSpr;
    public Image starImg;
    public Text coinResultValue;

    private void Awake()
    {
        // Assigned in Awake so other scripts can already reach this instance from their own Start.
        GameManager._UIManager = this;
    }


    // Use this for initialization
    void Start () {
		currentTimer = timeMax;
		coinValueText.text = GameManager._gotCoin.ToString();
        AudioManager.Instance.mainMusic.mute = false;

    }
	
	// Update is called once per frame
	void Update () {
		// CeilToInt keeps the countdown running while any fraction remains, so 0.3 seconds left
		// still shows 1.
		if (Mathf.CeilToInt (currentTimer) > 0) {
			currentTimer -= Time.deltaTime;
			timerText.text = Mathf.CeilToInt (currentTimer).ToString ();
		} 

		// The flag is set before the coroutine starts, so GameOver runs once even though later
		// frames still see zero.
		if (Mathf.CeilToInt(currentTimer) == 0 && !GameManager.isGameOver)
        {
            AudioManager.Instance.PlayOutOfTime();
            GameManager.isGameOver = true;
			StartCoroutine (GameOver ());
		}

        coinValueText.text = GameManager._gotCoin.ToString();
    }

    public void Pause()
    {
       
        AdmobMIRETRA_Interstitial._showInterstitialImmediately();
        Time.timeScale = 0;
        maskPanel.SetActive(true);
        pausePanel.SetActive(true);
    
    }

    public void Resume()
    {
        Time.timeScale = 1;
        maskPanel.SetActive(false);
        pausePanel.SetActive(false);
    }

    public void Replay()
    {
        // timeScale survives scene loads, and Pause and the result panels leave it at 0, so it is
        // reset before loading.
        Time.timeScale = 1;
        Application.LoadLevel("Game");
    }

    public void Back()
    {
        Time.timeScale = 1;
        Application.LoadLevel("Home");
    }

	public IEnumerator GameOver()
	{
		// WaitForSeconds uses scaled time, so pausing during this second holds the result back
		// until Resume.
		yield return new WaitForSeconds (1f);
        AdmobMIRETRA_Interstitial._showInterstitialImmediately();

        // Equal counts qualify: holding exactly coinToRetrieve coins still offers the continue.
        if (GameManager._gotCoin >= coinToRetrieve)
        {
            ShowRetrieve();
        }
        else
        {
            ShowGameOver();
        }
	}

    private void ShowRetrieve()
    {
        Time.timeScale = 0;
        maskPanel.SetActive(true);
        retrievePanel.SetActive(true);
    }

    public void ShowGameOver()
    {
        Time.timeScale = 0;
        maskPanel.SetActive(true);
        retrievePanel.SetActive(false);
        gameOverPanel.SetActive(true);

        // save Coin
        PlayerPrefs.SetInt("Coin", GameManager._gotCoin);
    }

	public void LevelClear()
	{
		StartCoroutine (LevelClearIE ());
	}

	private IEnumerator LevelClearIE()
	{
        yield return new WaitForSeconds (1f);
        AdmobMIRETRA_Interstitial._showInterstitialImmediately();
        Time.timeScale = 0;
		maskPanel.SetActive (true);
		levelClearPanel.SetActive (true);

		// Stars come from the time left. With timeMax 60, 45 seconds or more gives 3 stars, 30 to
		// under 45 gives 2, and less gives 1. starSpr needs at least three sprites.
		int star = 0;
        // provide star to player
		if (currentTimer >= 0.75f * timeMax) {
			star = 3;
			starImg.sprite = starSpr [2];
		} else if (currentTimer >= 0.5f * timeMax && currentTimer < 0.75f * timeMax) {
			star = 2;
			starImg.sprite = starSpr [1];
		} else {
			star = 1;
			starImg.sprite = starSpr [0];
		}

        // save Star
        PlayerPrefs.SetInt("Star" + PlayerPrefs.GetInt("CurrentLevel").ToString(), star);

        //update Level
        int currentLevel = PlayerPrefs.GetInt("CurrentLevel");
        // The star key above was built from CurrentLevel before it is advanced here, so the star
        // is saved for the level just cleared.
        int levelActive = PlayerPrefs.GetInt("Level");

        // Only clearing the highest unlocked level raises "Level"; replaying an earlier one just
        // moves CurrentLevel forward.
        if (currentLevel == levelActive)
        {
            currentLevel++;
            PlayerPrefs.SetInt("Level", currentLevel);
            PlayerPrefs.SetInt("CurrentLevel", currentLevel);
        }
        else
        {
            currentLevel++;
            PlayerPrefs.SetInt("CurrentLevel", currentLevel);
        }

        // save Coin
        PlayerPrefs.SetInt("Coin", GameManager._gotCoin);
        coinResultValue.text = GameManager._gotCoin.ToString();
        
    }

    public void Retrieve()
    {
        AudioManager.Instance.mainMusic.mute = false;
        // Hearts have no upper bound here, and SetHeart hides every heart for any value above 3.
        GameManager._heart ++;
        SetHeart(GameManager._heart);
        // GameOver shows this panel only when coins were at least coinToRetrieve, so on that path
        // the total stays at zero or above.
        GameManager._gotCoin -= coinToRetrieve;
        Time.timeScale = 1.0f;
        maskPanel.SetActive(false);
        retrievePanel.SetActive(false);

        //load lại player
        LevelManager.Instance.SpawnPlayer();
    }

    public void QuitToHome()
    {
        Time.timeScale = 1;
        Application.LoadLevel("Home");
    }

    public void NextLevel()
    {
        Time.timeScale = 1;
        Application.LoadLevel("Game");
    }

    /// <summary>
    /// heart needs at least three entries, and index 0 is the last to hide.
    /// </summary>
    public void SetHeart(int _heart)
    {
        if (_heart == 3)
        {
            heart[2].SetActive(true);
            heart[1].SetActive(true);
            heart[0].SetActive(true);
        }
        else if (_heart == 2)
        {
            heart[2].SetActive(false);
            heart[1].SetActive(true);
            heart[0].SetActive(true);
        }
        else if (_heart == 1)
        {
            heart[2].SetActive(false);
            heart[1].SetActive(false);
            heart[0].SetActive(true);
        }
        else
        {
            heart[2].SetActive(false);
            heart[1].SetActive(false);
            heart[0].SetActive(false);
        }
    }
}
