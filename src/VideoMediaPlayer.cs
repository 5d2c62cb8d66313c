/*
 * Drives video playback and the in-world player UI for both VR and flat 2D viewing. It wraps a
 * MediaPlayerCtrl, writes total, current and seek-preview times as hh:mm:ss into TextMesh labels,
 * and switches scene objects, camera and distortion settings between modes. Commands such as
 * MediaPlay, MediaPause and MediaUnLoad arrive by name through SendMessage on the object found as
 * "Control". The error and first-frame player callbacks only set flags, and FixedUpdate acts on
 * them, also running the post-unload wait, the pending 2D resize and a three-stage quality reload
 * timed by accumulated deltaTime. Start must run before the UI methods, because it caches the
 * label objects, the Control and Point objects, the original positions of Videos[0..7] and the
 * stick-state component.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


public class VideoMediaPlayer : MonoBehaviour
{
	/// <summary>
	/// Name passed to GameObject.Find to reach the object that receives the SendMessage commands;
	/// the instance getter searches for the same literal.
	/// </summary>
	public const string objectName = "Control";
    /// <summary>
    /// Static flag shared across classes. While true, FixedUpdate keeps the video muted until it
    /// has played past one second, OnEnd restarts playback instead of ending, ProcessForError shows
    /// its popup, and HideLoading and DuplicatedLogin treat the player as busy.
    /// </summary>
    public static bool isunLoading = false;
    public GameObject GoPanelPlayerMain = null;
    public MediaPlayerCtrl VideoMedia;

	/// <summary>
	/// One of the two groups FindList searches when SetTopFocus resets item colors; Start adds the
	/// object named PhoneVideoAndroid to it.
	/// </summary>
	public List<GameObject> MenuPhoneList = new List<GameObject>();
	public List<GameObject> MenuMypage = new List<GameObject>();
    /// <summary>
    /// Sprites keyed by name, filled once by loadSprites and read by SpriteSetting.
    /// </summary>
    public Dictionary<string, Sprite> dictSprites = new Dictionary<string, Sprite>();

    /// <summary>
    /// UI objects cached by name in Start. GameObject.Find yields null for a missing name, so the
    /// later text and SendMessage calls on them assume the scene contains each one.
    /// </summary>
    private GameObject totalTime = null;
    private GameObject nowTime = null;
	private GameObject targetTime = null;
	private GameObject nowName = null;
	private GameObject nowBar = null;
	private GameObject bufferBar = null;
	private GameObject Control = null;
    private GameObject Controlpoint = null;

	/// <summary>
	/// Scratch values shared by SetTotalTime, SetNowTime and the seek preview in FixedUpdate; each
	/// caller overwrites them before reading, so nothing carries over between calls.
	/// </summary>
	private int tempTotalSec;
	private int tempSec;
	private int tempMin;
	private int tempHour;
    private int SeekResult;
    /// <summary>
    /// Playback position in milliseconds saved by MediaQuality; the second and third reload stages
    /// seek back to it and compare against it.
    /// </summary>
    private int mediaNowTime;
    /// <summary>
    /// Stage flags for the quality reload started by MediaQuality; each stage clears its own flag
    /// in FixedUpdate.
    /// </summary>
    private bool qualityNext1, qualityNext2, qualityNext3;

	/// <summary>
	/// Last progress fraction that MediaNow sent to the now bar.
	/// </summary>
	private float temp;
    /// <summary>
    /// Seconds accumulated per stage since MediaQuality started the reload.
    /// </summary>
    private float qualityNextTime1, qualityNextTime2, qualityNextTime3;
    /// <summary>
    /// Fixed width for the plane video quads; the height follows the video aspect. For a 1920x1080
    /// video the height is 14 * 1080 / 1920 = 7.875, the same value as fDefRatio_Y.
    /// </summary>
    private float fDefRatioScale = 14.0f;
    private float fDefRatio_X = 14.0f, fDefRatio_Y = 7.875f;
    /// <summary>
    /// Native video size in pixels, stored by OriginScreenSize and zero until then.
    /// </summary>
    private Vector2 vtOriScale = Vector2.zero;
    /// <summary>
    /// Built by OnVideoError and shown by ProcessForError.
    /// </summary>
    private string errorMessage = string.Empty;

    private string tempstrSec, tempstrMin, tempstrHour;
    private string beforeString;
    /// <summary>
    /// Cached hh:mm:ss total. Empty means MediaNow must compute it again: MediaPlay clears it, and
    /// SetTotalTime leaves it empty while the duration is under one second, so the total is retried
    /// on every MediaNow call until the media reports a length.
    /// </summary>
    private string m_StrTotalTime = string.Empty;
    /// <summary>
    /// Local positions of Videos[0..7] captured in Start; VideoRePostion puts the objects back at
    /// them after an unload or a quality reload.
    /// </summary>
    private Vector3[] videoOriginPos;
	/// <summary>
	/// White color whose alpha is switched between 0 and 1 to hide or show the pointer object;
	/// CloseSetting and ProcessForError change this shared field.
	/// </summary>
	private Color tempColor;

    /// <summary>
    /// Needs at least eight entries, because Start and VideoRePostion index 0 to 7. The even
    /// entries 0, 2, 4 and 6 are toggled together, entry 1 is the quad sized for 2D, and entries 4
    /// and 5 swap camera layers 8 and 9.
    /// </summary>
    public GameObject[] Videos = null;

    public GameObject VideoPlane = null;
    public GameObject VideoCinema = null;
    public GameObject VideoHalf = null;
    public GameObject VideoSphere = null;
    public GameObject TextCover = null;
    public GameObject TextCover2 = null;
    public GameObject LanguageSetting = null;
    public GameObject TopFocus = null;
    public GameObject LanguageFocus = null;

    public GameObject AlertBox = null;
    public GameObject BottomCenterMenu = null;
    public GameObject DialogBox = null;
    public GameObject MovieEndBox = null;

    public GameObject ResMain = null;

    public Material defaultMaterial = null;

    /// <summary>
    /// Found in Start; popups and the loading indicator are reported to it.
    /// </summary>
    private csStickState m_ComStickState;

    public GameObject VideoScrenGo = null;

    public GameObject CalibrationGo = null;

    /// <summary>
    /// Serialized backing value for ShaderDistortion.
    /// </summary>
    [SerializeField] bool bShaderDistortion;
    public bool ShaderDistortion
    {
        get { return bShaderDistortion;  }
        set
        {
            // The early return skips the global shader write when the value does not change.
            if (bShaderDistortion == value)
                return;

            bShaderDistortion = value;
            // Sets the shader-wide integer _ISShaderDistortion to 1 or 0, so every shader reading
            // it sees the same mode.
            if (bShaderDistortion)
                Shader.SetGlobalInt("_ISShaderDistortion", 1);
            else
                Shader.SetGlobalInt("_ISShaderDistortion", 0);
        }
    }

    private static VideoMediaPlayer __instance;

    /// <summary>
    /// Returns the component that Awake cached. Before any Awake has run, it searches for the
    /// object named Control and takes its VideoMediaPlayer, which throws a null reference exception
    /// if that object is absent.
    /// </summary>
    public static VideoMediaPlayer instance
    {
        get
        {
            if (__instance == null)
            {
                GameObject ControlObject = GameObject.Find("Control");
                __instance = ControlObject.GetComponent<VideoMediaPlayer>();
            }
            return __instance;
        }
    }

    /// <summary>
    /// Registers this component as the instance before any Start runs. It then activates the
    /// calibration object, either the one assigned in the Inspector or one found by the name
    /// Calibration, and does nothing if neither exists.
    /// </summary>
    void Awake()
    {
        __instance = this;        
        if (CalibrationGo != null)
        {
            CalibrationGo.SetActive(true);
        }
        else
        {
            CalibrationGo = GameObject.Find("Calibration");
            if (CalibrationGo != null)
                CalibrationGo.SetActive(true);
        }

    }

    /// <summary>
    /// True on LAN/Wi-Fi or mobile data reachability, false when Unity reports NotReachable.
    /// </summary>
    public bool NetCheck()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ||
                    Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private GameObject m_ObjVideoPlane = null;
    private bool bIsVertical = false;
    /// <summary>
    /// bIsVertical is set by OriginScreenSize, and false is returned while no player is assigned.
    /// </summary>
    public bool IsVerticalMovie()
    {
        if (VideoMedia == null)
            return false;

        return bIsVertical;
    }
    /// <summary>
    /// Gives the quad size for the last measured video, with the width fixed at fDefRatioScale. For
    /// a 1080x1920 portrait video it returns (14, 14 * 1920 / 1080 ≈ 24.89).
    /// </summary>
    public Vector2 GetVideoOriScale()
    {
        if (VideoMedia == null)
            return Vector2.zero;

        float fWidth = vtOriScale.x;
        float fHeight = vtOriScale.y;

        float fDiv = fDefRatioScale;
        float fRatioY = fDiv * fHeight / fWidth;
        return new Vector2(fDiv, fRatioY);
    }

    /// <summary>
    /// Fits every VideoCopyTexture under VideoPlane to the video's aspect ratio. Outside PLANE mode
    /// it returns true without changing anything. It returns false when VideoPlane is not found or
    /// the player reports a width or height of zero or less, which leaves vtOriScale and
    /// bIsVertical unchanged.
    /// </summary>
    public bool OriginScreenSize()
    {
        if (DataBundle.m_eScreenMode != EScreen.PLANE)
            return true;

        bool bResult = false;
        // The found plane is kept in m_ObjVideoPlane, so the scene search runs only until it first
        // succeeds.
        if (m_ObjVideoPlane == null)
            m_ObjVideoPlane = GameObject.Find("VideoPlane");

        GameObject objVideo = m_ObjVideoPlane;
        if (objVideo == null)
            return false;

        float fVideoWidth = VideoMedia.Call_GetVideoWidth();
        float fVideoHeight = VideoMedia.Call_GetVideoHeight();
        if (fVideoWidth <= 0 || fVideoHeight <= 0)
            return false;

        vtOriScale = new Vector2(fVideoWidth, fVideoHeight);

        float fDiv = fDefRatioScale;
        float fRatioX = fDiv;
        float fRatioY = fDiv * fVideoHeight / fVideoWidth;
        // Equal width and height count as vertical, because only width > height counts as
        // horizontal.
        bIsVertical = (fVideoWidth > fVideoHeight) ? false : true;
        
        VideoCopyTexture[] copyTex = objVideo.transform.GetComponentsInChildren<VideoCopyTexture>();
        // GetComponentsInChildren returns an empty array rather than null, so the result is true
        // whenever the plane exists and the size is valid, even with no quads under it.
        if (copyTex != null)
        {
            for (int i = 0; i < copyTex.Length; ++i)
            {
                copyTex[i].transform.localScale = new Vector3(fRatioX, fRatioY, 1);
            }

            bResult = true;
        }

        return bResult;
    }

    /// <summary>
    /// Builds dictSprites from the SettingSprite resources folder and from ResMain's children,
    /// gives every SpriteRenderer under AllObject the default material, then destroys ResMain.
    /// Dictionary.Add throws on a repeated key, so sprite names must be unique across both sources.
    /// ResMain is gone afterwards, so this can run only once.
    /// </summary>
    private void loadSprites()
    {
        Sprite[] sprites = Resources.LoadAll<Sprite>("SettingSprite");
        for (int i = 0; i < sprites.Length; i++)
        {
            dictSprites.Add(sprites[i].name, sprites[i]);
        }

        SpriteRenderer[] renderers = GameObject.Find("AllObject").GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material = defaultMaterial;
        }


        // Children without a SpriteRenderer are still deactivated; only those with one are
        // registered.
        for (int i = 0; i < ResMain.transform.childCount; i++)
        {
            GameObject temp = ResMain.transform.GetChild(i).gameObject;
            SpriteRenderer tempSprite = temp.GetComponent<SpriteRenderer>();
            if (tempSprite != null)
                dictSprites.Add(temp.name, tempSprite.sprite);
            temp.SetActive(false);
        }

        ResMain.SetActive(false);
        // ResMain is removed at once, and the sprite references copied into dictSprites above stay
        // in use.
        DestroyImmediate(ResMain);
    }

    /// <summary>
    /// Returns null and leaves go untouched when the name is unknown. Otherwise it sets go's sprite
    /// and material and returns the sprite, which requires go to have a SpriteRenderer.
    /// </summary>
    public Sprite SpriteSetting(string name, GameObject go)
    {
        if (dictSprites.ContainsKey(name) == false)
        {
            return null;
        }

        go.GetComponent<SpriteRenderer>().sprite = dictSprites[name];
        go.GetComponent<SpriteRenderer>().material = defaultMaterial;
        return dictSprites[name];
    }

    public void SetBottomCenterMen(bool isActive)
    {
        if (BottomCenterMenu == null)
        {
            return;
        }
        BottomCenterMenu.SetActive(isActive);
    }

    public void SetLanguageFocus()
    {
        if (LanguageFocus == null)
        {
            return;
        }
    }

    /// <summary>
    /// Returns the menu group that holds go, either as a member or as the parent of a direct child
    /// with go's name. MenuPhoneList is checked before OnlineBundle's CatGoList, and null is
    /// returned when neither holds it.
    /// </summary>
    List<GameObject> FindList(GameObject go)
    {
        bool isFind = false;
        foreach (GameObject model in MenuPhoneList)
        {
            if (model == go)
            {
                isFind = true;
                break;
            }
            if (model.transform.FindChild(go.name) != null)
            {
                isFind = true;
                break;
            }
        }
        if (isFind)
        {
            return MenuPhoneList;
        }

        foreach (GameObject model in OnlineBundle.instance.CatGoList)
        {
            if (model == go)
            {
                isFind = true;
                break;
            }
            if (model.transform.FindChild(go.name) != null)
            {
                isFind = true;
                break;
            }
        }

        if (isFind)
        {
            return OnlineBundle.instance.CatGoList;
        }
        return null;
    }

    /// <summary>
    /// Shows or hides the focus marker and, when given a target, moves the marker there. It then
    /// resets every item in the target's group to white and tints the target and its direct
    /// children with DataBundle.focusColor. The reset has to run first, because the target is
    /// usually a member of the group and would otherwise be whitened again. The recoloring happens
    /// even when isActive is false.
    /// </summary>
    public void SetTopFocus(bool isActive, Transform trans)
    {
        if (TopFocus == null)
        {
            return;
        }
        TopFocus.SetActive(isActive);

        if (trans == null)
        {
            return;
        }

        TopFocus.transform.position = trans.position;

        //각각의 메뉴 비활성화
        List<GameObject> Obj = FindList(trans.gameObject);
        if (Obj != null)
        {
            foreach (GameObject model in Obj)
            {
                // Items without their own Renderer are reset through their direct children
                // instead.
                if (model.GetComponent<Renderer>() != null && model.GetComponent<Renderer>().material != null)
                {
                    model.GetComponent<Renderer>().material.color = Color.white;
                }
                else
                {
                    for (int i = 0; i < model.transform.childCount; i++)
                    {
                        GameObject temp = model.transform.GetChild(i).gameObject;
                        if (temp.GetComponent<Renderer>() != null && temp.GetComponent<Renderer>().material != null)
                        {
                            temp.GetComponent<Renderer>().material.color = Color.white;
                        }
                    }
                }
            }
        }
        if (trans.gameObject.GetComponent<Renderer>() != null && trans.gameObject.GetComponent<Renderer>().material != null)
        {
            trans.gameObject.GetComponent<Renderer>().material.color = DataBundle.focusColor;
        }

        for (int i = 0; i < trans.childCount; i++)
        {
            GameObject temp = trans.GetChild(i).gameObject;
            if (temp.GetComponent<Renderer>() != null && temp.GetComponent<Renderer>().material != null)
            {
                temp.GetComponent<Renderer>().material.color = DataBundle.focusColor;
            }
        }
    }

    public void SetTextCover(bool isActive, Transform trans = null)
    {
        if (TextCover == null)
        {
            return;
        }
        TextCover.SetActive(isActive);
        if (trans != null)
            TextCover.transform.localPosition = trans.localPosition;

        // The setting icon shows icon_setting while the cover is visible and icon_setting_sel
        // while it is hidden; an unknown sprite name leaves the icon as it is.
        if (isActive == false)
        {
            instance.SpriteSetting("icon_setting_sel", LanguageSetting);
        }
        else
        {
            instance.SpriteSetting("icon_setting", LanguageSetting);
        }
    }

    /// <summary>
    /// Whitens whichever of the three setting tabs is not parent, tints parent with the focus
    /// color, and places the cover 0.2 units above parent. Each tab must exist in the scene with a
    /// Renderer. The cover is moved even when isActive is false.
    /// </summary>
    public void SetTextCover2(bool isActive, Transform parent)
    {
        if (TextCover2 == null)
        {
            return;
        }

        //다른 메뉴 비활성화
        if (parent.gameObject != GameObject.Find("SettingPlayer"))
        {
            GameObject.Find("SettingPlayer").GetComponent<Renderer>().material.color = Color.white;
        }
        if (parent.gameObject != GameObject.Find("SettingScreen"))
        {
            GameObject.Find("SettingScreen").GetComponent<Renderer>().material.color = Color.white;
        }
        if (parent.gameObject != GameObject.Find("SettingSubtitle"))
        {
            GameObject.Find("SettingSubtitle").GetComponent<Renderer>().material.color = Color.white;
        }
		parent.gameObject.GetComponent<Renderer>().material.color = DataBundle.focusColor;

        TextCover2.SetActive(isActive);
        TextCover2.transform.position = parent.position + Vector3.up * 0.2f;
    }

    /// <summary>
    /// Opening scales the box to half size and hands the callbacks and the three texts to its
    /// DialogBox component; closing scales it to zero and calls SetClose. DialogBox must be
    /// assigned, because there is no null check.
    /// </summary>
    public void SetDialogBox(bool isActive, EyeButton.callback YesCB, EyeButton.callback NoCB, string t1, string t2, string t3)
    {
        DialogBox.SetActive(isActive);
        if (isActive)
        {
            DialogBox.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            DialogBox.GetComponent<DialogBox>().SetOpen(YesCB, NoCB, t1, t2, t3);
        }
        else
        {
            DialogBox.transform.localScale = Vector3.zero;
            DialogBox.GetComponent<DialogBox>().SetClose();
        }
    }

    /// <summary>
    /// Called by name through Invoke from SetAlertToast.
    /// </summary>
    private void HideToast() { SetAlertToast(false, string.Empty); }

    /// <summary>
    /// A toast is the alert box at 0.3 scale with its OK button shrunk to zero and its callback
    /// cleared; Invoke hides it again after 2 seconds. Passing false hides the box but leaves any
    /// pending HideToast scheduled.
    /// </summary>
    public void SetAlertToast(bool isActive, string message)
    {
        m_ComStickState.ShowPopup(isActive);
        AlertBox.gameObject.SetActive(isActive);
        if (isActive)
        {
            AlertBox.gameObject.transform.localScale = new Vector3(0.3f, 0.3f, 1);
            AlertBox.transform.FindChild("Text_alert").GetComponent<TextMesh>().text = message;
            AlertBox.transform.FindChild("alert_ok").localScale = Vector3.zero;
            AlertBox.transform.FindChild("alert_ok/Text").GetComponent<Alert>().m_callback = null;
            Invoke("HideToast", 2.0f);
        }


    }

    /// <summary>
    /// The two states are inverted: the loading indicator shows while focus is disabled and hides
    /// while it is enabled.
    /// </summary>
    public void FocusEnable(bool bEnable)
    {
        if (bEnable)
        {
            m_ComStickState.ShowLoading(false);
        }
        else
        {
            m_ComStickState.ShowLoading(true);
        }
    }

    /// <summary>
    /// A popup uses 0.5 scale and a visible OK button that carries delegateCB. Hiding it also
    /// scales the box to zero.
    /// </summary>
    public void SetAlertPopup(bool isActive, string message, EyeButton.callback delegateCB = null)
    {
        // Cancels a pending toast timer, which would otherwise close this popup when it fires.
        CancelInvoke("HideToast");
        m_ComStickState.ShowPopup(isActive);
        AlertBox.gameObject.SetActive(isActive);
        if (isActive)
        {
            AlertBox.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            AlertBox.transform.FindChild("Text_alert").GetComponent<TextMesh>().text = message;
            AlertBox.transform.FindChild("alert_ok").localScale = Vector3.one;
            AlertBox.transform.FindChild("alert_ok/Text").GetComponent<Alert>().m_callback = delegateCB;
        }
        else
        {
            AlertBox.transform.localScale = Vector3.zero;
        }

    }

    /// <summary>
    /// Bound to the end popup's toList button in Start; it closes the popup before asking LookList
    /// to go back to the list.
    /// </summary>
    void MovieEndToList()
    {
        SetMovieEndPopup(false);
        GameObject.Find("LookList").SendMessage("OnLookList");
    }

    /// <summary>
    /// Bound to the toReplay button; it closes the popup before restarting playback through
    /// MediaPlay on Control.
    /// </summary>
    void MovieEndToReplay()
    {
        SetMovieEndPopup(false);
        this.Control.SendMessage("MediaPlay");
    }

    /// <summary>
    /// Hides the settings panel and splash through Control and sets anti-aliasing to 0. While a
    /// video plays, it also stops any pending seek on the VTargetButton, hides the loading
    /// indicator and makes the pointer transparent, so a VTargetButton and a LoadingAim object must
    /// exist at that time.
    /// </summary>
    public void CloseSetting()
    {
        this.Control.SendMessage("HideObject", "Setting");
        this.Control.SendMessage("HideObject", "SplashBack");
        this.Control.SendMessage("MenuOff");
        AllObjectAction.isShowSetting = false;

        Quality(false);

        if (DataBundle.isVideoPlay)
        {
            VTargetButton vTargetButton = FindObjectOfType(typeof(VTargetButton)) as VTargetButton;
            vTargetButton.StopMediaSeekTo();

            GameObject LoadingAim = GameObject.Find("LoadingAim");
            LoadingAim.SendMessage("LoadingHide");
            tempColor.a = 0;
            this.Controlpoint.GetComponent<Renderer>().material.color = tempColor;
        }
    }

    /// <summary>
    /// Returns early when the box is already in the requested state, so the settings close and the
    /// menu messages are not sent twice. DataBundle.bMoviePlayEnd mirrors the box state. Showing
    /// the box closes settings, makes the pointer opaque and turns the menu on; hiding it scales
    /// the box to zero, makes the pointer transparent and turns the menu off.
    /// </summary>
    public void SetMovieEndPopup(bool isActive)
    {
        if (isActive == this.MovieEndBox.activeSelf)
        {
            return;
        }
        this.MovieEndBox.SetActive(isActive);
        DataBundle.bMoviePlayEnd = isActive;
        if (DataBundle.bMoviePlayEnd)
        {
			this.CloseSetting ();
			MovieEndBox.transform.localScale = Vector3.one;
			// This local shadows the tempColor field, which keeps its own alpha.
			Color tempColor = Color.white;
			tempColor.a = 1;
			this.Controlpoint.GetComponent<Renderer> ().material.color = tempColor;
			this.Control.SendMessage ("MenuOn");
		}
		else
		{
			MovieEndBox.transform.localScale = Vector3.zero;
			Color tempColor = Color.white;
			tempColor.a = 0;
			this.Controlpoint.GetComponent<Renderer> ().material.color = tempColor;
            this.Control.SendMessage("MenuOff");
        }
        
    }

    /// <summary>
    /// Set by the player's first-frame event and cleared on the next FixedUpdate.
    /// </summary>
    bool isFirstFrame = false;

    private void OnFirstFrameReady()
    {
        isFirstFrame = true;
    }

    private void OnReady()
    {

    }

    /// <summary>
    /// Assigned to VideoMedia.OnEnd by MediaPlay and detached by MediaUnLoad. During an unload
    /// wait, reaching the end restarts playback. For a non-looping video, 2D mode calls the
    /// player's OnEnd2d handler if one is set, and VR mode shows the end popup; looping videos do
    /// nothing here.
    /// </summary>
    private void OnEnd()
    {
        if (isunLoading)
        {
            this.MediaPlay();
            return;
        }

        if (VideoMedia.m_bLoop == false)
        {
            if (DataBundle.bVRMode == false)
            {
                if (VideoMedia.OnEnd2d != null)
                    VideoMedia.OnEnd2d();
            }
            else
                SetMovieEndPopup(true);
        }

    }

    private bool isError = false;
    private bool isFailTexture = false;
    /// <summary>
    /// Ignored outside VR mode. It only records the error, and FixedUpdate calls ProcessForError on
    /// its next step. The progressive-playback error code marks a texture failure, so the popup
    /// shows the video size instead of the error text.
    /// </summary>
    private void OnVideoError(MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra)
    {
        if (DataBundle.bVRMode == false)
            return;

        isError = true;

        errorMessage = LanguageChange.errorMessageOrigin + "\n" + errorCode.ToString();
        if (errorCode == MediaPlayerCtrl.MEDIAPLAYER_ERROR.MEDIA_ERROR_NOT_VALID_FOR_PROGRESSIVE_PLAYBACK)
            isFailTexture = true;
    }

    /// <summary>
    /// On: applies DataBundle.aniAliasing, switches distortion correction from None to Unity and
    /// turns shader distortion off. Off: only sets anti-aliasing to 0 and leaves the distortion
    /// settings as they are.
    /// </summary>
    public void Quality(bool on)
    {
        if (on)
        {
            QualitySettings.antiAliasing = DataBundle.aniAliasing;

            if (GvrViewer.Instance.DistortionCorrection == GvrViewer.DistortionCorrectionMethod.None)
            {
                GvrViewer.Instance.DistortionCorrection = GvrViewer.DistortionCorrectionMethod.Unity;
            }
            if (instance.ShaderDistortion == true)
            {
                instance.ShaderDistortion = false;
            }
        }
        else
        {
            QualitySettings.antiAliasing = 0;
        }
    }

    /// <summary>
    /// Runs only from FixedUpdate after an error. Unless an unload is in progress or a texture
    /// failure was recorded, it just reapplies quality. Otherwise it shows an alert and returns the
    /// scene to the main screen: it pauses and unloads the media, hides the four video surfaces,
    /// settings, player and splash, shows Main and BG, unlocks the screen and focuses the player
    /// tab.
    /// </summary>
    private void ProcessForError()
    {
        Quality(true);

        if (isunLoading || isFailTexture == true)
        {            
            if (isFailTexture)
            {
                isFailTexture = false;
                // The first line reads width x height, followed by a fixed message. The size is
                // read here, before MediaUnLoad is sent below.
                string strResolution = VideoMedia.Call_GetVideoWidth().ToString() + " x " + VideoMedia.Call_GetVideoHeight().ToString() + "\n지원하지 않는 해상도입니다.";
                instance.SetAlertPopup(true, strResolution);
            }
            else if (DataBundle.DataType == EDataType.ONLINE)
            {
                MovieJSON json = FindObjectOfType<MovieJSON>();
                if (json != null)
                {
                    instance.SetAlertPopup(true, errorMessage);
                }
                else
                {
                    instance.SetAlertPopup(true, errorMessage);
                }
            }
            else
            {
                instance.SetAlertPopup(true, errorMessage);
            }

            // Clearing the flag ends the unloading wait in FixedUpdate, so the success path there
            // cannot run after this failure.
            isunLoading = false;
            GameObject LoadingAim = GameObject.Find("LoadingAim");
            LoadingAim.SendMessage("LoadingHide");
            this.Control.SendMessage("MediaPause");
			this.Control.SendMessage ("HideObject", "VideoPlane");
			this.Control.SendMessage ("HideObject", "VideoCinema");
			this.Control.SendMessage ("HideObject", "VideoHalf");
			this.Control.SendMessage ("HideObject", "VideoSphere");
			this.Control.SendMessage ("HideObject", "Setting");
            this.Control.SendMessage("HideObject", "Player");
			this.Control.SendMessage ("HideObject", "SplashBack");
			this.Control.SendMessage ("ShowObject", "Main");
			this.Control.SendMessage ("ShowObject", "BG");
			
            DataBundle.isVideoPlay = false;
            this.Control.SendMessage("MediaUnLoad");
            this.Control.SendMessage("DefaultShowObject", "Lock");
            DataBundle.isScreenLock = false;

            instance.SetTextCover2(true, GameObject.Find("SettingPlayer").transform);
			GameObject.Find("AllObject").SendMessage("UnLockScreenAction");
			instance.SpriteSetting("icon_lock_no", GameObject.Find("LockScreen"));
			tempColor.a = 1;
			Controlpoint.GetComponent<Renderer> ().material.color = tempColor;

            // The stored follow-up action runs once and is then cleared, so a later error cannot
            // fire it again.
            if (MovieJSON.afterPlayMovie != null)
            {
                MovieJSON.afterPlayMovie();
                MovieJSON.afterPlayMovie = null;
            }
        }
    }

    /// <summary>
    /// Subscribes to the player's first-frame, ready and error events and caches the UI objects by
    /// name. Videos must hold at least eight entries. LanguageFocus is dropped when
    /// DataBundle.Version divided by 100 equals 1.
    /// </summary>
    private void Start()
    {
        m_ComStickState = FindObjectOfType<csStickState>();

        isFirstFrame = false;
        this.VideoMedia.OnVideoFirstFrameReady += OnFirstFrameReady;
        this.VideoMedia.OnReady += OnReady;
        this.VideoMedia.OnVideoError += OnVideoError;

		totalTime = GameObject.Find("TotalTime");
		nowTime = GameObject.Find("NowTime");
		targetTime = GameObject.Find("TargetTime");
		nowName = GameObject.Find("NowName");
		nowBar = GameObject.Find("NowBar");
		bufferBar = GameObject.Find("BufferBar");
        this.Control = GameObject.Find(VideoMediaPlayer.objectName);
        this.Controlpoint = GameObject.Find("Point");
        this.tempColor = Color.white;
        this.videoOriginPos = new Vector3[8];
        this.videoOriginPos[0] = this.Videos[0].transform.localPosition;
        this.videoOriginPos[1] = this.Videos[1].transform.localPosition;
        this.videoOriginPos[2] = this.Videos[2].transform.localPosition;
        this.videoOriginPos[3] = this.Videos[3].transform.localPosition;
        this.videoOriginPos[4] = this.Videos[4].transform.localPosition;
        this.videoOriginPos[5] = this.Videos[5].transform.localPosition;
        this.videoOriginPos[6] = this.Videos[6].transform.localPosition;
        this.videoOriginPos[7] = this.Videos[7].transform.localPosition;
        // Same starting layer split as VideoCameraPosition(true).
        Videos[4].layer = 9; //left
        Videos[5].layer = 8; //right
        tempTotalSec = 0;
        qualityNext1 = false;
        qualityNext2 = false;

        if(DataBundle.Version/100 == 1)
        {
            LanguageFocus = null;
        }       

        MenuPhoneList.Add(GameObject.Find("PhoneVideoAndroid"));

        // The sprite dictionary must be filled before SpriteSetting is used.
        loadSprites();

        // Binds the end-popup buttons, so MovieEndBox must contain children named toList and
        // toReplay, each with an EyeButton.
        MovieEndBox.transform.FindChild("toList").GetComponent<EyeButton>().SetDelegate(MovieEndToList);
        MovieEndBox.transform.FindChild("toReplay").GetComponent<EyeButton>().SetDelegate(MovieEndToReplay);
    }

    /// <summary>
    /// if true move To left
    /// false move To right
    /// </summary>
    public void VideoCameraPosition(bool isLeftRight)
    {
        // Only the layers of Videos[4] and Videos[5] change; they swap between 8 and 9.
        if (isLeftRight)
        {
            Videos[4].layer = 9;
            Videos[5].layer = 8;
        }
        else
        {
            Videos[4].layer = 8;
            Videos[5].layer = 9;
        }
    }

    /// <summary>
    /// The loop activates the even entries 0, 2, 4 and 6, because i steps by 2 while i &lt; 7. All
    /// four screen surfaces are then hidden.
    /// </summary>
    public void InitVideos()
    {
        for(int i = 0 ; i < 7 ; i = i + 2)
        {
            Videos[i].SetActive(true);
        }

        VideoPlane.SetActive(false);
        VideoCinema.SetActive(false);
        VideoHalf.SetActive(false);
        VideoSphere.SetActive(false);
    }    

    /// <summary>
    /// Switches between VR and flat playback. It hides loading, tells Control the mode as a string,
    /// toggles the even Videos entries, and sets camera projection and head tracking by screen
    /// mode. It then decides whether the 2D quad needs resizing, sizes Videos[1], shows or hides
    /// the flat player panel, and finally sets the player mode, distortion correction and the
    /// shader distortion flag.
    /// </summary>
    public void SetVRObject(bool bVRMode)
    {
		HideLoading ();

        GameObject.Find(VideoMediaPlayer.objectName).SendMessage("SetVRMode", bVRMode.ToString());

        for(int i = 0 ; i < 7 ; i = i + 2)
        {
            Videos[i].SetActive( bVRMode );
        }
        
        if (DataBundle.m_eScreenMode == EScreen.PLANE || DataBundle.m_eScreenMode == EScreen.CINEMA)
        {
            // 2D 영화보기 모드라면, 카메라 전환(Ortho<->FOV) 실시간 처리
            Camera.main.orthographic = !bVRMode;
            
            GameObject head = GvrViewer.Instance.transform.FindChild("Head").gameObject;
            head.GetComponent<GvrHead>().enabled = bVRMode;
            DataBundle.bCameraControl = false;
            
        }
        else
        {
            // 강제로 FOV 카메라로 변경, 인코딩 영상으로 변경된 상태라면, 카메라는 무조건 FOV
            Camera.main.orthographic = false;

            GameObject head = GvrViewer.Instance.transform.FindChild("Head").gameObject;
            head.GetComponent<GvrHead>().enabled = true;

            // VR영상이 아니라면 Camera Control 활성화.
            if (bVRMode == false)
                DataBundle.bCameraControl = true;
            else
                DataBundle.bCameraControl = false;
        }

        // bResizeVideo is set only for flat PLANE or CINEMA, and FixedUpdate consumes it on its
        // next step to fit Videos[1] to the screen. In CINEMA mode, flat playback swaps in the
        // plane surface and VR swaps in the cinema surface, each reset to the origin at unit
        // scale.
        if (DataBundle.m_eScreenMode == EScreen.PLANE || DataBundle.m_eScreenMode == EScreen.CINEMA)
        {
            if(bVRMode == false)
                DataBundle.bResizeVideo = true;
            else
                DataBundle.bResizeVideo = false;

            if(DataBundle.m_eScreenMode == EScreen.CINEMA)
            {
                if(DataBundle.bResizeVideo == true)
                {
                    VideoCinema.SetActive(false);
                    VideoPlane.SetActive(true);
                    VideoPlane.transform.position = Vector3.zero;
                    VideoPlane.transform.localScale = Vector3.one;
                }
                else
                {
                    VideoCinema.SetActive(true);
                    VideoPlane.SetActive(false);
                    VideoCinema.transform.position = Vector3.zero;
                    VideoCinema.transform.localScale = Vector3.one;
                }
            }
        }
        else
        {
            DataBundle.bResizeVideo = false;
        }
        
        // Adjust Scale
        if (DataBundle.bResizeVideo == true)
        {
            // 3.56 by 2 is roughly a 16:9 frame (3.56 / 2 = 1.78); FixedUpdate soon replaces it
            // with the real screen ratio.
            Videos[1].transform.localScale = new Vector3(3.56f, 2.0f, Videos[1].transform.localScale.z);
        }
        else
        {
            // VR playback gives Videos[1] the same scale, rotation and position as Videos[0].
            Videos[1].transform.localScale = Videos[0].transform.localScale;
            Videos[1].transform.rotation = Videos[0].transform.rotation;
            Videos[1].transform.localPosition = Videos[0].transform.localPosition;
        }
        
        if (bVRMode == false)
        {
            GoPanelPlayerMain.SetActive(true);
            PanelPlayerMain panel = GoPanelPlayerMain.GetComponent<PanelPlayerMain>();
            panel.Show();

            GameObject.Find("AllObject").SendMessage("allReset");
        }
        else
        {
            PanelPlayerMain panel = GoPanelPlayerMain.GetComponent<PanelPlayerMain>();
            panel.Hide();

            GoPanelPlayerMain.SetActive(false);
        }

        // In VR, PLANE and CINEMA use Unity distortion correction, while other modes disable it
        // and enable shader distortion instead, so exactly one of the two is active. Flat mode
        // turns both off.
        if(bVRMode)
        {
            DataBundle.m_ePlayerMode = EPLAYERMODE.VR;

            if (DataBundle.m_eScreenMode == EScreen.PLANE || DataBundle.m_eScreenMode == EScreen.CINEMA)
            {
                GvrViewer.Instance.DistortionCorrection = GvrViewer.DistortionCorrectionMethod.Unity;
                instance.ShaderDistortion = false;
            }
            else
            {
                GvrViewer.Instance.DistortionCorrection = GvrViewer.DistortionCorrectionMethod.None;
                instance.ShaderDistortion = true;
            }
        }
        else
        {
            DataBundle.m_ePlayerMode = EPLAYERMODE.TWOD;
            GvrViewer.Instance.DistortionCorrection = GvrViewer.DistortionCorrectionMethod.None;
            instance.ShaderDistortion = false;
        }
    }

    /// <summary>
    /// Hides the flat player panel only when it is active, so repeated calls do nothing.
    /// </summary>
    public void PlayerMainOFF()
    {
        if (GoPanelPlayerMain.activeSelf)
        {
            PanelPlayerMain panel = GoPanelPlayerMain.GetComponent<PanelPlayerMain>();
            panel.Hide();

            GoPanelPlayerMain.SetActive(false);
        }
    }

    /// <summary>
    /// Restores the local positions saved in Start for all eight Videos entries.
    /// </summary>
    private void VideoRePostion()
    {
        Videos[0].transform.localPosition = this.videoOriginPos[0];
        Videos[1].transform.localPosition = this.videoOriginPos[1];
        Videos[2].transform.localPosition = this.videoOriginPos[2];
        Videos[3].transform.localPosition = this.videoOriginPos[3];
        Videos[4].transform.localPosition = this.videoOriginPos[4];
        Videos[5].transform.localPosition = this.videoOriginPos[5];
        Videos[6].transform.localPosition = this.videoOriginPos[6];
        Videos[7].transform.localPosition = this.videoOriginPos[7];
    }

    /// <summary>
    /// Restores the menu frame rate and hides loading and BG. The pointer becomes opaque while
    /// settings are open and transparent otherwise; in the transparent case, MenuOff is also sent
    /// while a video plays or an unload is in progress.
    /// </summary>
    private void HideLoading()
    {
        Application.targetFrameRate = DataBundle.FrmaeMenu;
        GameObject LoadingAim = GameObject.Find("LoadingAim");
        LoadingAim.SendMessage("LoadingHide");
        Control.SendMessage("HideObject", "BG");
        if (AllObjectAction.isShowSetting == true)
        {
            Color tempColor = Color.white;
            tempColor.a = 1;
            GameObject.Find("Point").GetComponent<Renderer>().material.color = tempColor;
        }
        else
        {
            Color tempColor = Color.white;
            tempColor.a = 0;
            GameObject.Find("Point").GetComponent<Renderer>().material.color = tempColor;

            if (DataBundle.isVideoPlay || isunLoading)
            {
                this.Control.SendMessage("MenuOff");
            }
        }
    }

    /// <summary>
    /// Seconds spent in the current unloading wait; it is reset when the wait ends.
    /// </summary>
    public static float isUnLoadingTime;

    /// <summary>
    /// Time.deltaTime inside FixedUpdate returns the fixed timestep, so the timers below count
    /// fixed steps. A pending error is handled alone and ends the step early.
    /// </summary>
    private void FixedUpdate()
    {
        if (isError)
        {
            isError = false;
            ProcessForError();
            return;
        }

        if (isFirstFrame)
        {
            isFirstFrame = false;
        }

        // The video stays muted until playback passes 1000 ms and more than one second has
        // accumulated here. Then the screen object in VideoScrenGo is shown once and released,
        // quality is lowered, volume is restored, loading is hidden, positions are restored and
        // the plane is refitted.
        if (isunLoading)
        {
            isUnLoadingTime += Time.deltaTime;

            if (VideoMedia.GetSeekPosition() > 1000 && isUnLoadingTime > 1.0f)
            {
                if (VideoScrenGo != null)
                {
                    VideoScrenGo.SetActive(true);
                    VideoScrenGo = null;
                }
                VideoMediaPlayer.instance.Quality(false);
                VideoMedia.SetVolume(1f);
                isUnLoadingTime = 0;
                isunLoading = false;
                HideLoading();
                VideoRePostion();
                OriginScreenSize();
            }
            else
            {
                VideoMedia.SetVolume(0);
            }
        }
        else if (DataBundle.bResizeVideo == true)
        {
            VideoCinema.SetActive(false);
            VideoPlane.SetActive(true);
            DataBundle.bResizeVideo = false;
            VideoMedia.m_bFullScreen = true;

            float fScreenRatio = (float)Screen.width / (float)Screen.height;
            Videos[1].transform.localScale = new Vector3(fScreenRatio * 2.0f, 2.0f, Videos[1].transform.localScale.z);
            
            // 2d 영상 전체화면 인코딩 스케일조정
            if(DataBundle.m_eScreenMode == EScreen.PLANE)
            {
                VideoMedia.ResizeFor2d(Videos[1]);
            }
            if(DataBundle.m_eScreenMode == EScreen.CINEMA)
            {
                VideoMedia.ResizeFor2d(Videos[1]);
            }
        }

        // While the user looks at the bar, the fraction VBar.iSeekpoint of the duration is shown
        // as hh:mm:ss. Example: 9,000,000 ms at 0.5 gives 4,500,000 ms, which is 4500 s, 75 min
        // and 0 s, then 1 h 15 min, shown as 01:15:00.
        if (VBar.islookbar)
        {
            float seekMs = VideoMedia.GetDuration() * VBar.iSeekpoint;
            tempTotalSec = (int)seekMs;
            tempTotalSec = tempTotalSec / 1000;
            tempSec = tempTotalSec % 60;
            tempMin = tempTotalSec / 60;
            tempHour = tempMin / 60;
            tempMin = tempMin % 60;

            // Values under 10 get a leading zero; hours of 100 or more print with all their
            // digits.
            if (tempSec < 10)
            {
                tempstrSec = "0" + tempSec.ToString();
            }
            else
            {
                tempstrSec = tempSec.ToString();
            }
            if (tempMin < 10)
            {
                tempstrMin = "0" + tempMin.ToString();
            }
            else
            {
                tempstrMin = tempMin.ToString();
            }
            if (tempHour < 10)
            {
                tempstrHour = "0" + tempHour.ToString();
            }
            else
            {
                tempstrHour = tempHour.ToString();
            }

            targetTime.GetComponent<TextMesh>().text = tempstrHour + ":" + tempstrMin + ":" + tempstrSec;
        }

        // Clears the preview text once when the gaze leaves the bar.
        if (VBar.isbarout)
        {
            VBar.isbarout = false;
            targetTime.GetComponent<TextMesh>().text = string.Empty;
        }

        // MediaQuality starts all three stages at once. After 0.5 s the current URL is reloaded.
        // After 1.5 s, once playback passes 100 ms, the player seeks back to the saved position.
        // Stage three keeps the sound muted and, after 3 s, waits until playback is 2000 ms past
        // the saved position; saved at 60,000 ms, sound returns only after 62,000 ms.
        if (qualityNext1)
        {
            qualityNextTime1 += Time.deltaTime;
            if (qualityNextTime1 > 0.5f)
            {
                LoadDRMURL(DataBundle.NowVideoURL);
                qualityNext1 = false;
            }
        }
        if (qualityNext2)
        {
            qualityNextTime2 += Time.deltaTime;
            if (qualityNextTime2 > 1.5f)
            {
                if (VideoMedia.GetSeekPosition() > 100)
                {
                    VideoMedia.SeekTo(mediaNowTime);
                    qualityNext2 = false;
                }
            }
        }
        if (qualityNext3)
        {
            VideoMedia.SetVolume(0);
            qualityNextTime3 += Time.deltaTime;
            if (qualityNextTime3 > 3f)
            {
                if (VideoMedia.GetSeekPosition() > mediaNowTime + 2000)
                {
                    VideoMedia.SetVolume(1);
                    GameObject LoadingAim = GameObject.Find("LoadingAim");
                    LoadingAim.SendMessage("LoadingHide");
                    VideoRePostion();
                    qualityNext3 = false;
                }
            }
        }
    }

    /// <summary>
    /// Copies the DRM setting to the player. EDRM.NEW loads DataBundle.NowVideoURL directly; any
    /// other value loads the URL that VideoPluginManager derives from it.
    /// </summary>
    void LoadDRMURL(string url)
    {
        VideoMedia.m_drm = DataBundle.NowVideoDRM;

        // 비승인
        if (DataBundle.NowVideoDRM == (int)EDRM.NEW)
        { VideoMedia.Load(DataBundle.NowVideoURL); }
        // 승인
        else
        {
            string tempURL = VideoPluginManager.Instance.GetDRMURL(DataBundle.NowVideoURL);
            VideoMedia.Load(tempURL);
        }
    }

    /// <summary>
    /// Unloads the previous media before loading the current URL, then shows the video name and
    /// sets full volume.
    /// </summary>
    private void MediaLoad()
    {        
        VideoMedia.UnLoad();
        LoadDRMURL(DataBundle.NowVideoURL);
        nowName.GetComponent<TextMesh>().text = DataBundle.NowVideoName;
        VideoMedia.SetVolume(1f);
        
    }
    private IEnumerator LoadThread()
    {
        VideoMedia.Load(DataBundle.NowVideoURL);

        yield return null;
    }
    /// <summary>
    /// OnEnd is detached before UnLoad; MediaPlay attaches it again.
    /// </summary>
    private void MediaUnLoad()
    {
        VideoMedia.OnEnd = null;
        VideoMedia.UnLoad();
    }
    /// <summary>
    /// Clears the error flag and the end popup, and empties the cached total so it is recomputed
    /// for the new media. OnEnd is assigned rather than added, so repeated calls never stack
    /// handlers.
    /// </summary>
    private void MediaPlay()
    {
        isError = false;
        this.SetMovieEndPopup(false);

        m_StrTotalTime = string.Empty;

        VideoMedia.Play();
		this.VideoMedia.OnEnd = new MediaPlayerCtrl.VideoEnd (OnEnd);
    }
    private void MediaPause()
    {
        VideoMedia.Pause();
    }
    private void MediaStop()
    {
        VideoMedia.Stop();
    }
    /// <summary>
    /// Seeks to a fraction of the duration; for example, 0.25 of 120,000 ms seeks to 30,000 ms.
    /// </summary>
    private void MediaSeek(float seekpoint)
    {
        float tempInt = VideoMedia.GetDuration() * seekpoint;
        SeekResult = (int)tempInt;
        VideoMedia.SeekTo(SeekResult);
    }

    /// <summary>
    /// Example: a duration of 3,725,000 ms gives 3725 s, which is 62 min and 5 s, then 1 h 2 min,
    /// shown as 01:02:05. A duration under 1000 ms returns early and leaves the cache empty.
    /// </summary>
    private void SetTotalTime()
    {
        tempTotalSec = VideoMedia.GetDuration() / 1000;
        if (tempTotalSec == 0)
        {
            return;
        }

        tempSec = tempTotalSec % 60;
        tempMin = tempTotalSec / 60;
        tempHour = tempMin / 60;
        tempMin = tempMin % 60;

        if (tempSec < 10)
        {
            tempstrSec = "0" + tempSec.ToString();
        }
        else
        {
            tempstrSec = tempSec.ToString();
        }
        if (tempMin < 10)
        {
            tempstrMin = "0" + tempMin.ToString();
        }
        else
        {
            tempstrMin = tempMin.ToString();
        }
        if (tempHour < 10)
        {
            tempstrHour = "0" + tempHour.ToString();
        }
        else
        {
            tempstrHour = tempHour.ToString();
        }
        m_StrTotalTime = tempstrHour + ":" + tempstrMin + ":" + tempstrSec;
        totalTime.GetComponent<TextMesh>().text = m_StrTotalTime;
    }

    /// <summary>
    /// Same conversion as SetTotalTime, but applied to the current position and without an early
    /// return, so position 0 shows 00:00:00.
    /// </summary>
    private void SetNowTime()
    {
        tempTotalSec = VideoMedia.GetSeekPosition() / 1000;

        tempSec = tempTotalSec % 60;
        tempMin = tempTotalSec / 60;
        tempHour = tempMin / 60;
        tempMin = tempMin % 60;

        if (tempSec < 10)
        {
            tempstrSec = "0" + tempSec.ToString();
        }
        else
        {
            tempstrSec = tempSec.ToString();
        }
        if (tempMin < 10)
        {
            tempstrMin = "0" + tempMin.ToString();
        }
        else
        {
            tempstrMin = tempMin.ToString();
        }
        if (tempHour < 10)
        {
            tempstrHour = "0" + tempHour.ToString();
        }
        else
        {
            tempstrHour = tempHour.ToString();
        }

        nowTime.GetComponent<TextMesh>().text = tempstrHour + ":" + tempstrMin + ":" + tempstrSec;
    }

    /// <summary>
    /// Fills the total time once, then chooses the progress fraction: position / duration, or
    /// fSeekPt when bProgressBar is true. For example, 30,000 of 120,000 ms sends 0.25 to
    /// MoveNowBar.
    /// </summary>
    public void MediaNow(bool bProgressBar = false, float fSeekPt = 0)
    {
        if (m_StrTotalTime.Length == 0)
            SetTotalTime();

        if (!bProgressBar)
        {
            // 문제 : 영상에 처음 접속, VR 모드 전환등으로 canseek이 지원이 안되는 경우(영상이 완전히 로딩되지 않은시점) 
            //        duration 값이 0으로 넘어오기 때문에 , nowbar > bufferbar 초과하는 수치 도출
            // 해결방안 : GetDuration이 0으로 넘어오는 수치를 판별하여 0을 대입함.
            int nDuration = VideoMedia.GetDuration();
            if (nDuration > 0)
                temp = (float)VideoMedia.GetSeekPosition() / (float)nDuration;
            else
            {
                temp = 0;
            }
                
        }
        else
            temp = fSeekPt;

        {
            SetNowTime();
            nowBar.SendMessage("MoveNowBar", temp);
        }
    }

    private void MediaBuffering()
    {
        // The buffered percentage is truncated to an int before being sent to the buffer bar.
        float fTemp = VideoMedia.GetCurrentSeekPercent();
        bufferBar.SendMessage("Buffermove", (int)fTemp);
    }

    private void MediaVolume(float myVolume)
    {
        VideoMedia.SetVolume(myVolume);
    }

    /// <summary>
    /// Saves the current position and starts the three reload stages in FixedUpdate with their
    /// timers reset to zero.
    /// </summary>
    private void MediaQuality()
    {
        mediaNowTime = VideoMedia.GetSeekPosition();
        qualityNext1 = true;
        qualityNext2 = true;
        qualityNext3 = true;

        qualityNextTime1 = 0;
        qualityNextTime2 = 0;
        qualityNextTime3 = 0;
    }

    /// <summary>
    /// When a video is playing or loading, first returns to the list through LookList if that
    /// object exists. It then logs out through LanguageBundle and triggers PublicPhone's OnClick,
    /// so both components must exist in the scene.
    /// </summary>
    public void DuplicatedLogin()
    {
        if (DataBundle.isVideoPlay || isunLoading)
        {
            GameObject lookList = GameObject.Find("LookList");
            if (lookList != null)
            {
                lookList.SendMessage("OnLookList");
            }
        }

        LanguageBundle language = FindObjectOfType<LanguageBundle>();
        language.onLogout();

        PublicPhone publicPhone = FindObjectOfType<PublicPhone>();
        publicPhone.OnClick();
    }
}
