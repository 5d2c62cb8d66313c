/*
 * Delays a swipe between movies. MoveRight or MoveLeft records a direction and plays a swipe
 * sound. Once limitTime has passed, FixedUpdate hands that direction to MovieBar's SetMovie, asks
 * Control to show MovieOut, and calls Control's loader for the current DataBundle.DataType.
 */
using UnityEngine;

public class MovieAction : MonoBehaviour {
	
	/// <summary>
	/// 0 means idle; 1 or -1 is the pending direction passed to SetMovie.
	/// </summary>
	int State;
	
	int i;
	float animationTime;
	float limitTime;
	GameObject Control;
	GameObject MovieBarObject;
	
	void Start () {
		Control = GameObject.Find("Control");
		MovieBarObject = GameObject.Find("MovieBar");
		State = 0;
		limitTime = .3f;
	}
	
	void FixedUpdate () {
		if(State != 0)
		{
			// Inside FixedUpdate, Time.deltaTime returns the fixed step, so the 0.3 s wait is
			// counted in physics steps.
			animationTime += Time.deltaTime;
			if(animationTime >= limitTime)
			{
				MovieBarObject.SendMessage("SetMovie",State);
				State = 0;
				animationTime = 0;
				Control.SendMessage("ShowObject","MovieOut");
				// IOSDOWN reuses the DOWN loader, and any type not listed sends nothing more.
				switch(DataBundle.DataType)
				{
					case EDataType.ONLINE:
						Control.SendMessage("SetMovieIMG");
					break;
					case EDataType.LOCAL:
						Control.SendMessage("SetLocalMovie");
					break;
					case EDataType.DOWN:
						Control.SendMessage("SetDownMovie");
					break;
					case EDataType.APP:
						Control.SendMessage("SetAppMovie");
					break;
					case EDataType.CAMERA:
						Control.SendMessage("SetCameraMovie");
					break;
					case EDataType.IVIDEO:
						Control.SendMessage("SetIVideoMovie");
					break;
					case EDataType.IOSDOWN:
						Control.SendMessage("SetDownMovie");
					break;
				}
			}
		}
	}
	void MoveRight()
	{
		// While a move is pending, new moves are refused, so swipes made during the delay don't
		// stack.
		if(State == 0 && MovieBar.movieNow<MovieBar.movieMax)
		{
			State = 1;	
			GameObject.Find("soundswipe").GetComponent<AudioSource>().Play();
		}
	}
	
	void MoveLeft()
	{
		if(State == 0 && MovieBar.movieNow>1)
		{
			State = -1;	
			GameObject.Find("soundswipe").GetComponent<AudioSource>().Play();
		}
	}
	
	/// <summary>
	/// Drops a pending move before SetMovie is sent.
	/// </summary>
	void MoveReset()
	{
		State = 0;
		animationTime = 0;
		
	}

}
