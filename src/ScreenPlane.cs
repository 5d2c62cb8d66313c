/*
 * A gaze-dwell button for the flat screen shape, which does not react while DataBundle.VideoMesh
 * is "Plane". After a 0.6 s look from the Stick collider, it plays a click and hides VideoPlane,
 * VideoCinema, VideoHalf and VideoSphere. It then passes the choice to MovieJSON.SetMovieOP and
 * asks Control to reapply the screen size. VideoMesh is read here but not written.
 */
using UnityEngine;

public class ScreenPlane : MonoBehaviour {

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

            // Progress from 0 to 1. Alpha is (1 − cos)/2, so it swings from 0 to 1 and back, with
            // one cycle per band except the last, which has two.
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

                lookTime = 0;
                isLookButton = false;
                tempColor.a = 1;

                Control.SendMessage("HideObject", "VideoPlane");
                Control.SendMessage("HideObject", "VideoCinema");
                Control.SendMessage("HideObject", "VideoHalf");
                Control.SendMessage("HideObject", "VideoSphere");
                MovieJSON.Instance.SetMovieOP("1", "1", false);
                // Resizing comes after SetMovieOP, so the screens take their size from the current
                // NowXYRate and NowXYScale once the shape call has run.
                Control.SendMessage("ScreenScaleChange");

            }

            if (tempColor.a > 0.5f)
                this.GetComponent<Renderer>().enabled = true;
            else
                this.GetComponent<Renderer>().enabled = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Stick" && DataBundle.VideoMesh != "Plane")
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
