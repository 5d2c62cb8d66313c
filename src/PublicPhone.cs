/*
 * Phone-videos tab, a gaze button (its EyeButton) while another list is shown. OnClick stops an
 * online load, resets the series bar and category paging, and opens the phone's videos through
 * NativeReceive.SetMenu, as the phone app's default menu does.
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

		// The phone's videos are now the chosen menu; SetMenu opens them for any other menu number.
		DataBundle.MenuID = 0;
		Control.SendMessage("SetMenu");
	}
}
