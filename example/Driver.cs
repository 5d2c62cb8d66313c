/*
 * Drives the running player as its users do: the phone app's messages to Control, the gaze resting on
 * an object, waiting, the device's settings, the 2D panel's buttons, and a printout of what is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Driver
{
    /// <summary>The objects whose triggers the gaze stick is in: an object and those of its children it rests on.</summary>
    static readonly List<GameObject> entered = new List<GameObject>();

    public static GameObject Find(string name) =>
        GameObject.Find(name) ?? Engine.Roots().Select(r => Scene.Named(r, name)).FirstOrDefault(g => g != null)
        ?? throw new ArgumentException($"no object named {name}");

    /// <summary>The phone app sends a message, with its data or none, to the Control object or to the object named before a dot (LanguageBundle.QueryEmail).</summary>
    public static void Send(string message, string data = null)
    {
        int dot = message.IndexOf('.');
        var target = dot < 0 ? GameObject.Find("Control") : Find(message.Substring(0, dot));
        message = message.Substring(dot + 1);
        if (data == null) target.SendMessage(message); else target.SendMessage(message, data);
        Engine.Step(0.1f);
    }

    /// <summary>The gaze turns to the object and rests on it for the seconds given, then leaves it.</summary>
    public static void Gaze(string name, float seconds = 1f)
    {
        Look(name);
        Engine.Step(seconds);
        Leave();
    }

    /// <summary>The gaze turns to the object and enters its trigger; it stays in the triggers of the object's parents.</summary>
    public static void Look(string name)
    {
        Engine.Frame(); // the gaze takes a frame to move; what just appeared has started by then
        var target = Find(name);
        foreach (var go in entered.ToList())
        {
            if (IsAncestor(go, target)) continue;
            entered.Remove(go);
            Engine.TriggerExit(go, Find("Stick"));
        }
        Find("Head").transform.LookAt(target.transform.position);
        Engine.TriggerEnter(target, Find("Stick"));
        entered.Add(target);
    }

    /// <summary>The gaze stick is in one more trigger, overlapping those it is in already.</summary>
    public static void Also(string name)
    {
        var target = Find(name);
        Engine.TriggerEnter(target, Find("Stick"));
        entered.Add(target);
    }

    static bool IsAncestor(GameObject a, GameObject b)
    {
        for (var t = b.transform.parent; t != null; t = t.parent)
            if (t.gameObject == a) return true;
        return false;
    }

    /// <summary>The gaze leaves the object it entered last.</summary>
    public static void Leave()
    {
        if (entered.Count == 0) return;
        var last = entered[entered.Count - 1];
        entered.RemoveAt(entered.Count - 1);
        Engine.TriggerExit(last, Find("Stick"));
    }

    public static void Wait(float seconds) => Engine.Step(seconds);

    /// <summary>Presses the button drawn by OnGUI (the close button), at its centre.</summary>
    public static bool PressGUI()
    {
        Engine.Step(0.05f);
        if (GUI.Buttons.Count == 0) return false;
        var r = GUI.Buttons[0];
        GUI.Press(new Vector2(r.x + r.width / 2, r.y + r.height / 2));
        Engine.Step(0.25f);
        return true;
    }

    /// <summary>Calls a public method of a script on the object, as a UI button's click or drag handler does.</summary>
    public static void Click(string name, string method)
    {
        var go = Find(name);
        var target = go.GetComponentsInChildren<MonoBehaviour>().FirstOrDefault(c => c.gameObject == go && c.GetType().GetMethod(method) != null)
            ?? throw new ArgumentException($"no method {method} on {name}");
        target.GetType().GetMethod(method).Invoke(target, null);
        Engine.Step(0.1f);
    }

    static readonly string[] Panels = { "LockPage", "BG", "MainPage", "PhoneBundle", "OnlineBundle", "MyBundle", "LanguageBundle", "PublicBundle",
        "MovieBundle", "MovieOutBundle", "DownBundle", "SettingPage", "PlayerBundle", "ScreenBundle", "SubtitleBundle", "BottomMenu" };

    public static bool Shown(string name)
    {
        var go = Find(name);
        return go.activeInHierarchy && go.transform.lossyScale.x != 0;
    }

    public static string Text(string name) => Find(name).GetComponent<TextMesh>().text;

    /// <summary>What a person would see now, as lines of text.</summary>
    public static string State()
    {
        var s = new StringBuilder();
        s.AppendLine("panels: " + string.Join(" ", Panels.Where(p => GameObject.Find(p) != null && Shown(p))));
        var boxes = Find("Control").GetComponent<MovieJSON>().ListBoxes;
        s.AppendLine("page: " + Text("MovieBarText"));
        foreach (var box in boxes.Where(b => b.gameObject.activeInHierarchy && Shown("MovieBundle")))
            s.AppendLine($"  [{box.ListIndex + 1}] {box.MovieName.GetComponent<TextMesh>().text.Replace('\n', ' ')}{(box.IsSeries ? " (series)" : "")}");
        var categories = Find("OnlineBundle").GetComponent<OnlineBundle>().CatGoList.Where(c => c.activeInHierarchy).Select(c => c.GetComponent<TextMesh>().text);
        if (Shown("OnlineBundle")) s.AppendLine("categories: " + string.Join(" | ", categories));
        var noList = Find("NoList");
        if (noList.activeInHierarchy && Shown("MainPage")) s.AppendLine("list: " + noList.GetComponent<TextMesh>().text);
        if (Shown("DownBundle")) s.AppendLine("download: " + Text("DownText").Replace('\n', ' ') + " " + MovieJSON.MovieDownloading);
        var player = Find("Control").GetComponent<MediaPlayerCtrl>();
        s.AppendLine($"player: {player.GetCurrentState()} {player.GetSeekPosition() / 1000f:F1}/{player.GetDuration() / 1000f:F1} s {DataBundle.NowVideoName} [{DataBundle.VideoMesh}, {OutputControl.nowState}]");
        if (!string.IsNullOrEmpty(Text("SubtitleText"))) s.AppendLine("subtitle: " + Text("SubtitleText"));
        return s.ToString();
    }
}
