/*
 * Draws the buffered part of the video along Bar. While a video plays, each physics step sends
 * MediaBuffering to Control. Buffermove, which nothing here calls and which is reachable by
 * message, sizes this object to the given percentage of Bar.
 */
using UnityEngine;

public class VBufferBar : MonoBehaviour
{
    private Transform m_Tf;
    private float nowscale;
    private GameObject Control, Bar;

    void Start()
    {
        nowscale = 0;
        Bar = GameObject.Find("Bar");
        Control = GameObject.Find("Control");
        m_Tf = GetComponent<Transform>();
    }

    void FixedUpdate()
    {
        if (DataBundle.isVideoPlay)
            Control.SendMessage("MediaBuffering");
    }

    private void Buffermove(int bufferpercent)
    {
        if (bufferpercent < 0)
        {
            m_Tf.localScale = new Vector3(0, 0, 0);
            return;
        }
        nowscale = Bar.transform.localScale.x * (bufferpercent / 100f);
        m_Tf.localScale = new Vector3(nowscale, Bar.transform.localScale.y + 0.02f, Bar.transform.localScale.z);
        // Left-aligns the fill with Bar. With Bar at x 0, width 10 and 40 percent, the fill is 4
        // wide, centred at -3, and spans -5 to -1. A negative percent hides it with zero scale.
        m_Tf.localPosition = new Vector3(Bar.transform.localPosition.x - Bar.transform.localScale.x / 2 + nowscale / 2, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
    }
}
