/*
 * The rules the player rests on: entry data and user id forms, the lock button's LockType order, page
 * arithmetic, the gaze button's dwell and gates, the shake detector, the calibrated range, auto VR on
 * frames of known layouts, line breaking, screen scales, texture offsets, the bars' hit-to-value, and
 * the list's paging and error alerts.
 */
using System;
using System.IO;
using System.Linq;
using Android;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test runs on a fresh player from the PlayerTest constructor, with new host folders, reset
/// plugin statics and one simulated second. Statics set here, such as MenuID or sensor readings,
/// therefore last only within the test that sets them.
/// </summary>
public class RuleTests : PlayerTest
{
    [Fact]
    public void UserIdFormsAndTheMenuTheyAllow()
    {
        VideoPlugin.MenuID = 3;
        // The entry is comma separated, and its first field holds id, text id and menu flag split
        // by semicolons. With the flag N and the network reachable, the menu set on the plugin (3)
        // is kept.
        Driver.Send("NativeVRIn", "user1;Tester;N,KR,2,,");
        Assert.Equal(("user1", "Tester", false, 3), (DataBundle.UserID, DataBundle.UserTextId, DataBundle.UserMenuYN, DataBundle.MenuID));
        // A bare "0" in the user field sets UserID to "0" and drops MenuID to 0, despite the
        // plugin's 3.
        Driver.Send("NativeVRIn", "0,KR,2,,");
        Assert.Equal(("0", 0), (DataBundle.UserID, DataBundle.MenuID));
        // With no network, even the flag Y leaves MenuID at 0.
        Application.internetReachability = NetworkReachability.NotReachable;
        Driver.Send("NativeVRIn", "user1;Tester;Y,KR,2,,");
        Assert.Equal((true, 0), (DataBundle.UserMenuYN, DataBundle.MenuID));
        // NativeNone carries a language and a quality (3 here), and the user from the last
        // NativeVRIn stays.
        Driver.Send("NativeNone", "KR,3");
        Assert.Equal(("user1", 3), (DataBundle.UserID, DataBundle.VideoQuality));
    }

    [Fact]
    public void LockTypesAreMatchedInTheirOrder()
    {
        // Each round enters VR, skips calibration, and only then sets LockType before gazing the
        // lock button.
        void UnlockAs(string type)
        {
            Driver.Send("NativeVRIn", "user1;User;Y,KR,2,,");
            Engine.Step(0.5f);
            Driver.Click("PanelSensor", "onSkipClick");
            DataBundle.LockType = type;
            Driver.Gaze("LockButton");
        }
        // The test engine has no receiver for these native messages, so the "has no receiver" log
        // line is the proof that the matching message was sent.
        foreach (var (type, message) in new[] { ("Intent2dX", "PlayIntent2dVideo"), ("LocalVR", "PlayLocalVideo"), ("OnlineExit", "PlayOnlineVideoExit") })
        {
            UnlockAs(type);
            Assert.Contains(Engine.LogLines, l => l.StartsWith($"SendMessage {message} has no receiver"));
        }
        UnlockAs("Online");
        Assert.True(Until(() => Host.Server.Requests.Contains("/vrapp/unity/onevideo?vv_idx=2")));
        // A type that matches none of the listed ones leads to the main page with the online
        // bundle shown.
        UnlockAs("other");
        Assert.True(Driver.Shown("MainPage") && Driver.Shown("OnlineBundle"));
    }

    [Fact]
    public void PagesMoveByOneOrFiveAndStopAtTheEnds()
    {
        // Thirteen videos, v10 to v22, make three pages in the asserts below. Page 2 starts at v16
        // and page 3 at v22, which is six boxes to a page.
        for (int i = 10; i < 23; i++) Host.MakeVideo(Path.Combine(host.VideoFolder, $"v{i}.mp4"), 1, "64x36");
        Unlock();
        ListShown();
        Assert.Equal("1/13", Driver.Text("MovieBarText"));
        // right2 jumps ahead but stops at the last page, 3 of 3.
        Driver.Gaze("right2");
        Assert.Equal(("3/3", "v22"), (Driver.Text("MovieBarText"), BoxName(1)));
        // Further moves to the right at the last page leave it there.
        Driver.Gaze("right2");
        Driver.Gaze("right");
        Assert.Equal("3/3", Driver.Text("MovieBarText"));
        Driver.Gaze("left2");
        Assert.Equal(("1/13", "v10"), (Driver.Text("MovieBarText"), BoxName(1)));
        // left does nothing at the first page, so the following right lands on page 2.
        Driver.Gaze("left");
        Driver.Gaze("right");
        Assert.Equal(("2/3", "v16"), (Driver.Text("MovieBarText"), BoxName(1)));
    }

    [Fact]
    public void AGazeButtonFiresAfterItsDwellUnlessGatedOrDisabled()
    {
        var go = new GameObject("Probe");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider>();
        var button = go.AddComponent<EyeButton>();
        // -1 means not fired, and the delegate receives the button's index, 7.
        int fired = -1;
        button.index = 7;
        button.SetDelegate(i => fired = i);
        // Half a second of gaze is too short to fire, while 0.7 seconds fires.
        Driver.Gaze("Probe", 0.5f);
        Assert.Equal(-1, fired);
        Driver.Gaze("Probe", 0.7f);
        Assert.Equal(7, fired);
        fired = -1;
        // A gate that returns false blocks firing. After the gate is cleared, enable set to false
        // blocks it as well, so fired stays -1 across both gazes.
        button.SetTriggerEnable(() => false);
        Driver.Gaze("Probe");
        button.SetTriggerEnable(null);
        button.enable = false;
        Driver.Gaze("Probe");
        Assert.Equal(-1, fired);
    }

    [Fact]
    public void OnlyAFastBackAndForthShakeAligns()
    {
        Unlock();
        var loading = Driver.Find("LoadingCountImage");
        // A slow steady change on y (0.6 per 20 ms step) and a weak x alternation of 0.4 do not
        // show the loading count.
        for (int i = 0; i < 12; i++) { SensorPlugin.gy = i * 0.6f; Engine.Step(0.02f); }
        for (int i = 0; i < 30; i++) { SensorPlugin.gx = i % 2 * 0.4f; Engine.Step(0.02f); }
        Assert.False(loading.activeSelf);
        // Six ±1 swings on x within 0.12 s (6 × 0.02) show the loading count.
        for (int i = 0; i < 6; i++) { SensorPlugin.gx = i % 2 == 0 ? 1f : -1f; Engine.Step(0.02f); }
        Assert.True(loading.activeSelf);
    }

    [Fact]
    public void TheViewIsHeldOnlyWhileReadingsStayInTheCalibratedRange()
    {
        // Each axis gets the range -0.2 to 0.2, and the scene is rebuilt so that the saved prefs
        // are read when it starts.
        foreach (var axis in new[] { "x", "y", "z" })
        {
            PlayerPrefs.SetFloat("cal_min" + axis, -0.2f);
            PlayerPrefs.SetFloat("cal_max" + axis, 0.2f);
        }
        PlayerPrefs.SetInt("calibration", 1);
        PlayerPrefs.Save();
        Scene.Build();
        Engine.Step(1f);
        var head = Driver.Find("Head").transform;
        var view = Driver.Find("AllObject2").transform;
        // With gx at 0.5 and the head turned to 20 degrees, the view's yaw is expected to stay at
        // 0.
        SensorPlugin.gx = 0.5f;
        Engine.Step(0.1f);
        head.rotation = Quaternion.Euler(0, 20, 0);
        Engine.Step(0.1f);
        Assert.InRange(view.eulerAngles.y, -0.01f, 0.01f);
        // With gx at 0.25 and the head moved on to 50, the expected yaw is 30, the difference
        // between the two head angles.
        SensorPlugin.gx = 0.25f;
        Engine.Step(0.1f);
        head.rotation = Quaternion.Euler(0, 50, 0);
        Engine.Step(0.1f);
        Assert.InRange(view.eulerAngles.y, 29.9f, 30.1f);
    }

    /// <summary>
    /// ffmpeg's geq takes luma, Cb and Cr in that order, so this gives random brightness with fixed
    /// colour planes, and no two regions of a frame match.
    /// </summary>
    const string Noise = "nullsrc=size=320x176:rate=1,geq=random(1)*255:128:128";
    /// <summary>Blocks of red and green noise, 5 pixels wide, over blue sky and dark ground.</summary>
    const string Blocks = "nullsrc=size=34x176:rate=1,format=rgb24,geq=r='random(1)*255':g='random(2)*255':b='if(lt(Y,88),255,0)',scale=170x176:flags=neighbor";

    /// <summary>
    /// Stacking the noise on itself gives identical top and bottom halves, which are expected to
    /// read as DU with the Half mesh. Plain noise has no matching halves and is expected to stay
    /// Normal on Plane.
    /// </summary>
    [Theory]
    [InlineData(Noise, "split[a][b];[a][b]vstack", "DU", "Half")]
    [InlineData(Noise, null, "Normal", "Plane")]
    // side by side, the right view 4 pixels over from the left: the views agree on about a quarter of the frame
    [InlineData(Blocks, "split[a][b];[a]crop=160:176:0:0[l];[b]crop=160:176:4:0[r];[l][r]hstack", "LR", "Half")]
    public void AutoVRTellsTheLayoutFromTheFrame(string source, string filter, string output, string mesh)
    {
        Video("frame.mp4", 20, filter: filter, source: source);
        Unlock();
        ListShown();
        PlayBox(1);
        Assert.True(Until(() => Player.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING && !VideoMediaPlayer.isunLoading));
        // The output is set to LR first, and auto mode must then reach the expected layout from
        // the frame.
        Driver.Send("SetOutput", "LR");
        Driver.Look("TopRight");
        Driver.Gaze("AutoMode");
        Assert.True(Until(() => OutputControl.nowState == output));
        Assert.Equal(mesh, DataBundle.VideoMesh);
    }

    [Fact]
    public void LinesBreakByWidthWideCharactersCountingTwice()
    {
        // Latin letters count one each, so 10 letters at 4 per line over 2 lines give "abcd",
        // "efgh" and the ellipsis. Hangul counts two each, so four fit as two per line and nothing
        // is cut.
        Assert.Equal("abcd\nefgh...", LanguageChange.LineBreakingByCount("abcdefghij", 4, 2, "..."));
        Assert.Equal("가나\n다라", LanguageChange.LineBreakingByCount("가나다라", 4, 2, "..."));
        // LineBreaking splits at spaces. "aa bb" is five wide and fits, so "cc" moves to the next
        // line.
        Assert.Equal("aa bb\ncc", LanguageChange.LineBreaking("aa bb cc", 5));
    }

    [Fact]
    public void ScreensTakeTheAspectTheZoomAndTheVideosOwnSize()
    {
        Video("wide.mp4", 20, "320x160");
        Unlock();
        ListShown();
        PlayBox(1);
        Assert.True(Until(() => Player.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING && !VideoMediaPlayer.isunLoading));
        var plane = Driver.Find("VideoPlaneL").transform;
        Driver.Look("TopRight");
        Driver.Gaze("TopSetting");
        Driver.Gaze("SettingScreen");
        // ScreenRate0 gives 14 by 10.5, a 4:3 shape.
        Driver.Gaze("ScreenRate0");
        Assert.Equal(new Vector3(14f, 10.5f, 1f), plane.localScale);
        Driver.Look("ScaleBar");
        Driver.Also("ScaleTarget");
        Engine.Step(0.8f);
        // Looking 3.9 units to the right of the bar's centre sets the zoom to 1.9, which
        // multiplies both sides of the plane.
        Driver.Find("Head").transform.LookAt(Driver.Find("ScaleBar").transform.position + new Vector3(3.9f, 0, 0));
        Engine.Step(0.2f);
        Assert.Equal(1.9f, ScreenControl.NowXYScale, 3);
        Assert.Equal(new Vector3(14f * 1.9f, 10.5f * 1.9f, 1f), plane.localScale);
        // ScreenRate3 keeps the zoom and width but sets the height to 7, which is 2:1 like the
        // 320x160 video.
        Driver.Gaze("ScreenRate3");
        Assert.Equal(new Vector3(14f * 1.9f, 7f * 1.9f, 1f), plane.localScale);
    }

    [Fact]
    public void UpDownOutputGivesEachEyeItsHalf()
    {
        Video("walk.mp4");
        Unlock();
        ListShown();
        PlayBox(1);
        Assert.True(Until(() => !VideoMediaPlayer.isunLoading && DataBundle.isVideoPlay));
        Driver.Send("SetOutput", "UD");
        Material Eye(string name) => Driver.Find(name).GetComponent<Renderer>().material;
        // In UD output each eye plane takes half the height, the left from offset 0 and the right
        // from offset 0.5. VideoHalfL is expected at scale 2 and offset -1 on x.
        Assert.Equal(new[] { (new Vector2(1, 0.5f), new Vector2(0, 0)), (new Vector2(1, 0.5f), new Vector2(0, 0.5f)), (new Vector2(2, 0.5f), new Vector2(-1, 0)) },
            new[] { "VideoPlaneL", "VideoPlaneR", "VideoHalfL" }.Select(n => (Eye(n).GetTextureScale("_MainTex"), Eye(n).GetTextureOffset("_MainTex"))));
    }

    [Fact]
    public void TheSeekBarMapsItsEndsToTheStartAndTheEnd()
    {
        Video("walk.mp4");
        Unlock();
        ListShown();
        PlayBox(1);
        Assert.True(Until(() => !VideoMediaPlayer.isunLoading && DataBundle.isVideoPlay));
        Driver.Look("TopRight");
        Driver.Gaze("TopSetting");
        Driver.Look("Bar");
        var head = Driver.Find("Head").transform;
        var bar = Driver.Find("Bar").transform.position;
        // Looking 4.9 units to the left of the bar's centre should give a seek point near 0, and
        // 4.9 units to the right a seek point near 1.
        head.LookAt(bar - new Vector3(4.9f, 0, 0));
        Engine.Step(0.1f);
        Assert.InRange(VBar.iSeekpoint, 0f, 0.02f);
        head.LookAt(bar + new Vector3(4.9f, 0, 0));
        Engine.Step(0.1f);
        Assert.InRange(VBar.iSeekpoint, 0.98f, 1f);
    }

    [Fact]
    public void TheListPagesThroughTheServerAndAlertsOnErrors()
    {
        // Menu 3 lists from the server. Moving right requests offset 6 with limit 6, so the second
        // page starts at the seventh item.
        Unlock(3);
        Assert.True(Until(() => BoxName(1).Length > 0));
        Driver.Gaze("right");
        Assert.True(Until(() => BoxName(1) == "롤러코스터 180"));
        Assert.Contains(Host.Server.Requests, r => r.Contains("buy_list.php") && r.Contains("cate=0000&limit=6&offset=6"));
        Assert.Equal(new[] { "롤러코스터 180", "공연 실황", "드라마 시리즈" }, new[] { 1, 2, 3 }.Select(BoxName));

        // A request for vv_idx 999 is expected to bring the network alert text, and a missing path
        // brings an alert as well.
        DataBundle.NowJSONURL = DataBundle.JvrUrl + "/buy_filelist.php?vm_idx=user1&vv_idx=999";
        Driver.Send("CallMovies");
        Assert.True(Until(() => AlertText != null));
        Assert.Equal("네트워크 연결상태를\n확인해주세요", AlertText);
        // Gazing OK closes the alert, and AlertText reads null while the box is hidden, so the
        // next wait can only pass on a new alert.
        Driver.Gaze("AllObject/Alertbox/alert_ok/Text");
        DataBundle.NowJSONURL = DataBundle.JvrUrl + "/missing";
        Driver.Send("CallMovies");
        Assert.True(Until(() => AlertText != null));
    }
}
