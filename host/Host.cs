// The start program: it does the engine's part of loading the game's scene (the objects that Launch
// expects), then runs frames and takes typed lines from standard input as the phone's screen and keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Feeds each standard input line to Execute until input ends or the engine reports it has
    /// quit; when input ends first, it quits the engine itself so Quit is called once.
    /// </summary>
    public static void Main()
    {
        StartGame();
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            Execute(line, Console.Out);
        }
        if (!Engine.HasQuit)
        {
            Engine.Quit();
        }
    }

    /// <summary>
    /// Builds the scene: the "TJSDK" object and the object carrying Launch, whose ad panels are set
    /// before it wakes, as the scene file would have them.
    /// </summary>
    public static void StartGame()
    {
        // The "TJSDK" object is only created, so that it exists in the scene when Launch wakes.
        new GameObject("TJSDK");
        GameObject launchObject = new GameObject("Launch");
        launchObject.SetActive(false);
        Launch launch = launchObject.AddComponent<Launch>();
        launch.NativeAdPanel = new GameObject("NativeAdPanel");
        launch.NativeAdPanel.SetActive(false);
        launch.BannerAdPanel = new GameObject("BannerAdPanel");
        launchObject.SetActive(true);
        // One frame runs before the first command is read.
        Engine.Frame();
    }

    public static void Execute(string line, TextWriter output)
    {
        // Runs of spaces count as one, so "click  Play" gives ["click", "Play"]; blank lines and
        // lines starting with "#" do nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        // Commands that change input (click, down, move, up, key) break out of the switch and
        // advance one frame at the end; show, drag, wait, quit, unknown words and failed lookups
        // return without a frame.
        switch (words[0])
        {
            case "show":
                Show(output);
                return;
            case "click":
                // Only an active Button on an open panel is found; the click is sent straight to
                // the button with an empty event, without a pointer position.
                Button button = Find(words[1], typeof(Button)) as Button;
                if (button == null)
                {
                    output.WriteLine("no active button " + words[1]);
                    return;
                }
                button.OnPointerClick(new PointerEventData(null));
                break;
            case "down":
                GameObject pressed = FindObject(words[1], output);
                if (pressed == null)
                {
                    return;
                }
                // The point is read from words 2 and 3, so "down Knob 10 20" presses Knob at (10,
                // 20).
                Engine.PointerDown(pressed, Point(words, 2));
                break;
            case "move":
                Engine.PointerMove(Point(words, 1));
                break;
            case "up":
                Engine.PointerUp();
                break;
            case "drag":
                GameObject dragged = FindObject(words[1], output);
                if (dragged != null)
                {
                    Engine.Drag(dragged, Point(words, 2));
                }
                return;
            case "key":
                // Names are matched without regard to case, so "key escape" gives KeyCode.Escape.
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                break;
            case "wait":
                // Seconds are parsed in invariant culture: "0.5" works, "0,5" does not.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "quit":
                Engine.Quit();
                return;
            default:
                output.WriteLine("unknown command: " + line);
                return;
        }
        Engine.Frame();
    }

    /// <summary>
    /// The open panels, bottom-most first: active children of the UI root, by canvas order.
    /// </summary>
    public static List<GameObject> Panels()
    {
        List<GameObject> panels = new List<GameObject>();
        // With no "UIRoot" object, there are no panels and every lookup fails.
        GameObject root = GameObject.Find("UIRoot");
        if (root == null)
        {
            return panels;
        }
        foreach (Transform child in root.transform)
        {
            // Only direct children of the root that are active and carry a Canvas count as panels.
            if (child.gameObject.activeInHierarchy && child.GetComponent<Canvas>() != null)
            {
                panels.Add(child.gameObject);
            }
        }
        // OrderBy is stable, so panels of one sorting order keep their sibling order.
        return panels.OrderBy(panel => panel.GetComponent<Canvas>().sortingOrder).ToList();
    }

    /// <summary>
    /// "NAME" is searched on the top-most panel that has it; "A/NAME" inside the panel, or the
    /// active object on a panel, named A.
    /// </summary>
    public static Component Find(string name, Type type)
    {
        string panelName = null;
        int slash = name.IndexOf('/');
        if (slash >= 0)
        {
            panelName = name.Substring(0, slash);
            name = name.Substring(slash + 1);
        }
        List<GameObject> panels = Panels();
        // The search goes from the top-most panel down, so a name on a covering panel wins.
        for (int i = panels.Count - 1; i >= 0; i--)
        {
            // With no panel part, or on the panel named A, the whole panel is searched; otherwise
            // an active object named A inside the panel is searched. "Main/Play" finds Play in the
            // panel Main or under an object Main in any panel.
            Component scope = panelName == null || panels[i].name == panelName ? panels[i].transform : FindIn(panels[i].transform, panelName, typeof(Transform));
            if (scope == null)
            {
                continue;
            }
            Component found = FindIn(scope.transform, name, type);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// Depth-first over active children only, so an inactive object hides its whole subtree; parent
    /// itself never matches, and the first match needs both the name and a component of type.
    /// </summary>
    static Component FindIn(Transform parent, string name, Type type)
    {
        foreach (Transform child in parent)
        {
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            if (child.name == name && child.GetComponent(type) != null)
            {
                return child.GetComponent(type);
            }
            Component found = FindIn(child, name, type);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    static GameObject FindObject(string name, TextWriter output)
    {
        // Every object has a Transform, so this matches any active object of that name.
        Component found = Find(name, typeof(Transform));
        if (found == null)
        {
            output.WriteLine("no active object " + name);
            return null;
        }
        return found.gameObject;
    }

    static Vector2 Point(string[] words, int at)
    {
        return new Vector2(float.Parse(words[at], CultureInfo.InvariantCulture), float.Parse(words[at + 1], CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Prints each open panel, top-most last, with its active children that show something, then
    /// the native ad while it is on screen.
    /// </summary>
    public static void Show(TextWriter output)
    {
        foreach (GameObject panel in Panels())
        {
            output.WriteLine("[" + panel.name + "]");
            ShowChildren(panel.transform, "  ", output);
        }
        // GameObject.Find sees only active objects, so this line appears only while the native ad
        // panel is shown.
        if (GameObject.Find("NativeAdPanel") != null)
        {
            output.WriteLine("[NativeAdPanel]");
        }
    }

    /// <summary>
    /// Each active child prints as its name followed by its label text in quotes, button state,
    /// slider value to two decimals and sprite name, such as Play "Start" [button]; inactive
    /// children and everything below them are left out.
    /// </summary>
    static void ShowChildren(Transform parent, string indent, TextWriter output)
    {
        foreach (Transform child in parent)
        {
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            string state = string.Empty;
            Text text = child.GetComponent<Text>();
            if (text != null)
            {
                state += " \"" + text.text + "\"";
            }
            Button button = child.GetComponent<Button>();
            if (button != null)
            {
                state += button.interactable ? " [button]" : " [button, off]";
            }
            Slider slider = child.GetComponent<Slider>();
            if (slider != null)
            {
                state += " = " + slider.value.ToString("0.00", CultureInfo.InvariantCulture);
            }
            Image image = child.GetComponent<Image>();
            if (image != null && image.sprite != null)
            {
                state += " (" + image.sprite.name + ")";
            }
            output.WriteLine(indent + child.name + state);
            ShowChildren(child, indent + "  ", output);
        }
    }
}
