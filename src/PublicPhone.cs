/*
 * Phone-videos tab, a gaze button (its EyeButton) while another list is shown. OnClick switches the
 * list to the phone's video files as the phone app's default menu does: the series bar and category
 * paging reset, the Phone and Movie panels shown, the tab covered and the files loaded.
 */
using UnityEngine;

public class PublicPhone : MonoBehaviour {

	GameObject Control;

	void Start () {
		Control = GameObject.Find ("Control");
		EyeButton button = GetComponent<EyeButton>();
		button.SetDelegate(OnClick);
		button.SetTriggerEnable(() => DataBundle.NowMain != EMain.PhoneVideo);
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
}
