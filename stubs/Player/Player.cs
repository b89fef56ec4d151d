// Stand-in for the Unity player, the host program, headless: it loads the scenes that Scenes.cs
// builds, runs the frame loop (Start, Update, coroutines), turns the commands typed on standard
// input into mouse, keyboard and UI events, and prints what the screen holds in place of a renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player
{
    readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
    List<IEnumerator> coroutines = new List<IEnumerator>();

    public static void Main() => Run(Console.In, Console.Out);

    /// <summary>Starts in the main menu and plays the commands of input, one a line; the file panels read their answers from it too.</summary>
    public static void Run(TextReader input, TextWriter output)
    {
        TextReader oldIn = Console.In;
        TextWriter oldOut = Console.Out;
        Console.SetIn(input);
        Console.SetOut(output);
        try
        {
            new Player().Play();
        }
        finally
        {
            Console.SetIn(oldIn);
            Console.SetOut(oldOut);
        }
    }

    void Play()
    {
        Application.quitRequested = false;
        SceneManager.pendingScene = Utils.MAIN_MENU_SCENE;
        Frame();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                Execute(line.Trim());
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("Bad command: " + line);
            }
        }
        if (Application.quitRequested) Console.WriteLine("Quit");
    }

    void Execute(string line)
    {
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "":
                break;
            case "frames":
                for (int i = args.Length > 0 ? int.Parse(args[0]) : 1; i > 0; i--) Frame();
                break;
            case "key":
                KeyCode key = Enum.Parse<KeyCode>(args[0]);
                Input.keysDown.Add(key);
                for (int i = args.Length > 1 ? int.Parse(args[1]) : 1; i > 0; i--)
                {
                    Input.keysHeld.Add(key);
                    Frame();
                }
                Input.keysHeld.Remove(key);
                break;
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(args[0], CultureInfo.InvariantCulture), float.Parse(args[1], CultureInfo.InvariantCulture), 0);
                break;
            case "down":
            case "up":
            case "click":
                if (words[0] != "up") Button(Input.buttonsDown, int.Parse(args[0]));
                if (words[0] != "down") Button(Input.buttonsUp, int.Parse(args[0]));
                break;
            case "call":
                Call(rest);
                break;
            case "set":
                Set(args[0], rest.Substring(args[0].Length).Trim());
                break;
            case "show":
                Show(rest);
                break;
            default:
                Console.WriteLine("Unknown command: " + line);
                break;
        }
    }

    void Button(HashSet<int> buttons, int button)
    {
        buttons.Add(button);
        Frame();
    }

    /// <summary>One frame: a pending scene is loaded, then Start, Update and the coroutines run.</summary>
    void Frame()
    {
        if (SceneManager.pendingScene != null)
        {
            SceneManager.rootObjects.Clear();
            started.Clear();
            coroutines.Clear();
            string scene = SceneManager.pendingScene;
            SceneManager.pendingScene = null;
            Scenes.Build(scene);
        }
        List<MonoBehaviour> behaviours = ActiveObjects(SceneManager.rootObjects).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
        var startedNow = new List<IEnumerator>();
        foreach (MonoBehaviour behaviour in behaviours)
        {
            // Only Start and Update are called here. Unity also calls Awake and OnEnable when an
            // object is created or enabled, and LateUpdate after every Update. This stub never
            // invokes any of those.
            if (started.Add(behaviour) && Invoke(behaviour, "Start") is IEnumerator routine && Step(routine)) startedNow.Add(routine);
        }
        foreach (MonoBehaviour behaviour in behaviours)
        {
            if (behaviour.gameObject.activeInHierarchy) Invoke(behaviour, "Update");
        }
        // Every yielded value waits exactly one frame here, whatever it is. Unity honours what is
        // yielded, so a WaitForSeconds in Unity waits for that much time to pass.
        coroutines = coroutines.Where(Step).Concat(startedNow).ToList();
        Input.keysDown.Clear();
        Input.buttonsDown.Clear();
        Input.buttonsUp.Clear();
    }

    static IEnumerable<GameObject> ActiveObjects(IEnumerable<GameObject> objects)
    {
        foreach (GameObject o in objects.ToList())
        {
            if (!o.activeSelf) continue;
            yield return o;
            foreach (GameObject child in ActiveObjects(Children(o))) yield return child;
        }
    }

    static IEnumerable<GameObject> Children(GameObject o) => o.transform.Cast<Transform>().Select(t => t.gameObject);

    /// <summary>Calls a script's method; an exception is logged and the player goes on, as Unity's does.</summary>
    static object Invoke(Component target, string method, bool publicOnly = false)
    {
        BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | (publicOnly ? 0 : BindingFlags.NonPublic);
        MethodInfo info = target.GetType().GetMethod(method, flags, Type.EmptyTypes);
        try
        {
            return info?.Invoke(target, null);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogError(e.InnerException);
            return null;
        }
    }

    static bool Step(IEnumerator routine)
    {
        try
        {
            return routine.MoveNext();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            return false;
        }
    }

    /// <summary>A UI event: the public method of the first active component of that type.</summary>
    void Call(string typeAndMethod)
    {
        int dot = typeAndMethod.LastIndexOf('.');
        string type = typeAndMethod.Substring(0, dot), method = typeAndMethod.Substring(dot + 1);
        Component target = ActiveObjects(SceneManager.rootObjects).SelectMany(o => o.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == type);
        if (target == null || target.GetType().GetMethod(method, Type.EmptyTypes) == null) Console.WriteLine("Nothing to call: " + typeAndMethod);
        else Invoke(target, method, true);
    }

    void Set(string name, string text)
    {
        GameObject field = GameObject.Find(name);
        if (field?.GetComponent<InputField>() != null) field.GetComponent<InputField>().text = text;
        else if (field?.GetComponent<Dropdown>() != null) field.GetComponent<Dropdown>().value = int.Parse(text);
        else Console.WriteLine("No field: " + name);
    }

    /// <summary>The renderer's stand-in: the active objects, one a line, indented by depth.</summary>
    void Show(string name)
    {
        if (name == "") SceneManager.rootObjects.ToList().ForEach(root => Show(root, 0));
        else if (GameObject.Find(name) is GameObject shown) Show(shown, 0);
        else Console.WriteLine("Not on screen: " + name);
    }

    void Show(GameObject o, int depth)
    {
        if (!o.activeSelf) return;
        var line = new StringBuilder(new string(' ', 2 * depth) + o.name);
        foreach (Component c in o.GetComponents<Component>())
        {
            if (c is Text text) line.Append($" text=\"{text.text.Replace("\n", "\\n")}\" color={Hex(text.color)}");
            if (c is TextMeshProUGUI tmp) line.Append($" text=\"{tmp.text.Replace("\n", "\\n")}\"");
            if (c is InputField input) line.Append($" input=\"{input.text}\"");
            if (c is Dropdown dropdown) line.Append($" value={dropdown.value} ({dropdown.options[dropdown.value].text})");
            if (c is Image image) line.Append($" image={image.overrideSprite?.name ?? "none"} color={Hex(image.color)}");
        }
        Rect rect = ((RectTransform)o.transform).GetScreenRect();
        line.Append($" at={Number(rect.x)},{Number(rect.y)} size={Number(rect.width)}x{Number(rect.height)}");
        Console.WriteLine(line);
        foreach (GameObject child in Children(o)) Show(child, depth + 1);
    }

    static string Number(float f) => f.ToString("0.#", CultureInfo.InvariantCulture);

    static string Hex(Color c) => "#" + string.Concat(new[] { c.r, c.g, c.b, c.a }.Select(v => ((int)Math.Round(v * 255)).ToString("X2")));
}
