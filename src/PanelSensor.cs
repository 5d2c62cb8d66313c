/*
 * Drives the calibration panel: Show activates it, enables the sensor plugin and fills the
 * instruction and button text from the language lookup with English fallbacks, and Update refills
 * that text once language data reports loaded. The button starts calibration, skip stops it and
 * hides the panel, and Count shows one countdown image at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PanelSensor : MonoBehaviour
{
	public GameObject EventGo;
	public GameObject CanvasGo;
	public GameObject Calibration;
	public GameObject ImageDeco;
	public List<GameObject> ImageCountList;
	public GameObject Button;
	public GameObject Text;
	public GameObject ButtonText;
	
	private bool notReadyLanguage;

	private float time = 6;
	void Start ()
	{
	
	}
	void Update ()
	{
		// Show sets this even when language data is already loaded, so the lookups run again
		// exactly once and the flag then stays clear until the next Show.
		if(notReadyLanguage)
		{
			if(LanguageChange.isLanguageLoad){
				Text.GetComponent<Text>().text = LanguageChange.instance.LookupByIndex("146");
				if(Text.GetComponent<Text>().text.Length < 1){
					Text.GetComponent<Text>().text = "Put down you device on ground.\n After for a while, Calibration will be done.";
				}
				ButtonText.GetComponent<Text>().text = LanguageChange.instance.LookupByIndex("148");
				if(ButtonText.GetComponent<Text>().text.Length < 1){
					ButtonText.GetComponent<Text>().text = "Start";
				}
				notReadyLanguage = false;
			}
		}
	}
	public void onSkipClick()
	{
		ImageDeco.SetActive(false);
		Button.SetActive(false);
		Hide();
		Calibration.GetComponent<CalibrateDrift>().stopCalibration();
		DataBundle.calibrationMode = 1;
	}
	public void onClick()
	{
		ImageDeco.SetActive(false);
		Button.SetActive(false);
		Calibration.GetComponent<CalibrateDrift>().calibration();
	}

	private void ImageCountShow(int number)
	{
		ImageCountAllHide();

		if(ImageCountList.Count <= 0)
			return;
		if(number < 0)
			return;
		
		// The modulo wraps counts past the end of the list: with three images, 4 shows index 1.
		ImageCountList[number%ImageCountList.Count].SetActive(true);
	}
	private void ImageCountAllHide()
	{
		foreach(GameObject go in ImageCountList)
		{
			go.SetActive(false);
		}
	}
	public void Show()
	{
		SensorPluginManager.enable = true;
		notReadyLanguage = true;

		gameObject.SetActive(true);
		ImageDeco.SetActive(true);
		Button.SetActive(true);
		ImageCountAllHide();
		Text.GetComponent<Text>().text = LanguageChange.instance.LookupByIndex("146");
		if(Text.GetComponent<Text>().text.Length < 1){
			Text.GetComponent<Text>().text = "Put down you device on ground.\n After for a while, Calibration will be done.";
		}
		ButtonText.GetComponent<Text>().text = LanguageChange.instance.LookupByIndex("148");
		if(ButtonText.GetComponent<Text>().text.Length < 1){
			ButtonText.GetComponent<Text>().text = "Start";
		}
	}
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	public void Count(float tm)
	{
		// Casting truncates toward zero, so 2.7 shows index 2 and -0.5 becomes 0 and shows the
		// first image rather than being rejected.
		ImageCountShow((int)tm);
	}
}
