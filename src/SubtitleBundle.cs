/*
 * Drives a subtitle settings panel: a language drop-down built from three entry objects, a row of
 * encoding buttons and a size-focus marker, all reading and writing the shared static DataBundle
 * fields. Start wires the buttons' EyeButton delegates, and SetBoxLan pulls the saved language,
 * encoding, size and on/off state into the panel and the live subtitle text. Picking a language
 * goes through refresh, which stores the code, rebuilds the three drop-down entries from the other
 * languages, relabels the main button, sets DialogueManager.lang and rewrites the sample subtitle.
 * Encoding buttons store an index and make DialogueManager reload the subtitles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SubtitleBundle : MonoBehaviour
{
    /// <summary>
    /// Display names of the four languages; FindLanCode compares against these exact strings, so if
    /// two are equal the earlier check wins.
    /// </summary>
    public string TextJapan;
    public string TextKorea;
    public string TextChina;
    public string TextEnglish;

    /// <summary>
    /// The three drop-down entries; entry n shows and selects BoxTextList[n - 1].
    /// </summary>
    public GameObject BoxLanList1;
    public GameObject BoxLanList2;
    public GameObject BoxLanList3;

    public GameObject SelectButton;
    public GameObject SelectBox;

    /// <summary>
    /// Sample text found by name in Start; refresh rewrites its text, and SubtitleScale scales an
    /// object found under the same name.
    /// </summary>
    private GameObject subtitleExample;

    /// <summary>
    /// Marker moved onto captionSize[SubtitleScaleNum - 1], so the list is indexed by the 1-based
    /// size number minus one.
    /// </summary>
    public GameObject captionSizeFocus;
    public List<GameObject> captionSize;

    /// <summary>
    /// Marker moved onto EncodeList[DataBundle.SubtitleEncode]; Start wires the first three entries
    /// to encodings 0, 1 and 2.
    /// </summary>
    public GameObject EncodeFocus;
    public List<GameObject> EncodeList;


    //預設選項
    private List<string> BoxTextList = new List<string>();


    //cn用語言轉換代碼
    static Dictionary<string, int> cn;

    /// <summary>
    /// Toggles the drop-down; entry labels are rewritten each time it opens, so they follow the
    /// language chosen since the last opening.
    /// </summary>
    private void OnSelectButton()
    {
        if (SelectBox.activeSelf)
        {
            SelectBox.SetActive(false);
        }
        else
        {
            SelectBox.SetActive(true);
            MakeBoxLan();
        }
    }

    private void MakeBoxLan()
    {
        // Needs BoxTextList to hold three items, which only refresh with one of the four handled
        // codes provides; before that the index throws.
        BoxLanList1.transform.FindChild("text").GetComponent<TextMesh>().text = BoxTextList[0];
        BoxLanList2.transform.FindChild("text").GetComponent<TextMesh>().text = BoxTextList[1];
        BoxLanList3.transform.FindChild("text").GetComponent<TextMesh>().text = BoxTextList[2];
    }

    private void SetSelectButtonText(string lanText)
    {
        SelectButton.transform.FindChild("text").GetComponent<TextMesh>().text = lanText;
    }
    /// <summary>
    /// 設定現在語言與選項
    /// </summary>

    public void refresh(string LangCode)
    {

        DataBundle.SubtitleLanguage = LangCode;

        // Each case lists the other three languages in the cyclic order Japan, Korea, China,
        // English, starting after the current one; e.g. KR gives China, English, Japan. Any other
        // code only updates DataBundle and leaves the list, label and sample as they were.
        switch (LangCode)
        {
            case "JP":
                BoxTextList.Clear();
                BoxTextList.Add(TextKorea);
                BoxTextList.Add(TextChina);
                BoxTextList.Add(TextEnglish);
                this.SetSelectButtonText(TextJapan);
                // The panel codes are JP, KR, EG and CN, but DialogueManager takes its own
                // lowercase tags, with English as "en".
                DialogueManager.lang = "jp";
                // Uses subtitleExample, so refresh must not run before Start has found it.
                this.subtitleExample.GetComponent<TextMesh>().text = "[スーパー れいじ]  [スーパー れいじ]   [スーパー れいじ]\n[スーパー れいじ][スーパー れいじ]";
                break;
            case "KR":
                BoxTextList.Clear();
                BoxTextList.Add(TextChina);
                BoxTextList.Add(TextEnglish);
                BoxTextList.Add(TextJapan);
                this.SetSelectButtonText(TextKorea);
                DialogueManager.lang = "kr";
                this.subtitleExample.GetComponent<TextMesh>().text = "[자막 예시]  [자막 예시]   [자막 예시]\n[자막 예시][자막 예시]";
                break;
            case "EG":
                BoxTextList.Clear();
                BoxTextList.Add(TextJapan);
                BoxTextList.Add(TextKorea);
                BoxTextList.Add(TextChina);
                this.SetSelectButtonText(TextEnglish);
                DialogueManager.lang = "en";
                this.subtitleExample.GetComponent<TextMesh>().text = "[Example Subtitle]  [Example Subtitle]   [Example Subtitle]\n[Example Subtitle][Example Subtitle]";
                break;
            case "CN":
                BoxTextList.Clear();
                BoxTextList.Add(TextEnglish);
                BoxTextList.Add(TextJapan);
                BoxTextList.Add(TextKorea);
                this.SetSelectButtonText(TextChina);
                DialogueManager.lang = "cn";
                this.subtitleExample.GetComponent<TextMesh>().text = "[字幕 例示]  [字幕 例示]   [字幕 例示]\n[字幕 例示][字幕 例示]";
                break;
        }
    }


    /// <summary>
    /// Maps a display name back to its code for refresh; a name matching none of the four falls
    /// back to "JP".
    /// </summary>
    private string FindLanCode(string lanText)
    {
        if (lanText.Equals(TextJapan)) return "JP";
        if (lanText.Equals(TextKorea)) return "KR";
        if (lanText.Equals(TextChina)) return "CN";
        if (lanText.Equals(TextEnglish)) return "EG";
        return "JP";
    }

    private void Start()
    {
        this.subtitleExample = GameObject.Find("SubtitleExample");
        // Only SelectButton is optional here; the three entries and at least three EncodeList
        // items must exist and carry EyeButton components.
        if (this.SelectButton)
        {
            this.SelectButton.GetComponent<EyeButton>().SetDelegate(this.OnSelectButton);
		}

        this.BoxLanList1.GetComponent<EyeButton>().SetDelegate(this.OnBoxLanButton1);
        this.BoxLanList2.GetComponent<EyeButton>().SetDelegate(this.OnBoxLanButton2);
        this.BoxLanList3.GetComponent<EyeButton>().SetDelegate(this.OnBoxLanButton3);
        this.EncodeList[0].GetComponent<EyeButton>().SetDelegate(this.OnEncodeButton1);
        this.EncodeList[1].GetComponent<EyeButton>().SetDelegate(this.OnEncodeButton2);
        this.EncodeList[2].GetComponent<EyeButton>().SetDelegate(this.OnEncodeButton3);
    }

    /// <summary>
    /// Pulls the saved DataBundle settings into the panel, closing the drop-down first;
    /// SubtitleEncode must index EncodeList and SubtitleScaleNum must run from 1 to
    /// captionSize.Count.
    /// </summary>
    public void SetBoxLan()
    {
        this.EncodeFocus.transform.position = EncodeList[DataBundle.SubtitleEncode].transform.position;
        string strBoxLanText = DataBundle.SubtitleLanguage;
        this.SelectBox.SetActive(false);
        this.refresh(strBoxLanText);

        // SubtitleScaleNum is 1-based, hence the minus one; e.g. size 2 places the marker on
        // captionSize[1].
        this.captionSizeFocus.transform.position = captionSize[DataBundle.SubtitleScaleNum - 1].transform.position;

        // When on, the subtitle is scaled 0.8, 1.0 or 1.5 for sizes 1, 2 and 3, the same table
        // SubtitleOnOff and SubtitleScale use; any other size leaves the scale as it was.
        if (DataBundle.isSubtitleOn == true)
        {
            VideoMediaPlayer.instance.SpriteSetting("icon_on", GameObject.Find("SubtitleOnOff"));
            DataBundle.isSubtitleOn = true;

            switch (DataBundle.SubtitleScaleNum)
            {
                case 1:
                    MovieJSON.SubtitleText.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    break;
                case 2:
                    MovieJSON.SubtitleText.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    break;
                case 3:
                    MovieJSON.SubtitleText.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    break;
            }
        }
        else
        {
            VideoMediaPlayer.instance.SpriteSetting("icon_off", GameObject.Find("SubtitleOnOff"));
            DataBundle.isSubtitleOn = false;
            // Zero scale is how subtitles are hidden; turning them on again restores the size from
            // SubtitleScaleNum.
            MovieJSON.SubtitleText.transform.localScale = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Called after SubtitleEncode changes, so the marker and the loaded subtitles follow the new
    /// index.
    /// </summary>
    public void SetEncoding()
    {
        this.EncodeFocus.transform.position = EncodeList[DataBundle.SubtitleEncode].transform.position;
        DialogueManager.Instance.ReLoadSubtitle();
    }

    private void OnBoxLanButton1()
    {
        this.SelectBox.SetActive(false);
        // Example: with JP current the list is Korea, China, English, so this entry switches to KR
        // and the list becomes China, English, Japan.
        this.refresh(this.FindLanCode(BoxTextList[0]));
    }

    private void OnBoxLanButton2()
    {
        this.SelectBox.SetActive(false);
        this.refresh(this.FindLanCode(BoxTextList[1]));
    }

    private void OnBoxLanButton3()
    {
        this.SelectBox.SetActive(false);
        this.refresh(this.FindLanCode(BoxTextList[2]));
    }

    private void OnEncodeButton1()
    {
        // Encoding buttons store indices 0 to 2, matching their positions in EncodeList.
        DataBundle.SubtitleEncode = 0;
        this.SetEncoding();
    }

    private void OnEncodeButton2()
    {
        DataBundle.SubtitleEncode = 1;
        this.SetEncoding();
    }

    private void OnEncodeButton3()
    {
        DataBundle.SubtitleEncode = 2;
        this.SetEncoding();
    }
}
