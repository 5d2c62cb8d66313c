/*
 * Makes this object a gaze-dwell button for one video quality level, QualityNum, which is shared
 * through DataBundle.VideoQuality. Dwelling 0.6 seconds with the same blink as the other setting
 * buttons plays the click sound and moves the QualityFocus marker onto this button. It then stores
 * QualityNum and tells Control to run ChangeQuality. Refresh puts the marker back onto whichever
 * button matches the stored quality.
 */
using UnityEngine;

public class SettingQuality : MonoBehaviour {
	
	private bool enable;
	
	public int QualityNum;
	private GameObject Focus;
	private bool isLookButton;
	private float lookTime;
	private float limitTime;
	private float cosXVal;
	
	private Color tempColor;
	private Color firstColor;
	private GameObject Control;

	// Use this for initialization
	void Start () {
		enable = false;
		isLookButton = false;
		
		lookTime = 0f;
		limitTime = 0.6f;
		
		tempColor = Color.white;
		
		Control = GameObject.Find ("Control");
		// This is found by name in Start, so Refresh and a selection both depend on Start having
		// run first.
		Focus = GameObject.Find ("QualityFocus");
	}
	
	/// <summary>
	/// Only the button whose QualityNum equals the stored quality moves the marker, so calling
	/// Refresh on every quality button leaves it on the selected one.
	/// </summary>
	public void Refresh(){
		if(QualityNum == DataBundle.VideoQuality) {
			Focus.transform.position = transform.position;
		}
	}
	
	void FixedUpdate () {
		
		//ボタン注視ONの時
		if (isLookButton == true)
		{
			//深視時間の加算
			lookTime += Time.deltaTime;
			
			//現在の経過時間 / 制限時間 = 進捗度 　（比率）
			cosXVal = lookTime / limitTime;
			
			if(cosXVal < 0.5f)
			{
				tempColor.a = (1.0f - Mathf.Cos(cosXVal * Mathf.PI * 4)) / 2.0f;
			}
			else if (cosXVal < 0.75f)
			{
				tempColor.a = (1.0f - Mathf.Cos((cosXVal - 0.5f) * Mathf.PI * 8)) / 2.0f;
			}
			else if (cosXVal < 1f)
			{
				tempColor.a = (1.0f - Mathf.Cos((cosXVal - 0.75f) * Mathf.PI * 16)) / 2.0f;
			}
			
			//制限時間より長い時
			if(lookTime >= limitTime)
			{
				//選択音を鳴らす
				GameObject.Find("soundclick").GetComponent<AudioSource>().Play();

				//深視時間初期化
				lookTime = 0;
				
				//注視判定OFF
				isLookButton = false;
				
				//透明具合をMAXにする
				tempColor.a = 1f;

				Focus.transform.position = transform.position;
				// The new value is stored before ChangeQuality is sent, so the receiver reads the
				// quality that was just chosen.
				DataBundle.VideoQuality = QualityNum;
				Control.SendMessage("ChangeQuality");
			}
			
			//透明度が半分より上だったら表示
			if(tempColor.a > 0.5f)
			{
				GetComponent<Renderer>().enabled = true;
			}
			else
			{
				GetComponent<Renderer>().enabled = false;
			}
		}
	}
	
	//注視判定
	void OnTriggerEnter(Collider other){
		// Gaze starts only when this quality is not the current one, more than three URLs are
		// listed and enable is true.
		if((other.gameObject.tag == "Stick") && DataBundle.VideoQuality != QualityNum && DataBundle.NowPlayVideoURLList.Count > 3 && enable){
			
			isLookButton = true;
			
			tempColor.a = 1f;
			
			GetComponent<Renderer>().enabled = true;
		}
	}
	
	void OnTriggerExit(Collider other){
		// After a selection VideoQuality equals QualityNum, so this exit check fails, but the
		// selection has already cleared lookTime and isLookButton.
		if((other.gameObject.tag == "Stick") && DataBundle.VideoQuality != QualityNum && DataBundle.NowPlayVideoURLList.Count > 3 && enable){
			lookTime = 0f;
			
			isLookButton = false;
			
			//透明具合をMAXにする
			tempColor.a = 1f;
			
			//ボタンを表示
			GetComponent<Renderer>().enabled = true;
		}
	}
}
