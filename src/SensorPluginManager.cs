/*
 * Bridges Unity to an Android Java class. Awake binds the class by its path. While enable is set,
 * Update copies the class's static gyroscope fields into the shared static x, y and z every frame.
 * The Get methods only ask the plugin to take a reading. Results come back by object name to the
 * OnGet…Succeed methods, which pass the message string on to subscribers of the matching event.
 */
using System;
using UnityEngine;

/// <summary>
/// <h1><b>Android</b> Sensor Plugin Manager.</h1>
/// </summary>
public class SensorPluginManager : MonoBehaviour
{
    private static SensorPluginManager instance;
    public const string objectName = "__SENSOR_PLUGIN_MANAGER";
    public const string classPath = "com.ralmevan.sensorplugin.SensorPluginManager";
    /// <summary>
    /// These hold the latest axis values, shared by every instance and written only by Update; they
    /// keep their last values once enable turns off.
    /// </summary>
    public static float x = 0;
    public static float y;
    public static float z;
    /// <summary>
    /// Defaults to false, so Update polls nothing until a caller sets it.
    /// </summary>
    public static bool enable;
    /// <summary>
    /// Get/Register singleton instance.
    /// </summary>
    /// <value>The instance.</value>
    public static SensorPluginManager Instance
    {
        // Reuses any component already in the scene and renames its object to objectName, so
        // messages sent to that name reach it; otherwise it creates a new object that survives
        // scene loads.
        get
        {
            //Get already created instance
            SensorPluginManager instance = SensorPluginManager.FindObjectOfType<SensorPluginManager>();
            if (instance != null)
            {
                //ReName object if exists
                if (instance.name != objectName)
                {
                    instance.name = SensorPluginManager.objectName;
                }
            }
            else
            {
                //Create new Object if not exists
                GameObject container = new GameObject();
                container.name = objectName;
                DontDestroyOnLoad(container);
                instance = container.AddComponent<SensorPluginManager>();
            }
            return instance;
        }
    }

    private AndroidJavaObject manager;
    private AndroidJavaClass androidManagerClass;

    /// <summary>
    /// Update and the Get methods depend on this class handle; Unity runs Awake when the component
    /// is added, before any Update.
    /// </summary>
    private void Awake()
    {
        //Init androidManagerClass
        androidManagerClass = new AndroidJavaClass(classPath);
    }

    /// <summary>
    /// Reads the sensor values from the plugin while enabled.
    /// </summary>
    private void Update()
    {
        if (enable)
        {
            x = androidManagerClass.GetStatic<float>("gx");
            y = androidManagerClass.GetStatic<float>("gy");
            z = androidManagerClass.GetStatic<float>("gz");
        }
    }

    /// <summary>
    /// Gets the Magnetic value.
    /// </summary>
    public void GetMagnetic()
    {
		// The call returns nothing; any result arrives later through OnGetMagneticSucceed.
		androidManagerClass.CallStatic("GetMagnetic");
    }
    /// <summary>
    /// Gets the Gyroscope value.
    /// </summary>
    public void GetGyroscope()
    {
		androidManagerClass.CallStatic("GetGyroscope");
    }

    #region SendMessage CallBack

    /// <summary>
    /// <para><b>Callback event.</b></para>
    /// <para>자기장 관측에 성공했을 때 실행됩니다.</para>
    /// </summary>
    public event Action<string> GetMagneticSucceed;
    /// <summary>
    /// <para><b>Callback event.</b></para>
    /// <para>결과에 성공했을 때 실행됩니다.</para>
    /// </summary>
    public event Action<string> GetGyroscopeSucceed;

    /// <summary>
    /// <para>
    /// <b>Callback event.</b>
    /// </para>
    /// 센서 관측에 성공했을 때 실행됩니다.
    /// </summary>
    /// <param name="msg">Message.</param>
    public void OnGetMagneticSucceed(string msg)
    {
        // The null check skips the call when nobody has subscribed.
        if (GetMagneticSucceed != null)
        {
            GetMagneticSucceed(msg);
        }
    }

    /// <summary>
    /// <para>
    /// <b>Callback event.</b>
    /// </para>
    /// 결과를 성공적으로 가져왔을 때 실행됩니다.
    /// </summary>
    /// <param name="msg">Message.</param>
    public void OnGetGyroscopeSucceed(string msg)
    {
        // Same relay as the magnetic callback, for the gyroscope event.
        if (GetGyroscopeSucceed != null)
        {
            GetGyroscopeSucceed(msg);
        }
    }
    #endregion
}
