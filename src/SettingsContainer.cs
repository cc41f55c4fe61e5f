/*
 * Holds the shared game options that the menu scripts read and write.
 */
using UnityEngine;

public class SettingsContainer : MonoBehaviour {
    public int difficulty;

    public bool qualityHigh = true;
    public bool singlePlayer = true;

    public bool musicOn = true;
    public bool soundsOn = true;
}
