// Stand-in for Unity's UI (namespaces UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems
// and UnityEngine.SceneManagement): only the members that the game, the example program and the
// tests call. LetterSpacing stands in for the UI text effect of that name.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) EngineLoop.Guard(() => call());
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class LetterSpacing : Behaviour
    {
        public float spacing;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Holds the selected UI object; Space presses the selected button again, as Unity's
    /// input module does.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        void Awake() => current = this;

        void Update()
        {
            if (!Input.GetKeyDown(KeyCode.Space) || currentSelectedGameObject == null) return;
            UI.Button button = currentSelectedGameObject.GetComponent<UI.Button>();
            if (button != null && button.isActiveAndEnabled && button.interactable) button.onClick.Invoke();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>The host registers a builder for each scene name. LoadScene takes effect at the end of
    /// the frame: root objects not kept by DontDestroyOnLoad are destroyed, the builder runs, then
    /// Awake on everything it made.</summary>
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string pending;
        static string active;

        public static void LoadScene(string sceneName) => pending = sceneName;

        public static Scene GetActiveScene() => new Scene { name = active };

        internal static void LoadPending()
        {
            active = pending;
            pending = null;
            foreach (GameObject gameObject in GameObject.all.ToArray())
            {
                if (gameObject.transform.parent == null && !gameObject.keptOnLoad) Object.Destroy(gameObject);
            }
            builders[active]();
            EngineLoop.Awaken();
        }
    }
}
