/*
 * The phone's videos, the online categories and purchases, series, downloads, and
 * playing a list item from each source, with the DRM licence, the purchase and the network checks.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ListTests : PlayerTest
{
    /// <summary>
    /// Joins the labels of the active category buttons only, so a page with fewer buttons yields
    /// fewer names, such as the single 키즈 on the last page.
    /// </summary>
    static string Categories => string.Join("|", Driver.Find("OnlineBundle").GetComponent<OnlineBundle>().CatGoList
        .Where(c => c.activeInHierarchy).Select(c => c.GetComponent<TextMesh>().text));

    /// <summary>
    /// Unlocks with 3 and waits until the first list box has a name; with a category given it also
    /// gazes at it and waits until the online images stop loading, so callers can read the boxes at
    /// once.
    /// </summary>
    void OpenPurchases(string category = null)
    {
        Unlock(3);
        Assert.True(Until(() => BoxName(1).Length > 0));
        if (category != null)
        {
            Driver.Gaze(category);
            Assert.True(Until(() => !MovieJSON.isOnlineIMGLoading));
        }
    }

    [Fact]
    public void PhoneVideosArePagedSlidAndReopenedFromTheTab()
    {
        // Seven one-second clips are enough to need a second page.
        for (int i = 1; i <= 7; i++) Video($"clip{i}.mp4", 1);
        Unlock();
        ListShown();
        // The bar shows position over count while sliding, 1/7 and then 4/7 after MovieRight, but
        // page over pages after a page turn: clip7 stands alone on 2/2 and box 2 is hidden.
        Assert.Equal(("clip1", "1/7"), (BoxName(1), Driver.Text("MovieBarText")));
        Driver.Gaze("MovieRight", 0.4f);
        Engine.Step(0.5f);
        Assert.Equal(("clip4", "4/7"), (BoxName(1), Driver.Text("MovieBarText")));
        Driver.Gaze("right");
        Assert.Equal("clip7", BoxName(1));
        Assert.False(Box(2).gameObject.activeInHierarchy);
        Assert.Equal("2/2", Driver.Text("MovieBarText"));

        // Going to the Downloaded tab and back through PhoneVideo reloads the phone list from its
        // start, with the LOCAL data type.
        Driver.Gaze("Downloaded");
        Driver.Gaze("PhoneVideo");
        Assert.True(Until(() => BoxName(1) == "clip1"));
        Assert.Equal(EDataType.LOCAL, DataBundle.DataType);
    }

    [Fact]
    public void CategoriesComeFromTheServerAndListTheirPurchases()
    {
        OpenPurchases();
        // Nine categories come four to a page: 전체 to 여행, 스포츠 to 교육, then 키즈 alone, where CatRight
        // hides.
        Assert.Equal("전체|영화|음악|여행", Categories);
        Driver.Gaze("CatRight");
        Assert.Equal("스포츠|게임|다큐|교육", Categories);
        // Turning a category page also reloads the list, here with 축구 하이라이트 first.
        Assert.True(Until(() => BoxName(1) == "축구 하이라이트"));
        Driver.Gaze("CatRight");
        Assert.Equal("키즈", Categories);
        Assert.False(Driver.Find("CatRight").activeInHierarchy);
        Driver.Gaze("CatLeft");
        Driver.Gaze("CatLeft");
        // Two pages back, Catagory3 is 음악, whose three items fill boxes 1 to 3.
        Driver.Gaze("Catagory3");
        Assert.True(Until(() => BoxName(1) == "콘서트 LR"));
        Assert.Equal(new[] { "콘서트 LR", "뮤직비디오", "공연 실황" }, new[] { 1, 2, 3 }.Select(BoxName));
    }

    [Fact]
    public void PurchasesAskForALoginOrTheNetwork()
    {
        Unlock();
        // UserID 0 is what logging out sets, so the online tab asks to log in first; DialogNo
        // closes the box after a second.
        DataBundle.UserID = "0";
        Driver.Look("OnlineVideo");
        Engine.Step(1f);
        Assert.Equal("로그인이 필요합니다.\n로그인 하시겠습니까?", Driver.Text("DialogText1"));
        Driver.Also("DialogNo");
        Engine.Step(1f);
        Assert.False(Driver.Find("DialogBox").activeInHierarchy);
        Driver.Leave();
        Driver.Leave();
        // Once offline, the same tab answers with the network alert instead of loading.
        Application.internetReachability = NetworkReachability.NotReachable;
        Driver.Gaze("OnlineVideo");
        Assert.Equal("네트워크에 연결되어 있지 않습니다.", AlertText);
    }

    [Fact]
    public void ASeriesListsItsFilesUnderItsBarAndBackReturns()
    {
        // Catagory2 is 영화, whose second box is a series.
        OpenPurchases("Catagory2");
        Assert.True(Box(2).IsSeries);
        PlayBox(2);
        Assert.True(Until(() => BoxName(1) == "드라마 1화"));
        Assert.Equal(("드라마 시리즈", true), (Driver.Text("SeriesTitle"), Driver.Find("SeriesBar").activeInHierarchy));
        // SeriesBack returns to the category list with the series in box 2, hides the bar and
        // resets VideoType to 0.
        Driver.Gaze("SeriesBack");
        Assert.True(Until(() => BoxName(2) == "드라마 시리즈"));
        Assert.False(Driver.Find("SeriesBar").activeInHierarchy);
        Assert.Equal(0, DataBundle.VideoType);

        PlayBox(2);
        Assert.True(Until(() => BoxName(1) == "드라마 1화"));
        // Changing category from inside a series also leaves it; 전체 spans two pages, with 롤러코스터
        // 180 first on page 2.
        Driver.Gaze("Catagory1");
        Assert.True(Until(() => BoxName(1) == "바다 여행 360"));
        Assert.False(Driver.Find("SeriesBar").activeInHierarchy);
        Driver.Gaze("right");
        Assert.True(Until(() => Driver.Text("MovieBarText") == "2/2" && BoxName(1) == "롤러코스터 180"));

        Driver.Gaze("Catagory2");
        Assert.True(Until(() => BoxName(2) == "드라마 시리즈"));
        PlayBox(2);
        Assert.True(Until(() => BoxName(1) == "드라마 1화"));
        // Turning the category page from inside a series clears the title, hides the bar and
        // resets VideoType, as SeriesBack does.
        Driver.Gaze("CatRight");
        Assert.True(Until(() => BoxName(1) == "축구 하이라이트"));
        Assert.Equal(("", false, 0), (Driver.Text("SeriesTitle"), Driver.Find("SeriesBar").activeInHierarchy, DataBundle.VideoType));
    }

    [Fact]
    public void DownloadShowsProgressListsPlaysAndDeletes()
    {
        OpenPurchases("Catagory2");
        Driver.Look("MovieListBox1");
        // The first 영화 box downloads with its progress text ending at 100%; the file is saved as
        // 107_1071.mp4 in the download folder, and DownPlay plays that local file.
        Driver.Gaze("Down1");
        Assert.True(Driver.Shown("DownBundle"));
        Assert.True(Downloaded());
        Assert.Equal("롤러코스터 180\n100%", Driver.Text("DownText"));
        Driver.Gaze("DownPlay");
        Assert.True(Until(() => Player.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING));
        Assert.Equal(Path.Combine(host.DownloadFolder, "107_1071.mp4"), new System.Uri(Player.m_strFileName).LocalPath);
        Driver.Gaze("LookList");

        PlayBox(2);
        Assert.True(Until(() => BoxName(3) == "드라마 3화"));
        // Episodes 1 and 2 download; episode 3 is refused with the purchase alert, which is closed
        // through its OK text.
        foreach (int n in new[] { 1, 2 })
        {
            Driver.Look("MovieListBox" + n);
            Driver.Gaze("Down" + n);
            Assert.True(Downloaded());
            Driver.Gaze("DownCancel");
        }
        Driver.Look("MovieListBox3");
        Driver.Gaze("Down3");
        Assert.True(Until(() => AlertText != null));
        Assert.Equal("구매가 필요한 영상입니다.", AlertText);
        Driver.Gaze("AllObject/Alertbox/alert_ok/Text");

        // The Downloaded tab lists the single video in box 1 and the series in box 2, whose folder
        // holds only the two downloaded episodes, so box 3 is hidden.
        Driver.Gaze("Downloaded");
        Assert.True(Until(() => BoxName(2) == "드라마 시리즈"));
        Assert.Equal((true, "롤러코스터 180"), (Box(2).IsSeries, BoxName(1)));
        PlayBox(2);
        Assert.True(Until(() => BoxName(2) == "드라마 2화"));
        Assert.Equal(("드라마 1화", false), (BoxName(1), Box(3).gameObject.activeInHierarchy));
        Driver.Gaze("SeriesBack");
        Assert.True(Until(() => BoxName(1) == "롤러코스터 180"));
        PlayBox(2);
        Assert.True(Until(() => BoxName(2) == "드라마 2화"));
        // Switching category inside the downloaded series also leaves it and hides the bar.
        Driver.Gaze("Catagory3");
        Assert.True(Until(() => BoxName(2) == "드라마 시리즈"));
        Assert.False(Driver.Find("SeriesBar").activeInHierarchy);
        Driver.Look("MovieListBox1");
        // Deleting box 1 removes its file from the download folder, and the series moves up into
        // box 1.
        Driver.Gaze("Del1");
        Driver.Gaze("DialogYes");
        Assert.True(Until(() => !Box(2).gameObject.activeInHierarchy));
        Assert.Equal("드라마 시리즈", BoxName(1));
        Assert.False(File.Exists(Path.Combine(host.DownloadFolder, "107_1071.mp4")));
    }

    [Fact]
    public void DeletingAPurchaseRemovesItFromTheList()
    {
        OpenPurchases();
        // On category page two, Catagory2 is 게임, which holds only 유료 영화.
        Driver.Gaze("CatRight");
        Driver.Gaze("Catagory2");
        Assert.True(Until(() => BoxName(1) == "유료 영화"));
        Driver.Look("MovieListBox1");
        Driver.Gaze("Del1");
        Driver.Gaze("DialogYes");
        // With its only item deleted, the empty list shows the no-video message.
        Assert.True(Until(() => !Box(1).gameObject.activeInHierarchy));
        Assert.Equal("재생할 영상이 없습니다.", Driver.Text("NoList"));
        Assert.True(Driver.Find("NoList").activeInHierarchy);
    }

    [Fact]
    public void OnlineItemsPlayFromTheServerAndOfflineShowsTheNetworkAlert()
    {
        OpenPurchases("Catagory3");
        PlayBox(1);
        Assert.True(Until(() => Player.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING));
        // Online items stream from the server's http URL, and the concert keeps its LR output.
        Assert.Equal(("http://m.vrportal.example/vrapp/unity/media/concert.mp4", "LR"), (Player.m_strFileName, OutputControl.nowState));
        Driver.Gaze("LookList");
        Application.internetReachability = NetworkReachability.NotReachable;
        PlayBox(2);
        Assert.Equal("네트워크에 연결되어 있지 않습니다.", AlertText);
    }

    [Fact]
    public void AProtectedDownloadIsRefusedByTheLicenceCheck()
    {
        OpenPurchases("Catagory2");
        // Box 3 of 영화 downloads normally; only playing it from the Downloaded tab runs the licence
        // check, which fails with the DRM alert and leaves nothing playing.
        Driver.Look("MovieListBox3");
        Driver.Gaze("Down3");
        Assert.True(Downloaded());
        Driver.Gaze("DownCancel");
        Driver.Gaze("Downloaded");
        Assert.True(Until(() => BoxName(1) == "보호된 영화"));
        PlayBox(1);
        Assert.True(Until(() => AlertText != null));
        Assert.Equal("DRM 라이선스를 확인할 수 없습니다.", AlertText);
        Assert.False(DataBundle.isVideoPlay);
    }

    [Fact]
    public void AnUnpaidFileGoesToThePurchaseWhichAnswersUnpaid()
    {
        OpenPurchases("Catagory2");
        PlayBox(2);
        Assert.True(Until(() => BoxName(3) == "드라마 3화"));
        // Episode 3 is unpaid: playing it sends a coinUse request for vf_idx 2013, and the answer
        // ends in the network-check alert with no playback.
        PlayBox(3);
        Assert.True(Until(() => AlertText != null));
        Assert.Equal("네트워크 연결상태를\n확인해주세요", AlertText);
        Assert.Contains(Host.Server.Requests, r => r.StartsWith("/contents/unityAction/coinUse") && r.Contains("vf_idx=2013"));
        Assert.False(DataBundle.isVideoPlay);
    }
}
