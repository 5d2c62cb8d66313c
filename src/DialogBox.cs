/*
 * Shows a three-line yes/no popup and hands the answer to one-shot callbacks. SetOpen stores both
 * callbacks, fills the texts and button labels, and reports the popup as shown to m_ComStickState.
 * The EyeButton delegates wired in Start then call onYes or onNo, which report it hidden,
 * deactivate the object and run the matching callback once.
 */
using UnityEngine;
public class DialogBox : MonoBehaviour {
    public SpriteRenderer bg;
    public TextMesh text1;
    public TextMesh text2;
    public TextMesh text3;
    public GameObject yesBG;
    public GameObject noBG;
    public GameObject yes;
    public GameObject no;
    EyeButton.callback mCallbackYes;
    EyeButton.callback mCallbackNo;

    public csStickState   m_ComStickState;

    void Start()
    {
        // Texts and button backgrounds draw one step above bg, and the button labels two steps
        // above, so the labels sit over their backgrounds.
        text1.GetComponent<Renderer>().sortingOrder = bg.sortingOrder + 1;
        text2.GetComponent<Renderer>().sortingOrder = bg.sortingOrder + 1;
        text3.GetComponent<Renderer>().sortingOrder = bg.sortingOrder + 1;
        yesBG.GetComponent<Renderer>().sortingOrder = bg.sortingOrder + 1;
        noBG.GetComponent<Renderer>().sortingOrder = bg.sortingOrder + 1;
        yes.GetComponent<Renderer>().sortingOrder = bg.sortingOrder + 2;
        no.GetComponent<Renderer>().sortingOrder = bg.sortingOrder + 2;
        yes.GetComponent<EyeButton>().SetDelegate(onYes);
        no.GetComponent<EyeButton>().SetDelegate(onNo);
    }
    void onYes()
    {
        if(base.gameObject.activeSelf == true)
        {
            m_ComStickState.ShowPopup(false);
        }
        base.gameObject.SetActive(false);
        if (mCallbackYes != null)
        {
            // The callback is copied and cleared before it runs, so a callback that calls SetOpen
            // again keeps its new callbacks.
            EyeButton.callback callbackYes = mCallbackYes;
            mCallbackYes = null;
            callbackYes();
        }
    }
    void onNo()
    {
        if (base.gameObject.activeSelf == true)
        {
            m_ComStickState.ShowPopup(false);
        }
        base.gameObject.SetActive(false);
        if (mCallbackNo != null)
        {
            EyeButton.callback callbackNo = mCallbackNo;
            mCallbackNo = null;
            callbackNo();
        }
    }

    /// <summary>
    /// The object's active state is not changed here, so the caller must activate it.
    /// </summary>
    public void SetOpen(EyeButton.callback YesCB, EyeButton.callback NoCB, string t1, string t2, string t3)
    {
        m_ComStickState.ShowPopup(true);
        mCallbackYes = YesCB;
        mCallbackNo = NoCB;
        text1.text = t1;
        text2.text = t2;
        text3.text = t3;

        yes.GetComponent<TextMesh>().text = LanguageChange.instance.LookupByIndex("10");
        no.GetComponent<TextMesh>().text = LanguageChange.instance.LookupByIndex("9");
    }
    /// <summary>
    /// Only reports the popup hidden; it neither deactivates the object nor runs either callback.
    /// </summary>
    public void SetClose()
    {
        if (base.gameObject.activeSelf == true)
        {
            m_ComStickState.ShowPopup(false);
        }
    }
}
