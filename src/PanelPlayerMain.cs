/*
 * Controller for the 2D video player panel. Start finds the VideoMediaPlayer and MediaPlayerCtrl
 * and registers OnEnd and OnVideoError as the 2D end and error callbacks. Show must run before
 * Update does any work, because everything is gated on the active flag. Update auto-hides the
 * control box after 3 seconds, keeps the seek scrollbar and time labels in sync and arms camera
 * dragging. UI events drive play/pause, seeking, replay, the end screen, switching back to VR or
 * the list, and touch or mouse camera control through shared angle and distance fields.
 */
using UnityEngine;
using UnityEngine.UI;

    public class PanelPlayerMain : MonoBehaviour
    {
        public GameObject ButtonVR;
        public GameObject DisplayBox;
        public GameObject ButtonX;
        public GameObject ButtonPlay;
        public GameObject ButtonStop;
        public GameObject ButtonShowUI;
        public GameObject ScrollbarSeek;
        public Text textCurrent;
        public Text textDuration;
        float DisplayTime;
        /// <summary>
        /// Seconds the control box stays open after each interaction; DisplayTime counts down from
        /// this.
        /// </summary>
        private float DisplayTimeConst = 3.0f;

        public GameObject EndUI;

        private VideoMediaPlayer m_ComVideoMPlayer;
        private MediaPlayerCtrl m_ComMediaPlayerCtrl;
        private Scrollbar m_scrollbar;
        private bool bSeek;

        private bool bDraging;
        private float DraggingTime;
        public Text m_caption;
        private Vector3 mouseReference;
        private float mouseMoveSum;
        private bool active;
        /// <summary>
        /// Stored when a seek drag starts; it is not read elsewhere in this file.
        /// </summary>
        private MediaPlayerCtrl.MEDIAPLAYER_STATE beforeSeekState;
        private Quaternion OriginalRotation;
        /// <summary>
        /// _angleXT and _angleYT hold the committed camera angles from the last drag; _angleX and
        /// _angleY are the live angles during a drag.
        /// </summary>
        private float _angleXT;
        private float _angleYT;
        private float _angleX;
        private float _angleY;
        private float _distance;
        /// <summary>
        /// Signed camera distance along its forward axis, clamped to [-25, 20] while pinching.
        /// </summary>
        private float _postionz;

        void OnEnd()
        {
            // Zeroing DisplayTime stops the Update timer, and hiding ButtonShowUI blocks reopening
            // the controls while EndUI is shown.
            DisplayTime = 0;
            ButtonShowUI.SetActive(false);
            DisplayBox.SetActive(false);
            EndUI.SetActive(true);
        }

        void OnVideoError(MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra)
        {
            if (DataBundle.bVRMode)
            {
                return;
            }
        }
        void Start()
        {
            m_ComVideoMPlayer = FindObjectOfType<VideoMediaPlayer>();
            m_ComMediaPlayerCtrl = FindObjectOfType<MediaPlayerCtrl>();
            m_scrollbar = ScrollbarSeek.GetComponent<Scrollbar>();
            m_scrollImage = ScrollbarSeek.GetComponent<Image>();

            // These assignments replace any earlier 2D handlers, so this panel is the receiver for
            // end and error events.
            m_ComMediaPlayerCtrl.OnEnd2d = OnEnd;
            m_ComMediaPlayerCtrl.OnVideoError2d = OnVideoError;
        }
        private Image m_scrollImage;

        // Update is called once per frame
        void Update()
        {
            // Everything below is skipped until Show sets active and after Hide or VR mode clears
            // it.
            if (!active)
                return;
            if (DataBundle.bCaptionFunc)
                m_caption.text = DataBundle.m_captionString;

            // A pending drag becomes a real drag after a 0.3 s hold, a second finger or more than
            // 20 pixels of pointer movement; only then does OnDraging move the camera.
            if (DraggingTime > 0)
            {
                DraggingTime -= Time.deltaTime;
                if (DraggingTime <= 0)
                    bDraging = true;
                else
                {
                    if (Input.touchCount > 1)
                    {
                        bDraging = true;
                        DraggingTime = 0;
                    }
                    if ((Input.mousePosition - mouseReference).magnitude > 20)
                    {
                        bDraging = true;
                        DraggingTime = 0;
                    }
                }
            }
            // While not seeking, the scrollbar follows playback; during a seek the scrollbar is
            // left to the user and only the label follows it.
            if (DisplayTime > 0 && !bSeek)
            {
                DisplayTime -= Time.deltaTime;
                if (DisplayTime <= 0)
                    DisplayUI(false);
                else
                {
                    // Position divided by duration gives the 0 to 1 scrollbar value; for example,
                    // 30000 of 120000 gives 0.25.
                    m_scrollbar.value = (float)m_ComMediaPlayerCtrl.GetSeekPosition() / (float)m_ComMediaPlayerCtrl.GetDuration();
                    // The fill image shows the remaining part, so its amount is the inverse of the
                    // scrollbar value.
                    m_scrollImage.fillAmount = 1.0f - m_scrollbar.value;
                }
                MakePlayTime(textCurrent, (int)(m_ComMediaPlayerCtrl.GetDuration() * m_scrollbar.value));
            }
            else if(DisplayTime > 0 && bSeek)
            {
                MakePlayTime(textCurrent, (int)(m_ComMediaPlayerCtrl.GetDuration() * m_scrollbar.value));
                m_scrollImage.fillAmount = 1.0f - m_scrollbar.value;
            }
        }

        /// <summary>
        /// Formats a millisecond value as HH:MM:SS by integer division. For example, 3725000 gives
        /// 3725 s, which is 5 s and 62 min, and 62 min becomes 1 h 2 min, so the text is
        /// "01:02:05". Values of 100 hours or more print all hour digits.
        /// </summary>
        void MakePlayTime(Text textComp, int value)
        {
            int temp = value;
            temp = temp / 1000;
            int sec = temp % 60;
            int minute = temp / 60;

            int hour = minute / 60;
            minute = minute % 60;

            string tempString = string.Empty;
            string tempString2 = string.Empty;
            string tempString3 = string.Empty;

            if (sec < 10)
            {
                tempString = "0" + sec.ToString();
            }
            else
            {
                tempString = sec.ToString();
            }
            if (minute < 10)
            {
                tempString2 = "0" + minute.ToString();
            }
            else
            {
                tempString2 = "" + minute.ToString();
            }
            if (hour < 10)
            {
                tempString3 = "0" + hour.ToString();
            }
            else
            {
                tempString3 = "" + hour.ToString();
            }
            textComp.text = tempString3 + ":" + tempString2 + ":" + tempString;
        }
        void DispalyPlayButton()
        {
            // Only PLAYING and PAUSED change the buttons; any other state leaves them as they
            // were.
            if (m_ComMediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
            {
                ButtonPlay.SetActive(false);
                ButtonStop.SetActive(true);
            }
            else if (m_ComMediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
            {
                ButtonPlay.SetActive(true);
                ButtonStop.SetActive(false);
            }
        }
        /// <summary>
        /// bPlay says whether to show the Play button: false, after starting playback, shows Stop;
        /// true, after pausing, shows Play.
        /// </summary>
        void DispalyPlayButtonDirect(bool bPlay)
        {
            if (!bPlay)
            {
                ButtonPlay.SetActive(false);
                ButtonStop.SetActive(true);
            }
            else
            {
                ButtonPlay.SetActive(true);
                ButtonStop.SetActive(false);
            }
        }
        void DisplayUI(bool bDisplay)
        {
            if (bDisplay == true)
            {
                DisplayTime = DisplayTimeConst;
                DisplayBox.SetActive(true);
                // In ERROR or NOT_READY, both transport buttons are hidden and the time labels are
                // left untouched.
                if (m_ComMediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR ||
                    m_ComMediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY)
                {
                    ButtonPlay.SetActive(false);
                    ButtonStop.SetActive(false);
                }
                else
                {
                    DispalyPlayButton();
                    MakePlayTime(textCurrent, (int)(m_ComMediaPlayerCtrl.GetDuration() * m_scrollbar.value));
                    MakePlayTime(textDuration, m_ComMediaPlayerCtrl.GetDuration());
                }
            }
            else
            {
                DisplayTime = 0;
                DisplayBox.SetActive(false);
                // Hiding the box brings back the invisible ShowUI button so a tap can reopen the
                // controls.
                ButtonShowUI.SetActive(true);
            }
        }
        public void OnClickButtonX()
        {
            // The VR objects are restored before Hide resets the camera and "Control" is told to
            // leave this mode.
            VideoMediaPlayer.instance.SetVRObject( true );
            Hide();
            GameObject.Find("Control").SendMessage("ExitVR");
        }
        public void OnClickButtonPlay()
        {
            // Any transport action restarts the 3 second auto-hide timer.
            DisplayTime = DisplayTimeConst;
            m_ComMediaPlayerCtrl.Play();
            DispalyPlayButtonDirect(false);
        }
        public void OnClickButtonStop()
        {
            DisplayTime = DisplayTimeConst;
            m_ComMediaPlayerCtrl.Pause();
            DispalyPlayButtonDirect(true);
        }

        public void OnClickButtonShowUI()
        {
            if (!active )
                return;
            // A tap that ended a camera drag does not toggle the controls; while EndUI is shown,
            // the box is not reopened.
            if (bDraging)
                return;
            if (DisplayTime > 0)
                DisplayUI(false);
            else if (!EndUI.activeSelf)
                DisplayUI(true);
        }
        public void OnClickButtonVRMode()
        {
            // Deactivating first stops Update, and CloseX.OnCloseX is then reached by message to
            // close the settings overlay.
            active =false;
            VideoMediaPlayer.instance.SetVRObject( true );
            GameObject.Find("CloseX").SendMessage("OnCloseX");
        }
        public void OnScrollSeekChanged()
        {
            m_scrollImage.fillAmount = 1.0f - m_scrollbar.value;
        }
        public void OnScrollSeekBegin()
        {
            beforeSeekState = m_ComMediaPlayerCtrl.GetCurrentState();
            // bSeek stops Update from overwriting the scrollbar while the user drags it.
            bSeek = true;
        }
        public void OnScrollSeekEnd()
        {
            m_scrollImage.fillAmount = 1.0f - m_scrollbar.value;
            DisplayTime = DisplayTimeConst;
            bSeek = false;
            // Seeks to the chosen fraction of the duration; for example, a value of 0.25 on a
            // 120000 ms video seeks to 30000.
            m_ComMediaPlayerCtrl.SeekTo((int)(m_ComMediaPlayerCtrl.GetDuration() * m_scrollbar.value));
        }
        public void OnScrollSeekClick()
        {
        }
        public void OnDragBegin()
        {
            mouseReference = Input.mousePosition;
            mouseMoveSum = 0;
            // Dragging is armed with a 0.3 s delay, and the live angles start from the committed
            // ones so the camera does not jump.
            if (DataBundle.bCameraControl)
            {
                DraggingTime = 0.3f;
                _angleX = _angleXT;
                _angleY = _angleYT;
            }
        }

        public void OnDraging()
        {
            if (DataBundle.bCameraControl && bDraging) {
                if (Input.touchCount > 1) {
                    Touch t = Input.GetTouch (0);
                    Touch t2 = Input.GetTouch (1);
                    // newTemp is the finger gap in the previous frame and pastTemp the gap now.
                    // Spreading the fingers makes result negative, which raises _postionz and
                    // moves the camera forward; for example, a gap growing from 200 to 300 pixels
                    // adds 10.
                    Vector2 newTemp = (t.position - t.deltaPosition) - (t2.position - t2.deltaPosition);
                    Vector2 pastTemp = (t.position - t2.position);
                    float length = newTemp.magnitude;
                    float length2 = pastTemp.magnitude;
                    float result = (length - length2) * 0.1f;
                    _postionz -= result;
                    if(_postionz < -25){
                        _postionz = -25;
                    }else if(_postionz > 20){
                        _postionz = 20;
                    }
                    // The camera is placed on its own forward axis at the signed distance, so
                    // rotation and zoom share one line through the origin.
                    Camera.main.transform.position = Camera.main.transform.forward * _postionz;
                } else {
                    // A drag across the full screen width turns 360 degrees and across the full
                    // height 180 degrees; for example, 480 pixels on a 1920-pixel-wide screen adds
                    // 90 degrees.
                    _angleX = _angleXT  +(Input.mousePosition.x - mouseReference.x) * 360 / Screen.width;
                    _angleY = _angleYT + (Input.mousePosition.y - mouseReference.y)	* 180 / Screen.height;
                    // Yaw is wrapped into (-180, 180] and pitch is clamped to ±85 degrees, so the
                    // view cannot flip over the poles.
                    if (_angleX <= -180)
                        _angleX += 360;
                    else if (_angleX > 180)
                        _angleX -= 360;
                    _angleY = Mathf.Clamp (_angleY, -85.0f, 85.0f);
                    // Horizontal drag is negated so dragging right turns the view left, as if the
                    // scene were being grabbed.
                    Quaternion temp = Quaternion.Euler (_angleY, -_angleX, 0.0f);
                    Camera.main.transform.rotation = temp;
                }
            }
        }
        public void OnDragEnd()
        {
            if (DataBundle.bCameraControl)
            {
                bDraging = false;
                DraggingTime = 0;
                // The live angles become the base for the next drag, and the distance is
                // recomputed from where the camera actually is.
                _angleXT= _angleX;
                _angleYT = _angleY;
                _postionz = Vector3.Dot(Camera.main.transform.position, Camera.main.transform.forward);
            }
        }
        public void OnEndClickList()
        {
            // Sessions not started in 2D return to VR and then open the list through
            // LookList.OnLookList; 2D sessions exit like the X button.
            if(DataBundle.m_startWithTwoD==false)
            {
                EndUI.SetActive(false);
                OnClickButtonVRMode();
                GameObject.Find("LookList").SendMessage("OnLookList");
            }
            else{
                OnClickButtonX();
            }
        }
        public void OnEndClickReplay()
        {
            ButtonShowUI.SetActive(true);
            DisplayUI(false);
            EndUI.SetActive(false);
            m_ComMediaPlayerCtrl.Play();
            // The scrollbar and fill are resynced right away, since DisplayUI(false) has stopped
            // Update's timer-driven sync.
            m_scrollbar.value = (float)m_ComMediaPlayerCtrl.GetSeekPosition() / (float)m_ComMediaPlayerCtrl.GetDuration();
            m_scrollImage.fillAmount = 1.0f - m_scrollbar.value;
        }
        public void Show(){
            gameObject.SetActive(true);
            ButtonShowUI.SetActive(true);
            DisplayUI(false);
            EndUI.SetActive(false);
            active =true;
            
            // Angles and distance are zeroed to match the camera reset done in Hide.
            _angleX=0;
            _angleY=0;
            _angleXT=0;
            _angleYT=0;
            _distance=0;
            _postionz=0;
            
            if(DataBundle.bCaptionFunc) 
                m_caption.gameObject.SetActive(true);
            else
                m_caption.gameObject.SetActive(false);
            // The VR button is offered only when the session did not start in 2D.
            if(DataBundle.m_startWithTwoD==false){
                ButtonVR.SetActive(true);
            }else{
                ButtonVR.SetActive(false);
                
            }
        }
        public void Hide() {
            
            // The camera rotation is restored from the "ResetTarget" object and its position is
            // returned to the origin, undoing drag and pinch.
            GameObject temp = GameObject.Find("ResetTarget");
            Camera.main.transform.rotation = temp.transform.rotation;
            Camera.main.transform.position = Vector3.zero;
            active =false;
            DisplayUI (false);
        }
    }
