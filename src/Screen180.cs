/*
 * A gaze-dwell button that switches the video to the half-sphere mesh. The Stick collider entering
 * starts a 0.6 s blinking countdown, and leaving cancels it. When the countdown completes, a click
 * plays and the four shape icons are set with only 180 lit. Control is then told to show VideoHalf
 * and Lock and to hide the other meshes and ScR0 to ScR3, ScNB and ScTB, and the choice is stored.
 * Setting DataBundle.VideoMesh to "Half" also stops this button, ScaleTarget and ScreenRate from
 * reacting until another shape is chosen.
 */
using UnityEngine;

public class Screen180 : MonoBehaviour {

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

            // Progress runs from 0 to 1; e.g. with a 0.02 s physics step, 15 steps give 0.5, which
            // ends the first and slowest blink band.
            cosXVal = lookTime / limitTime;
            if (cosXVal < 0.5f)
                tempColor.a = (1 - Mathf.Cos(cosXVal * 3.1415927f * 4)) / 2;
            else if (cosXVal < 0.75f)
                tempColor.a = (1 - Mathf.Cos((cosXVal - 0.5f) * 3.1415927f * 8)) / 2;
            else if (cosXVal < 1.0f)
                tempColor.a = (1 - Mathf.Cos((cosXVal - 0.75f) * 3.1415927f * 16)) / 2;

            // Resetting lookTime and isLookButton here makes the selection fire once per look.
            // Another selection needs a fresh entry, which the VideoMesh guard refuses while Half
            // is active.
            if (lookTime >= limitTime)
            {
                GameObject.Find("soundclick").GetComponent<AudioSource>().Play();

                lookTime = 0;
                isLookButton = false;
                tempColor.a = 1;

                VideoMediaPlayer.instance.SpriteSetting("vcon_plane_off", GameObject.Find("ScreenPlane"));
                VideoMediaPlayer.instance.SpriteSetting("vcon_cinema_off", GameObject.Find("ScreenCinema"));
                VideoMediaPlayer.instance.SpriteSetting("vcon_180_on", GameObject.Find("Screen180"));
                VideoMediaPlayer.instance.SpriteSetting("vcon_360_off", GameObject.Find("Screen360"));

                Control.SendMessage("HideObject", "VideoPlane");
                Control.SendMessage("HideObject", "VideoCinema");
                Control.SendMessage("HideObject", "VideoSphere");
                Control.SendMessage("ShowObject", "VideoHalf");
                // Lock is shown only for the half-sphere shape; the 360 button hides it.
                Control.SendMessage("DefaultShowObject", "Lock");
                Control.SendMessage("DefaultHideObject", "ScR0");
                Control.SendMessage("DefaultHideObject", "ScR1");
                Control.SendMessage("DefaultHideObject", "ScR2");
                Control.SendMessage("DefaultHideObject", "ScR3");
                Control.SendMessage("DefaultHideObject", "ScNB");
                Control.SendMessage("DefaultHideObject", "ScTB");
                DataBundle.VideoMesh = "Half";
                PlayerPrefs.SetInt("EScreen.D180", 2);//character store
            }

            // The button is shown only while alpha exceeds 0.5. After selection alpha is 1, so the
            // button stays visible.
            if (tempColor.a > 0.5f)
                this.GetComponent<Renderer>().enabled = true;
            else
                this.GetComponent<Renderer>().enabled = false;
        }
    }


    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Stick" && DataBundle.VideoMesh != "Half")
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
