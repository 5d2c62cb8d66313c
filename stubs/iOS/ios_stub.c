/*
 * Stand-in of the iOS side of the player: the functions the scripts import from "__Internal".
 * It lists the video files of a folder set for the run (path, thumbnail, name, play time read by
 * ffprobe, size, DRM "0"), keeps brightness and volume, and answers as the iOS plug-ins do:
 * through function-pointer callbacks, or by messages to the loaders' objects, sent through the
 * send-message function that the engine hands over when it loads the library.
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>

typedef void (*send_message_fn)(const char *obj, const char *method, const char *msg);
typedef void (*info_cb)(int tag, const char *path, const char *name, const char *time, const char *thumb,
                        const char *size, const char *drm, const char *vv_idx, const char *vf_idx);
typedef void (*info_end_cb)(int tag, int count);

#define MAX_VIDEOS 512
static send_message_fn send_message;
static char folder[1024] = ".";
static char *videos[MAX_VIDEOS];
static int video_count;
static float brightness = 0.5f, volume = 0.5f;
static int knock_armed;

void UnityStub_SetSendMessage(send_message_fn fn) { send_message = fn; }
void UnityStub_SetFolder(const char *path) { snprintf(folder, sizeof folder, "%s", path); }

static void send(const char *obj, const char *method, const char *msg)
{
    if (send_message) send_message(obj, method, msg ? msg : "");
}

/* tag 4 is the downloads' loader; the others are the gallery's. */
static const char *loader(int tag) { return tag == 4 ? "iOSDownloadVideoLoader" : "iOSVideoLoader"; }

static int is_video(const char *name)
{
    static const char *ext[] = { ".mp4", ".mov", ".m4v", ".avi", ".mkv", ".wmv", ".mpeg", 0 };
    const char *dot = strrchr(name, '.');
    for (int i = 0; dot && ext[i]; i++)
        if (strcasecmp(dot, ext[i]) == 0) return 1;
    return 0;
}

static int by_name(const void *a, const void *b) { return strcmp(*(char *const *)a, *(char *const *)b); }

static void scan(void)
{
    for (int i = 0; i < video_count; i++) free(videos[i]);
    video_count = 0;
    DIR *d = opendir(folder);
    if (!d) return;
    struct dirent *e;
    while ((e = readdir(d)) && video_count < MAX_VIDEOS) {
        if (!is_video(e->d_name)) continue;
        size_t n = strlen(folder) + strlen(e->d_name) + 2;
        videos[video_count] = malloc(n);
        snprintf(videos[video_count++], n, "%s/%s", folder, e->d_name);
    }
    closedir(d);
    qsort(videos, video_count, sizeof *videos, by_name);
}

static void name_of(int i, char *out, size_t n)
{
    const char *base = strrchr(videos[i], '/');
    snprintf(out, n, "%s", base ? base + 1 : videos[i]);
    char *dot = strrchr(out, '.');
    if (dot) *dot = 0;
}

static void thumb_of(int i, char *out, size_t n)
{
    struct stat st;
    snprintf(out, n, "%s", videos[i]);
    char *dot = strrchr(out, '.');
    if (dot) strcpy(dot, ".jpg");
    if (stat(out, &st) != 0) out[0] = 0;
}

static void time_of(int i, char *out, size_t n)
{
    char cmd[2200];
    double seconds = 0;
    snprintf(cmd, sizeof cmd, "ffprobe -v error -show_entries format=duration -of csv=p=0 '%s' </dev/null", videos[i]);
    FILE *p = popen(cmd, "r");
    if (p) {
        if (fscanf(p, "%lf", &seconds) != 1) seconds = 0;
        pclose(p);
    }
    int s = (int)seconds;
    snprintf(out, n, "%02d:%02d:%02d", s / 3600, s / 60 % 60, s % 60);
}

static void size_of(int i, char *out, size_t n)
{
    struct stat st;
    snprintf(out, n, "%lld", stat(videos[i], &st) == 0 ? (long long)st.st_size : 0LL);
}

void iOS_requestData(int tag, info_cb cb, info_end_cb end, int start, int count, const char *key, int vv_idx)
{
    char name[512], time[32], thumb[1100], size[32];
    scan();
    for (int i = start; i < video_count && i < start + count; i++) {
        name_of(i, name, sizeof name);
        if (key && *key && !strcasestr(name, key)) continue;
        time_of(i, time, sizeof time);
        thumb_of(i, thumb, sizeof thumb);
        size_of(i, size, sizeof size);
        cb(tag, videos[i], name, time, thumb, size, "0", "0", "0");
    }
    end(tag, video_count);
}

void iOS_initPlugin(int tag)
{
    char n[16];
    scan();
    snprintf(n, sizeof n, "%d", video_count);
    send(loader(tag), "SetNumberOfVideos", n);
    send(loader(tag), "FinishLoading", "INDEXING");
}

void iOS_requestReload(int tag) { iOS_initPlugin(tag); }

#define ANSWER(fn, method, fill)                                    \
    void fn(int tag, int index)                                      \
    {                                                                \
        char out[1100];                                              \
        if (index < 0 || index >= video_count) return;              \
        fill(index, out, sizeof out);                                \
        send(loader(tag), method, out);                              \
    }

static void path_of(int i, char *out, size_t n) { snprintf(out, n, "%s", videos[i]); }
static void drm_of(int i, char *out, size_t n) { (void)i; snprintf(out, n, "0"); }

ANSWER(iOS_requestVideoPath, "SetVideoPath", path_of)
ANSWER(iOS_requestVideoThumbPath, "SetThumbImage", thumb_of)
ANSWER(iOS_requestVideoName, "SetVideoName", name_of)
ANSWER(iOS_requestVideoPlayTime, "SetPlayTime", time_of)
ANSWER(iOS_requestVideoSize, "SetVideoSize", size_of)
ANSWER(iOS_requestVideoDRM, "SetVideoDRM", drm_of)
ANSWER(iOS_requestVideo, "StartVideo", path_of)

void iOS_requestVideoDate(int tag, int index)
{
    struct stat st;
    char out[32];
    if (index < 0 || index >= video_count || stat(videos[index], &st) != 0) return;
    snprintf(out, sizeof out, "%lld", (long long)st.st_mtime);
    send(loader(tag), "SetVideoDate", out);
}

void iOS_requestLibraryPath(void) { send(loader(4), "SetLibraryPath", folder); }

float iOS_requestCurrentBright(void) { return brightness; }
void iOS_requestChangeBright(float value) { brightness = value < 0 ? 0 : value > 1 ? 1 : value; }
float iOS_requestCurrentVolume(void) { return volume; }
void iOS_requestChangeVolume(float value) { volume = value < 0 ? 0 : value > 1 ? 1 : value; }

void iOS_startDetectKnock(void) { knock_armed = 1; }
/* The host knocks on the phone; once detection is on, the knock object hears of it. */
void UnityStub_Knock(void)
{
    if (knock_armed) send("iOS_KnockCtl", "Knocked", "knock");
}
