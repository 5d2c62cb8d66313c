/*
 * Switches the video output layout between left-right, right-left, up-down, down-up and single
 * view by rewriting the texture tiling and offset of eight cached video materials, and keeps
 * lens-distortion handling in step with the menu. Start launches a coroutine that waits until
 * VideoMediaPlayer.instance.Videos entries 0 to 7 and their renderers exist, then caches even
 * entries in LeftObject and odd ones in RightObject. SetOutput stores the chosen code in static
 * nowState and in DataBundle, and SetOutputProcess turns nowState into tiling. Reverse, MenuOn and
 * MenuOff also act on nowState. Apart from SetOutputProcess, none of these private handlers is
 * called inside the class; Unity's SendMessage can invoke private methods by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class OutputControl : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared across instances and readable from other classes; it is null until
    /// assigned and may hold any code passed to SetOutput, not only the five the switches handle.
    /// </summary>
    public static string nowState; // 目前輸出格式狀態
    /// <summary>
    /// Loop counter kept as a field and reused by every loop in SetOutputProcess; SetScreenRateUI
    /// and SetMovieQualityUI declare a local i that hides it.
    /// </summary>
    int i = 0;
    /// <summary>
    /// Materials of Videos 0, 2, 4 and 6, in that order; element 2 (Videos[4]) is given different
    /// tiling from the others in every layout.
    /// </summary>
    private Material[] LeftObject;
    /// <summary>
    /// Materials of Videos 1, 3, 5 and 7; element 2 (Videos[5]) is likewise treated apart.
    /// </summary>
    private Material[] RightObject;
    private GameObject Control;

    void Start()
    {
        // GameObject.Find returns null when no active object has this name, and the SendMessage in
        // MenuOn would then throw.
        Control = GameObject.Find("Control");
        LeftObject = new Material[4];
        RightObject = new Material[4];
        StartCoroutine("Co_Init_LBObject");
    }

    /// <summary>初始化左右格式</summary>
    IEnumerator Co_Init_LBObject()
    {
        yield return null;
        while (true)
        {
            // Polls once per frame until all eight entries and their Renderers exist. Until this
            // loop breaks, both arrays hold nulls and SetOutputProcess would throw on them; if an
            // entry never appears, the coroutine waits forever.
            if (VideoMediaPlayer.instance.Videos[0] == null ||
                VideoMediaPlayer.instance.Videos[2] == null ||
                VideoMediaPlayer.instance.Videos[4] == null ||
                VideoMediaPlayer.instance.Videos[6] == null ||
                VideoMediaPlayer.instance.Videos[1] == null ||
                VideoMediaPlayer.instance.Videos[3] == null ||
                VideoMediaPlayer.instance.Videos[5] == null ||
                VideoMediaPlayer.instance.Videos[7] == null ||
                VideoMediaPlayer.instance.Videos[0].GetComponent<Renderer>() == null ||
                VideoMediaPlayer.instance.Videos[2].GetComponent<Renderer>() == null ||
                VideoMediaPlayer.instance.Videos[4].GetComponent<Renderer>() == null ||
                VideoMediaPlayer.instance.Videos[6].GetComponent<Renderer>() == null ||
                VideoMediaPlayer.instance.Videos[1].GetComponent<Renderer>() == null ||
                VideoMediaPlayer.instance.Videos[3].GetComponent<Renderer>() == null ||
                VideoMediaPlayer.instance.Videos[5].GetComponent<Renderer>() == null ||
                VideoMediaPlayer.instance.Videos[7].GetComponent<Renderer>() == null)
            {
                yield return null;
                continue;
            }
            // Renderer.material hands back that renderer's own material instance, so tiling set
            // later through these references affects only that video object.
            LeftObject[0] = VideoMediaPlayer.instance.Videos[0].GetComponent<Renderer>().material;
            LeftObject[1] = VideoMediaPlayer.instance.Videos[2].GetComponent<Renderer>().material;
            LeftObject[2] = VideoMediaPlayer.instance.Videos[4].GetComponent<Renderer>().material;
            LeftObject[3] = VideoMediaPlayer.instance.Videos[6].GetComponent<Renderer>().material;

            RightObject[0] = VideoMediaPlayer.instance.Videos[1].GetComponent<Renderer>().material;
            RightObject[1] = VideoMediaPlayer.instance.Videos[3].GetComponent<Renderer>().material;
            RightObject[2] = VideoMediaPlayer.instance.Videos[5].GetComponent<Renderer>().material;
            RightObject[3] = VideoMediaPlayer.instance.Videos[7].GetComponent<Renderer>().material;
            break;
        }
    }

    /// <summary>
    /// Every entry needs a ScreenRate component, or GetComponent returns null and the Refresh call
    /// throws.
    /// </summary>
    public List<GameObject> ScreenRateList = new List<GameObject>();
    /// <summary>設定UI顯示</summary>
    private void SetScreenRateUI()
    {
        for (int i = 0; i < ScreenRateList.Count; i++)
        {
            ScreenRateList[i].GetComponent<ScreenRate>().Refresh();
        }
    }

    /// <summary>
    /// Every entry needs a SettingQuality component. MenuOn sends the SetMovieQualityUI message to
    /// Control, which reaches this method only if this component is on that object.
    /// </summary>
    public List<GameObject> MovieQualityList = new List<GameObject>();
    /// <summary> 設定影片品質按鈕</summary>
    private void SetMovieQualityUI()
    {
        for (int i = 0; i < MovieQualityList.Count; i++)
        {
            MovieQualityList[i].GetComponent<SettingQuality>().Refresh();
        }
    }

    /// <summary> 實際設定輸出格式(點鏡頭圖 / 顯示 / 隱藏)(實際做動在的那個東西)</summary>
    /// <param name="bSetting">true:顯示設定 / false:點鏡頭圖</param>
    private void SetOutputProcess(bool bSetting)
    {
        // Each case selects part of the frame through "_MainTex" scale and offset: the sampled u
        // range runs from offset.x to offset.x + scale.x, and v likewise with y. With bSetting
        // true, both eyes sample the same part; with false, each eye gets its own half. A null or
        // unlisted nowState matches no case and leaves the materials as they were.
        switch (nowState)
        {
            case "LR":
                VideoMediaPlayer.instance.SpriteSetting("vcon_lr_on", GameObject.Find("ScreenLR"));
                VideoMediaPlayer.instance.SpriteSetting("vcon_rl_off", GameObject.Find("ScreenReverseLR"));
                if (bSetting)
                {
                    // With the menu open, both eyes sample u from 0 to 0.5.
                    for (i = 0; i < 4; i++)
                    {
                        LeftObject[i].SetTextureScale("_MainTex", new Vector2(0.5f, 1));
                        LeftObject[i].SetTextureOffset("_MainTex", new Vector2(0, 0));

                        RightObject[i].SetTextureScale("_MainTex", new Vector2(0.5f, 1));
                        RightObject[i].SetTextureOffset("_MainTex", new Vector2(0, 0));
                    }
                    // This runs after the loop and overrides it for element 2, which then samples
                    // the full width, u 0 to 1.
                    LeftObject[2].SetTextureScale("_MainTex", new Vector2(1, 1));
                    LeftObject[2].SetTextureOffset("_MainTex", new Vector2(0, 0));
                    RightObject[2].SetTextureScale("_MainTex", new Vector2(1, 1));
                    RightObject[2].SetTextureOffset("_MainTex", new Vector2(0, 0));
                }
                else
                {
                    // During playback the left eye gets u 0 to 0.5 and the right eye u 0.5 to 1.
                    // For example, a 3840-pixel-wide frame gives each eye 1920 pixels.
                    for (i = 0; i < 4; i++)
                    {
                        LeftObject[i].SetTextureScale("_MainTex", new Vector2(0.5f, 1));
                        LeftObject[i].SetTextureOffset("_MainTex", new Vector2(0, 0));

                        RightObject[i].SetTextureScale("_MainTex", new Vector2(0.5f, 1));
                        RightObject[i].SetTextureOffset("_MainTex", new Vector2(0.5f, 0));
                    }
                    LeftObject[2].SetTextureScale("_MainTex", new Vector2(1, 1));
                    LeftObject[2].SetTextureOffset("_MainTex", new Vector2(0, 0));
                    RightObject[2].SetTextureScale("_MainTex", new Vector2(1, 1));
                    RightObject[2].SetTextureOffset("_MainTex", new Vector2(-0.5f, 0));
                }
                VideoMediaPlayer.instance.VideoCameraPosition(true);
                break;

            // The texture settings here match LR exactly; only the swapped sprite pair and the
            // false argument to VideoCameraPosition differ.
            case "RL":
                VideoMediaPlayer.instance.SpriteSetting("vcon_lr_off", GameObject.Find("ScreenLR"));
                VideoMediaPlayer.instance.SpriteSetting("vcon_rl_on", GameObject.Find("ScreenReverseLR"));
                if (bSetting)
                {
                    for (i = 0; i < 4; i++)
                    {
                        LeftObject[i].SetTextureScale("_MainTex", new Vector2(0.5f, 1));
                        LeftObject[i].SetTextureOffset("_MainTex", new Vector2(0, 0));

                        RightObject[i].SetTextureScale("_MainTex", new Vector2(0.5f, 1));
                        RightObject[i].SetTextureOffset("_MainTex", new Vector2(0, 0));
                    }
                    LeftObject[2].SetTextureScale("_MainTex", new Vector2(1, 1));
                    LeftObject[2].SetTextureOffset("_MainTex", new Vector2(0, 0));
                    RightObject[2].SetTextureScale("_MainTex", new Vector2(1, 1));
                    RightObject[2].SetTextureOffset("_MainTex", new Vector2(0, 0));
                }
                else
                {
                    for (i = 0; i < 4; i++)
                    {
                        LeftObject[i].SetTextureScale("_MainTex", new Vector2(0.5f, 1));
                        LeftObject[i].SetTextureOffset("_MainTex", new Vector2(0, 0));

                        RightObject[i].SetTextureScale("_MainTex", new Vector2(0.5f, 1));
                        RightObject[i].SetTextureOffset("_MainTex", new Vector2(0.5f, 0));
                    }
                    LeftObject[2].SetTextureScale("_MainTex", new Vector2(1, 1));
                    LeftObject[2].SetTextureOffset("_MainTex", new Vector2(0, 0));
                    RightObject[2].SetTextureScale("_MainTex", new Vector2(1, 1));
                    RightObject[2].SetTextureOffset("_MainTex", new Vector2(-0.5f, 0));
                }
                VideoMediaPlayer.instance.VideoCameraPosition(false);
                break;

            // Up-down layouts split along v with scale.y 0.5, and they call VideoCameraPosition
            // before the sprites rather than after the tiling.
            case "UD":
                VideoMediaPlayer.instance.VideoCameraPosition(true);
                VideoMediaPlayer.instance.SpriteSetting("vcon_ud_on", GameObject.Find("ScreenUD"));
                VideoMediaPlayer.instance.SpriteSetting("vcon_du_off", GameObject.Find("ScreenReverseUD"));
                if (bSetting)
                {
                    for (i = 0; i < 4; i++)
                    {
                        LeftObject[i].SetTextureScale("_MainTex", new Vector2(1, 0.5f));
                        LeftObject[i].SetTextureOffset("_MainTex", new Vector2(0f, 0.5f));

                        RightObject[i].SetTextureScale("_MainTex", new Vector2(1, 0.5f));
                        RightObject[i].SetTextureOffset("_MainTex", new Vector2(0f, 0.5f));
                    }
                    // Element 2 doubles the horizontal tiling and shifts it by -1, so it samples u
                    // from -1 to 1 while keeping the half-height v slice.
                    LeftObject[2].SetTextureScale("_MainTex", new Vector2(2f, 0.5f));
                    LeftObject[2].SetTextureOffset("_MainTex", new Vector2(-1f, 0.5f));
                    RightObject[2].SetTextureScale("_MainTex", new Vector2(2f, 0.5f));
                    RightObject[2].SetTextureOffset("_MainTex", new Vector2(-1f, 0.5f));
                }
                else
                {
                    for (i = 0; i < 4; i++)
                    {
                        LeftObject[i].SetTextureScale("_MainTex", new Vector2(1, 0.5f));
                        LeftObject[i].SetTextureOffset("_MainTex", new Vector2(0f, 0f));

                        RightObject[i].SetTextureScale("_MainTex", new Vector2(1, 0.5f));
                        RightObject[i].SetTextureOffset("_MainTex", new Vector2(0f, 0.5f));
                    }
                    LeftObject[2].SetTextureScale("_MainTex", new Vector2(2f, 0.5f));
                    LeftObject[2].SetTextureOffset("_MainTex", new Vector2(-1f, 0f));
                    RightObject[2].SetTextureScale("_MainTex", new Vector2(2f, 0.5f));
                    RightObject[2].SetTextureOffset("_MainTex", new Vector2(-1f, 0.5f));
                }
                break;

            case "DU":
                VideoMediaPlayer.instance.VideoCameraPosition(true);
                VideoMediaPlayer.instance.SpriteSetting("vcon_ud_off", GameObject.Find("ScreenUD"));
                VideoMediaPlayer.instance.SpriteSetting("vcon_du_on", GameObject.Find("ScreenReverseUD"));
                if (bSetting)
                {
                    for (i = 0; i < 4; i++)
                    {
                        LeftObject[i].SetTextureScale("_MainTex", new Vector2(1, 0.5f));
                        LeftObject[i].SetTextureOffset("_MainTex", new Vector2(0, 0.5f));

                        RightObject[i].SetTextureScale("_MainTex", new Vector2(1, 0.5f));
                        RightObject[i].SetTextureOffset("_MainTex", new Vector2(0, 0.5f));
                    }
                    LeftObject[2].SetTextureScale("_MainTex", new Vector2(2f, 0.5f));
                    LeftObject[2].SetTextureOffset("_MainTex", new Vector2(-1f, 0.5f));
                    RightObject[2].SetTextureScale("_MainTex", new Vector2(2f, 0.5f));
                    RightObject[2].SetTextureOffset("_MainTex", new Vector2(-1f, 0.5f));
                }
                else
                {
                    for (i = 0; i < 4; i++)
                    {
                        // DU swaps the playing halves of UD: the left eye samples v 0.5 to 1 and
                        // the right eye v 0 to 0.5.
                        LeftObject[i].SetTextureScale("_MainTex", new Vector2(1, 0.5f));
                        LeftObject[i].SetTextureOffset("_MainTex", new Vector2(0, 0.5f));

                        RightObject[i].SetTextureScale("_MainTex", new Vector2(1, 0.5f));
                        RightObject[i].SetTextureOffset("_MainTex", new Vector2(0f, 0f));
                    }
                    LeftObject[2].SetTextureScale("_MainTex", new Vector2(2f, 0.5f));
                    LeftObject[2].SetTextureOffset("_MainTex", new Vector2(-1f, 0.5f));
                    RightObject[2].SetTextureScale("_MainTex", new Vector2(2f, 0.5f));
                    RightObject[2].SetTextureOffset("_MainTex", new Vector2(-1f, 0f));
                }
                break;

            // Single view ignores bSetting. Every material samples the whole frame, except element
            // 2, which uses u from -1 to 1 as in the up-down cases.
            case "Normal":
                VideoMediaPlayer.instance.VideoCameraPosition(true);
                VideoMediaPlayer.instance.SpriteSetting("vcon_single_on", GameObject.Find("ScreenNormal"));
                for (i = 0; i < 4; i++)
                {
                    LeftObject[i].SetTextureScale("_MainTex", new Vector2(1, 1));
                    LeftObject[i].SetTextureOffset("_MainTex", new Vector2(0, 0));

                    RightObject[i].SetTextureScale("_MainTex", new Vector2(1, 1));
                    RightObject[i].SetTextureOffset("_MainTex", new Vector2(0, 0));
                }
                LeftObject[2].SetTextureScale("_MainTex", new Vector2(2f, 1f));
                LeftObject[2].SetTextureOffset("_MainTex", new Vector2(-1f, 0f));

                RightObject[2].SetTextureScale("_MainTex", new Vector2(2f, 1f));
                RightObject[2].SetTextureOffset("_MainTex", new Vector2(-1f, 0f));
                break;
        }
    }

    /// <summary> (發送)設定螢幕輸出模式是、甚麼</summary>
    /// <param name="_Code">Code: 左右-LR | 右左-RL | 上下-UD | 下上-DU | 單畫面-Normal </param>
    private void SetOutput(string _Code)
    {
        // All five selector sprites are switched off first, so SetOutputProcess only needs to
        // switch on the one for the chosen code.
        VideoMediaPlayer.instance.SpriteSetting("vcon_single_off", GameObject.Find("ScreenNormal"));
        VideoMediaPlayer.instance.SpriteSetting("vcon_lr_off", GameObject.Find("ScreenLR"));
        VideoMediaPlayer.instance.SpriteSetting("vcon_ud_off", GameObject.Find("ScreenUD"));
        VideoMediaPlayer.instance.SpriteSetting("vcon_rl_off", GameObject.Find("ScreenReverseLR"));
        VideoMediaPlayer.instance.SpriteSetting("vcon_du_off", GameObject.Find("ScreenReverseUD"));

        // Any code other than LR, RL, UD and DU is recorded as EScreenSet.ONE, but nowState keeps
        // the raw string. For example, "normal" records ONE but matches no case in
        // SetOutputProcess, so the tiling stays unchanged.
        nowState = _Code;
        if (nowState == "LR")
        {
            DataBundle.m_eScreenSet = EScreenSet.LR;
        }
        else if (nowState == "RL")
        {
            DataBundle.m_eScreenSet = EScreenSet.RL;
        }
        else if (nowState == "UD")
        {
            DataBundle.m_eScreenSet = EScreenSet.UD;
        }
        else if (nowState == "DU")
        {
            DataBundle.m_eScreenSet = EScreenSet.DU;
        }
        else
        {
            DataBundle.m_eScreenSet = EScreenSet.ONE;
        }
        // The layout follows the menu's current visibility, so choosing a format while the menu is
        // open gives the shared-slice layout.
        SetOutputProcess(AllObjectAction.isShowSetting);
    }

    /// <summary> 反向(只跟左右十字、上下十字有關)</summary>
    private void Reverse()
    {
        // Only flips nowState and the two sprites. It neither retiles the materials nor updates
        // DataBundle.m_eScreenSet, so the reversal takes effect at the next SetOutputProcess call,
        // such as from MenuOff or MenuOn.
        switch (nowState)
        {
            case "LR":
                nowState = "RL";
                VideoMediaPlayer.instance.SpriteSetting("vcon_lr_off", GameObject.Find("ScreenLR"));
                VideoMediaPlayer.instance.SpriteSetting("vcon_rl_on", GameObject.Find("ScreenReverseLR"));
                break;

            case "RL":
                nowState = "LR";
                VideoMediaPlayer.instance.SpriteSetting("vcon_lr_on", GameObject.Find("ScreenLR"));
                VideoMediaPlayer.instance.SpriteSetting("vcon_rl_off", GameObject.Find("ScreenReverseLR"));
                break;

            case "UD":
                nowState = "DU";
                VideoMediaPlayer.instance.SpriteSetting("vcon_ud_off", GameObject.Find("ScreenUD"));
                VideoMediaPlayer.instance.SpriteSetting("vcon_du_on", GameObject.Find("ScreenReverseUD"));
                break;

            case "DU":
                nowState = "UD";
                VideoMediaPlayer.instance.SpriteSetting("vcon_ud_on", GameObject.Find("ScreenUD"));
                VideoMediaPlayer.instance.SpriteSetting("vcon_du_off", GameObject.Find("ScreenReverseUD"));
                break;

            case "Normal":
                break;
        }
    }

    /// <summary> 隱藏Menu，顯示影片的地方</summary>
    private void MenuOff()
    {
        // The playing layout is applied first, and then the method chooses where lens distortion
        // is corrected.
        SetOutputProcess(false);
        // In CINEMA or PLANE mode, GvrViewer corrects in VR and nothing corrects outside VR; the
        // shader path stays off.
        if (DataBundle.m_eScreenMode == EScreen.CINEMA || DataBundle.m_eScreenMode == EScreen.PLANE)
        {
            if (DataBundle.m_ePlayerMode == EPLAYERMODE.VR)
            {
                GvrViewer.Instance.DistortionCorrection = GvrViewer.DistortionCorrectionMethod.Unity;
                VideoMediaPlayer.instance.ShaderDistortion = false;
            }
            else
            {
                GvrViewer.Instance.DistortionCorrection = GvrViewer.DistortionCorrectionMethod.None;
                VideoMediaPlayer.instance.ShaderDistortion = false;
            }
        }
        else
        {
            if (DataBundle.m_ePlayerMode == EPLAYERMODE.VR)
            {
                // In other screen modes, VR correction moves into the video shader only while a
                // video plays and VideoMediaPlayer is not unloading; otherwise GvrViewer's Unity
                // correction is used. In every branch, at most one of the two corrections is
                // active.
                if (DataBundle.isVideoPlay && !VideoMediaPlayer.isunLoading)
                {
                    GvrViewer.Instance.DistortionCorrection = GvrViewer.DistortionCorrectionMethod.None;
                    VideoMediaPlayer.instance.ShaderDistortion = true;
                }
                else
                {
                    GvrViewer.Instance.DistortionCorrection = GvrViewer.DistortionCorrectionMethod.Unity;
                    VideoMediaPlayer.instance.ShaderDistortion = false;
                }
            }
            else
            {
                GvrViewer.Instance.DistortionCorrection = GvrViewer.DistortionCorrectionMethod.None;
                VideoMediaPlayer.instance.ShaderDistortion = false;
            }
        }
    }

    /// <summary> 當Menu开啟時</summary>
    private void MenuOn()
    {
        // With the menu open, the shader correction is always off, and GvrViewer corrects only in
        // VR.
        if (DataBundle.m_ePlayerMode == EPLAYERMODE.VR)
        {
            GvrViewer.Instance.DistortionCorrection = GvrViewer.DistortionCorrectionMethod.Unity;
            VideoMediaPlayer.instance.ShaderDistortion = false;         
        }
        else
        {
            GvrViewer.Instance.DistortionCorrection = GvrViewer.DistortionCorrectionMethod.None;
            VideoMediaPlayer.instance.ShaderDistortion = false;
        }
        // With default options, SendMessage logs an error if nothing on Control has a
        // SetMovieQualityUI method.
        Control.SendMessage("SetMovieQualityUI");
        SetOutputProcess(true);
    }
}
