/*
 * The list and playback manager, on the Control object. It loads the online categories and a page of
 * purchased videos from the server, the phone's video files and the downloaded videos, fills the
 * MovieListBox boxes from MovieBar.movieNow, plays an item (a file, or an online content asked of the
 * server) with its screen options, downloads an online item with its progress on the Down panel, and
 * deletes downloaded or purchased items. A page is DataBundle.count items from DataBundle.dataIndex;
 * the boxes show listCount of them at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Control's other scripts call most of these methods by name through SendMessage (CallMovies,
/// CancelMovies, CallReset, CallPageLocal, SetTotalCount's sender ShowPage and others), so renaming
/// one breaks its caller without a compile error.
/// </summary>
public class MovieJSON : MonoBehaviour
{
    public static MovieJSON Instance;

    /// <summary>
    /// These are filled by LoadCategoryRoutine. Until its answer arrives, categoryCode is empty,
    /// and MovieBar indexes it with DataBundle.NowOnlieNum.
    /// </summary>
    public static int catagoryList = 1;
    public static int catagoryStartIndex = 0;
    public static int catagoryCount = 0;
    public static string[] categoryCode = new string[0];
    public static string[] categoryKR = new string[0];

    /// <summary>
    /// The number of list boxes, set in Awake. ShowPage and SetMovie step by this amount.
    /// </summary>
    public static int listCount = 1;
    public static bool isOnlineIMGLoading = false;
    public static string nullVideoMessage = string.Empty;
    public static GameObject SubtitleText;
    /// <summary>
    /// Moves from Ready to FIRST while the server is asked, to ING while the file is fetched, and
    /// to Done when it is saved. EndDownload returns it to Ready, and MovieDown only reacts while
    /// it is Ready.
    /// </summary>
    public static DownloadStat MovieDownloading = DownloadStat.Ready;
    public static DelegateCallback afterPlayMovie;

    /// <summary>The device's video folder, where the phone's videos are listed from.</summary>
    public static string LocalVideoFolder = "/sdcard/Movies";
    /// <summary>The folder that downloaded videos and their index go to.</summary>
    public static string DownloadFolder = "/sdcard/Download/vrplayer";

    public MovieListBox[] ListBoxes;
    public GameObject SubtitleTextObject;
    public TextMesh DownloadText;

    GameObject Control;
    /// <summary>
    /// The loaded page, at most DataBundle.count items. Methods that take a 1-based target read
    /// items[target - 1].
    /// </summary>
    readonly List<ListItem> items = new List<ListItem>();
    /// <summary>
    /// Every video found on the phone, ordered by path. The whole list is replaced after each scan.
    /// </summary>
    List<ListItem> localFiles = new List<ListItem>();
    ListItem downloadItem;
    /// <summary>
    /// Fetch writes this while DownloadRoutine steps the job, and the routine reads it each frame
    /// for the percent text.
    /// </summary>
    float downloadProgress;
    bool downloadCancel;

    /// <summary>
    /// FillBoxes reads clType, and only online single-file items of clType 1 or 2 get the third
    /// SetButton flag. uploader comes from the server's vv_nick.
    /// </summary>
    class ListItem : MP4FileData
    {
        public int clType;
        public string uploader = string.Empty;
    }

    /// <summary>A downloaded file, as kept in the download folder's index.</summary>
    class DownRecord
    {
        public int vv_idx { get; set; }
        public int vf_idx { get; set; }
        public string vv_title { get; set; }
        public string vf_title { get; set; }
        public string file { get; set; }
        public string op1 { get; set; }
        public string op2 { get; set; }
        public int drm { get; set; }
        public long size { get; set; }
        public string time { get; set; }
    }

    void Awake()
    {
        Instance = this;
        SubtitleText = SubtitleTextObject;
        // Set here in Awake so that the box count is known before any page is shown.
        listCount = ListBoxes.Length;
    }

    void Start()
    {
        Control = GameObject.Find("Control");
    }

    /// <summary>
    /// Sets DataBundle.vSt to the current time and returns the request key: the MD5 of the device id
    /// and that time, in lowercase hex.
    /// </summary>
    public static string MakeKeyMD5()
    {
        // The time has 14 digits, from the year down to the second. A later call replaces vSt, so
        // the returned key and vSt must go into the same request together.
        DataBundle.vSt = DateTime.Now.ToString("yyyyMMddHHmmss");
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(DataBundle.uniqueDeviceID + DataBundle.vSt));
        return Convert.ToHexString(hash).ToLower();
    }

    string Query()
    {
        // A fresh key is made on each call. The text starts with "&", so the URL before it must
        // already contain "?".
        DataBundle.vMd = MakeKeyMD5();
        return "&device_id=" + DataBundle.uniqueDeviceID + "&vMd=" + DataBundle.vMd + "&vSt=" + DataBundle.vSt + "&vrAgent=" + DataBundle.UserAgent;
    }

    /// <summary>The server's JSON answer, or null when the request failed.</summary>
    static JSONNode Answer(WWW www)
    {
        // Only the transport error is checked here. Callers still test the answer's "code" field,
        // where "0" means success.
        return www.error == null ? JSON.Parse(www.text) : null;
    }

    /// <summary>Shows the server's message, or the network alert when there was no answer.</summary>
    static void AlertFailure(JSONNode json)
    {
        // With no answer the network alert "159" is shown, and otherwise the server's own "msg"
        // text.
        VideoMediaPlayer.instance.SetAlertPopup(true, json == null ? LanguageChange.instance.LookupByIndex("159") : (string)json["msg"]);
    }

    /// <summary>Asks the server for one file of a content: its URL, titles and screen options.</summary>
    WWW OneVideo(int vv_idx, int vf_idx)
    {
        // The play path and the download path both use this call, so both get the file URL and
        // screen options in the same form.
        return new WWW(DataBundle.JvrUrl + "/onevideo?vv_idx=" + vv_idx + "&vf_idx=" + vf_idx + "&vm_idx=" + DataBundle.UserID + Query());
    }

    #region Categories
    void LoadCategory()
    {
        StartCoroutine(LoadCategoryRoutine());
    }

    IEnumerator LoadCategoryRoutine()
    {
        WWW www = new WWW(DataBundle.JvrUrl + "/category.php?vm_idx=" + DataBundle.UserID + Query());
        yield return www;
        JSONNode json = Answer(www);
        // On failure the arrays and flags from any earlier load are kept, and no alert is shown.
        if (json == null || (string)json["code"] != "0")
            yield break;
        JSONNode data = json["data"];
        catagoryCount = data.Count;
        categoryCode = new string[catagoryCount];
        categoryKR = new string[catagoryCount];
        for (int i = 0; i < catagoryCount; i++)
        {
            categoryCode[i] = data[i]["code"];
            categoryKR[i] = data[i]["name"];
        }
        // The new arrays have to be in place before ResetCatagories reads them.
        catagoryStartIndex = 0;
        LanguageChange.isCategoryLoad = true;
        OnlineBundle.ResetCatagories();
    }
    #endregion

    #region Online list
    void CallMovies()
    {
        // A coroutine started by name can only be stopped by name. Stopping it first means a newer
        // request replaces an older one, so a late answer cannot overwrite the newer page.
        StopCoroutine("CallMoviesRoutine");
        StartCoroutine("CallMoviesRoutine", DataBundle.NowJSONURL);
    }

    void CancelMovies()
    {
        StopCoroutine("CallMoviesRoutine");
        // LanguageSettingTab calls this before leaving the lists, so a pending load does not
        // redraw them.
        isOnlineIMGLoading = false;
    }

    IEnumerator CallMoviesRoutine(string url)
    {
        isOnlineIMGLoading = true;
        WWW www = new WWW(url);
        yield return www;
        // The flag is cleared before the answer is checked, so it is also reset on failure.
        isOnlineIMGLoading = false;
        JSONNode json = Answer(www);
        if (json == null || (string)json["code"] != "0")
        {
            // Every failure here shows the network alert, even when the server sent its own
            // message.
            VideoMediaPlayer.instance.SetAlertPopup(true, LanguageChange.instance.LookupByIndex("159"));
            yield break;
        }
        // items is cleared only after a good answer, so a failed load keeps the previous page.
        items.Clear();
        JSONNode data = json["data"];
        for (int i = 0; i < data.Count; i++)
        {
            JSONNode d = data[i];
            ListItem item = new ListItem();
            // int.Parse and long.Parse throw on a missing or non-numeric field. That ends the
            // coroutine with items partly filled and ShowPage not called.
            item.vv_idx = int.Parse(d["vv_idx"]);
            item.vf_idx = int.Parse(d["vf_idx"]);
            item.vf_cnt = int.Parse(d["vf_cnt"]);
            // Inside a series (VideoType 1), or when vv_title is absent, the file title is used.
            item.mp4FilesName = DataBundle.VideoType == 1 || d["vv_title"] == null ? (string)d["vf_title"] : (string)d["vv_title"];
            item.mp4FilesTime = d["vf_time"];
            item.fileSize = long.Parse(d["vf_size"]);
            item.isDRM = int.Parse(d["drm"]);
            item.clType = int.Parse(d["cl_type"]);
            item.op1 = d["vf_op1"];
            item.op2 = d["vf_op2"];
            item.uploader = d["vv_nick"];
            items.Add(item);
        }
        // "total" is the size of the whole list, not of this page. MovieBar turns it into a page
        // count.
        ShowPage(int.Parse(json["total"]));
    }

    void GetSeriesMoveList(int target)
    {
        // target is 1-based within the loaded page.
        ListItem item = items[target - 1];
        OnlineBundle.instance.SerieseBundle.SetOnlineSeries(true, item.mp4FilesName);
        DataBundle.VideoType = 1;
        DataBundle.ParentVideoIndex = item.vv_idx.ToString();
        // The purchase list's position is saved in PrevDataIndex before the series opens on its
        // first page. VideoType 1 makes MovieBar page with buy_filelist.
        DataBundle.PrevDataIndex = DataBundle.dataIndex;
        DataBundle.dataIndex = 0;
        DataBundle.NowJSONURL = DataBundle.JvrUrl + "/buy_filelist.php?vm_idx=" + DataBundle.UserID + "&vv_idx=" + DataBundle.ParentVideoIndex + "&limit=" + DataBundle.dataIndex + "&offset=" + DataBundle.count + Query();
        CallMovies();
    }

    public void DeleteContent(int vv_idx)
    {
        StartCoroutine(DeleteContentRoutine(vv_idx));
    }

    IEnumerator DeleteContentRoutine(int vv_idx)
    {
        WWW www = new WWW(DataBundle.JvrUrl + "/buy_delete.php?vm_idx=" + DataBundle.UserID + "&vv_idx=" + vv_idx + Query());
        yield return www;
        JSONNode json = Answer(www);
        if (json == null || (string)json["code"] != "0")
        {
            AlertFailure(json);
            yield break;
        }
        // Reloads whatever NowJSONURL still holds, so the same list and page are shown again
        // without the deleted content.
        CallMovies();
    }
    #endregion

    #region Phone videos
    /// <summary>Reads the phone's video files; they are shown when the phone's list is the current one.</summary>
    void LoadMediaMovies()
    {
        StartCoroutine(LoadMediaMoviesRoutine());
    }

    IEnumerator LoadMediaMoviesRoutine()
    {
        List<ListItem> found = new List<ListItem>();
        // The scan runs inside AsyncExecutor, which this coroutine waits on. A missing folder
        // leaves found empty, so the phone list becomes empty.
        yield return new AsyncExecutor(() =>
        {
            if (!Directory.Exists(LocalVideoFolder))
                return;
            foreach (string path in Directory.GetFiles(LocalVideoFolder).Where(IsVideoFile).OrderBy(p => p))
            {
                ListItem item = new ListItem();
                item.mp4FilesPathOrg = path;
                item.mp4FilesPath = new Uri(path).AbsoluteUri;
                item.mp4FilesName = Path.GetFileNameWithoutExtension(path);
                item.mp4FilesTime = PlayTime(path);
                item.fileSize = new FileInfo(path).Length;
                found.Add(item);
            }
        });
        localFiles = found;
        // The new files are only drawn when the phone list is the current one, and the view then
        // jumps back to its first page.
        if (DataBundle.DataType == EDataType.LOCAL)
        {
            DataBundle.dataIndex = 0;
            CallPageLocal();
        }
    }

    static bool IsVideoFile(string path)
    {
        // The extension is compared in lowercase, so "Clip.MP4" counts as a video.
        string ext = Path.GetExtension(path).ToLower();
        return ext == ".mp4" || ext == ".mov" || ext == ".m4v" || ext == ".avi" || ext == ".mkv" || ext == ".wmv" || ext == ".mpeg";
    }

    /// <summary>The play time of a video file, "HH:MM:SS", as the media scanner reads it.</summary>
    static string PlayTime(string path)
    {
        // Runs ffprobe and reads the duration from its output. Adding the arguments one at a time
        // means a path with spaces needs no quoting.
        var info = new System.Diagnostics.ProcessStartInfo("ffprobe") { RedirectStandardOutput = true, RedirectStandardError = true, RedirectStandardInput = true };
        foreach (string arg in new[] { "-v", "error", "-show_entries", "format=duration", "-of", "csv=p=0", path })
            info.ArgumentList.Add(arg);
        double seconds = 0;
        try
        {
            using (var p = System.Diagnostics.Process.Start(info))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                // The output is read in the invariant culture, so "125.7" parses the same in every
                // locale. If ffprobe cannot start or prints nothing, seconds stays 0.
                double.TryParse(output.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds);
            }
        }
        catch (Exception)
        {
        }
        // Fractional seconds are cut off, so 125.7 becomes "00:02:05", and a failure shows
        // "00:00:00".
        return TimeSpan.FromSeconds((int)seconds).ToString(@"hh\:mm\:ss");
    }

    void CallPageLocal()
    {
        items.Clear();
        // Cuts one page from the full list, for example dataIndex 24 and count 12 take files 24 to
        // 35. Past the end the page is empty.
        items.AddRange(localFiles.Skip(DataBundle.dataIndex).Take(DataBundle.count));
        ShowPage(localFiles.Count);
    }
    #endregion

    #region Downloads
    string IndexPath
    {
        get { return Path.Combine(DownloadFolder, "downloads.json"); }
    }

    List<DownRecord> ReadDownloads()
    {
        if (!File.Exists(IndexPath))
            return new List<DownRecord>();
        // With no index file yet, the download list is empty.
        return JsonSerializer.Deserialize<List<DownRecord>>(File.ReadAllText(IndexPath));
    }

    void WriteDownloads(List<DownRecord> records)
    {
        Directory.CreateDirectory(DownloadFolder);
        // The whole index is rewritten on every change.
        File.WriteAllText(IndexPath, JsonSerializer.Serialize(records));
    }

    static ListItem ItemOf(DownRecord r, string name)
    {
        ListItem item = new ListItem();
        item.mp4FilesPathOrg = r.file;
        item.mp4FilesPath = new Uri(r.file).AbsoluteUri;
        item.mp4FilesName = name;
        item.mp4FilesTime = r.time;
        item.fileSize = r.size;
        item.isDRM = r.drm;
        item.op1 = r.op1;
        item.op2 = r.op2;
        item.vv_idx = r.vv_idx;
        item.vf_idx = r.vf_idx;
        // A record always stands for one file, and CallPageDown overwrites this count for its
        // groups.
        item.vf_cnt = 1;
        return item;
    }

    /// <summary>One item a download group: a single file, or a series of files under its title.</summary>
    void CallPageDown()
    {
        List<ListItem> groups = new List<ListItem>();
        // One list entry per vv_idx, in index order, represented by its first record. Three
        // records with vv_idx 7 become one entry with vf_cnt 3, titled with vv_title, which
        // FillBoxes marks as a series.
        foreach (var group in ReadDownloads().GroupBy(r => r.vv_idx))
        {
            DownRecord first = group.First();
            ListItem item = ItemOf(first, group.Count() > 1 ? first.vv_title : first.vf_title);
            item.vf_cnt = group.Count();
            groups.Add(item);
        }
        items.Clear();
        items.AddRange(groups.Skip(DataBundle.dataIndex).Take(DataBundle.count));
        ShowPage(groups.Count);
    }

    void CallPageDownGroup()
    {
        // Lists only the files of the group in DataBundle.downGroup_vv_idx.
        List<DownRecord> group = ReadDownloads().Where(r => r.vv_idx == DataBundle.downGroup_vv_idx).ToList();
        items.Clear();
        items.AddRange(group.Skip(DataBundle.dataIndex).Take(DataBundle.count).Select(r => ItemOf(r, r.vf_title)));
        ShowPage(group.Count);
    }

    public void DeleteDownloadContent(int vv_idx, int vf_idx)
    {
        List<DownRecord> records = ReadDownloads();
        // A vf_idx of 0 removes every file of the content. ToList takes a copy, so the loop can
        // remove records from the list it came from.
        foreach (DownRecord r in records.Where(r => r.vv_idx == vv_idx && (vf_idx == 0 || r.vf_idx == vf_idx)).ToList())
        {
            File.Delete(r.file);
            records.Remove(r);
        }
        WriteDownloads(records);
        // Redraws from the first page, because the current page may no longer exist.
        DataBundle.dataIndex = 0;
        if (DataBundle.VideoType == 0)
            CallPageDown();
        else
            CallPageDownGroup();
    }

    /// <summary>Downloads the listed online file (a series' files share its vv_idx) into the download folder, its progress on the Down panel.</summary>
    public void Downloading(int vv_idx, int vf_idx)
    {
        // Only one download runs at a time, and the item has to be on the loaded page.
        if (MovieDownloading != DownloadStat.Ready)
            return;
        ListItem item = items.FirstOrDefault(i => i.vv_idx == vv_idx && i.vf_idx == vf_idx);
        if (item == null)
            return;
        downloadItem = item;
        downloadProgress = 0;
        downloadCancel = false;
        MovieDownloading = DownloadStat.FIRST;
        // The Down panel shows 0% while the server is asked for the file URL.
        DownloadText.text = item.mp4FilesName + "\n0%";
        Control.SendMessage("ShowObject", "Down");
        StartCoroutine(DownloadRoutine(item));
    }

    IEnumerator DownloadRoutine(ListItem item)
    {
        WWW www = OneVideo(item.vv_idx, item.vf_idx);
        yield return www;
        JSONNode json = Answer(www);
        if (json == null || (string)json["code"] != "0")
        {
            EndDownload();
            AlertFailure(json);
            yield break;
        }
        JSONNode d = json["data"][0];
        // Spaces in the server's URL are escaped before it is used.
        string url = ((string)d["vf_url"]).Replace(" ", "%20");
        // The file is named from the content and file numbers plus the URL's extension, for
        // example "7_3.mp4". A second download of the same file overwrites it.
        string file = Path.Combine(DownloadFolder, item.vv_idx + "_" + item.vf_idx + Path.GetExtension(new Uri(url).AbsolutePath));
        Directory.CreateDirectory(DownloadFolder);
        MovieDownloading = DownloadStat.ING;
        bool ok = false;
        AsyncExecutor job = new AsyncExecutor(() => ok = Fetch(url, file));
        // Each step of the job is one frame. The percent is cut off to a whole number, so a
        // progress of 0.437 shows 43%.
        while (job.MoveNext())
        {
            DownloadText.text = item.mp4FilesName + "\n" + (int)(downloadProgress * 100) + "%";
            yield return null;
        }
        if (!ok)
        {
            // The partial file is removed. On a cancel, CancleMovie has already called
            // EndDownload, so no second alert appears.
            if (File.Exists(file))
                File.Delete(file);
            if (!downloadCancel)
            {
                EndDownload();
                VideoMediaPlayer.instance.SetAlertPopup(true, LanguageChange.instance.LookupByIndex("159"));
            }
            yield break;
        }
        List<DownRecord> records = ReadDownloads();
        // Any earlier record for the same file is replaced, so downloading it again does not add a
        // duplicate entry.
        records.RemoveAll(r => r.vv_idx == item.vv_idx && r.vf_idx == item.vf_idx);
        records.Add(new DownRecord
        {
            vv_idx = item.vv_idx, vf_idx = item.vf_idx, vv_title = (string)d["vv_title"] ?? item.mp4FilesName,
            vf_title = (string)d["vf_title"] ?? item.mp4FilesName, file = file, op1 = d["vf_op1"], op2 = d["vf_op2"],
            drm = item.isDRM, size = new FileInfo(file).Length, time = item.mp4FilesTime,
        });
        WriteDownloads(records);
        // The record just added is last. From here on, downloadItem points to the local file that
        // DownPlayButtonForDownloading plays.
        downloadItem = ItemOf(records.Last(), item.mp4FilesName);
        DownloadText.text = item.mp4FilesName + "\n100%";
        MovieDownloading = DownloadStat.Done;
    }

    bool Fetch(string url, string file)
    {
        try
        {
            using (HttpClient client = new HttpClient())
            using (HttpResponseMessage response = client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).Result)
            {
                if (!response.IsSuccessStatusCode)
                    return false;
                // Without a Content-Length header the progress stays at 0 until the download
                // finishes.
                long total = response.Content.Headers.ContentLength ?? 0;
                using (Stream input = response.Content.ReadAsStreamAsync().Result)
                using (FileStream output = File.Create(file))
                {
                    byte[] buffer = new byte[65536];
                    long done = 0;
                    int n;
                    while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        // A cancel is noticed after the next chunk has been read. Returning false
                        // here leads DownloadRoutine to delete the partial file.
                        if (downloadCancel)
                            return false;
                        output.Write(buffer, 0, n);
                        done += n;
                        // For example, 3 MB read of 12 MB gives a progress of 0.25.
                        downloadProgress = total > 0 ? (float)done / total : 0;
                    }
                }
                return true;
            }
        }
        catch (Exception)
        {
            // Any exception, such as a bad URL or a write error, counts as a failed download.
            return false;
        }
    }

    void EndDownload()
    {
        MovieDownloading = DownloadStat.Ready;
        Control.SendMessage("HideObject", "Down");
    }

    void CancleMovie()
    {
        // Hides the panel at once, while Fetch stops at its next chunk.
        downloadCancel = true;
        EndDownload();
    }

    void DownPlayButtonForDownloading()
    {
        // Playing only starts once the file is saved, and then the panel is closed first.
        if (MovieDownloading != DownloadStat.Done)
            return;
        EndDownload();
        DataBundle.NowVideoDRM = downloadItem.isDRM;
        PlayItem(downloadItem);
    }
    #endregion

    #region Boxes
    void CallReset()
    {
        // Stops any list load and hides every box and the empty-list text, leaving movieNow at 0
        // until the next page arrives.
        StopCoroutine("CallMoviesRoutine");
        isOnlineIMGLoading = false;
        items.Clear();
        MovieBar.movieNow = 0;
        LanguageBundle.instance.NoListShow(false);
        foreach (MovieListBox box in ListBoxes)
            box.gameObject.SetActive(false);
    }

    void ShowPage(int total)
    {
        GameObject movieBar = GameObject.Find("MovieBar");
        // SetTotalCount has to come before SetMovieMax, because SetMovie's text reads the
        // totalCount set here. For example, 12 items with 4 boxes send 9 as the maximum.
        movieBar.SendMessage("SetTotalCount", total);
        // The last first-shown item: MovieAction slides right while MovieBar.movieNow is below it.
        movieBar.SendMessage("SetMovieMax", items.Count == 0 ? 0 : Math.Max(1, items.Count - listCount + 1));
        Control.SendMessage("ShowObject", "MovieOut");
        // An empty page shows nullVideoMessage in place of the boxes.
        if (items.Count == 0)
            LanguageBundle.instance.NoList.GetComponent<TextMesh>().text = nullVideoMessage;
        LanguageBundle.instance.NoListShow(items.Count == 0);
        FillBoxes();
    }

    void FillBoxes()
    {
        for (int i = 0; i < ListBoxes.Length; i++)
        {
            MovieListBox box = ListBoxes[i];
            // Box i shows the item at 1-based position movieNow + i. With movieNow 3 and 4 boxes,
            // items[2] to items[5] are shown, and a movieNow of 0 hides every box.
            int index = MovieBar.movieNow - 1 + i;
            if (MovieBar.movieNow < 1 || index >= items.Count)
            {
                box.gameObject.SetActive(false);
                continue;
            }
            ListItem item = items[index];
            box.gameObject.SetActive(true);
            box.clType = item.clType;
            bool online = DataBundle.DataType == EDataType.ONLINE;
            box.SetButton(false, false, online && item.vf_cnt <= 1 && (item.clType == 1 || item.clType == 2), item.vf_idx);
            box.IsSeries = item.vf_cnt > 1;
            box.vf_cnt = item.vf_cnt;
            box.vv_idx = item.vv_idx;
            box.SetMovieName(item.mp4FilesName);
            box.SetMovieTotalTime(item.mp4FilesTime);
            box.SetMovieDRM(item.isDRM, item.fileSize, item.mp4FilesName);
        }
    }

    /// <summary>
    /// The same redraw is reachable under three message names.
    /// </summary>
    void SetMovieIMG()
    {
        FillBoxes();
    }

    void SetLocalMovie()
    {
        FillBoxes();
    }

    void SetDownMovie()
    {
        FillBoxes();
    }
    #endregion

    #region Playing
    /// <summary>Plays the target'th item of the loaded page (1-based): a file at once, an online item through the server.</summary>
    void PlayMovie(int target)
    {
        // Online items go through the server, so a purchase is checked before anything plays,
        // while phone and downloaded files play at once.
        ListItem item = items[target - 1];
        if (DataBundle.DataType == EDataType.ONLINE)
            CheckContent(target, item.vv_idx, item.vf_idx);
        else
            PlayItem(item);
    }

    void PlayItem(ListItem item)
    {
        PlayVideo(item.mp4FilesPath, item.mp4FilesName, item.uploader, item.op1, item.op2);
    }

    public void CheckContent(int index, int vv_idx, int vf_idx)
    {
        CheckContent(index, vv_idx, vf_idx, null, null);
    }

    /// <summary>
    /// Asks the server for the content and plays it. Content not bought yet goes to the purchase of
    /// its list box (index, 1-based in the loaded page; 0 when no box shows it).
    /// </summary>
    public void CheckContent(int index, int vv_idx, int vf_idx, DelegateCallback onOk, DelegateCallback onFail)
    {
        StartCoroutine(CheckContentRoutine(index, vv_idx, vf_idx, onOk, onFail));
    }

    IEnumerator CheckContentRoutine(int index, int vv_idx, int vf_idx, DelegateCallback onOk, DelegateCallback onFail)
    {
        WWW www = OneVideo(vv_idx, vf_idx);
        yield return www;
        JSONNode json = Answer(www);
        // code is null when there was no answer.
        string code = json == null ? null : (string)json["code"];
        if (code == "0")
        {
            JSONNode d = json["data"][0];
            string name = (string)d["vv_title"] ?? (string)d["vf_title"];
            // Inside a series the file title wins over the content title.
            if (DataBundle.VideoType == 1 && d["vf_title"] != null)
                name = d["vf_title"];
            PlayVideo(((string)d["vf_url"]).Replace(" ", "%20"), name, d["vv_nick"], d["vf_op1"], d["vf_op2"]);
            if (onOk != null)
                onOk();
            yield break;
        }
        // Box i shows position movieNow + i, so index 5 with movieNow 3 means box 2. Code "2" only
        // opens the purchase when that box is on screen, and otherwise the alert is shown.
        int boxIndex = index - MovieBar.movieNow;
        if (code == "2" && index > 0 && boxIndex >= 0 && boxIndex < ListBoxes.Length)
            ListBoxes[boxIndex].gameObject.SendMessage("OnClickBuyPlay");
        else
            AlertFailure(json);
        // onFail runs for every outcome other than "0", including the hand-off to a purchase.
        if (onFail != null)
            onFail();
    }

    /// <summary>
    /// Starts a video as the phone app's intent does: the player shown, the screen options set (read
    /// from the name when none are given), then load and play.
    /// </summary>
    void PlayVideo(string url, string name, string uploader, string op1, string op2)
    {
        GameObject Controlpoint = GameObject.Find("Point");
        VideoMediaPlayer.isunLoading = true;
        VideoMediaPlayer.isUnLoadingTime = 0.0f;
        GameObject.Find("Play").SendMessage("Hide");
        Control.SendMessage("HideObject", "Main");
        Control.SendMessage("ShowObject", "Menu");
        Control.SendMessage("ShowObject", "Player");
        Control.SendMessage("HideObject", "Screen");
        Control.SendMessage("HideObject", "Subtitle");
        Color hideColor = Color.white;
        hideColor.a = 0.0f;
        Controlpoint.GetComponent<Renderer>().material.color = hideColor;
        GameObject.Find("LoadingAim").SendMessage("LoadingShow");
        // Needs at least eight entries in VideoMediaPlayer.instance.Videos, and every one is moved
        // out of view before loading.
        for (int i = 0; i <= 7; i++)
        {
            VideoMediaPlayer.instance.Videos[i].transform.localPosition = new Vector3(0.0f, 50.0f, 0.0f);
        }
        DialogueManager.isSubtitleExist = false;
        GameObject.Find("SettingSubtitle").SendMessage("HideSubtitle");
        DataBundle.NowPlayVideoURLList.Clear();
        DataBundle.NowVideoURL = url;
        DataBundle.NowVideoName = name;
        DataBundle.NowVideoUploader = uploader ?? string.Empty;
        DataBundle.isSubtitleOn = false;
        SubtitleText.transform.localScale = Vector3.zero;
        VideoMediaPlayer.instance.SpriteSetting("icon_off", GameObject.Find("SubtitleOnOff"));
        // Server items carry their options, while phone files have none and are read from the
        // name.
        if (string.IsNullOrEmpty(op1))
            SetOPByTitle(name);
        else
            SetMovieOP(op1, op2, false);
        Control.SendMessage("DefaultHideObject", "LoQu");
        Control.SendMessage("DefaultHideObject", "MiQu");
        Control.SendMessage("DefaultHideObject", "HiQu");
        Control.SendMessage("DefaultHideObject", "HDQu");
        // The screen shape and stereo layout are set above, before MediaLoad and MediaPlay, so the
        // load uses them.
        Control.SendMessage("MediaLoad");
        Control.SendMessage("MediaPlay");
        DataBundle.isVideoPlay = true;
    }

    /// <summary>
    /// Sets the screen shape (scene: 1 plane, 2 cinema, 3 180, 4 360) and the stereo layout (mode: 1
    /// single, 2 left-right, 3 up-down; reverse gives right-left or down-up).
    /// </summary>
    public void SetMovieOP(string scene, string mode, bool reverse)
    {
        string[] sprites = { "vcon_plane", "vcon_cinema", "vcon_180", "vcon_360" };
        string[] buttons = { "ScreenPlane", "ScreenCinema", "Screen180", "Screen360" };
        string[] meshes = { "Plane", "Cinema", "Half", "Sphere" };
        // scene "1" to "4" becomes shape 0 to 3, for example "3" gives "Half" and lights
        // "vcon_180_on". The lock is hidden only for 360, and the rate buttons show only for plane
        // and cinema.
        int shape = int.Parse(scene) - 1;
        for (int i = 0; i < 4; i++)
            VideoMediaPlayer.instance.SpriteSetting(sprites[i] + (i == shape ? "_on" : "_off"), GameObject.Find(buttons[i]));
        DataBundle.VideoMesh = meshes[shape];
        Control.SendMessage("ShowObject", "Video" + meshes[shape]);
        Control.SendMessage(shape == 3 ? "DefaultHideObject" : "DefaultShowObject", "Lock");
        foreach (string rate in new[] { "ScR0", "ScR1", "ScR2", "ScR3", "ScNB", "ScTB" })
            Control.SendMessage(shape < 2 ? "DefaultShowObject" : "DefaultHideObject", rate);
        // Any mode other than "2" or "3" plays as a single image.
        switch (mode)
        {
            case "2":
                Control.SendMessage("SetOutput", reverse ? "RL" : "LR");
                break;
            case "3":
                Control.SendMessage("SetOutput", reverse ? "DU" : "UD");
                break;
            default:
                Control.SendMessage("SetOutput", "Normal");
                break;
        }
    }

    /// <summary>
    /// Reads the screen options from a title's words: 360 or 180 for the shape; LR or SBS, RL, UD (TB,
    /// OU) or DU for the stereo layout. A title with none of them plays flat and single.
    /// </summary>
    void SetOPByTitle(string title)
    {
        string scene = "1", mode = "1";
        bool reverse = false;
        // Later words override earlier ones. For example, "Trip_360_TB.mp4" splits into TRIP, 360,
        // TB and MP4, giving scene 4 with an up-down layout.
        foreach (string word in (title ?? string.Empty).ToUpper().Split(' ', '_', '-', '.', '(', ')', '[', ']'))
        {
            switch (word)
            {
                case "360": scene = "4"; break;
                case "180": scene = "3"; break;
                case "LR": case "SBS": mode = "2"; reverse = false; break;
                case "RL": mode = "2"; reverse = true; break;
                case "UD": case "TB": case "OU": mode = "3"; reverse = false; break;
                case "DU": case "BT": mode = "3"; reverse = true; break;
            }
        }
        SetMovieOP(scene, mode, reverse);
    }
    #endregion
}
