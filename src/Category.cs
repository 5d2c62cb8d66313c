/*
 * Category label in the top menu: SetCatagory fills in its number and name, and 0.6 s of stick
 * gaze selects it. Selecting plays a click, moves the top focus here and stores a category index
 * in DataBundle.NowOnlieNum. For online data it then builds the buy_list URL and sends CallMovies.
 * For downloaded data it sends CallPageDown.
 */
using UnityEngine;

public class Category : MonoBehaviour {
	public GameObject divide;
	public int CategoryNum;
	
	bool isLookButton;
	float lookTime, limitTime;
	float cosXVal;

	Color tempColor, firstColor;

	GameObject Control;

    public void SetCatagory(int catNum, string name)
    {
        CategoryNum = catNum;
        GetComponent<TextMesh>().text = name;
        // Hides the divider on every catagoryList-th item: with catagoryList 5, items 0, 5 and 10
        // lose it.
        if (CategoryNum%MovieJSON.catagoryList==0 && divide) { divide.SetActive(false); }
    }

	// Use this for initialization
	void Start () {
		isLookButton = false;
		lookTime = 0;
		limitTime = 0.6f;
		tempColor = Color.white;

		Control = GameObject.Find("Control");
		
	}
	
	void FixedUpdate () {
		if ( isLookButton == true )
		{
			lookTime += Time.deltaTime;

			cosXVal = lookTime / limitTime;
			if( cosXVal < 0.5f){
				tempColor.a = ( 1 - Mathf.Cos( cosXVal * Mathf.PI * 4) )/ 2;
			} else if( cosXVal < 0.75f ){
				tempColor.a = ( 1 - Mathf.Cos( ( cosXVal - 0.5f ) * Mathf.PI * 8 ) )/ 2;
			}  else if( cosXVal < 1.0f ){
				tempColor.a = ( 1 - Mathf.Cos( ( cosXVal - 0.75f ) * Mathf.PI * 16 ) )/ 2;
			}

			if ( lookTime >= limitTime )
			{
				GameObject.Find("soundclick").GetComponent<AudioSource>().Play();
				
				lookTime = 0;
				isLookButton = false;
				tempColor.a = 1;
				// This replaces the whole color, so the visibility check below uses focusColor's
				// alpha on this last step.
				tempColor = DataBundle.focusColor;
				
                VideoMediaPlayer.instance.SetTopFocus(true, transform );
                // Maps the label to a global category index: with catagoryList 5, CategoryNum 7
                // and catagoryStartIndex 10, the index is 12.
                DataBundle.NowOnlieNum = CategoryNum % MovieJSON.catagoryList + MovieJSON.catagoryStartIndex;//Catagory User

				OnlineBundle.instance.SerieseBundle.SetOnlineSeries(false);
				//Search CallMovies
				if(DataBundle.DataType == EDataType.ONLINE){
					DataBundle.NowMain = EMain.OnlineVideo;//Main
					// Paging restarts at zero before the URL reads dataIndex.
					DataBundle.dataIndex = 0;
					
					DataBundle.vMd = MovieJSON.MakeKeyMD5 ();
					DataBundle.NowJSONURL = DataBundle.JvrUrl + "/buy_list.php?vm_idx=" + DataBundle.UserID + "&cate=" + MovieJSON.categoryCode[DataBundle.NowOnlieNum] + "&limit=" + DataBundle.dataIndex + "&offset=" + DataBundle.count + "&device_id=" + DataBundle.uniqueDeviceID + "&vMd=" + DataBundle.vMd + "&vSt=" + DataBundle.vSt + "&vrAgent=" + DataBundle.UserAgent;

					DataBundle.Where = "Category";
					
					Control.SendMessage("CallMovies");
					
				//Downloaded CallPageDown	
				}else if(DataBundle.DataType == EDataType.DOWN){

					DataBundle.dataIndex = 0;
					
					Control.SendMessage("CallPageDown");

				}
			}

			if ( tempColor.a > 0.5f )
			{
				GetComponent<Renderer>().enabled = true;
			}
			else
			{
				GetComponent<Renderer>().enabled = false;
			}
		}
	}

	void OnTriggerEnter(Collider other) {
		// Gaze is ignored while NowOnlieNum already equals this CategoryNum.
		if( other.gameObject.tag == "Stick" && DataBundle.NowOnlieNum != CategoryNum)
		{
	    	isLookButton = true;
			tempColor.a = 1;
			// Starting from white keeps alpha at 1 until the blink runs.
			tempColor = Color.white;
			GetComponent<Renderer>().enabled = true;
	    }
	}
	
	void OnTriggerExit(Collider other) {
		if( other.gameObject.tag == "Stick")
		{
	    	lookTime = 0;
	    	isLookButton = false;
	    	tempColor.a = 1;
			GetComponent<Renderer>().enabled = true;
	    	}
	}
}
