/*
 * Stand-in of the content servers (the video portal and the shop): a small HTTP server bound to
 * 127.0.0.1. Runs reach it through the HTTP proxy setting, so it answers by path whatever host a
 * request names. It serves the catalog data file (categories, users and their purchases, videos and
 * their files) and the media it lists, made at start with ffmpeg. Lists page by limit (the first
 * item) and offset (how many). The shop's purchase answers unpaid and the DRM licence check always
 * refuses.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace ContentServer
{
    /// <summary>
    /// Stands in for the remote content servers by answering on the loopback address from a JSON
    /// catalog and a media folder. StartAsync reads the catalog, writes each listed file's subtitle
    /// text beside it, has ffmpeg render a test-pattern clip for each media file not yet in the
    /// folder, then starts the server and records the port it actually bound. Each request's path
    /// and query is logged; paths containing /media/ are served from the folder by file name with
    /// range support. Other paths are answered by their last segment under a lock on the catalog,
    /// so a purchase that buy_delete removes stays gone for later requests, and an unknown name
    /// gives 404.
    /// </summary>
    public sealed class Server : IAsyncDisposable
    {
        public const string MediaHost = "http://m.vrportal.example/vrapp/unity/media/";
        readonly WebApplication app;
        readonly JsonObject catalog;
        readonly string mediaFolder;
        public int Port { get; private set; }
        /// <summary>Every request's path and query, in order.</summary>
        public List<string> Requests { get; } = new List<string>();

        Server(JsonObject catalog, string mediaFolder, int port)
        {
            this.catalog = catalog;
            this.mediaFolder = mediaFolder;
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            app = builder.Build();
            app.Run(Handle);
        }

        /// <summary>Makes the catalog's missing media in the folder and starts on the port (0: a free one).</summary>
        public static async Task<Server> StartAsync(string mediaFolder, int port = 0, string catalogPath = null)
        {
            catalogPath ??= Path.Combine(AppContext.BaseDirectory, "catalog.json");
            var catalog = JsonNode.Parse(File.ReadAllText(catalogPath)).AsObject();
            Directory.CreateDirectory(mediaFolder);
            foreach (var file in Files(catalog))
                MakeMedia(mediaFolder, file);
            var server = new Server(catalog, mediaFolder, port);
            await server.app.StartAsync();
            var address = server.app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            server.Port = new Uri(address).Port;
            return server;
        }

        public ValueTask DisposeAsync() => app.DisposeAsync();

        static IEnumerable<JsonObject> Files(JsonObject catalog) =>
            catalog["videos"].AsArray().SelectMany(v => v["files"].AsArray()).Select(f => f.AsObject());

        static void MakeMedia(string folder, JsonObject file)
        {
            string path = Path.Combine(folder, (string)file["media"]);
            if (file["srt"] != null)
                File.WriteAllText(Path.ChangeExtension(path, ".srt"), (string)file["srt"]);
            if (File.Exists(path)) return;
            string part = path + ".part.mp4";
            var info = new ProcessStartInfo("ffmpeg") { RedirectStandardError = true, RedirectStandardOutput = true, RedirectStandardInput = true };
            foreach (var a in new[] { "-nostdin", "-y", "-v", "error", "-f", "lavfi", "-i", "testsrc2=size=320x180:rate=10", "-t", ((int)file["seconds"]).ToString(),
                "-pix_fmt", "yuv420p", "-c:v", "mpeg4", part })
                info.ArgumentList.Add(a);
            using var p = Process.Start(info);
            p.StandardError.ReadToEnd();
            p.WaitForExit();
            if (p.ExitCode == 0) File.Move(part, path);
        }

        async Task Handle(HttpContext ctx)
        {
            string path = ctx.Request.Path.Value ?? string.Empty;
            lock (Requests) Requests.Add(path + ctx.Request.QueryString);
            if (path.Contains("/media/"))
            {
                string file = Path.Combine(mediaFolder, Path.GetFileName(path));
                if (!File.Exists(file)) { ctx.Response.StatusCode = 404; return; }
                await Results.File(file, file.EndsWith(".srt") ? "text/plain" : "video/mp4", enableRangeProcessing: true).ExecuteAsync(ctx);
                return;
            }
            JsonObject answer;
            lock (catalog) answer = Answer(Path.GetFileName(path), ctx.Request.Query);
            if (answer == null) { ctx.Response.StatusCode = 404; return; }
            ctx.Response.ContentType = "application/json; charset=utf-8";
            await ctx.Response.WriteAsync(answer.ToJsonString(new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }

        static JsonObject Code(string code, string msg = null)
        {
            var o = new JsonObject { ["code"] = code };
            if (msg != null) o["msg"] = msg;
            return o;
        }

        JsonObject User(IQueryCollection q) => catalog["users"]?[(string)q["vm_idx"] ?? string.Empty]?.AsObject();
        IEnumerable<JsonObject> Videos() => catalog["videos"].AsArray().Select(v => v.AsObject());
        static int Int(IQueryCollection q, string name) => int.TryParse(q[name], out int i) ? i : 0;

        /// <summary>A request key, when given, must be the MD5 of the device id and the time sent with it.</summary>
        static bool KeyValid(IQueryCollection q)
        {
            if (!q.ContainsKey("vMd")) return true;
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes((string)q["device_id"] + (string)q["vSt"]));
            return Convert.ToHexString(hash).Equals(q["vMd"], StringComparison.OrdinalIgnoreCase);
        }

        JsonObject Answer(string name, IQueryCollection q)
        {
            if (!KeyValid(q)) return Code("9", "잘못된 요청입니다.");
            var user = User(q);
            var bought = user?["purchases"]?.AsArray().Select(n => (int)n).ToList() ?? new List<int>();
            switch (name)
            {
                case "category.php":
                    return new JsonObject { ["code"] = "0", ["data"] = catalog["categories"].DeepClone() };
                case "buy_list.php":
                {
                    string cate = q["cate"];
                    var list = Videos().Where(v => bought.Contains((int)v["vv_idx"]) && (cate == "0000" || (string)v["cate"] == cate))
                        .Select(v => Row(v, v["files"].AsArray()[0].AsObject(), v["files"].AsArray().Count)).ToList();
                    return Page(list, q);
                }
                case "buy_filelist.php":
                {
                    var video = Videos().FirstOrDefault(v => (int)v["vv_idx"] == Int(q, "vv_idx") && bought.Contains((int)v["vv_idx"]));
                    if (video == null) return Code("1", "구매 내역이 없습니다.");
                    return Page(video["files"].AsArray().Select(f => Row(video, f.AsObject(), 1)).ToList(), q);
                }
                case "onevideo":
                {
                    var video = Videos().FirstOrDefault(v => (int)v["vv_idx"] == Int(q, "vv_idx"));
                    if (video == null) return Code("1", "영상을 찾을 수 없습니다.");
                    var files = video["files"].AsArray().Select(f => f.AsObject()).ToList();
                    var file = files.FirstOrDefault(f => (int)f["vf_idx"] == Int(q, "vf_idx")) ?? files[0];
                    bool paid = (int?)file["price"] is int price && price > 0;
                    if (paid && !(user?["bought_files"]?.AsArray().Any(n => (int)n == (int)file["vf_idx"]) ?? false))
                        return Code("2", "구매가 필요한 영상입니다.");
                    var row = Row(video, file, 1);
                    row["vf_url"] = MediaHost + (string)file["media"];
                    return new JsonObject { ["code"] = "0", ["data"] = new JsonArray(row) };
                }
                case "buy_delete.php":
                {
                    if (user == null) return Code("1", "로그인이 필요합니다.");
                    var purchases = user["purchases"].AsArray();
                    var item = purchases.FirstOrDefault(n => (int)n == Int(q, "vv_idx"));
                    if (item == null) return Code("1", "구매 내역이 없습니다.");
                    purchases.Remove(item);
                    return Code("0");
                }
                case "comm.php":
                    // The DRM licence check stands for a licence server: it always refuses.
                    return q["flag"] == "drmCheck" ? Code("30", "DRM 라이선스를 확인할 수 없습니다.") : Code("1", "알 수 없는 요청입니다.");
                case "coinUse":
                    // The shop's purchase: always unpaid.
                    return new JsonObject { ["code"] = "0", ["result"] = "UNPAID", ["msg"] = "결제되지 않았습니다." };
                case "logout":
                    return Code("0");
                case "myinfo":
                    return user == null ? Code("1", "회원 정보가 없습니다.") : new JsonObject { ["code"] = "0", ["data"] = (string)user["email"] };
            }
            return null;
        }

        JsonObject Row(JsonObject video, JsonObject file, int count)
        {
            return new JsonObject
            {
                ["vv_idx"] = ((int)video["vv_idx"]).ToString(),
                ["vf_idx"] = ((int)file["vf_idx"]).ToString(),
                ["vf_cnt"] = count.ToString(),
                ["vv_title"] = (string)video["vv_title"],
                ["vf_title"] = (string)file["vf_title"],
                ["vv_nick"] = (string)video["vv_nick"],
                ["vf_op1"] = (string)file["vf_op1"],
                ["vf_op2"] = (string)file["vf_op2"],
                ["vf_time"] = TimeSpan.FromSeconds((int)file["seconds"]).ToString(@"hh\:mm\:ss"),
                ["vf_size"] = new FileInfo(Path.Combine(mediaFolder, (string)file["media"])).Length.ToString(),
                ["drm"] = ((int)video["drm"]).ToString(),
                ["cl_type"] = ((int)video["cl_type"]).ToString(),
            };
        }

        static JsonObject Page(List<JsonObject> rows, IQueryCollection q)
        {
            int start = Int(q, "limit"), count = q.ContainsKey("offset") ? Int(q, "offset") : rows.Count;
            return new JsonObject
            {
                ["code"] = "0",
                ["total"] = rows.Count.ToString(),
                ["data"] = new JsonArray(rows.Skip(start).Take(count).Select(r => (JsonNode)r).ToArray()),
            };
        }
    }
}
