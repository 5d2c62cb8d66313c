/*
 * A gaze-dwell button that selects left-right stereo output. Unlike the shape buttons, it has no
 * guard beyond the Stick tag, so looking at it again while LR is active repeats the selection. On
 * completion a click plays, Control receives SetOutput with "LR", and 1 is stored under the LR
 * preference key.
 */
using UnityEngine;

public class ScreenLR : MonoBehaviour
{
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

            // Progress over the 0.6 s dwell: the bands blink once in the first half, once in the
            // third quarter and twice in the last.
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

                Control.SendMessage("SetOutput", "LR");
                // Each output button writes its own key, so this one does not change the keys that
                // the Normal and RL buttons write.
                PlayerPrefs.SetInt("EScreenSet.LR", 1);//character store
            }

            if (tempColor.a > 0.5f)
                this.GetComponent<Renderer>().enabled = true;
            else
                this.GetComponent<Renderer>().enabled = false;
        }
    }
    
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Stick")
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
