/*
 * Runs a gaze-driven top-right menu for VR video playback. When a collider tagged "Stick" enters
 * or leaves this object's trigger, it shows or hides the Reset, Setting and optional List buttons,
 * the menu and the pointer. In Start it wires each button's delegate to onReset, onSetting or
 * onList. The static SetAlignScreen reaches the single instance stored in Awake. The auto-mode
 * button starts a coroutine that copies the current video frame into a readable texture.
 * AutoVRMode then compares the frame's halves and samples near-black regions to pick a layout and
 * a 180/360 scene for MovieJSON.
 */
using UnityEngine;
using System.Collections;

public class TopRight : MonoBehaviour {

	public GameObject LoadingCount;
	/// <summary>
	/// Hidden in Start and shown only while the stick is inside the trigger. List may be left
	/// unassigned, so every use of it is null-checked.
	/// </summary>
	public GameObject Reset,Setting,List;
	/// <summary>
	/// Both are found by name in Start, so anything that uses them needs Start to have run. Control
	/// receives SendMessage commands, and the alpha of Controlpoint's material shows or hides the
	/// pointer.
	/// </summary>
	GameObject Control,Controlpoint;
	/// <summary>
	/// True from the start of a reset countdown until ResetEnd runs. While it is true,
	/// OnTriggerExit keeps the pointer visible.
	/// </summary>
	bool isReset = false;
    /// <summary>
    /// True while the stick is inside the trigger. ResetEnd leaves the pointer alone while it is
    /// set.
    /// </summary>
    bool isIcons = false;
    public MovieJSON mMovieJson;
    public EyeButton mAutoMode;

    /// <summary>
    /// Set when an auto-detect run starts. It is cleared one second after the analysis, or at once
    /// when no video texture exists. OnAutoVRMode ignores requests while it is set.
    /// </summary>
    bool bBlockAutoVR = false;
    /// <summary>
    /// These buffers are created at the size of the first frame analysed and reused after that.
    /// </summary>
    Texture2D texture2D;
    RenderTexture renderTexture;

    /// <summary>
    /// Assigned in Awake; if a second instance wakes, it overwrites this one.
    /// </summary>
    static TopRight instance = null;

    /// <summary>
    /// Acts only in VR mode, while DataBundle.bAlive holds and before the movie has ended. It does
    /// nothing if no instance has woken yet.
    /// </summary>
    public static void SetAlignScreen()
    {
        if (!DataBundle.bVRMode)
        {
            return;
        }

        if (!DataBundle.bAlive)
        {
            return;
        }
        if (DataBundle.bMoviePlayEnd)
        {
            return;
        }

        if (instance != null)
        {
            instance.onReset2();
        }
    }

    void onReset2()
    {

        // During playback, this opens the menu and runs a 0.5-second countdown labelled with text
        // key "6" that ends in onSetting, skipping the reset branch below.
        if (DataBundle.isVideoPlay)
        {
            Control.SendMessage("MenuOn");
            LoadingCount.GetComponent<LoadingCount>().AutoResetLoading(LanguageChange.instance.LookupByIndex("6"), onSetting, 0.5f);
            return;
        }
        // Set before the null checks, so it stays true if any of the lookups below is missing.
        isReset = true;
        if (this.LoadingCount != null && this.LoadingCount.GetComponent<LoadingCount>() != null)
        {
            if (LanguageChange.instance != null)
            {
                string reset = LanguageChange.instance.LookupByIndex("144");

                this.LoadingCount.GetComponent<LoadingCount>().AutoResetLoading(reset, ResetEnd, 1f);
            }
        }
    }

    /// <summary>
    /// Countdown callback that restores the pointer. During playback it hides the pointer and
    /// closes the menu; otherwise it makes the pointer opaque. It skips this while the settings
    /// panel or the icons are showing, but always clears isReset.
    /// </summary>
    void ResetEnd()
    {
        if (!AllObjectAction.isShowSetting && !isIcons)
        {
            if (DataBundle.isVideoPlay)
            {
                            Control.SendMessage("MenuOff");
                Color implicitColor = Color.white;
                implicitColor.a = 0f;
                this.Controlpoint.GetComponent<Renderer>().material.color = implicitColor;
            }
            else
            {
                Color implicitColor = Color.white;
                implicitColor.a = 1f;
                this.Controlpoint.GetComponent<Renderer>().material.color = implicitColor;
            }
        }
        isReset = false;
    }

    /// <summary>
    /// Reset button handler. It uses AutoReset with a 3-second countdown, unlike the 1-second
    /// AutoResetLoading in onReset2.
    /// </summary>
    void onReset()
    {
        isReset = true;
        this.LoadingCount.GetComponent<LoadingCount>().AutoReset(LanguageChange.instance.LookupByIndex("144"), ResetEnd, 3f);
    }

	/// <summary>
	/// Opens the settings panel. It works only in VR mode and while the movie-end box is hidden.
	/// </summary>
	void onSetting()
	{
		if (!DataBundle.bVRMode) 
		{
			return;
		}
		
		if(VideoMediaPlayer.instance.MovieEndBox.activeSelf)
		{
			return;
		}

        // Playback is paused only when a video is playing and not unloading. bPauseByAuto records
        // that the pause came from here rather than from the user.
        if (DataBundle.isVideoPlay && !VideoMediaPlayer.isunLoading)
        {
            Control.SendMessage("MediaPause");
            DataBundle.bPauseByAuto = true; 
        }

        Resources.UnloadUnusedAssets ();
	    AllObjectAction.isShowSetting = true; 
	    VideoMediaPlayer.instance.Quality(true);
	    VideoPluginManager.Instance.GetBright();
	    // The brightness icon name is zero-padded by hand: 10 gives "icon_bright_10", and 3 gives
	    // "icon_bright_03".
	    if(DataBundle.BrightNUM == 10)
	    {
	        VideoMediaPlayer.instance.SpriteSetting("icon_bright_10",GameObject.Find("Brightness"));
	    }
	    else
	    {
	        VideoMediaPlayer.instance.SpriteSetting("icon_bright_0"+DataBundle.BrightNUM,GameObject.Find("Brightness"));
	    }
	    // Volume always gets a "0" prefix, so 5 maps to "icon_vol_on_05".
	    VideoMediaPlayer.instance.SpriteSetting("icon_vol_on_0"+DataBundle.VolumeNUM,GameObject.Find("Volume"));

	        GameObject.Find("soundclick").GetComponent<AudioSource>().Play();

                // The settings and player objects are shown while the video screen and subtitles
                // are hidden, then the menu is opened.
                Control.SendMessage("ShowObject", "Setting");
                Control.SendMessage("HideObject", "Screen");
                Control.SendMessage("HideObject", "Subtitle");
                Control.SendMessage("ShowObject", "Player");
                Control.SendMessage("ShowObject", "SplashBack");

                Control.SendMessage("MenuOn");

        // The pointer stays opaque while settings are open; OnTriggerExit checks isShowSetting to
        // keep it that way.
        Color _color = Color.white;
        _color.a = 1;
        Controlpoint.GetComponent<Renderer>().material.color = _color;

	    VideoMediaPlayer.instance.SetTextCover2(true, GameObject.Find("SettingPlayer").transform);
    }

    /// <summary>
    /// Classifies the frame from two pixel passes. Pass one compares each top-half pixel with the
    /// pixel halfH rows below it, and pass two compares each left-half pixel with the pixel halfW
    /// columns to the right. Two pixels count as the same if they are equal or every channel
    /// differs by less than 0.1. Only the first pixel of each pair is tested for near-black (every
    /// channel below 0.1).
    /// </summary>
    void AutoVRMode( Texture2D texture )
    {
        EScreen screen = EScreen.PLANE;
        EScreenSet set = EScreenSet.ONE;

        var pixs = texture.GetPixels();
        
        int w = texture.width;
        int h = texture.height;
        
        float perRatio = 0.1f;

        int halfH = h/2;
        int halfW = w/2;

        int same = 0;
		int notSame = 0; 

        int sameRatio = 0; 

        Color black = Color.black;

        int per1 = w/4;
        int per2 = h/4;

        int p1 = 0 ;
        int p2 = 0 ;
        int p3 = 0 ;
        int p4 = 0 ;

        int p5 = 0 ;
        int p6 = 0 ;
        int p7 = 0 ;
        int p8 = 0 ;

        int hh = halfH/3;
        int wh = halfW/3;
        
        for ( int i = 0 ; i < halfH ; i++ )
        {
            for ( int j = 0 ; j < w ; j++ )
            {
                int index = j + i*w;
                int index2 = j + (i+halfH)*w;

                float r = Mathf.Abs(pixs[index].r - black.r);
                float g = Mathf.Abs(pixs[index].g - black.g);
                float b = Mathf.Abs(pixs[index].b - black.b);

                // p1/p2 sample the left and right quarter strips, in the middle rows of the top
                // half.
                if (j < per1 || j > (w - per1))
                {
                    if (i > hh && i < (halfH - hh))
                    {
                        p1++;
                        if (r < perRatio && g < perRatio && b < perRatio)
                        {
                            p2++;
                        }
                    }
                }

                // p3/p4 sample the centre columns (w/2 ± wh), in the rows near the top and bottom
                // of the top half.
                if (j > (w / 2 - wh) && j < (w / 2 + wh))
                {
                    if (i < hh || i > (halfH - hh))
                    {
                        p3++;
                        if (r < perRatio && g < perRatio && b < perRatio)
                        {
                            p4++;
                        }
                    }
                }

                if ( pixs[index] == pixs[index2])
                {
                    same++; 
                }
                else
                {
				    r = Mathf.Abs(pixs[index].r - pixs[index2].r);
				    g = Mathf.Abs(pixs[index].g - pixs[index2].g);
				    b = Mathf.Abs(pixs[index].b - pixs[index2].b);
				    if( r < perRatio && g < perRatio && b < perRatio)
				    {
				        same++; 
				    }
				    else
				    {
				        notSame++; 
				    }
				}
                
            }
        }

        // Percentage of matching pairs; for example, 9000 matches out of 10000 gives 90.
        sameRatio = same*100/(same + notSame);
        same = 0;
        notSame = 0;


                for ( int i = 0 ; i < h ; i++ )
                {
                    for ( int j = 0 ; j < halfW ; j++ )
                    {
                        int index = j + i*w;
                        int index2 = j + halfW + i*w;
                        
                        float r = Mathf.Abs(pixs[index].r - black.r);
                        float g = Mathf.Abs(pixs[index].g - black.g);
                        float b = Mathf.Abs(pixs[index].b - black.b);


                        // p5/p6 sample the top and bottom quarter rows, in the middle columns of
                        // the left half.
                        if (i < per2 || i > (h - per2))
                        {
                            if (j > wh && j < (halfW - wh))
                            {
                                p5++;
                                if (r < perRatio && g < perRatio && b < perRatio)
                                {
                                    p6++;
                                }
                            }
                        }
                
                        // p7/p8 sample the middle rows (h/2 ± hh), near the left and right edges
                        // of the left half.
                        if (i > (h / 2 - hh) && i < (h / 2 + hh))
                        {
                            if (j < wh || j > (halfW - wh))
                            {
                                p7++;
                                if (r < perRatio && g < perRatio && b < perRatio)
                                {
                                    p8++;
                                }
                            }
                        }
                        
                        if ( pixs[index] == pixs[index2])
                        {
                            same++; 
                        }
                        else
                        {
                            r = Mathf.Abs(pixs[index].r - pixs[index2].r);
                            g = Mathf.Abs(pixs[index].g - pixs[index2].g);
                            b = Mathf.Abs(pixs[index].b - pixs[index2].b);
                            if( r < perRatio && g < perRatio && b < perRatio)
                            {
                                same++; 
                            }
                            else
                            {
                                notSame++; 
                            }
                        }
                        
                    }
                }

		int sameRatio2 = same*100/(same + notSame);

		int p1p2 = 0; 
        int p3p4 = 0; 
        int p5p6 = 0; 
        int p7p8 = 0; 

        // Each probe becomes a near-black percentage, and stays 0 when its region held no pixels.
        if (p1 > 0)
        {
            p1p2 = p2 * 100 / p1;
        }
        if (p3 > 0)
        {
            p3p4 = p4 * 100 / p3;
        }
        if (p5 > 0)
        {
            p5p6 = p6 * 100 / p5;
        }
        if (p7 > 0)
        {
            p7p8 = p8 * 100 / p7;
        }
        
        // A positive val means the top and bottom halves match better than the left and right
        // halves, which points to a top-bottom layout.
        int val = sameRatio - sameRatio2;
        
        // If neither half pairing reaches 25% and the two ratios lie within 20 points, the frame
        // is treated as plain 2D. For example, 10 and 15 give scene "1", mode "1" and no reverse.
        if (Mathf.Abs(val) < 20 && sameRatio < 25 && sameRatio2 < 25 )
        {
            screen = EScreen.PLANE;
            set = EScreenSet.ONE;
            Control.SendMessage("HideObject", "VideoPlane");
            Control.SendMessage("HideObject", "VideoCinema");
            Control.SendMessage("HideObject", "VideoHalf");
            Control.SendMessage("HideObject", "VideoSphere");

            mMovieJson.SetMovieOP("1", "1", false);
            return;
        }
        if (val > 0)
        {
            // A near-black probe above 70% marks 360. If all four probes are below 6%, the aspect
            // ratio decides. For example, 3840x1920 has a ratio of 2 and gives D360, while
            // 1920x1080 has 1.78 and gives D180.
            if (p1p2 > 70 && p1p2 > p5p6)
            {
                screen = EScreen.D360;
            }
            else if (p5p6 > 70 && p5p6 > p1p2 )
            {
                screen = EScreen.D360;
            }
            else if (p1p2 < 6 && p3p4 < 6 && p5p6 < 6 && p7p8 < 6 )
            {
                if (h == w)
                {
                    screen = EScreen.D180;
                }
                else if (h > w)
                {
                    float ratio = h*1f / (w*1f);
                    if (ratio < 1.2f)
                    {
                        screen = EScreen.D180;
                    }
                    else
                    {
                        screen = EScreen.D360;
                    }
                }
                else
                {
                    float ratio = w*1f / (h*1f);
                    if (ratio > 1.8f)
                    {
                        screen = EScreen.D360;
                    }
                    else
                    {
                        screen = EScreen.D180;
                    }
                }
            }
            else
            {
                screen = EScreen.D180;
            }
            set = EScreenSet.UD;
        }
        else if (val < 0)
        {
            // Same rules for a side-by-side layout, except that a portrait frame always gives
            // D180. If val is exactly 0 outside the plain case, set stays ONE and screen stays
            // PLANE, so the output is "1", "1".
            if (p5p6 > 70 && p5p6 > p1p2)
            {
                screen = EScreen.D360;
            }
            else if (p1p2 > 70 && p1p2 > p5p6)
            {
                screen = EScreen.D360;
            }
            else if (p1p2 < 6 && p3p4 < 6 && p5p6 < 6 && p7p8 < 6 )
            {
                if (h == w)
                {
                    screen = EScreen.D180;
                }
                else if (w > h)
                {
                    float ratio = w*1f / (h*1f);
                    if (ratio > 1.8f)
                    {
                        screen = EScreen.D360;
                    }
                    else
                    {
                        screen = EScreen.D180;
                    }
                }
                else
                {
                    screen = EScreen.D180;
                }
            }
            else
            {
                screen = EScreen.D180;
            }
            set = EScreenSet.LR;
        }
        
        // Mapping: LR gives mode "2", and UD gives mode "3" with bReverse true. D180 gives scene
        // "3", D360 gives "4", and anything else gives "1".
        string movieMode = "1";
        string movieScene = "1";

        bool bReverse = false; 

        if (set == EScreenSet.LR)
        {
            movieMode = "2";
        }
        else if (set == EScreenSet.UD)
        {
            movieMode = "3";
            bReverse = true; 
        }

        if (screen == EScreen.D180)
        {
            movieScene = "3";
        }
        else if (screen == EScreen.D360)
        {
            movieScene = "4";
        }
        else
        {
            movieScene = "1";
        }
        
        // All four video surfaces are hidden first, so the choice in SetMovieOP starts from a
        // blank state.
        Control.SendMessage("HideObject", "VideoPlane");
        Control.SendMessage("HideObject", "VideoCinema");
        Control.SendMessage("HideObject", "VideoHalf");
        Control.SendMessage("HideObject", "VideoSphere");
        mMovieJson.SetMovieOP(movieScene, movieMode, bReverse);
    }

    /// <summary>
    /// The only yield is yield break, so the whole analysis runs inside StartCoroutine's first
    /// step.
    /// </summary>
    System.Collections.IEnumerator processAutoVR()
    {
        Texture2D tex = VideoMediaPlayer.instance.VideoMedia.GetVideoTexture();
        if (tex == null)
        {
            bBlockAutoVR = false;
            yield break;
        }

        if (texture2D == null)
        {
            texture2D = new Texture2D(tex.width, tex.height, TextureFormat.ARGB32, false);
            renderTexture = new RenderTexture(tex.width, tex.height, 32);
        }

        // Blit copies the GPU frame into the buffer, scaling it to the buffer's size. ReadPixels
        // reads from the active render target, which is why renderTexture is made active and then
        // cleared.
        Graphics.Blit(tex, renderTexture);


        RenderTexture.active = renderTexture;
        texture2D.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
        texture2D.Apply();
        RenderTexture.active = null;

        AutoVRMode(texture2D);

        // Keeps further auto-detect presses blocked for one second after the analysis.
        Invoke("SetBlockAutoVR",1.0f);
    }

    void SetBlockAutoVR()
    {
        bBlockAutoVR = false;
    }

    /// <summary>
    /// Handler for the mAutoMode button. Presses arriving while a run or its one-second block is
    /// active are dropped.
    /// </summary>
    void OnAutoVRMode()
    {
        if (bBlockAutoVR)
        {
            return ;
        }

        bBlockAutoVR = true; 

        StartCoroutine("processAutoVR");
    }

    void onList()
    {
        // LookList is looked up by name on every press.
        GameObject.Find("LookList").SendMessage("OnLookList");
    }

    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start () {
		// The buttons start hidden until the stick enters the trigger.
		Reset.SetActive(false);
		Setting.SetActive(false);
		if (List != null)
			List.SetActive (false);


		Reset.GetComponent<EyeButton> ().SetDelegate (onReset);
		Setting.GetComponent<EyeButton> ().SetDelegate (onSetting);
		if(List!=null)
			List.GetComponent<EyeButton>().SetDelegate(onList);

		Control = GameObject.Find ("Control");
		Controlpoint = GameObject.Find ("Point");
        mAutoMode.SetDelegate(OnAutoVRMode);
    }
	
	/// <summary>
	/// Any stick entry makes the pointer opaque and sets isIcons. The buttons and menu appear only
	/// during playback or while unloading.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Stick") {
			Color _color = Color.white;
			_color.a = 1;
			Controlpoint.GetComponent<Renderer> ().material.color = _color;
			
			if (DataBundle.isVideoPlay || VideoMediaPlayer.isunLoading) {
				Reset.SetActive (true);
				Setting.SetActive (true);
				if(List!=null)
					List.SetActive(true);
                Control.SendMessage("MenuOn");
			}

            isIcons = true;
		}
	}

	
	/// <summary>
	/// Hides the buttons. During playback the pointer stays opaque while settings or a reset are
	/// active; otherwise the pointer and menu are hidden. Outside playback the pointer is left as
	/// it was.
	/// </summary>
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Stick") {
			Reset.SetActive(false);
			Setting.SetActive(false);
			if(List!=null)
				List.SetActive(false);
			
			if (DataBundle.isVideoPlay) {
				if (AllObjectAction.isShowSetting || isReset) {
					Color _color = Color.white;
					_color.a = 1;
					Controlpoint.GetComponent<Renderer> ().material.color = _color;
				} else {
					Color _color = Color.white;
					_color.a = 0;
					Controlpoint.GetComponent<Renderer> ().material.color = _color;
                    Control.SendMessage("MenuOff");
                }
			} else {
				
			}
            isIcons = false;
        }
	}
	
	
}
