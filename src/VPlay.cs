/*
 * Makes this object a dwell button for the "Stick" collider: while the stick stays inside, the
 * material alpha blinks faster and faster for 0.6 s. Then a click sound plays, Control receives
 * "MediaPlay" and VideoMediaPlayer closes its settings. Leaving the trigger resets the timer and
 * alpha, and Changed blocks re-arming until the next exit.
 */
using UnityEngine;

public class VPlay : MonoBehaviour {
	
	bool isLookButton;
	bool isChanged;
	float lookTime;
	float limitTime;
	
	float cosXVal;
	
	Color tempColor;
	Color firstColor;
	
	Vector3 tempPosition;
	Vector3 originPosition;
	
	GameObject Control;
	GameObject Pause;
	GameObject Controlpoint;
	
	// Use this for initialization
	void Start () {
		isChanged = false;
		isLookButton = false;
		lookTime = 0f;
		
		limitTime = 0.6f;
		
		tempColor = Color.white;
		tempColor.a = 1f;
		
		GetComponent<Renderer> ().material.color = tempColor;
		
		Control = GameObject.Find("Control");
		Pause = GameObject.Find("Pause");
		originPosition = transform.localPosition;
		tempPosition = new Vector3(0f, 50f, 0f);
		Controlpoint = GameObject.Find("Point");
	}
	
	void FixedUpdate () {
		if (isLookButton) {
			lookTime += Time.deltaTime;
			
			// This is the dwell fraction from 0 to 1. The bands give one pulse in 0–0.5, one in
			// 0.5–0.75 and two in 0.75–1. At 0.15 s the fraction is 0.25, so alpha is (1 − cos
			// π)/2 = 1.
			cosXVal = lookTime / limitTime;
			
			if (cosXVal < 0.5f) {
				tempColor.a = (1f - Mathf.Cos (cosXVal * Mathf.PI * 4f)) / 2f;
			}
			else if (cosXVal < 0.75f) {
				tempColor.a = (1f - Mathf.Cos ((cosXVal - 0.5f) * Mathf.PI * 8f)) / 2f;
			}
			else if (cosXVal < 1f) {
				tempColor.a = (1f - Mathf.Cos ((cosXVal - 0.75f) * Mathf.PI * 16f)) / 2f;
			}
			
			if (lookTime >= limitTime) {
				
				
				GameObject.Find("soundclick").GetComponent<AudioSource>().Play();
				
				lookTime = 0f;
				// Clearing this fires the action once, so the stick must exit and re-enter to
				// trigger again.
				isLookButton = false;
				tempColor.a = 1f;
				
				Control.SendMessage("MediaPlay");
				VideoMediaPlayer.instance.CloseSetting();
			}
			
			GetComponent<Renderer> ().material.color = tempColor;
		}
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.gameObject.tag == "Stick" && isChanged == false) {
			isLookButton = true;
			tempColor.a = 1f;
			GetComponent<Renderer> ().material.color = tempColor;
			
		}
	}
	
	void OnTriggerExit (Collider other) {
		if (other.gameObject.tag == "Stick") {
			lookTime = 0f;
			isLookButton = false;
			tempColor.a = 1f;
			GetComponent<Renderer> ().material.color = tempColor;
			isChanged = false;
		}
	}
	
	void Changed () {
		isChanged = true;
	}
	
	void Hide () {
	}
	
	void Show () {
		this.transform.localPosition = originPosition;
	}
}
