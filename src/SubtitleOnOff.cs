/*
 * Gaze-dwell toggle for subtitles: while a collider tagged "Stick" stays inside this object's
 * trigger the button blinks, and after 0.6 s it plays the click sound and flips
 * DataBundle.isSubtitleOn. Turning off sets the movie subtitle scale to zero; turning on restores
 * it from DataBundle.SubtitleScaleNum, and either way the sprite on the SubtitleOnOff object is
 * set. The toggle fires once per entry, since the timer stops until the stick leaves and enters
 * again.
 */
using UnityEngine;

public class SubtitleOnOff : MonoBehaviour
{
    /// <summary>
    /// isLookButton gates the dwell timer; lookTime counts seconds since entry and limitTime is the
    /// dwell needed to fire.
    /// </summary>
    bool isLookButton;
    float lookTime;
    float limitTime;
    float cosXVal;
    /// <summary>
    /// Only tempColor's alpha is used, as the threshold that shows or hides the renderer.
    /// </summary>
    Color tempColor;
    Color firstColor;

    private GameObject Control;
    private GameObject exampleBundle;

    void Start()
    {
        isLookButton = false;
        lookTime = 0f;
        limitTime = 0.6f;
        tempColor = Color.white;
        this.Control = GameObject.Find("Control");
        exampleBundle = GameObject.Find("ExampleBundle");
    }

    void FixedUpdate()
    {
        if (isLookButton == true)
        {
            lookTime += Time.deltaTime;
            // cosXVal is dwell progress from 0 to 1. The bands run one blink cycle over [0, 0.5),
            // one over [0.5, 0.75) and two over [0.75, 1), so blinking speeds up; e.g. at 0.15 s
            // progress is 0.25 and alpha is (1 - cos π) / 2 = 1, so the renderer is on.
            cosXVal = lookTime / limitTime;
            if (cosXVal < 0.5f)
            {
                tempColor.a = (1f - Mathf.Cos(cosXVal * Mathf.PI * 4)) / 2;
            }
            else if (cosXVal < 3f / 4f)
            {
                tempColor.a = (1f - Mathf.Cos((cosXVal - 0.5f) * Mathf.PI * 8)) / 2;
            }
            else if (cosXVal < 1)
            {
                tempColor.a = (1f - Mathf.Cos((cosXVal - 0.75f) * Mathf.PI * 16)) / 2;
            }

            if (lookTime >= limitTime)
            {
                GameObject.Find("soundclick").GetComponent<AudioSource>().Play();
                lookTime = 0;
                isLookButton = false;
                // Alpha back to 1 keeps the button visible after firing; clearing isLookButton
                // means holding gaze will not toggle again.
                tempColor.a = 1;
                if (DataBundle.isSubtitleOn == true)
                {
                    VideoMediaPlayer.instance.SpriteSetting("icon_off", GameObject.Find("SubtitleOnOff"));
                    DataBundle.isSubtitleOn = false;
                    MovieJSON.SubtitleText.transform.localScale = new Vector3(0, 0, 0);
                }
                else
                {
                    VideoMediaPlayer.instance.SpriteSetting("icon_on", GameObject.Find("SubtitleOnOff"));
                    DataBundle.isSubtitleOn = true;
                    // Same 0.8 / 1.0 / 1.5 table as SubtitleBundle.SetBoxLan; change both
                    // together.
                    switch (DataBundle.SubtitleScaleNum)
                    {
                        case 1:
                            MovieJSON.SubtitleText.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                            break;
                        case 2:
                            MovieJSON.SubtitleText.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                            break;
                        case 3:
                            MovieJSON.SubtitleText.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                            break;
                    }
                }
            }
            // Visible only in the upper half of each blink; outside a dwell the renderer stays as
            // the trigger handlers left it.
            if (tempColor.a > 0.5)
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
            this.GetComponent<Renderer>().enabled = true;
        }

    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Stick")
        {
            // Leaving early resets progress, so a toggle needs one continuous 0.6 s dwell.
            lookTime = 0;
            isLookButton = false;
            tempColor.a = 1;
            this.GetComponent<Renderer>().enabled = true;
        }
    }
}
