// Stand-in for the Unity engine (it cannot be had here): the UI components, scene loading, and
// namespaces that the scripts only name in a using line.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class InputField : Behaviour
    {
        public string text;
        public bool isFocused;

        public void ActivateInputField()
        {
            isFocused = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host registers a builder for each build index.
        public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();

        // The old scene is destroyed and the new one built at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.EventSystems
{
}

namespace UnityEngine.SocialPlatforms
{
}
