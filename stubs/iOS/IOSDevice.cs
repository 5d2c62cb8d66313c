/*
 * Stand-in of the iOS side: loads the native library for the scripts' DllImport("__Internal"),
 * points it at the folder of videos for the run, and lets the host knock on the phone.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;

namespace IOS
{
    public static unsafe class IOSDevice
    {
        static IntPtr library;

        public static string LibraryPath => Path.Combine(AppContext.BaseDirectory, "libios_stub.so");

        /// <summary>Resolves the scripts' "__Internal" imports to the library and sets its video folder.</summary>
        public static void Load(Assembly scripts, string videoFolder)
        {
            if (library == IntPtr.Zero)
            {
                Engine.UseNativeLibrary(scripts, LibraryPath);
                library = NativeLibrary.Load(LibraryPath);
            }
            SetFolder(videoFolder);
        }

        public static void SetFolder(string videoFolder)
        {
            IntPtr text = Marshal.StringToCoTaskMemUTF8(videoFolder);
            ((delegate* unmanaged<IntPtr, void>)NativeLibrary.GetExport(library, "UnityStub_SetFolder"))(text);
            Marshal.FreeCoTaskMem(text);
        }

        /// <summary>A knock on the phone; heard once the scripts started knock detection.</summary>
        public static void Knock() => ((delegate* unmanaged<void>)NativeLibrary.GetExport(library, "UnityStub_Knock"))();
    }
}
