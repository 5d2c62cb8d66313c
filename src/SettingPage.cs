/*
 * Sets up a Close button that closes the settings view through the Control object. Start registers
 * onClose with the EyeButton on m_close and labels its "TextClose" child; onClose hides the
 * settings and splash objects, turns the menu off and, during video playback, stops seeking, hides
 * the loading indicator and clears the Point colour.
 */
#region USING
using UnityEngine;
#endregion

public class SettingPage : MonoBehaviour
{
    Color tempColor;

    GameObject Control;

    GameObject Controlpoint;

    #region VARIABLES
    [Header("Module GameObjects")]
    public GameObject m_close;
    #endregion

    #region FUNCTIONS
    void Start ()
    {
        m_close.GetComponent<EyeButton>().SetDelegate(new EyeButton.callback(onClose));
        m_close.transform.FindChild("TextClose").GetComponent<TextMesh>().text = "Close";

        tempColor = Color.white;
        Control = GameObject.Find("Control");
        Controlpoint = GameObject.Find("Point");
    }

    public void onClose(){
        Control.SendMessage("HideObject", "Setting");
        Control.SendMessage("HideObject", "SplashBack");
        Control.SendMessage("MenuOff");

        // The seek, loading and Point clean-up only happens while a video is playing.
        if (DataBundle.isVideoPlay)
        {
            FindObjectOfType<VTargetButton>().StopMediaSeekTo();
            GameObject.Find("LoadingAim").SendMessage("LoadingHide");
            tempColor.a = 0f;
            Controlpoint.GetComponent<Renderer>().material.color = tempColor;
        }
    }
    #endregion
}
