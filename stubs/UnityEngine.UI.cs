/*
 * Stand-in for Unity's UI (UnityEngine.UI: Text, Button, ScrollRect), its event system
 * (UnityEngine.EventSystems: pointer data and handlers) and UnityEvent. They keep state and draw
 * nothing. Not Unity: only what the scripts under src/ call.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    public class Button : MonoBehaviour, EventSystems.IPointerClickHandler
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();

        public virtual void OnPointerClick(EventSystems.PointerEventData eventData)
        {
            onClick.Invoke();
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public float verticalNormalizedPosition = 1;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 pressPosition;
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    /// <summary>
    /// Scenes are registered by the start as the component types whose placeholders make up the
    /// scene. A load takes effect at the start of the next frame: everything that is not kept with
    /// DontDestroyOnLoad is destroyed, then the scene is built.
    /// </summary>
    public static class SceneManager
    {
        static readonly Dictionary<string, Type[]> scenes = new Dictionary<string, Type[]>();
        static string pending;

        public static string ActiveScene { get; private set; }

        static SceneManager()
        {
            Engine.Resetting += () => pending = null;
        }

        public static void Register(string name, params Type[] types)
        {
            scenes[name] = types;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pending = sceneName;
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            var name = pending;
            pending = null;
            foreach (var go in Engine.roots.ToArray())
            {
                if (!go.persistent) Engine.DestroyNow(go);
            }
            ActiveScene = name;
            foreach (var type in scenes[name])
            {
                Object.Instantiate(Prefabs.Make(type, null, 0).gameObject).name = type.Name;
            }
        }
    }
}
