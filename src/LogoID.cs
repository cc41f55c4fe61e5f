/*
 * Hides the cursor, waits for this object's audio to stop, then fades the logo out and loads the
 * main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LogoID : MonoBehaviour {
    private AudioSource audioSource;
    private bool sceneEnd;

    public RectTransform logo;

    private void Start () {
        Cursor.visible = false;
        audioSource = GetComponent<AudioSource>();
    }

    private void Update () {

        // The sceneEnd latch makes the fade start only once.
        if(!sceneEnd && !audioSource.isPlaying)
        {
            sceneEnd = true;
            LeanTween.alpha(logo, 0f, 0.2f).setDelay(0.4f).setOnComplete(GoToMainMenu);
        }
	}

    void GoToMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

}
