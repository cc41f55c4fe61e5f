/*
 * Flips the shared musicOn flag from a UI call and keeps the button sprite and musicBox's enabled
 * state in step with it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicBoxManager : MonoBehaviour {
    public SettingsContainer settingsContainer;
    public AudioSource boomBox;
    public AudioSource musicBox;
    public AudioClip guiButtonToggle;

    public Sprite musicOnSprite;
    public Sprite musicOffSprite;
    public Image image;

    public void ToggleMusic()
    {
        // The click sound is gated on soundsOn, not musicOn, so it plays whatever the music state
        // is.
        if (settingsContainer.soundsOn)
        {
            boomBox.clip = guiButtonToggle;
            boomBox.Play();
        }


        settingsContainer.musicOn = !settingsContainer.musicOn;

        if (settingsContainer.musicOn)
        {
            image.sprite = musicOnSprite;
            musicBox.enabled = true;
        }
        else
        {
            image.sprite = musicOffSprite;
            musicBox.enabled = false;
        }
    }
}
