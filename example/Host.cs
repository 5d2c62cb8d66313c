/*
 * The host's part: the folders of the run, the content server stand-in on a free loopback port with
 * the HTTP proxy setting pointed at it, the device stand-ins, the engine's data folder and the scene.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

public sealed class Host
{
    public static ContentServer.Server Server { get; private set; }
    public string RunFolder { get; }
    public string VideoFolder => Path.Combine(RunFolder, "videos");
    public string DownloadFolder => Path.Combine(RunFolder, "downloads");
    public string DataFolder => Path.Combine(RunFolder, "data");
    public string IOSFolder => Path.Combine(RunFolder, "ios");

    Host(string runFolder) { RunFolder = Path.GetFullPath(runFolder); }

    /// <summary>Starts the server (once a process), points the device and the engine at the run's folders and loads the scene.</summary>
    public static async Task<Host> StartAsync(string runFolder)
    {
        var host = new Host(runFolder);
        foreach (var dir in new[] { host.VideoFolder, host.DownloadFolder, host.DataFolder, host.IOSFolder })
            Directory.CreateDirectory(dir);
        if (Server == null)
        {
            Server = await ContentServer.Server.StartAsync(Path.Combine(Path.GetTempPath(), "vrplayer-media"));
            string proxy = $"http://127.0.0.1:{Server.Port}";
            Environment.SetEnvironmentVariable("http_proxy", proxy);
            HttpClient.DefaultProxy = new WebProxy(proxy);
            Android.Device.Install();
        }
        PlayerPrefs.DataFolder = host.DataFolder;
        PlayerPrefs.Reload();
        Resources.Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        MovieJSON.LocalVideoFolder = host.VideoFolder;
        MovieJSON.DownloadFolder = host.DownloadFolder;
        IOS.IOSDevice.Load(typeof(MovieJSON).Assembly, host.IOSFolder);
        Scene.Build();
        return host;
    }

    /// <summary>
    /// Makes a small video file with ffmpeg: a test pattern of the given size and length, or another
    /// generated source, through a filter when one is given.
    /// </summary>
    public static string MakeVideo(string path, int seconds = 3, string size = "320x180", string filter = null, string source = null)
    {
        var info = new System.Diagnostics.ProcessStartInfo("ffmpeg") { RedirectStandardError = true, RedirectStandardInput = true };
        var args = new System.Collections.Generic.List<string> { "-nostdin", "-y", "-v", "error", "-f", "lavfi", "-i", source ?? $"testsrc2=size={size}:rate=10", "-t", seconds.ToString() };
        if (filter != null) args.AddRange(new[] { "-vf", filter });
        args.AddRange(new[] { "-pix_fmt", "yuv420p", "-c:v", "mpeg4", path });
        foreach (var a in args)
            info.ArgumentList.Add(a);
        using var p = System.Diagnostics.Process.Start(info);
        p.StandardError.ReadToEnd();
        p.WaitForExit();
        return path;
    }
}
