// Stand-in for the Unity engine (not Unity itself): UI components, scene management and analytics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Font font;
        public Color color = new Color(0, 0, 0);
    }

    public class Image : Behaviour
    {
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // The host wires a scene's buttons with AddListener and clicks them with Invoke.
        public class ButtonClickedEvent
        {
            List<Action> listeners = new List<Action>();

            public void AddListener(Action call)
            {
                listeners.Add(call);
            }

            public void Invoke()
            {
                foreach (Action call in listeners.ToList()) Engine.Guard(call);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // The scene is swapped at the end of the frame by the builder that the host registered.
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.activeScene };
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    // The analytics server is not rebuilt: an event becomes one log line.
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Engine.Print("[analytics] " + customEventName + " " + string.Join(" ", eventData.Select(e => e.Key + "=" + e.Value)));
            return AnalyticsResult.Ok;
        }
    }
}
