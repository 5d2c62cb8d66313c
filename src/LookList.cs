/*
 * Gaze-hold "back to list" button. A 0.6 s hold of a "Stick" object, or a SendMessage from
 * PanelPlayerMain, runs OnLookList, which ends playback and returns to the main screen. It frees
 * assets, sets the menu frame rate, stops and unloads media through "Control", hides every video
 * surface, the settings and the player, and shows "Main" and "BG". It then clears the play, DRM
 * and lock state and runs a pending MovieJSON.afterPlayMovie callback once. When the app starts
 * with EStart.Intent, the button is scaled to zero.
 */
using UnityEngine;

    public class LookList : MonoBehaviour
    {
        bool isLookButton ;
        float lookTime;
        float limitTime;
        float cosXVal;
        Color tempColor;
        Color firstColor;
        private GameObject Control;
        GameObject Controlpoint ;

        // Use this for initialization
		void Start()
		{
			isLookButton = false;
            lookTime = 0f;
            limitTime = 0.6f;
            tempColor = Color.white;
            this.Control = GameObject.Find("Control");
                Controlpoint = GameObject.Find("Point");
            // Scaling to zero hides the button while the component keeps running; ShowLookList
            // restores scale one.
            if(DataBundle.UnityIntent == EStart.Intent )
            {
                transform.localScale = Vector3.zero;
            }
		}
        public void HideLookList()
        {
            // This hides only in Intent start mode; otherwise the current scale is left unchanged.
            if(DataBundle.UnityIntent == EStart.Intent )
            {
                transform.localScale = Vector3.zero;
            }
        }
        public void ShowLookList()
        {
            transform.localScale = Vector3.one;
        }
        public void OnLookList()
        {
            // Unused assets are released first, then a managed collection runs, before the menu
            // screen is rebuilt.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            Application.targetFrameRate = DataBundle.FrmaeMenu;
            VideoMediaPlayer.instance.Quality(true);
            AllObjectAction.isShowSetting = false;
            Color temp = Color.white;
            temp.a = 1;
            // Restores the "Point" material to opaque white, undoing the alpha 0 that
            // CloseX.OnCloseX sets during playback.
            Controlpoint.GetComponent<Renderer>().material.color = temp;
             GameObject.Find("soundclick").GetComponent<AudioSource>().Play();
             VideoMediaPlayer.isunLoading = false;
             GameObject.Find("LoadingAim").SendMessage("LoadingHide" );
            // Gaze state is reset here, not in FixedUpdate, because OnLookList is also called from
            // outside while no hold is running.
            lookTime = 0f;
            isLookButton = false;
            tempColor.a = 1f;
            // MediaStop goes out before the video objects are hidden, and MediaUnLoad follows
            // after the play flags are cleared.
            this.Control.SendMessage("MediaStop");
            this.Control.SendMessage("HideObject", "VideoPlane");
            this.Control.SendMessage("HideObject", "VideoCinema");
            this.Control.SendMessage("HideObject", "VideoHalf");
            this.Control.SendMessage("HideObject", "VideoSphere");
            this.Control.SendMessage("HideObject", "Setting");
            this.Control.SendMessage("HideObject", "Player");
            this.Control.SendMessage("HideObject", "SplashBack");
            this.Control.SendMessage("ShowObject", "Main");
            this.Control.SendMessage("ShowObject", "BG");
            DataBundle.isVideoPlay = false;
            DataBundle.NowVideoDRM = 0;
            this.Control.SendMessage("MediaUnLoad");
            // Lock state is forced to unlocked with the same flag, message and sprite that
            // LockScreen uses when it toggles.
            this.Control.SendMessage("DefaultShowObject", "Lock");
            DataBundle.isScreenLock = false;
            VideoMediaPlayer.instance.SetTextCover2(true, GameObject.Find("SettingPlayer").transform);
            GameObject.Find("AllObject").SendMessage("UnLockScreenAction");
            VideoMediaPlayer.instance.SpriteSetting("icon_lock_no",GameObject.Find("LockScreen"));
            // The callback runs only while DataBundle.bAlive is set, and it is nulled afterwards,
            // so it fires at most once per assignment.
            if(MovieJSON.afterPlayMovie != null && DataBundle.bAlive)
            {
                MovieJSON.afterPlayMovie();
                MovieJSON.afterPlayMovie = null;
            }
        }
		void FixedUpdate()
		{
            if (isLookButton)
            {
                lookTime += Time.deltaTime;
                // This is the fraction of the 0.6 s hold; the bands give one blink over the first
                // half, then one and two over each last quarter.
                cosXVal = lookTime / limitTime;
                if(cosXVal < 0.5f)
                {
                    tempColor.a = (1f - Mathf.Cos(cosXVal*Mathf.PI*4f))/2f;
                }
                else if(cosXVal < 0.75f)
                {
                    tempColor.a = (1f - Mathf.Cos((cosXVal-0.5f)*Mathf.PI*8f))/2f;
                }
                else if(cosXVal < 1f)
                {
                    tempColor.a = (1f - Mathf.Cos((cosXVal-0.75f)*Mathf.PI*16f))/2f;
                }
                if (lookTime >= limitTime)
                {
                    // OnLookList clears isLookButton and sets alpha to 1, so the hold ends and the
                    // renderer check below keeps the button visible.
                    OnLookList();
                }
                if (tempColor.a > 0.5f)
                {
                    GetComponent<Renderer>().enabled = true;
                }
                else
                {
                    GetComponent<Renderer>().enabled = false;
                }
            }
		}		
        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Stick")
            {
                isLookButton = true;
                tempColor.a = 1f;
                GetComponent<Renderer>().enabled = true;
            }
        }
        void OnTriggerExit(Collider other)
        {
            if (other.gameObject.tag == "Stick")
            {
                lookTime = 0f;
                isLookButton = false;
                tempColor.a = 1f;
                GetComponent<Renderer>().enabled = true;
            }
        }  
    }
