/*
 * Subtitles of the playing video. When a new video plays it looks for the subtitle file beside it
 * (the video's path or URL with the .srt extension) and reads it in the chosen encoding
 * (DataBundle.SubtitleEncode: 0 UTF-8, 1 EUC-KR, 2 UTF-16). While it plays, the line for the playback
 * position shows in MovieJSON.SubtitleText and, for the 2D panel, DataBundle.m_captionString; when
 * no video plays, no line shows.
 * SettingSubtitle is told when a subtitle exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class DialogueManager : MonoBehaviour
{
    public static DialogueManager Instance;
    public static string lang = "kr";
    public static bool isSubtitleExist = false;

    /// <summary>
    /// One subtitle line: start and end are playback times in milliseconds, with start inclusive
    /// and end exclusive as Update tests them.
    /// </summary>
    struct Cue
    {
        public int start, end;
        public string text;
    }

    List<Cue> cues = new List<Cue>();
    /// <summary>
    /// The video URL whose subtitles were last requested; Update reloads when the playing URL
    /// differs from it.
    /// </summary>
    string loadedURL;

    void Awake()
    {
        Instance = this;
        // On .NET Core the code page encodings, 949 among them, are available only after this
        // provider is registered.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
    }

    static Encoding ChosenEncoding()
    {
        switch (DataBundle.SubtitleEncode)
        {
            case 1: return Encoding.GetEncoding(949);
            case 2: return Encoding.Unicode;
            // BOM-less UTF-8; a byte order mark in the file comes through as U+FEFF, which Parse
            // trims.
            default: return new UTF8Encoding(false);
        }
    }

    public void ReLoadSubtitle()
    {
        if (!string.IsNullOrEmpty(DataBundle.NowVideoURL))
        {
            // Stopping a running load first keeps an older video's file from landing after the new
            // one's.
            StopCoroutine("LoadSubtitle");
            StartCoroutine("LoadSubtitle", DataBundle.NowVideoURL);
        }
    }

    IEnumerator LoadSubtitle(string videoURL)
    {
        // Recorded before reading, so Update does not restart the load on each frame while the
        // file is read. The old cues are cleared so the last video's lines do not show.
        loadedURL = videoURL;
        cues = new List<Cue>();
        string url = Regex.Replace(videoURL, @"\.[A-Za-z0-9]+(?=$|\?)", ".srt");
        if (url == videoURL)
        {
            yield break;
        }
        byte[] bytes = null;
        // The read goes through AsyncExecutor, and the coroutine resumes once it has set bytes.
        yield return new AsyncExecutor(() => bytes = Read(url));
        if (bytes == null)
        {
            yield break;
        }
        cues = Parse(ChosenEncoding().GetString(bytes));
        isSubtitleExist = cues.Count > 0;
        if (isSubtitleExist)
        {
            GameObject.Find("SettingSubtitle").SendMessage("ShowSubtitle");
        }
    }

    static byte[] Read(string url)
    {
        try
        {
            // The "http" prefix covers https too; a failed status gives null, just as a missing
            // file does.
            if (url.StartsWith("http"))
            {
                using (HttpClient client = new HttpClient())
                {
                    HttpResponseMessage response = client.GetAsync(url).Result;
                    return response.IsSuccessStatusCode ? response.Content.ReadAsByteArrayAsync().Result : null;
                }
            }
            string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }
        catch (Exception)
        {
            // Any failure, network or file, counts as no subtitle.
            return null;
        }
    }

    /// <summary>SubRip cues: a number, "hh:mm:ss,mmm --> hh:mm:ss,mmm", then the text lines.</summary>
    static List<Cue> Parse(string srt)
    {
        List<Cue> list = new List<Cue>();
        Regex time = new Regex(@"(\d+):(\d+):(\d+)[,.](\d+)\s*-->\s*(\d+):(\d+):(\d+)[,.](\d+)");
        // Carriage returns and a leading byte order mark are removed, then blocks are split at
        // blank lines.
        foreach (string block in Regex.Split(srt.Replace("\r", string.Empty).TrimStart('\uFEFF'), @"\n\s*\n"))
        {
            string[] lines = block.Trim().Split('\n');
            // The first line of a block with a timing starts the cue, and every later line is its
            // text; the number line before it is skipped, and a block with no timing adds nothing.
            for (int i = 0; i < lines.Length; i++)
            {
                Match m = time.Match(lines[i]);
                if (!m.Success)
                {
                    continue;
                }
                Cue cue = new Cue();
                cue.start = Ms(m, 1);
                cue.end = Ms(m, 5);
                cue.text = string.Join("\n", lines, i + 1, lines.Length - i - 1);
                list.Add(cue);
                break;
            }
        }
        return list;
    }

    static int Ms(Match m, int g)
    {
        int h = int.Parse(m.Groups[g].Value), min = int.Parse(m.Groups[g + 1].Value), s = int.Parse(m.Groups[g + 2].Value);
        // The fraction is padded or cut to three digits: "5" gives 500 ms and "1234" gives 123, so
        // "00:01:02,5" is ((0 * 60 + 1) * 60 + 2) * 1000 + 500 = 62500.
        int ms = int.Parse(m.Groups[g + 3].Value.PadRight(3, '0').Substring(0, 3), CultureInfo.InvariantCulture);
        return ((h * 60 + min) * 60 + s) * 1000 + ms;
    }

    void Update()
    {
        // No video plays: no line is left shown.
        string line = string.Empty;
        if (DataBundle.isVideoPlay)
        {
            if (DataBundle.NowVideoURL != loadedURL)
            {
                // A change of URL while playing starts loading the new video's subtitles; until
                // they load, cues is empty.
                ReLoadSubtitle();
            }
            int position = VideoMediaPlayer.instance.VideoMedia.GetSeekPosition();
            // Cues are tested in file order, and the first that covers the position is shown, so
            // overlapping cues show only the earlier one.
            foreach (Cue cue in cues)
            {
                if (position >= cue.start && position < cue.end)
                {
                    line = cue.text;
                    break;
                }
            }
        }
        // Written on every frame, so a position between cues, or no video playing, leaves both
        // empty.
        DataBundle.m_captionString = line;
        MovieJSON.SubtitleText.GetComponent<TextMesh>().text = line;
    }
}
