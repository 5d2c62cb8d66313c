/*
 * The player's controls, the settings panel, screen shape and stereo output,
 * brightness and volume, screen lock, subtitles, 2D mode, auto VR, reset and align, back to the list.
 */
using System.IO;
using System.Linq;
using System.Text;
using Android;
using UnityEngine;
using Xunit;

public class PlayerTests : PlayerTest
{
    /// <summary>Plays the phone's video of that name, the only one in the folder, and waits until it plays.</summary>
    void PlayPhoneVideo(string name, int seconds = 20, string size = "320x180")
    {
        Video(name, seconds, size);
        Unlock();
        ListShown();
        PlayBox(1);
        // Reaching PLAYING is not enough here; the helper also waits for isunLoading to clear
        // before the test goes on.
        Assert.True(Until(() => Player.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING && !VideoMediaPlayer.isunLoading));
    }

    /// <summary>
    /// Reads the player's state fresh on each access.
    /// </summary>
    static MediaPlayerCtrl.MEDIAPLAYER_STATE State => Player.GetCurrentState();

    [Fact]
    public void ControlsPauseSeekAndPlayAndShowTimes()
    {
        PlayPhoneVideo("walk.mp4");
        Driver.Look("TopRight");
        // Opening settings from TopSetting pauses playback, and after half a second the total time
        // reads 00:00:20 for the 20-second clip.
        Driver.Gaze("TopSetting");
        Assert.True(Driver.Shown("PlayerBundle"));
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, State);
        Engine.Step(0.5f);
        Assert.Equal("00:00:20", Driver.Text("TotalTime"));

        // Looking at the bar and the target button, then holding the head 2.5 units right of the
        // bar's centre for three seconds, seeks to about 15 of the 20 seconds, 14000 to 16000 ms.
        Driver.Look("Bar");
        Driver.Also("TargetButton");
        Engine.Step(0.5f);
        Driver.Find("Head").transform.LookAt(Driver.Find("Bar").transform.position + new Vector3(2.5f, 0, 0));
        Engine.Step(3f);
        Assert.InRange(Player.GetSeekPosition(), 14000, 16000);
        // a glance at the middle and back to the same point: the seek lands where the video is
        Driver.Find("Head").transform.LookAt(Driver.Find("Bar").transform.position);
        Engine.Step(0.6f);
        Driver.Find("Head").transform.LookAt(Driver.Find("Bar").transform.position + new Vector3(2.5f, 0, 0));
        Engine.Step(4f);
        // Four seconds after the second seek the seek-loading flag is clear again.
        Assert.False(Driver.Find("TargetButton").GetComponent<VTargetButton>().IS_LOADING_FOR_SEEKTO);
        Driver.Leave();
        // Play resumes after the seeks, with the buffer bar scaled past 9 on x.
        Driver.Gaze("Play");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, State);
        Assert.True(Driver.Find("BufferBar").transform.localScale.x > 9f);
        // The menu button opens the panel again, where Pause stops playback.
        Driver.Gaze("VMenuButton");
        Driver.Gaze("Pause");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, State);
    }

    [Fact]
    public void EndPopupGoesBackToTheListOrReplays()
    {
        PlayPhoneVideo("short.mp4", 2);
        // The 2-second clip ends on its own and shows the end box; replay plays it to the end
        // again, and toList returns to the main page with no video playing.
        Assert.True(Until(() => Driver.Find("MovieEndBox").activeInHierarchy));
        Driver.Gaze("toReplay");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, State);
        Assert.True(Until(() => Driver.Find("MovieEndBox").activeInHierarchy));
        Driver.Gaze("toList");
        Assert.True(Driver.Shown("MainPage"));
        Assert.False(DataBundle.isVideoPlay);
    }

    [Fact]
    public void AVideoThatCannotOpenShowsTheErrorAndTheMenu()
    {
        // A text file with a video extension cannot open: the alert starts with the cannot-play
        // message and the main page returns.
        File.WriteAllText(Path.Combine(host.VideoFolder, "broken.mp4"), "not a video");
        Unlock();
        ListShown();
        PlayBox(1);
        Assert.True(Until(() => AlertText != null));
        Assert.StartsWith("영상을 재생할 수 없습니다.", AlertText);
        Assert.True(Driver.Shown("MainPage"));
    }

    [Fact]
    public void SettingsPanelOpensSwitchesTabsAndClosesResumingAnAutoPause()
    {
        PlayPhoneVideo("walk.mp4");
        Driver.Look("TopRight");
        Driver.Gaze("TopSetting");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, State);
        // The screen and player tabs show one bundle at a time.
        Driver.Gaze("SettingScreen");
        Assert.True(Driver.Shown("ScreenBundle"));
        Assert.False(Driver.Shown("PlayerBundle"));
        Driver.Gaze("SettingPlayer");
        Assert.True(Driver.Shown("PlayerBundle"));
        // Looking at the panel and then away closes it after 0.2 s and resumes the playback that
        // opening it had paused.
        Driver.Look("SettingPage");
        Driver.Leave();
        Engine.Step(0.2f);
        Assert.False(Driver.Shown("SettingPage"));
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, State);

        // VMenuButton opens the panel as well, and CloseX closes it.
        Driver.Gaze("VMenuButton");
        Assert.True(Driver.Shown("SettingPage"));
        Driver.Gaze("CloseX");
        Assert.False(Driver.Shown("SettingPage"));
    }

    [Fact]
    public void ScreenShapeAspectAndZoomResizeTheScreens()
    {
        PlayPhoneVideo("walk.mp4");
        Driver.Gaze("VMenuButton");
        Driver.Gaze("SettingScreen");
        // Each shape button sets VideoMesh: Cinema, then Sphere for 360 and Half for 180 below.
        Driver.Gaze("ScreenCinema");
        Assert.Equal(("Cinema", EScreen.CINEMA), (DataBundle.VideoMesh, DataBundle.m_eScreenMode));
        Driver.Gaze("ScreenPlane");
        // Ratio 1 gives a plane 14 wide and 7.875 high, since 14 × 9 / 16 = 7.875, the 16:9 shape
        // of the 320x180 clip.
        Driver.Gaze("ScreenRate1");
        Assert.Equal(new Vector3(14f, 7.875f, 1f), Driver.Find("VideoPlaneL").transform.localScale);
        Driver.Gaze("Screen360");
        Assert.Equal("Sphere", DataBundle.VideoMesh);
        Driver.Gaze("Screen180");
        Assert.Equal("Half", DataBundle.VideoMesh);
    }

    [Fact]
    public void StereoButtonsSetTheEyesTextureHalves()
    {
        PlayPhoneVideo("walk.mp4");
        Driver.Look("TopRight");
        Driver.Gaze("TopSetting");
        Driver.Gaze("SettingScreen");
        // Reversed stereo sets RL; with the panel open the right plane samples half the texture
        // width from offset 0, and after CloseX from offset 0.5.
        Driver.Gaze("ScreenReverseLR");
        var right = Driver.Find("VideoPlaneR").GetComponent<Renderer>().material;
        Assert.Equal("RL", OutputControl.nowState);
        Assert.Equal((new Vector2(0.5f, 1), new Vector2(0, 0)), (right.GetTextureScale("_MainTex"), right.GetTextureOffset("_MainTex")));
        Driver.Gaze("CloseX");
        Assert.Equal((new Vector2(0.5f, 1), new Vector2(0.5f, 0)), (right.GetTextureScale("_MainTex"), right.GetTextureOffset("_MainTex")));
        // VideoHalfL sits on layer 8 and VideoHalfR on layer 9.
        Assert.Equal((8, 9), (Driver.Find("VideoHalfL").layer, Driver.Find("VideoHalfR").layer));
    }

    [Fact]
    public void VolumeAndBrightnessButtonsChangeThePhoneAndTheIcons()
    {
        PlayPhoneVideo("walk.mp4");
        Driver.Gaze("VMenuButton");
        Engine.Step(0.2f);
        int volume = DataBundle.VolumeNUM, bright = DataBundle.BrightNUM;
        // Holding each button 0.4 s moves it one step; the plugin gets volume × 3 and brightness ×
        // 25 + 5, so volume 2 to 3 sends 9, brightness 3 to 2 sends 55, and the volume icon's name
        // ends in the new step.
        Driver.Gaze("VolumeUp", 0.4f);
        Driver.Gaze("BrightDown", 0.4f);
        Engine.Step(0.2f);
        Assert.Equal((volume + 1, (volume + 1) * 3), (DataBundle.VolumeNUM, VideoPlugin.Volume));
        Assert.Equal((bright - 1, (bright - 1) * 25 + 5), (DataBundle.BrightNUM, VideoPlugin.Bright));
        Assert.Equal("icon_vol_on_0" + (volume + 1), Driver.Find("Volume").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void ScreenLockHoldsTheScreensAndReleasesThem()
    {
        PlayPhoneVideo("walk.mp4");
        Driver.Gaze("VMenuButton");
        // Locking swaps the icon and moves the video plane under Stick's parent; unlocking puts it
        // back under AllObject.
        Driver.Gaze("LockScreen");
        Assert.Equal("icon_lock_yes", Driver.Find("LockScreen").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(Driver.Find("Stick").transform.parent, VideoMediaPlayer.instance.VideoPlane.transform.parent);
        Driver.Gaze("LockScreen");
        Assert.Equal(Driver.Find("AllObject").transform, VideoMediaPlayer.instance.VideoPlane.transform.parent);
    }

    [Fact]
    public void SubtitlesShowTheLineForThePositionInTheChosenEncoding()
    {
        // walk.srt pairs with walk.mp4 by name, while zoo.mp4 has no subtitle file.
        File.WriteAllText(Path.Combine(host.VideoFolder, "walk.srt"), "1\n00:00:00,000 --> 00:00:30,000\n산책 자막\n");
        Video("zoo.mp4");
        PlayPhoneVideo("walk.mp4");
        Assert.True(Until(() => Driver.Text("SubtitleText") == "산책 자막"));
        Assert.True(DialogueManager.isSubtitleExist);

        // On .NET Core code page 949 is only available once the code-pages provider is registered.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        File.WriteAllBytes(Path.Combine(host.VideoFolder, "walk.srt"), Encoding.GetEncoding(949).GetBytes("1\n00:00:00,000 --> 00:00:30,000\n다른 자막\n"));
        Driver.Gaze("VMenuButton");
        Driver.Gaze("SettingSubtitle");
        // Encode1 rereads the rewritten file in that encoding, so the new line appears.
        Driver.Gaze("Encode1");
        Assert.True(Until(() => Driver.Text("SubtitleText") == "다른 자막"));
        Driver.Gaze("SubtitleOnOff");
        Driver.Gaze("CloseX");
        Assert.True(Driver.Shown("SubtitleText") && !Driver.Shown("SubtitleBundle"));
        Assert.Equal("다른 자막", Driver.Text("SubtitleText"));

        // Going back to the list clears the line and the caption; zoo then has no subtitles, so
        // the subtitle tab shows no bundle and an empty line.
        Driver.Gaze("LookList");
        Assert.Equal((string.Empty, string.Empty), (Driver.Text("SubtitleText"), DataBundle.m_captionString));
        PlayBox(2);
        Assert.True(Until(() => Player.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING && !VideoMediaPlayer.isunLoading));
        Assert.Equal("zoo", DataBundle.NowVideoName);
        Driver.Gaze("VMenuButton");
        Driver.Gaze("SettingSubtitle");
        Assert.False(Driver.Shown("SubtitleBundle"));
        Assert.Equal(string.Empty, Driver.Text("SubtitleText"));
    }

    [Fact]
    public void TwoDModePlaysInThePanelAndExitsToThePhoneApp()
    {
        PlayPhoneVideo("walk.mp4");
        Driver.Gaze("VMenuButton");
        // 2D mode needs a confirm; then the main panel plays, stop pauses, and a seek to 0.5 of
        // the scrollbar lands near 10 of the 20 seconds.
        Driver.Gaze("Setting2d");
        Driver.Gaze("DialogYes");
        Engine.Step(0.5f);
        Assert.True(Driver.Find("PanelPlayerMain").activeInHierarchy);
        Assert.Equal(EPLAYERMODE.TWOD, DataBundle.m_ePlayerMode);
        Driver.Click("PanelPlayerMain", "OnClickButtonStop");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, State);
        Driver.Find("ScrollbarSeek").GetComponent<UnityEngine.UI.Scrollbar>().value = 0.5f;
        Driver.Click("PanelPlayerMain", "OnScrollSeekBegin");
        Driver.Click("PanelPlayerMain", "OnScrollSeekEnd");
        Assert.InRange(Player.GetSeekPosition(), 9000, 11000);
        // The X button leaves 2D mode for the phone app, which receives KR.
        Driver.Click("PanelPlayerMain", "OnClickButtonX");
        Engine.Step(0.5f);
        Assert.Contains("KR", NativeInterface.Received);
    }

    [Fact]
    public void TwoDModeDragsTurnTheViewOnFromWhereTheLastTurnLeftIt()
    {
        PlayPhoneVideo("walk.mp4");
        Driver.Gaze("VMenuButton");
        Driver.Gaze("SettingScreen");
        Driver.Gaze("Screen360");
        Driver.Gaze("Setting2d");
        Driver.Gaze("DialogYes");
        Engine.Step(0.5f);
        // Presses at x 500, moves by dx, waits the given time, then drags and ends, so both
        // distance and duration reach the panel.
        void Drag(float dx, float seconds)
        {
            Input.mousePosition = new Vector3(500, 500, 0);
            Driver.Click("PanelPlayerMain", "OnDragBegin");
            Input.mousePosition = new Vector3(500 + dx, 500, 0);
            Engine.Step(seconds);
            Driver.Click("PanelPlayerMain", "OnDraging");
            Driver.Click("PanelPlayerMain", "OnDragEnd");
        }
        Drag(192, 0.4f); // a tenth of the screen's width turns the view by 36 degrees
        Drag(0, 0f);     // a tap, too short to turn it
        Drag(96, 0.4f);
        // 192 px is a tenth of a 1920-wide screen, 36 degrees, and 96 px adds 18, 54 in all;
        // dragging right lowers the yaw, so it reads 360 − 54 = 306.
        Assert.Equal(360f - 54f, Camera.main.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void AutoVRReadsTheFrameAndPicksTheLayout()
    {
        // The filter puts the same picture twice side by side, which auto mode must read as LR.
        Video("sbs.mp4", 20, "320x360", "split[a][b];[a][b]hstack");
        Unlock();
        ListShown();
        PlayBox(1);
        Assert.True(Until(() => State == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING && !VideoMediaPlayer.isunLoading));
        Driver.Look("TopRight");
        Driver.Gaze("AutoMode");
        Assert.True(Until(() => OutputControl.nowState == "LR"));
    }

    [Fact]
    public void ResetCountsDownThenRealignsAndAShakeOpensTheSettings()
    {
        PlayPhoneVideo("walk.mp4");
        var all = Driver.Find("AllObject").transform;
        // Reset counts down before it realigns; four seconds later AllObject's 40-degree turn is
        // gone.
        all.rotation = Quaternion.Euler(0, 40, 0);
        Driver.Look("TopRight");
        Driver.Gaze("ResetButton");
        Engine.Step(4f);
        Assert.InRange(all.eulerAngles.y, -0.01f, 0.01f);

        // Ten swings of the y rate between +1 and -1, 0.02 s apart, count as a shake, and a second
        // later the settings page is open.
        for (int i = 0; i < 10; i++)
        {
            SensorPlugin.gy = i % 2 == 0 ? 1f : -1f;
            Engine.Step(0.02f);
        }
        Engine.Step(1f);
        Assert.True(Driver.Shown("SettingPage"));
    }

    [Fact]
    public void BackToTheListStopsTheVideoAndRunsAfterPlayMovieOnce()
    {
        PlayPhoneVideo("walk.mp4");
        int runs = 0;
        // The first LookList stops the video and runs afterPlayMovie; the second press does not
        // run it again.
        MovieJSON.afterPlayMovie = () => runs++;
        Driver.Gaze("LookList");
        Driver.Gaze("LookList");
        Assert.Equal(1, runs);
        Assert.True(Driver.Shown("MainPage"));
        Assert.NotEqual(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, State);
    }
}
