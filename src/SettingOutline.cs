/*
 * Closes the settings view when a collider tagged "Stick" leaves this trigger, but not while a
 * dialog box is open. It hides the settings and splash objects and turns the menu off, and if a
 * video is playing it stops seeking, lowers quality, hides the Point object's colour and resumes
 * playback that was paused automatically.
 */
#region USING
using UnityEngine;
#endregion

public class SettingOutline : MonoBehaviour
{
    Color tempColor;

    GameObject Control;

    GameObject Controlpoint;

    #region FUNCTIONS
    void Start ()
    {
        tempColor = Color.white;
        Control = GameObject.Find("Control");
        Controlpoint = GameObject.Find("Point");
    }

    void OnTriggerExit (Collider other)
    {
        // The dialog check keeps the settings open while a dialog box is shown.
        if (other.gameObject.tag == "Stick" && !DataBundle.bDialogBox)
        {
            Control.SendMessage("HideObject", "Setting");
            Control.SendMessage("HideObject", "SplashBack");
            Control.SendMessage("MenuOff");

            AllObjectAction.isShowSetting = false;
            if (DataBundle.isVideoPlay)
            {
                FindObjectOfType<VTargetButton>().StopMediaSeekTo();
                VideoMediaPlayer.instance.Quality(false);
                // White with alpha 0 hides the Point marker's colour.
                tempColor.a = 0f;
                Controlpoint.GetComponent<Renderer>().material.color = tempColor;
                if (DataBundle.bPauseByAuto == true)
                {
                    Control.SendMessage("MediaPlay");
                    DataBundle.bPauseByAuto = false;
                }
            }
        }
    }
    #endregion
}
