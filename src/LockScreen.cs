/*
 * Gaze-hold toggle for screen lock. Holding a "Stick" object in the trigger for 0.6 seconds blinks
 * the button, plays the "soundclick" audio and flips DataBundle.isScreenLock. Each flip sends
 * LockScreenAction or UnLockScreenAction to "AllObject" and swaps the "LockScreen" icon between
 * its yes and no sprites. LookList.OnLookList also forces this state back to unlocked with the
 * same message and sprite.
 */
using UnityEngine;

    public class LockScreen : MonoBehaviour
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
            limitTime = 0.6f;
            tempColor = Color.white;
            this.Control = GameObject.Find("Control");
        }
        void FixedUpdate()
        {
            if (isLookButton)
            {
                lookTime += Time.deltaTime;
                // Fraction of the 0.6 s hold used by the accelerating blink bands below: one cycle
                // for the first half, then one and two cycles for each later quarter.
                cosXVal = lookTime / limitTime;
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
                // One-shot per hold: the flag is cleared here, so holding longer does not toggle
                // back and forth.
                if (lookTime >= limitTime)
                {
                    GameObject.Find("soundclick").GetComponent<AudioSource>().Play();
                	lookTime = 0f;
                    isLookButton = false;
                    // Alpha 1 keeps the renderer on after the toggle, since the blink curve is no
                    // longer evaluated.
                    tempColor.a = 1f;
                	// Flag, message and sprite change together so the lock state, scene reaction
                	// and icon stay in step.
                	if(DataBundle.isScreenLock)
                    {
                        DataBundle.isScreenLock = false;
                        GameObject.Find("AllObject").SendMessage("UnLockScreenAction");
                        VideoMediaPlayer.instance.SpriteSetting("icon_lock_no",GameObject.Find("LockScreen"));
                    }
                    else
                    {
                        DataBundle.isScreenLock = true;
                        GameObject.Find("AllObject").SendMessage("LockScreenAction");
                        VideoMediaPlayer.instance.SpriteSetting("icon_lock_yes",GameObject.Find("LockScreen"));
                    }
                }
                // The renderer is drawn only while alpha is above 0.5, which turns the cosine
                // curve into on/off blinks.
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
            // A hold starts only when DataBundle.VideoMesh is not "Sphere"; exit below resets
            // regardless of mesh.
            if (other.gameObject.tag == "Stick" && DataBundle.VideoMesh != "Sphere")
            {
                isLookButton = true;
                tempColor.a = 1f;
                GetComponent<Renderer>().enabled = true;
            }
        }
        void OnTriggerExit(Collider other)
        {
            if (other.gameObject.tag == "Stick")
            {
                // Leaving early resets progress and leaves the button visible; a partial hold
                // never toggles.
                lookTime = 0f;
                isLookButton = false;
                tempColor.a = 1f;
                GetComponent<Renderer>().enabled = true;
            }
        }		
    }
