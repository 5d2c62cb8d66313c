/*
 * Shows or hides the player controls as the gaze cursor enters or leaves this object's trigger. A
 * collider tagged Cursor sends PlayerShow on entry and PlayerHide on exit to CPU, and broadcasts
 * the same message through every component under PlayerMenu and PlayerBundle.
 */
using UnityEngine;

public class PlayerOutLine : MonoBehaviour {

    private GameObject CPU;
    private GameObject PlayerBundle;
    private GameObject PlayerMenu;

    void Start()
    {
        CPU = GameObject.Find("CPU");
        PlayerMenu = GameObject.Find("PlayerMenu");
        PlayerBundle = GameObject.Find("PlayerBundle");
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Cursor")
        {
            CPU.SendMessage("PlayerShow");
            PlayerMenu.BroadcastMessage("PlayerShow");
            PlayerBundle.BroadcastMessage("PlayerShow");
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Cursor")
        {
            CPU.SendMessage("PlayerHide");
            PlayerMenu.BroadcastMessage("PlayerHide");
            PlayerBundle.BroadcastMessage("PlayerHide");
        }
        
    }
}
