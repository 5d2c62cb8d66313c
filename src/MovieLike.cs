/*
 * Shows a blinking hover for the like button using the same timing as the other gaze buttons. The
 * renderer flashes faster and faster for 0.6 s while a Stick is inside, then a click sound plays.
 * Entry requires DataBundle.UserID not to be "0", and leaving the trigger always restores the
 * visible state.
 */
using UnityEngine;

public class MovieLike : MonoBehaviour {
	private bool isLookButton;
	private float lookTime;
	private float limitTime;
	private float cosXVal;
	private Color tempColor;
	private Color firstColor;
	
	private GameObject Control;
	
	// Use this for initialization
	void Start () {
		isLookButton = false;
		lookTime = 0;
		limitTime = 0.6f;
		
		tempColor = Color.white;
		
		Control = GameObject.Find("Control");
	}
	
	void FixedUpdate() {
		if(isLookButton) {
			lookTime += Time.deltaTime;
			cosXVal = lookTime/limitTime;
			if(cosXVal < 0.5f) {
				tempColor.a = (1-Mathf.Cos(cosXVal*Mathf.PI*4))/2;
			}else if(cosXVal < 0.75f) {
				tempColor.a = (1-Mathf.Cos((cosXVal-0.5f)*Mathf.PI*8))/2;
			}else if(cosXVal < 1.0f) {
				tempColor.a = (1-Mathf.Cos((cosXVal-0.75f)*Mathf.PI*16))/2;
			}
			
			// Clearing isLookButton stops the timer, so another click needs the Stick to leave and
			// enter again.
			if(lookTime >= limitTime) {
				//play sound
        GameObject.Find( "soundclick").GetComponent<AudioSource>().Play();
				
				lookTime = 0;
				isLookButton = false;
				tempColor.a = 1;
			}
			
			// Only the alpha value is used, and only to switch the renderer on or off at the 0.5
			// threshold; the colour itself is never applied.
			if(tempColor.a > 0.5f) GetComponent<Renderer>().enabled = true;
			else GetComponent<Renderer>().enabled = false;
		}
	}
	
	void OnTriggerEnter (Collider other) {
		if(other.gameObject.tag == "Stick" && DataBundle.UserID != "0") {
			isLookButton = true;
			// Alpha starts at 1 so the button is shown at once, even though the first fixed step
			// drops it near 0.
			tempColor.a = 1;
			GetComponent<Renderer>().enabled = true;
		}
	}
	
	void OnTriggerExit(Collider other) {
		if(other.gameObject.tag == "Stick") {
			lookTime = 0;
			isLookButton = false;
			tempColor.a = 1;
			GetComponent<Renderer>().enabled = true;
		}
	}
}
