/*
 * Runs the new-game menu. Keys or UI calls pick a single-player difficulty or two-player mode,
 * store it in the shared SettingsContainer, then load the table scene. Awake looks up the settings
 * and the sound source by object name, so objects named SettingsContainer and BoomBox must exist.
 * Update ties the expert button label and the impossible flag to whether Space is held.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NewGameMenuManager : MonoBehaviour {

    private SettingsContainer settingsContainer;
    private AudioSource boomBox;

    public AudioClip newGame;
    public AudioClip quitSound;

    public Texture2D goldCursor;

    public Text expertButton;
    /// <summary>
    /// Rewritten every frame in Update and read by NewGameSinglePlayerExpert.
    /// </summary>
    private bool impossible;

    private void Awake()
    {
        // GameObject.Find returns null when no active object has that name, and GetComponent on
        // that null would throw.
        settingsContainer = GameObject.Find("SettingsContainer").GetComponent<SettingsContainer>();
        boomBox = GameObject.Find("BoomBox").GetComponent<AudioSource>();
        // Vector2.zero puts the cursor hotspot at the texture's top-left corner.
        Cursor.SetCursor(goldCursor, Vector2.zero, CursorMode.Auto);
        Cursor.visible = true;
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.N))
        {
            NewGameSinglePlayerNovice();
        }

        if (Input.GetKeyUp(KeyCode.A))
        {
            NewGameSinglePlayerApprentice();
        }

        if (Input.GetKeyUp(KeyCode.S))
        {
            NewGameSinglePlayerSkilled();
        }

        if (Input.GetKeyUp(KeyCode.E))
        {
            NewGameSinglePlayerExpert();
        }

        if (Input.GetKeyUp(KeyCode.T))
        {
            NewGameTwoPlayer();
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            QuitGame();
        }

        // GetKey stays true on every frame the key is held, unlike GetKeyUp, so releasing Space
        // reverts the label and the flag.
        if (Input.GetKey(KeyCode.Space))
        {
            expertButton.text = "SINGLE PLAYER GAME" + "\n" + "VS. IMPOSSIBLE! AI";
            impossible = true;
        }
        else
        {
            expertButton.text = "SINGLE PLAYER GAME" + "\n" + "VS. EXPERT AI";
            impossible = false;
        }
    }

    public void NewGameSinglePlayerNovice()
    {
        settingsContainer.difficulty = 0;
        settingsContainer.singlePlayer = true;
        StartNewGame();
    }

    public void NewGameSinglePlayerApprentice()
    {
        settingsContainer.difficulty = 1;
        settingsContainer.singlePlayer = true;
        StartNewGame();
    }

    public void NewGameSinglePlayerSkilled()
    {
        settingsContainer.difficulty = 2;
        settingsContainer.singlePlayer = true;
        StartNewGame();
    }

    public void NewGameSinglePlayerExpert()
    {
        // Update checks E before it refreshes impossible, so the choice sees the previous frame's
        // Space state: held gives 6, otherwise 4.
        if (impossible)
        {
            settingsContainer.difficulty = 6;
        }
        else
        {
            settingsContainer.difficulty = 4;
        }

        settingsContainer.singlePlayer = true;
        StartNewGame();
    }

    public void NewGameTwoPlayer()
    {
        // The difficulty keeps whatever value it had from an earlier choice.
        settingsContainer.singlePlayer = false;
        StartNewGame();
    }

    private void StartNewGame()
    {
        if (settingsContainer.soundsOn)
        {
            boomBox.clip = newGame;
            boomBox.Play();
        }
        SceneManager.LoadScene("table");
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
