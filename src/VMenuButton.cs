/*
 * Gaze-dwell button that opens the settings menu. A collider tagged Stick starts a 0.6-second
 * timer in FixedUpdate, during which the button blinks faster and faster. When the timer
 * completes, it plays the click, asks Control to show Setting and SplashBack and to run MenuOn,
 * and then stays idle until the Stick leaves and enters again.
 */
using UnityEngine;

public class VMenuButton : MonoBehaviour
{
    bool isLookButton;  // 有沒有看到Menu
    bool isShowSetting; // 顯示Menu的UI
    float lookTime;     // 看了幾秒
    float limitTime;    // 看了幾秒就會發生事情
    float cosXVal;      // 確定哪段時間要跑哪個迴圈
    Color tempColor, firstColor;    // 這個按鈕的顏色

    GameObject Control, Controlpoint;   // Control = 人家說的帵制顯示的東西 Controlpoint = 目前游標

    void Start()
    {
        isLookButton = false;
        lookTime = 0;
        limitTime = 0.6f;
        tempColor = Color.white;
        Control = GameObject.Find("Control");
        Controlpoint = GameObject.Find("Point");
    }
	
	void FixedUpdate () {
	    if (isLookButton)
        {
            lookTime += Time.deltaTime;
            cosXVal = lookTime / limitTime;
            // 電機顏色強弱設定(閃)
            if (cosXVal < 0.5f)
            {
                // Alpha (1 - cos θ) / 2 runs from 0 to 1 and back once per 2π. That gives one
                // blink over the first 0.3 s, one over the next 0.15 s and two over the last 0.15
                // s.
                tempColor.a = (1 - Mathf.Cos(cosXVal * 3.1415926f * 4)) / 2f;
            }
            else if (cosXVal < 0.75f)
            {
                tempColor.a = (1 - Mathf.Cos((cosXVal - 0.5f) * 3.1415926f * 8)) / 2f;
            }
            else if (cosXVal < 1)
            {
                tempColor.a = (1 - Mathf.Cos((cosXVal - 0.75f) * 3.1415926f * 16)) / 2f;
            }
            if (lookTime >= limitTime)
            {
                GameObject.Find("soundclick").GetComponent<AudioSource>().Play();
                lookTime = 0;
                isLookButton = false;
                Control.SendMessage("ShowObject", "Setting");
                Control.SendMessage("ShowObject", "SplashBack");
                Control.SendMessage("MenuOn");
                tempColor.a = 1;
                // tempColor starts white and only its alpha changes, so the Point cursor's
                // material becomes opaque white.
                Controlpoint.GetComponent<Renderer>().material.color = tempColor;
            }
            // Alpha here only switches this renderer on or off at the 0.5 threshold; this class
            // never sets the button's own material colour.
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
            tempColor.a = 1;
            GetComponent<Renderer>().enabled = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Stick")
        {
            lookTime = 0;
            isLookButton = false;
            tempColor.a = 1;
            GetComponent<Renderer>().enabled = true;
        }
    }
}
