/*
 * Seeks video by dwelling the "Stick" collider on a seek bar. Each physics step while
 * DataBundle.isVideoPlay is set, it previews VBar.iSeekpoint through MediaNow. A seek starts when
 * the point moves and then holds still for 1.2 s, or when the stick leaves after 0.3 s.
 * Co_StartMediaSeekTo sends "MediaSeek" to Control and polls MediaPlayerCtrl until the target is
 * reached or time runs out. StopMediaSeekTo then clears the loading flag that blocks input
 * meanwhile.
 */
using UnityEngine;
using System.Collections;

public class VTargetButton : MonoBehaviour {
	[HideInInspector] private bool m_bLoadingForSeekTo = false;
	[HideInInspector] private float lookTime;
	[HideInInspector] private float tempSeek;
	[HideInInspector] private float limitTime;
	[HideInInspector] private bool isLookButton;
	[HideInInspector] private GameObject Control;
	[HideInInspector] private GameObject Front;
	
	[HideInInspector] private VideoMediaPlayer m_ComVideoMPlayer = null;
	[HideInInspector] private MediaPlayerCtrl m_ComMediaPlayerCtrl = null;
	
	[HideInInspector] private bool	m_bIsVideoPlayerState = false;
	[HideInInspector] private float m_fStartTimeForSeek = 0f;
	[HideInInspector] private float m_fPrevSeekPoint = 0f;
	[HideInInspector] private bool	m_bLockStayPoint = false;
	[HideInInspector] private float	m_fNowMediaSeekPos = 0f;
	/// <summary>
	/// The point must stay within 0.1 of m_fPrevSeekPoint this long, counted in
	/// m_fStartTimeForSeek, before a seek starts by itself.
	/// </summary>
	[HideInInspector] private const float m_fLimitStayForSeek = 1.2f;
	
	public bool IS_LOOKBUTTON
	{
		get
		{
			return isLookButton;
		}
	}
	
	public bool IS_LOADING_FOR_SEEKTO
	{
		get
		{
			return m_bLoadingForSeekTo;
		}
	}
	
	
	// Use this for initialization
	void Start () {
		lookTime = 0f;
		tempSeek = 0f;
		limitTime = 0.3f;
		
		isLookButton = false;
		
		Control = GameObject.Find ("Control");
	
		m_ComVideoMPlayer		= GameObject.FindObjectOfType<VideoMediaPlayer>();
		m_ComMediaPlayerCtrl	= GameObject.FindObjectOfType<MediaPlayerCtrl>();
	}
	
	void FixedUpdate () {
		ProcMoveTargetButton();
	}
	
	void ProcMoveTargetButton()
	{
		// 리셋 및 상태 확인.
		if (m_bIsVideoPlayerState != DataBundle.isVideoPlay)
		{
			m_bIsVideoPlayerState = DataBundle.isVideoPlay;
			// When playback stops, any running seek is cancelled and all dwell state is cleared.
			if (!m_bIsVideoPlayerState)
			{
				StopMediaSeekTo();
				isLookButton = false;
				m_fPrevSeekPoint = 0f;
				tempSeek = 0f;
				m_bLockStayPoint = false;
			}
		}
		if (!DataBundle.isVideoPlay) return;
		if (m_bLoadingForSeekTo) return;
		
		if (isLookButton)
		{
			// Zero means no reference yet, since StopMediaSeekTo resets it, so the current bar
			// point becomes the reference.
			if (m_fPrevSeekPoint == 0f)
			{
				m_fPrevSeekPoint = VBar.iSeekpoint;
			}
			if (isLookButton == true && lookTime >= limitTime)
			{
				m_ComVideoMPlayer.MediaNow(true, VBar.iSeekpoint);
			}
			lookTime += Time.deltaTime;
			tempSeek += Time.deltaTime;
			
			// After 0.3 s, a move of at least 0.1 locks the new point. While locked, staying
			// within 0.1 counts toward 1.2 s, and moving further drops the lock and restarts the
			// dwell.
			if (tempSeek >= limitTime)
			{
				if (!m_bLockStayPoint)
				{
					if (Mathf.Abs(m_fPrevSeekPoint - VBar.iSeekpoint) >= 0.1f)
					{
						m_fPrevSeekPoint = VBar.iSeekpoint;
						m_bLockStayPoint = true;
					}
				}
				else
				{
					if (Mathf.Abs(m_fPrevSeekPoint - VBar.iSeekpoint) <= 0.1f)
					{
						m_fStartTimeForSeek += Time.deltaTime;
						if ( m_fStartTimeForSeek >= m_fLimitStayForSeek)
						{
							tempSeek = 0f;
							m_bLockStayPoint = false;
							
							StartMediaSeekTo();
						}
					}
					else
					{
						tempSeek = 0f;
						m_bLockStayPoint = false;
						m_fStartTimeForSeek = 0f;
					}
				}
			}
		}
	}
	
	private void StartMediaSeekTo()
	{
		m_fNowMediaSeekPos = m_ComMediaPlayerCtrl.GetSeekPosition() * 0.001f;
		m_fPrevSeekPoint = VBar.iSeekpoint;
		StopCoroutine("Co_StartMediaSeekTo");
		StartCoroutine("Co_StartMediaSeekTo");
	}
	public void StopMediaSeekTo()
	{
		StopCoroutine("Co_StartMediaSeekTo");
		m_bLoadingForSeekTo = false;
		m_fStartTimeForSeek = 0f;
		m_fPrevSeekPoint = 0f;
	}
	private IEnumerator Co_StartMediaSeekTo()
	{
		float fPauseSeekTime = m_ComMediaPlayerCtrl.GetSeekPosition() * 0.001f;
		float fLimitDelay = 10f;
		float fNowDelay = 0f;
		// With this set, ProcMoveTargetButton and OnTriggerEnter ignore input until
		// StopMediaSeekTo runs at the end.
		m_bLoadingForSeekTo = true;
		m_fStartTimeForSeek = 0f;
		yield return null;
		Control.SendMessage ("MediaSeek", m_fPrevSeekPoint);
		yield return null;
		
		bool bSuccess = false;
		// A zero duration means the media is not loaded yet. ERROR or NOT_READY fails, and PLAYING
		// or PAUSED succeeds within 2 s of the target.
		while (fNowDelay <= fLimitDelay)
		{
			fNowDelay += Time.deltaTime;
			if (m_ComMediaPlayerCtrl.GetDuration() == 0)
			{
				yield return null;
				continue;
			}
			else if (m_ComMediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR
			|| m_ComMediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY)
			{
				bSuccess = false; break;
			}
			else if (m_ComMediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING
			|| m_ComMediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
			{
				float fSeekPosSec = m_ComMediaPlayerCtrl.GetSeekPosition() * 0.001f;
				// A 120000 ms duration with point 0.5 gives 60 s, so 58–62 s counts as reached.
				float fSelPosSec = m_ComMediaPlayerCtrl.GetDuration() * m_fPrevSeekPoint * 0.001f;
				
				if (Mathf.Abs(fSeekPosSec - fSelPosSec) <= 2)
				{
					bSuccess = true; break;
				}
				else if (fLimitDelay < fNowDelay)
				{
					bSuccess = true; break;
				}
			}
			yield return null;
		}
		
		if (bSuccess)
		{
			yield return null;
			bool bLocalFile = true;
			// Names starting with "http" in any case get 3 s below instead of 1 s.
			if (m_ComMediaPlayerCtrl.m_strFileName.Length >= 4
			&& m_ComMediaPlayerCtrl.m_strFileName.Substring(0, 4).ToLower().CompareTo("http") == 0)
				bLocalFile = false;
			
			float fNowDelay2 = 0f;
			float fLimitDelay2 = (bLocalFile ? 1 : 3);
			while (fNowDelay2 < fLimitDelay2)
			{
				fNowDelay2 += Time.deltaTime;
				
				if (m_ComMediaPlayerCtrl.GetDuration() == 0)
				{
					yield return null;
				}
				else
				{
					float fSeekPosSec = m_ComMediaPlayerCtrl.GetSeekPosition() * 0.001f;
					float fSelPosSec = m_ComMediaPlayerCtrl.GetDuration() * m_fPrevSeekPoint * 0.001f;
					
					// This waits while the position is still near where it was before the seek. It
					// stops once whole seconds reach the target or the limit expires.
					if (Mathf.Abs(fPauseSeekTime - fSeekPosSec) <= 1f)
					{
						yield return null;
						continue;
					}
					
					if ((int)fSeekPosSec >= (int)fSelPosSec)
					{
						break;
					}
					else if (fNowDelay2 >= fLimitDelay2)
					{
						break;
					}
					
					yield return null;
				}
			}
		}
		
		StopMediaSeekTo();
	}
	
	private bool IsLocalFile()
	{
		if (DataBundle.NowVideoURL.Length >= 4
		&& DataBundle.NowVideoURL.Substring(0, 4).ToLower().CompareTo("http") == 0)
			return false;
		return true;
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "Stick") {
			if(m_bLoadingForSeekTo) return;
			isLookButton = true;
			lookTime = 0f;
			tempSeek = 0f;
		}
	}
	
	void OnTriggerExit(Collider other) {
		if(other.gameObject.tag == "Stick") {
			// Leaving after 0.3 s seeks to the current bar point at once, without the 1.2 s hold.
			if(!m_bLoadingForSeekTo && lookTime >= limitTime)
			{
				StartMediaSeekTo();
			}
			
			isLookButton = false;
			lookTime = 0f;
			tempSeek = 0f;
		}
	}
}
