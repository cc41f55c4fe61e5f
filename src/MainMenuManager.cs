/*
 * Runs the main menu: the Escape, N and Q keys, or UI calls, quit, open the new-game menu, or flip
 * the shared quality flag. Each action plays its clip on boomBox only when the shared settings
 * have sounds on. The quality toggle turns four image effects on this object on or off to match
 * the flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

public class MainMenuManager : MonoBehaviour {
    public SettingsContainer settingsContainer;
    public AudioSource boomBox;
    public AudioClip newGame;
    public AudioClip optionSwitch;
    public AudioClip quitSound;

    private void Awake()
    {
        Cursor.visible = true;
    }

    private void Update()
    {
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            QuitGame();
        }

        if (Input.GetKeyUp(KeyCode.N))
        {
            StartNewGame();
        }

        if (Input.GetKeyUp(KeyCode.Q))
        {
            ToggleQuality();
        }
    }

    public void StartNewGame()
    {
        if (settingsContainer.soundsOn)
        {
            boomBox.clip = newGame;
            boomBox.Play();
        }
        SceneManager.LoadScene("newGameMenu");
    }

    public void ToggleQuality()
    {
        // The flag is flipped before the lines below read it, so the effects match the new value.
        settingsContainer.qualityHigh = !settingsContainer.qualityHigh;
        if (settingsContainer.soundsOn)
        {
            boomBox.clip = optionSwitch;
            boomBox.Play();
        }

        // These effect components must be on this same object, since GetComponent returns null
        // otherwise and setting enabled would throw.
        GetComponent<Antialiasing>().enabled = settingsContainer.qualityHigh;
        GetComponent<VignetteAndChromaticAberration>().enabled = settingsContainer.qualityHigh;
        GetComponent<BloomAndFlares>().enabled = settingsContainer.qualityHigh;
        GetComponent<ScreenSpaceAmbientObscurance>().enabled = settingsContainer.qualityHigh;
    }

    public void QuitGame()
    { 
        if (settingsContainer.soundsOn)
        {
            boomBox.clip = quitSound;
            boomBox.Play();
        }

        Application.Quit();
    }

}
