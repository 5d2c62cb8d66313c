/*
 * Runs a countdown with a spinning image and a message. When the time runs out it hides both,
 * sends KnockAction to the AllObject object and runs the stored callback once. Both public entry
 * points restart the timer and replace any pending callback.
 */
using UnityEngine;

public class LoadingCount : MonoBehaviour {
	public TextMesh number;
	
	public GameObject LoadingImage;
	
	float timer;

    EyeButton.callback mEndLoadingCB;

	// Use this for initialization
	void Start () {
		number.gameObject.SetActive(false);
		LoadingImage.SetActive(false);
		number.GetComponent<Renderer>().sortingOrder = LoadingImage.GetComponent<Renderer>().sortingOrder;
	}
	
	void FixedUpdate () {
		if(LoadingImage.activeSelf){
			LoadingImage.transform.Rotate ( Vector3.forward * 90.0f * Time.fixedDeltaTime ); // rotate
		}
		
		// Counts only while the timer is positive, so a finished or never-started timer does
		// nothing here. The clamp to zero makes the end branch below run on exactly one step.
		if ( timer > 0 ){
			timer -= Time.deltaTime;
			
			if(timer < 0 ){
				timer = 0;
			}

			if(timer <= 0){
				LoadingImage.SetActive(false);
				number.gameObject.SetActive(false);
				GameObject.Find("AllObject").SendMessage("KnockAction");
                if (mEndLoadingCB != null)
                {
                    mEndLoadingCB();
                }
                mEndLoadingCB = null;
            }
			
		}
	}
	
	public void AutoReset(string message, EyeButton.callback endLoadingCB, float atimer = 3.0f){
        mEndLoadingCB = endLoadingCB;
		timer = atimer;
		LoadingImage.SetActive(true);
		number.gameObject.SetActive(true);
        number.text = string.Empty + message;
        // While LoadingAim shows its loading text, only the spinner stays visible.
        if (LoadingAim.bLoading) { number.gameObject.SetActive(false); }
	}

    public void AutoResetLoading(string message, EyeButton.callback endLoadingCB, float atimer = 3.0f)
    {
        mEndLoadingCB = endLoadingCB;
        timer = atimer;
        LoadingImage.SetActive(true);
        number.gameObject.SetActive(true);
        number.text = string.Empty + message;
        if (LoadingAim.bLoading) { number.gameObject.SetActive(false); }
    }
}
