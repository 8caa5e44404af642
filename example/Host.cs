// The engine's part of the game's start: loads scene "main", runs the frame loop at 60 frames a
// second and carries out typed commands (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using duet.core.obstacle;

/// <summary>
/// Drives the game from text commands and a fixed frame step. Boot resets Runner with the prefs
/// path, registers the scene builders, then starts Runner. Frames advances Runner one 1/60 s step
/// at a time. Command splits a line into words and turns each verb into writes on Runner's input
/// fields, or into actions on scene objects found by name. Send and Callback use reflection to call
/// component methods and print what they return or report back. Show turns the active objects into
/// one text line per recognised component.
/// </summary>
public static class Host
{
    /// <summary>
    /// The step passed to every Runner.Frame call made by Frames; `wait` turns seconds into frames
    /// with the matching factor of 60.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    public static void Boot(string prefsPath)
    {
        Runner.Reset(prefsPath);
        Scenes.Register();
        Runner.Start();
    }

    public static void Frames(int count)
    {
        // A quit during the loop skips the remaining frames; a count of zero or less runs none.
        for (int i = 0; i < count && !Runner.quit; i++) Runner.Frame(FrameTime);
    }

    // Carries out one command line; the answer of `show` and of a `send` that returns a value is printed.
    public static void Command(string line)
    {
        // RemoveEmptyEntries lets several spaces separate words, so `key   Space` still gives two
        // words.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        switch (w[0])
        {
            // Seconds are rounded to whole frames: `wait 0.5` gives 30 frames and `wait 0.01`
            // gives 0.6, which rounds to 1.
            case "wait": Frames((int)Math.Round(Number(w[1]) * 60)); break;
            case "frames": Frames(int.Parse(w[1])); break;
            // The word must spell a KeyCode member exactly, because Enum.Parse here is
            // case-sensitive. One frame runs so the press is processed before the next command.
            case "key": Runner.keysDown.Add(Enum.Parse<KeyCode>(w[1])); Frames(1); break;
            // Any word other than left or right, such as none, sets 0.
            case "hold": Runner.horizontal = w[1] == "left" ? -1 : w[1] == "right" ? 1 : 0; break;
            case "touch":
                Runner.touches.Clear();
                // The x coordinate comes from the argument and y is always half the screen height.
                // `touch none` leaves the list empty.
                if (w[1] != "none") Runner.touches.Add(new Vector2(Number(w[1]), Runner.screenHeight / 2));
                break;
            // The optional index picks among several active buttons with the same name and
            // defaults to the first.
            case "click": Click(w[1], w.Length > 2 ? int.Parse(w[2]) : 0); break;
            // The words after the name are rejoined with single spaces, so runs of spaces in the
            // typed text collapse to one.
            case "type": Find(w[1]).GetComponent<InputField>().text = string.Join(" ", w.Skip(2)); break;
            // With no words after the method name, arg is null and Send looks for a method without
            // value parameters.
            case "send": Send(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); break;
            case "pause": Runner.SendPause(bool.Parse(w[1])); break;
            case "focus": Runner.SendFocus(bool.Parse(w[1])); break;
            case "platform": Runner.platform = Enum.Parse<RuntimePlatform>(w[1]); break;
            case "screen": Runner.screenWidth = int.Parse(w[1]); Runner.screenHeight = int.Parse(w[2]); break;
            // Show already ends each line, so Write adds no blank line.
            case "show": Console.Write(Show()); break;
            default: Console.WriteLine("unknown command: " + w[0]); break;
        }
    }

    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    static GameObject Find(string name)
    {
        // An active object is preferred; an inactive one with the same name is the fallback, and
        // null means neither exists.
        return Runner.Objects().FirstOrDefault(g => g.name == name && g.activeInHierarchy)
            ?? Runner.Objects().FirstOrDefault(g => g.name == name);
    }

    // A tap on the I-th active button of that name; nothing happens when it is not interactable.
    static void Click(string name, int index)
    {
        // The index counts only active objects whose Button exists and is enabled, in the order
        // Runner.Objects yields them. An index past the end gives null.
        Button button = Runner.Objects().Where(g => g.name == name && g.activeInHierarchy)
            .Select(g => g.GetComponent<Button>()).Where(b => b != null && b.enabled).ElementAtOrDefault(index);
        // A button found but not interactable is skipped without any message.
        if (button == null) Console.WriteLine("no button " + name);
        else if (button.interactable) button.onClick.Invoke();
    }

    // Calls a public method on the components of the object, as an animation event or a button would.
    static void Send(string name, string method, string arg)
    {
        GameObject g = Find(name);
        if (g == null) { Console.WriteLine("no object " + name); return; }
        foreach (Component c in g.GetComponents<Component>())
        {
            // A method matches on its name and on how many non-delegate parameters it has: 0 when
            // no argument was given, otherwise 1. A method (string, Action) therefore matches
            // `send X M hello`. The first component with a match wins.
            MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Count(p => !typeof(Delegate).IsAssignableFrom(p.ParameterType)) == (arg == null ? 0 : 1));
            if (m == null) continue;
            // Delegate parameters get a printing callback. The one value parameter is converted
            // with the invariant culture, so `0.5` parses the same in any locale; a value that
            // cannot be converted throws.
            object[] args = m.GetParameters().Select(p => typeof(Delegate).IsAssignableFrom(p.ParameterType) ? Callback(p.ParameterType, method)
                : Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            object result = m.Invoke(c, args);
            // Void methods print nothing. The return after the first invoked component means later
            // components are never tried.
            if (m.ReturnType != typeof(void)) Console.WriteLine("[send] " + method + " -> " + result);
            return;
        }
        Console.WriteLine("no method " + method + " on " + name);
    }

    // The host's callback for a method that reports back: it prints what it is given.
    static Delegate Callback(Type type, string method)
    {
        // The lambda is built to the delegate's exact type from its Invoke signature, so it fits
        // any Action or custom delegate.
        MethodInfo invoke = type.GetMethod("Invoke");
        var parameters = invoke.GetParameters().Select(p => System.Linq.Expressions.Expression.Parameter(p.ParameterType)).ToArray();
        // Each argument is boxed into an object array and passed, with the method name, to
        // PrintCallback; an Action<bool> invoked with true prints `[callback] M(True)`.
        var print = System.Linq.Expressions.Expression.Call(typeof(Host).GetMethod(nameof(PrintCallback), BindingFlags.Static | BindingFlags.NonPublic),
            System.Linq.Expressions.Expression.Constant(method),
            System.Linq.Expressions.Expression.NewArrayInit(typeof(object), parameters.Select(p => System.Linq.Expressions.Expression.Convert(p, typeof(object)))));
        return System.Linq.Expressions.Expression.Lambda(type, print, parameters).Compile();
    }

    static void PrintCallback(string method, object[] args)
    {
        Console.WriteLine("[callback] " + method + "(" + string.Join(", ", args) + ")");
    }

    // A plain text view of the scene.
    public static string Show()
    {
        StringBuilder s = new StringBuilder();
        s.AppendLine("scene " + Runner.SceneName);
        // One object can add several lines, one per component kind it carries, in the order
        // checked below.
        foreach (GameObject g in Runner.Objects().Where(o => o.activeInHierarchy))
        {
            Text text = g.GetComponent<Text>();
            // Newlines become spaces so each text entry stays on one output line.
            if (text != null && text.enabled) s.AppendLine("text " + g.name + ": " + text.text.Replace("\n", " "));
            Button button = g.GetComponent<Button>();
            if (button != null) s.AppendLine("button " + g.name + (button.interactable ? "" : " (locked)"));
            InputField input = g.GetComponent<InputField>();
            if (input != null) s.AppendLine("input " + g.name + ": " + input.text);
            Image image = g.GetComponent<Image>();
            // Only enabled images with a sprite are listed, and each is shown by its sprite name.
            if (image != null && image.enabled && image.sprite != null) s.AppendLine("image " + g.name + ": " + image.sprite.name);
            CanvasGroup group = g.GetComponent<CanvasGroup>();
            if (group != null) s.AppendLine(string.Format(CultureInfo.InvariantCulture, "panel {0} alpha {1:0.00}", g.name, group.alpha));
            LifeController life = g.GetComponent<LifeController>();
            if (life != null) s.AppendLine("lives " + life.Life);
            PlayerController player = g.GetComponent<PlayerController>();
            // The angle is rounded to whole degrees; ball positions use Vector3's own string form.
            if (player != null)
                s.AppendLine(string.Format(CultureInfo.InvariantCulture, "player angle {0:0} {1} balls {2} {3}", g.transform.rotation.zAngle,
                    player.IsDead ? "dead" : "alive", player.balls[0].transform.position, player.balls[1].transform.position));
            ObstacleController obstacle = g.GetComponent<ObstacleController>();
            // The cast to Vector2 drops z from the printed position.
            if (obstacle != null)
                s.AppendLine(string.Format(CultureInfo.InvariantCulture, "obstacle {0} at {1} angle {2:0}", obstacle.obstacleTag, (Vector2)g.transform.position, g.transform.rotation.zAngle));
        }
        return s.ToString();
    }
}
