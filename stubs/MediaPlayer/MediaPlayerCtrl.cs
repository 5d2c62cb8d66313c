/*
 * Stand-in of the video player plug-in. Load really opens the file or URL with ffprobe (duration,
 * width, height); the position advances with the engine's time while playing; the end fires OnEnd
 * unless looping; GetVideoTexture decodes the frame at the position with ffmpeg.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE { NOT_READY, READY, END, PLAYING, PAUSED, STOPPED, ERROR }

    public enum MEDIAPLAYER_ERROR
    {
        MEDIA_ERROR_NOT_VALID_FOR_PROGRESSIVE_PLAYBACK = 200,
        MEDIA_ERROR_IO = -1004,
        MEDIA_ERROR_MALFORMED = -1007,
        MEDIA_ERROR_UNSUPPORTED = -1010,
        MEDIA_ERROR_UNKNOWN = 1,
    }

    public delegate void VideoEnd();
    public delegate void VideoReady();
    public delegate void VideoFirstFrameReady();
    public delegate void VideoError(MEDIAPLAYER_ERROR errorCode, MEDIAPLAYER_ERROR errorCodeExtra);

    /// <summary>The largest frame side the player's texture takes.</summary>
    const int MaxSide = 4096;

    public string m_strFileName = string.Empty;
    public bool m_bLoop;
    public bool m_bFullScreen;
    public int m_drm;

    public VideoEnd OnEnd;
    public VideoEnd OnEnd2d;
    public VideoError OnVideoError2d;
    public VideoReady OnReady;
    public VideoFirstFrameReady OnVideoFirstFrameReady;
    public VideoError OnVideoError;

    MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;
    Task<Probe> opening;
    Probe media;
    bool playWhenReady;
    float positionMs;
    /// <summary>The volume last set, 0 to 1.</summary>
    public float Volume { get; private set; } = 1f;

    sealed class Probe
    {
        public int durationMs, width, height;
        public MEDIAPLAYER_ERROR? error;
    }

    public void Load(string strFileName)
    {
        UnLoad();
        m_strFileName = strFileName ?? string.Empty;
        string source = m_strFileName;
        Engine.BeginOutsideWork();
        // In this stub, opening runs ffprobe on a thread-pool task and counts as outside work, so
        // the engine's frames also take real time until it ends; the real plug-in opens the media
        // through the phone's native player instead.
        opening = Task.Run(() => { try { return Open(source); } finally { Engine.EndOutsideWork(); } });
    }

    static Probe Open(string source)
    {
        if (string.IsNullOrEmpty(source)) return new Probe { error = MEDIAPLAYER_ERROR.MEDIA_ERROR_IO };
        string path = source.StartsWith("file://") ? new Uri(source).LocalPath : source;
        if (!path.Contains("://") && !File.Exists(path)) return new Probe { error = MEDIAPLAYER_ERROR.MEDIA_ERROR_IO };
        var (code, output) = Run("ffprobe", "-v", "error", "-select_streams", "v:0", "-show_entries", "stream=width,height:format=duration",
            "-of", "default=noprint_wrappers=1", path);
        if (code != 0) return new Probe { error = path.Contains("://") ? MEDIAPLAYER_ERROR.MEDIA_ERROR_IO : MEDIAPLAYER_ERROR.MEDIA_ERROR_MALFORMED };
        var probe = new Probe();
        foreach (var line in output.Split('\n'))
        {
            var kv = line.Trim().Split('=');
            if (kv.Length != 2) continue;
            if (kv[0] == "width") int.TryParse(kv[1], out probe.width);
            if (kv[0] == "height") int.TryParse(kv[1], out probe.height);
            if (kv[0] == "duration" && double.TryParse(kv[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double s)) probe.durationMs = (int)(s * 1000);
        }
        if (probe.width <= 0 || probe.height <= 0) probe.error = MEDIAPLAYER_ERROR.MEDIA_ERROR_UNSUPPORTED;
        else if (probe.width > MaxSide || probe.height > MaxSide) probe.error = MEDIAPLAYER_ERROR.MEDIA_ERROR_NOT_VALID_FOR_PROGRESSIVE_PLAYBACK;
        return probe;
    }

    static (int, string) Run(string program, params string[] args)
    {
        var info = new ProcessStartInfo(program) { RedirectStandardOutput = true, RedirectStandardError = true, RedirectStandardInput = true, UseShellExecute = false };
        foreach (var a in args) info.ArgumentList.Add(a);
        using var p = Process.Start(info);
        var stdout = p.StandardOutput.BaseStream;
        var buffer = new MemoryStream();
        var readErr = p.StandardError.ReadToEndAsync();
        stdout.CopyTo(buffer);
        p.WaitForExit();
        readErr.Wait();
        return (p.ExitCode, System.Text.Encoding.Latin1.GetString(buffer.ToArray()));
    }

    void Update()
    {
        if (opening != null && opening.IsCompleted)
        {
            media = opening.Result;
            opening = null;
            if (media.error.HasValue)
            {
                state = MEDIAPLAYER_STATE.ERROR;
                OnVideoError?.Invoke(media.error.Value, media.error.Value);
                OnVideoError2d?.Invoke(media.error.Value, media.error.Value);
                return;
            }
            state = MEDIAPLAYER_STATE.READY;
            OnReady?.Invoke();
            if (playWhenReady) Play();
            return;
        }
        if (state != MEDIAPLAYER_STATE.PLAYING) return;
        // Here the position only advances with the engine's frame time, whatever is decoded,
        // unlike the real player, whose position follows its native playback.
        positionMs += Time.deltaTime * 1000f;
        if (positionMs >= media.durationMs)
        {
            if (m_bLoop) { positionMs = 0; return; }
            positionMs = media.durationMs;
            state = MEDIAPLAYER_STATE.END;
            OnEnd?.Invoke();
        }
    }

    public void UnLoad()
    {
        opening = null;
        media = null;
        playWhenReady = false;
        positionMs = 0;
        state = MEDIAPLAYER_STATE.NOT_READY;
    }

    public void Play()
    {
        if (media == null || media.error.HasValue) { playWhenReady = opening != null; return; }
        bool first = state == MEDIAPLAYER_STATE.READY;
        if (state == MEDIAPLAYER_STATE.END || state == MEDIAPLAYER_STATE.STOPPED) positionMs = 0;
        state = MEDIAPLAYER_STATE.PLAYING;
        if (first) OnVideoFirstFrameReady?.Invoke();
    }

    public void Pause()
    {
        playWhenReady = false;
        if (state == MEDIAPLAYER_STATE.PLAYING) state = MEDIAPLAYER_STATE.PAUSED;
    }

    public void Stop()
    {
        playWhenReady = false;
        if (state == MEDIAPLAYER_STATE.PLAYING || state == MEDIAPLAYER_STATE.PAUSED || state == MEDIAPLAYER_STATE.END)
        {
            state = MEDIAPLAYER_STATE.STOPPED;
            positionMs = 0;
        }
    }

    public void SeekTo(int iSeek)
    {
        if (media == null || media.error.HasValue) return;
        positionMs = Math.Clamp(iSeek, 0, media.durationMs);
    }

    public int GetSeekPosition() => (int)positionMs;
    public int GetDuration() => media == null || media.error.HasValue ? 0 : media.durationMs;
    /// <summary>The buffered percent: a local file is all there once opened; a URL is read on demand, so what has been played.</summary>
    public int GetCurrentSeekPercent()
    {
        if (media == null || media.error.HasValue) return 0;
        if (!m_strFileName.Contains("://") || m_strFileName.StartsWith("file://")) return 100;
        return media.durationMs == 0 ? 100 : Math.Min(100, (int)(positionMs * 100 / media.durationMs));
    }
    /// <summary>
    /// This stub only records the volume and plays no sound, whereas the real player applies it to
    /// the audio it plays.
    /// </summary>
    public void SetVolume(float fVolume) => Volume = fVolume;
    public MEDIAPLAYER_STATE GetCurrentState() => state;
    public int Call_GetVideoWidth() => media?.width ?? 0;
    public int Call_GetVideoHeight() => media?.height ?? 0;

    /// <summary>The frame at the position, decoded by ffmpeg; null before the video is open.</summary>
    public Texture2D GetVideoTexture()
    {
        if (media == null || media.error.HasValue) return null;
        string path = m_strFileName.StartsWith("file://") ? new Uri(m_strFileName).LocalPath : m_strFileName;
        int w = media.width, h = media.height;
        // Each call decodes one frame with a separate ffmpeg run at the current position, and
        // nothing is decoded between calls, unlike the real player, which decodes continuously
        // while playing.
        var (code, raw) = Run("ffmpeg", "-nostdin", "-v", "error", "-ss", (positionMs / 1000f).ToString(CultureInfo.InvariantCulture), "-i", path,
            "-frames:v", "1", "-f", "rawvideo", "-pix_fmt", "rgba", "-");
        if (code != 0 || raw.Length < w * h * 4) return null;
        var tex = new Texture2D(w, h, TextureFormat.ARGB32, false);
        var colors = new Color[w * h];
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
            {
                int i = ((h - 1 - y) * w + x) * 4; // ffmpeg's rows run top down, the texture's bottom up
                colors[y * w + x] = new Color(raw[i] / 255f, raw[i + 1] / 255f, raw[i + 2] / 255f, raw[i + 3] / 255f);
            }
        tex.SetPixels(colors, 0);
        tex.Apply();
        return tex;
    }

    /// <summary>Scales the object's width to the video's aspect, keeping its height.</summary>
    public void ResizeFor2d(GameObject target)
    {
        if (media == null || media.height == 0) return;
        Vector3 s = target.transform.localScale;
        target.transform.localScale = new Vector3(s.y * media.width / media.height, s.y, s.z);
    }
}

/// <summary>A screen part that shows the player's texture; the player scales it.</summary>
public class VideoCopyTexture : MonoBehaviour { }
