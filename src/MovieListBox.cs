/*
 * Drives one row of a movie list. The row holds an entry's ids, DRM and series flags, shows or
 * hides its play, keep, like, download and delete buttons, and turns a play press into the right
 * action. The row's global index is always MovieBar.movieNow plus ListIndex. Start must run before
 * anything sets _isDRM, because that setter uses m_drmIcon, which is found in Start. SetButton
 * resets the row, and then SetMovieName, SetMovieDRM and the setters fill it in.
 */
using System;
using System.Collections;
using UnityEngine;
using SimpleJSON;

public class MovieListBox : MonoBehaviour
{
	public int ListIndex;
	public EyeButton MoviePlay;
	public EyeButton MovieKeepButton;
	public EyeButton MovieLikeButton;
	public EyeButton MovieDownButton;
	public EyeButton MovieDelButton;
	public GameObject MovieTotalTime;
	public GameObject MovieName;
	public GameObject MovieUploader;
	
	private MovieJSON movieJson;
	private GameObject Control;
	
	private bool _isLike;
	private bool _isKeep;
	private bool _isDownload;
	private bool _isDelete;
	private int _clType;
	private int _vf_idx;
	private int _vv_idx;
	private int daytohave;
	private bool isSeries;
	
	private int isDRMValue;
	private string _fileName = string.Empty;
	private long _fileSize;
	
	public int price;
	public int vf_cnt;
	private bool isPlayKey;
	private bool isDownKey;
	private GameObject m_drmIcon;
	
	/// <summary>
	/// Setting any value shows the child drmico object when the value is non-zero and hides it when
	/// it is zero.
	/// </summary>
	public int _isDRM
	{
		get
		{
			return isDRMValue;
		}
		set
		{
			isDRMValue = value;
			
			if( isDRMValue == 0 ){
				m_drmIcon.SetActive(false);
			} else {
				m_drmIcon.SetActive(true);
			}
		}
	}
	
	public bool IsSeries
	{
		get
		{
			return isSeries;
		}
		set
		{
			isSeries = value;
		}
	}
	
	public int vf_idx
	{
		get
		{
			return _vf_idx;
		}
		set
		{
			_vf_idx = value;
		}
	}
	
	public int vv_idx
	{
		get
		{
			return _vv_idx;
		}
		set
		{
			_vv_idx = value;
		}
	}
	
	/// <summary>
	/// Every branch sets bDownload to false, so assigning clType always hides and disables the
	/// download button.
	/// </summary>
	public int clType
	{
		get
		{
			return _clType;
		}
		set
		{
			_clType = value;
			
			if(_clType == 2) {
				bDownload = false;
			}
			else if(_clType == 1) {
				bDownload = false;
			}
			else {
				bDownload = false;
			}
		}
	}
	
	public bool bDelete
	{
		get
		{
			return _isDelete;
		}
		set
		{
			_isDelete = value;
			MovieDelButton.enable = value;
			if(value) MovieDelButton.gameObject.SetActive(true);
			else MovieDelButton.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Keeps the button's enable flag and active state in step, and also swaps its sprite through
	/// VideoMediaPlayer.
	/// </summary>
	public bool bDownload
	{
		get
		{
			return _isDownload;
		}
		set
		{
			_isDownload = value;
			MovieDownButton.enable = value;
			if(value)
			{
				MovieDownButton.gameObject.SetActive(true);
				VideoMediaPlayer.instance.SpriteSetting("icon_download_sel",MovieDownButton.gameObject);
			}
			else
			{
				MovieDownButton.gameObject.SetActive(false);
				VideoMediaPlayer.instance.SpriteSetting("icon_download_sel2",MovieDownButton.gameObject);
			}
		}
	}
	
	public bool bLike
	{
		get
		{
			return _isLike;
		}
		set
		{
			// Whatever value is assigned, the like button is hidden and disabled.
			_isLike = value;
			MovieLikeButton.gameObject.SetActive(false);
			MovieLikeButton.enable = false;
		}
	}
	
	public bool bKeep
	{
		get
		{
			return _isKeep;
		}
		set
		{
			// Whatever value is assigned, the keep button is hidden and disabled, and _isKeep is
			// not written.
			MovieKeepButton.gameObject.SetActive(false);
			MovieKeepButton.enable = false;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		MoviePlay.gameObject.SetActive(false);
		// Each EyeButton calls its delegate when it is activated, so this is where the row's
		// handlers get wired up.
		MoviePlay.SetDelegate(OnMoviePlay);
		
		MovieKeepButton.SetDelegate(OnMovieKeepButton);
		MovieLikeButton.SetDelegate(OnMovieLikeButton);
		MovieDownButton.SetDelegate(OnMovieDownButton);
		MovieDelButton.SetDelegate(OnMovieDeleteButton);
		
		Control = GameObject.Find("Control");
		
		movieJson = FindObjectOfType(typeof(MovieJSON)) as MovieJSON;
		
		m_drmIcon = transform.FindChild("drmico").gameObject;
		m_drmIcon.SetActive(false);
	}
	
	private bool isMovieDownTriggerEnable()
	{
		if(MovieJSON.MovieDownloading == DownloadStat.ING)
			return false;
		return true;
	}
	
	IEnumerator ChecBuyMovie(int target, int type)
	{
		// Type 1 means a purchase for playing and type 2 a purchase for downloading; the same
		// request is used for both, with user, device and file ids in the query.
		string url = "http://www.vrshop.example/contents/unityAction/coinUse?vm_idx=" + DataBundle.UserID + "&device_id=" + DataBundle.uniqueDeviceID + "&vf_idx=" + _vf_idx + "&type=" + type;
		WWW www = new WWW(url);
		yield return www;
		if(www.error == null)
		{
				JSONNode json = JSON.Parse(www.data);
                string code = json["code"];

				try{
					// A JSON code of 0 is not enough: the raw text must also contain "OK" before
					// any action runs. A non-zero code is shown in the alert text before the
					// message, and a code that cannot be parsed falls into the catch.
					if(int.Parse(code) == 0)
					{
						if( www.text.Contains("OK") )
						{
							if(type == 1) {
	                        	Control.SendMessage("PlayMovie", target);	
	                        }else if(type == 2) {
	                        	Control.SendMessage("DefaultHideObject", "Down");
	                        }
	                    }
						else
							VideoMediaPlayer.instance.SetAlertPopup(true, LanguageChange.instance.LookupByIndex("159"));
					}
					else
						VideoMediaPlayer.instance.SetAlertPopup(true, code + ":" + LanguageChange.instance.LookupByIndex("159"));
					}
					catch
					{
						VideoMediaPlayer.instance.SetAlertPopup(true, LanguageChange.instance.LookupByIndex("159"));
					}
		}
		else
			VideoMediaPlayer.instance.SetAlertPopup(true, LanguageChange.instance.LookupByIndex("159"));
		www.Dispose();
		www=null;		
	}
	
	void OnClickBuyPlay()
	{
		// For example, movieNow 0 with ListIndex 0 gives target 0, so no purchase request is sent;
		// the URL list has already been cleared and the subtitle already hidden by then.
		int target = MovieBar.movieNow + ListIndex;
		
		DataBundle.NowPlayVideoURLList.Clear();
		
		GameObject.Find("SettingSubtitle").SendMessage("HideSubtitle");
		if(DataBundle.DataType == EDataType.ONLINE && target > 0)
			StartCoroutine(ChecBuyMovie(target, 1));
	}
	
	void OnClickBuyDownload()
	{
		int target = MovieBar.movieNow + ListIndex;
		if(DataBundle.DataType == EDataType.ONLINE && target > 0)
			StartCoroutine(ChecBuyMovie(target, 2));
	}
	
	IEnumerator NetCheckDRM()
	{
		string temp = WWW.EscapeURL(_fileName);
		string url = string.Empty;
		
		// The new key is stored in DataBundle before the query is built, so it is sent in the
		// request and is also kept afterwards.
		DataBundle.vMd = MovieJSON.MakeKeyMD5();		
		
		url = DataBundle.JvrUrl + "/comm.php?vm_idx=" + DataBundle.UserID + "&vf_title=" + temp + "&vf_size=" + _fileSize + "&device_id=" + DataBundle.uniqueDeviceID + "&vMd=" + DataBundle.vMd + "&vSt="  + DataBundle.vSt + "&vrAgent=" + DataBundle.UserAgent + "&flag=drmCheck";
		
		WWW www = new WWW(url);
		yield return www;
		if(www.error == null) {
			JSONNode json = JSON.Parse(www.data);
            string code = json["code"];
			
			if(int.Parse(code) == 0)
			{
                Control.SendMessage("PlayMovie", MovieBar.movieNow + ListIndex);
			}
			else if(int.Parse(code) == 17)
			{
				//로그인 불가
				string msg = json["msg"];
				// Code 17 passes DuplicatedLogin as the popup's callback; every other non-zero
				// code just shows the server's msg.
				VideoMediaPlayer.instance.SetAlertPopup(true, msg, VideoMediaPlayer.instance.DuplicatedLogin);
			}
			else
			{
				string msg = json["msg"];
				VideoMediaPlayer.instance.SetAlertPopup(true, msg);				
			}
		}
		else
		{
			string msg = LanguageChange.instance.LookupByIndex("159");
			VideoMediaPlayer.instance.SetAlertPopup(true, msg);
		}
		www.Dispose();
		www = null;
	}
	
	void CallLogin()
	{
		GameObject.Find ("Control").SendMessage ("SendNativeLogin");
	}
	
	/// <summary>
	/// Records the row's DRM flag globally and then hands the global index and ids to
	/// MovieJSON.CheckContent.
	/// </summary>
	void OnMoviePlayOnline()
	{
		DataBundle.NowVideoDRM = _isDRM;
		movieJson.CheckContent(MovieBar.movieNow + ListIndex, vv_idx, _vf_idx);
	}
	
	void GetSeriesDwonGroupList()
	{
		// All the DataBundle fields are written before the message is sent, so the
		// CallPageDownGroup handler, which SendMessage runs right away, sees them. The previous
		// dataIndex is saved before it is reset to 0.
		DataBundle.downGroup_vv_idx = vv_idx;
		OnlineBundle.instance.SerieseBundle.SetOnlineSeries(true, strMovieName);
		DataBundle.VideoType = 1;
		DataBundle.ParentVideoIndex = vv_idx.ToString ();
		DataBundle.PrevDataIndex = DataBundle.dataIndex;
		DataBundle.dataIndex = 0;
		this.Control.SendMessage("CallPageDownGroup");
	}
	
	void OnMoviePlay()
	{
		// Locally stored entries follow this branch: series open their group list, DRM 0 plays at
		// once, and DRM entries need a network connection and a login. A UserID that is empty or
		// "0" brings up a dialog whose confirm callback is CallLogin.
		if(DataBundle.DataType != EDataType.ONLINE) {
			if(isSeries)
				{
					GetSeriesDwonGroupList();
				}
			else {
				DataBundle.NowVideoDRM = _isDRM;
				
				if( _isDRM == 0 ) {
					Control.SendMessage("PlayMovie", MovieBar.movieNow + ListIndex);	
		        } else {
					// 네트워크가 끊어진 경우 예외 처리.
					if (DataBundle.isNonNetwork(false))
						return;

		        	if(DataBundle.UserID == string.Empty || DataBundle.UserID == "0")
						VideoMediaPlayer.instance.SetDialogBox(true, CallLogin, null, LanguageChange.instance.LookupByIndex("124"), LanguageChange.instance.LookupByIndex("125"), LanguageChange.instance.LookupByIndex("126"));
					else {
						StartCoroutine(NetCheckDRM());
					}
		        }
			}
		}
		else {
			// 네트워크가 끊어진 경우 예외 처리.
			if (DataBundle.isNonNetwork(false))
				return;

			if(isSeries)
				Control.SendMessage("GetSeriesMoveList", MovieBar.movieNow + ListIndex);
			else if(_clType == 1 || _clType == 2) {
				// When the AlertNetwork setting is on and the device is not on a local-area
				// network, a confirm dialog stands between the press and playback; otherwise
				// playback starts straight away.
				if(DataBundle.AlertNetwork != 0 && Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
					VideoMediaPlayer.instance.SetDialogBox(true, OnMoviePlayOnline, null, string.Empty, "데이터 네트워크 접속을 허용합니다.", "가입하신 요금제에 따라 3G / LTE 등으로 접속 시 \n 데이터 통화료가 발생 할 수 있습니다");	
				else OnMoviePlayOnline();	
			}else if(_clType == 3) {
				VideoMediaPlayer.instance.SetAlertPopup(true, "저작권사의 요청으로 \n VR모드로 재생이 안되는 영상입니다.");
			}else{
				VideoMediaPlayer.instance.SetAlertPopup(true, "재생할수 없습니다.");
			}
		}
	}
	
	void OnMovieKeepButton()
	{
	}
	
	void OnMovieLikeButton()
	{
	}
	
	void deleteContentOK()
	{
		if(DataBundle.DataType == EDataType.DOWN || DataBundle.DataType == EDataType.IOSDOWN)
		{
			// Series rows pass 0 as the file index in place of vf_idx.
			if(IsSeries)
				movieJson.DeleteDownloadContent(vv_idx, 0);
			else
				movieJson.DeleteDownloadContent(vv_idx, vf_idx);
		}
		else if(DataBundle.DataType == EDataType.ONLINE) {
			movieJson.DeleteContent(vv_idx);
		}
	}
	
	void OnMovieDeleteButton()
	{
		// Both data types show the same confirm dialog, and any other data type shows nothing.
		if(DataBundle.DataType == EDataType.DOWN || DataBundle.DataType == EDataType.IOSDOWN) {
			VideoMediaPlayer.instance.SetDialogBox(true, deleteContentOK, null, string.Empty, "삭제 하시겠습니까?", string.Empty);
		}
		else if(DataBundle.DataType == EDataType.ONLINE) {
			VideoMediaPlayer.instance.SetDialogBox(true, deleteContentOK, null, string.Empty, "삭제 하시겠습니까?", string.Empty);
		}
	}
	
	void OnDownMovie()
	{
		movieJson.Downloading(vv_idx, vf_idx);
		// Hiding the button right after the download starts keeps the same row from being pressed
		// again.
		bDownload = false;
	}
	
	void OnMovieDownButton()
	{
		// A series row only shows an alert and never starts a download.
		if(IsSeries) {
			VideoMediaPlayer.instance.SetAlertPopup(true, LanguageChange.instance.LookupByIndex("143"));
			return;
		}
		OnDownMovie();
	}
	
	/// <summary>
	/// Resets every per-row field, so values left over from the entry shown before do not carry
	/// into this one. After the arguments are applied, bKeep and bLike are set to false again,
	/// which leaves keep and like hidden whatever was passed. Downloaded data types then force the
	/// download button off and the delete button on, and online lists get delete only when
	/// VideoType is 0.
	/// </summary>
	public void SetButton(bool keep, bool like, bool download, int vfidx = 0)
	{
		MoviePlay.gameObject.SetActive(false);
		vf_cnt = 0;
		bPlayButtonTrigger = true;
		_isDRM = 0;
		_fileSize = 0;
		price = 0;
		daytohave = 7;
		isSeries = false;
		vf_idx = vfidx;
		
		if(keep) MovieKeepButton.gameObject.SetActive(true);
		else MovieKeepButton.gameObject.SetActive(false);
		if(like) MovieLikeButton.gameObject.SetActive(true);
		else MovieLikeButton.gameObject.SetActive(false);
		if(download) MovieDownButton.gameObject.SetActive(true);
		else MovieDownButton.gameObject.SetActive(false);
		
		if(!keep) bKeep = false;
		if(!like) bLike = false;
		if(!download) bDownload = false;
		else bDownload = true;
		
		MovieKeepButton.enable = keep;
		MovieLikeButton.enable = like;
		MovieDownButton.enable = download;
		
		bDelete = false;
		
		if(DataBundle.DataType == EDataType.DOWN || DataBundle.DataType == EDataType.IOSDOWN) {
			bDownload = false;
			bDelete = true;
		}
		else if(DataBundle.DataType == EDataType.ONLINE && DataBundle.VideoType == 0)
		{
			bDelete = true;
		}
		else bDelete = false;
		
		bKeep = false;
		bLike = false;
	}
	
	bool bPlayButtonTrigger = true;
	
	/// <summary>
	/// When this is false, OnTriggerEnter no longer reveals the play button.
	/// </summary>
	public void SetPlayButton(bool bSetPlay)
	{
		bPlayButtonTrigger = bSetPlay;
	}
	
	string strMovieName = string.Empty;
	
	public void SetMovieTotalTime(string totalTime, bool bShow = true)
	{
		// bShow is overwritten with false, so the text is always cleared and totalTime is never
		// shown.
		bShow = false;
		
		if(bShow) MovieTotalTime.GetComponent<TextMesh>().text = totalTime;
		else MovieTotalTime.GetComponent<TextMesh>().text = string.Empty;
	}
	
	public void SetMovieName(string name)
	{
		// The raw name is kept before the null check; GetSeriesDwonGroupList passes it on
		// unchanged.
		strMovieName = name;
		
		if(name == null) {
			MovieName.GetComponent<TextMesh>().text = string.Empty;
			return;
		}
		
		if(name.Length > 0)
		{
			// The displayed text is passed through LanguageChange.LineBreakingByCount with the
			// values 18 and 2 and the suffix "...".
			string strTemp = LanguageChange.LineBreakingByCount(name, 18, 2, "...");
			MovieName.GetComponent<TextMesh>().text = strTemp;
		}
		else
			MovieName.GetComponent<TextMesh>().text = string.Empty;
	}
	
	public void SetMovieDRM(int isDRM, long fileSize, string title)
	{
		// This assignment goes through the _isDRM setter, which updates the DRM icon. The size and
		// title are used later by the query in NetCheckDRM.
		_isDRM = isDRM;
		_fileSize = fileSize;
		_fileName = title;
	}
	
	public void SetMovieUploader(string uploader)
	{
	}
	
	void OnTriggerEnter (Collider other)
	{
		if(other.gameObject.tag == "Stick" && bPlayButtonTrigger == true) {
			MoviePlay.gameObject.SetActive(true);
			// Series rows and single movies use different hover sprites on the same play button.
			if(isSeries)
				VideoMediaPlayer.instance.SpriteSetting("icon_series_hov",MoviePlay.gameObject);
			else
				VideoMediaPlayer.instance.SpriteSetting("icon_play_hov",MoviePlay.gameObject);
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == "Stick")
			MoviePlay.gameObject.SetActive(false);
	}
}
