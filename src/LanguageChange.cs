/*
 * Loads a per-language string table from a Resources JSON file and pushes its entries onto named
 * TextMesh objects across the scene. LanguageSet sets DataBundle.MyLanguage first.
 * GetLanguageFromLocal then loads the table and calls LanProcess, which fills labels through
 * LookupByIndex. The language must come first because each lookup reads the column named by
 * MyLanguage. Static flags isLanguageLoad and isCategoryLoad coordinate with OnlineBundle so
 * categories are redrawn once text is ready. Three LineBreaking helpers wrap text by word, by
 * character width or by language.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using System;
using System.Collections.Generic;

public class LanguageChange : MonoBehaviour
{
	private JSONNode LanguageJSONData;
	private GameObject subtitleExample;
    public static string errorMessageOrigin;
    public static string[] categoryName;
    public static bool isCategoryLoad;
    public static bool isLanguageLoad;

	public static LanguageChange instance = null;
	void Awake()
	{
		// Set in Awake so other components can reach instance from their own Start;
		// isReadyLanguage still reports false until a table is loaded.
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		// LanProcess writes four category names into this array, so it must not run before this
		// Start.
		categoryName = new string[4];
        isCategoryLoad = false;
        isLanguageLoad = false;
	}

	public static bool isReadyLanguage()
	{
		if(instance == null)
		{
			return false;
		}

		if(instance.LanguageJSONData == null)
		{
			return false;
		}

		return true;
	}

	public string LookupByIndex(string key)
	{
		string ret = string.Empty;

		if(!isReadyLanguage())
		{
			return ret;
		}

		// This is a linear scan for the row whose "vr_idx" equals key. The first match wins, and
		// its column named by DataBundle.MyLanguage is returned; with no match, ret stays empty.
		for(int i = 0; i < LanguageJSONData.Count; i ++)
		{
			JSONNode idata = LanguageJSONData[i];
			string vr_idx = (string)idata["vr_idx"];

			if(key.Equals(vr_idx))
			{
				ret = (string)idata[DataBundle.MyLanguage];
				break;
			}
		}

		// Once a table is loaded, key "159" gets a fixed Korean fallback when the table has no
		// text for it.
		if ( ret.Length == 0 && key == "159" )
		{
			ret = "네트워크 연결상태를\n확인해주세요";
		}

		return ret;
	}

    /// <summary>
    /// Wraps by display width: each character after the first counts 1, plus 1 more when its code
    /// is 128 or above, so non-ASCII counts 2. count caps the number of lines; when the last
    /// allowed line overflows, replae is appended and the rest is dropped. Example "abcdefgh",
    /// width 3, count 2: "abc\ndef" is built, then 'g' overflows with count 0, giving "abc\ndef" +
    /// replae. _text must be non-empty because its first character is read unchecked.
    /// </summary>
    public static string LineBreakingByCount(string _text, int _lineLength, int count, string replae)
    {
        char[] _chars = _text.ToCharArray();
        string retText = _chars[0].ToString();
        int _lineCount = 1;
        for (int i = 1; i < _chars.Length; i++)
        {
            _lineCount++;
            int ii = Convert.ToInt32(_chars[i]);
            if (ii < 0 || ii >= 128)
            {
                _lineCount++;
            }

            if (_lineCount > _lineLength)
            {
                count--;
                if (count < 1)
                {
                    retText += replae;
                    break;
                }
                retText = retText + "\n" + _chars[i];
                // The overflowing character starts the new line, and the counter restarts at 1
                // whatever that character's width.
                _lineCount = 1;
            }
            else
            {
                retText = retText + _chars[i];
            }
        }
        return retText;
    }

	/// <summary>
	/// Word wrap on single spaces. The width is the running character count plus one for each
	/// joining space, and a word that would push it past _lineLength starts a new line. Example "aa
	/// bb cc" at 5: "aa bb" is exactly 5, then "cc" makes 8, giving "aa bb\ncc". A word longer than
	/// the limit is never split.
	/// </summary>
	public static string LineBreaking(string _text, int _lineLength)
	{
		string[] _tooLong = _text.Split(' ');
		string retText = _tooLong[0];
		int _lineCount = _tooLong[0].Length;
		for(int i = 1; i < _tooLong.Length; i++)
		{
			_lineCount += _tooLong[i].Length + 1;
			if(_lineCount > _lineLength)
			{
				retText = retText + "\n" + _tooLong[i];
				_lineCount = _tooLong[i].Length;
			}
			else
			{
				retText = retText + " " + _tooLong[i];
			}
		}

		return retText;
	}

	void LanProcess( string Code )
	{
        categoryName[0]= LookupByIndex("42");
        categoryName[1] = LookupByIndex("43");
        categoryName[2] = LookupByIndex("44");
        categoryName[3] = LookupByIndex("45");

 		// GameObject.Find sees only active objects, so every name below must be active in the
 		// scene when this runs.
 		GameObject.Find( "PhoneVideo" ).            GetComponent<TextMesh>().text = "폰비디오";
  		GameObject.Find( "TextPhoneVideo" ).        GetComponent<TextMesh>().text = "내 저장소";
        GameObject.Find("TextCalibration").         GetComponent<TextMesh>().text = LookupByIndex("148");
        GameObject.Find("TextCali").                GetComponent<TextMesh>().text = LookupByIndex("55");
        GameObject.Find("TextClose").               GetComponent<TextMesh>().text = LookupByIndex("100");
        GameObject.Find("Text012").                 GetComponent<TextMesh>().text = LookupByIndex("19");
        GameObject.Find("Text013").                 GetComponent<TextMesh>().text = LookupByIndex("20");
        GameObject.Find("LowQuality").              GetComponent<TextMesh>().text = LookupByIndex("23");
        GameObject.Find("MiddleQuality").           GetComponent<TextMesh>().text = LookupByIndex("24");
        GameObject.Find("HighQuality").             GetComponent<TextMesh>().text = LookupByIndex("25");
        GameObject.Find("HDQuality").               GetComponent<TextMesh>().text = LookupByIndex("26");
        GameObject.Find("Text020").                 GetComponent<TextMesh>().text = LookupByIndex("27");
        GameObject.Find("Text021").                 GetComponent<TextMesh>().text = LookupByIndex("28");
        GameObject.Find("Text022").                 GetComponent<TextMesh>().text = LookupByIndex("29");
        GameObject.Find("Text023").                 GetComponent<TextMesh>().text = LookupByIndex("30");
        GameObject.Find("Text024").                 GetComponent<TextMesh>().text = LookupByIndex("31");
        GameObject.Find("Text025").                 GetComponent<TextMesh>().text = LookupByIndex("32");
        GameObject.Find("Text026").                 GetComponent<TextMesh>().text = LookupByIndex("33");
        GameObject.Find("ScreenScale").             GetComponent<TextMesh>().text = LookupByIndex("34");
        GameObject.Find("Text028").                 GetComponent<TextMesh>().text = LookupByIndex("37");
        GameObject.Find("SubtitleScale1").          GetComponent<TextMesh>().text = LookupByIndex("38");
        GameObject.Find("SubtitleScale2").          GetComponent<TextMesh>().text = LookupByIndex("39");
        GameObject.Find("SubtitleScale3").          GetComponent<TextMesh>().text = LookupByIndex("40");
        GameObject.Find("SettingPlayer").           GetComponent<TextMesh>().text = LookupByIndex("95");
        GameObject.Find("SettingSubtitle").         GetComponent<TextMesh>().text = LookupByIndex("97");
        errorMessageOrigin = LookupByIndex("108");
        MovieJSON.nullVideoMessage = LookupByIndex("89");
        GameObject.Find("TextThreeScond").          GetComponent<TextMesh>().text = LookupByIndex("116");
        GameObject.Find("TextLock1").               GetComponent<TextMesh>().text = LookupByIndex("117");
        GameObject.Find("TextLock2").               GetComponent<TextMesh>().text = LookupByIndex("118");

        string toastMessage = LookupByIndex("154");
        if (toastMessage != null)
            GameObject.Find("TextLock3").GetComponent<TextMesh>().text = toastMessage;

        GameObject.Find("captionSetText").          GetComponent<TextMesh>().text = LookupByIndex("135");
        // Text028 and ScreenScale are each written twice; the later write, key 136 for Text028, is
        // what stays.
        GameObject.Find("Text028").                 GetComponent<TextMesh>().text = LookupByIndex("136");
        GameObject.Find("CaptionSize").             GetComponent<TextMesh>().text = LookupByIndex("137");
        GameObject.Find("ScreenModeText").          GetComponent<TextMesh>().text = LookupByIndex("130");
        GameObject.Find("ScreenSettingText").       GetComponent<TextMesh>().text = LookupByIndex("131");
        GameObject.Find("ScreenScale").             GetComponent<TextMesh>().text = LookupByIndex("34");
        GameObject.Find("ScreenRatioText").         GetComponent<TextMesh>().text = LookupByIndex("132");
        GameObject.Find("MovieSetText").            GetComponent<TextMesh>().text = LookupByIndex("133");
        GameObject.Find("MovieQualityText").        GetComponent<TextMesh>().text = LookupByIndex("134");
        GameObject.Find("TextSetting").             GetComponent<TextMesh>().text = LookupByIndex("55");
        GameObject.Find("TextLogInfo").             GetComponent<TextMesh>().text = LookupByIndex("139");
        GameObject.Find("TextVersionInfo").         GetComponent<TextMesh>().text = LookupByIndex("63");

        // When categories finished loading first, OnlineBundle redraws them here. isLanguageLoad
        // is raised only after every label above is set.
        if (isCategoryLoad)
        {
            OnlineBundle.ResetCatagories();
        }
        isLanguageLoad = true;
	}

	private void GetLanguageFromLocal( string Code )
	{
		// Codes other than CN, JP and KR fall back to the English file; each file's "data" array
		// becomes the lookup table.
		switch( Code )
		{
		case "CN":
			TextAsset jStringC = Resources.Load( "lanchina" ) as TextAsset;
			JSONNode JsonC = JSONNode.Parse( jStringC.text );

			LanguageJSONData = JsonC ["data"];
			break;
		case "JP":
			TextAsset jStringJ = Resources.Load( "lanjapan" ) as TextAsset;
			JSONNode JsonJ = JSONNode.Parse( jStringJ.text );

			LanguageJSONData = JsonJ ["data"];
			break;
		case "KR":
			TextAsset jStringK = Resources.Load( "lankorea" ) as TextAsset;
			JSONNode JsonK = JSONNode.Parse( jStringK.text );

			LanguageJSONData = JsonK ["data"];
			break;
		default:
			TextAsset jStringE = Resources.Load( "lanenglish" ) as TextAsset;
			JSONNode JsonE = JSONNode.Parse( jStringE.text );

			LanguageJSONData = JsonE ["data"];
			break;
		}

		// Language Process
		LanProcess( Code );
	}
	
	IEnumerator LanguageSet( string Code )
	{
		// The incoming code is replaced with "KR", so the Korean table, lookups and subtitle
		// sample are used whatever the caller passes.
		Code = "KR";

		// Both language fields are set before loading because LookupByIndex, called inside
		// LanProcess, reads the column named by MyLanguage.
		DataBundle.SubtitleLanguage = Code;
		DataBundle.MyLanguage = Code;
		
		GetLanguageFromLocal( Code );

		VideoMediaPlayer.instance.SetLanguageFocus ();

		subtitleExample = GameObject.Find("SubtitleExample");

		// Load language language
        switch ( Code )
		{
		  case "CN":
				DialogueManager.lang = "cn";
				subtitleExample.GetComponent<TextMesh>().text = "[字幕 例示]  [字幕 例示]   [字幕 例示]\n[字幕 例示][字幕 例示]";
				break;

		  case "EG":
				DialogueManager.lang = "en";
				subtitleExample.GetComponent<TextMesh>().text = "[Example Subtitle]  [Example Subtitle]   [Example Subtitle]\n[Example Subtitle][Example Subtitle]";
				break;

		  case "JP":
				DialogueManager.lang = "jp";
				subtitleExample.GetComponent<TextMesh>().text = "[スーパー れいじ]  [スーパー れいじ]   [スーパー れいじ]\n[スーパー れいじ][スーパー れいじ]";
				break;

		  case "KR":
				DialogueManager.lang = "kr";
				subtitleExample.GetComponent<TextMesh>().text = "[자막 예시]  [자막 예시]   [자막 예시]\n[자막 예시][자막 예시]";
				break;
		  default:
				break;
		}

        // All the work above runs synchronously when the coroutine starts; this single yield lets
        // it finish on the next frame.
        yield return null;
	}

	/// <summary>
	/// Language-aware wrap. KR counts every character as width 2 and breaks on spaces, and EG
	/// counts 1 per character. JP and CN ignore spaces and cut fixed chunks of _lineLength / 2
	/// characters. Any other code returns an empty string, as does empty text.
	/// </summary>
	private string LineBreaking( string _text, int _lineLength, string _Language )
	{
		if(_text.Length < 1)
		{
			return string.Empty;
		}

		string retText = string.Empty;
		string extraText = string.Empty;
		int _lineCount = 0;
		string[] _tooLong = new string[0];
		switch(_Language)
		{
			case "KR":
				_tooLong = _text.Split(' ');
				retText = _tooLong[0];
				_lineCount = _tooLong [0].Length * 2;

				for(int i = 1 ; i < _tooLong.Length ; i++)
				{
					_lineCount += _tooLong[i].Length * 2 + 1;
					if ( _lineCount > _lineLength )
					{
						retText = retText + "\n" + _tooLong[i];
						_lineCount = _tooLong[i].Length * 2;
					}
					else
					{
						retText = retText + " " + _tooLong[i];
					}
				}
				break;

			case "EG":
				_tooLong = _text.Split(' ');
				retText = _tooLong[0];
				_lineCount = _tooLong[0].Length;

				for(int i = 1 ; i < _tooLong.Length ; i ++)
				{
					_lineCount += _tooLong[i].Length + 1;
					if( _lineCount > _lineLength )
					{
						retText = retText + "\n" + _tooLong[i];
						_lineCount = _tooLong[i].Length;
					}
					else
					{
						retText = retText + " " + _tooLong[i];
					}
				}
				break;

			case "JP":
			case "CN":
				// Text whose doubled length is below the width is returned whole. Example with 10
				// characters and width 8: the first 4, the next 4 and the last 2 characters are
				// joined by newlines.
				if ( _text.Length * 2 < _lineLength )
				{
					retText = _text;
				}
				else
				{
					retText = _text.Substring( 0, _lineLength / 2 );
					extraText = _text.Substring( _lineLength / 2 );
					while( true ) 
					{
						if ( extraText.Length * 2 > _lineLength )
						{
							retText = retText + "\n" + extraText.Substring( 0, _lineLength / 2 );
							extraText = extraText.Substring( _lineLength / 2 );
						}
						else
						{
							// An empty remainder, as with 4 characters at width 8, adds no
							// trailing newline.
							if ( extraText.Length < 1 )
							{
								break;
							}
							retText = retText + "\n" + extraText;
							break;
						}
					}
				}
				
				break;
		}
		return retText;
	}

}
