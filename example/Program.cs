// Does Unity's part: starts the player on the boot scene and runs the player loop on typed commands,
// playing NGUI's camera for `ui` and `hover`.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Reads commands from standard input one line at a time and turns each into input events on the
/// engine, stepping frames so the game reacts before the next command. Find resolves names for the
/// commands and for Show. Press sends a mouse press at an object's screen position, and Widget
/// calls NGUI listener callbacks directly. The loop ends on quit, at the end of input, or once the
/// game itself quits.
/// </summary>
static class Program
{
    static void Main()
    {
        // Invariant culture, so `wait 0.5` parses and printed numbers use a dot whatever the
        // machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        Engine.SetScreen(1920, 1080);
        Engine.SetPrefsFile("prefs.txt");
        // Prefabs and scenes are registered before LoadScene(0) builds the boot scene, and one
        // Step lets its first frame run.
        Prefabs.Register();
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Step();
        string line;
        while (!Engine.QuitCalled && (line = Console.ReadLine()) != null)
        {
            // Splits the line into the command and the rest. Empty lines and lines starting with #
            // are skipped, and the rest is trimmed, so extra spaces before the argument do not
            // matter.
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "click":
                    // The press gets a frame of its own before the release, so a script sees the
                    // button held and then let go. If the name is not found, nothing is sent.
                    if (!Press(arg)) break;
                    Engine.Step();
                    Engine.MouseUp(0);
                    Engine.Step();
                    break;
                case "down":
                    if (Press(arg)) Engine.Step();
                    break;
                case "up":
                    Engine.MouseUp(0);
                    Engine.Step();
                    break;
                case "ui":
                    Widget(arg, listener => listener.onClick?.Invoke(listener.gameObject));
                    break;
                case "hover":
                    // The last word is the state: "hover settingBtn on" gives the name settingBtn
                    // with on true, and any other last word gives false. With no space, the whole
                    // argument is the name. isOverUI is set before the callback runs, so handlers
                    // see it.
                    int space = arg.LastIndexOf(' ');
                    bool on = arg.EndsWith(" on");
                    UICamera.isOverUI = on;
                    Widget(space > 0 ? arg.Substring(0, space) : arg, listener => listener.onHover?.Invoke(listener.gameObject, on));
                    break;
                case "wait":
                    if (float.TryParse(arg, out float seconds)) Engine.Run(seconds);
                    else Console.WriteLine("wait SECONDS");
                    break;
                case "show":
                    Show.Print();
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("unknown command: " + words[0] + " (click, down, up, ui, hover, wait, show, quit)");
                    break;
            }
        }
        if (Engine.QuitCalled) Console.WriteLine("the game quit");
    }

    /// <summary>An object by name or by its path from its root; an active one is preferred.</summary>
    public static GameObject Find(string name)
    {
        GameObject found = null;
        foreach (GameObject root in Engine.Roots)
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                string path = Show.Path(t);
                // Matches the object's own name, its full path or a trailing part of its path: for
                // GameRoot/GameBox/BoxA, both BoxA and GameBox/BoxA match. The first active match
                // wins; otherwise the first inactive one is returned, or null.
                if (t.name != name && path != name && !path.EndsWith("/" + name)) continue;
                if (t.gameObject.activeInHierarchy) return t.gameObject;
                found = found ?? t.gameObject;
            }
        return found;
    }

    static bool Press(string name)
    {
        GameObject go = Find(name);
        if (go == null) Console.WriteLine("no object " + name);
        if (go == null) return false;
        // The press lands at the object's centre, projected through the main camera.
        Engine.MouseDown(Camera.main.WorldToScreenPoint(go.transform.position), 0);
        return true;
    }

    /// <summary>NGUI's camera: a widget takes the event only while active, its collider, if any, enabled.</summary>
    static void Widget(string name, Action<UIEventListener> send)
    {
        GameObject go = Find(name);
        if (go == null) Console.WriteLine("no object " + name);
        if (go == null) return;
        Collider collider = go.GetComponent<Collider>();
        UIEventListener listener = go.GetComponent<UIEventListener>();
        // A disabled collider blocks the event only if one exists; an object with no listener
        // takes nothing.
        if (!go.activeInHierarchy || (collider != null && !collider.enabled) || listener == null)
            Console.WriteLine(name + " takes no events now");
        else
        {
            // An exception from a handler goes to the error stream, so the loop keeps reading.
            try { send(listener); }
            catch (Exception e) { Console.Error.WriteLine(e); }
        }
        // A frame runs whether or not the event was sent.
        Engine.Step();
    }
}
