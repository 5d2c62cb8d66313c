/*
 * Shows and hides a spinning loading image with localized text, and sets the static bLoading flag
 * that LoadingCount reads to hide its own number text. The focus variant also marks bfocused and
 * tells csStickState to show loading. LoadingHide clears both flags and always tells csStickState
 * to stop.
 */
using UnityEngine;

public class LoadingAim : MonoBehaviour {
	
	public GameObject LoadingText;
	public GameObject LoadingImage;
	
	GameObject Control;

    csStickState m_ComStickState;
    
	// Use this for initialization
	void Start () {
		LoadingText.SetActive(false);
		LoadingImage.SetActive(false);
		
		Control = GameObject.Find ("Control");
        m_ComStickState = FindObjectOfType<csStickState>();
	}
	
	// LoadingImage Rotate!
	void FixedUpdate () {
		// Spins at 90 degrees per second about Z, so a 0.02 s fixed step turns it 1.8 degrees per
		// call.
		if(LoadingImage.activeSelf){
			LoadingImage.transform.Rotate ( Vector3.forward * 90.0f * Time.fixedDeltaTime );
		}
	}
	
    public static bool bLoading = false;
	void LoadingHide () {
        bLoading = false;
        if (bfocused) { bfocused = false; }
		LoadingImage.SetActive(false);
		LoadingText.SetActive(false);
        m_ComStickState.ShowLoading(false);
	}
    void LoadingShow()
    {
        bLoading = true;
        LoadingText.GetComponent<TextMesh>().text = LanguageChange.instance.LookupByIndex("6");
        LoadingImage.SetActive(true);
        LoadingText.SetActive(true);
        // Copies the image's sorting order so the text draws on the same layer as the spinner.
        LoadingText.GetComponent<Renderer>().sortingOrder = LoadingImage.GetComponent<Renderer>().sortingOrder;
    }
    bool bfocused = false;
    void LoadingShowFocus()
    {
        bLoading = true;
        LoadingText.GetComponent<TextMesh>().text = LanguageChange.instance.LookupByIndex("6");
        LoadingImage.SetActive(true);
        LoadingText.SetActive(true);
        LoadingText.GetComponent<Renderer>().sortingOrder = LoadingImage.GetComponent<Renderer>().sortingOrder;
        bfocused = true;
        m_ComStickState.ShowLoading(true);
    }
}
