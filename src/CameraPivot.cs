using UnityEngine;

/// <summary>
/// Turns the camera round the table to the side about to move. When a turn change has finished
/// turning, the turn starts: the computer plays red in single-player, otherwise clicks come back
/// on. While pivotOn is set (at game end) the pivot keeps spinning.
/// </summary>
public class CameraPivot : MonoBehaviour {
    public TurnManager turnManager;
    public bool pivotOn;
    public float spinSpeed = 20f;
    public float turnDuration = 1f;

    private SettingsContainer settingsContainer;

    void Start () {
        settingsContainer = GameObject.Find("SettingsContainer").GetComponent<SettingsContainer>();
    }

    void Update () {
        if (pivotOn) {
            transform.eulerAngles += new Vector3(0, spinSpeed * Time.deltaTime, 0);
        }
    }

    /// <summary>
    /// Turns to direction degrees about Y after delay. cameraResetOnly only turns; otherwise the
    /// turn starts when the pivot arrives.
    /// </summary>
    public void TweenToTurnStart (int direction, float delay, bool cameraResetOnly) {
        LeanTween.cancel(gameObject);
        LTDescr turn = LeanTween.rotateY(gameObject, direction, turnDuration).setEase(LeanTweenType.easeOutCirc).setDelay(delay);
        if (!cameraResetOnly) {
            turn.setOnComplete(StartTurn);
        }
    }

    void StartTurn () {
        if (settingsContainer.singlePlayer && !turnManager.goldTurn) {
            turnManager.StartRedAI();
        } else {
            turnManager.clicksOn = true;
        }
    }
}
