/*
 * A single aspect-ratio button, whose per-instance RateNum is the index it selects. A 0.6 s look
 * from the Stick collider plays a click, writes RateNum to ScreenControl.NowXYRate, moves the
 * RatioFocus marker onto this button and asks Control to resize. The look is refused when RateNum
 * is already current or the mesh is Sphere or Half. Refresh lets the marker follow the current
 * rate.
 */
using UnityEngine;

public class ScreenRate : MonoBehaviour
{
    public int RateNum;
    public GameObject Focus;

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
        // Replaces any Focus assigned in the inspector with the object named RatioFocus.
        Focus = GameObject.Find("RatioFocus");
    }
    public void Refresh()
    {
        // Only the button whose RateNum matches moves the marker, so calling Refresh on every
        // button leaves the marker on the current one.
        if (RateNum == ScreenControl.NowXYRate)
        {
            Focus.transform.position = this.transform.position;
        }

    }
    void FixedUpdate()
    {
        if (isLookButton)
        {
            lookTime += Time.deltaTime;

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

                // NowXYRate is written before the message because ScreenScaleChange indexes its
                // tables with it.
                ScreenControl.NowXYRate = RateNum;
                Focus.transform.position = this.transform.position;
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
        if (other.gameObject.tag == "Stick" && ScreenControl.NowXYRate != RateNum && DataBundle.VideoMesh != "Sphere" && DataBundle.VideoMesh != "Half")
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
