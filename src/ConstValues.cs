/*
 * Declares shared callback signatures, the VIDEO_INFO record that DelegateCB passes, and enums for
 * screen shapes, stereo frame layouts, video sources, menu tabs, start modes and download
 * progress. Enums without explicit values number from 0, so any stored integer depends on member
 * order. EDataType and EIOSLOADER differ: their first real member is 1.
 */
using UnityEngine;
using FFmpeg.AutoGen;

public delegate void DelegateCB(VIDEO_INFO param);
public delegate void DelegateCallback();

public delegate void DelegateDownFirst(string title, float progress, int downMode);
public delegate void DelegateDown(float progress);
/// <summary>
/// The status and the two indices arrive as ints, but VIDEO_INFO keeps vv_idx and vf_idx as
/// strings, so callers convert between the two forms.
/// </summary>
public delegate void DelegateDownEnd(int status, int vv_idx, int vf_idx, float progress);

public enum EScreen {
    PLANE,
    CINEMA,
    D180,
    D360
}

public enum EScreenSet {
    ONE,
    LR,
    RL,
    UD,
    DU
}

public enum EDataType {
    NONE,
    /// <summary>
    /// ONLINE is pinned to 1 so that NONE stays 0, the default value of an unset field.
    /// </summary>
    ONLINE = 1,
    DOWN,
    APP,
    CAMERA,
    IVIDEO,
    LOCAL,
    INTENT,
    IOSDOWN,
}

public enum EMyPhone {
    None,
    AndroidLocal,
    IOSApp,
    IOSCamera,
    IOSVideo,
}

public enum EMain {
    PhoneVideo,
    PhoneDown,
    OnlineVideo,
    Setting,
}

public enum EStart {
    NONE,
    Menu,
    Online,
    Local,
    Intent,
}

public enum EMypage {
    None,
    Download,
    Purchase,
}

public enum EVPOS {
    PATH,
    THUMBPATH,
    THUMBSIZE,
    NAME,
    TIME,
    FILESIZE,
    DRM,
}

public enum DownloadStat {
    Ready,
    FIRST,	//Loading 중
    ING,	//다운로드 중
    Done,	//다운로드 완료
}

public enum EPLAYERMODE
{
    VR,
    TWOD,
}

public enum EDRM {
    NEW,    // no DRM flag: the video is loaded directly
}

public enum EIOSLOADER {
    APP = 1,      // Iphone->Application
    CAMERA,       // Iphone->Camera
    VIDEO,        // IphoneGall->MyVideos
    DOWNLOAD,     // IphonDown->MyDownonly
    DOWNGROUP,    // IphonDown->DownloadVideo
}

public struct VIDEO_INFO {
    public string orgPath;
    public string path;
    public string name;
    public string time;
    public string thumbPath;
    public string filesize;
    public string drm;

    public string vv_idx;
    public string vf_idx;
}

/*! 
[VR 대비 화면 감소] Video 출력 위치를 나타내는 변수
*/
public enum VideoPos
{
    PlaneL,
    PlaneR,
    CinemaL,
    CinemaR,
    HalfL,
    HalfR,
    SpherL,
    SpherR
}
