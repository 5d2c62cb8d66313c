/*
 * Phone-videos tab. After 0.6 s of stick gaze it switches the list to the phone's video files, as
 * the phone app's default menu does: the series bar and category paging reset, the Phone and Movie
 * panels shown, the tab covered and the files loaded.
 */
using UnityEngine;

public class PublicPhone : MonoBehaviour {

	bool isLookButton;
	float lookTime, limitTime;
	float cosXVal;

	Color tempColor;

	GameObject Control;

	void Start () {
		isLookButton = false;
		lookTime = 0;
		limitTime = 0.6f;
		tempColor = Color.white;

		Control = GameObject.Find ("Control");
	}

	void FixedUpdate () {
		if ( isLookButton == true ){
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
				GameObject.Find("soundclick").GetComponent<AudioSource>().Play();
				lookTime = 0;
				isLookButton = false;
				tempColor = DataBundle.focusColor;
				OnClick();
			}

			if ( tempColor.a > 0.5f ){
				GetComponent<Renderer>().enabled = true;
			}else{
				GetComponent<Renderer>().enabled = false;
			}
		}
	}

	public void OnClick()
	{
		if (Control == null)
			Control = GameObject.Find ("Control");

		Control.SendMessage("CancelMovies");
		OnlineBundle.instance.SerieseBundle.SetOnlineSeries(false, null);
		MovieJSON.catagoryStartIndex = 0;
		OnlineBundle.ResetCatagories();
		VideoMediaPlayer.instance.SetTextCover(true, transform);

		Control.SendMessage("CallReset");
		Control.SendMessage("ShowObject", "Main");
		Control.SendMessage("HideObject", "Online");
		Control.SendMessage("HideObject", "My");
		Control.SendMessage("HideObject", "Language");
		Control.SendMessage("ShowObject", "Phone");
		Control.SendMessage("ShowObject", "Movie");

		DataBundle.UnityIntent = EStart.Menu;
		DataBundle.NowMain = EMain.PhoneVideo;
		DataBundle.NowOnlieNum = 0;
		DataBundle.NowMyNum = EMypage.None;
		DataBundle.NowPhoneNum = EMyPhone.AndroidLocal;
		DataBundle.DataType = EDataType.LOCAL;
		MovieBar.movieNow = 0;
		DataBundle.dataIndex = 0;

		Control.SendMessage("LoadMediaMovies");
		VideoMediaPlayer.instance.SetTopFocus(true, GameObject.Find("PhoneVideoAndroid").transform);
	}

	void OnTriggerEnter(Collider other) {
		if( other.gameObject.tag == "Stick" && DataBundle.NowMain != EMain.PhoneVideo)
		{
			isLookButton = true;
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
