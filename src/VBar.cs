/*
 * Turns gaze on the seek bar into a seek position. While a collider tagged Stick is inside the
 * bar's trigger, each physics step raycasts forward from Head, places the TargetBundle cursor at
 * the hit and stores its place along the bar as a 0-to-1 fraction in static iSeekpoint. Leaving
 * the trigger hides the cursor by scaling it to zero and sets isbarout.
 */
using UnityEngine;

public class VBar : MonoBehaviour
{
    public static float iSeekpoint; // 紀錄目前所在的時間(影片播放)
    public static bool islookbar;   // 有沒有看控制條(bar)

    public static bool isbarout;
    private GameObject head;            // 頭部(拿來當角色用)
    private GameObject TargetBundle;    // 游標組
    private VTargetButton m_ComVTargetBt; // 判斷是否在讀取中

    void Start()
    {
        head = GameObject.Find("Head");
        TargetBundle = GameObject.Find("TargetBundle");
        TargetBundle.transform.localScale = new Vector3(0, 0, 0);
        iSeekpoint = 0;
        islookbar = false;
        isbarout = false;

        m_ComVTargetBt = FindObjectOfType<VTargetButton>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Stick")
        {
            islookbar = true;
            TargetBundle.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Stick")
        {
            isbarout = true;
            islookbar = false;
            TargetBundle.transform.localScale = new Vector3(0, 0, 0);
            TargetBundle.transform.localPosition = new Vector3(0, 20, 0);
        }
    }

    void FixedUpdate()
    {
        // While a seek is loading, the cursor is frozen and iSeekpoint keeps its last value.
        if (m_ComVTargetBt.IS_LOADING_FOR_SEEKTO) return;   // 判斷是否讀取中，是就不做這段事情(拖曳功能)
        if (islookbar)
        {
            RaycastHit hit;
            Vector3 rayDirection = head.transform.TransformDirection(Vector3.forward);
            // Only hits within 13 units count; a miss leaves the cursor and iSeekpoint unchanged.
            if (Physics.Raycast(head.transform.position, rayDirection, out hit, 13))
            {
                Vector3 p = hit.point;
                TargetBundle.transform.position = new Vector3(p.x, p.y, p.z);
                TargetBundle.transform.localPosition = new Vector3(TargetBundle.transform.localPosition.x, TargetBundle.transform.localPosition.y, transform.localPosition.z); // 游標跟控制條的Z座標永遠等高

                // The bar's left edge maps to 0 and its right edge to 1. With the bar at x 2 and
                // width 10, a cursor at x 0 gives (0 - 2 + 5) / 10 = 0.3. Nothing clamps the
                // result.
                iSeekpoint = (TargetBundle.transform.localPosition.x - transform.localPosition.x + transform.localScale.x/2)/transform.localScale.x;
            }
        }
    }
}
