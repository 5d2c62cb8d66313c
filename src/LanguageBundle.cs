/*
 * Drives a settings panel: at startup it hides either the language or the login block, wires gaze
 * buttons for calibration, drift toggling and login or logout, and keeps labels in step with
 * shared DataBundle state. init chooses the login or logout action from DataBundle.UserID, and
 * onLogout resets that ID and calls init again so the button flips back. Calibration work goes to
 * other scene objects through SendMessage on the Control object cached in Start, so Start must run
 * before CallCalibration.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using System;

/// 언어설정
public class LanguageBundle : MonoBehaviour {
	public static LanguageBundle instance;
	public GameObject Lan;
	public GameObject Login;
	public TextMesh ID;
	public GameObject LogButton;
	public TextMesh Version;
	public GameObject CalibrationButton;
	public GameObject CaliMenu;
	public GameObject CalibrationSetButton;

	Vector3 DefaultPoint;

	GameObject Control;

	public GameObject NoList;

	JSONNode JsonDat;

	public void NoListShow( bool bShow )
	{
		NoList.SetActive( bShow );
	}

	// 보이기..
	public void show()
	{
		// The network type is refreshed on every show, before any of the early returns below.
		DataBundle.AlertNetwork = VideoPluginManager.Instance.GetNetworkType();

		if (CaliMenu.activeSelf == true)
		{
			if (CalibrationButton == null)
			{
				return;
			}
			CalibrationButton.GetComponent<EyeButton>().SetDelegate( onCalibration );
			CalibrationButton.GetComponent<EyeButton>().enable = true;
			if(CalibrationSetButton == null)
			{
				return;
			}
			// PlayerPrefs.GetInt returns 0 when the key is absent, so the drift button stays
			// hidden until "calibration" has been stored as 1.
			int a = PlayerPrefs.GetInt("calibration");
			if (a ==1)
			{
				CalibrationSetButton.SetActive(true);
			}
			else
			{
				CalibrationSetButton.SetActive(false);
			}

			if (CalibrationSetButton.activeSelf == true)
			{
				CalibrationSetButton.GetComponent<EyeButton>().SetDelegate( onSetCalibration );
				CalibrationSetButton.GetComponent<EyeButton>().enable = true;

				// The label reads "ON" when DataBundle.drift is 0 and "OFF" for any other value;
				// onSetCalibration uses the same mapping.
				if (DataBundle.drift == 0)
				{
					CalibrationSetButton.transform.FindChild ("TextSetCali").GetComponent<TextMesh> ().text = "ON";
				}
				else
				{
					CalibrationSetButton.transform.FindChild ("TextSetCali").GetComponent<TextMesh> ().text = "OFF";
				}

			}
			
		}
	}

	void Start()
	{
		instance = this;

		DefaultPoint = new Vector3( 0.0f, 20.0f, 0.0f );

		// Only one of Lan and Login stays visible. The other is shrunk to zero scale and parked at
		// DefaultPoint, chosen by whether Version / 100 equals 1.
		if ( DataBundle.Version / 100 == 1 )
		{
			Lan.transform.localScale = Vector3.zero;
			Lan.transform.localPosition = DefaultPoint;
		}
		else
		{
			Login.transform.localScale = Vector3.zero;
			Login.transform.localPosition = DefaultPoint;
		}

		Version.text = Application.version;

		Control = GameObject.Find( "Control" );
	}

	/// 초기화
	public void init()
	{
		ID.text = string.Empty;

		// Any of "0", empty or null counts as logged out; onLogout writes "0" to reach that state.
		if ( DataBundle.UserID == "0" || DataBundle.UserID == string.Empty || DataBundle.UserID == null )
		{
			VideoMediaPlayer.instance.SpriteSetting( "icon_login", LogButton );
            LogButton.GetComponent<EyeButton>().enable = true;
            LogButton.GetComponent<EyeButton>().SetDelegate( onLogin );
        }
		else
		{
			VideoMediaPlayer.instance.SpriteSetting( "icon_logout", LogButton );
			LogButton.GetComponent<EyeButton>().enable = true;
			LogButton.GetComponent<EyeButton>().SetDelegate( onLogout );

			ID.text = DataBundle.UserTextId;
		}

		DataBundle.AlertNetwork = VideoPluginManager.Instance.GetNetworkType();
    }

	void Update()
	{
	}

	void CallLogin()
	{
		GameObject Control = GameObject.Find( "Control" );
		
		Control.SendMessage( "SendNativeLogin" );
	}

    private void CallCalibration()
    {
        // 캘리브레이션으로 가기..
        Control.SendMessage("HideAll");
        Control.SendMessage("ShowObject", "BG");
        Control.SendMessage("ShowObject", "Lock");
        DataBundle.LockType = "VR";
        DataBundle.calibrationMode = 0;

        GameObject calibrationObject = GameObject.Find("Calibration");
        calibrationObject.SendMessage("ShowPanelSensor");
    }

	void onSetCalibration()
	{
		CalibrateDrift cdrf = FindObjectOfType( typeof(CalibrateDrift) ) as CalibrateDrift;

		// SetDrift gets false when drift is 1 and true otherwise. The label and toast below read
		// DataBundle.drift again after the call returns.
		if (DataBundle.drift == 1)
		{
			cdrf.SetDrift( false );
		}
		else
		{
			cdrf.SetDrift( true );
		}

		if (DataBundle.drift == 0)
		{
			CalibrationSetButton.transform.FindChild ("TextSetCali").GetComponent<TextMesh> ().text = "ON";
			VideoMediaPlayer.instance.SetAlertToast(true, LanguageChange.instance.LookupByIndex("175"));
		}
		else
		{
			CalibrationSetButton.transform.FindChild ("TextSetCali").GetComponent<TextMesh> ().text = "OFF";
			VideoMediaPlayer.instance.SetAlertToast(true, LanguageChange.instance.LookupByIndex("174"));
		}
	}

	void onCalibration()
	{
		string Mes = LanguageChange.instance.LookupByIndex("147");

		// CallCalibration is passed as the dialog's callback rather than being called here.
		VideoMediaPlayer.instance.SetDialogBox(true, CallCalibration, null, string.Empty, Mes, string.Empty);
	}

	void onLogin()
	{
        // Stops before any dialog when isNonNetwork(false) reports true; the login prompt also
        // needs NetCheck to pass.
        if ( DataBundle.isNonNetwork( false ) )
        {
            return;
        }
        if ( VideoMediaPlayer.instance.NetCheck() )
        {
            string Mes1 = LanguageChange.instance.LookupByIndex( "124" );
            string Yes = LanguageChange.instance.LookupByIndex( "125" );
            string No = LanguageChange.instance.LookupByIndex( "126" );

            VideoMediaPlayer.instance.SetDialogBox( true, CallLogin, null, Mes1, Yes, No );
        }
    }
	
	public void onLogout()
	{
		// When the user is already logged out, nothing is written or sent.
		if (DataBundle.UserID == "0") return;
		DataBundle.UserID = "0";
		PlayerPrefs.SetString( "UserID", DataBundle.UserID );
        // Save writes the reset ID to disk before init rebuilds the button as a login button.
        PlayerPrefs.Save();

		init();
		
		GameObject.Find( "Control" ).SendMessage( "SendNativeLogout" );
	}

	IEnumerator QueryLogout()
	{
		string URL = DataBundle.JvrUrl + "/logout?vm_idx=" + DataBundle.UserID;

		WWW www = new WWW( URL );
				
		yield return www;
		
		// 통신 성공.
		if ( www.error == null )
		{
			JSONNode json = JSON.Parse( www.data );
			
			int ret = int.Parse( (string)json["code"] );
		}
	}


   IEnumerator QueryEmail()
    {
        string gURL = DataBundle.JvrUrl + "/myinfo?vm_idx=" + DataBundle.UserID;
        WWW www = new WWW( gURL );

        yield return www;

        // 통신 성공.
        if (www.error == null)
        {
            JsonDat = JSON.Parse(www.data);
            // int.Parse throws if "code" is missing or not numeric; the ID label changes only when
            // code is 0.
            if ( int.Parse( (string)JsonDat["code"] ) == 0 )
            {
                ID.text = (string)JsonDat["data"];
            }
            
        }
    }
}
