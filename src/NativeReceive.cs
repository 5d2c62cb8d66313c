/*
 * Starts, replays and ends VR video sessions that are described by one comma-separated launch
 * string, and tells an Android Java class when Unity should close. Each Native entry method first
 * tears down any live session with ClearVR. It then stores the string in DataBundle.NativeData,
 * reads the user, language and quality from it, turns VR mode on, and either opens the menu or,
 * for a "2d" start, goes straight to playback. Later steps (PlayVRBig, PlayIntentVideo, OnPlay2D)
 * split DataBundle.NativeData again, so it must still hold the string that began the session. UI
 * changes go by SendMessage to the "Control" object, and shared state lives in static DataBundle
 * fields. Exit paths reset everything through BackNative and then, after a 0.1 second Invoke
 * delay, call CloseUnity with a message.
 */
using System;
using System.Collections;
#region Base Library
using UnityEngine;
using SimpleJSON;
#endregion
#region UI Library
using UnityEngine.UI;
#endregion
public class NativeReceive : MonoBehaviour
{
    /// <summary>
    /// Cached in Start and target of most SendMessage calls below; if no active object named
    /// "Control" exists at Start, every method that uses it throws NullReferenceException.
    /// </summary>
    GameObject Control;
    /// <summary>
    /// Pointer object whose material alpha is switched between visible and hidden by SetVRMode, the
    /// loading paths and the failure handlers.
    /// </summary>
    GameObject Controlpoint;
    /// <summary>
    /// Fully transparent white; set on Controlpoint while a video loads, so the pointer disappears.
    /// </summary>
    Color HideColor;
    Color defaultColor;
    int op1;
    int op2;

    /// <summary>
    /// Forces the screen to landscape-left.
    /// </summary>
    void NativeResume()
    {
        Resolution[] resolutions = Screen.resolutions;
		foreach (Resolution res in resolutions) {
		}
		Screen.orientation = ScreenOrientation.LandscapeLeft;
    }

    /// <summary>
    /// Puts the shared flags into an idle state, so no session counts as started until one of the
    /// Native entry methods runs.
    /// </summary>
    void Start()
    {
        DataBundle.bEnterVR = false;
        DataBundle.m_startWithTwoD = false;
        DataBundle.m_ePlayerMode = EPLAYERMODE.VR;

        // GameObject.Find only returns active objects, so both of these must be active in the
        // scene when Start runs.
        Control = GameObject.Find("Control");
        Controlpoint = GameObject.Find("Point");
        HideColor = Color.white;
        HideColor.a = 0.0f;
        defaultColor = Color.white;
        defaultColor.a = 0.5f;
        DataBundle.UnityIntent = EStart.NONE;
        DataBundle.bStart = false;
        // Hides the GvrViewer settings button for the whole run.
        GvrViewer.Instance.EnableSettingsButton = false;
    }

    /// <summary>
    /// Launch string is "language,quality": for "en,2", LanguageSet gets "en" and VideoQuality
    /// becomes 2. A string with fewer than two fields throws IndexOutOfRangeException, and a
    /// non-numeric quality throws FormatException. The user ID is not taken from the string here.
    /// </summary>
    void NativeNone(string data)
    {
        DataBundle.m_startWithTwoD = false;
        // A session still alive is torn down first, and ClearVR sets bAlive to false, so bAlive
        // has to be set to true after this call and not before it.
        if (DataBundle.bAlive == true)
        {
            ClearVR();
        }
        DataBundle.bAlive = true;
        DataBundle.UnityIntent = EStart.NONE;

        Control.SendMessage("HideObject", "Setting");
        Control.SendMessage("HideObject", "SplashBack");
        AllObjectAction.isShowSetting = false;
        Control.SendMessage("ShowObject", "Lock");
        DataBundle.LockType = "NONE";

        DataBundle.NativeData = data;
        string[] t_str = DataBundle.NativeData.Split(',');
        // Reuses the ID that SetUserID saved last time. Only the first ';' field was saved, so
        // UserTextId and UserMenuYN keep whatever values they already had.
        DataBundle.UserID = PlayerPrefs.GetString("UserID", string.Empty);
        SetUserID(DataBundle.UserID);
        // Index 1 is parsed before the language at index 0 is sent, so a bad quality value stops
        // the method before the language changes.
        DataBundle.VideoQuality = int.Parse(t_str[1]);

        // Throws if no active "SettingSubtitle" object exists.
        GameObject.Find("SettingSubtitle").SendMessage("HideSubtitle");

        Control.SendMessage("LanguageSet", t_str[0]);

        SetVRMode(true);
        VideoMediaPlayer.instance.InitVideos();

        Control.SendMessage("MenuOff");
    }
    /// <summary>
    /// Parses "id;textId;menuFlag". For "123;abc;Y", UserID is "123", UserTextId is "abc" and
    /// UserMenuYN is true. For "123" alone, only UserID changes. Fields after the third are
    /// ignored. It then saves the ID, picks MenuID, and asks Control to load categories.
    /// </summary>
    void SetUserID(string data)
    {
        if (data == null)
        {
            data = string.Empty;
        }

        string[] t_strUserIDFull = data.Split(';');
        if (t_strUserIDFull.Length == 0)
        {

            DataBundle.UserID = data;
        }
        else if (t_strUserIDFull.Length == 1)
        {
            DataBundle.UserID = t_strUserIDFull[0];
        }
        else if (t_strUserIDFull.Length == 2)
        {
            DataBundle.UserID = t_strUserIDFull[0];
            DataBundle.UserTextId = t_strUserIDFull[1];
        }
        else
        {
            DataBundle.UserID = t_strUserIDFull[0];
            DataBundle.UserTextId = t_strUserIDFull[1];
            // The flag is lower-cased first, so "Y" and "y" both count as yes; any other text,
            // including empty, gives false.
            if (t_strUserIDFull[2].ToLower().CompareTo("y") == 0)
            {
                DataBundle.UserMenuYN = true;
            }
            else
            {
                DataBundle.UserMenuYN = false;
            }
        }

        // Only the first field is saved, and NativeNone reads it back on its next launch.
        PlayerPrefs.SetString("UserID", DataBundle.UserID);
        PlayerPrefs.Save();

        DataBundle.MenuID = VideoPluginManager.Instance.GetMenuID();

        // With no network the plugin's menu choice is overridden, and MenuID 0 sends SetMenu to
        // its local-videos branch.
        if (DataBundle.isNonNetwork(true))
        {
            DataBundle.MenuID = 0;
        }

        // An ID of "0" or empty counts as no signed-in user, and such a user also gets the
        // local-videos menu.
        if (DataBundle.UserID == "0" || DataBundle.UserID == string.Empty || DataBundle.UserID == null)
        {
            DataBundle.MenuID = 0;
        }
        Control.SendMessage("LoadCategory");
    }
    /// <summary>
    /// Launch string is "user,language,quality,x,mode". For "123;abc;y,en,2,x,gyro", SetUserID gets
    /// "123;abc;y", the language is "en" and the quality is 2. Because the fifth field is exactly
    /// "gyro", the sensor calibration panel opens. The fourth field is not read here. The user part
    /// may contain ';' but not ','.
    /// </summary>
    void NativeVRIn(string data)
    {
        DataBundle.m_startWithTwoD = false;
        if (DataBundle.bAlive == true)
        {
            ClearVR();
        }
        DataBundle.bAlive = true;
        DataBundle.UnityIntent = EStart.Menu;
        Control.SendMessage("HideObject", "Setting");
        Control.SendMessage("HideObject", "SplashBack");
        AllObjectAction.isShowSetting = false;
        Control.SendMessage("ShowObject", "Lock");
        DataBundle.LockType = "VR";

        DataBundle.NativeData = data;
        string[] t_str = DataBundle.NativeData.Split(',');
        SetUserID(t_str[0]);
        DataBundle.VideoQuality = int.Parse(t_str[2]);

        Control.SendMessage("LanguageSet", t_str[1]);

        SetVRMode(true);
        VideoMediaPlayer.instance.InitVideos();

        // The fifth field is optional; with four fields or fewer the calibration step is skipped.
        // The comparison is case-sensitive.
        if (t_str.Length >= 5)
        {
            if (t_str[4].Equals("gyro"))
            {
                DataBundle.calibrationMode = 0;
                GameObject.Find("Calibration").SendMessage("ShowPanelSensor");

            }
        }

        Control.SendMessage("MenuOn");
    }

    /// <summary>
    /// Launch string is "mode,user,language,vv_idx,...". A vv_idx of 0 marks an online start, and
    /// any other value marks a menu start. PlayVRBig later needs fields 4 and 5 when vv_idx is 0.
    /// </summary>
    void NativeVRBig(string data)
    {
        DataBundle.m_startWithTwoD = false;
        if (DataBundle.bAlive == true)
        {
            ClearVR();
        }
        DataBundle.bAlive = true;
        Control.SendMessage("HideObject", "Setting");
        Control.SendMessage("HideObject", "SplashBack");
        AllObjectAction.isShowSetting = false;
        Control.SendMessage("ShowObject", "Lock");
        DataBundle.LockType = "BIG";

        DataBundle.NativeData = data;
        string[] t_str = DataBundle.NativeData.Split(',');
        SetUserID(t_str[1]);
        Control.SendMessage("LanguageSet", t_str[2]);

        SetVRMode(true);
        VideoMediaPlayer.instance.InitVideos();

        // Parsed once here to choose UnityIntent; PlayVRBig parses the same field again from
        // NativeData.
        int vv_idx = int.Parse(t_str[3]);
        if (vv_idx == 0)
        {

            DataBundle.UnityIntent = EStart.Online;

        }
        else
        {
            DataBundle.UnityIntent = EStart.Menu;
        }
        // Direct 2D playback needs both conditions. For "2d,123,en,0,5,7" it plays at once; for
        // "2d,123,en,9" the menu opens instead.
        if (t_str[0].ToLower().CompareTo("2d") == 0 && vv_idx == 0)
        {
            DataBundle.m_startWithTwoD = true;
            Control.SendMessage("MenuOff");
            DataBundle.bVRMode = false;
            Control.SendMessage("ShowObject", "Menu");
			OnlineBundle.instance.SerieseBundle.SetOnlineSeries(false, null);
            VideoMediaPlayer.instance.SetBottomCenterMen(true);
            Control.SendMessage("HideObject", "Lock");
            Control.SendMessage("ShowObject", "Public");
            Control.SendMessage("ShowObject", "Movie");
            Control.SendMessage("ShowObject", "MovieOut");

            // Clears any end-of-movie callback left by an earlier session; OnPlay2D sets a new one
            // only if the content check succeeds.
            MovieJSON.afterPlayMovie = null;
            LanguageBundle.instance.init();

            PlayVRBig();
        }
        else
        {
            Control.SendMessage("MenuOn");
        }
    }

    /// <summary>
    /// Launch string is "mode,user,language,target[,title[,opTitle]]". The target is either a video
    /// path or "vv_idx=N" for a downloaded group. Only a "2d" mode plays at once through
    /// PlayIntentVideo; any other mode opens the menu.
    /// </summary>
    void NativeIntent(string data)
    {
        DataBundle.m_startWithTwoD = false;
        if (DataBundle.bAlive == true)
        {
            ClearVR();
        }

        // Current Player has Active Intent
        DataBundle.bAlive = true;
        DataBundle.UnityIntent = EStart.Intent;
        Control.SendMessage("HideObject", "Setting");
        Control.SendMessage("HideObject", "SplashBack");
        AllObjectAction.isShowSetting = false;
        Control.SendMessage("ShowObject", "Lock");
        DataBundle.LockType = "Intent";
        DataBundle.NativeData = data;
        DataBundle.UnityIntent = EStart.Intent;
        DataBundle.UserID = "0";
        DataBundle.DataType = EDataType.INTENT;
        //Reading Native Game Data
        string[] t_str = DataBundle.NativeData.Split(',');
        SetUserID(t_str[1]);
        Control.SendMessage("LanguageSet", t_str[2]);
        GameObject.Find("SettingSubtitle").SendMessage("HideSubtitle");

        SetVRMode(true);
        VideoMediaPlayer.instance.InitVideos();

        // Same 2D setup as in NativeVRBig, except that there is no vv_idx condition: any "2d"
        // intent starts playback here.
        if (t_str[0].ToLower().CompareTo("2d") == 0)
        {
            DataBundle.m_startWithTwoD = true;
            DataBundle.bVRMode = false;

            Control.SendMessage("MenuOff");

            Control.SendMessage("ShowObject", "Menu");
			OnlineBundle.instance.SerieseBundle.SetOnlineSeries(false, null);
            VideoMediaPlayer.instance.SetBottomCenterMen(true);
            Control.SendMessage("HideObject", "Lock");
            Control.SendMessage("ShowObject", "Public");
            Control.SendMessage("ShowObject", "Movie");
            Control.SendMessage("ShowObject", "MovieOut");
            

            MovieJSON.afterPlayMovie = null;
            LanguageBundle.instance.init();

            PlayIntentVideo();
        }
        else
        {

            Control.SendMessage("MenuOn");
        }
    }


    /// <summary>
    /// Picks the starting menu page from DataBundle.MenuID: 2 opens the download list, 3 loads the
    /// purchase list from the server, and any other value, including the 0 forced by SetUserID,
    /// shows local phone videos. It runs from GoToVRNone and again after playback through the
    /// afterPlayMovie callbacks and OnPlay2DFail.
    /// </summary>
    void SetMenu()
    {

        switch (DataBundle.MenuID)
        {
            case 2: /// Download
                OnlineBundle.instance.SerieseBundle.SetOnlineSeries(false, null);
                MovieJSON.catagoryStartIndex = 0;
                OnlineBundle.ResetCatagories();
                DataBundle.NowMain = EMain.PhoneDown;
                DataBundle.NowPhoneNum = EMyPhone.None;
                DataBundle.NowOnlieNum = 0;
                DataBundle.NowMyNum = EMypage.Download;
                DataBundle.DataType = EDataType.DOWN;

                Control.SendMessage("CallReset");
                Control.SendMessage("ShowObject", "Main");
                Control.SendMessage("HideObject", "Phone");
                Control.SendMessage("HideObject", "Language");
                Control.SendMessage("ShowObject", "Online");
                Control.SendMessage("ShowObject", "Movie");
                MovieBar.movieNow = 0;
                DataBundle.dataIndex = 0;

                // Download list view; it needs CatGoList to have at least one entry, or the
                // next-but-two line throws.
                Control.SendMessage("CallPageDown");

                VideoMediaPlayer.instance.SetTextCover(true, GameObject.Find("Downloaded").transform);
                VideoMediaPlayer.instance.SetTopFocus(true, OnlineBundle.instance.CatGoList[0].transform);

                break;
            case 3: /// Purchase
                OnlineBundle.instance.SerieseBundle.SetOnlineSeries(false, null);
                MovieJSON.catagoryStartIndex = 0;
                OnlineBundle.ResetCatagories();
                MovieBar.movieNow = 0;
                DataBundle.NowMain = EMain.OnlineVideo;
                DataBundle.NowOnlieNum = 0;
                DataBundle.NowMyNum = EMypage.Purchase;
                DataBundle.DataType = EDataType.ONLINE;

                Control.SendMessage("CallReset");
                Control.SendMessage("ShowObject", "Main");
                Control.SendMessage("HideObject", "Phone");
                Control.SendMessage("HideObject", "Language");
                Control.SendMessage("ShowObject", "Online");
                Control.SendMessage("ShowObject", "Movie");
                MovieBar.movieNow = 0;

                // A fresh key is computed before the URL is built, so each purchase request
                // carries the current vMd next to vSt.
                DataBundle.vMd = MovieJSON.MakeKeyMD5();

                DataBundle.dataIndex = 0;
                // The query's limit parameter carries dataIndex (0 here) and offset carries
                // DataBundle.count. The values are concatenated without URL encoding.
                DataBundle.NowJSONURL = DataBundle.JvrUrl + "/buy_list.php?vm_idx=" + DataBundle.UserID + "&cate=0000&limit=" + DataBundle.dataIndex + "&offset=" + DataBundle.count + "&device_id=" + DataBundle.uniqueDeviceID + "&vMd=" + DataBundle.vMd + "&vSt=" + DataBundle.vSt + "&vrAgent=" + DataBundle.UserAgent;
                Control.SendMessage("CallMovies");

                VideoMediaPlayer.instance.SetTextCover(true, GameObject.Find("OnlineVideo").transform);
                VideoMediaPlayer.instance.SetTopFocus(true, OnlineBundle.instance.CatGoList[0].transform);
                break;

            default: /// Local Data
                VideoMediaPlayer.instance.SetTextCover(true, GameObject.Find("PhoneVideo").transform);

                Control.SendMessage("CallReset");
                Control.SendMessage("ShowObject", "Main");
                Control.SendMessage("HideObject", "Online");
                Control.SendMessage("HideObject", "My");
                Control.SendMessage("HideObject", "Language");
                Control.SendMessage("ShowObject", "Phone");
                Control.SendMessage("ShowObject", "Movie");

                DataBundle.UnityIntent = EStart.Menu;
                DataBundle.NowMain = EMain.PhoneVideo;
                DataBundle.NowOnlieNum = 0;
                DataBundle.NowMyNum = EMypage.None;
                MovieBar.movieNow = 0;
                DataBundle.NowPhoneNum = EMyPhone.AndroidLocal;
                if (DataBundle.NowPhoneNum == EMyPhone.IOSCamera)
                {
                    DataBundle.DataType = EDataType.CAMERA;
                    Control.SendMessage("ReLoadCamera");
                    VideoMediaPlayer.instance.SetTopFocus(true, GameObject.Find("CameraRoll").transform);
                }
                else if (DataBundle.NowPhoneNum == EMyPhone.AndroidLocal)
                {
                    // Local phone videos: DataType becomes LOCAL, Control is asked to load the
                    // media list, and focus goes to PhoneVideoAndroid.
                    DataBundle.DataType = EDataType.LOCAL;
                    Control.SendMessage("LoadMediaMovies");
                    VideoMediaPlayer.instance.SetTopFocus(true, GameObject.Find("PhoneVideoAndroid").transform);

                }
                break;
        }

    }
    /// <summary>
    /// Leaves any series view and moves the text cover onto this component's own object.
    /// </summary>
    public void OnClick()
    {
        OnlineBundle.instance.SerieseBundle.SetOnlineSeries(false, null);
        VideoMediaPlayer.instance.SetTextCover(true, transform);
    }

    /// <summary>
    /// Clears the unloading flag and lock type, then shows the menu page chosen by MenuID.
    /// </summary>
    void GoToVRNone()
    {
        VideoMediaPlayer.isunLoading = false;
        DataBundle.LockType = "NONE";
        string[] t_str = DataBundle.NativeData.Split(',');

        SetMenu();
    }
    /// <summary>
    /// Switches the list to one series' files. The current list position is kept in PrevDataIndex,
    /// the index is reset to 0, and the buy_filelist URL is built for parent vv_idx before Control
    /// fetches it. PlayVRBig calls this with an empty title.
    /// </summary>
    void CallSeriesMoveList(string vv_title, string vv_idx)
    {
		OnlineBundle.instance.SerieseBundle.SetOnlineSeries(true, vv_title);

		DataBundle.VideoType = 1;
        DataBundle.ParentVideoIndex = vv_idx;
        DataBundle.PrevDataIndex = DataBundle.dataIndex;
        DataBundle.dataIndex = 0;

        DataBundle.vMd = MovieJSON.MakeKeyMD5();
        DataBundle.NowJSONURL = DataBundle.JvrUrl + "/buy_filelist.php?vm_idx=" + DataBundle.UserID + "&vv_idx=" + DataBundle.ParentVideoIndex + "&limit=" + DataBundle.dataIndex + "&offset=" + DataBundle.count + "&device_id=" + DataBundle.uniqueDeviceID + "&vMd=" + DataBundle.vMd + "&vSt=" + DataBundle.vSt + "&vrAgent=" + DataBundle.UserAgent;
        DataBundle.Where = "NativeReceive-CallSeriesMoveList";

        Control.SendMessage("CallMovies");
    }

    /// <summary>
    /// Stored in MovieJSON.afterPlayMovie by OnPlay2D, so the menu comes back when the movie ends.
    /// </summary>
    void procAfterPlayMovie()
    {
        SetMenu();
    }
    /// <summary>
    /// Success callback for CheckContent. It installs the return-to-menu callback and hides the VR
    /// objects only when the first launch field is "2d" in any case.
    /// </summary>
    void OnPlay2D()
    {
        MovieJSON.afterPlayMovie = procAfterPlayMovie;
        string[] t_str = DataBundle.NativeData.Split(',');
        if (t_str[0].ToLower().CompareTo("2d") == 0)
        {
            DataBundle.m_startWithTwoD = true;
            VideoMediaPlayer.instance.SetVRObject(false);
        }
    }
    /// <summary>
    /// Failure callback for CheckContent. It restores the VR objects, opens the menu at once, and
    /// makes the pointer fully opaque again.
    /// </summary>
    void OnPlay2DFail()
    {
        DataBundle.m_startWithTwoD = false;
        VideoMediaPlayer.instance.SetVRObject(true);
        procAfterPlayMovie();

        Color defaultColor = Color.white;
        defaultColor.a = 1.0f;
        Controlpoint.GetComponent<Renderer>().material.color = defaultColor;
    }


    /// <summary>
    /// Reads fields 3 to 5 of the launch string. For "2d,123,en,0,5,7", vv_idx is 0, so
    /// CheckContent(0, 5, 7, OnPlay2D, OnPlay2DFail) decides which callback runs. A non-zero vv_idx
    /// instead opens the purchase page and lists the series given in field 4. Both paths end with
    /// the OnlineVideo cover and focus on Catagory1.
    /// </summary>
    void PlayVRBig()
    {
        VideoMediaPlayer.isunLoading = false;
        DataBundle.LockType = "NONE";
        string[] t_str = DataBundle.NativeData.Split(',');

        int vv_idx = int.Parse(t_str[3]);
        if (vv_idx == 0)
        {
            DataBundle.DataType = EDataType.ONLINE;
            int tc_idx = int.Parse(t_str[4]);
            int tr_idx = int.Parse(t_str[5]);

            // FindObjectOfType returns null when no active MovieJSON exists, and then the
            // CheckContent call throws.
            MovieJSON movieJson = MovieJSON.FindObjectOfType<MovieJSON>();
            movieJson.CheckContent(0, tc_idx, tr_idx, OnPlay2D, OnPlay2DFail);
        }
        else
        {
            DataBundle.DataType = EDataType.ONLINE;
            Control.SendMessage("CallReset");
            Control.SendMessage("ShowObject", "Main");
            Control.SendMessage("HideObject", "Phone");
            Control.SendMessage("HideObject", "My");
            Control.SendMessage("HideObject", "Language");
            Control.SendMessage("ShowObject", "Online");
            Control.SendMessage("ShowObject", "Movie");
            DataBundle.NowMain = EMain.OnlineVideo;
            DataBundle.NowOnlieNum = 0;
            DataBundle.NowMyNum = EMypage.Purchase;
            DataBundle.dataIndex = 0;
            CallSeriesMoveList(string.Empty, t_str[4]);
        }
        VideoMediaPlayer.instance.SetTextCover(true, GameObject.Find("OnlineVideo").transform);
        DataBundle.NowOnlieNum = 0;
        VideoMediaPlayer.instance.SetTopFocus(true, GameObject.Find("Catagory1").transform);


    }
    /// <summary>
    /// Switches to the player view, starts fetching the video named by launch field 2, and
    /// meanwhile prepares the menu page behind the player. The layout depends on Version / 100 with
    /// integer division: 105 gives 1 and the phone layout, while 210 gives 2 and the online layout
    /// with an optional category from field 4.
    /// </summary>
    void PlayOnlineVideo()
    {
        if (DataBundle.Version / 100 == 1)
        {
        }
        string[] t_str = DataBundle.NativeData.Split(',');
        DataBundle.DataType = EDataType.ONLINE;

        VideoMediaPlayer.isunLoading = true;
        VideoMediaPlayer.isUnLoadingTime = 0.0f;
        GameObject.Find("Play").SendMessage("Hide");
        Control.SendMessage("HideObject", "Main");
        Control.SendMessage("ShowObject", "Menu");
        Control.SendMessage("ShowObject", "Player");
        Control.SendMessage("HideObject", "Screen");
        Control.SendMessage("HideObject", "Subtitle");

        // Pointer hidden and loading animation shown until loadVideo reports the result.
        Controlpoint.GetComponent<Renderer>().material.color = HideColor;
        GameObject.Find("LoadingAim").SendMessage("LoadingShow");

        // Indices 0 through 7 are used, so Videos must hold at least eight entries; each one is
        // moved 50 units up.
        for (int i = 0; i <= 7; i++)
        {
            VideoMediaPlayer.instance.Videos[i].transform.localPosition = new Vector3(0.0f, 50.0f, 0.0f);
        }


        // Starting by name lets StopCoroutine("loadVideo") cancel it. The coroutine runs only up
        // to its first yield here, so the menu setup below finishes before the download returns.
        StartCoroutine("loadVideo", t_str[2]);

        if (DataBundle.Version / 100 == 1)
        {
            VideoMediaPlayer.instance.SetTextCover(true, GameObject.Find("PhoneVideo").transform);

            Control.SendMessage("CallReset");
            Control.SendMessage("ShowObject", "Main");
            Control.SendMessage("ShowObject", "Phone");
            VideoMediaPlayer.instance.SetTopFocus(true, GameObject.Find("PhoneVideoAndroid").transform);

            Control.SendMessage("HideObject", "Main");
            Control.SendMessage("HideObject", "My");
            Control.SendMessage("HideObject", "Language");
            Control.SendMessage("HideObject", "Online");
            Control.SendMessage("ShowObject", "Movie");
            DataBundle.NowMain = EMain.PhoneVideo;
            DataBundle.NowOnlieNum = 0;
            DataBundle.NowMyNum = EMypage.None;
            DataBundle.NowPhoneNum = EMyPhone.AndroidLocal;
            if (DataBundle.NowPhoneNum == EMyPhone.IOSCamera)
            {
                DataBundle.DataType = EDataType.CAMERA;
            }
            else if (DataBundle.NowPhoneNum == EMyPhone.AndroidLocal)
            {
                DataBundle.DataType = EDataType.LOCAL;
            }

        }
        else
        {
            VideoMediaPlayer.instance.SetTextCover(true, GameObject.Find("OnlineVideo").transform);
            if (t_str.Length > 4)
            {
                int catId = FindCategory(t_str[4]);
                // Rounds catId down to the start of its page of catagoryList categories. With
                // catagoryList 4 and catId 6, the start is 4, catIndex is 2, the focus goes to
                // "Catagory3" and NowOnlieNum is 6.
                MovieJSON.catagoryStartIndex = catId / MovieJSON.catagoryList * MovieJSON.catagoryList;
                int catIndex = catId % MovieJSON.catagoryList;
                OnlineBundle.ResetCatagories();

                string top_cat = "Catagory" + (catIndex + 1);
                DataBundle.NowOnlieNum = catIndex + MovieJSON.catagoryStartIndex;
                VideoMediaPlayer.instance.SetTopFocus(true, GameObject.Find(top_cat).transform);
            }
            else
            {
                DataBundle.NowOnlieNum = 0;
                VideoMediaPlayer.instance.SetTopFocus(true, GameObject.Find("Catagory1").transform);
            }
            Control.SendMessage("CallReset");

            Control.SendMessage("HideObject", "Phone");
            Control.SendMessage("HideObject", "My");
            Control.SendMessage("HideObject", "Language");
            Control.SendMessage("ShowObject", "Online");
            Control.SendMessage("ShowObject", "Movie");
            DataBundle.NowMain = EMain.OnlineVideo;
            DataBundle.NowMyNum = EMypage.None;
            DataBundle.dataIndex = 0;
        }
    }
    /// <summary>
    /// Fetches one video record by vv_idx and starts playback from the first entry of "data". It
    /// sets the mesh and buttons from vf_op1, sets stereo output from vf_op2, and shows the quality
    /// buttons. A network error or a non-zero code leaves the player unstarted and shows a retry
    /// alert whose button calls GoToMenu.
    /// </summary>
    IEnumerator loadVideo(string vv_idx)
    {
        string url = DataBundle.JvrUrl + "/onevideo?vv_idx=" + vv_idx;

        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            var json = JSON.Parse(www.data);
            string code = (string)json["code"];
            if (int.Parse(code) == 0)
            {
                var MovieJson = json["data"];
                DataBundle.NowVideoName = (string)MovieJson[0]["vv_title"];
                // Falls back to the file title when the record has no video title.
                if (DataBundle.NowVideoName == null)
                {
                    DataBundle.NowVideoName = (string)MovieJson[0]["vf_title"];
                }
                DataBundle.NowVideoURL = (string)MovieJson[0]["vf_url"];
                // Only spaces are percent-encoded; other characters in the URL are left as they
                // are.
                DataBundle.NowVideoURL = DataBundle.NowVideoURL.Replace(" ", "%20");
                // Clears the play list, so only this single URL is loaded.
                DataBundle.NowPlayVideoURLList.Clear();
                DataBundle.NowVideoUploader = (string)MovieJson[0]["vv_nick"];


                Control.SendMessage("MediaLoad");
                Control.SendMessage("MediaPlay");
                DataBundle.isVideoPlay = true;
                DataBundle.isSubtitleOn = false;
                MovieJSON.SubtitleText.transform.localScale = new Vector3(0f, 0f, 0f);
                VideoMediaPlayer.instance.SpriteSetting("icon_off", GameObject.Find("SubtitleOnOff"));
                MovieJSON.SubtitleText.transform.localScale = new Vector3(0f, 0f, 0f);
                VideoMediaPlayer.instance.SpriteSetting("icon_off", GameObject.Find("SubtitleOnOff"));
                VideoMediaPlayer.instance.SpriteSetting("vcon_plane_off", GameObject.Find("ScreenPlane"));
                VideoMediaPlayer.instance.SpriteSetting("vcon_cinema_off", GameObject.Find("ScreenCinema"));
                VideoMediaPlayer.instance.SpriteSetting("vcon_180_off", GameObject.Find("Screen180"));
                VideoMediaPlayer.instance.SpriteSetting("vcon_360_off", GameObject.Find("Screen360"));

                // vf_op1 chooses the projection: 1 plane, 2 cinema, 3 half sphere (180), 4 full
                // sphere (360). For any other value, all screen icons stay off and no video mesh
                // is shown. The two flat modes keep the lock and ScR/ScNB/ScTB controls; the 180
                // mode keeps only the lock, and the 360 mode hides all of them.
                int tt_op1 = int.Parse((string)MovieJson[0]["vf_op1"]);
                switch (tt_op1)
                {
                    case 1: //plane
                        VideoMediaPlayer.instance.SpriteSetting("vcon_plane_on", GameObject.Find("ScreenPlane"));
                        DataBundle.VideoMesh = "Plane";
                        Control.SendMessage("ShowObject", "VideoPlane");
                        Control.SendMessage("DefaultShowObject", "Lock");
                        Control.SendMessage("DefaultShowObject", "ScR0");
                        Control.SendMessage("DefaultShowObject", "ScR1");
                        Control.SendMessage("DefaultShowObject", "ScR2");
                        Control.SendMessage("DefaultShowObject", "ScR3");
                        Control.SendMessage("DefaultShowObject", "ScNB");
                        Control.SendMessage("DefaultShowObject", "ScTB");
                        break;
                    case 2: //cinemascope
                        VideoMediaPlayer.instance.SpriteSetting("vcon_cinema_on", GameObject.Find("ScreenCinema"));
                        DataBundle.VideoMesh = "Cinema";
                        Control.SendMessage("ShowObject", "VideoCinema");

                        Control.SendMessage("DefaultShowObject", "Lock");
                        Control.SendMessage("DefaultShowObject", "ScR0");
                        Control.SendMessage("DefaultShowObject", "ScR1");
                        Control.SendMessage("DefaultShowObject", "ScR2");
                        Control.SendMessage("DefaultShowObject", "ScR3");
                        Control.SendMessage("DefaultShowObject", "ScNB");
                        Control.SendMessage("DefaultShowObject", "ScTB");
                        break;
                    case 3: //180
                        VideoMediaPlayer.instance.SpriteSetting("vcon_180_on", GameObject.Find("Screen180"));
                        DataBundle.VideoMesh = "Half";
                        Control.SendMessage("ShowObject", "VideoHalf");
                        Control.SendMessage("DefaultShowObject", "Lock");
                        Control.SendMessage("DefaultHideObject", "ScR0");
                        Control.SendMessage("DefaultHideObject", "ScR1");
                        Control.SendMessage("DefaultHideObject", "ScR2");
                        Control.SendMessage("DefaultHideObject", "ScR3");
                        Control.SendMessage("DefaultHideObject", "ScNB");
                        Control.SendMessage("DefaultHideObject", "ScTB");
                        break;
                    case 4: //360
                        VideoMediaPlayer.instance.SpriteSetting("vcon_360_on", GameObject.Find("Screen360"));
                        DataBundle.VideoMesh = "Sphere";
                        Control.SendMessage("ShowObject", "VideoSphere");
                        Control.SendMessage("DefaultHideObject", "Lock");
                        Control.SendMessage("DefaultHideObject", "ScR0");
                        Control.SendMessage("DefaultHideObject", "ScR1");
                        Control.SendMessage("DefaultHideObject", "ScR2");
                        Control.SendMessage("DefaultHideObject", "ScR3");
                        Control.SendMessage("DefaultHideObject", "ScNB");
                        Control.SendMessage("DefaultHideObject", "ScTB");
                        break;
                }
                // vf_op2 chooses the stereo layout: 1 Normal, 2 LR (side by side), 3 UD (top and
                // bottom). Any other value leaves the output unchanged.
                int tt_op2 = int.Parse((string)MovieJson[0]["vf_op2"]);
                switch (tt_op2)
                {
                    case 1:
                        Control.SendMessage("SetOutput", "Normal");
                        break;
                    case 2:
                        Control.SendMessage("SetOutput", "LR");
                        break;
                    case 3:
                        Control.SendMessage("SetOutput", "UD");
                        break;
                }
                Control.SendMessage("DefaultShowObject", "LoQu");
                Control.SendMessage("DefaultShowObject", "MiQu");
                Control.SendMessage("DefaultShowObject", "HiQu");
                Control.SendMessage("DefaultShowObject", "HDQu");

            }
            else
            {
                Color defaultColor = Color.white;
                defaultColor.a = 1.0f;
                Controlpoint.GetComponent<Renderer>().material.color = defaultColor;
                VideoMediaPlayer.instance.SetAlertPopup(true, "Error!\nPlease Retry!", GoToMenu);
            }
        }
        else
        {
            Controlpoint.GetComponent<Renderer>().material.color = Color.white;
            VideoMediaPlayer.instance.SetAlertPopup(true, "Error!\nPlease Retry!", GoToMenu);
        }
        www.Dispose();
    }
    /// <summary>
    /// Alert callback after a failed load; it hands control to the LookList object.
    /// </summary>
    void GoToMenu()
    {
        GameObject.Find("LookList").SendMessage("OnLookList");
    }
    void GoToVRMode()
    {
        GoToVRNone();
    }
    /// <summary>
    /// Linear search over the first catagoryCount codes. It returns the first match, or 0 when
    /// nothing matches, so an unknown code lands on the first category. catagoryCount must not
    /// exceed the length of categoryCode.
    /// </summary>
    int FindCategory(string categoryCode)
    {
        int returnIndex = 0;
        for (int i = 0; i < MovieJSON.catagoryCount; i++)
        {
            if (MovieJSON.categoryCode[i].Equals(categoryCode))
            {
                returnIndex = i;
                break;
            }
        }
        return returnIndex;
    }
    /// <summary>
    /// Opens the download list filtered to one group. The group's vv_idx must already be in
    /// DataBundle.downGroup_vv_idx before Control receives CallPageDownGroup.
    /// </summary>
    void PlayDownGroup(string title)
    {
		VideoMediaPlayer.instance.SetTextCover(true, GameObject.Find("Downloaded").transform);
		VideoMediaPlayer.instance.SetTopFocus(true, OnlineBundle.instance.CatGoList[0].transform);

		string[] t_str = DataBundle.NativeData.Split(',');
		DataBundle.DataType = EDataType.DOWN;


		Control.SendMessage("CallReset");
		Control.SendMessage("ShowObject", "Main");
		Control.SendMessage("HideObject", "Phone");
		Control.SendMessage("HideObject", "My");
		Control.SendMessage("HideObject", "Language");
		Control.SendMessage("ShowObject", "Online");
		Control.SendMessage("ShowObject", "Movie");
		DataBundle.NowMain = EMain.PhoneDown;
		DataBundle.NowOnlieNum = 0;
		DataBundle.NowMyNum = EMypage.Download;
		DataBundle.dataIndex = 0;
		DataBundle.PrevDataIndex = 0;

		OnlineBundle.instance.SerieseBundle.SetOnlineSeries(true, title);

		Control.SendMessage("CallPageDownGroup");
	}
    /// <summary>
    /// Plays the target in launch field 3. For "2d,123,en,vv_idx=17,My Group", it sets
    /// downGroup_vv_idx to 17 and opens that download group instead of playing. For a path such as
    /// "videos/clip.mp4", it plays the path directly with the display name "clip". Field 4
    /// overrides the name, and field 5, if present, chooses the playback options by title.
    /// </summary>
    void PlayIntentVideo()
    {
        string[] t_str = DataBundle.NativeData.Split(',');

        string ct_str = t_str[3];
        if (ct_str.StartsWith("vv_idx"))
        {
            // The text after the first '=' must be an integer; "vv_idx" with no '=' throws
            // IndexOutOfRangeException.
            string[] ct_strsplite = ct_str.Split('=');
            DataBundle.downGroup_vv_idx = int.Parse(ct_strsplite[1]);
			PlayDownGroup(t_str[4]);
            return;
        }

        DataBundle.UnityIntent = EStart.Intent;

        VideoMediaPlayer.isunLoading = true;
        VideoMediaPlayer.isUnLoadingTime = 0.0f;
        GameObject.Find("Play").SendMessage("Hide");
        Control.SendMessage("HideObject", "Main");
        Control.SendMessage("ShowObject", "Menu");
        Control.SendMessage("ShowObject", "Player");
        Control.SendMessage("HideObject", "Screen");
        Control.SendMessage("HideObject", "Subtitle");

        Controlpoint.GetComponent<Renderer>().material.color = HideColor;
        GameObject.Find("LoadingAim").SendMessage("LoadingShow");

        // Same player preparation as PlayOnlineVideo, but no server lookup follows: the path
        // itself becomes NowVideoURL.
        for (int i = 0; i <= 7; i++)
        {
            VideoMediaPlayer.instance.Videos[i].transform.localPosition = new Vector3(0.0f, 50.0f, 0.0f);
        }
        DialogueManager.isSubtitleExist = false;

        DataBundle.NowVideoURL = t_str[3];
        DataBundle.NowVideoName = string.Empty;
        DataBundle.NowVideoUploader = string.Empty;
        DataBundle.isSubtitleOn = false;
        MovieJSON.SubtitleText.transform.localScale = new Vector3(0f, 0f, 0f);
        VideoMediaPlayer.instance.SpriteSetting("icon_off", GameObject.Find("SubtitleOnOff"));
        MovieJSON movieJson = MovieJSON.FindObjectOfType<MovieJSON>();
        movieJson.SetMovieOP("1", "1", false);

        // Quality buttons are hidden for intent playback, while loadVideo shows them for online
        // videos.
        Control.SendMessage("DefaultHideObject", "LoQu");
        Control.SendMessage("DefaultHideObject", "MiQu");
        Control.SendMessage("DefaultHideObject", "HiQu");
        Control.SendMessage("DefaultHideObject", "HDQu");

        string[] fileURLs = DataBundle.NowVideoURL.Split('/');
        string fileName = fileURLs[fileURLs.Length - 1];

        // Replace removes every occurrence and Contains is not tied to the end of the name.
        // "a.mp4.mp4" becomes "a", and "my.mp4v" becomes "myv". Extensions are checked in this
        // order, and only the first one found is stripped.
        if (fileName.Contains(".mp4"))
        {
            DataBundle.NowVideoName = fileName.Replace(".mp4", string.Empty);
        }
        else if (fileName.Contains(".mov"))
        {
            DataBundle.NowVideoName = fileName.Replace(".mov", string.Empty);
        }
        else if (fileName.Contains(".wmv"))
        {
            DataBundle.NowVideoName = fileName.Replace(".wmv", string.Empty);
        }
        else if (fileName.Contains(".avi"))
        {
            DataBundle.NowVideoName = fileName.Replace(".avi", string.Empty);
        }
        else if (fileName.Contains(".mpeg"))
        {
            DataBundle.NowVideoName = fileName.Replace(".mpeg", string.Empty);
        }
        else if (fileName.Contains(".mkv"))
        {
            DataBundle.NowVideoName = fileName.Replace(".mkv", string.Empty);
        }
        else
        {
            DataBundle.NowVideoName = fileName;
        }

        if (t_str.Length > 4)
        {
            DataBundle.NowVideoName = t_str[4];
        }

        if (t_str.Length > 5)
        {
            Control.SendMessage("SetOPByTitle", t_str[5]);
        }
        else
        {
            Control.SendMessage("SetOPByTitle", DataBundle.NowVideoName);
        }
        // Only the VR objects are hidden for a "2d" launch; the GvrViewer mode set earlier is left
        // unchanged here.
        if (t_str[0].ToLower().CompareTo("2d") == 0)
        {
            VideoMediaPlayer.instance.SetVRObject(false);
        }

        Control.SendMessage("MediaLoad");
        Control.SendMessage("MediaPlay");
        DataBundle.isVideoPlay = true;

        // Set after playback starts; when the movie ends, SetMenu shows the page chosen by MenuID.
        MovieJSON.afterPlayMovie = procAfterPlayMovieIntent;
    }
    void procAfterPlayMovieIntent()
    {
        SetMenu();
    }

    /// <summary>
    /// Calls the static CloseUnity(message) on the Android Java class named below. Any exception,
    /// such as the class failing to load off Android, is caught and ignored, so the call then does
    /// nothing.
    /// </summary>
    void SendMessageToNative(string message)
    {

        /// Unity -> Native
        string intentName = "jp.unity.NativeInterface";
        try
        {
            AndroidJavaClass classtype = new AndroidJavaClass(intentName);
            classtype.CallStatic("CloseUnity", message);
        }
        catch (Exception)
        {
        }

    }


    /// <summary>
    /// Text form of the switch: "true" in any case turns VR on; null or any other text turns it
    /// off. For "TRUE", bVRMode becomes true before the bool overload runs.
    /// </summary>
    void SetVRMode(string vrmode = null)
    {
        if (vrmode == null)
        {
            DataBundle.bVRMode = false;
        }
        else if (vrmode.ToLower().Equals("true"))
        {
            DataBundle.bVRMode = true;
        }
        else
        {
            DataBundle.bVRMode = false;
        }

        SetVRMode(DataBundle.bVRMode);

    }

    /// <summary>
    /// Applies the mode to GvrViewer and EPLAYERMODE. In VR the pointer is fully opaque and the
    /// drift calibrator, if there is one, checks the sensor; in 2D the pointer is fully
    /// transparent.
    /// </summary>
    void SetVRMode(bool isVR)
    {
        DataBundle.bVRMode = isVR;
        GvrViewer.Instance.VRModeEnabled = isVR;

        if (isVR)
        {
            DataBundle.m_ePlayerMode = EPLAYERMODE.VR;
            Color defaultColor = Color.white;
            defaultColor.a = 1.0f;
            Controlpoint.GetComponent<Renderer>().material.color = defaultColor;
            CalibrateDrift calibrationManager = FindObjectOfType<CalibrateDrift>();
            if (calibrationManager != null)
            {
                calibrationManager.CheckSensor();
            }
        }
        else
        {
            DataBundle.m_ePlayerMode = EPLAYERMODE.TWOD;
            Color defaultColor = Color.white;
            defaultColor.a = 0.0f;
            Controlpoint.GetComponent<Renderer>().material.color = defaultColor;
        }
    }

    /// <summary>
    /// Returns the player to idle without closing Unity. If a video was playing or unloading,
    /// LookList is told OnLookList before playback state is dropped and the media is unloaded.
    /// </summary>
    void InitNative()
    {
        MovieJSON.MovieDownloading = DownloadStat.Ready;
        DataBundle.UnityIntent = EStart.NONE;
        DataBundle.bAlive = false;
        SetVRMode(false);
        VideoMediaPlayer.instance.SetBottomCenterMen(false);
        if (DataBundle.isVideoPlay == true || VideoMediaPlayer.isunLoading == true)
        {
            GameObject lookList = GameObject.Find("LookList");
            if (lookList != null)
            {
                lookList.SendMessage("OnLookList");
            }
        }
        DataBundle.isVideoPlay = false;
        // This Find has no null check, unlike the one above, so a missing "LookList" throws here.
        GameObject.Find("LookList").SendMessage("ShowLookList");
        Control.SendMessage("HideAll");
        Control.SendMessage("MediaUnLoad");
        GameObject.Find("LoadingAim").SendMessage("LoadingHide");

        Control.SendMessage("ShowObject", "BG");
    }

    /// <summary>
    /// Used by the Native entry methods when a session is still alive. It closes every popup and
    /// dialog, hides the UI, and then runs BackNative at once, without sending anything to the
    /// native side.
    /// </summary>
    public void ClearVR()
    {
        DataBundle.bAlive = false;
        VideoMediaPlayer.instance.SetMovieEndPopup(false);
        VideoMediaPlayer.instance.SetAlertPopup(false, string.Empty, null);
        VideoMediaPlayer.instance.SetDialogBox(false, null, null, string.Empty, string.Empty, string.Empty);
        Control.SendMessage("HideAll");
        GameObject.Find("LoadingAim").SendMessage("LoadingHide");
        Control.SendMessage("ShowObject", "BG");

        BackNative();
    }
    /// <summary>
    /// Same cleanup as ClearVR, but the reset and the CloseUnity message happen in ProcessExit 0.1
    /// seconds later.
    /// </summary>
    public void ExitVR()
    {
        DataBundle.bAlive = false;
        VideoMediaPlayer.instance.SetMovieEndPopup(false);
        VideoMediaPlayer.instance.SetAlertPopup(false, string.Empty, null);
        VideoMediaPlayer.instance.SetDialogBox(false, null, null, string.Empty, string.Empty, string.Empty);
        Control.SendMessage("HideAll");
        GameObject.Find("LoadingAim").SendMessage("LoadingHide");
        Control.SendMessage("ShowObject", "BG");

        Invoke("ProcessExit", 0.1f);

    }

    void Reload()
    {
    }

    /// <summary>
    /// Resets the state, then passes the current language code to CloseUnity.
    /// </summary>
    void ProcessExit()
    {

        BackNative();
        SendMessageToNative(DataBundle.MyLanguage);
    }

    /// <summary>
    /// Full reset shared by every exit path. It turns the player off and restores the VR objects
    /// and videos, clears the session flags, and switches to 2D mode. It tells LookList if a video
    /// was active, clears DRM state, unloads media, shows only the background, and calls
    /// Quality(true) last.
    /// </summary>
    void BackNative()
    {
        DataBundle.bEnterVR = false;
        VideoMediaPlayer.instance.PlayerMainOFF();
        VideoMediaPlayer.instance.SetVRObject(true);
        VideoMediaPlayer.instance.InitVideos();
        DataBundle.m_startWithTwoD = false;

        DataBundle.bStart = false;

        MovieJSON.MovieDownloading = DownloadStat.Ready;
        DataBundle.UnityIntent = EStart.NONE;
        DataBundle.bAlive = false;
        SetVRMode(false);
        VideoMediaPlayer.instance.SetBottomCenterMen(false);
        if (DataBundle.isVideoPlay == true || VideoMediaPlayer.isunLoading == true)
        {
            GameObject lookList = GameObject.Find("LookList");
            if (lookList != null)
            {
                lookList.SendMessage("OnLookList");
            }
            VideoMediaPlayer.isunLoading = false;
            DataBundle.isVideoPlay = false;

        }
        DataBundle.isVideoPlay = false;
        DataBundle.NowVideoDRM = 0;
        GameObject.Find("LookList").SendMessage("ShowLookList");
        Control.SendMessage("HideAll");
        Control.SendMessage("MediaUnLoad");
        GameObject.Find("LoadingAim").SendMessage("LoadingHide");

        Control.SendMessage("ShowObject", "BG");

        VideoMediaPlayer.instance.Quality(true);
    }

    /// <summary>
    /// Like ExitVR, but the background is not shown here; BackNative shows it when
    /// ProcessExitForLogin runs 0.1 seconds later and sends "LOGIN".
    /// </summary>
    public void ExitVRForLogin()
    {
        DataBundle.bAlive = false;
        VideoMediaPlayer.instance.SetMovieEndPopup(false);
        VideoMediaPlayer.instance.SetAlertPopup(false, string.Empty, null);
        VideoMediaPlayer.instance.SetDialogBox(false, null, null, string.Empty, string.Empty, string.Empty);
        Control.SendMessage("HideAll");
        GameObject.Find("LoadingAim").SendMessage("LoadingHide");
        Invoke("ProcessExitForLogin", 0.1f);

    }

    void ProcessExitForLogin()
    {

        BackNative();
        SendMessageToNative("LOGIN");
    }

    /// <summary>
    /// Login request from elsewhere; it goes through the same delayed exit and sends "LOGIN".
    /// </summary>
    void SendNativeLogin()
    {
        ExitVRForLogin();
    }

    /// <summary>
    /// Sends "LOGOUT" straight away, without closing popups or resetting the session first.
    /// </summary>
    void SendNativeLogout()
    {
        /// Unity -> Native
        string intentName = "jp.unity.NativeInterface";
        try
        {
            AndroidJavaClass classtype = new AndroidJavaClass(intentName);
            classtype.CallStatic("CloseUnity", "LOGOUT");
        }
        catch (Exception)
        {
        }
    }


    void ProcessExit_MismatchResolution()
    {

        BackNative();
        SendMessageToNative("REACTIVE_MISMATCHRESOLUTION");
    }


    /// <summary>
    /// Unlike ExitVR, this closes no popups before the delayed reset;
    /// ProcessExit_MismatchResolution then runs BackNative and sends "REACTIVE_MISMATCHRESOLUTION".
    /// </summary>
    void NativeMismatchResolution()
    {
        Invoke("ProcessExit_MismatchResolution", 0.1f);

    }
}
