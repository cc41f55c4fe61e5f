using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Reads single keys each frame and drives the help, title, instruction, quit and new-game
/// overlays. The quitting, resetting, instructionsOut and helpOn flags gate which keys act.
/// </summary>
public class KeypressManager : MonoBehaviour {
    private SettingsContainer settingsContainer;
    private TurnManager turnManager;

    public GameObject setDressing;
    public Light keyLight;

    private GameObject helpMenu;    // Active one will be identified in Awake; depends on SettingsContainer
    private GameObject helpMenuShadow;
    private bool titlesOn;
    public bool helpOn;

    public Camera mainCamera;
    public Camera spriteCamera;
    public Camera instructionsCamera;
    private bool reenableTitles;
    public Sprite resetSprite;
    public bool resetting;
    public bool quitting;
    public GameObject quitSprite;
    public GameObject newGameSprite;
    public bool instructionsOut;
    public GameObject instructions;
    public Image musicSprite;
    public Image soundsSprite;
    private Button musicButton;
    private Button soundButton;

    private AudioSource musicBox;
    public AudioClip tableMusic;
    private bool startSongFlag;
    private AudioSource boomBox;
    public AudioClip cameraReset;
    public AudioClip quitDrum;
    public AudioClip optionSwitch;
    public AudioClip pageTurn;
    public AudioClip guiButtonToggle;
    public AudioClip shout;

    void Awake () {
        turnManager = GetComponent<TurnManager>();

        // Turn off screens for quitting and restarting
        quitSprite.SetActive(false);
        newGameSprite.SetActive(false);

        // Don't show title sprites at start
        spriteCamera.enabled = false;

        // Don't show instructions at start
        instructions.SetActive(false);

        // We need to show either help menu, without or with undo
        settingsContainer = GameObject.Find("SettingsContainer").GetComponent<SettingsContainer>();
        if (settingsContainer.singlePlayer) {
            helpMenu = GameObject.Find("HelpMenuWithoutUndo");
            helpMenuShadow = GameObject.Find("HelpMenuWithoutUndoBack");
            helpMenu.SetActive(false);
            helpMenuShadow.SetActive(false);
            GameObject.Find("HelpMenuWithUndo").SetActive(false);
            GameObject.Find("HelpMenuWithUndoBack").SetActive(false);
        } else {
            helpMenu = GameObject.Find("HelpMenuWithUndo");
            helpMenuShadow = GameObject.Find("HelpMenuWithUndoBack");
            helpMenu.SetActive(false);
            helpMenuShadow.SetActive(false);
            GameObject.Find("HelpMenuWithoutUndo").SetActive(false);
            GameObject.Find("HelpMenuWithoutUndoBack").SetActive(false);
        }

        // Identify (and set) game object buttons
        musicButton = GameObject.Find("MusicBox").GetComponent<Button>();
        soundButton = GameObject.Find("BoomBox").GetComponent<Button>();
        musicSprite = GameObject.Find("MusicBox").GetComponent<Image>();
        soundsSprite = GameObject.Find("BoomBox").GetComponent<Image>();
        boomBox = GameObject.Find("BoomBox").GetComponent<AudioSource>();
        musicBox = GameObject.Find("MusicBox").GetComponent<AudioSource>();
        // The song restarts only when the clip changes, so music already playing on a persisting
        // MusicBox carries on uninterrupted.
        if (musicBox.clip != tableMusic) {
            startSongFlag = true;
        }
        musicBox.clip = tableMusic;
        musicBox.volume = 0.3f;
        if (settingsContainer.musicOn && startSongFlag) {
            // You know what? This way is better than putting play in Update.
            musicBox.Play();
        }

        // Low quality is applied at load with the switch sound suppressed. High quality is the
        // scene's default, so no call is needed for it.
        if (!settingsContainer.qualityHigh) {
            ChangeQuality(false, true);
        }
    }


    void Update () {
        // Change quality instantly and save it for all time
        if (Input.GetKeyUp(KeyCode.Q)) {
            // The setting lives on SettingsContainer, so it outlasts the scene reload that starts
            // a new game.
            settingsContainer.qualityHigh = !settingsContainer.qualityHigh;
            ChangeQuality(settingsContainer.qualityHigh, false);
        }

        // If the help menu is up, disregard any key press other than its own toggle
        if (!helpOn) {
            // Confirm quit or new game
            if (Input.GetKeyUp(KeyCode.Y)) {
                // Y acts only while a prompt is showing. Both flags are checked separately, but
                // only one of them is ever set at a time.
                if (quitting) {
                    if (settingsContainer.soundsOn) { boomBox.clip = quitDrum; boomBox.Play(); }
                    Application.Quit();
                }
                if (resetting) {
                    if (settingsContainer.soundsOn) { boomBox.clip = shout; boomBox.Play(); }
                    musicSprite.enabled = true;
                    soundsSprite.enabled = true;
                    FixButtonArt();
                    EventSystem.current.SetSelectedGameObject(null);       // Prevents space bar from causing a return to the Main Menu
                    SceneManager.LoadScene("newGameMenu");
                }
            }
            // Cancel quit or new game; change button art
            if (Input.GetKeyUp(KeyCode.N)) {
                // N first cancels a prompt. Otherwise it opens the new-game prompt, but only when
                // instructions are closed and clicks are enabled or the game has ended.
                if (quitting || resetting) {
                    EndQuitOrReset();
               } else if (!instructionsOut) {
                    if (turnManager.clicksOn || turnManager.gameOver) {
                        ResetScene();
                    }
               }
            }
            // Cancel quit or new game, or quit
            if (Input.GetKeyUp(KeyCode.Escape)) {
                // Escape closes instructions first, then cancels a prompt, and only after that
                // opens the quit prompt.
                if (instructionsOut) {
                    Instructions();
                } else if (quitting || resetting) {
                    EndQuitOrReset();
                } else if (turnManager.clicksOn || turnManager.gameOver) {
                    QuitToDesktop();
                }
            }
            if (!turnManager.gameOver && !quitting && !resetting) {
                // Toggle instructions
                if (Input.GetKeyUp(KeyCode.I) && turnManager.clicksOn) {  // Mustn't come up as quitting is in effect (or resetting)
                    // In single-player the instructions open only on the gold side's turn.
                    if (settingsContainer.singlePlayer && !turnManager.goldTurn) {
                        return;
                    }
                    Instructions();
                }
                // Toggle titles
                if (Input.GetKeyUp(KeyCode.T) && !instructionsOut) {
                    ToggleTitles();
                }
                // Undo
                if (Input.GetKeyUp(KeyCode.U) && !instructionsOut) {
                    turnManager.Undo();
                }
                // Reset the camera
                if (Input.GetKeyUp(KeyCode.R) && !instructionsOut && turnManager.clicksOn) {
                    ResetCamera();
                }
            }
        }
    }

    private void ResetCamera () {
        if (settingsContainer.soundsOn) { boomBox.clip = cameraReset; boomBox.Play(); }
        int direction = 0;
        // In two-player the camera faces the side to move, so the non-gold turn sits 180 degrees
        // round. In single-player it always returns to 0.
        if (!settingsContainer.singlePlayer && !turnManager.goldTurn) {
            direction = 180;
        }
        GameObject.Find("Camera Pivot").GetComponent<CameraPivot>().TweenToTurnStart(direction, 0f, true);
    }

    private void EndQuitOrReset () {
        if (settingsContainer.soundsOn) { boomBox.clip = guiButtonToggle; boomBox.Play(); }
        // CheckForTitles toggles, so calling it here restores any titles that were hidden when the
        // prompt opened.
        CheckForTitles();
        quitting = false;
        resetting = false;
        newGameSprite.SetActive(false);
        quitSprite.SetActive(false);
        turnManager.helpButton.SetActive(true);
        musicSprite.enabled = true;
        soundsSprite.enabled = true;
        FixButtonArt();
        // This prevents space bar from interacting with the game after the text canvases are turned off.
        EventSystem.current.SetSelectedGameObject(null);
        Cursor.visible = true;
    }

    private void ResetScene () {
        // After game over the confirmation is skipped and the menu scene loads at once.
        if (turnManager.gameOver) {
            // Can't just call new game, but we can forgo the prompt in this case
            if (settingsContainer.soundsOn) { boomBox.clip = shout; boomBox.Play(); }
            musicSprite.enabled = true;
            soundsSprite.enabled = true;
            FixButtonArt();
            // This prevents space bar from causing a return to the Main Menu:
            EventSystem.current.SetSelectedGameObject(null);
            SceneManager.LoadScene("newGameMenu");
        }
        else if (!quitting && !resetting) {
            if (settingsContainer.soundsOn) { boomBox.clip = quitDrum; boomBox.Play(); }
            CheckForTitles();
            turnManager.helpButton.SetActive(false);
            musicSprite.enabled = false;
            soundsSprite.enabled = false;
            FixButtonArt();
            resetting = true;
            newGameSprite.SetActive(true);
            Cursor.visible = false;
        }
    }

    private void QuitToDesktop () {
        // After game over the quit happens straight away with no confirmation.
        if (turnManager.gameOver) {
            // We can forgo the prompt in this case
            if (settingsContainer.soundsOn) { boomBox.clip = quitDrum; boomBox.Play(); }
            Application.Quit();
        } else {
            if (settingsContainer.soundsOn) { boomBox.clip = quitDrum; boomBox.Play(); }
            CheckForTitles();
            turnManager.helpButton.SetActive(false);
            musicSprite.enabled = false;
            soundsSprite.enabled = false;
            FixButtonArt();
            quitting = true;
            quitSprite.SetActive(true);
            Cursor.visible = false;
        }
    }

    private void Instructions () {
        if (settingsContainer.soundsOn) { boomBox.clip = pageTurn; boomBox.Play(); }
        // Same method opens and closes, so the hidden help button, sprites and cursor all mirror
        // instructionsOut.
        instructionsOut = !instructionsOut;
        instructionsCamera.enabled = instructionsOut;
        instructions.SetActive(instructionsOut);
        turnManager.helpButton.SetActive(!instructionsOut);
        musicSprite.enabled = !instructionsOut;
        soundsSprite.enabled = !instructionsOut;
        FixButtonArt();
        // Paired with the next toggle, this hides titles on open and restores them on close.
        CheckForTitles();
        Cursor.visible = !instructionsOut;
    }

    /// <summary>
    /// Flipping interactable off and on forces the buttons to redraw with their current art after
    /// sprites are re-enabled.
    /// </summary>
    public void FixButtonArt () {
        musicButton.interactable = false;
        musicButton.interactable = true;
        soundButton.interactable = false;
        soundButton.interactable = true;
    }

    /// <summary>
    /// state true means high quality. suppressSoundAtLoad skips the switch sound when called from
    /// Awake.
    /// </summary>
    private void ChangeQuality (bool state, bool suppressSoundAtLoad) {
        if (settingsContainer.soundsOn && !suppressSoundAtLoad) { boomBox.clip = optionSwitch; boomBox.Play(); }
        setDressing.SetActive (state);
        // Protect loose ends
        mainCamera.GetComponent<ScreenSpaceAmbientObscurance>().enabled = state;
        mainCamera.GetComponent<DepthOfField>().enabled = state;
        mainCamera.GetComponent<VignetteAndChromaticAberration>().enabled = state;
        mainCamera.GetComponent<Antialiasing>().enabled = state;

        // Prevent flickering, and close up shadows appearing on the home video game system
        if (state) {
            keyLight.shadows = LightShadows.Soft;
        } else {
            keyLight.shadows = LightShadows.None;
        }
    }

    private void ToggleTitles () {
        if (settingsContainer.soundsOn) { boomBox.clip = optionSwitch; boomBox.Play(); }
        titlesOn = !titlesOn;
        spriteCamera.enabled = titlesOn;
    }

    /// <summary>
    /// Acts as a toggle through reenableTitles. The first call hides visible titles and remembers
    /// them, and the next call shows them again. Calls must come in pairs, one when an overlay
    /// opens and one when it closes, or titles can reappear or stay hidden.
    /// </summary>
    public void CheckForTitles () {
        // If instructions are on, hide titles if any are up, mind reenable titles
        // If you're toggling the help menu, instructions aren't up, hide titles if any are
        // up, but mind reenable titles
        if (reenableTitles) {
            reenableTitles = false;
            // titlesOn is left unchanged while titles are hidden, so T toggling still matches
            // after restore.
            spriteCamera.enabled = true;
       } else if (titlesOn) {
            reenableTitles = true;
            spriteCamera.enabled = false;
       }
    }

    /// <summary>
    /// Public, so it can be wired to a UI button. While helpOn is set, Update ignores every key
    /// except Q.
    /// </summary>
    public void HelpButton () {
        if (settingsContainer.soundsOn) { boomBox.clip = guiButtonToggle; boomBox.Play(); }
        helpOn = !helpOn;
        if (helpOn) {
            CheckForTitles ();
            helpMenu.SetActive (true);
            helpMenuShadow.SetActive (true);
        } else {
            CheckForTitles ();
            helpMenu.SetActive (false);
            helpMenuShadow.SetActive (false);
        }
    }
}
