/*
 * A gaze-dwell button that switches the video to the full sphere mesh. Entering with the Stick
 * collider starts a 0.6 s blinking countdown, unless DataBundle.VideoMesh is already "Sphere", and
 * leaving cancels it. On completion a click plays, the shape icons are set with only 360 lit, and
 * Control shows VideoSphere and hides the other meshes, Lock, ScR0 to ScR3, ScNB and ScTB; the
 * choice is then stored. With VideoMesh set to "Sphere", this button, ScaleTarget and ScreenRate
 * do not react.
 */
using UnityEngine;

public class Screen360 : MonoBehaviour {

    private bool isLookButton;
    private float lookTime;
    private float limitTime;
    private float cosXVal;
    private Color tempColor;
    private Color firstColor;
    private GameObject Control;

    void Start()
    {
        isLookButton = false;
        lookTime = 0;
        limitTime = 0.6f;

        tempColor = Color.white;

        Control = GameObject.Find("Control");
    }

    void FixedUpdate()
    {
        if (isLookButton)
        {
            lookTime += Time.deltaTime;

            // The fraction of the dwell. The three bands hold one, one and two full cosine cycles,
            // so the blinks speed up: each lasts 0.3 s, then 0.15 s, then 0.075 s.
            cosXVal = lookTime / limitTime;
            if (cosXVal < 0.5f)
                tempColor.a = (1 - Mathf.Cos(cosXVal * 3.1415927f * 4)) / 2;
            else if (cosXVal < 0.75f)
                tempColor.a = (1 - Mathf.Cos((cosXVal - 0.5f) * 3.1415927f * 8)) / 2;
            else if (cosXVal < 1.0f)
                tempColor.a = (1 - Mathf.Cos((cosXVal - 0.75f) * 3.1415927f * 16)) / 2;

            if (lookTime >= limitTime)
            {
                GameObject.Find("soundclick").GetComponent<AudioSource>().Play();

                // Clearing the countdown means a steady look selects once; staying on the button
                // cannot repeat the selection, since the guard now refuses entry.
                lookTime = 0;
                isLookButton = false;
                tempColor.a = 1;

                VideoMediaPlayer.instance.SpriteSetting("vcon_plane_off", GameObject.Find("ScreenPlane"));
                VideoMediaPlayer.instance.SpriteSetting("vcon_cinema_off", GameObject.Find("ScreenCinema"));
                VideoMediaPlayer.instance.SpriteSetting("vcon_180_off", GameObject.Find("Screen180"));
                VideoMediaPlayer.instance.SpriteSetting("vcon_360_on", GameObject.Find("Screen360"));

                Control.SendMessage("HideObject", "VideoPlane");
                Control.SendMessage("HideObject", "VideoCinema");
                Control.SendMessage("HideObject", "VideoHalf");
                Control.SendMessage("ShowObject", "VideoSphere");
                // Unlike the 180 button, this one hides Lock along with the other controls.
                Control.SendMessage("DefaultHideObject", "Lock");
                Control.SendMessage("DefaultHideObject", "ScR0");
                Control.SendMessage("DefaultHideObject", "ScR1");
                Control.SendMessage("DefaultHideObject", "ScR2");
                Control.SendMessage("DefaultHideObject", "ScR3");
                Control.SendMessage("DefaultHideObject", "ScNB");
                Control.SendMessage("DefaultHideObject", "ScTB");
                DataBundle.VideoMesh = "Sphere";
                // The choice is stored under its own key, separate from the key the 180 button
                // writes.
                PlayerPrefs.SetInt("EScreen.D360", 3);//character store
            }

            if (tempColor.a > 0.5f)
                this.GetComponent<Renderer>().enabled = true;
            else
                this.GetComponent<Renderer>().enabled = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Stick" && DataBundle.VideoMesh != "Sphere")
        {
            isLookButton = true;

            tempColor.a = 1;
            this.GetComponent<Renderer>().enabled = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Stick")
        {
            lookTime = 0;
            isLookButton = false;

            tempColor.a = 1;
            this.GetComponent<Renderer>().enabled = true;
        }
    }
}
