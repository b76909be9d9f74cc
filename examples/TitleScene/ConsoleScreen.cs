// The player's screen and touch on the console: `show` prints what is on screen, `tap` touches an
// element's centre, a screen point or the point over a world object through the engine's input
// (the game's ScreenDevice and Touchable hit test, or its ray into the scene, take it from there),
// `drag` moves a finger from an element to a point the same way, `type` types into the open
// on-screen keyboard, `back` presses the phone's back key, `wait` runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using Shared.Helper;
using SharedEngine.Input;
using SharedEngine.UI;
using UnityEngine;

public static class ConsoleScreen
{
    /// <summary>Frames run after each command, so that what it started shows.</summary>
    public const int FramesPerCommand = 10;

    /// <summary>Runs one command line; false once the player quits.</summary>
    public static bool Run(string line, Action<int> step)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "show":
                Console.Write(Show());
                break;
            case "tap":
                string tapped = Tap(argument, step);
                Console.WriteLine(tapped ?? "no element " + argument + " on screen");
                step(FramesPerCommand);
                break;
            case "drag":
                string dragged = Drag(argument, step);
                Console.WriteLine(dragged ?? "no element " + argument + " on screen");
                step(FramesPerCommand);
                break;
            case "type":
                Console.WriteLine(EnginePlayer.Type(argument) ? "typed" : "no keyboard is open");
                step(FramesPerCommand);
                break;
            case "back":
                EnginePlayer.PressKey(KeyCode.Escape);
                step(FramesPerCommand);
                break;
            case "wait":
                int frames;
                step(int.TryParse(argument, out frames) ? frames : FramesPerCommand);
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("commands: show, tap NAME (or View/Child, NAME#N, X Y, @OBJECT), drag NAME X Y, type TEXT, back, wait N, quit");
                break;
        }
        return true;
    }

    /// <summary>The views on screen (not faded out), front first (nearest the UI camera), each with its active elements.</summary>
    public static string Show()
    {
        System.Text.StringBuilder text = new System.Text.StringBuilder();
        foreach (UIRoot root in Views())
        {
            text.AppendFormat("[{0}]{1}\n", ViewName(root), root.UIElement.IsEnable ? "" : " (behind)");
            Describe(root.UIElement, 1, text);
        }
        foreach (string node in new[] { UIManager.ScaledGUI, UIManager.NonScaledGUI })
        {
            GameObject gui = GameObject.Find(node);
            if (gui == null)
                continue;
            foreach (Transform child in gui.transform)
            {
                if (child.gameObject.activeInHierarchy && child.GetComponent<UIRoot>() == null)
                    text.AppendFormat("[{0}] (image)\n", child.name);
            }
        }
        return text.ToString();
    }

    static void Describe(UIElement element, int depth, System.Text.StringBuilder text)
    {
        foreach (UIElement child in element.Children)
        {
            if (child == null || !child.gameObject.activeInHierarchy || !child.IsVisible)
                continue;
            string value = Text(child);
            text.Append(' ', depth * 2).Append(child.name);
            if (value != null)
                text.AppendFormat(" \"{0}\"", value);
            string state = State(child);
            if (state != null)
                text.AppendFormat(" ({0})", state);
            if (CanTap(child))
                text.Append(" [tap]");
            text.Append('\n');
            Describe(child, depth + 1, text);
        }
    }

    /// <summary>The state a script set on the element (a badge's Active or Deactive); null for none or a touch state.</summary>
    static string State(UIElement element)
    {
        UIStateManager states = element.GetComponent<UIStateManager>();
        if (states == null || states.CurrentState == null)
            return null;
        string name = states.CurrentState.name;
        return name == "Idle" || name == "Down" || name == "Tap" ? null : name;
    }

    static string Text(UIElement element)
    {
        BaseTextBox textBox = element as BaseTextBox;
        if (textBox != null)
            return textBox.m_visibleText;
        EditBox editBox = element as EditBox;
        return editBox != null ? editBox.VisibleText : null;
    }

    static bool CanTap(UIElement element)
    {
        Touchable touchable = element.GetComponent<Touchable>();
        return touchable != null && touchable.IsEnable && element.IsEnable && Touchable.IsEnableTouch
            && (element is Button || element is CheckBox || element is EditBox || element is Tab || element.IsRoot());
    }

    static IEnumerable<UIRoot> Views()
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(UIRoot)).Cast<UIRoot>()
            .Where(root => root.UIElement != null && root.UIElement.IsRoot() && root.gameObject.activeInHierarchy
                && root.UIElement.UIRenderer.Color.a > 0f)
            .OrderBy(root => root.transform.position.z)
            .ThenBy(root => root.UIElement.IsEnable ? 0 : 1)
            .ThenByDescending(root => OpenedOrder(root.transform));
    }

    /// <summary>Where the view stands among its GUI node's children: the one opened last is last.</summary>
    static int OpenedOrder(Transform view)
    {
        int index = 0;
        if (view.parent != null)
        {
            foreach (Transform sibling in view.parent)
            {
                if (sibling == view)
                    break;
                ++index;
            }
        }
        return index;
    }

    static string ViewName(UIRoot root)
    {
        string name = root.name;
        return name.EndsWith("(Clone)", StringComparison.Ordinal) ? name.Substring(0, name.Length - 7) : name;
    }

    /// <summary>
    /// Touches the centre of the element named NAME (or View/Child) on the front-most view that
    /// holds it: finger down for a frame, then up. Null when no such element is on screen.
    /// </summary>
    public static string Tap(string path, Action<int> step)
    {
        string tappedPoint = TapPoint(path, step);
        if (tappedPoint != null)
            return tappedPoint;
        UIElement element = Find(path);
        if (element == null)
            return null;
        Vector2 centre = Centre(element);
        GUIScale scale = SingleTon<GUIScale>.Instance;
        Touch(centre.x / scale.ScreenWidth * Screen.width, centre.y / scale.ScreenHeight * Screen.height, step);
        return "tapped " + element.name + " at (" + centre.x + ", " + centre.y + ")";
    }

    /// <summary>The element's centre in the views' units.</summary>
    static Vector2 Centre(UIElement element)
    {
        Vector3 position = Vector3.zero;
        element.GetAccumulatedLocalPosition(ref position);
        UIRect rect = element.UIRenderer.ClippedRect;
        return new Vector2(position.x + (rect.XMin + rect.XMax) / 2f, position.y + (rect.YMin + rect.YMax) / 2f);
    }

    /// <summary>
    /// `drag NAME X Y`: a finger down on the element's centre for a frame, moved to the screen
    /// point (the views' units) for a frame, then up. Null when no such element is on screen.
    /// </summary>
    static string Drag(string argument, Action<int> step)
    {
        string[] words = argument.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        float x, y;
        if (words.Length < 3 || !float.TryParse(words[words.Length - 2], out x) || !float.TryParse(words[words.Length - 1], out y))
            return null;
        UIElement element = Find(string.Join(" ", words, 0, words.Length - 2));
        if (element == null)
            return null;
        Vector2 centre = Centre(element);
        GUIScale scale = SingleTon<GUIScale>.Instance;
        EnginePlayer.PressMouse(centre.x / scale.ScreenWidth * Screen.width, centre.y / scale.ScreenHeight * Screen.height);
        step(1);
        EnginePlayer.PressMouse(x / scale.ScreenWidth * Screen.width, y / scale.ScreenHeight * Screen.height);
        step(1);
        EnginePlayer.ReleaseMouse();
        step(1);
        return "dragged " + element.name + " from (" + centre.x + ", " + centre.y + ") to (" + x + ", " + y + ")";
    }

    /// <summary>
    /// `tap X Y`: touches that screen point, in the views' units (1280x720, (0,0) at the bottom
    /// left); `tap @NAME`: touches the screen point over the world object of that name (its
    /// collider's centre, else its position) through the main camera, as a finger on the ground
    /// or a monster. Null when the argument is neither (or no such object is in view).
    /// </summary>
    static string TapPoint(string argument, Action<int> step)
    {
        string[] xy = argument.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        float x, y;
        GUIScale scale = SingleTon<GUIScale>.Instance;
        if (xy.Length == 2 && float.TryParse(xy[0], out x) && float.TryParse(xy[1], out y))
        {
            Touch(x / scale.ScreenWidth * Screen.width, y / scale.ScreenHeight * Screen.height, step);
            return "tapped (" + x + ", " + y + ")";
        }
        if (!argument.StartsWith("@") || Camera.main == null)
            return null;
        GameObject target = GameObject.Find(argument.Substring(1));
        if (target == null)
            return null;
        Collider collider = target.GetComponent<Collider>();
        Vector3 viewport = Camera.main.WorldToViewportPoint(collider != null ? collider.bounds.center : target.transform.position);
        if (viewport.z <= 0f || viewport.x < 0f || viewport.x > 1f || viewport.y < 0f || viewport.y > 1f)
            return null;
        Touch(viewport.x * Screen.width, viewport.y * Screen.height, step);
        return "tapped " + target.name + " at (" + Mathf.RoundToInt(viewport.x * scale.ScreenWidth) + ", " + Mathf.RoundToInt(viewport.y * scale.ScreenHeight) + ")";
    }

    /// <summary>Finger down at the screen pixel for a frame, then up.</summary>
    static void Touch(float x, float y, Action<int> step)
    {
        EnginePlayer.PressMouse(x, y);
        step(1);
        EnginePlayer.ReleaseMouse();
        step(1);
    }

    static UIElement FindNth(string path, int nth)
    {
        string[] parts = path.Split('/');
        string name = parts[parts.Length - 1];
        foreach (UIRoot root in Views())
        {
            if (parts.Length > 1 && ViewName(root) != parts[0])
                continue;
            List<UIElement> found = new List<UIElement>();
            Collect(root.UIElement, name, found);
            if (nth >= 1 && nth <= found.Count)
                return found[nth - 1];
        }
        return null;
    }

    static void Collect(UIElement element, string name, List<UIElement> found)
    {
        foreach (UIElement child in element.Children)
        {
            if (child == null || !child.gameObject.activeInHierarchy)
                continue;
            if (child.name == name)
                found.Add(child);
            Collect(child, name, found);
        }
    }

    static UIElement Find(string path)
    {
        // NAME#N: the N-th element of that name on the view (a list's items share their names).
        int hash = path.LastIndexOf('#'), nth;
        if (hash > 0 && int.TryParse(path.Substring(hash + 1), out nth))
            return FindNth(path.Substring(0, hash), nth);
        string[] parts = path.Split('/');
        foreach (UIRoot root in Views())
        {
            if (parts.Length > 1 && ViewName(root) != parts[0])
                continue;
            string name = parts[parts.Length - 1];
            if (parts.Length == 1 && ViewName(root) == name)
                return root.UIElement;
            UIElement found = parts.Length > 1 && ViewName(root) == name ? root.UIElement : root.FindChild(name);
            if (found != null && found.gameObject.activeInHierarchy)
                return found;
        }
        return null;
    }
}
