/*
 * Pages through a list whose items are loaded elsewhere. The arrow buttons move currentPage by one
 * or five pages, clamped to the valid range, and then updateList sets DataBundle.dataIndex to the
 * first item of that page and asks Control to load it, in the way that fits DataBundle.DataType.
 * When the page has loaded, the loader sends SetTotalCount and then SetMovieMax. SetTotalCount
 * works currentPage out again from dataIndex and redraws the arrows and the "page/total" text.
 * SetMovieMax resets movieNow, and on the first page it writes the item position instead. The
 * static fields movieNow, movieMax, totalCount and playMovieIndex are shared with other classes,
 * and MovieJSON reads movieNow to fill its boxes.
 */
using UnityEngine;

public class MovieBar : MonoBehaviour {

	/// <summary>
	/// 1-based position, within the loaded page, of the first item shown in the list boxes, or 0
	/// when nothing is shown.
	/// </summary>
	public static int movieNow;
	public static int movieMax = 0;
	
	float movieBarScale;
	float movieBarPosition;
	
	Vector3 originPosition;
	Vector3 originScale;
    
	public GameObject MovieBarText;
	
	/// <summary>
	/// Cright and Cleft only copy the shown state of right and left. right and left step one page,
	/// and right2 and left2 step five.
	/// </summary>
	public GameObject Cright;
	public GameObject Cleft;
	public GameObject right;
	public GameObject right2;
	public GameObject left;
	public GameObject left2;
	
	// 현재 페이지
	int currentPage;
	// 전체 페이지
	int totalPage;
	// 페이지 종류
	int pageMin;
	int pageMax;
	
	// 현재 재생되는 페이지 인덱스
	public static int playMovieIndex;
	// 받아올 파일리스트의 전체 수
	public static int totalCount;
	
	public GameObject Control;
	

	/// <summary>
	/// When true, the next first-page SetMovieMax leaves movieNow as it is, and then this flag is
	/// cleared.
	/// </summary>
	bool bKeepMovieNow = false;
	
	void Start () {
		// The one-step arrows and their C copies get bTriggerStay, but the five-step arrows do
		// not.
		Cright.GetComponent<EyeButton>().SetDelegate(onRight);
		Cright.GetComponent<EyeButton>().bTriggerStay = true;
		Cleft.GetComponent<EyeButton>().SetDelegate(onLeft);
		Cleft.GetComponent<EyeButton>().bTriggerStay = true;
		
		right.GetComponent<EyeButton>().SetDelegate(onRight);
		right.GetComponent<EyeButton>().bTriggerStay = true;
		right2.GetComponent<EyeButton>().SetDelegate(onRight2);
        left.GetComponent<EyeButton>().SetDelegate(onLeft);
		left.GetComponent<EyeButton>().bTriggerStay = true;
        left2.GetComponent<EyeButton>().SetDelegate(onLeft2);

		originScale = transform.localScale;
		originPosition = transform.localPosition;
		
		// totalPage stays 0 until the first SetTotalCount, so until then onRight sees 0 + 1 >= 0
		// and does nothing.
		currentPage = 0;
	}
	void updateList()	{
		GameObject.Find("soundswipe").GetComponent<AudioSource>().Play();
		
		// Every data type starts a new page at its first item, so movieNow is 1 in both branches.
		switch(DataBundle.DataType)
			{
				case EDataType.ONLINE:
					movieNow = 1;
				break;
				default:
					movieNow = 1;
				break;
			}
		
		// This is the index of the page's first item, for example count 12 and page 2 give 24.
		// Every loader below reads it.
		DataBundle.dataIndex = DataBundle.count * currentPage;
		
		switch(DataBundle.DataType)
		{
			
			
			case EDataType.ONLINE:
				// VideoType 0 is the top-level purchase list, which only loads while the online
				// main view is showing. Any other VideoType lists the files of the series held in
				// ParentVideoIndex.
				if(DataBundle.VideoType == 0)
				{
					if(DataBundle.NowMain == EMain.OnlineVideo)
					{
					
						// MakeKeyMD5 also sets vSt, so it has to run before the URL is built, so
						// that vMd and vSt in the request come from the same call.
						DataBundle.vMd = MovieJSON.MakeKeyMD5();
					
						DataBundle.NowJSONURL =	DataBundle.JvrUrl+"/buy_list.php?vm_idx="+DataBundle.UserID+
						
								"&cate="+MovieJSON.categoryCode[DataBundle.NowOnlieNum]+
								"&limit="+DataBundle.dataIndex+
								"&offset="+DataBundle.count+
								"&device_id="+DataBundle.uniqueDeviceID+
								"&vMd="+DataBundle.vMd+
								"&vSt="+DataBundle.vSt+
								"&vrAgent="+DataBundle.UserAgent;
							
								DataBundle.Where = "moviebar0";
					
						Control.SendMessage("CallMovies");
					}
				}
				else
				{
					DataBundle.vMd = MovieJSON.MakeKeyMD5();
					DataBundle.NowJSONURL = DataBundle.JvrUrl+"/buy_filelist.php?"+
									"vm_idx="+DataBundle.UserID+
									"&vv_idx="+DataBundle.ParentVideoIndex+
									"&limit="+DataBundle.dataIndex+
									"&offset="+DataBundle.count+
									"&device_id="+DataBundle.uniqueDeviceID+
									"&vMd="+DataBundle.vMd+
									"&vSt="+DataBundle.vSt+
									"&vrAgent="+DataBundle.UserAgent;
						
							DataBundle.Where = "moviebar3";
			Control.SendMessage("CallMovies");
				}
			break;
			// The local and device loaders on Control read dataIndex themselves to cut their own
			// page.
			case EDataType.LOCAL:
				Control.SendMessage("CallPageLocal");
			break;
			// For downloads, VideoType 0 lists one entry per downloaded content, and any other
			// value lists the files of a single group.
			case EDataType.DOWN:		// VR보기
				if(DataBundle.VideoType == 0)
				{
					Control.SendMessage("CallPageDown");
				}
				else
				{
					Control.SendMessage("CallPageDownGroup");
				}
			break;
			case EDataType.APP:
				Control.SendMessage("CallPageApp");
			break;
			case EDataType.CAMERA:
				Control.SendMessage("CallPageCamera");
			break;
			case EDataType.IVIDEO:
				Control.SendMessage("CallPageIVideo");
			break;
		case EDataType.IOSDOWN:
			if(DataBundle.VideoType == 0)
			{
				Control.SendMessage("CallPageDown");
			}
			else
			{
				Control.SendMessage("CallPageDownGroup");
			}
			break;
            }
	}

    void onRight()
    {
        // The last page is totalPage - 1, so with 3 pages a press on page 2 does nothing.
        if (currentPage + 1 >= totalPage)
        {
            return;
        }
        else
        {
			
            currentPage++;
        }
		
		updateList();
    }

    public void onLeft()
    {
        if (currentPage <= 0)
        {
            return;
        }
        else
        {
			
            currentPage--;
        }
		
		updateList();
    }
	
	void onRight2() {
		
		// Jumps five pages, clamped to the last page. With 8 pages, page 5 becomes 10 and is then
		// clamped to 7.
		if (currentPage + 1 < totalPage)
		{
			currentPage = currentPage+5;
			if(currentPage >= totalPage)
			{
				currentPage = totalPage-1;
			}
		}
		else
		{
			return;
		}
		
		updateList();
	}
	
	void onLeft2()
	{
		// Jumps back five pages, clamped to the first page, so page 3 becomes -2 and then 0.
		if (currentPage > 0)
		{
			currentPage = currentPage-5;
			if(currentPage < 0)
			{
				currentPage = 0;
			}
		}
		else
		{
			return;
		}
		
		updateList();
		
	}
	
	void ResetPageInfo() {
		// Rounds up, so 25 items at 12 per page give 2 + 1 = 3 pages, and 0 items give 0 pages.
		totalPage = totalCount / DataBundle.count;
        totalPage = totalPage + (totalCount % DataBundle.count != 0 ? 1:0);
		
		// These SetActive calls only record which arrows can be used. Further down, the inactive
		// arrows are turned back on but disabled, with the "sel2" sprite.
		if (currentPage == 0)
		{
            left.SetActive(false);
            left2.SetActive(false);
		}
		else
		{
            left.SetActive(true);
            left2.SetActive(true);
		}
		
        right.SetActive(true);
        right2.SetActive(true);
			
		if (currentPage + 1 >= totalPage)
		{
			right.SetActive(false);
			right2.SetActive(false);
		}
		else
		{
			right.SetActive(true);
			right2.SetActive(true);
		}
		
        if (totalPage > 0)
        {
            MovieBarText.GetComponent<TextMesh>().text = (currentPage + 1).ToString() + "/" + totalPage;

        }
        else
        {
            MovieBarText.GetComponent<TextMesh>().text = "0/0";
        }
		
		// The C copies take the recorded state before the arrows are reactivated, so a C arrow
		// stays hidden at the end of the list while its arrow stays visible but greyed.
		Cright.SetActive(right.activeSelf);
		Cleft.SetActive(left.activeSelf);
		
		if(!left.activeSelf)
        {
			left.SetActive(true);
            left.GetComponent<EyeButton>().enable = false;
            
            VideoMediaPlayer.instance.SpriteSetting("icon_page_pre_sel2",left);
        }
        else
        {
			left.GetComponent<EyeButton>().enable = true;
            VideoMediaPlayer.instance.SpriteSetting("icon_page_pre_sel",left);
        }
        
		if(!left2.activeSelf)
        {
			left2.SetActive(true);
            left2.GetComponent<EyeButton>().enable = false;
			 VideoMediaPlayer.instance.SpriteSetting("icon_page_start_sel2",left2);
        }
        else
        {
			left2.GetComponent<EyeButton>().enable = true;
			 VideoMediaPlayer.instance.SpriteSetting("icon_page_start_sel",left2);
        }
        
		if(!right.activeSelf)
        {
			right.SetActive(true);
            right.GetComponent<EyeButton>().enable = false;
			 VideoMediaPlayer.instance.SpriteSetting("icon_page_nxt_sel2",right);
        }
        else
        {
			right.GetComponent<EyeButton>().enable = true;
			 VideoMediaPlayer.instance.SpriteSetting("icon_page_nxt_sel",right);
        }
        
		if(!right2.activeSelf)
        {
			right2.SetActive(true);
            right2.GetComponent<EyeButton>().enable = false;
			 VideoMediaPlayer.instance.SpriteSetting("icon_page_end_sel2",right2);
        }
        else
        {
			right2.GetComponent<EyeButton>().enable = true;
			 VideoMediaPlayer.instance.SpriteSetting("icon_page_end_sel",right2);
        }
	}
	
	/// <summary>
	/// Reached by SendMessage from MovieJSON.ShowPage. currentPage is worked out from dataIndex, so
	/// loads that reset dataIndex elsewhere also move the page, for example dataIndex 24 with count
	/// 12 gives page 2.
	/// </summary>
	void SetTotalCount( int total)
	{
		totalCount = total;
		
		switch(DataBundle.DataType)
		{
			case EDataType.ONLINE:
				currentPage = DataBundle.dataIndex / DataBundle.count;
			break;
			default:
				currentPage = DataBundle.dataIndex / DataBundle.count;
			break;
		}
		
		ResetPageInfo();
	}
	
	
	/// <summary>
	/// Sent right after SetTotalCount. Pages after the first keep the movieNow that updateList
	/// already set to 1.
	/// </summary>
	void SetMovieMax(int _MaxNum)
	{
		movieMax = _MaxNum;
        if (DataBundle.dataIndex != 0) return;
		
		if(bKeepMovieNow){
			bKeepMovieNow = false;
			return;	
		}
		
		if(movieMax > 0)
		{
			movieNow = 1;
			
			// On the first page this replaces the page text from ResetPageInfo with the item
			// position, for example "1/25".
			SetMovie(0);	
		}
		else
		{
			movieNow = 0;
            MovieBarText.GetComponent<TextMesh>().text = "0/0";
		}
	}
	
	/// <summary>
	/// Moves movieNow by whole screens of boxes and shows the absolute item position. With movieNow
	/// 1, dataIndex 0 and totalCount 25 it shows "1/25". A direction of 0 only redraws the text.
	/// </summary>
	void SetMovie(int _Direction)
	{
		movieNow += _Direction * MovieJSON.listCount;
            if(totalCount > 0)
            {
                MovieBarText.GetComponent<TextMesh>().text = (movieNow + DataBundle.dataIndex) + "/" + totalCount;
            }
            else
            {
                MovieBarText.GetComponent<TextMesh>().text = "0/0";
            }
    }
}
