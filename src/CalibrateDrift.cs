/*
 * Measures the motion sensor while the device is held still, stores a per-axis band of readings,
 * and then, on each physics step, treats readings inside that band as drift. calibration() starts
 * sampling. FixedUpdate then collects SensorPluginManager readings for calibrationTime seconds,
 * restarting whenever the samples disagree. It saves the min/max band to PlayerPrefs and widens it
 * through processCalibration. Start reloads the saved band and widens it the same way. While a
 * reading stays inside the band, Objects and Objects2 are turned by the head's rotation change
 * since a reference pose held in this object's transform and prevq; outside the band, that
 * reference is refreshed.
 */
using UnityEngine;
using System.Collections.Generic;

public class CalibrateDrift : MonoBehaviour
{
    public PanelSensor panelSensor;
    public Transform head;
    public Transform Objects;
    public Transform Objects2;

    public float calibrationTime = 3;
    /// <summary>
    /// True while sampling. calibration() sets it; stopCalibration() or the end of the sampling
    /// time clears it.
    /// </summary>
    public bool calib = false;
    private float elapsed = 0;

    private Texture2D texture;

    private Transform m_Tf;

    /// <summary>
    /// Sensor readings gathered during one sampling run. The list is cleared when a run starts or
    /// restarts.
    /// </summary>
    private List<Vector3> gyroList = new List<Vector3>();

    //////check calibration initial status
    private Vector3 gyroMin = Vector3.zero;
    private Vector3 gyroMax = Vector3.zero;
    /// <summary>
    /// Rotation of Objects captured at the same moment as the head reference in m_Tf. The
    /// compensation adds the head's change to it.
    /// </summary>
    private Quaternion prevq;
    /// <summary>
    /// FixedUpdate scales differences by ratio * 0.5, so a difference of 0.2 becomes 1 before
    /// rounding.
    /// </summary>
    private float ratio = 10.0f;
    private float cal_delay = 0.0f;
    private bool isDebug = true;
    /// <summary>
    /// When false, FixedUpdate returns before the compensation step. processCalibration and
    /// SetDrift set it.
    /// </summary>
    private bool isDrift = false;
    private int offx = 0;
    private int offy = 0;
    private int offz = 0;
    private int gx = 0;
    private int gy = 0;
    private int gz = 0;


    /// <summary>
    /// Number of stability breaks found in the current scan of gyroList. More than 2 restarts
    /// sampling.
    /// </summary>
    private int errorCount = 0;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        m_Tf = GetComponent<Transform>();
        panelSensor.gameObject.SetActive(false);

        // Loads the band saved by the last finished calibration. Keys that were never saved read
        // as 0.
        gyroMin.x = PlayerPrefs.GetFloat("cal_minx", 0.0f);
        gyroMax.x = PlayerPrefs.GetFloat("cal_maxx", 0.0f);
        gyroMin.y = PlayerPrefs.GetFloat("cal_miny", 0.0f);
        gyroMax.y = PlayerPrefs.GetFloat("cal_maxy", 0.0f);
        gyroMin.z = PlayerPrefs.GetFloat("cal_minz", 0.0f);
        gyroMax.z = PlayerPrefs.GetFloat("cal_maxz", 0.0f);

        // Widens the loaded band before use. The saved values are the unwidened ones, so each
        // start widens from the same base.
        processCalibration();

        texture = new Texture2D(1, 1);

        texture.SetPixel(0, 0, Color.red);
        texture.Apply();

        texture.Resize(Screen.width / 8, Screen.height / 8);
        texture.Apply();

        // This object's transform is the head reference pose, so it is set together with prevq.
        m_Tf.rotation = head.rotation;
        prevq = Objects.rotation;
    }

    public void CheckSensor()
    {
        // The "calibration" key becomes 1 only after a finished sampling run, so the sensor panel
        // is offered only until then.
        int checkCali = PlayerPrefs.GetInt("calibration", 0);
        if(checkCali == 0)
        {
            DataBundle.calibrationMode = 0;
            // Invoke takes the method name as a string, so renaming CheckSensorPage breaks both
            // this call and the retry inside it.
            Invoke("CheckSensorPage", 0.3f);
        }
    }

    private void CheckSensorPage()
    {
        if (DataBundle.m_startWithTwoD == true)
            return;
        if (DataBundle.bVRMode == false)
            return;
        // Retries every 0.3 seconds until the language data is ready.
        if (LanguageChange.isReadyLanguage() == false)
        {
            Invoke("CheckSensorPage", 0.3f);
            return;
        }
        ShowPanelSensor();
    }

    public void ShowPanelSensor()
    {
        panelSensor.Show();
    }
    public void HidePanelSensor()
    {
        panelSensor.Hide();
    }


    public void SetDrift(bool bDrift)
    {
        isDrift = bDrift;

        if (isDrift)
        {
            DataBundle.drift = 1;
        }
        else
        {
            DataBundle.drift = 0;
        }
    }


    public void stopCalibration()
    {
        elapsed = 0;
        if (calib)
        {
            calib = false;
        }
    }

    public void calibration()
    {
        elapsed = 0;
        calib = true;

        // Resets the reference pose, so compensation after sampling starts from the current head
        // and object rotations.
        m_Tf.rotation = head.rotation;
        prevq = Objects.rotation;
        gyroList.Clear();
    }


    public void ResetCalibrateObject(Transform objects)
    {
        prevq = objects.rotation;
    }


    void processCalibration()
    {
        // isDrift stays true unless all six bounds, multiplied by 100 and truncated, are 0. That
        // means each bound lies strictly between -0.01 and 0.01, as with the zero defaults before
        // any calibration.
        isDrift = true;

        float diffx, diffy, diffz;

        int nTestValue = (int)(gyroMin.x * 100);
        if(nTestValue == 0)
        {
            nTestValue = (int)(gyroMin.y * 100);
            if (nTestValue == 0)
            {
                nTestValue = (int)(gyroMin.z * 100);
                if (nTestValue == 0)
                {
                    nTestValue = (int)(gyroMax.x * 100);
                    if (nTestValue == 0)
                    {
                        nTestValue = (int)(gyroMax.y * 100);
                        if (nTestValue == 0)
                        {
                            nTestValue = (int)(gyroMax.z * 100);
                            if (nTestValue == 0)
                            {
                                isDrift = false;
                            }
                        }
                    }
                }
            }
        }

        float midx = (gyroMax.x + gyroMin.x) * 0.5f;
        float midy = (gyroMax.y + gyroMin.y) * 0.5f;
        float midz = (gyroMax.z + gyroMin.z) * 0.5f;

        // diff is a quarter of the band width, and each side grows by that much. For example, min
        // 0.2 and max 1.0 give mid 0.6 and diff 0.2, so the new band is 0.0 to 1.2.
        diffx = (gyroMax.x - midx) * 0.5f;
        diffy = (gyroMax.y - midy) * 0.5f;
        diffz = (gyroMax.z - midz) * 0.5f;

        gyroMin.x = gyroMin.x - diffx;
        gyroMax.x = gyroMax.x + diffx;

        gyroMin.y = gyroMin.y - diffy;
        gyroMax.y = gyroMax.y + diffy;

        gyroMin.z = gyroMin.z - diffz;
        gyroMax.z = gyroMax.z + diffz;

        // DataBundle.drift becomes 1 here whatever value isDrift ends with.
        DataBundle.drift = 1;
    }

    void FixedUpdate()
    {
        // Sampling phase. It runs on each physics step until calibrationTime has elapsed; a
        // restart below sets elapsed back to 0.
        if (elapsed < calibrationTime && calib == true)
        {
            elapsed += Time.fixedDeltaTime;

            Vector3 a = new Vector3(SensorPluginManager.x, SensorPluginManager.y, SensorPluginManager.z);

            gyroList.Add(a);

            panelSensor.Count(Mathf.Round(calibrationTime - elapsed));

            float cxp, cyp, czp;
            cxp = cyp = czp = 0.0f;

            bool start = true;
            // Compares the current reading with every stored sample, and consecutive samples must
            // give the same rounded difference. For example, current x 1.0 against samples 1.0 and
            // 1.4 gives cx 0 and then -2, which is one break. Three breaks in one scan discard all
            // samples.
            foreach (Vector3 v in gyroList)
            {
                float cx = Mathf.Round((SensorPluginManager.x - (v.x)) * ratio * 0.5f);
                float cy = Mathf.Round((SensorPluginManager.y - (v.y)) * ratio * 0.5f);
                float cz = Mathf.Round((SensorPluginManager.z - (v.z))  * ratio * 0.5f);

                if(start == true)
                {
                    cxp = cx;
                    cyp = cy;
                    czp = cz;
                    start = false;
                    // errorCount resets at the start of each scan, so breaks are counted per step,
                    // not across steps.
                    errorCount = 0;
                }
                else
                {

                    if(cxp != cx || cyp != cy || czp != cz)
                    {
                        errorCount++;
                        if(errorCount > 2)
                        {
                            gyroList.Clear();
                            elapsed = 0;
                            errorCount = 0;
                            break;
                        }
                    }

                    cxp = cx;
                    cyp = cy;
                    czp = cz;
                }
            }

        }
        else if (calib == true)
        {
            // Reached once, on the first step after the sampling time runs out.
            panelSensor.Hide();

            calib = false;



            // Builds the per-axis min and max of the samples. With an empty list, the previous
            // band is kept.
            bool first = true;
            for (int i = 0; i < gyroList.Count; i++)
            {
                if (first == true)
                {
                    first = false;
                    gyroMin.x = gyroMax.x = gyroList[i].x;
                    gyroMin.y = gyroMax.y = gyroList[i].y;
                    gyroMin.z = gyroMax.z = gyroList[i].z;
                }
                else
                {
                    if (gyroList[i].x < gyroMin.x)
                    {
                        gyroMin.x = gyroList[i].x;
                    }
                    if(gyroList[i].x > gyroMax.x)
                    {
                        gyroMax.x = gyroList[i].x;
                    }


                    if (gyroList[i].y < gyroMin.y)
                    {
                        gyroMin.y = gyroList[i].y;
                    }
                    if (gyroList[i].y > gyroMax.y)
                    {
                        gyroMax.y = gyroList[i].y;
                    }

                    if (gyroList[i].z < gyroMin.z)
                    {
                        gyroMin.z = gyroList[i].z;
                    }
                    if (gyroList[i].z > gyroMax.z)
                    {
                        gyroMax.z = gyroList[i].z;
                    }
                }
            }

            // These swaps keep min no greater than max on each axis.
            if (gyroMax.x < gyroMin.x)
            {
                float val = gyroMax.x;
                gyroMax.x = gyroMin.x;
                gyroMin.x = val;
            }

            if (gyroMax.y < gyroMin.y)
            {
                float val = gyroMax.y;
                gyroMax.y = gyroMin.y;
                gyroMin.y = val;
            }

            if (gyroMax.z < gyroMin.z)
            {
                float val = gyroMax.z;
                gyroMax.z = gyroMin.z;
                gyroMin.z = val;
            }

            PlayerPrefs.SetFloat("cal_minx", gyroMin.x);
            PlayerPrefs.SetFloat("cal_maxx", gyroMax.x);
            PlayerPrefs.SetFloat("cal_miny", gyroMin.y);
            PlayerPrefs.SetFloat("cal_maxy", gyroMax.y);
            PlayerPrefs.SetFloat("cal_minz", gyroMin.z);
            PlayerPrefs.SetFloat("cal_maxz", gyroMax.z);

            PlayerPrefs.SetInt("calibration", 1);
            PlayerPrefs.Save();

            // Widens the new band and recomputes isDrift before the compensation below runs in
            // this same step.
            processCalibration();

            DataBundle.calibrationMode = 1;
        }

        if(isDrift == false)
            return;

        if (DataBundle.bVRMode == false)
            return;

        Vector3 tf = new Vector3(SensorPluginManager.x, SensorPluginManager.y, SensorPluginManager.z);

        // A reading inside the band on all three axes is treated as drift, and Objects is turned
        // by the head's change since the reference pose.
        if (tf.x >= gyroMin.x &&
            tf.x <= gyroMax.x &&
            tf.y >= gyroMin.y &&
            tf.y <= gyroMax.y &&
            tf.z >= gyroMin.z &&
            tf.z <= gyroMax.z
            )
        {
            // Euler differences may wrap. For example, head yaw 5 with reference yaw 355 gives ofy
            // -350, which Quaternion.Euler treats the same as +10.
            float ofx = head.eulerAngles.x - m_Tf.eulerAngles.x;
            float ofy = head.eulerAngles.y - m_Tf.eulerAngles.y;
            float ofz = head.eulerAngles.z - m_Tf.eulerAngles.z;


            Objects.rotation = Quaternion.Euler(new Vector3(prevq.eulerAngles.x + ofx, prevq.eulerAngles.y + ofy, prevq.eulerAngles.z + ofz));
            // Objects2 follows only the yaw part.
            Objects2.rotation = Quaternion.Euler(new Vector3(0.0f, prevq.eulerAngles.y + ofy, 0.0f));
        }
        else
        {
            // Outside the band, the reference pose moves with the head, so the next in-band step
            // starts with zero offset.
            m_Tf.rotation = head.rotation;
            prevq = Objects.rotation;
        }
    }

    void OnGUI()
    {
    }
}
