/*
 * Draws playback progress on the seek bar. While a video plays, the menu is open, the cursor is
 * off the menu button and no seek is loading, each physics step asks VideoMediaPlayer for the
 * current time. MoveNowBar turns a 0-to-1 progress value into the width and position of this bar
 * and of the NowPoint marker.
 */
using UnityEngine;

public class VNowBar : MonoBehaviour
{
    private float nowscale;
    private Transform m_TfNowPoint; // 黃色那個方塊(實際移動地方)
    private GameObject Bar, Control;
    private VTargetButton m_ComVTargetButton;
    private VideoMediaPlayer m_ComVideoMPlayer;

    void Start()
    {
        Bar = GameObject.Find("Bar");
        Control = GameObject.Find("Control");
        m_ComVTargetButton = FindObjectOfType<VTargetButton>();
        m_ComVideoMPlayer = FindObjectOfType<VideoMediaPlayer>();
        m_TfNowPoint = GameObject.Find("NowPoint").transform;
    }

    void FixedUpdate()
    {
        if (DataBundle.isVideoPlay &&       // 判斷是否正在播影片
            !m_ComVTargetButton.IS_LOOKBUTTON &&   // 判斷游標有沒有在Menu上面
            !m_ComVTargetButton.IS_LOADING_FOR_SEEKTO &&   // 判斷是否正在讀取中
            AllObjectAction.isShowSetting)      // 判斷有沒有打開MENU
        m_ComVideoMPlayer.MediaNow(false, 0);   // 獲得目前的時間數
    }

    /// <summary> 設定Bar 與 NowPoint的位置及大小</summary>
    /// <param name="nowpoint">目前影片的時間(相對於最長時間)</param>
    public void MoveNowBar(float nowpoint)
    {
        // Covers calls that arrive before Start has found Bar and NowPoint.
        if (Bar == null || m_TfNowPoint == null) return; // 避免因為時機尚未抓到導致錯誤

        nowscale = Bar.transform.localScale.x * nowpoint;
        gameObject.transform.localScale = new Vector3(nowscale + 0.1f, Bar.transform.localScale.y + 0.04f, Bar.transform.localScale.z);
        gameObject.transform.localPosition = new Vector3(Bar.transform.localPosition.x - Bar.transform.localScale.x / 2 + nowscale / 2, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
        // With Bar at x 0, width 10 and nowpoint 0.25, the fill is 2.6 wide and centred at -3.75.
        // NowPoint sits at the fill's end, -2.5, moved 0.03 along -z.
        m_TfNowPoint.localPosition = new Vector3(Bar.transform.localPosition.x - Bar.transform.localScale.x / 2 + nowscale, Bar.transform.localPosition.y, Bar.transform.localPosition.z - 0.03f);
    }
}
