/*
 * Turns the user's gaze into a zoom value. Once ScaleTarget sets isTargetOn, every physics step
 * casts a ray from Head and slides the ScaleTarget marker along this bar to the hit point. It then
 * redraws the filled part (ScaleNowBar) to match, writes a 0.5 to 2.0 factor into
 * ScreenControl.NowXYScale and asks Control to resize the screens. When the Stick collider leaves
 * the bar, tracking stops.
 */
using UnityEngine;

public class ScaleBar : MonoBehaviour
{
    private GameObject head;
    private GameObject scaleTarget;
    private GameObject scaleNowBar;
    private GameObject scaleTargetText;
    private GameObject scaleTargetButton;
    private GameObject Control;
    public static bool isLookbar;
    public static bool isTargetOn;
    private float nowPercent;
    private float nowscale;
    void Start()
    {
        head = GameObject.Find("Head");
        scaleTarget = GameObject.Find("ScaleTarget");
        scaleNowBar = GameObject.Find("ScaleNowBar");
        scaleTargetText = GameObject.Find("ScaleTargetText");
        scaleTargetButton = GameObject.Find("ScaleTargetButton");

        Control = GameObject.Find("Control");
        isTargetOn = false;
        nowPercent = 0.5f;
        // Starts the marker at the bar centre, which matches the initial nowPercent of 0.5.
        scaleTarget.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, this.transform.localPosition.z);
        nowscale = this.transform.localScale.x * nowPercent;
        scaleNowBar.transform.localScale = new Vector3(nowscale, this.transform.localScale.y + 0.02f, this.transform.localScale.z);
        // The fill is centred at the left edge plus half its width, so it grows from the left;
        // e.g. bar width 10 and percent 0.3 give a fill 3 wide, centred 3.5 left of the bar
        // centre, covering the leftmost 3 units.
        scaleNowBar.transform.localPosition = new Vector3(this.transform.localPosition.x - this.transform.localScale.x/2+  nowscale/2, this.transform.localPosition.y, this.transform.localPosition.z);

    }
    void FixedUpdate()
    {
        if (isTargetOn)
        {
            RaycastHit hit;
            Vector3 fwd = head.transform.TransformDirection(Vector3.forward);//中心点射線
            if (Physics.Raycast(head.transform.position, fwd, out hit, 13f))
            {
                Vector3 hitPoints = hit.point;
                scaleTarget.transform.position = new Vector3(hitPoints.x, hitPoints.y, hitPoints.z);
                // Keeps only the hit's local x and pins y and z to the bar; marker and bar local
                // coordinates are compared directly, so both are read in the same parent space.
                scaleTarget.transform.localPosition = new Vector3(scaleTarget.transform.localPosition.x, this.transform.localPosition.y, this.transform.localPosition.z);
                // Maps the marker's x onto the bar: left edge 0, centre 0.5, right edge 1. A hit
                // past either edge counts as that edge.
                nowPercent = Mathf.Clamp((scaleTarget.transform.localPosition.x - this.transform.localPosition.x + this.transform.localScale.x/2) / this.transform.localScale.x, 0f, 1f);
                nowscale = this.transform.localScale.x * nowPercent;
                scaleNowBar.transform.localScale = new Vector3(nowscale, this.transform.localScale.y + 0.02f, this.transform.localScale.z);
                scaleNowBar.transform.localPosition = new Vector3(this.transform.localPosition.x - this.transform.localScale.x / 2 + nowscale / 2, this.transform.localPosition.y, this.transform.localPosition.z);
                // Truncation gives steps of 0.1 from 0.5 to 2.0; e.g. percent 0.5 gives 7.5,
                // truncated to 7, so the scale is 0.5 + 0.7 = 1.2.
                ScreenControl.NowXYScale = 0.5f + ((int)(15 * nowPercent) / 10.0f);
                scaleTargetText.GetComponent<TextMesh>().text = ScreenControl.NowXYScale.ToString();
                // NowXYScale must be written before this message, because
                // ScreenControl.ScreenScaleChange reads it.
                Control.SendMessage("ScreenScaleChange");
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Stick")
        {
            // Undoes the 1.6 enlargement that ScaleTarget applies on activation.
            isTargetOn = false;
            scaleTargetButton.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

}
