/*
 * Flips the shared soundsOn setting, plays the toggle clip whatever the new state is, and swaps
 * the button sprite to match that state.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoomBoxManager : MonoBehaviour 
{
	public SettingsContainer settingsContainer;
	public AudioSource boomBox;
	public AudioClip guiButtonToggle;
	public Sprite soundsOnSprite;
	public Sprite soundsOffSprite;
	public Image image;

	public void ToggleSounds () 
	{
		settingsContainer.soundsOn = !settingsContainer.soundsOn;
		boomBox.clip = guiButtonToggle;
		boomBox.Play();
		//change sprite of the image
		if(settingsContainer.soundsOn)
		{
			image.sprite = soundsOnSprite;
		}
		else
		{
			image.sprite = soundsOffSprite;
		}
	}
}
