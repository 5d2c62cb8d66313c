/*
 * Turns this object into a gaze-dwell button that opens the player settings panel. While an object
 * tagged "Stick" is inside its trigger, FixedUpdate adds up time and blinks the renderer. After
 * 0.6 seconds it plays the click sound and calls SetTextCover2 for this button. It then asks
 * Control to hide Screen and Subtitle, show Player and run SetMovieQualityUI.
 */
using UnityEngine;

public class SettingPlayer : MonoBehaviour {
	
	private bool isLookButton;
	private float lookTime;
	private float limitTime;
	private float cosXVal;
	
	private Color tempColor;
	private Color firstColor;
	private GameObject Control;
	
	public GameObject Focus;

	// Use this for initialization
	void Start () {
		isLookButton = false;
		
		lookTime = 0f;
		limitTime = 0.6f;
		
		tempColor = Color.white;
		
		Control = GameObject.Find ("Control");
	}
	
	void FixedUpdate () {
		
		//ボタン注視ONの時
		if (isLookButton == true)
		{
			//深視時間の加算
			lookTime += Time.deltaTime;
			
			//現在の経過時間 / 制限時間 = 進捗度 　（比率）
			cosXVal = lookTime / limitTime;
			
			// Progress runs from 0 to 1 over limitTime, and each band fits a full cosine pulse
			// into less time: one pulse for 0 to 0.5, one for 0.5 to 0.75, two for 0.75 to 1. So
			// with 0.6 seconds the blinks shorten from 0.3 to 0.075 seconds, and at progress 0.25
			// alpha is (1 - cos π) / 2 = 1.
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
				// This replaces the whole colour, so after a selection the visibility test below
				// uses focusColor's alpha, not the 1 set just above.
				tempColor = DataBundle.focusColor;
				
				//ボタンの文字を消す
				VideoMediaPlayer.instance.SetTextCover2(true, transform);
				
				this.Control.SendMessage("HideObject","Screen");
				this.Control.SendMessage("HideObject","Subtitle");
				this.Control.SendMessage("ShowObject","Player");
				
				this.Control.SendMessage("SetMovieQualityUI");
			}
			
			//透明度が半分より上だったら表示
			if(tempColor.a > 0.5f)
			{
				this.GetComponent<Renderer>().enabled = true;
			}
			else
			{
				this.GetComponent<Renderer>().enabled = false;
			}
		}
	}
	
	//注視判定
	void OnTriggerEnter(Collider other){
		// A button whose material shows focusColor ignores the stick.
		if((other.gameObject.tag == "Stick") && GetComponent<Renderer>().material.color != DataBundle.focusColor){
			
			isLookButton = true;
			
			tempColor.a = 1f;
			
			tempColor = Color.white;
			
			GetComponent<Renderer>().enabled = true;
		}
	}
	
	void OnTriggerExit(Collider other){
		if(other.gameObject.tag == "Stick"){
			lookTime = 0f;
			
			isLookButton = false;
			
			//透明具合をMAXにする
			tempColor.a = 1f;
			
			//ボタンを表示
			GetComponent<Renderer>().enabled = true;
		}
	}
}
