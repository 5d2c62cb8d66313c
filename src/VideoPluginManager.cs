/*
 * Bridges Unity to the phone's video plug-in, an Android Java class bound by its path in Awake.
 * Volume and brightness are set at once; their readings come back by object name to the OnGet…Succeed
 * methods, which pass the value on to subscribers of the matching event. The device id, the menu
 * chosen in the phone app, the network type and the DRM URL are answered directly.
 */
using System;
using UnityEngine;

public class VideoPluginManager : MonoBehaviour
{
    public const string objectName = "__VIDEO_PLUGIN_MANAGER";
    public const string classPath = "com.ralmevan.videoplugin.VideoPluginManager";

    /// <summary>
    /// Get/Register singleton instance.
    /// </summary>
    public static VideoPluginManager Instance
    {
        // Same lookup as SensorPluginManager: reuse the scene's component under objectName, or
        // create an object that survives scene loads.
        get
        {
            VideoPluginManager instance = VideoPluginManager.FindObjectOfType<VideoPluginManager>();
            if (instance != null)
            {
                if (instance.name != objectName)
                {
                    instance.name = VideoPluginManager.objectName;
                }
            }
            else
            {
                GameObject container = new GameObject();
                container.name = objectName;
                DontDestroyOnLoad(container);
                instance = container.AddComponent<VideoPluginManager>();
            }
            return instance;
        }
    }

    private AndroidJavaClass androidManagerClass;

    private void Awake()
    {
        androidManagerClass = new AndroidJavaClass(classPath);
    }

    public void GetVolume()
    {
        androidManagerClass.CallStatic("GetVolume");
    }

    public void GetBright()
    {
        androidManagerClass.CallStatic("GetBright");
    }

    public void SetVolume(int value)
    {
        androidManagerClass.CallStatic("SetVolume", value);
    }

    public void SetBright(int value)
    {
        androidManagerClass.CallStatic("SetBright", value);
    }

    public string GetDeviceID()
    {
        return androidManagerClass.CallStatic<string>("GetDeviceID");
    }

    /// <summary>
    /// The menu chosen in the phone app: 2 downloads, 3 purchases, anything else the phone's videos.
    /// </summary>
    public int GetMenuID()
    {
        return androidManagerClass.CallStatic<int>("GetMenuID");
    }

    public int GetNetworkType()
    {
        return androidManagerClass.CallStatic<int>("GetNetworkType");
    }

    public string GetDRMURL(string url)
    {
        return androidManagerClass.CallStatic<string>("GetDRMURL", url);
    }

    #region SendMessage CallBack

    public event Action<int> GetVolumeSucceed;
    public event Action<int> GetBrightSucceed;

    public void OnGetVolumeSucceed(string msg)
    {
        if (GetVolumeSucceed != null)
        {
            GetVolumeSucceed(int.Parse(msg));
        }
    }

    public void OnGetBrightSucceed(string msg)
    {
        if (GetBrightSucceed != null)
        {
            GetBrightSucceed(int.Parse(msg));
        }
    }
    #endregion
}
