/*
 * Unlock button of the lock screen. Gazing at it with the stick for 0.6 s makes it blink faster
 * and faster, then it hides the lock screen, shows the menu objects through Control messages and
 * starts the action named by DataBundle.LockType. It also decides whether the movie list loads now
 * or through MovieJSON.afterPlayMovie. It shows the download panel while a download is running or
 * done.
 */
using UnityEngine;

public class LockButton : MonoBehaviour {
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
        Application.targetFrameRate = DataBundle.FrmaeMenu;
    }
	
	void FixedUpdate () {
		if ( isLookButton == true ){
			lookTime += Time.deltaTime;

			// cosXVal is progress from 0 to 1, and each band holds a full cosine wave, so the
			// blinks speed up: one in the first half, one in the next quarter and two in the last
			// quarter. At lookTime 0.15 s, cosXVal 0.25 gives alpha 1 and the button is drawn. At
			// 0.3 s the second band starts at alpha 0 and the button is hidden.
			cosXVal = lookTime / limitTime;
			if( cosXVal < 0.5f){
				tempColor.a = ( 1 - Mathf.Cos( cosXVal * Mathf.PI * 4) )/ 2;
			} else if( cosXVal < 0.75f ){
				tempColor.a = ( 1 - Mathf.Cos( ( cosXVal - 0.5f ) * Mathf.PI * 8 ) )/ 2;
			}  else if( cosXVal < 1.0f ){
				tempColor.a = ( 1 - Mathf.Cos( ( cosXVal - 0.75f ) * Mathf.PI * 16 ) )/ 2;
			}
			
			
			if ( lookTime >= limitTime ){
				//Enterble
				DataBundle.bEnterVR = true;

                //VR Play after Cancel
                MovieJSON.afterPlayMovie = null;

                Application.targetFrameRate = DataBundle.FrmaeMenu;//gearVR Menu Frame60 Lock
                
				Control.SendMessage("ShowObject", "Menu");
                OnlineBundle.instance.SerieseBundle.SetOnlineSeries(false, null);

                VideoMediaPlayer.instance.SetBottomCenterMen( true );

                lookTime =0;
				isLookButton = false;
				tempColor.a = 1;
				Control.SendMessage("HideObject", "Lock");
				Control.SendMessage("ShowObject", "Public");
				Control.SendMessage("ShowObject", "Movie");
				
				Control.SendMessage("ShowObject", "MovieOut");
				
                //For Lock Screen 180 -> 360
				if(DataBundle.LockType.Contains("BIG")){
					// The LockType tests look for substrings in order and the first match wins.
					// "OnlineExit" is tested before "Online", and "Intent2d" before "Intent", because
					// any such value also contains the shorter one. A value matching none of them
					// shows Main and Online.
					Control.SendMessage("PlayVRBig");
					
				}else if(DataBundle.LockType.Contains("OnlineExit")){
					
					Control.SendMessage("PlayOnlineVideoExit");
					
				}else if(DataBundle.LockType.Contains("Online")){
					
					Control.SendMessage("PlayOnlineVideo");
					
				}else if(DataBundle.LockType.Contains("Local")){
					Control.SendMessage("PlayLocalVideo");
					
				}else if(DataBundle.LockType.Contains("VR")){
					
					Control.SendMessage("GoToVRMode");

				}else if(DataBundle.LockType.Contains("Intent2d")){

					Control.SendMessage("PlayIntent2dVideo");

				}else if(DataBundle.LockType.Contains("Intent")){
					Control.SendMessage("PlayIntentVideo");

				}else if(DataBundle.LockType.Contains("NONE")){
					Control.SendMessage("GoToVRNone");
					

					
				}else{
					Control.SendMessage("ShowObject", "Main");
					Control.SendMessage("ShowObject", "Online");
				}



                LanguageBundle.instance.init();
				
				
				//Load Json Movie List
				if(DataBundle.UnityIntent == EStart.NONE || DataBundle.UnityIntent == EStart.Menu){
					// A menu start, or no start set, loads the movie list here at once.
					// Any other start stores LoadingFirstLocalList in afterPlayMovie so that the
					// list loads from that callback, unless a callback is already set.
					GameObject.Find ("Control").SendMessage ("LoadMediaMovies");
					
				}else{
					
					//Play Intent -> Json is not reset.
					if(MovieJSON.afterPlayMovie == null){
	                	MovieJSON.afterPlayMovie = LoadingFirstLocalList;
					}
				}
				
				
				
				if(MovieJSON.MovieDownloading == DownloadStat.ING || MovieJSON.MovieDownloading == DownloadStat.Done){
					Control.SendMessage("ShowObject", "Down");
		        }
			}

			if ( tempColor.a > 0.5f ){
				GetComponent<Renderer>().enabled = true;
			}else{
				GetComponent<Renderer>().enabled = false;
				}
		}

	}

	//Json Movie Callback
	void LoadingFirstLocalList(){
		GameObject.Find ("Control").SendMessage ("LoadMediaMovies");
	}

	
	
	void OnTriggerEnter(Collider other) {
		// Gaze starts only when calibrationMode is not zero, but exit always resets the button.
		if(other.gameObject.tag == "Stick" && DataBundle.calibrationMode != 0)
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
