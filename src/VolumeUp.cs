/*
 * Gaze-held volume-up button, the mirror of VolumeDown without the icon polling: while a "Stick"
 * collider stays in its trigger it blinks and, every 0.3 s, raises DataBundle.VolumeNUM by one up
 * to 5, redrawing the volume sprite and sending VolumeNUM times 3 to the video plugin each time.
 */
using UnityEngine;

public class VolumeUp : MonoBehaviour
{
    bool isLookButton;
    float lookTime;
    float limitTime;
    float cosXVal;
    Color tempColor;

    private Color firstColor;
    private GameObject Control;

    void Start()
    {
        isLookButton = false;
        lookTime = 0f;
        limitTime = 0.3f;
        tempColor = Color.white;
        this.Control = GameObject.Find("Control");
    }

    void FixedUpdate()
    {
        if (isLookButton == true)
        {
            lookTime += Time.deltaTime;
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
                lookTime = 0;
                tempColor.a = 1;
                // At 5 the hold ends, but the sprite and SetVolume(15) are still sent on that
                // tick; e.g. from 4 one step reaches 5 and the next tick stops.
                if (DataBundle.VolumeNUM < 5)
                {
                    DataBundle.VolumeNUM = DataBundle.VolumeNUM + 1;
                }
                else isLookButton = false;
                VideoMediaPlayer.instance.SpriteSetting("icon_vol_on_0" + DataBundle.VolumeNUM, GameObject.Find("Volume"));
                VideoPluginManager.Instance.SetVolume(DataBundle.VolumeNUM * 3);
            }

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
        // Entering at 5 starts nothing, so the cap also holds before any dwell begins.
        if (other.gameObject.tag == "Stick" && DataBundle.VolumeNUM < 5)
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
            // Releasing resets the timer; the next step needs a fresh 0.3 s.
            lookTime = 0;
            isLookButton = false;
            tempColor.a = 1;
            this.GetComponent<Renderer>().enabled = true;
        }
    }
}
