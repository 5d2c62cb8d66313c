/*
 * Gaze-hold close button for the settings overlay. After an object tagged "Stick" stays in its
 * trigger for 0.6 seconds, FixedUpdate blinks the renderer faster and faster and then calls
 * OnCloseX once. OnCloseX is public and is also reached by SendMessage from PanelPlayerMain. It
 * asks the "Control" object to hide "Setting" and "SplashBack" and turn the menu off, and it
 * resumes playback that DataBundle marks as paused automatically.
 */
using UnityEngine;

    public class CloseX : MonoBehaviour
    {
        bool isLookButton ;
        float lookTime;
        float limitTime;
        float cosXVal;
        Color tempColor;
        Color firstColor;
        private GameObject Control;
        /// <summary>
        /// This is the "Point" object; OnCloseX clears its material alpha while a video is playing.
        /// </summary>
        GameObject Controlpoint ;

        // Use this for initialization
        void Start()
        {
            isLookButton = false;
            lookTime = 0f;
            limitTime = 0.6f;
            tempColor = Color.white;
            this.Control = GameObject.Find("Control");
             Controlpoint =  GameObject.Find("Point");
        }
        public void OnCloseX(){
            this.Control.SendMessage("HideObject", "Setting");
            this.Control.SendMessage("HideObject", "SplashBack");
            this.Control.SendMessage("MenuOff");
            AllObjectAction.isShowSetting = false;
            VideoMediaPlayer.instance.Quality(false);
            if (DataBundle.isVideoPlay)
            {
                // MediaPlay is sent only when bPauseByAuto is set, and the flag is cleared, so a
                // later close does not send it again.
                if (DataBundle.bPauseByAuto)
                {
                    this.Control.SendMessage("MediaPlay");
                    DataBundle.bPauseByAuto = false;
                }
                // tempColor is reused here: alpha 0 makes the Point material fully transparent
                // during playback.
                tempColor.a = 0f;
                Controlpoint.GetComponent<Renderer>().material.color = tempColor;
            }
        }
        void FixedUpdate()
        {
            if (isLookButton)
            {
                lookTime += Time.deltaTime;
                // This is the elapsed fraction of the 0.6 s hold; the three bands give one, one
                // and two blinks over the half, quarter and quarter of it.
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
                    lookTime = 0f;
                    // Clearing the flag before OnCloseX makes the close fire once per hold;
                    // staying in the trigger does not repeat it until exit and re-entry.
                    isLookButton = false;
                    OnCloseX();
                }
                // On the firing frame, alpha keeps its last blink value, or 0 if OnCloseX cleared
                // it during playback, and that decides whether the button stays drawn.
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
                // Exit resets progress and shows the button steadily, so an interrupted hold must
                // start over from zero.
                lookTime = 0f;
                isLookButton = false;
                tempColor.a = 1f;
                GetComponent<Renderer>().enabled = true;
            }
        }  
    }
