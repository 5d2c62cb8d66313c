/*
 * Stand-in of the phone app's Android side: the Java classes that the scripts reach through
 * AndroidJavaClass, registered under their class names by Install. The host sets what the device
 * would report (gyroscope, menu, network type, device id) and reads what the phone app received.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
    public static class Device
    {
        /// <summary>Registers every class below under its Java class name.</summary>
        public static void Install()
        {
            AndroidJavaObject.Register("com.ralmevan.sensorplugin.SensorPluginManager", typeof(SensorPlugin));
            AndroidJavaObject.Register("jp.unity.NativeInterface", typeof(NativeInterface));
            AndroidJavaObject.Register("com.ralmevan.videoplugin.VideoPluginManager", typeof(VideoPlugin));
        }
    }

    /// <summary>The gyroscope plug-in: the latest readings, and answers by message to its manager object.</summary>
    public static class SensorPlugin
    {
        public static float gx, gy, gz;
        public static float mx, my, mz;
        const string Manager = "__SENSOR_PLUGIN_MANAGER";

        public static void GetGyroscope() => Engine.SendNativeMessage(Manager, "OnGetGyroscopeSucceed", FormattableString.Invariant($"{gx},{gy},{gz}"));
        public static void GetMagnetic() => Engine.SendNativeMessage(Manager, "OnGetMagneticSucceed", FormattableString.Invariant($"{mx},{my},{mz}"));
    }

    /// <summary>The phone app: it takes the messages the player sends when it closes.</summary>
    public static class NativeInterface
    {
        public static readonly List<string> Received = new List<string>();
        public static event Action<string> MessageReceived;

        public static void CloseUnity(string message)
        {
            Received.Add(message);
            MessageReceived?.Invoke(message);
        }
    }

    /// <summary>The phone's video plug-in: volume (0 to 15) and brightness (5 to 255), the device's facts, the DRM licence.</summary>
    public static class VideoPlugin
    {
        public static int Volume = 9;
        public static int Bright = 130;
        /// <summary>The menu the user chose in the phone app: 2 downloads, 3 purchases, else the phone's videos.</summary>
        public static int MenuID;
        /// <summary>The phone app's alert setting for a mobile network (0: none).</summary>
        public static int NetworkType;
        public static string DeviceID = "stand-in-device";
        const string Manager = "__VIDEO_PLUGIN_MANAGER";

        public static void SetVolume(int value) => Volume = Math.Clamp(value, 0, 15);
        public static void SetBright(int value) => Bright = Math.Clamp(value, 5, 255);
        public static void GetVolume() => Engine.SendNativeMessage(Manager, "OnGetVolumeSucceed", Volume.ToString());
        public static void GetBright() => Engine.SendNativeMessage(Manager, "OnGetBrightSucceed", Bright.ToString());
        public static string GetDeviceID() => DeviceID;
        public static int GetMenuID() => MenuID;
        public static int GetNetworkType() => NetworkType;
        /// <summary>The DRM licence always refuses: no playable URL.</summary>
        public static string GetDRMURL(string url) => string.Empty;
    }
}
