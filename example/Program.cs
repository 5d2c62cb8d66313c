/*
 * The start: builds the scene on the stand-ins and runs the player in simulated time from typed
 * commands, one a line (type "help"). It prints, as they happen, each message the phone app
 * receives, each alert, dialog and toast, and each message that no component takes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    const string Help = @"commands:
  send <Message> [data]     the phone app sends a message to Control, e.g. send NativeVRIn user1;User;Y,KR,2,,gyro
  send <Object.Message>     the phone app sends a message to another object, e.g. send LanguageBundle.QueryEmail
  gaze <Object> [seconds]   the gaze rests on an object (1 s unless given), then leaves it
  look <Object> | leave     the gaze enters an object and stays | leaves it
  wait <seconds>            time passes
  gyro <x> <y> <z>          the gyroscope's reading
  network on|off|carrier    the phone's network
  menu <N>                  the menu chosen in the phone app (2 downloads, 3 purchases, else phone videos)
  close                     press the close button drawn on the screen
  click <Object> <Method>   a screen button's click, e.g. click PanelSensor onSkipClick, click PanelPlayerMain OnClickButtonPlay
  mouse <x> <y>             the finger's position on the screen
  text <Object>             the text an object shows
  state                     what is shown now
  quit";

    public static int Main(string[] args)
    {
        // With no argument the run folder is vrplayer-run under the temp folder, so successive
        // runs reuse the same videos, downloads and saved data.
        string run = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "vrplayer-run");
        Console.WriteLine($"run folder: {run} (put phone videos in {Path.Combine(run, "videos")})");
        // Blocks on the start task; GetAwaiter().GetResult() rethrows a failure as itself instead
        // of wrapping it in an AggregateException.
        var host = Host.StartAsync(run).GetAwaiter().GetResult();
        Console.WriteLine($"content server: 127.0.0.1:{Host.Server.Port} (the HTTP proxy setting)");
        Android.NativeInterface.MessageReceived += m => Console.WriteLine($"[phone app receives] \"{m}\"");
        // Any logged line starting with "SendMessage" is reported as an unreceived message, and
        // every other line is printed as a plain log entry.
        Engine.Logged += line => { if (line.StartsWith("SendMessage")) Console.WriteLine("[no receiver] " + line); else Console.WriteLine("[log] " + line); };
        // Holds the popup text printed last, so a popup that stays up across many frames prints
        // once; when it goes this becomes null, and the same popup shown again later prints again.
        string shown = null;
        Engine.FrameEnded += () =>
        {
            string now = Popup();
            if (now != shown && now != null) Console.WriteLine(now);
            shown = now;
        };
        // One simulated second passes before the first command, so anything the scene does on
        // start, popups included, happens and prints before the prompt.
        Engine.Step(1f);
        Console.WriteLine("ready; type help");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // At most three parts, so the third keeps the rest of the line with its spaces: "send
            // NativeVRIn user1;User;Y,KR,2,,gyro" gives the message and the whole data string. A
            // missing part raises IndexOutOfRangeException, which is reported below.
            string[] p = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0) continue;
            try
            {
                switch (p[0])
                {
                    case "send": Driver.Send(p[1], p.Length > 2 ? p[2] : null); break;
                    case "gaze": Driver.Gaze(p[1], p.Length > 2 ? Num(p[2]) : 1f); break;
                    // The short step after look and leave lets 0.02 s of simulated time pass with
                    // the gaze in its new place before the next command.
                    case "look": Driver.Look(p[1]); Engine.Step(0.02f); break;
                    case "leave": Driver.Leave(); Engine.Step(0.02f); break;
                    case "wait": Driver.Wait(Num(p[1])); break;
                    case "gyro":
                        // The line is split again in full, because the three-way split above
                        // leaves y and z together: for "gyro 1 2 3", p[2] is "2 3", while here the
                        // numbers are 1, 2 and 3. Fewer than three numbers raise
                        // IndexOutOfRangeException.
                        var g = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1).Select(Num).ToArray();
                        Android.SensorPlugin.gx = g[0]; Android.SensorPlugin.gy = g[1]; Android.SensorPlugin.gz = g[2];
                        break;
                    case "network":
                        // Only "off" and "carrier" are checked; "on" and any other word give the
                        // local area network.
                        Application.internetReachability = p[1] == "off" ? NetworkReachability.NotReachable
                            : p[1] == "carrier" ? NetworkReachability.ReachableViaCarrierDataNetwork : NetworkReachability.ReachableViaLocalAreaNetwork;
                        break;
                    case "menu": Android.VideoPlugin.MenuID = int.Parse(p[1]); break;
                    case "close": Console.WriteLine(Driver.PressGUI() ? "pressed" : "no button shown"); break;
                    case "click": Driver.Click(p[1], p[2]); break;
                    // p[2] holds everything after x, so only its first word is y: "mouse 100 200"
                    // gives (100, 200, 0).
                    case "mouse": Input.mousePosition = new Vector3(Num(p[1]), Num(p[2].Split(' ')[0]), 0); break;
                    case "text": Console.WriteLine(Driver.Text(p[1])); break;
                    case "state": Console.Write(Driver.State()); break;
                    case "help": Console.WriteLine(Help); break;
                    case "quit": return 0;
                    default: Console.WriteLine("unknown command; type help"); break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
            {
                // Only argument, index and format errors are reported, such as an unknown object
                // name, a missing argument or a bad number, and the loop then reads the next line.
                // Any other exception ends the program.
                Console.WriteLine("error: " + e.Message);
            }
        }
        // End of input ends the program like quit, with exit code 0.
        return 0;
    }

    /// <summary>
    /// Parsed with the invariant culture, so "0.5" is read the same under any locale setting.
    /// </summary>
    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>The alert, toast or dialog on the screen, if any.</summary>
    static string Popup()
    {
        // Checked in the order alert, dialog, end box: when more than one is up, only the first is
        // reported.
        var alert = Driver.Find("Alertbox");
        // An object counts as shown only when it is active and not squashed to zero width, since
        // hiding it by scale leaves it active.
        if (alert.activeInHierarchy && alert.transform.localScale.x != 0)
        {
            // An alert whose OK button has zero x scale has nothing to press and is reported as a
            // toast.
            bool toast = alert.transform.FindChild("alert_ok").localScale.x == 0;
            return (toast ? "[toast] " : "[alert] ") + Driver.Text("Text_alert").Replace("\n", " ");
        }
        var dialog = Driver.Find("DialogBox");
        // Empty dialog lines are dropped, the rest are joined with " / ", and newlines become
        // spaces.
        if (dialog.activeInHierarchy && dialog.transform.localScale.x != 0)
            return "[dialog] " + string.Join(" / ", new[] { "DialogText1", "DialogText2", "DialogText3" }.Select(Driver.Text).Where(t => t.Length > 0)).Replace("\n", " ");
        // The end box is checked for activity only, not for scale.
        if (Driver.Find("MovieEndBox").activeInHierarchy)
            return "[end of video] toList: back to the list, toReplay: play again";
        return null;
    }
}
