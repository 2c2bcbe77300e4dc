// Stand-in for the Unity engine: UI text and scene loading.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> scenes = new();

        // The build settings' scene list: the example registers the code that builds each scene, as its scene file would.
        public static void register(int buildIndex, Action build) => scenes[buildIndex] = build;

        // The current scene's objects go; the new scene's get Awake and OnEnable once it is whole.
        public static void LoadScene(int sceneBuildIndex)
        {
            // Loads at once, unlike Unity, where LoadScene completes only in the next frame.
            Engine.clear();
            scenes[sceneBuildIndex]();
            Engine.refresh();
        }
    }
}
