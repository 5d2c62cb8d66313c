/*
 * Gathers metadata for the phone's local videos through native calls, using its public
 * string-taking methods as callbacks. LoadLocalVideos starts the plugin. SetNumberOfVideos stores
 * the count, and FinishLoading("INDEXING") then builds the arrays and sends six requests per
 * video. Each Set callback fills the next slot given by its own counter in indexs. A coroutine
 * polls those counters every frame until all of them reach the count, then clears onLoading and
 * raises FinishToLoadVideoInfo. LoadVideoFile requests one file, and StartVideo raises
 * FinishToLoadVideoFile.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine;
using System.IO;

public class iOSVideoLoader : MonoBehaviour
{
    int index;
    public int numberOfVideos;
    public VIDEO_INFO[] info;
    public string[] originalPaths;
    public bool onLoading = true;

    public int mod = 1;
    /// <summary>
    /// Per-callback write positions: 0 path, 1 and 2 thumbnail, 3 name, 4 play time, 5 size, 6 DRM.
    /// Answers of each kind must arrive in index order, because each one lands at its counter's
    /// current value.
    /// </summary>
    int [] indexs = new int[7];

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
    static extern void iOS_requestVideo(int tag, int index);

    [DllImport("__Internal")]
    static extern void iOS_requestVideoSize(int tag, int index);

    [DllImport("__Internal")]
    static extern void iOS_requestVideoDRM(int tag, int index);

	public event Action FinishToLoadVideoInfo;
	public event Action FinishToLoadVideoFile;

	public void LoadLocalVideos()
	{
        onLoading = true;

		// request number of videos 
		iOS_initPlugin(mod);
	}

	public void LoadVideoFile(int index)
	{
		iOS_requestVideo(mod, index);
	}

    bool FileExist(string path)
    {
        if (System.IO.File.Exists(path))
            return true;
        else
            return false;
    }

	public void SetNumberOfVideos(string num)
	{
		try{
			// Text that does not parse, or is null, counts as zero videos.
			numberOfVideos = int.Parse(num);
		}catch
		{
			numberOfVideos = 0;
		}


		if (numberOfVideos <= 0) {

		}
	}

	public void OnLoading(string log)
	{
		if (log.Equals("INDEXING")) {
		} else if (log.Equals("VIDEO")) {
		}
	}

	public void FinishLoading(string log)
	{
		if (log.Equals ("INDEXING")) {
			if (numberOfVideos < 0)
				return;

			// These arrays must exist before any Set callback runs, since every callback indexes
			// into them.
			info = new VIDEO_INFO[numberOfVideos];
			originalPaths = new string[numberOfVideos];
			indexs = new int[7];
            
            for(index=0; index<numberOfVideos; index++) {
                info[index] = new VIDEO_INFO();
				iOS_requestVideoPath(mod, index);
				iOS_requestVideoName(mod, index);
				iOS_requestVideoThumbPath(mod, index);
				iOS_requestVideoPlayTime(mod, index);
                iOS_requestVideoSize(mod, index);
                iOS_requestVideoDRM(mod, index);
            }

            StartCoroutine(CheckPluginCallBack());
		} 
		if(log.Equals("VIDEO"))
		{
		}
	}

    IEnumerator CheckPluginCallBack() {
        while (true) {
            // With 3 videos the loop yields until all seven counters reach 3. With 0 videos it
            // finishes on the first pass.
            if (indexs[0] < numberOfVideos ||
                indexs[1] < numberOfVideos ||
                indexs[2] < numberOfVideos ||
                indexs[3] < numberOfVideos ||
                indexs[4] < numberOfVideos ||
                indexs[5] < numberOfVideos ||
                indexs[6] < numberOfVideos)
                yield return null;
            else
            {
                onLoading = false;
                FinishToLoadVideoInfo();
                break;
            }
        }
    }

    public void ReceiveError()
    {}

	public void StartVideo(string message)
	{
		FinishToLoadVideoFile ();
	}


	#region Callback For VIDEO INFOS
	public void SetVideoPath(string path)
	{
        originalPaths[indexs[0]] = path;
        System.Uri url = new System.Uri(path);
        string escapeUrl = url.AbsoluteUri;
        info[indexs[0]].path = escapeUrl;
        indexs[0]++;
	}

	public void SetThumbImage(string path)
	{
		info [indexs[1]].thumbPath = path;
        indexs[1]++;
        // Slot 2 has no setter of its own, so advancing it here lets the completion check pass.
        indexs[2]++;
    }

	public void SetVideoName(string name)
	{
		info [indexs[3]].name = name;
        indexs[3]++;
	}

	public void SetPlayTime(string time)
	{
		info [indexs[4]].time = time;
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

	#endregion
};
