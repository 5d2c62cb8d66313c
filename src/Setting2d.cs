/*
 * Offers a dwell button that switches from the VR view to 2D playback after a confirmation dialog.
 * A collider tagged "Stick" held in the trigger for 0.6 s blinks the renderer, colours the Point
 * object's material with DataBundle.focusColor and opens a dialog whose confirm callback is
 * Call2d. Call2d hides the settings and splash objects and turns the menu off, then Play2d runs
 * 0.2 s later to clear the settings flag, lower quality, resume media paused automatically and
 * turn the VR object off.
 */
#region USING

using UnityEngine;

#endregion

public class Setting2d : MonoBehaviour
{
    #region PRIVATE_VARIABLES

    private bool isLookButton;
    private float lookTime;
    private float limitTime;
    private float cosXVal;
    private Color tempColor;
    private Color firstColor;
    private GameObject Control;
    /// <summary>
    /// Object named "Point", whose material takes the focus colour on selection.
    /// </summary>
    private GameObject Controlpoint;

    #endregion

    #region FUNCTIONS

    void Start()
    {
        isLookButton = false;
        lookTime = 0;
        limitTime = 0.6f;
        tempColor = Color.white;
        Control = GameObject.Find("Control");
        Controlpoint = GameObject.Find("Point");
    }

    /// <summary>
    /// Runs through Invoke, after the hide messages sent by Call2d.
    /// </summary>
    void Play2d()
    {
        AllObjectAction.isShowSetting = false;
        VideoMediaPlayer.instance.Quality(false);
        // Resumes only playback that was paused automatically, and clears that flag so it is not
        // resumed twice.
        if (DataBundle.isVideoPlay == true && DataBundle.bPauseByAuto == true)
        {
            Control.SendMessage("MediaPlay");
            DataBundle.bPauseByAuto = false;
        }
        VideoMediaPlayer.instance.SetVRObject(false);
    }
    /// <summary>
    /// Passed as the dialog's callback, so it runs only if the dialog calls it.
    /// </summary>
    void Call2d()
    {
        Control.SendMessage("HideObject", "Setting");
        Control.SendMessage("HideObject", "SplashBack");
        Control.SendMessage("MenuOff");
        // Invoke finds the method by its name string, so this text must match Play2d's name.
        Invoke("Play2d", 0.2f);
    }

    void FixedUpdate()
    {
        if (isLookButton == true)
        {
            lookTime += Time.deltaTime;
            // Same blink schedule as the bands below: one cycle over the first half, one over the
            // next quarter and two over the last.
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
            if (lookTime >= limitTime)
            {
                lookTime = 0f;
                isLookButton = false;
                tempColor.a = 1f;
                // Replaces the whole colour, so the visibility test below uses focusColor's alpha
                // rather than the 1 set just above.
                tempColor = DataBundle.focusColor;
                Controlpoint.GetComponent<Renderer>().material.color = tempColor;
                // Call2d is passed as the confirm callback and null as the second callback; the
                // dialog text is shown to the user.
                VideoMediaPlayer.instance.SetDialogBox(true, new EyeButton.callback(Call2d), null, string.Empty, "VR기기에서 폰을 분리하여 주시기 바랍니다.\n계속하시겠습니까 ?", string.Empty);
            }
            // fade out button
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
            // Cancels the dwell; the dialog opens only after an uninterrupted 0.6 s.
            lookTime = 0f;
            isLookButton = false;
            tempColor.a = 1f;
            GetComponent<Renderer>().enabled = true;
        }
    }

    #endregion
}
