// Typed commands: the player's hands on the running game. Between commands the game stands still.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
    const string Usage = "commands: wait S | tap [X Y] | click NAME [N] | show | pause | resume | scene NAME | quit";

    // Runs one command line; false means quit.
    public static bool Execute(string line, bool realTime)
    {
        var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        float x = 0, y = 0;
        bool numbers = words.Length < 2 || float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
        numbers &= words.Length < 3 || float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
        string command = words[0];
        if (command == "quit") return false;
        bool ok = command == "show" || command == "pause" || command == "resume"
            || (command == "wait" && words.Length == 2 && numbers)
            || (command == "tap" && (words.Length == 1 || (words.Length == 3 && numbers)))
            || (command == "click" && (words.Length == 2 || (words.Length == 3 && int.TryParse(words[2], out _))))
            || (command == "scene" && words.Length == 2);
        if (!ok)
        {
            Console.WriteLine(Usage);
            return true;
        }
        try
        {
            switch (command)
            {
                case "wait": Wait(x, realTime); break;
                case "tap":
                    // The touch is seen in the frame after it, so tap runs that one frame.
                    EngineHost.Tap(words.Length == 3 ? new Vector2(x, y) : new Vector2(Screen.width / 2f, Screen.height / 2f));
                    Wait(1 / 60f, realTime);
                    break;
                case "click":
                    int index = words.Length == 3 ? int.Parse(words[2]) : 0;
                    if (!Click(words[1], index)) Console.WriteLine("no active button or toggle " + words[1] + " #" + index);
                    break;
                case "show": Console.Write(Show()); break;
                case "pause": EngineHost.SendApplicationPause(true); break;
                case "resume": EngineHost.SendApplicationPause(false); break;
                case "scene": SceneManager.LoadScene(words[1]); break;
            }
        }
        catch (Exception e)
        {
            // As the engine does with a handler's exception: log it and go on.
            Console.WriteLine("Exception: " + e);
        }
        return true;
    }

    // Presses the index-th active, enabled Button or Toggle whose object is named name.
    public static bool Click(string name, int index = 0)
    {
        foreach (var go in EngineHost.Objects)
        {
            if (go.name != name || !go.activeInHierarchy) continue;
            var button = go.GetComponent<Button>();
            var toggle = go.GetComponent<Toggle>();
            bool usable = (button != null && button.enabled) || (toggle != null && toggle.enabled);
            if (!usable || index-- > 0) continue;
            if (button != null && button.enabled) button.onClick.Invoke();
            else toggle.isOn = !toggle.isOn;
            return true;
        }
        return false;
    }

    // Runs frames of 1/60 s for the given game time; realTime paces them on the clock.
    public static void Wait(float seconds, bool realTime)
    {
        int frames = (int)Math.Round(seconds * 60);
        var clock = Stopwatch.StartNew();
        for (int i = 1; i <= frames; i++)
        {
            EngineHost.Step();
            if (!realTime) continue;
            int ahead = (int)(i * 1000.0 / 60 - clock.Elapsed.TotalMilliseconds);
            if (ahead > 0) Thread.Sleep(ahead);
        }
    }

    // Every active Text with its path and text, then the active, enabled buttons and toggles.
    public static string Show()
    {
        var texts = new StringBuilder();
        var buttons = new StringBuilder();
        foreach (var go in EngineHost.Objects)
        {
            if (!go.activeInHierarchy) continue;
            var path = EngineHost.PathOf(go);
            var text = go.GetComponent<Text>();
            if (text != null) texts.AppendLine("  " + path + ": \"" + text.text + "\"");
            var button = go.GetComponent<Button>();
            if (button != null && button.enabled) buttons.AppendLine("  [button] " + path);
            var toggle = go.GetComponent<Toggle>();
            if (toggle != null && toggle.enabled) buttons.AppendLine("  [toggle " + (toggle.isOn ? "on" : "off") + "] " + path);
        }
        return "texts:\n" + texts + "buttons:\n" + buttons;
    }
}
