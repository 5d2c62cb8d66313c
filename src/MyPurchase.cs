/*
 * Gaze button that opens the purchase list. While a "Stick" collider stays on it, a timer blinks
 * the renderer faster and faster. After limitTime seconds it either asks the user to log in, or
 * resets categories, sets DataBundle to the online purchase page and asks Control to load the
 * list. Leaving the collider cancels the timer.
 */
using UnityEngine;

/// 구매목록 버튼
public class MyPurchase : MonoBehaviour {

	bool isLookButton;			// 보고있음
	float lookTime;				// 보고있던 시간
	float limitTime;			// limitTime 이상 누르면
	float cosXVal;				// 깜빡이용
	Color tempColor;			
	Color firstColor;

	GameObject Control;
	
	void Start () {
		isLookButton = false;
		lookTime = 0.0f;
		limitTime = 0.6f;
		tempColor = Color.white;

		Control = GameObject.Find( "Control" );
	}
	
	void CallLogin()
	{

		GameObject.Find( "Control" ).SendMessage( "SendNativeLogin" );

	}
	
	/// <summary>
	/// In FixedUpdate, Time.deltaTime returns the fixed step, so lookTime advances once per physics
	/// step.
	/// </summary>
	void FixedUpdate () {
		if ( isLookButton )
		{
			lookTime += Time.deltaTime;
			cosXVal = lookTime / limitTime;

			// Alpha follows (1 - cos(x·π·k)) / 2 with k of 4, 8 and 16 on the ranges 0–0.5,
			// 0.5–0.75 and 0.75–1. Each range therefore gives two full blinks in less time: 0.3 s,
			// then 0.15 s twice, with limitTime 0.6.
			if ( cosXVal < 0.5f )
			{
				tempColor.a = ( 1.0f - Mathf.Cos(cosXVal * Mathf.PI * 4.0f) ) / 2.0f;		// 0.0~1.0까지 사인값 만들기 빠르게 
			}
			else if ( cosXVal < 0.75f )
			{
				tempColor.a = ( 1.0f - Mathf.Cos((cosXVal-0.5f) * Mathf.PI * 8.0f) ) / 2.0f;	// 0.0~1.0까지 사인값 만들기 빠르게 
			}
			else if ( cosXVal < 1.0f )
			{
				tempColor.a = ( 1.0f - Mathf.Cos((cosXVal-0.75f) * Mathf.PI * 16.0f) ) / 2.0f;// 0.0~1.0까지 사인값 만들기 빠르게 
			}

			if ( lookTime >= limitTime )
			{
				// The timer and flag reset before the network and login checks, so a failed check
				// needs a fresh gaze to retry.
				lookTime = 0.0f;
				isLookButton = false;

                if ( DataBundle.isNonNetwork( false ) )
                {
                    return;
                }

                if ( DataBundle.UserID == "0" || DataBundle.UserID == string.Empty || DataBundle.UserID == null )
				{
                    // 로그인되지 않았을 때 로그인 요청
                    string Mes = LanguageChange.instance.LookupByIndex( "124" );
					string Yes = LanguageChange.instance.LookupByIndex( "125" );
					string No = LanguageChange.instance.LookupByIndex( "126" );

					VideoMediaPlayer.instance.SetDialogBox( true, CallLogin, null, Mes, Yes, No );

					return;
				}

				OnlineBundle.instance.SerieseBundle.SetOnlineSeries(false);

                MovieJSON.catagoryStartIndex = 0;

                OnlineBundle.ResetCatagories ();

				Control.SendMessage( "CallReset" );
				
                MovieBar.movieNow = 0;
                
				GameObject.Find( "soundclick" ).GetComponent<AudioSource>().Play();
				
				tempColor.a = 1.0f;
				tempColor = DataBundle.focusColor;

				DataBundle.NowMain = EMain.OnlineVideo;
				DataBundle.NowOnlieNum = 0;
				DataBundle.NowMyNum = EMypage.Purchase;
				DataBundle.DataType = EDataType.ONLINE;
				
				Control.SendMessage( "CallReset" );
				Control.SendMessage( "HideObject", "Phone" );

				Control.SendMessage( "HideObject", "Language" );
				
				Control.SendMessage( "ShowObject", "Online" );
				
				Control.SendMessage( "ShowObject", "Movie" );
				
				MovieBar.movieNow = 0;
				DataBundle.vMd = MovieJSON.MakeKeyMD5();
				DataBundle.dataIndex = 0;
				// cate=0000 is sent as the category. dataIndex, just set to 0, goes in limit and
				// DataBundle.count goes in offset.
				DataBundle.NowJSONURL = DataBundle.JvrUrl + "/buy_list.php?vm_idx=" + DataBundle.UserID + "&cate=0000&limit=" + DataBundle.dataIndex + "&offset=" + DataBundle.count + "&device_id=" + DataBundle.uniqueDeviceID + "&vMd=" + DataBundle.vMd + "&vSt=" + DataBundle.vSt + "&vrAgent=" + DataBundle.UserAgent;

				Control.SendMessage( "CallMovies" );
				
				VideoMediaPlayer.instance.SetTextCover(true, this.transform);
				VideoMediaPlayer.instance.SetTopFocus(true, OnlineBundle.instance.CatGoList[0].transform);
			}
			
			// The renderer is shown only while alpha is above 0.5, turning the smooth curve into
			// on/off blinking.
			if ( tempColor.a > 0.5f )
			{
				GetComponent<Renderer>().enabled = true;
			}
			else
			{
				GetComponent<Renderer>().enabled = false;
			}
		}
	}

	void OnTriggerEnter( Collider other ) {														// 몇 도 이상 보고있을 떄
		// Ignored while the purchase page is already open.
		if ( other.gameObject.tag == "Stick" && DataBundle.NowMyNum != EMypage.Purchase )
		{
			isLookButton = true;
			tempColor.a = 1.0f;
			tempColor = Color.white;
			GetComponent<Renderer>().enabled = true;
		}
	}
	
	void OnTriggerExit( Collider other ) {														// 충돌중인 물체가 벗어남
		if ( other.gameObject.tag == "Stick" )
		{
			lookTime = 0.0f;
			isLookButton = false;
			tempColor.a = 1.0f;
			GetComponent<Renderer>().enabled = true;		
		}
	}
}
