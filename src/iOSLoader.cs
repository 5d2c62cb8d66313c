/*
 * Fetches a page of video records from native iOS code through static callbacks. Request registers
 * this loader in a static pool under its tag and passes two callbacks to native code; both look
 * the loader up again by that tag. One callback appends a record per video, and the other stores
 * the count and clears bLoading. A coroutine waits for that, hands each record to ReceiveItem,
 * raises Finish and then empties the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System;
using AOT;

public class iOSLoader : MonoBehaviour {

	public event DelegateCB ReceiveItem;
	public event Action Finish;
    private delegate void IOSVINFOCB(int tag,string path,string name,string time,string thumbPath,string filesize,string drm,string vv_idx,string vf_idx);
    private delegate void IOSVINFOENDCB(int tag,int count);

    public int pageCount;
    public int tag;
    public bool bLoading;
    /// <summary>
    /// Maps tags to loaders. Each request registers its loader under its tag, so the callbacks go to
    /// the loader that requested with it last.
    /// </summary>
    static Dictionary<int,iOSLoader> m_pool = new Dictionary<int, iOSLoader>();
    [DllImport ("__Internal")] 
    static extern void iOS_requestData (int tag,IOSVINFOCB cb,IOSVINFOENDCB endcb,int startIndex,int listCount, string key, int vv_idx);

    public int numberOfVideos;
	public List<VIDEO_INFO> info = new List<VIDEO_INFO>();
    
    public void Request(EIOSLOADER tag, int startIndex, int count)
    {
        m_pool[(int)tag] = this;

        this.bLoading = true;
        info.Clear();
        // This overload sends no search key and a vv_idx of zero.
        iOS_requestData((int)tag,VideoInfoCB,VideoInfoEndCB,startIndex,count,null, 0);
        CheckCallback();
    }
    public void Request(EIOSLOADER tag, int startIndex, int count, string key, int vv_idx = 0)
    {
        m_pool[(int)tag] = this;

        this.bLoading = true;
        info.Clear();
		iOS_requestData((int)tag, VideoInfoCB, VideoInfoEndCB, startIndex, count, key, vv_idx);
        CheckCallback();
    }

    private void CheckCallback()
    {
        StartCoroutine(CheckPluginCallBack());
    }
    IEnumerator CheckPluginCallBack()
    {
        // Waits one frame before the first check of bLoading.
        yield return null;
        while (true)
        {
            if (bLoading)
            {
                yield return null;
            }
            else
            {
                if (ReceiveItem != null)
                {
                    for (int i = 0; i < info.Count; ++i)
                        ReceiveItem.Invoke(info[i]);
                }
                Finish();
                info.Clear();
                break;
            }
        }
    }

    /// <summary>
    /// Native code calls this static method directly; under AOT on iOS such callbacks must be
    /// static and carry this attribute. Callbacks for an unregistered tag are ignored.
    /// </summary>
    [MonoPInvokeCallback(typeof(IOSVINFOENDCB))]
    public static void VideoInfoEndCB(int tag,int count)
    {
        if (m_pool.ContainsKey(tag))
        {
            iOSLoader p = m_pool[tag];
            p.numberOfVideos = count;
            p.bLoading = false;
            
        }
        else
        {
            
        }
    }

    [MonoPInvokeCallback(typeof(IOSVINFOCB))]
    public static void VideoInfoCB(int tag,string path, string name, string time, string thumbPath, string filesize, string drm, string vv_idx, string vf_idx)
    {
        if (m_pool.ContainsKey(tag))
        {
            iOSLoader p = m_pool[tag];
            var i = new VIDEO_INFO();
            i.orgPath = path;
            // orgPath keeps the string as received, and path holds its absolute URI form.
            Uri uri = new Uri(path);
            string uriString = uri.AbsoluteUri;
            i.path = uriString;
            i.name = name;
            i.time = time;
			i.thumbPath = thumbPath;
			i.filesize = filesize;
			i.drm = drm;
			i.vv_idx = vv_idx;
			i.vf_idx = vf_idx;

            p.info.Add(i);
        }
        else
        {
            
        }
    }
}
