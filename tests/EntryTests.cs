/*
 * Start-up, the phone app's entries, unlocking, intent and big entries, and the exits to the phone
 * app.
 */
using System.IO;
using Android;
using UnityEngine;
using Xunit;

public class EntryTests : PlayerTest
{
    [Fact]
    public void StartUpEntersWithTheLockScreenInKorean()
    {
        Assert.True(Driver.Shown("LockPage"));
        Assert.Equal("NONE", DataBundle.LockType);
        Assert.Equal("화면을 응시하면", Driver.Text("TextLock1"));
        Assert.Equal(2, DataBundle.VideoQuality);
        Assert.True(SensorPluginManager.enable);
    }

    [Fact]
    public void EntriesSetTheLockTypeUserAndLanguage()
    {
        // The asserts below read from this string user ID user1, text ID Tester, UserMenuYN false
        // for the N field and video quality 3, and the lock type becomes VR.
        Driver.Send("NativeVRIn", "user1;Tester;N,KR,3,,gyro");
        Assert.Equal("VR", DataBundle.LockType);
        Assert.Equal(("user1", "Tester", false, 3), (DataBundle.UserID, DataBundle.UserTextId, DataBundle.UserMenuYN, DataBundle.VideoQuality));
        // Half a second after the entry the sensor panel is active; the unlock test below has to
        // dismiss this panel before the lock button works.
        Engine.Step(0.5f);
        Assert.True(Driver.Find("PanelSensor").activeInHierarchy);

        // A big entry switches the lock type to BIG; InitNative then clears bAlive and shows the
        // background, and NativeResume puts the screen back in landscape-left.
        Driver.Send("NativeVRBig", "vr,user1,KR,201,0,0");
        Assert.Equal("BIG", DataBundle.LockType);
        Driver.Send("InitNative");
        Assert.False(DataBundle.bAlive);
        Assert.True(Driver.Shown("BG"));
        Driver.Send("NativeResume");
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
    }

    [Fact]
    public void UnlockIsRefusedWhileCalibrationIsPendingThenOpensTheChosenMenu()
    {
        // MenuID picks the menu that opens after unlocking; with 2 the asserts below find the
        // download list, EDataType.DOWN shown in MovieBundle.
        VideoPlugin.MenuID = 2;
        Driver.Send("NativeVRIn", "user1;User;Y,KR,2,,gyro");
        // While the sensor panel is still open this gaze is ignored and the lock page stays.
        Driver.Gaze("LockButton");
        Assert.True(Driver.Shown("LockPage"));
        // Skipping calibration closes the panel, after which the same gaze unlocks.
        Driver.Click("PanelSensor", "onSkipClick");
        Driver.Gaze("LockButton");
        Assert.False(Driver.Shown("LockPage"));
        Assert.Equal(EDataType.DOWN, DataBundle.DataType);
        Assert.True(Driver.Shown("MovieBundle"));
    }

    [Fact]
    public void IntentPlaysItsURLNamedAndShapedFromTheFileName()
    {
        // The file name carries the shape: the name without its extension becomes NowVideoName,
        // 360 gives the Sphere mesh and LR the left-right output.
        string file = Video("trip_360_LR.mp4");
        Driver.Send("NativeIntent", "vr,user1,KR," + file);
        Driver.Click("PanelSensor", "onSkipClick");
        Driver.Gaze("LockButton");
        Assert.True(Until(() => Player.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING));
        Assert.Equal("trip_360_LR", DataBundle.NowVideoName);
        Assert.Equal(("Sphere", "LR"), (DataBundle.VideoMesh, OutputControl.nowState));
    }

    [Fact]
    public void BigEntryPlaysOnlineContentAtOnceIn2D()
    {
        // The first field 2d puts the player in TWOD mode, and the content plays at once without
        // any unlock, from the server's /media path.
        Driver.Send("NativeVRBig", "2d,user1,KR,0,101,1011");
        Assert.True(Until(() => Player.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING));
        Assert.Equal("바다 여행 360", DataBundle.NowVideoName);
        Assert.Contains("/media/sea.mp4", Player.m_strFileName);
        Assert.Equal(EPLAYERMODE.TWOD, DataBundle.m_ePlayerMode);
    }

    [Fact]
    public void PlayOnlineVideoPlaysOneVideoByIndexWithItsScreenOptions()
    {
        // Index 102 alone plays the LR concert on the Plane mesh with LR output.
        DataBundle.NativeData = "vr,user1,102";
        Driver.Send("PlayOnlineVideo");
        Assert.True(Until(() => DataBundle.isVideoPlay && Player.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING));
        Assert.Equal(("콘서트 LR", "Plane", "LR"), (DataBundle.NowVideoName, DataBundle.VideoMesh, OutputControl.nowState));

        // a build whose version is not in the hundreds starts on the online list, at the category given;
        // the sixth category is the second of page two
        Unlock(3);
        ListShown();
        DataBundle.NativeData = "vr,user1,102,0,0005";
        // DataBundle is static and shared by every test, so Version here and JvrUrl below are
        // restored in finally even when the send throws.
        DataBundle.Version = 200;
        try { Driver.Send("PlayOnlineVideo"); }
        finally { DataBundle.Version = 100; }
        Assert.True(Until(() => DataBundle.isVideoPlay));
        Assert.Equal((5, "게임"), (DataBundle.NowOnlieNum, Driver.Text("Catagory2")));

        // the server cannot be reached: the proxy refuses to open a secure connection
        string server = DataBundle.JvrUrl;
        DataBundle.JvrUrl = "https://m.vrportal.example/vrapp/unity";
        try
        {
            Driver.Send("PlayOnlineVideo");
            Assert.True(Until(() => AlertText == "Error!\nPlease Retry!"));
        }
        finally { DataBundle.JvrUrl = server; }
    }

    [Fact]
    public void ExitsTellThePhoneApp()
    {
        Unlock();
        // PressGUI reports the back press as handled, and the phone app receives the language code
        // KR.
        Assert.True(Driver.PressGUI());
        Assert.Contains("KR", NativeInterface.Received);
        // The mismatch notice reaches the phone app only after a short step, so the assert waits
        // 0.2 s.
        Driver.Send("NativeMismatchResolution");
        Engine.Step(0.2f);
        Assert.Contains("REACTIVE_MISMATCHRESOLUTION", NativeInterface.Received);
    }
}
