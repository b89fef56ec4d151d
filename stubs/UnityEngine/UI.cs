// Stand-in for Unity's UI components (UnityEngine.UI), TextMeshPro's text (TMPro), scene loading
// (UnityEngine.SceneManagement) and the StandaloneFileBrowser plug-in (SFB): their state only, for
// the host program to show and to fill.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;
        public Sprite overrideSprite;
    }

    public class Text : Component
    {
        public string text = "";
        public Color color = Color.black;
        public int fontSize = 14;
        public bool resizeTextForBestFit;
    }

    public class InputField : Component
    {
        public string text = "";
    }

    public class Dropdown : Component
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public List<OptionData> options = new List<OptionData>();
        int index;

        /// <summary>The chosen option's index, kept within the options.</summary>
        public int value
        {
            get => index;
            set => index = Math.Max(0, Math.Min(value, options.Count - 1));
        }
    }

    public class VerticalLayoutGroup : Component
    {
        public RectOffset padding = new RectOffset();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The current scene's root objects, in order.</summary>
        public static readonly List<GameObject> rootObjects = new List<GameObject>();

        /// <summary>The scene asked for, for the host to load before the next frame.</summary>
        public static string pendingScene;

        public static void LoadScene(string sceneName) => pendingScene = sceneName;
    }
}

namespace SFB
{
    public struct ExtensionFilter
    {
        public string Name;
        public string[] Extensions;
        public ExtensionFilter(string filterName, params string[] filterExtensions)
        {
            Name = filterName;
            Extensions = filterExtensions;
        }
    }

    /// <summary>
    /// The panel prints its title as a prompt and reads the answer as one line of standard input;
    /// an empty line is a cancel.
    /// </summary>
    public class StandaloneFileBrowser
    {
        public static string[] OpenFilePanel(string title, string directory, string extension, bool multiselect)
        {
            string answer = Ask(title);
            if (answer == "") return new string[0];
            return multiselect ? answer.Split(';') : new[] { answer };
        }

        public static string SaveFilePanel(string title, string directory, string defaultName, ExtensionFilter[] extensions) => Ask(title);

        static string Ask(string title)
        {
            Console.WriteLine(title + ":");
            return (Console.ReadLine() ?? "").Trim();
        }
    }
}
