/*
 * A gaze-dwell button for the cinema screen shape. A 0.6 s look from the Stick collider plays a
 * click, hides all four video meshes, passes the choice to MovieJSON.SetMovieOP and then asks
 * Control to reapply the screen size. The look is refused while DataBundle.VideoMesh is "Cinema";
 * this class reads VideoMesh but never writes it.
 */
using UnityEngine;

public class ScreenCinema : MonoBehaviour {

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

            // Progress from 0 to 1 drives three blink bands of one, one and two cosine cycles over
            // 0.5, 0.25 and 0.25 of the dwell, so the blinks quicken toward selection.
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

                // All four meshes are hidden first, so none stays visible from the previous shape
                // unless a later call shows it.
                Control.SendMessage("HideObject", "VideoPlane");
                Control.SendMessage("HideObject", "VideoCinema");
                Control.SendMessage("HideObject", "VideoHalf");
                Control.SendMessage("HideObject", "VideoSphere");
                MovieJSON.Instance.SetMovieOP("2", "1", false);
                // The size is reapplied after SetMovieOP, using ScreenControl's current NowXYRate
                // and NowXYScale.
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
        if (other.gameObject.tag == "Stick" && DataBundle.VideoMesh != "Cinema")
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
