/*
 * Gaze-dwell pause button paired with the Play object. A Stick collider starts a 0.6-second
 * blinking timer. On completion, the button plays the click, sends Changed to Play, parks itself
 * at y 50, moves Play into this button's starting spot, sends MediaPause to Control and clears
 * DataBundle.bPauseByAuto. Once the Changed message sets isChanged, new dwells are blocked until
 * the Stick leaves.
 */
using UnityEngine;

public class VPause : MonoBehaviour
{
    bool isLookButton;      // 有沒有看到暫停
    bool isChanged;         // 看到了暫停，使影片暫停
    float lookTime;         // 說好的之看到物件幾秒
    float limitTime;        // 說好的之看到物件幾秒(限制)(看到相同是時間就"會"使物件發生事情)
    float cosXVal;          // 用餘弦變數幫助我們決定畫面強弱(因為我們需要讓他閃)
    Color tempColor;        // 暫存顏色區域
    Color firstColor;       // 第一次顏色區域
    Vector3 tempPosition;   // 暫存畫面三維向量
    Vector3 originPosition; // 這個物件一開始的三維向量
    GameObject Control, Play;   // Control = 告訴大家Object / Play = 與這個類別撞期又緊密結合的另一個true & false類別

    /// <summary> 1. 初始化判定狀態
    /// 2. 記錄原本位置與隱藏位置
    /// </summary>
    void Start()
    {
        isChanged = false;
        isLookButton = false;
        lookTime = 0;
        limitTime = 0.6f;
        tempColor = Color.white;
        Control = GameObject.Find("Control");
        Play = GameObject.Find("Play");

        originPosition = transform.localPosition;
        tempPosition = transform.localPosition;
        // The parking spot is the starting local position with y raised to 50.
        tempPosition.y = 50;
    }

    /// <summary> 1. 電機閃動感
    /// 2. 計算看到暫停按鈕有沒有超過0.6秒
    /// 3. 確定好超過0.6秒後就會做的事情(例如換圖變暫停與播放、移動自己跟影片暫停與播放，都跟顏色有關)
    /// 4. 顏色確認
    /// </summary>
    void FixedUpdate()
    {
        if (isLookButton)
        {
            lookTime += Time.deltaTime;
            cosXVal = lookTime / limitTime;
            if (cosXVal < 0.5f)
            {
                // Same blink as the menu button: one cycle in 0.3 s, one in 0.15 s and two in the
                // last 0.15 s. Here alpha goes straight into the material colour.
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
                Play.SendMessage("Changed");
                transform.localPosition = tempPosition;
                // Play takes this button's starting position, so the two buttons swap places.
                Play.transform.localPosition = originPosition;
                Control.SendMessage("MediaPause");
                DataBundle.bPauseByAuto = false;
            }
            GetComponent<Renderer>().material.color = tempColor;
        }
	}

    void OnTriggerEnter(Collider other)
    {
        // Ignored while isChanged is true; OnTriggerExit clears it.
        if (other.gameObject.tag == "Stick" && !isChanged)
        {
            isLookButton = true;
            tempColor.a = 1;
            GetComponent<Renderer>().material.color = tempColor;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Stick")
        {
            lookTime = 0;
            isLookButton = false;
            tempColor.a = 1;
            GetComponent<Renderer>().material.color = tempColor;
            isChanged = false;
        }
    }

    /// <summary>
    /// Nothing in this class calls it, so it is reached only by message.
    /// </summary>
    void Changed()
    { isChanged = true; }
}
