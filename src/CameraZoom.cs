using UnityEngine;

/// <summary>
/// At game end (zoomOn) the camera's field of view narrows steadily to a closer limit.
/// </summary>
public class CameraZoom : MonoBehaviour {
    public bool zoomOn;
    public float zoomSpeed = 5f;
    public float closestFieldOfView = 35f;

    private Camera zoomCamera;

    void Start () {
        zoomCamera = GetComponent<Camera>();
    }

    void Update () {
        if (zoomOn && zoomCamera.fieldOfView > closestFieldOfView) {
            zoomCamera.fieldOfView -= zoomSpeed * Time.deltaTime;
        }
    }
}
