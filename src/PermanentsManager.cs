/*
 * Keeps this object across scene loads and clears the UI selection whenever the left or right
 * mouse button is released.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PermanentsManager : MonoBehaviour {
    private void Awake()
    {
        DontDestroyOnLoad(this);
    }

    private void Update()
    {
        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
        {
            EventSystem.current.SetSelectedGameObject(null);
        }
    }
}
