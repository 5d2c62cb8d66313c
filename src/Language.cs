/*
 * Language choice button. After 0.6 s of stick gaze it plays a click, stores LanguageCode in
 * DataBundle.MyLanguage and sends LanguageSet with the code to Control. Leaving the button resets
 * the timer and shows it fully again.
 */
using UnityEngine;

public class Language : MonoBehaviour {
	public string LanguageCode;

	bool isLookButton;
	float lookTime, limitTime;
	float cosXVal;
	
	Color tempColor, firstColor;
	
	GameObject Control;

	// Use this for initialization
	void Start () {
		isLookButton = false;
		lookTime = 0;
		limitTime = 0.6f;
		tempColor = Color.white;
		
		Control = GameObject.Find ("Control");
		tempColor.a = 1;
	}
	
	void FixedUpdate () {
		if ( isLookButton == true ){
			lookTime += Time.deltaTime;
			
			cosXVal = lookTime / limitTime;
			// At lookTime 0.45 s, cosXVal reaches 0.75 and the fastest band starts, giving two
			// blinks in the last 0.15 s.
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
                // The code is stored before the message, so it is already current while
                // LanguageSet runs, and further gaze on this button is ignored.
                DataBundle.MyLanguage = LanguageCode;
				
				Control.SendMessage("LanguageSet", LanguageCode );

			}
			
			if ( tempColor.a > 0.5f ){
				GetComponent<Renderer>().enabled = true;
			}else{
				GetComponent<Renderer>().enabled = false;
			}
		}
		
	}
	
	void OnTriggerEnter(Collider other) {
		// Gazing at the language already in use does nothing.
		if(other.gameObject.tag == "Stick" && DataBundle.MyLanguage != LanguageCode)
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
