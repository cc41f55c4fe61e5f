/*
 * Animates one game piece with LeanTween and plays its sounds: a lift and tilt when selected, a
 * settle back to rest when deselected, and a slide to a new square that either levels the piece or
 * turns it about Y. Sounds play only while the shared settings have sound on. Start must run
 * before any of these calls, since it looks up the settings and audio source.
 */
using UnityEngine;
using System.Collections;

public class PieceSelection : MonoBehaviour {
    private AudioSource audioSource;
    public AudioClip pickUp;
    public AudioClip putDown;
    public AudioClip die;
    private SettingsContainer settingsContainer;

    /// <summary>
    /// Seconds for every tween here, so lift, tilt and slide finish together.
    /// </summary>
    private float moveSpeed = 0.3f;

    void Start () {
        settingsContainer = GameObject.Find("SettingsContainer").GetComponent<SettingsContainer>();
        audioSource = gameObject.GetComponent<AudioSource>();
    }

    public void BeSelected () {
        if (settingsContainer.soundsOn) { audioSource.clip = pickUp;  audioSource.Play(); }
        // Cancelling first stops an unfinished drop or slide from fighting the new lift.
        LeanTween.cancel (gameObject);
        LeanTween.moveLocalY (gameObject, 0.18f, moveSpeed).setEase (LeanTweenType.easeOutBack);
        LeanTween.rotateX (gameObject, 10f, moveSpeed).setEase (LeanTweenType.easeOutBack);
    }

    public void BeDeselected () {
        LeanTween.cancel (gameObject);
        LeanTween.moveLocalY (gameObject, 0, moveSpeed).setEase (LeanTweenType.easeOutCirc);
        LeanTween.rotateX (gameObject, 0, moveSpeed).setEase (LeanTweenType.easeOutCirc);

        // The string must match the coroutine's name; the clip starts 0.025 s into the drop.
        if (settingsContainer.soundsOn) { audioSource.clip = putDown; StartCoroutine("PlayClip", 0.025f); }
    }

    public void MoveToNewSquare (Vector3 destination, bool turn, bool isGold) {
        LeanTween.cancel (gameObject);
        LeanTween.move (gameObject, destination, moveSpeed).setEase (LeanTweenType.easeOutCirc);
        if (!turn) {
            if (settingsContainer.soundsOn) { audioSource.clip = putDown; StartCoroutine("PlayClip", 0.25f); }
            LeanTween.rotateX (gameObject, 0, moveSpeed).setEase (LeanTweenType.easeOutCirc);
        } else {
            if (settingsContainer.soundsOn) { audioSource.clip = die; StartCoroutine("PlayClip", 0.3f); }
            if (isGold) {
                // Gold ends facing 90 degrees and the other side 270, opposite ways.
                LeanTween.rotateY (gameObject, 90f, moveSpeed).setEase (LeanTweenType.easeOutCirc);
            } else {
               LeanTween.rotateY (gameObject, 270f, moveSpeed).setEase (LeanTweenType.easeOutCirc);
            }
        }
    }

    /// <summary>
    /// Plays whatever clip the source holds when the wait ends, so a newer assignment replaces the
    /// queued one.
    /// </summary>
    IEnumerator PlayClip (float waitDuration) {
        yield return new WaitForSeconds (waitDuration);
        audioSource.Play();
    }
}
