/*
 * Settings tab (the LanguageSetting object), a gaze button (its EyeButton) refused while the settings
 * page is already shown. OnClick does what the list tabs do, turned to the settings page: it stops an
 * online load, leaves the series, hides the lists and shows LanguageBundle.
 */
using UnityEngine;

public class LanguageSettingTab : MonoBehaviour {

	GameObject Control;

	void Start () {
		Control = GameObject.Find ("Control");
		EyeButton button = GetComponent<EyeButton>();
		button.SetDelegate(OnClick);
		button.SetTriggerEnable(() => DataBundle.NowMain != EMain.Setting);
	}

	public void OnClick()
	{
		Control.SendMessage("CancelMovies");
		OnlineBundle.instance.SerieseBundle.SetOnlineSeries(false, null);
		Control.SendMessage("CallReset");
		Control.SendMessage("HideObject", "Phone");
		Control.SendMessage("HideObject", "Online");
		Control.SendMessage("HideObject", "Movie");
		Control.SendMessage("ShowObject", "Language");
		LanguageBundle.instance.init();
		LanguageBundle.instance.show();
		VideoMediaPlayer.instance.SetTextCover(false);

		DataBundle.NowMain = EMain.Setting;
		// No list is chosen now, so the downloads and purchases tabs take the gaze again.
		DataBundle.NowMyNum = EMypage.None;
	}
}
