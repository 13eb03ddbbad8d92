// The host: plays Unity's part for the game. It sets the settings, registers the scene list, loads the first
// scene, runs frames, and passes typed commands to the game (README: the commands).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string api = Environment.GetEnvironmentVariable("GAME_API_URL") ?? "http://127.0.0.1:8090/api/";
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--api") api = args[i + 1];
            if (args[i] == "--account") Engine.Account = args[i + 1];
        }
        UseServer(api);
        SceneList.Register();
        PrefabList.Register();
        Engine.LoadScene(0);
        Settle();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            Console.WriteLine("> " + line);
            try
            {
                Run(words);
            }
            catch (ArgumentException e) when (e.TargetSite?.DeclaringType == typeof(Program))
            {
                Console.WriteLine(e.Message);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));
            }
            Settle();
        }
    }

    /// <summary>Points the game at the server stand-in: the API, the upload page beside it and the hosts WWW maps.</summary>
    public static void UseServer(string apiUrl)
    {
        var api = new Uri(apiUrl);
        GlobalVariable.ApiUrl = api.ToString();
        GlobalVariable.UploadImageUrl = new Uri(api, "/upload.ashx").ToString();
        Engine.ServerAddress = new Uri(api, "/").ToString();
    }

    /// <summary>Runs frames until no request or load is pending, and a few more (gives up after a minute of pending).</summary>
    public static void Settle()
    {
        while (Engine.RunUntil(() => !Engine.Pending, 60))
        {
            Engine.RunFrames(10);
            if (!Engine.Pending) return;
        }
    }

    private static void Run(string[] w)
    {
        string rest = string.Join(" ", w.Skip(2));
        switch (w[0])
        {
            case "show":
                if (w.Length > 1)
                {
                    Show(Find(w[1]).transform, "");
                    break;
                }
                Console.WriteLine("scene " + Application.loadedLevelName);
                foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) Show(t, "");
                break;
            case "click":
                GameObject clicked = Find(w[1]);
                if (w.Length > 3) Input.mousePosition = new Vector2(Number(w[2]), Number(w[3]));
                UICamera.Click(clicked);
                break;
            case "drag":
                int n = w.Length - 4;
                Drag(n > 1 ? Find(w[1]) : null, new Vector2(Number(w[n]), Number(w[n + 1])), new Vector2(Number(w[n + 2]), Number(w[n + 3])));
                break;
            case "pinch":
                // Two fingers either side of the point, 100 px apart when they spread, 100 + |d| when they close; each moves d/2.
                float d = Number(w[3]);
                Vector2 mid = new Vector2(Number(w[1]), Number(w[2])), half = new Vector2(50 + Math.Max(0, -d) / 2, 0), move = new Vector2(d / 2, 0);
                Gesture(null, new[] { mid - half, mid + half }, new[] { move * -1, move });
                break;
            case "key":
                Input.keyDown = Enum.Parse<KeyCode>(w[1]);
                Engine.Frame();
                Input.keyDown = KeyCode.None;
                break;
            case "type":
                Find(w[1]).GetComponent<UIInput>().value = rest;
                break;
            case "call":
                Call(FindShownOrHidden(w[1]), w[2], w.Skip(3).ToArray());
                break;
            case "scene":
                // What the cloud transition's animation event does (Loading.LoadScene).
                Application.LoadLevelAsync(w.Length > 1 ? w[1] : SceneSingleInstance.GetInstance().SceneName);
                break;
            case "wait":
                Engine.RunFor(Number(w[1]));
                break;
            default:
                Console.WriteLine("commands: show [path], click <path> [x y], drag [path] <x> <y> <dx> <dy>, pinch <x> <y> <d>, key <KeyCode>, type <path> <text>, call <path> <Script.Method> [args], scene [name], wait <seconds>, quit");
                break;
        }
    }

    private static float Number(string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>One finger down at the screen point, moved by the offset, lifted (the mouse follows it); with an object, NGUI's
    /// press, drag and release go to it as UICamera delivers them to the pressed object (no click after a drag).</summary>
    public static void Drag(GameObject go, Vector2 at, Vector2 by) => Gesture(go, new[] { at }, new[] { by });

    /// <summary>Fingers down at their points (a frame), each moved by its offset over five frames, lifted (a frame); the mouse
    /// follows the first finger. The object, if any, gets OnPress(true), OnDrag for each move, OnPress(false).</summary>
    private static void Gesture(GameObject go, Vector2[] at, Vector2[] by)
    {
        const int steps = 5;
        for (int i = 0; i <= steps + 1; i++)
        {
            TouchPhase phase = i == 0 ? TouchPhase.Began : i <= steps ? TouchPhase.Moved : TouchPhase.Ended;
            Input.touches = at.Select((p, f) => new Touch
            {
                position = p + by[f] * (Math.Min(i, steps) / (float)steps),
                deltaPosition = phase == TouchPhase.Moved ? by[f] * (1f / steps) : Vector2.zero,
                phase = phase,
            }).ToArray();
            Input.mousePosition = Input.touches[0].position;
            if (go != null && phase == TouchPhase.Moved) UICamera.Send(go, "OnDrag", Input.touches[0].deltaPosition);
            else if (go != null) UICamera.Send(go, "OnPress", phase == TouchPhase.Began);
            Engine.Frame();
        }
        Input.touches = new Touch[0];
    }

    /// <summary>An active object by name or "root/child/..." path.</summary>
    public static GameObject Find(string path) => Lookup(path, false) ?? throw new ArgumentException("no active object " + path);

    /// <summary>An object by "root/child/..." path, hidden ones too: a button bound in the editor may call a script on a hidden
    /// object.</summary>
    private static GameObject FindShownOrHidden(string path) => Lookup(path, true) ?? throw new ArgumentException("no object " + path);

    /// <summary>The object at the path, or null; a host lookup creates nothing. The first step names an active object (roots
    /// first), each next step a child; "name[n]" is the n-th (from 0) child of that name. Below the first step, hidden
    /// objects count only when hidden is true.</summary>
    private static GameObject Lookup(string path, bool hidden)
    {
        string[] steps = path.TrimStart('/').Split('/');
        foreach (Transform start in Step(UnityEngine.Object.FindObjectsOfType<Transform>().OrderBy(t => t.parent == null ? 0 : 1), steps[0]))
        {
            Transform t = start;
            foreach (string step in steps.Skip(1))
            {
                t = Step(t.Cast<Transform>().Where(c => hidden || c.gameObject.activeSelf), step).FirstOrDefault();
                if (t == null) break;
            }
            if (t != null) return t.gameObject;
        }
        return null;
    }

    /// <summary>Those of the objects that a path step names: by name, or for "name[n]" the n-th of that name only.</summary>
    private static IEnumerable<Transform> Step(IEnumerable<Transform> objects, string step)
    {
        Match indexed = Regex.Match(step, @"^(.*)\[(\d+)\]$");
        if (!indexed.Success) return objects.Where(t => t.name == step);
        return objects.Where(t => t.name == indexed.Groups[1].Value).Skip(int.Parse(indexed.Groups[2].Value)).Take(1);
    }

    private static void Show(Transform t, string indent)
    {
        GameObject go = t.gameObject;
        if (!go.activeInHierarchy) return;
        string scripts = string.Join(", ", go.GetComponents<MonoBehaviour>().Select(m => m.GetType().Name));
        string text = (go.GetComponents<UILabel>().FirstOrDefault() is UILabel l ? " \"" + l.text + "\"" : "")
            + (go.GetComponents<UISprite>().FirstOrDefault() is UISprite s && !string.IsNullOrEmpty(s.spriteName) ? " sprite " + s.spriteName : "")
            + (go.GetComponents<UIInput>().FirstOrDefault() is UIInput i ? " input \"" + i.value + "\"" : "")
            + (go.GetComponents<Camera>().FirstOrDefault() is Camera c ? string.Format(System.Globalization.CultureInfo.InvariantCulture, " size {0:0.##}", c.orthographicSize) : "")
            + (t.localPosition.x != 0 || t.localPosition.y != 0 ? string.Format(System.Globalization.CultureInfo.InvariantCulture, " at ({0:0.##}, {1:0.##})", t.localPosition.x, t.localPosition.y) : "");
        Console.WriteLine(indent + t.name + (scripts == "" ? "" : " [" + scripts + "]") + text);
        foreach (Transform child in t) Show(child, indent + "  ");
    }

    /// <summary>Calls Script.Method on the object, as an inspector-bound button or an animation event does. Arguments are
    /// converted to the parameter types; an object parameter is given by its path. A blank object (unwritten scene or
    /// prefab content) gets the script when it lacks it, as the designer's object held it; the engine then starts it.
    /// What the method returns is printed.</summary>
    private static void Call(GameObject go, string target, string[] args)
    {
        string[] parts = target.Split('.');
        Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(parts[0])).FirstOrDefault(t => t != null)
            ?? throw new ArgumentException("no script " + parts[0]);
        bool had = go.GetComponents<MonoBehaviour>().Any(m => type.IsInstanceOfType(m));
        Component script = go.GetComponent(type) ?? throw new ArgumentException(go.name + " has no " + parts[0]);
        if (!had && parts[1] == "Start") return;
        MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == args.Length)
            ?? throw new ArgumentException(parts[0] + " has no method " + parts[1] + " with " + args.Length + " arguments");
        object[] values = method.GetParameters().Select((p, n) => Convert(args[n], p.ParameterType)).ToArray();
        object result = method.Invoke(method.IsStatic ? null : script, values);
        if (method.ReturnType != typeof(void)) Console.WriteLine("= " + result);
    }

    private static object Convert(string arg, Type type)
    {
        // A prefab (an inspector reference to an asset) is given by its Resources path.
        if (type == typeof(GameObject)) return arg.StartsWith("Prefab/") ? Resources.Load<GameObject>(arg) : FindShownOrHidden(arg);
        if (typeof(Component).IsAssignableFrom(type)) return FindShownOrHidden(arg).GetComponent(type);
        // A collision is given by the object that hit.
        if (type == typeof(Collision)) return new Collision { gameObject = FindShownOrHidden(arg) };
        if (type == typeof(Vector3))
        {
            float[] xyz = arg.Split(',').Select(Number).ToArray();
            return new Vector3(xyz[0], xyz[1], xyz[2]);
        }
        if (type.IsEnum) return Enum.Parse(type, arg);
        return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
    }
}
