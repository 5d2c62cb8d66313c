/*
 * A gaze-dwell switch that arms ScaleBar. When the Stick collider rests on it for 0.6 s while the
 * mesh is neither Sphere nor Half, it blinks faster and faster, then grows to 1.6 and sets
 * ScaleBar.isTargetOn, which ScaleBar clears again on exit.
 */
using UnityEngine;

public class ScaleTarget : MonoBehaviour
{

    private bool isLookButton;
    private float lookTime;
    private float limitTime;
    private float cosXVal;
    private Color tempColor;
    private Color firstColor;

    void Start()
    {
        isLookButton = false;
        lookTime = 0;
        limitTime = 0.6f;

        tempColor = Color.white;
    }

    void FixedUpdate()
    {
        if (isLookButton)
        {
            lookTime += Time.deltaTime;

            // cosXVal runs from 0 to 1 over the dwell. The bands give one blink in the first half,
            // one in the next quarter and two in the last. Alpha starts at 0; e.g. at 0.125,
            // cos(π/2) is 0, so alpha is 0.5.
            cosXVal = lookTime / limitTime;
            if (cosXVal < 0.5f)
                tempColor.a = (1 - Mathf.Cos(cosXVal * 3.1415927f * 4)) / 2;
            else if (cosXVal < 0.75f)
                tempColor.a = (1 - Mathf.Cos((cosXVal - 0.5f) * 3.1415927f * 8)) / 2;
            else if (cosXVal < 1.0f)
                tempColor.a = (1 - Mathf.Cos((cosXVal - 0.75f) * 3.1415927f * 16)) / 2;

            if (lookTime >= limitTime)
            {
                lookTime = 0;
                isLookButton = false;
                tempColor.a = 1;
                this.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
                ScaleBar.isTargetOn = true;
            }

            // The renderer shows only while alpha is above 0.5, so each visible blink is the
            // middle half of a cosine cycle.
            if (tempColor.a > 0.5f)
                this.GetComponent<Renderer>().enabled = true;
            else
                this.GetComponent<Renderer>().enabled = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Stick" && ScaleBar.isTargetOn == false && DataBundle.VideoMesh != "Sphere" && DataBundle.VideoMesh != "Half")
        {
            isLookButton = true;

            tempColor.a = 1;
            this.GetComponent<Renderer>().enabled = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        // While DefaultControl.isIMGDefault[22] is true, leaving does not cancel, so the countdown
        // keeps running and can still fire.
        if (other.gameObject.tag == "Stick" && DefaultControl.isIMGDefault[22] == false)
        {
            lookTime = 0;
            isLookButton = false;

            tempColor.a = 1;
            this.GetComponent<Renderer>().enabled = true;
        }
    }
}
