/*
 * What the tests share: a fresh run of the player on the stand-ins for each test (its own folders, a
 * new scene), the phone app's usual entry, and waiting in simulated time.
 */
using System;
using System.IO;
using Android;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class PlayerTest
{
    protected readonly Host host;

    protected PlayerTest()
    {
        VideoPlugin.MenuID = 0;
        VideoPlugin.NetworkType = 0;
        NativeInterface.Received.Clear();
        SensorPlugin.gx = SensorPlugin.gy = SensorPlugin.gz = 0;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        MovieJSON.MovieDownloading = DownloadStat.Ready;
        host = Host.StartAsync(Path.Combine(Path.GetTempPath(), "vrplayer-tests", Guid.NewGuid().ToString("N"))).GetAwaiter().GetResult();
        Engine.Step(1f);
    }

    /// <summary>The phone app enters VR with the menu chosen; calibration is skipped and the lock button looked at.</summary>
    protected void Unlock(int menu = 0)
    {
        VideoPlugin.MenuID = menu;
        Driver.Send("NativeVRIn", "user1;User;Y,KR,2,,");
        Engine.Step(0.5f);
        if (Driver.Find("PanelSensor").activeInHierarchy)
            Driver.Click("PanelSensor", "onSkipClick");
        Driver.Gaze("LockButton");
    }

    protected static bool Until(Func<bool> condition, float seconds = 15f) => Engine.StepUntil(condition, seconds);

    /// <summary>Waits until the download is done; it runs on a thread of its own, so real time passes with each frame.</summary>
    protected static bool Downloaded() => Until(() => { System.Threading.Thread.Sleep(5); return MovieJSON.MovieDownloading == DownloadStat.Done; });

    protected string Video(string name, int seconds = 20, string size = "320x180", string filter = null, string source = null) =>
        Host.MakeVideo(Path.Combine(host.VideoFolder, name), seconds, size, filter, source);

    protected static MovieListBox Box(int n) => Driver.Find("MovieListBox" + n).GetComponent<MovieListBox>();
    protected static string BoxName(int n) => Driver.Text("Name" + n);
    protected static MediaPlayerCtrl Player => Driver.Find("Control").GetComponent<MediaPlayerCtrl>();
    protected static string AlertText => Driver.Find("Alertbox").activeInHierarchy ? Driver.Text("Text_alert") : null;

    /// <summary>Waits until the list shows, and the phone's files, read twice on unlocking, are read.</summary>
    protected static void ListShown()
    {
        Assert.True(Until(() => BoxName(1).Length > 0));
        Engine.Step(0.1f);
        Assert.True(Until(() => !Engine.OutsideWorkPending));
    }

    /// <summary>Rests the gaze on a list box and then on its play button.</summary>
    protected static void PlayBox(int n)
    {
        Driver.Look("MovieListBox" + n);
        Driver.Gaze("Play" + n);
    }
}
