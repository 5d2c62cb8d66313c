/*
 * The settings page outside playback, calibration, the language texts, alerts, dialogs and toasts,
 * the small scene parts, the sensors, the iOS loaders and AsyncExecutor.
 */
using System.Collections;
using System.IO;
using System.Linq;
using Android;
using UnityEngine;
using Xunit;

public class PartsTests : PlayerTest
{
    [Fact]
    public void SettingsPageLogsOutInCalibratesTogglesDriftAndReadsTheEmail()
    {
        Unlock();
        // Calibration is stored as done beforehand, so the calibration toggle on the settings page
        // starts from that state.
        PlayerPrefs.SetInt("calibration", 1);
        Driver.Gaze("LanguageSetting");
        // The settings page replaces the phone and movie bundles and shows the user text ID given
        // at entry.
        Assert.True(Driver.Shown("LanguageBundle") && Driver.Shown("CalibrationSetButton"));
        Assert.False(Driver.Shown("PhoneBundle") || Driver.Shown("MovieBundle"));
        Assert.Equal("User", Driver.Text("TextID"));
        // While logged in, the log button logs out at once, setting UserID to 0 and sending
        // LOGOUT; pressed again it asks first, and DialogYes sends LOGIN after a short step.
        Driver.Gaze("LogButton");
        Assert.Equal(("0", "LOGOUT"), (DataBundle.UserID, NativeInterface.Received.Last()));
        Driver.Gaze("LogButton");
        Driver.Gaze("DialogYes");
        Engine.Step(0.3f);
        Assert.Equal("LOGIN", NativeInterface.Received.Last());

        Unlock();
        Driver.Gaze("LanguageSetting");
        // Any tab, here Downloaded, closes the settings page.
        Driver.Gaze("Downloaded");
        Assert.False(Driver.Shown("LanguageBundle"));
        Driver.Gaze("LanguageSetting");
        // With calibration stored as 1 the button turns drift correction off, shows the alert and
        // relabels itself ON.
        Driver.Gaze("CalibrationSetButton");
        Assert.Equal("흔들림 보정이 꺼졌습니다.", AlertText);
        Assert.Equal("ON", Driver.Text("TextSetCali"));
        // Recalibrating returns to the lock page with the background and the sensor panel, as at
        // start-up.
        Driver.Gaze("CalibrationButton");
        Driver.Gaze("DialogYes");
        Assert.True(Driver.Shown("LockPage") && Driver.Shown("BG"));
        Assert.True(Driver.Find("PanelSensor").activeInHierarchy);

        // QueryEmail replaces the text ID with the email address once it arrives.
        Driver.Send("LanguageBundle.QueryEmail");
        Assert.True(Until(() => Driver.Find("TextID").GetComponent<TextMesh>().text == "user1@example.com"));
    }

    [Fact]
    public void CalibrationSamplesThreeSteadySecondsAndThenHoldsTheView()
    {
        // Small steady readings come first; the panel's onClick then starts sampling.
        SensorPlugin.gx = 0.01f; SensorPlugin.gy = 0.02f; SensorPlugin.gz = 0.01f;
        Driver.Send("NativeVRIn", "user1;User;Y,KR,2,,gyro");
        Engine.Step(0.5f);
        Driver.Click("PanelSensor", "onClick");
        Engine.Step(2f);
        // Ten readings cycling 0, 0.5 and 1.0, 0.02 s apart, break the steadiness; after them 2.5
        // steady seconds do not yet save calibration, but 3.5 do.
        for (int i = 0; i < 10; i++)
        {
            SensorPlugin.gx = i % 3 * 0.5f;
            Engine.Step(0.02f);
        }
        SensorPlugin.gx = 0.5f;
        Engine.Step(2.5f);
        Assert.Equal(0, PlayerPrefs.GetInt("calibration", 0));
        Engine.Step(1f);
        Assert.Equal(1, PlayerPrefs.GetInt("calibration", 0));
        // The saved x range must contain the steady 0.5 reading, and calibration mode becomes 1.
        Assert.InRange(0.5f, PlayerPrefs.GetFloat("cal_minx", 9), PlayerPrefs.GetFloat("cal_maxx", -9));
        Assert.Equal(1, DataBundle.calibrationMode);

        // Once calibrated, a 30-degree head turn turns AllObject2 with it to within 0.1 degree.
        Driver.Find("Head").transform.rotation = Quaternion.Euler(0, 30, 0);
        Engine.Step(0.1f);
        Assert.InRange(Driver.Find("AllObject2").transform.eulerAngles.y, 29.9f, 30.1f);
    }

    [Fact]
    public void LanguageTextsComeFromTheKoreanResource()
    {
        // Index 55 maps to 설정, scene texts such as TextClose come from the same resource, and an
        // unknown index gives an empty string.
        Assert.Equal("설정", LanguageChange.instance.LookupByIndex("55"));
        Assert.Equal("닫기", Driver.Text("TextClose"));
        Assert.Equal("재생할 영상이 없습니다.", MovieJSON.nullVideoMessage);
        Assert.Equal(string.Empty, LanguageChange.instance.LookupByIndex("99999"));
    }

    [Fact]
    public void AlertConfirmRunsItsCallbackOnceDialogAnswersAndToastHides()
    {
        int confirmed = 0, yes = 0, no = 0;
        // The confirm callback runs once on OK and the alert clears; a later alert without a
        // callback must not run the earlier one again, so confirmed stays 1.
        VideoMediaPlayer.instance.SetAlertPopup(true, "확인", () => confirmed++);
        Driver.Gaze("AllObject/Alertbox/alert_ok/Text");
        Assert.Equal(1, confirmed);
        Assert.Null(AlertText);
        VideoMediaPlayer.instance.SetAlertPopup(true, "다시");
        Driver.Gaze("AllObject/Alertbox/alert_ok/Text");
        Assert.Equal(1, confirmed);

        // DialogNo runs only the no callback and hides the box.
        VideoMediaPlayer.instance.SetDialogBox(true, () => yes++, () => no++, "a", "b", "c");
        Driver.Gaze("DialogNo");
        Assert.Equal((0, 1), (yes, no));
        Assert.False(Driver.Find("DialogBox").activeInHierarchy);

        // The toast is still up after one second and gone after 2.2.
        VideoMediaPlayer.instance.SetAlertToast(true, "토스트");
        Engine.Step(1f);
        Assert.Equal("토스트", AlertText);
        Engine.Step(1.2f);
        Assert.Null(AlertText);
    }

    [Fact]
    public void SmallPartsClickLoadAndOrder()
    {
        var all = Driver.Find("AllObject").transform;
        // Looking at the lock outline and then away realigns AllObject, undoing the 25-degree turn
        // made in between.
        Driver.Look("LockOutline");
        all.rotation = Quaternion.Euler(0, 25, 0);
        Driver.Leave();
        Assert.InRange(all.eulerAngles.y, -0.01f, 0.01f);

        Unlock();
        var click = Driver.Find("soundclick").GetComponent<AudioSource>();
        int clicks = click.PlayCount;
        // Each of the five buttons plays the click sound exactly once.
        foreach (var button in new[] { "MovieKeepButton", "MovieLikeButton", "MoviePlayButton", "MovieDownButton", "DummyButton" })
            Driver.Gaze(button);
        Assert.Equal(clicks + 5, click.PlayCount);

        // LoadingShow fills the loading text, and LoadingHide deactivates the loading image
        // itself.
        Driver.Find("LoadingAim").SendMessage("LoadingShow");
        Assert.Equal("로딩 중...", Driver.Text("LoadingText"));
        Driver.Find("LoadingAim").SendMessage("LoadingHide");
        Assert.False(Driver.Find("LoadingImage").activeSelf);

        // NowBar draws at sorting order 3, and the logo keeps a fixed turn of about 16 to 17.5
        // degrees.
        Assert.Equal(3, Driver.Find("NowBar").GetComponent<SpriteRenderer>().sortingOrder);
        Assert.InRange(Driver.Find("Logo").transform.eulerAngles.y, 16f, 17.5f);

        // Hiding ScR0 sets its flag in isIMGDefault and showing it clears the flag again.
        Driver.Send("DefaultHideObject", "ScR0");
        Assert.True(DefaultControl.isIMGDefault[17]);
        Driver.Send("DefaultShowObject", "ScR0");
        Assert.False(DefaultControl.isIMGDefault[17]);

        // The outline trigger sends PlayerShow by SendMessage, and with nothing in the scene
        // receiving it Unity logs the no-receiver line.
        Engine.TriggerEnter(Driver.Find("PlayerOutLine"), Driver.Find("Point"));
        Assert.Contains(Engine.LogLines, l => l.StartsWith("SendMessage PlayerShow has no receiver"));
    }

    [Fact]
    public void SensorManagerPollsTheGyroscopeAndRelaysItsAnswer()
    {
        // The manager copies the plugin's x reading on the next frame; GetGyroscope answers
        // through GetGyroscopeSucceed with the three axes joined by commas, 0.25,0,0.
        SensorPlugin.gx = 0.25f;
        Engine.Step(0.1f);
        Assert.Equal(0.25f, SensorPluginManager.x);
        string answer = null;
        SensorPluginManager.Instance.GetGyroscopeSucceed += m => answer = m;
        SensorPluginManager.Instance.GetGyroscope();
        Engine.Step(0.1f);
        Assert.Equal("0.25,0,0", answer);
    }

    [Fact]
    public void IOSLoadersIndexTheFolderAndTheLevelsAndKnocksAnswer()
    {
        // Two clips of 2 and 3 seconds; the loader lists them by name without extension, with b's
        // time as 00:00:03 and its drm field 0.
        Host.MakeVideo(Path.Combine(host.IOSFolder, "a.mp4"), 2);
        Host.MakeVideo(Path.Combine(host.IOSFolder, "b.mov"), 3);
        var go = new GameObject("iOSVideoLoader");
        var loader = go.AddComponent<iOSVideoLoader>();
        bool done = false;
        loader.FinishToLoadVideoInfo += () => done = true;
        loader.LoadLocalVideos();
        Assert.True(Until(() => done));
        Assert.Equal(new[] { "a", "b" }, loader.info.Select(i => i.name));
        Assert.Equal(("00:00:03", "0"), (loader.info[1].time, loader.info[1].drm));
        // Loading a second time lists the same two files, without duplicates.
        done = false;
        loader.LoadLocalVideos();
        Assert.True(Until(() => done));
        Assert.Equal(new[] { "a", "b" }, loader.info.Select(i => i.name));

        var pager = new GameObject("pager").AddComponent<iOSLoader>();
        var names = new System.Collections.Generic.List<string>();
        pager.ReceiveItem += i => names.Add(i.name);
        bool finished = false;
        pager.Finish += () => finished = true;
        // A request with 1 and 5 yields only b, the second file, while numberOfVideos counts both;
        // a fresh loader asked from 0 counts the same two.
        pager.Request(EIOSLOADER.VIDEO, 1, 5);
        Assert.True(Until(() => finished));
        Assert.Equal(new[] { "b" }, names);
        Assert.Equal(2, pager.numberOfVideos);
        var pager2 = new GameObject("pager2").AddComponent<iOSLoader>();
        bool finished2 = false;
        pager2.Finish += () => finished2 = true;
        pager2.Request(EIOSLOADER.VIDEO, 0, 5);
        Assert.True(Until(() => finished2));
        Assert.Equal(2, pager2.numberOfVideos);

        // A new iOS_BrightCtl reads back, to three decimals, the brightness another instance set,
        // so the value is not held per instance.
        var bright = new iOS_BrightCtl();
        bright.ChangeBright(0.8f);
        Assert.Equal(0.8f, new iOS_BrightCtl().GetBright(), 3);

        var knock = new GameObject("iOS_KnockCtl").AddComponent<iOS_KnockCtl>();
        int knocks = 0;
        knock.GetKnockEvent += () => knocks++;
        // Detection is started before the device knock, and the event is raised within one step.
        iOS_KnockCtl.iOS_startDetectKnock();
        IOS.IOSDevice.Knock();
        Engine.Step(0.1f);
        Assert.Equal(1, knocks);
    }

    [Fact]
    public void ACoroutineWaitsForAsyncExecutorUntilTheActionIsDone()
    {
        var worker = new GameObject("worker").AddComponent<DummyButton>();
        bool after = false, work = false;
        IEnumerator Routine()
        {
            // The coroutine resumes only after the action has slept 200 ms and set work, so after
            // is still false right after StartCoroutine and turns true within the 5-second wait.
            yield return new AsyncExecutor(() => { System.Threading.Thread.Sleep(200); work = true; });
            after = work;
        }
        worker.StartCoroutine(Routine());
        Assert.False(after);
        Assert.True(Until(() => after, 5f));
    }
}
