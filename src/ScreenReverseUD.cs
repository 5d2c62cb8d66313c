/*
 * Works as a dwell-to-select button: while a collider tagged "Stick" stays in this trigger,
 * FixedUpdate adds up time and blinks the renderer faster and faster. After limitTime seconds it
 * plays the "soundclick" audio, sends SetOutput with "DU" to the Control object and stores 4 under
 * "EScreenSet.DU" in PlayerPrefs. OnTriggerEnter starts the timing and OnTriggerExit cancels it,
 * and both make the button fully visible again.
 */
#region USING

using UnityEngine;

#endregion

public class ScreenReverseUD : MonoBehaviour
{
    #region PRIVATE_VARIABLES

    private bool isLookButton;
    /// <summary>
    /// Seconds the Stick has stayed inside; inside FixedUpdate, Time.deltaTime gives the fixed
    /// step.
    /// </summary>
    private float lookTime;
    private float limitTime;
    /// <summary>
    /// Progress from 0 to 1, lookTime divided by limitTime.
    /// </summary>
    private float cosXVal;
    /// <summary>
    /// Only its alpha is used, and only to choose whether the renderer is shown.
    /// </summary>
    private Color tempColor;
    private Color firstColor;
    private GameObject Control;

    #endregion

    #region FUNCTIONS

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
        if (isLookButton == true)
        {
            lookTime += Time.deltaTime;
            // Each later band blinks faster: over 0 to 0.5 alpha goes 0, 1 at 0.25, 0 at 0.5; the
            // 0.5 to 0.75 band fits one cycle and 0.75 to 1 fits two.
            cosXVal = lookTime / limitTime;
            if (cosXVal < 0.5f)
            {
                tempColor.a = (1 - Mathf.Cos(cosXVal * Mathf.PI * 4.0f)) / 2;
            }
            else if (cosXVal < 0.75f)
            {
                tempColor.a = (1 - Mathf.Cos((cosXVal - 0.5f) * Mathf.PI * 8.0f)) / 2;
            }
            else if (cosXVal < 1.0f)
            {
                tempColor.a = (1 - Mathf.Cos((cosXVal - 0.75f) * Mathf.PI * 16.0f)) / 2;
            }
            // Progress is now at least 1, so none of the bands above ran; alpha is forced to 1 so
            // the button ends up shown.
            if (lookTime >= limitTime)
            {
                GameObject.Find("soundclick").GetComponent<AudioSource>().Play();
                lookTime = 0f;
                isLookButton = false;
                tempColor.a = 1f;
                Control.SendMessage("SetOutput", "DU");
                PlayerPrefs.SetInt("EScreenSet.DU", 4);
            }
            // fade out button
            if (tempColor.a > 0.5f)
            {
                // Alpha above one half shows the button and anything lower hides it, which turns
                // the cosine curve into on and off blinks.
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
            GetComponent<Renderer>().enabled = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Stick")
        {
            // Leaving early throws away the progress, so the whole 0.6 s must be held again.
            lookTime = 0f;
            isLookButton = false;
            tempColor.a = 1f;
            GetComponent<Renderer>().enabled = true;
        }
    }

    #endregion
}
