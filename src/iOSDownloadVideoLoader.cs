/*
 * Loads the list of local videos from native iOS code in two phases. LoadLocalVideos or
 * ReloadLocalVideos starts indexing. Native code then reports the count through SetNumberOfVideos
 * and calls FinishLoading with "INDEXING", which sizes info and asks for six fields per video.
 * Each Set callback writes to the next slot for its own field, tracked by a per-field counter in
 * indexs, so the answers for one field must arrive in index order. A coroutine checks every frame
 * until all counters reach the count, then clears onLoading and raises the load or reload event.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class iOSDownloadVideoLoader : MonoBehaviour
{
    public bool onLoading = false;
    public event Action FinishToLoadVideoInfo;
    public event Action FinishToReloadVideoInfo;
    bool reload = false;
    public VIDEO_INFO[] info;
    #region Put Native Method

    [DllImport("__Internal")]
    static extern void iOS_initPlugin(int tag);

    [DllImport("__Internal")]
    static extern void iOS_requestReload(int tag);

    [DllImport("__Internal")]
    static extern void iOS_requestVideoPath(int tag, int index);

    [DllImport("__Internal")]
    static extern void iOS_requestVideoThumbPath(int tag, int index);

    [DllImport("__Internal")]
    static extern void iOS_requestVideoName(int tag, int index);

    [DllImport("__Internal")]
    static extern void iOS_requestVideoDate(int tag, int index);

    [DllImport("__Internal")]
    static extern void iOS_requestVideoPlayTime(int tag, int index);

    [DllImport("__Internal")]
    static extern void iOS_requestLibraryPath();

    [DllImport("__Internal")]
    static extern void iOS_requestVideoSize(int tag, int index);

    [DllImport("__Internal")]
    static extern void iOS_requestVideoDRM(int tag, int index);

    #endregion

    #region Local Video iOS
    /// <summary>
    /// Passed as the tag on every native call this loader makes.
    /// </summary>
    private int mod = 4;
    public void LoadLocalVideos()
    {
        onLoading = true;
        iOS_requestLibraryPath();
        iOS_initPlugin(mod);
    }

    public void ReloadLocalVideos()
    {
        // Refuses to restart while a load is running, so the counters are not reset while
        // callbacks are still filling info.
        if (onLoading)
            return;
        this.index = 0;
        this.numberOfVideos = 0;
        indexs = new int[7];
        onLoading = true;
        // Makes the polling coroutine raise FinishToReloadVideoInfo instead of
        // FinishToLoadVideoInfo.
        reload = true;
        iOS_requestReload(mod);
    }

    private bool FileExist(string path)
    {
        if (File.Exists(path))
            return true;
        return false;
    } 

    public int numberOfVideos;
    private int index = 0;

    /// <summary>
    /// One counter per field: 0 path, 1 and 2 thumbnail, 3 name, 4 play time, 5 size, 6 DRM. Each
    /// counter is the index that the next callback of that kind writes to.
    /// </summary>
    int[] indexs = new int[7];
    public void SetNumberOfVideos(string num)
    {
        // Input that cannot be parsed leaves the count at zero.
        try
        {
            this.numberOfVideos = int.Parse(num);
        }
        catch
        {
            this.numberOfVideos = 0;
        }
        if(numberOfVideos <=0)
        {
            
        }
    }

    public void OnLoading(string log)
    {
        if (log.Equals("INDEXING"))
        {
            onLoading = true;
        }
        if (log.Equals("VIDEO"))
        {
        }
    }

    public void FinishLoading(string log)
    {
        if (log.Equals("INDEXING"))
        {
            if(numberOfVideos < 0)
            {
                onLoading = false;
                return;
            }
            // Example: a count of 3 builds three empty entries and sends 18 native requests, six
            // per index. A count of 0 gives an empty array, and with fresh counters the coroutine
            // finishes on its first check.
            info = new VIDEO_INFO[numberOfVideos];
            index = 0;
            while (index < numberOfVideos)
            {
                info[index] = new VIDEO_INFO();
                iOS_requestVideoPath(mod,index);
                iOS_requestVideoName(mod,index);
                iOS_requestVideoThumbPath(mod,index);
                iOS_requestVideoPlayTime(mod,index);
                iOS_requestVideoSize(mod,index);
                iOS_requestVideoDRM(mod,index);
                index++;
                
            }
            StartCoroutine(CheckPluginCallBack());
            
        }

        if (log.Equals("VIDEO"))
        {
            
        }
    }

    IEnumerator CheckPluginCallBack()
    {
        while (true)
        {
            // Loading is done only when every field counter has reached numberOfVideos; until then
            // the coroutine waits one frame and checks again.
            if (indexs [0] < numberOfVideos ||
                indexs[1] < numberOfVideos ||
                indexs[2] < numberOfVideos ||
                indexs[3] < numberOfVideos ||
                indexs[4] < numberOfVideos ||
                indexs[5] < numberOfVideos ||
                indexs[6] < numberOfVideos )
            {
                yield return null;
            }
            else
            {
                onLoading = false;
                if(reload)
                {
                    reload = false;
                    FinishToReloadVideoInfo();
                }
                else
                    FinishToLoadVideoInfo();
                break;
            }
        } 
    }
    public void ReceiveError()
    {

    }

    public void StartVideo(string path)
    {
        if (!FileExist(path))
            return;
        Uri uri = new Uri(path);
        string uriString = uri.AbsoluteUri;
    }

    public void SetVideoPath(string path)
    {
        Uri uri = new Uri(path);
        string uriString = uri.AbsoluteUri;
        info[indexs[0]].path = uriString;
        indexs[0]++;
    }

    public void SetThumbImage(string path)
    {
        info[indexs[1]].thumbPath = path;
        indexs[1]++;
        // No callback feeds slot 2, so it advances with the thumbnail slot and lets the completion
        // check pass.
        indexs[2]++;
    }

    public void SetVideoName(string name)
    {
        info[indexs[3]].name = name;
        indexs[3]++;
    }

    public void SetPlayTime(string time)
    {
        info[indexs[4]].time = time;
        indexs[4]++;
    }

    public void SetVideoSize(string size)
    {
        info[indexs[5]].filesize = size;
        indexs[5]++;
    }
    public void SetVideoDRM(string drm)
    {
        info[indexs[6]].drm = drm;
        indexs[6]++;
    }

    public void SetLibraryPath(string path) { 
    }
    #endregion
}
