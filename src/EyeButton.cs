/*
 * Runs a dwell-to-click button: when an object tagged "Stick" enters the trigger and the button is
 * enabled, FixedUpdate counts hold time and blinks the Renderer faster and faster. After limitTime
 * it plays the "soundclick" AudioSource and calls whichever callback was set. Exiting the trigger
 * cancels the hold and leaves the button visible.
 */
using UnityEngine;

[AddComponentMenu("Eye/UI/Button")]
public class EyeButton : MonoBehaviour
{
    public bool enable = true;

    public bool bTriggerStay;

    public int index;

    private bool isLookButton;

    private float lookTime;

    private float limitTime;

    private float cosXVal;

    private Color tempColor;

    private EyeButton.callback m_cb;

    private EyeButton.callbackPI m_cbPI;

    private EyeButton.TriggerEnable m_triggerEnableCB;

    public delegate void callback();

    public delegate void callbackPI(int pi);

    public delegate bool TriggerEnable();

    /// <summary>
    /// Each SetDelegate overload clears the other callback, so at most one runs per activation.
    /// </summary>
    public void SetDelegate(EyeButton.callback cb)
    {
        m_cb = cb;
        m_cbPI = null;
    }

    public void SetDelegate(EyeButton.callbackPI cb)
    {
        m_cb = null;
        m_cbPI = cb;
    }

    /// <summary>
    /// The gate is asked only on trigger entry, not while the hold runs.
    /// </summary>
    public void SetTriggerEnable(EyeButton.TriggerEnable cb)
    {
        m_triggerEnableCB = cb;
    }

    private void Start()
    {
        isLookButton = false;
        lookTime = 0f;
        // Hold time in seconds needed to activate.
        limitTime = 0.6f;
        tempColor = Color.white;
    }

    private void FixedUpdate()
    {
        if (isLookButton)
        {
            lookTime += Time.deltaTime;
            // Fraction of the hold done, 0 to 1; each band below gives two full blinks in half the
            // previous band's span.
            cosXVal = lookTime / limitTime;
            if (cosXVal < 0.5f)
            {
                // At cosXVal 0.125, cos(π/2)=0 gives alpha 0.5; at 0.25, cos(π)=-1 gives alpha 1.
                tempColor.a = (1f - Mathf.Cos(cosXVal * 3.14159274f * 4f)) / 2f;
            }
            else if (cosXVal < 0.75f)
            {
                tempColor.a = (1f - Mathf.Cos((cosXVal - 0.5f) * 3.14159274f * 8f)) / 2f;
            }
            else if (cosXVal < 1f)
            {
                tempColor.a = (1f - Mathf.Cos((cosXVal - 0.75f) * 3.14159274f * 16f)) / 2f;
            }
            if (lookTime >= limitTime)
            {
                GameObject.Find("soundclick").GetComponent<AudioSource>().Play();
                // State is reset before the callback runs, and alpha 1 keeps the renderer shown
                // afterwards.
                lookTime = 0f;
                isLookButton = false;
                tempColor.a = 1f;
                if (m_cb != null)
                {
                    m_cb();
                }
                else if (m_cbPI != null)
                {
                    m_cbPI(index);
                }
            }
            // Alpha is never used as a colour; it only switches the renderer on or off.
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

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Stick" && enable)
        {
            if (m_triggerEnableCB != null)
            {
                if (m_triggerEnableCB())
                {
                    tempColor = Color.white;
                    isLookButton = true;
                    tempColor.a = 1f;
                    GetComponent<Renderer>().enabled = true;
                }
                else
                {
                    // A refused gate stops any hold already running without resetting lookTime.
                    isLookButton = false;
                }
            }
            else
            {
                tempColor = Color.white;
                isLookButton = true;
                tempColor.a = 1f;
                GetComponent<Renderer>().enabled = true;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Exit ignores enable, so it always cancels.
        if (other.gameObject.tag == "Stick")
        {
            tempColor = Color.white;
            lookTime = 0f;
            isLookButton = false;
            tempColor.a = 1f;
            GetComponent<Renderer>().enabled = true;
        }
    }
}
