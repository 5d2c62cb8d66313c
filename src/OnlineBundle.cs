/*
 * Shows one page of online categories in a fixed row of slots and pages it with left and right
 * gaze buttons. MovieJSON.catagoryStartIndex is the shared page start, and catagoryList, set from
 * the slot count in Start, is the page size; ResetCatagories redraws slots and arrows from them.
 * Paging in ONLINE mode reloads the purchase list for the first category on the page through
 * CallList. In other modes it only resets indexes and, for DOWN, asks Control to page down.
 */
using UnityEngine;
using System.Collections.Generic;

///< 온라인 카테고리 표시, 
///< 좌,우 교체
public class OnlineBundle : MonoBehaviour {
    public static OnlineBundle instance;

    public List<GameObject>             CatGoList;
    public GameObject                   Left;
    public GameObject                   Right;
    public OnlineSerieseBundle          SerieseBundle;  ///< 시리즈(시청 방식) 이벤트 확인
    
    private bool                        _isRight = false;
    private bool                        _isLeft = false;

    private GameObject                  Control;

    /// <summary>
    /// The setter keeps the arrow's active state, flag and EyeButton enable in step;
    /// ResetCatagories uses it.
    /// </summary>
    private bool isRight
    {
        get
        {
            return _isRight;
        }
        set
        {
            Right.SetActive( value );
            _isRight = value;
            Right.GetComponent<EyeButton>().enable = _isRight;
        }
    }

    private bool isLeft
    {
        get
        {
            return _isLeft;
        }
        set
        {
            Left.SetActive( value );
            _isLeft = value;
            Left.GetComponent<EyeButton>().enable = _isLeft;
        }
    }

	void CallList () {
        GameObject.Find( "soundclick" ).GetComponent<AudioSource>().Play();

        // A change is flagged when online images are still loading for the current online view,
        // checked before the type is set below.
        if ( DataBundle.DataType == EDataType.ONLINE && MovieJSON.isOnlineIMGLoading )
		{
			DataBundle.isDataChange = true;
		}

        DataBundle.DataType = EDataType.ONLINE;
        DataBundle.NowMain = EMain.OnlineVideo;
        DataBundle.NowOnlieNum = MovieJSON.catagoryStartIndex;

        DataBundle.dataIndex = 0;

        DataBundle.vMd = MovieJSON.MakeKeyMD5();

        // The category code comes from the page start index, so the list shown is for the first
        // category on the page.
        DataBundle.NowJSONURL = DataBundle.JvrUrl + "/buy_list.php?vm_idx=" + DataBundle.UserID + "&cate=" + MovieJSON.categoryCode[DataBundle.NowOnlieNum] + "&limit=" + DataBundle.dataIndex + "&offset=" + DataBundle.count + "&device_id=" + DataBundle.uniqueDeviceID + "&vMd=" + DataBundle.vMd + "&vSt=" + DataBundle.vSt + "&vrAgent=" + DataBundle.UserAgent;
        DataBundle.Where = this.GetType().Name;

        Control.SendMessage( "CallMovies" );

        VideoMediaPlayer.instance.SetTopFocus( true, CatGoList[0].transform );
    }

    void OnRight()
    {
        MovieJSON.catagoryStartIndex += MovieJSON.catagoryList;

        // Example with 7 categories and 4 slots: 0 becomes 4, which is not above 7, so the page
        // shows 4 to 6. A start past the count is undone without redrawing.
        if ( MovieJSON.catagoryStartIndex > MovieJSON.catagoryCount )
        {
            MovieJSON.catagoryStartIndex -= MovieJSON.catagoryList;
        }
        else
        {
            ResetCatagories();
            SerieseBundle.SetOnlineSeries( false );

            if ( DataBundle.DataType == EDataType.ONLINE )
            {
                CallList();
            }
            else
            {
                DataBundle.NowOnlieNum = MovieJSON.catagoryStartIndex;
                DataBundle.dataIndex = 0;

                VideoMediaPlayer.instance.SetTopFocus( true, CatGoList[0].transform );

                if ( DataBundle.DataType == EDataType.DOWN )
                {
                    DataBundle.dataIndex = 0;
                    Control.SendMessage( "CallPageDown" );
                }
            }
        }
    }

    void OnLeft()
    {
        MovieJSON.catagoryStartIndex -= MovieJSON.catagoryList;

        // Below zero, the start is clamped to 0 and nothing is redrawn or reloaded.
        if ( MovieJSON.catagoryStartIndex < 0 )
        {
            MovieJSON.catagoryStartIndex = 0;
        }
        else
        {
            ResetCatagories();
            SerieseBundle.SetOnlineSeries( false );

            if ( DataBundle.DataType == EDataType.ONLINE )
            {
                CallList();
            }
            else
            {
                DataBundle.NowOnlieNum = MovieJSON.catagoryStartIndex;
                DataBundle.dataIndex = 0;

                VideoMediaPlayer.instance.SetTopFocus( true, CatGoList[0].transform );

                if ( DataBundle.DataType == EDataType.DOWN )
                {
                    DataBundle.dataIndex = 0;
                    Control.SendMessage( "CallPageDown" );
                }
            }
        }
    }
    void Start () {
        instance = this;
        Left.GetComponent<EyeButton>().SetDelegate( OnLeft );
        Right.GetComponent<EyeButton>().SetDelegate( OnRight );

        Control = GameObject.Find( "Control" );
        // The page size equals the number of slot objects, so stepping and redraw agree.
        MovieJSON.catagoryList = CatGoList.Count;
    }

    public static void ResetCatagories()
    {
        // Requires instance from Start. All slots are hidden first so that a short last page
        // leaves the rest hidden.
        for ( int i = 0; i < instance.CatGoList.Count; i++ )
        {
            GameObject go = instance.CatGoList[i];
            go.SetActive( false );
        }

        int listIdx = 0;
        for ( int i = MovieJSON.catagoryStartIndex; i < MovieJSON.catagoryCount; i++ )
        {
            GameObject go = instance.CatGoList[listIdx];
            go.SetActive( true );
            go.GetComponent<Category>().SetCatagory( i, MovieJSON.categoryKR[i] );
            listIdx++;

            if ( listIdx >= MovieJSON.catagoryList )
                break;
        }

        VideoMediaPlayer.instance.SpriteSetting( "img_97", instance.Left );
        VideoMediaPlayer.instance.SpriteSetting( "img_98", instance.Right );

        instance.isRight = false;
        instance.isLeft = false;

        // The right arrow lights when a category lies past this page, and the left when the page
        // is not the first. At start 4 of 7 with 4 slots, 8 is not below 7, so only left is
        // enabled.
        if ( MovieJSON.catagoryStartIndex + MovieJSON.catagoryList < MovieJSON.catagoryCount )
        {
            VideoMediaPlayer.instance.SpriteSetting( "img_96", instance.Right );
            instance.isRight = true;
        }

        if ( MovieJSON.catagoryStartIndex != 0 )
        {
            VideoMediaPlayer.instance.SpriteSetting( "img_95", instance.Left );
            instance.isLeft = true;
        }
    }
}
