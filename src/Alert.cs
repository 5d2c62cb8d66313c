/*
 * Confirm button of an alert popup. After 0.6 s of stick gaze it blinks, plays the click sound,
 * hides the popup through VideoMediaPlayer and runs the stored callback once. Leaving the button
 * resets the timer and shows it fully.
 */
using UnityEngine;

public class Alert : MonoBehaviour {
	bool isLookButton;
	float lookTime, limitTime;
	float cosXVal;
	
	Color tempColor, firstColor;

	GameObject Control;

	public GameObject bg;
	public GameObject TextGo;
	public GameObject ok_text;

    public EyeButton.callback m_callback;

	// Use this for initialization
	void Start () {
		isLookButton = false;
		lookTime = 0;
		limitTime = 0.6f;
		tempColor = Color.white;

		Control = GameObject.Find ("Control");
		
		// Stacks the text, the ok text and this button one, two and three layers above the
		// background, so the button is drawn on top.
		TextGo.GetComponent<Renderer>().sortingOrder = bg.GetComponent<Renderer>().sortingOrder +1;
		ok_text.GetComponent<Renderer>().sortingOrder = bg.GetComponent<Renderer>().sortingOrder +2;
		GetComponent<Renderer>().sortingOrder = bg.GetComponent<Renderer>().sortingOrder +3;
	}
	
	void FixedUpdate () {
		if ( isLookButton == true ){
			lookTime += Time.deltaTime;
			
			cosXVal = lookTime / limitTime;
			// Progress runs from 0 to 1 over 0.6 s, and the later bands use faster cosine waves.
			// The renderer stays on only while alpha is above 0.5.
			if( cosXVal < 0.5f){
				tempColor.a = ( 1 - Mathf.Cos( cosXVal * Mathf.PI * 4) )/ 2;
			} else if( cosXVal < 0.75f ){
				tempColor.a = ( 1 - Mathf.Cos( ( cosXVal - 0.5f ) * Mathf.PI * 8 ) )/ 2;
			}  else if( cosXVal < 1.0f ){
				tempColor.a = ( 1 - Mathf.Cos( ( cosXVal - 0.75f ) * Mathf.PI * 16 ) )/ 2;
			}
			
			
			if ( lookTime >= limitTime ){

                GameObject.Find("soundclick").GetComponent<AudioSource>().Play();
				
				lookTime =0;
				isLookButton = false;
				tempColor.a = 1;
				
				
				VideoMediaPlayer.instance.SetAlertPopup(false, string.Empty, null);
                // The callback is cleared after it runs, so a later confirm without a new callback
                // does nothing.
                if (m_callback != null) { m_callback(); m_callback = null; }
            }
			
			if ( tempColor.a > 0.5f ){
				GetComponent<Renderer>().enabled = true;
			}else{
				GetComponent<Renderer>().enabled = false;
			}
		}
		
	}

	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "Stick")
		{
	    	isLookButton = true;
	    	tempColor.a = 1;
			GetComponent<Renderer>().enabled = true;
			
	    }
	}
	
	void OnTriggerExit(Collider other) {
		if(other.gameObject.tag == "Stick")
		{
	    	lookTime = 0;
	    	isLookButton = false;
	    	tempColor.a = 1;
			GetComponent<Renderer>().enabled = true;
	    	}
	}
}
