/*
 * Gaze-hold button that lowers screen brightness. While an object tagged "Stick" stays inside its
 * trigger, FixedUpdate blinks the button's renderer faster and faster. Every 0.3 seconds it steps
 * DataBundle.BrightNUM down by one, swaps the "Brightness" icon sprite and sends the new level to
 * VideoPluginManager. Leaving the trigger resets the timer and shows the button steadily.
 */
using UnityEngine;

    public class BrightDown : MonoBehaviour
    {
        bool isLookButton ;
        float lookTime;
        float limitTime;
        float cosXVal;
        Color tempColor;
        Color firstColor;
        private GameObject Control;

        // Use this for initialization
        void Start()
        {
            isLookButton = false;
            lookTime = 0f;
            limitTime = 0.3f;
            tempColor = Color.white;
            this.Control = GameObject.Find("Control");
        }
        void FixedUpdate()
        {
            if (isLookButton)
            {
                lookTime += Time.deltaTime;
                // cosXVal is progress through one 0.3 s step, from 0 towards 1; inside
                // FixedUpdate, Time.deltaTime is the fixed time step.
                cosXVal = lookTime / limitTime;
                // Each band runs (1 - cos)/2 from 0 up to 1 and back to 0. That gives one blink
                // over the first half, one over the next quarter and two over the last quarter, so
                // the flashing speeds up before the step fires.
                if (cosXVal < 0.5f)
                {
                    tempColor.a = (1f - Mathf.Cos(cosXVal * Mathf.PI * 4f)) / 2f;
                }
                else if (cosXVal < 0.75f)
                {
                    tempColor.a = (1f - Mathf.Cos((cosXVal - 0.5f) * Mathf.PI * 8f)) / 2f;
                }
                else if (cosXVal < 1f)
                {
                    tempColor.a = (1f - Mathf.Cos((cosXVal - 0.75f) * Mathf.PI * 16f)) / 2f;
                }
                if (lookTime >= limitTime)
                {
                	lookTime = 0f;
                	tempColor.a = 1f;
                    // At level 0 the hold stops, but the icon and brightness calls below still run
                    // once more with level 0.
                    if (DataBundle.BrightNUM > 0)
                    {
                        DataBundle.BrightNUM--;
                    }
                    else
                    {
                        isLookButton = false;
                    }
                    if(DataBundle.BrightNUM == 10)
                    {
                        VideoMediaPlayer.instance.SpriteSetting("icon_bright_10",GameObject.Find("Brightness"));
                    }
                    else
                    {
                        // Levels 0 to 9 get a zero-padded sprite name; for example, 3 becomes
                        // "icon_bright_03".
                        VideoMediaPlayer.instance.SpriteSetting("icon_bright_0" + DataBundle.BrightNUM,GameObject.Find("Brightness"));
                    }
                    // Level maps linearly to the plugin value: 0 gives 5, 4 gives 105 and 10 gives
                    // 255.
                    VideoPluginManager.Instance.SetBright(DataBundle.BrightNUM * 25 + 5);
                }
                // The renderer shows only in the upper half of the blink curve; after a step alpha
                // is 1, so it stays visible.
                if (tempColor.a > 0.5f)
                {
                    GetComponent<Renderer>().enabled = true;
                }
                else
                {
                    GetComponent<Renderer>().enabled = false;
                }
            }
        }
        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Stick")
            {
            	// Entering at level 0 starts nothing, so there is no blinking when brightness
            	// cannot go lower.
            	if(DataBundle.BrightNUM > 0)
            	{
	                isLookButton = true;
	                tempColor.a = 1f;
	                GetComponent<Renderer>().enabled = true;
	            }
            }
        }
        void OnTriggerExit(Collider other)
        {
            if (other.gameObject.tag == "Stick")
            {
                // Exit always restores a steady, visible button and zero progress, so the next
                // hold starts a fresh 0.3 s step.
                lookTime = 0f;
                isLookButton = false;
                tempColor.a = 1f;
                GetComponent<Renderer>().enabled = true;
            }
        }		
    }
