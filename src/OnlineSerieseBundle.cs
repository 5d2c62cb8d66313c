/*
 * The series bar above the list. While a series' files are listed it shows with the series' title;
 * otherwise it hides and the list leaves series mode. Its back button returns to the page that was
 * open before the series (DataBundle.PrevDataIndex) and reloads it.
 */
using UnityEngine;

public class OnlineSerieseBundle : MonoBehaviour
{
    public GameObject SeriesBar;
    public TextMesh Title;
    public EyeButton BackButton;

    void Start()
    {
        BackButton.SetDelegate(OnBack);
    }

    public void SetOnlineSeries(bool isSeries, string title = null)
    {
        SeriesBar.SetActive(isSeries);
        Title.text = isSeries && title != null ? title : string.Empty;
        if (!isSeries)
        {
            DataBundle.VideoType = 0;
        }
    }

    void OnBack()
    {
        GameObject Control = GameObject.Find("Control");
        SetOnlineSeries(false);
        DataBundle.dataIndex = DataBundle.PrevDataIndex;
        MovieBar.movieNow = 1;

        if (DataBundle.DataType == EDataType.ONLINE)
        {
            string cate = MovieJSON.categoryCode[DataBundle.NowOnlieNum];
            DataBundle.vMd = MovieJSON.MakeKeyMD5();
            DataBundle.NowJSONURL = DataBundle.JvrUrl + "/buy_list.php?vm_idx=" + DataBundle.UserID + "&cate=" + cate + "&limit=" + DataBundle.dataIndex + "&offset=" + DataBundle.count + "&device_id=" + DataBundle.uniqueDeviceID + "&vMd=" + DataBundle.vMd + "&vSt=" + DataBundle.vSt + "&vrAgent=" + DataBundle.UserAgent;
            Control.SendMessage("CallMovies");
        }
        else
        {
            Control.SendMessage("CallPageDown");
        }
    }
}
