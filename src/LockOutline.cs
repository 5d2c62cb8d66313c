/*
 * Resets the menu when the gaze leaves this outline: every stick exit sends allReset to AllObject.
 * Until the first stick enter or exit, each frame also casts a 13-unit ray from the Head object
 * and sends allReset when it hits nothing.
 */
using UnityEngine;

public class LockOutline : MonoBehaviour {
	
	int n;

    void Update()
    {
        if (n==0)
        {
            { //Touch Away then Top Action.
                GameObject head_go;
                RaycastHit hit;
                Vector3 forward;

                head_go = GameObject.Find("Head");

                if (head_go == null) {
                    return;
                }

                forward = head_go.transform.TransformDirection(Vector3.forward);
                if (!Physics.Raycast(head_go.transform.position, forward, out hit, 13 ) )
                { //Hide Top
                    GameObject.Find("AllObject").SendMessage("allReset");
                }
            }
        }

    }

	//Focus Out
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "Stick")
		{
			// Any nonzero count stops the per-frame raycast in Update for good.
			n++;
	    }
	}
	
	void OnTriggerExit(Collider other) {
		if(other.gameObject.tag == "Stick")
		{
			GameObject.Find("AllObject").SendMessage("allReset");
			n++;
	    }
	}
	
	void OnGUI() {
	}
}
