/*
 * Downloads tab. After 0.6 s of stick gaze it cancels online loading and resets the series,
 * category paging and Control state. It then switches DataBundle to the download page and shows
 * the Online and Movie panels. Finally it moves the focus to the first category and sends
 * CallPageDown last, after the indices have been reset.
 */
using UnityEngine;

public class CategoryDown : MonoBehaviour {
	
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
		
	}
	
	void FixedUpdate () {
		if ( isLookButton == true ){
			// This adds the fixed step directly, so 0.6 s is 30 steps at 0.02 s.
			lookTime += Time.fixedDeltaTime;

			cosXVal = lookTime / limitTime;
			if( cosXVal < 0.5f){
				tempColor.a = ( 1 - Mathf.Cos( cosXVal * Mathf.PI * 4) )/ 2;
			} else if( cosXVal < 0.75f ){
				tempColor.a = ( 1 - Mathf.Cos( ( cosXVal - 0.5f ) * Mathf.PI * 8 ) )/ 2;
			}  else if( cosXVal < 1.0f ){
				tempColor.a = ( 1 - Mathf.Cos( ( cosXVal - 0.75f ) * Mathf.PI * 16 ) )/ 2;
			}
			
			if ( lookTime >= limitTime ){
				Control.SendMessage("CancelMovies");
                OnlineBundle.instance.SerieseBundle.SetOnlineSeries(false, null);
                MovieJSON.catagoryStartIndex = 0;
                OnlineBundle.ResetCatagories();
                Control.SendMessage("CallReset");
				GameObject.Find("soundclick").GetComponent<AudioSource>().Play();
				lookTime = 0;
				isLookButton = false;
				tempColor.a = 1;
				
				DataBundle.NowMain = EMain.PhoneDown;
				DataBundle.NowPhoneNum = EMyPhone.None;
				DataBundle.NowOnlieNum = 0;
				DataBundle.NowMyNum = EMypage.Download;
				// Together these mark the download page as current, and that also blocks new gaze
				// on this tab in OnTriggerEnter.
				DataBundle.DataType = EDataType.DOWN; 

				// This replaces the whole color, so the check below uses focusColor's alpha on
				// this final step.
				tempColor = DataBundle.focusColor;
				Control.SendMessage("CallReset");
				Control.SendMessage("HideObject", "Phone");
                Control.SendMessage("HideObject", "Language");
                Control.SendMessage("ShowObject", "Online");
				Control.SendMessage("ShowObject", "Movie");
				
                VideoMediaPlayer.instance.SetTextCover(true, transform);
                VideoMediaPlayer.instance.SetTopFocus(true, OnlineBundle.instance.CatGoList[0].transform);
                MovieBar.movieNow = 0;
                // dataIndex is reset just before CallPageDown so that paging starts from index 0.
                DataBundle.dataIndex = 0;
				Control.SendMessage("CallPageDown");
			}

			if ( tempColor.a > 0.5f ){
				GetComponent<Renderer>().enabled = true;
			}else{
				GetComponent<Renderer>().enabled = false;
			}
		}
	}


	void OnTriggerEnter(Collider other) {
		if( other.gameObject.tag == "Stick" && DataBundle.NowMyNum != EMypage.Download)
		{
	    	isLookButton = true;
	    	tempColor.a = 1;
			tempColor = Color.white;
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
