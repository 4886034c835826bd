/*
 * Drives the home screen. On start it restores the saved sound setting into the toggle and the
 * global AudioListener volume. When the toggle changes it keeps the PlayerPrefs key "soundOnOff"
 * in step with it, and it shows or hides the level panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeManager : MonoBehaviour {

    public GameObject levelPanel;
    public GameObject soundOnOff;
    public Toggle soundOnOffToggle;
    /// <summary>
    /// Mirrors the value written to "soundOnOff"; this class only ever stores 1 or 0 there.
    /// </summary>
    private int soundOnOrOff = 1;									// 1 On,  0 - mute


    // Use this for initialization
    void Start () {
        AdmobMIRETRA._showBanner();
        PlayerPrefs.SetInt("1", 1);
        // On first launch no key exists, so the toggle shows on and 1 is saved, while
        // AudioListener.volume is left unchanged.
        if (PlayerPrefs.HasKey("soundOnOff"))
        {
            if(PlayerPrefs.GetInt("soundOnOff") == 1)
            {
                soundOnOffToggle.isOn = true;
                AudioListener.volume = 1.0f;
            }
            else
            {
                soundOnOffToggle.isOn = false;
                AudioListener.volume = 0.0f;
            }
        }
        else
        {
            PlayerPrefs.SetInt("soundOnOff", soundOnOrOff);
            soundOnOffToggle.isOn = true;
        }
        
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void RateGame()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }

    public void ShowLevelPanel()
    {
        levelPanel.SetActive(true);
    }

    public void BackToHome()
    {
        levelPanel.SetActive(false);
    }

    /// <summary>
    /// Each call rewrites both the saved value and the listener volume from isOn, so calling it
    /// twice with the same toggle state changes nothing further.
    /// </summary>
    public void soundOnOffAction()
    {
        GetComponent<AudioSource>().Play();
        if(soundOnOffToggle.isOn)
        {
            soundOnOrOff = 1;
            PlayerPrefs.SetInt("soundOnOff", soundOnOrOff);
            AudioListener.volume = 1.0f;
        }
        else
        {
            soundOnOrOff = 0;
            PlayerPrefs.SetInt("soundOnOff", soundOnOrOff);
            AudioListener.volume = 0.0f;
        }
    }
}
