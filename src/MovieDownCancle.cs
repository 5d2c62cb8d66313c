/*
 * Works as a dwell button. While a Stick-tagged collider stays in its trigger, the renderer blinks
 * faster and faster. After limitTime it plays a click and sends CancleMovie to Control. Leaving
 * early resets the timer.
 */
using UnityEngine;

public class MovieDownCancle : MonoBehaviour {

	private bool isLookButton;
	private float	lookTime;
	private float	limitTime;
	
	private float cosXVal;
	
	private Color tempColor;
	private Color firstColor;
	
	GameObject Control;
	
	void Start () {
		
		isLookButton = false;
		lookTime = 0;
		limitTime = .6f;
		tempColor = Color.white;
		
		Control = GameObject.Find("Control");
	}
	
	void FixedUpdate () {
		if(isLookButton) {
			lookTime += Time.deltaTime;
			cosXVal = lookTime/limitTime;
			
			// Each band covers whole cosine cycles: 0 to 0.5 is one cycle, 0.5 to 0.75 is one, and
			// 0.75 to 1 is two. With a 0.6 s limit, blinks last 0.3 s, then 0.15 s, then 0.075 s
			// each.
			if(cosXVal < .5f) {
				tempColor.a = (1-Mathf.Cos(cosXVal*Mathf.PI*4))*.5f;
			}
			else if(cosXVal < .75f) {
				tempColor.a = (1-Mathf.Cos((cosXVal-0.5f)*Mathf.PI*8))*.5f;
			}
			else if(cosXVal < 1) {
				tempColor.a = (1-Mathf.Cos((cosXVal-0.75f)*Mathf.PI*16))*.5f;
			}
				
			if(lookTime >= limitTime)
			{
				GameObject.Find("soundclick").GetComponent<AudioSource>().Play();
				
				lookTime = 0;
				isLookButton = false;
				tempColor.a = 1;
				Control.SendMessage("CancleMovie");
			}
			
			if(tempColor.a > 0.5f)
			{
				this.GetComponent<Renderer>().enabled = true;
			}
			else
			{
				this.GetComponent<Renderer>().enabled = false;
			}
			
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Stick")
		{
			isLookButton = true;
			tempColor.a = 1;
			this.GetComponent<Renderer>().enabled = true;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == "Stick")
		{
			lookTime = 0;
			isLookButton = false;
			tempColor.a = 1;
			this.GetComponent<Renderer>().enabled = true;
		}
	}
}
