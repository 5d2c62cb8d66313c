/*
 * A gaze-dwell button that selects single-image output. It ignores the Stick collider while
 * OutputControl.nowState is already "Normal". Otherwise a 0.6 s look plays a click, sends
 * SetOutput with "Normal" to Control and stores 0 under the ONE preference key.
 */
using UnityEngine;

public class ScreenNormal : MonoBehaviour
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

            // E.g. 0.3 s into the dwell, cosXVal is 0.5, the start of the second band, where alpha
            // is 0 and the button is hidden.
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

                // Clearing state makes one look fire one selection. Staying on the button does not
                // repeat it, since only a new entry restarts the countdown.
                lookTime = 0;
                isLookButton = false;
                tempColor.a = 1;

                Control.SendMessage("SetOutput", "Normal");
                PlayerPrefs.SetInt("EScreenSet.ONE", 0);//character store
            }

            if (tempColor.a > 0.5f)
                this.GetComponent<Renderer>().enabled = true;
            else
                this.GetComponent<Renderer>().enabled = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Stick" && OutputControl.nowState != "Normal")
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
