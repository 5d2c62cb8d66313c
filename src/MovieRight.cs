/*
 * While a Stick-tagged collider stays in this trigger, sends "MoveRight" to the object named
 * Control on every fixed step, looking that object up again each time.
 */
using UnityEngine;

public class MovieRight : MonoBehaviour {
	bool isLook;
	
	// Use this for initialization
	void Start () {
		isLook = false;
	}
	
	void FixedUpdate() {
		if(isLook) {
			GameObject.Find("Control").SendMessage("MoveRight");
		}
	}
	
	void OnTriggerEnter (Collider other) {
		if(other.gameObject.tag == "Stick") {
			isLook = true;
		}
	}
	
	void OnTriggerExit(Collider other) {
		if(other.gameObject.tag == "Stick") {
			isLook = false;
		}
	}
}
