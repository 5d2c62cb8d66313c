/*
 * Holds program-wide settings and playback state in static fields that other components read and
 * write, such as bVRMode, drift and calibrationMode. Start resets these fields to defaults and
 * applies the caption switch. After a 0.5 second wait, FixedUpdate enables the sensor and sends
 * the start messages to the "Control" and "AllObject" objects. Awake disables vertical sync and
 * subscribes to the video plugin's volume and brightness events, which update the on-screen icons;
 * OnDestroy unsubscribes.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataBundle : MonoBehaviour {
    public static bool bStart = false;
    public static bool bMoviePlayEnd = false;
    public static int downloadingCount = 0;
    public static int AlertNetwork = 0;////1 축약 2 에러처리 

    public static string UserAgent = "AND";
	public static string buildVersion ="1.0.12";

	public static string vMd,vSt;
	public static string DataPath, UserTextId, NativeData;
    public static int dataIndex;
    public static bool bOnlinePlay = false;

    /// <summary>
    /// Stays -1 until set. CalibrateDrift sets 0 when no calibration has been saved and 1 after a
    /// finished run.
    /// </summary>
    public static int calibrationMode = -1;                                 ///////캘리브레이션 모드
    public static Color focusColor = new Color32(88, 190, 23, 255);
    public static bool bEnterVR = false;
    public static bool bAlive = false;


    public static int Version = 100;

    //variable setting
    public static int FrmaeMenu = 60;
    public static int aniAliasing = 0;
    public static int vsync = 0;
    /// <summary>
    /// Set to 1 or 0 by CalibrateDrift.
    /// </summary>
    public static int drift = 0;
    public static int count = 6;

    public static bool UserMenuYN = true;
    public static string UserID = null;

    ////for caption
    public static bool bCaptionFunc = false;
    /// <summary>
    /// When bCaptionFunc is false, this object is scaled to zero and its collider is disabled.
    /// </summary>
    public GameObject m_captionObject;
    public static string m_captionString;
    ////////////

    /// <summary>
    /// 첫번째 로딩여부 : 로딩처리를 다르게 해야 하는 부분에 사용되고 있어서 처리
    /// </summary>
    public static bool isFirstLoading = true;

    public static int NowVideoDRM = 0;

    public static bool bPauseByAuto = false;

    public static List<string> NowPlayVideoURLList = new List<string>();

    public static EStart UnityIntent;
    public static bool isVideoPlay;
    public static bool isDataChange;
    public static bool isBold;
    public static bool isSubtitleOn;
    public static bool isScreenLock;
    public static bool isFirstDownLoad;

    public static int BrightNUM;
    public static int VolumeNUM;
    public static EMain NowMain;
    public static EMyPhone NowPhoneNum;
    public static int NowOnlieNum;
    public static EMypage NowMyNum;
    public static int VideoQuality;
    public static int SubtitleScaleNum;
    public static int SubtitleEncode;
    public static float VideoVolume;

    public static string NowVideoURL;
    public static string NowVideoName;
    public static string NowVideoUploader;
    
    public static string MyLanguage = "KR";
    public static string JvrUrl = "http://m.vrportal.example/vrapp/unity";
    public static string LockType;
    public static string VideoMesh;
    public static string VideoOutput;

    public static EDataType DataType;
    public static string NowJSONURL;
    public static string SubtitleLanguage;
    
    public static string Where;

    public static int VideoType = 0; // 0 : ??, 1 : online, 2 : My device, 3 : downloaded
    public static string ParentVideoIndex = string.Empty;

    public static int PrevDataIndex = 0;

    public static int LockButtonCount = 0;
    
    public static bool bUpdateDownloadList = false;

    public static bool bResizeVideo = false;

    public static bool bCameraControl = false;
    /// <summary>
    /// CalibrateDrift and CenterBTN check this. False stops drift compensation, the sensor panel
    /// and the exit button.
    /// </summary>
    public static bool bVRMode = true;

    public static EScreen m_eScreenMode;
    public static EScreenSet m_eScreenSet;
    public static EPLAYERMODE m_ePlayerMode = EPLAYERMODE.VR;
    /// <summary>
    /// When true, CalibrateDrift does not offer the sensor panel.
    /// </summary>
    public static bool m_startWithTwoD = false;


    /// <summary>
    /// Time waited before the start messages. isPause starts true in Start, so the wait runs once.
    /// </summary>
    private float pauseTime;
    private bool isPause;

    public static bool bDialogBox = false;

	public static bool bMainMenu = true;
    public static int MenuID = 0;

	////////////왼쪽 상단 다운로드 visible
	public static int downGroup_vv_idx = 0;
    /// <summary>
    /// Returns true when the device reports no network reachability. Unless bNoPopup is set, it
    /// also shows an alert with the localized text at index "59", which needs
    /// VideoMediaPlayer.instance and LanguageChange.instance to exist.
    /// </summary>
    public static bool isNonNetwork(bool bNoPopup = false)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (!bNoPopup)
                VideoMediaPlayer.instance.SetAlertPopup(true , LanguageChange.instance.LookupByIndex("59"), null);
            return true;
        }

        return false;
    }

    void Start () {
        UnityIntent = EStart.NONE;
        isVideoPlay = false;
        isDataChange = false;
        isSubtitleOn = true;
        isScreenLock = false;
        isFirstDownLoad = true;
        isBold = false;
        BrightNUM = 10;
        VolumeNUM = 3;
        VideoVolume = 1.0f;
        NowVideoURL = "https://player.vimeo.com/external/154947964.hd.mp4?s=6cfbe56690e626c5dc83f6551ce03c39513b39f3&profile_id=113";
        NowVideoName = "에이핑크 Remember";
        NowVideoUploader = "운영자";
        VideoMesh = "Plane";
        DataType = EDataType.ONLINE;
        NowJSONURL = "http://www.vrcontent.example/";
        NowMain = EMain.OnlineVideo;
        NowPhoneNum = EMyPhone.None;
        NowOnlieNum = 1;
        NowMyNum = EMypage.None;
        VideoQuality = 2;
        SubtitleScaleNum = 2;
        SubtitleEncode = 0;
        MyLanguage = "KR";
        SubtitleLanguage = "KR";
        LockType = string.Empty;
        pauseTime = 0;
        isPause = true;

			// Awake on this object runs earlier and sets vSyncCount to 0, so vsync records that
			// value.
			aniAliasing = QualitySettings.antiAliasing;
			vsync = QualitySettings.vSyncCount;

        // A disabled caption object is shrunk to zero with its collider off, so raycasts don't hit
        // it. Enabling restores scale 1 and the collider.
        if (bCaptionFunc == false)
        {
            m_captionObject.transform.localScale = Vector3.zero;
            m_captionObject.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            m_captionObject.transform.localScale = Vector3.one;
            m_captionObject.GetComponent<BoxCollider>().enabled = true;
        }

        uniqueDeviceID = SystemInfo.deviceUniqueIdentifier;
         // The plugin's device ID replaces the value taken from SystemInfo.
         uniqueDeviceID = VideoPluginManager.Instance.GetDeviceID();
    }

    void FixedUpdate()
    {
        if (isPause)
        {
            pauseTime += Time.fixedDeltaTime;
            // After more than 0.5 seconds the flag clears, so the sensor is enabled and the
            // messages go out once.
            if (pauseTime > 0.5f)
            {
                isPause = false;
                SensorPluginManager.enable = true;

                GameObject.Find("Control").SendMessage("PlayIntroMovie");
                GameObject.Find("AllObject").SendMessage("SensorOn");
                if (UnityIntent == EStart.NONE)
                {
                    // Without a start intent, a default native message is sent with the argument
                    // "KR,2".
                    GameObject.Find("Control").SendMessage("NativeNone","KR,2");
                }
            }
        }
	}

    public static string uniqueDeviceID;

    void Awake()
    {
        QualitySettings.vSyncCount = 0;

        // Subscribing in Awake and removing in OnDestroy keeps the plugin from calling back into a
        // destroyed component.
        VideoPluginManager.Instance.GetVolumeSucceed += OnGetVolumeSucceed;
        VideoPluginManager.Instance.GetBrightSucceed += OnGetBrightSucceed;
    }
    void OnDestroy()
    {
        VideoPluginManager.Instance.GetVolumeSucceed -= OnGetVolumeSucceed;
        VideoPluginManager.Instance.GetBrightSucceed -= OnGetBrightSucceed;
    }

    void OnGetVolumeSucceed(int value)
    {
        // Integer division groups the value in steps of 3. For example, 7 gives 2 and the icon
        // "icon_vol_on_02". Any positive value below 3 is raised to 1, so a nonzero volume never
        // shows the level-0 icon.
        VolumeNUM = value / 3;
        if (VolumeNUM == 0 && value > 0) {
            VolumeNUM = 1;
        }
        VideoMediaPlayer.instance.SpriteSetting("icon_vol_on_0"+VolumeNUM, GameObject.Find("Volume"));
    }

    void OnGetBrightSucceed(int value)
    {
        // Integer division. For example, 130 gives (130-5)/25 = 5 and "icon_bright_05". 255 gives
        // 10, which takes the branch without the leading zero to form "icon_bright_10".
        BrightNUM = (value - 5) / 25;
        
		if (BrightNUM == 10) {
			VideoMediaPlayer.instance.SpriteSetting("icon_bright_"+BrightNUM, GameObject.Find("Brightness"));
		}else {
			VideoMediaPlayer.instance.SpriteSetting("icon_bright_0"+BrightNUM, GameObject.Find("Brightness"));
		}
    }
}
