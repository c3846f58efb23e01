// Stand-in for Unity's UI components, scene loading and the event system's click: what the
// scripts and play/ call. Unity is not rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text { get; set; } }

    public class Slider : Behaviour { public float value { get; set; } }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
        public ButtonClickedEvent onClick { get; } = new();

        public class ButtonClickedEvent
        {
            private readonly List<Action> listeners = new();
            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke() => listeners.ForEach(call => call());
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name { get; internal set; } }

    public static class SceneManager
    {
        private static Scene active;
        public static Scene GetActiveScene() => active;

        /// <summary>Destroys all but the DontDestroyOnLoad objects; the host then builds the scene.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.Objects.Where(o => o.transform.parent == null && !o.keep).ToList().ForEach(Object.Destroy);
            active = new Scene { name = sceneName };
        }
    }
}

namespace UnityEngine.EventSystems
{
    public static class EventSystem
    {
        /// <summary>A click reaches a Button only on an active object, enabled and interactable.</summary>
        public static void Click(GameObject target)
        {
            var button = target.GetComponent<UI.Button>();
            if (button != null && target.activeInHierarchy && button.enabled && button.interactable) button.onClick.Invoke();
        }
    }
}
