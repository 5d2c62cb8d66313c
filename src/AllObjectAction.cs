/*
 * Each physics step compares gyroscope readings with the previous ones to spot a quick
 * back-and-forth turn on one axis, then calls TopRight.SetAlignScreen. Other methods snap this
 * object to ResetTarget's rotation, optionally reset CalibrateDrift, and move the three video
 * surfaces of VideoMediaPlayer.instance between this object and the Stick object's parent. The
 * sensor event is hooked in Awake and unhooked in OnDestroy.
 */
using UnityEngine;

public class AllObjectAction : MonoBehaviour {
	string forguitext1 = "ttt";
	string forguitext2 = "ttt";
	GameObject allObject2;
	GameObject resetTarget;
	GameObject Control;
	GameObject Controlpoint;
	bool isLock;
	bool maybeKnock;
	bool isSwiping;
	bool isPhoneMove;
	float firstStartResetTime;
	float touchLockTime;
	float nowMagnitude;
	float stopTime;
	float knockTime;
	float isLockTime;
	string STATE;
	float phoneMoveTime;
	float phoneStopTime;
	float maybeKnockTime;
	float knockAfterTime;
	public GameObject Calibration;
	int phoneStateCode;
	Color tempColor;
	static Vector3 MagneticVector;
	static Vector3 AccelerateVector;
	float GmaxX;
	float GmaxY;
	float GmaxZ;
	float AmaxX;
	float AmaxY;
	float AmaxZ;
	float xt;
	float yt;
	float zt;
	int wow;
	bool checkok;
	bool knockCheck;
	float knockChectTime;

	static public bool isShowSetting = false;

	void Start () {
		Screen.sleepTimeout = -1;
		
		// resetTarget must be found, because allReset, KnockAction and LockScreenAction read its
		// rotation with no null check.
		allObject2 = GameObject.Find ("AllObject2");
		resetTarget = GameObject.Find ("ResetTarget");
		Control = GameObject.Find ("Control");
		Controlpoint = GameObject.Find ("Point");
		tempColor = Color.white;
		knockCheck = false;
		isShowSetting = false;
		knockChectTime = 0f;

		AccelerateVector = new Vector3 (0, 0, 0);

		isLock = false;
		maybeKnock = false;
		isSwiping = false;
		firstStartResetTime = 0f;
		touchLockTime = 0f;
		nowMagnitude = 0f;
		stopTime = 0f;
		knockTime = 0f;
		maybeKnockTime = 0f;
		isLockTime = 0f;
		phoneStopTime = 0f;
		phoneMoveTime = 0f;
	}

	/// <summary>
	/// Shake detector state kept across FixedUpdate calls; direction holds the axis being tracked,
	/// so the other axis cannot open a window meanwhile.
	/// </summary>
	float prevValueX = 0f;
	float prevValueY = 0f;
	float prevValueZ = 0f;
	float checkTimer = 0;
	float absValue = 0;
	float dirValue = 0;
	int dirCount = 0;
	int direction = 0;
	//1:縦方向左右
	//2:横方向左右

	void FixedUpdate(){
		//保存している前回の値を引く事で、向きを算出
		float degreeX = prevValueY - SensorPluginManager.y;
		float degreeY = prevValueX - SensorPluginManager.x;

		prevValueX = SensorPluginManager.x;
		prevValueY = SensorPluginManager.y;
		prevValueZ = SensorPluginManager.z;

		//縦方向左右:回転方向大きく変わる。ドリフトの閾値の方が大きい
        if (Mathf.Abs(degreeX) > 0.5f && (direction == 0 || direction == 1))
        {
				// The first large change opens a half-second window and sets the sign reference.
				if(checkTimer <= 0){
					direction = 1;
					checkTimer = 0.5f;
					absValue = Mathf.Abs(degreeX);
					dirValue = SensorPluginManager.y;
				}else{
					absValue += Mathf.Abs(degreeX);
					//回転方向が変わる点
					if(dirValue * SensorPluginManager.y < 0 ){
						dirValue = SensorPluginManager.y;
						dirCount ++;
					}
				}
				// Example: eight steps changing by 0.8 sum to 6.4, and if the reading crossed zero
				// at least once within the window, the screen is aligned and all detector state is
				// cleared.
				if(absValue > 6 && dirCount > 0){//合わせる
					TopRight.SetAlignScreen();
					absValue = 0;
					checkTimer = 0;
					dirCount = 0;
					direction = 0;
				}
		//横方向左右
		}else if(Mathf.Abs(degreeY) > 0.5f){
			if(direction == 0 || direction == 2){
				if(checkTimer <= 0){
					direction = 2;
					checkTimer = 0.5f;
					absValue = Mathf.Abs(degreeY);
					dirValue = SensorPluginManager.x;
				}else{
					absValue += Mathf.Abs(degreeY);
					//回転方向が変わる点
					if(dirValue * SensorPluginManager.x < 0 ){
						dirValue = SensorPluginManager.x;
						dirCount ++;
					}
				}
				if(absValue > 6 && dirCount > 0){//合わせる
					TopRight.SetAlignScreen();
					absValue = 0;
					checkTimer = 0;
					dirCount = 0;
					direction = 0;
				}
            }
        }
		// Once the window runs out, any partial shake is dropped, so turns too slow to sum past 6
		// in half a second never trigger.
		if(checkTimer > 0){
			checkTimer -= Time.deltaTime;
			if(checkTimer <= 0){
				direction = 0;
				absValue = 0;
				checkTimer = 0;
				dirCount = 0;
			}
		}
	}

	// Align the rotation with the reset target
	void allReset(){
		// Faces ResetTarget again using its x and y angles; the third value comes from this
		// object's own rotation.
		base.transform.rotation = Quaternion.Euler(
			new Vector3(
				resetTarget.transform.rotation.eulerAngles.x,
				resetTarget.transform.rotation.eulerAngles.y,
				base.transform.rotation.eulerAngles.z
			)
		);
	}
	// Align the rotation with the reset target and reset the calibration
	void KnockAction(){
		base.transform.rotation = Quaternion.Euler (new Vector3 (resetTarget.transform.rotation.eulerAngles.x, resetTarget.transform.rotation.eulerAngles.y, base.transform.rotation.eulerAngles.z));
	    // Calibration is optional; it is reset only when active, and only after the realignment
	    // above.
	    if (Calibration != null && Calibration.activeSelf == true) {
            Calibration.GetComponent<CalibrateDrift>().ResetCalibrateObject(base.transform);
        }
	}

	//Being in open state of the 3-dimensional coordinates, changed to the closed state
	void LockScreenAction(){
		// Aligning first keeps this object and the surfaces, which take ResetTarget's rotation
		// below, facing the same way.
		allReset ();

		// Moving the surfaces under the Stick object's parent frees them from this object's later
		// rotations; Stick must exist or this throws.
		VideoMediaPlayer.instance.VideoPlane.transform.parent = GameObject.Find ("Stick").transform.parent;
		VideoMediaPlayer.instance.VideoPlane.transform.rotation = resetTarget.transform.rotation;
		VideoMediaPlayer.instance.VideoCinema.transform.parent = GameObject.Find ("Stick").transform.parent;
		VideoMediaPlayer.instance.VideoCinema.transform.rotation = resetTarget.transform.rotation;
		VideoMediaPlayer.instance.VideoHalf.transform.parent = GameObject.Find ("Stick").transform.parent;
		VideoMediaPlayer.instance.VideoHalf.transform.rotation = resetTarget.transform.rotation;
	}

	//Being in a closed state of the 3-dimensional coordinates, changed to the open state
	void UnLockScreenAction(){
		// Once parented here, the surfaces follow this object; position and rotation are copied so
		// they sit exactly on it.
		VideoMediaPlayer.instance.VideoPlane.transform.parent = base.transform;
		VideoMediaPlayer.instance.VideoCinema.transform.parent = base.transform;
		VideoMediaPlayer.instance.VideoHalf.transform.parent = base.transform;
		VideoMediaPlayer.instance.VideoPlane.transform.position = base.transform.position;
		VideoMediaPlayer.instance.VideoCinema.transform.position = base.transform.position;
		VideoMediaPlayer.instance.VideoHalf.transform.position = base.transform.position;
		VideoMediaPlayer.instance.VideoPlane.transform.rotation = base.transform.rotation;
		VideoMediaPlayer.instance.VideoCinema.transform.rotation = base.transform.rotation;
		VideoMediaPlayer.instance.VideoHalf.transform.rotation = base.transform.rotation;
	}

    void Awake()
    {
        // This must stay paired with the removal in OnDestroy, or the singleton's event keeps
        // calling this destroyed component.
        SensorPluginManager.Instance.GetGyroscopeSucceed += OnGetGyroscopeSucceed;
    }

    void OnDestroy()
    {
        SensorPluginManager.Instance.GetGyroscopeSucceed -= OnGetGyroscopeSucceed;
    }

    void SensorOn()
    {
        SensorPluginManager.Instance.GetGyroscope();
    }


    void OnGetMagneticSucceed(string msg)
    {
    }

    void OnGetGyroscopeSucceed(string msg)
    {
    }

}
