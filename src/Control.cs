/*
 * Shows and hides named scene objects by moving and scaling them; the four video surfaces are also
 * switched inactive. Start caches the objects by scene name into fixed slots of ControlObject,
 * hides every slot, then shows the background. HideObject and ShowObject map a short name to a
 * slot number in ControlNum and then act on that slot. Showing a video surface also records the
 * matching screen mode in DataBundle.
 */
using UnityEngine;

public class Control : MonoBehaviour {

    /// <summary>
    /// Slot chosen by the last HideObject or ShowObject call.
    /// </summary>
    private int ControlNum = 0;

    /// <summary>
    /// Loop counter of HideAll, kept as a field.
    /// </summary>
    private int i = 0;
    
	private GameObject[] ControlObject;
    private Vector3 DefaultPoint;
	private Vector3 OriginalPoint;
    private Vector3 ZeroPoint;

    // Use this for initialization
	void Start () {
		// Has 30 slots. Slots 0 to 19, 23 and 24 are filled, while 20 to 22 stay null and HideAll
		// skips them.
		ControlObject = new GameObject[30];

        ControlObject[0] = GameObject.Find("LockPage");
        ControlObject[1] = GameObject.Find("BG");
        ControlObject[2] = GameObject.Find("VideoPlane");
        ControlObject[3] = GameObject.Find("VideoCinema");
        ControlObject[4] = GameObject.Find("VideoHalf");
        ControlObject[5] = GameObject.Find("VideoSphere");
        ControlObject[6] = GameObject.Find("MainPage");
        ControlObject[7] = GameObject.Find("PhoneBundle");
        // The phone bundle's "IOS" child is turned off once at start.
        ControlObject[7].transform.FindChild("IOS").gameObject.SetActive(false);
		ControlObject[8] = GameObject.Find("OnlineBundle");
		ControlObject[9] = GameObject.Find("MyBundle");
		ControlObject[10] = GameObject.Find("LanguageBundle");
		ControlObject[11] = GameObject.Find("PublicBundle");
		ControlObject[12] = GameObject.Find ("MovieBundle");
		ControlObject[13] = GameObject.Find ("MovieOutBundle");
		ControlObject[14] = GameObject.Find ("DownBundle");
		ControlObject[15] = GameObject.Find ("SettingPage");
		ControlObject[16] = GameObject.Find ("PlayerBundle");
		ControlObject[17] = GameObject.Find ("ScreenBundle");
		ControlObject[18] = GameObject.Find ("SubtitleBundle");
		ControlObject[19] = GameObject.Find ("SplashBundle");
		ControlObject [20] = null;
        ControlObject [21] = null;
		ControlObject [22] = null;
		ControlObject[23] = GameObject.Find("Alertbox");
		ControlObject[24] = GameObject.Find ("BottomMenu");

		// Hidden objects sit 2000 units up at zero scale. Shown ones sit at the local origin with
		// unit scale.
		DefaultPoint = new Vector3(0,2000,0);
        OriginalPoint = new Vector3(1, 1, 1);
        ZeroPoint = new Vector3(0, 0, 0);
        HideAll();
		ShowObject("BG");
    }

	void HideObject(string _ObjectName){

		switch (_ObjectName)
        {
		case "Lock":		ControlNum=0;		break;
		case "BG":			ControlNum=1;		break;
		case "VideoPlane" : ControlNum=2;		break;
		case "VideoCinema":	ControlNum=3;		break;
		case "VideoHalf":	ControlNum=4;		break;
		case "VideoSphere":	ControlNum=5;		break;	
		case "Main":		ControlNum=6;		break;
		case "Phone":		ControlNum=7;		break;
		case "Online":		ControlNum=8;		break;
		case "My":			ControlNum=9;		break;
		case "Language":	ControlNum=10;		break;
		case "Public":		ControlNum=11;		break;
		case "Movie":		ControlNum=12;		break;
		case "MovieOut":	ControlNum=13;		break;
		case "Down":		ControlNum=14;		break;	
		case "Setting":		ControlNum=15;		break;
		case "Player":		ControlNum=16;		break;
		case "Screen":		ControlNum=17;		break;
		case "Subtitle":	ControlNum=18;		break;
		case "SplashBack":	ControlNum=19;		break;
		// These names return here without changing any object.
		case "MKeep":		return;
		case "MLike":		return;
		case "MDown":		return;
		case "Alert":		return;
        case "Menu":		ControlNum=24;		break;
        }

		// Slot 0 also toggles its "LockOutline" child. HideAll does not do this.
		if (ControlNum == 0) {
			ControlObject [ControlNum].transform.FindChild ("LockOutline").gameObject.SetActive (false);
		}

		ControlObject[ControlNum].transform.localPosition = DefaultPoint;
        ControlObject[ControlNum].transform.localScale = ZeroPoint;


        // Video surfaces 2 to 5 are deactivated as well as moved away.
        if (ControlNum==2||ControlNum ==3 || ControlNum ==4 || ControlNum ==5) {
			ControlObject[ControlNum].SetActive(false);
		}
    }

	void ShowObject(string _ObjectName){

        switch (_ObjectName)
        {
            case "Lock": ControlNum = 0; break;
            case "BG": ControlNum = 1; break;
            case "VideoPlane": ControlNum = 2; break;
            case "VideoCinema": ControlNum = 3; break;
            case "VideoHalf": ControlNum = 4; break;
            case "VideoSphere": ControlNum = 5; break;
            case "Main": ControlNum = 6; break;
            case "Phone": ControlNum = 7; break;
            case "Online": ControlNum = 8; break;
            case "My": ControlNum = 9; break;
            case "Language": ControlNum = 10; break;
            case "Public": ControlNum = 11; break;
            case "Movie": ControlNum = 12; break;
            case "MovieOut": ControlNum = 13; break;
            case "Down": ControlNum = 14; break;
            case "Setting": ControlNum = 15; break;
            case "Player": ControlNum = 16; break;
            case "Screen": ControlNum = 17; break;
            case "Subtitle": ControlNum = 18; break;
            case "SplashBack": ControlNum = 19; break;
            case "MKeep": return;
            case "MLike": return;
            case "MDown": return;
            case "Alert": return;
            case "Menu": ControlNum = 24; break;
        }

		if (ControlNum == 0) {
			ControlObject [ControlNum].transform.FindChild ("LockOutline").gameObject.SetActive (true);
		}
        ControlObject[ControlNum].transform.localPosition = ZeroPoint;
        ControlObject[ControlNum].transform.localScale = OriginalPoint;


        // Slots 2 to 5 map to the PLANE, CINEMA, D180 and D360 screen modes in that order.
        if (ControlNum==2||ControlNum ==3 || ControlNum ==4 || ControlNum ==5)  {

            if (ControlNum == 2)
            {
                DataBundle.m_eScreenMode = EScreen.PLANE;
            }
            else if (ControlNum == 3)
            {
                DataBundle.m_eScreenMode = EScreen.CINEMA;
            }
            else if (ControlNum == 4)
            {
                DataBundle.m_eScreenMode = EScreen.D180;
            }
            else if (ControlNum == 5)
            {
                DataBundle.m_eScreenMode = EScreen.D360;
            }

            // While VideoMediaPlayer.isunLoading is true, the surface is handed to VideoScrenGo
            // instead of being activated here.
            if (VideoMediaPlayer.isunLoading == true) {

                VideoMediaPlayer.instance.VideoScrenGo = ControlObject[ControlNum];
            }
            else {

                ControlObject[ControlNum].SetActive(true);
            }
            
        }
        else if (ControlNum == 6)
        {
            // The main page is placed one unit back on z instead of at the origin.
            ControlObject[ControlNum].transform.localPosition = new Vector3(0, 0, -1);
            
        }
    }

	void HideAll(){

        // Jumping from 20 to 23 skips the null slots 20 to 22. The null check below also covers
        // any name that Find did not locate.
        for (i = 0; i <= 24; i++)
             {
                if (i == 20)
                {
                    i = 23;
                }
                        if (ControlObject[i] == null) continue;

                        ControlObject[i].transform.localPosition = DefaultPoint;
                        ControlObject[i].transform.localScale = ZeroPoint;


                        if (i == 2 || i == 3 || i == 4 || i == 5) {
                            ControlObject[i].SetActive(false);
                        }
                    }
	}
}
