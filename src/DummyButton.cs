/*
 * Blinks a gaze target while an object tagged Stick stays in its trigger. After 0.6 s it plays the
 * soundclick audio and stops blinking. Trigger enter starts the timer, and trigger exit resets it.
 */
using UnityEngine;

public class DummyButton : MonoBehaviour {

	bool isLookButton;
	float lookTime;
	float limitTime;
	float cosXVal;
	Color tempColor;
	Color firstColor;
	GameObject Control;

	// Use this for initialization
	void Start () {
		isLookButton = false;
		lookTime = 0.0f;
		limitTime = 0.6f;
		tempColor = Color.white;
	}
	
	void FixedUpdate () {
		if (isLookButton == true) {
			lookTime += Time.deltaTime;
			cosXVal = lookTime / limitTime;

			// Alpha follows (1-cos)/2 and the blinks speed up: one cycle over the first half, one
			// over the next quarter, two over the last. For example, at lookTime 0.15, cosXVal is
			// 0.25 and alpha is 1.
			if( cosXVal < 0.5f)
				tempColor.a = (1-Mathf.Cos( cosXVal*Mathf.PI*4))/2;
			else if(cosXVal < 0.75f)
				tempColor.a = (1-Mathf.Cos( (cosXVal - 0.5f)*Mathf.PI*8))/2;
			else if(cosXVal < 1.0f)
				tempColor.a = (1-Mathf.Cos( (cosXVal - 0.75f)*Mathf.PI*16))/2;

			if (lookTime >= limitTime) {
				GameObject.Find( "soundclick" ).GetComponent<AudioSource>().Play();
				lookTime = 0.0f;
				isLookButton = false;
				tempColor.a = 1f;
			}
			// The renderer is shown only while alpha is above 0.5.
			if(tempColor.a > 0.5f) 
				GetComponent<Renderer>().enabled = true;
			else 
				GetComponent<Renderer>().enabled = false;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Stick") {
			isLookButton = true;
			tempColor.a = 1f;
			GetComponent<Renderer>().enabled = true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Stick") {
			lookTime = 0.0f;
			isLookButton = false;
			tempColor.a = 1f;
			GetComponent<Renderer>().enabled = true;
		}
	}
}
