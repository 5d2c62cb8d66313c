/*
 * Holds the shared aspect and zoom state and applies it to the four video screens. ScreenRate sets
 * NowXYRate and ScaleBar sets NowXYScale, and each then sends ScreenScaleChange to the Control
 * object. That call gives the left and right plane screens and cinema screens all the same size.
 * Start must run first, because it fills the preset tables.
 */
using UnityEngine;

public class ScreenControl : MonoBehaviour
{
    public static int NowXYRate;//0:4-3 1:16-9 2:1.85-1 3:2.35-1 4:VIDEO
    public static float NowXYScale;//1.0f(BASE) = 200% ; 0.5f(BASE) = 100%

    private GameObject videoPlaneLeft;
    private GameObject videoPlaneRight;
    private GameObject videoCinemaLeft;
    private GameObject videoCinemaRight;

    private float[] ScaleX;
    private float[] ScaleY;
    // Use this for initialization
    void Start()
    {
        videoPlaneLeft = VideoMediaPlayer.instance.Videos[0];
        videoPlaneRight = VideoMediaPlayer.instance.Videos[1];
        videoCinemaLeft = VideoMediaPlayer.instance.Videos[2];
        videoCinemaRight = VideoMediaPlayer.instance.Videos[3];

        NowXYRate = 3;
        NowXYScale = 1f;
        //固定倍率都為 14f x ?
        ScaleX = new float[4];
        ScaleY = new float[4];
        ScaleX[0] = 14f;
        ScaleX[1] = 14f;
        ScaleX[2] = 14f;
        ScaleX[3] = 14f;
        // Height is width divided by aspect: a width of 14 gives 10.5 for 4:3, 7.875 for 16:9,
        // about 7.57 for 1.85:1 and about 5.96 for 2.35:1.
        ScaleY[0] = (ScaleX[0] / 4 * 3);
        ScaleY[1] = (ScaleX[1] / 16 * 9);
        ScaleY[2] = (ScaleX[2] / 1.85f * 1);
        ScaleY[3] = (ScaleX[3] / 2.35f * 1);

    }
    public void ScreenScaleChange()
    {
        // On the flat screen with rate 3, the size is the video's own size times the zoom. A zero
        // size leaves the screens as they were.
        if (DataBundle.m_eScreenMode == EScreen.PLANE && NowXYRate == 3)
        {
            Vector2 OriScale = VideoMediaPlayer.instance.GetVideoOriScale();
            if (OriScale != Vector2.zero)
            {
                videoPlaneLeft.transform.localScale = new Vector3(OriScale.x * NowXYScale, OriScale.y * NowXYScale, 1);
                videoPlaneRight.transform.localScale = new Vector3(OriScale.x * NowXYScale, OriScale.y * NowXYScale, 1);
                videoCinemaLeft.transform.localScale = new Vector3(OriScale.x * NowXYScale, OriScale.y * NowXYScale, 1);
                videoCinemaRight.transform.localScale = new Vector3(OriScale.x * NowXYScale, OriScale.y * NowXYScale, 1);
            }
        }
        else
        {
            // This indexes the four-entry tables, so NowXYRate must be 0 to 3 here; e.g. rate 1
            // and zoom 1.2 give 16.8 by 9.45.
            videoPlaneLeft.transform.localScale = new Vector3(ScaleX[NowXYRate] * NowXYScale, ScaleY[NowXYRate] * NowXYScale, 1);
            videoPlaneRight.transform.localScale = new Vector3(ScaleX[NowXYRate] * NowXYScale, ScaleY[NowXYRate] * NowXYScale, 1);
            videoCinemaLeft.transform.localScale = new Vector3(ScaleX[NowXYRate] * NowXYScale, ScaleY[NowXYRate] * NowXYScale, 1);
            videoCinemaRight.transform.localScale = new Vector3(ScaleX[NowXYRate] * NowXYScale, ScaleY[NowXYRate] * NowXYScale, 1);
        }
    }
}
