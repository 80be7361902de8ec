/*
 * Stand-in for AudioHandsetWrapper.dll, the vendor's USB audio handset driver wrapper that
 * VVXServer's AudioHandsetManager calls. No handset exists here, so this stand-in plays one:
 *  - the handset is present when the environment variable AUDIOHANDSET_FIFO names a path; the
 *    stand-in makes a FIFO there (mkfifo) if none exists;
 *  - after WrapperSetCapture a thread reads lines from that FIFO and posts to the window given:
 *      offhook -> 950 (lifted), onhook -> 952 (hung up), mute -> 951, unmute -> 949
 *    through PostMessageW of the user32 stand-in (libuser32.so beside this library), e.g.
 *      echo offhook > "$AUDIOHANDSET_FIFO"
 *  - the Notify calls record the state they are told in "$AUDIOHANDSET_FIFO.state"
 *    (lines capture=, talking=, speaker=, ringing=, mute=).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define MM_AUDIO_HANDSET_OFF_MUTE 949
#define MM_AUDIO_HANDSET_OFF_HOOK 950
#define MM_AUDIO_HANDSET_ON_MUTE 951
#define MM_AUDIO_HANDSET_ON_HOOK 952


static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static char fifo[4096];
static int present, watching;
static void *capture_wnd;
static pthread_t watcher;
static int talking, speaker, ringing, mute;

#include "find_post.h"

static void write_state(void)
{
    char path[4200];
    FILE *f;
    if (!fifo[0])
        return;
    snprintf(path, sizeof path, "%s.state", fifo);
    if ((f = fopen(path, "w")) == NULL)
        return;
    fprintf(f, "capture=%d\ntalking=%d\nspeaker=%d\nringing=%d\nmute=%d\n",
            capture_wnd != NULL, talking, speaker, ringing, mute);
    fclose(f);
}

static void handle_line(char *line)
{
    unsigned int msg = 0;
    void *wnd;
    post_fn post;
    line[strcspn(line, " \t\r")] = 0;
    if (strcmp(line, "offhook") == 0)
        msg = MM_AUDIO_HANDSET_OFF_HOOK;
    else if (strcmp(line, "onhook") == 0)
        msg = MM_AUDIO_HANDSET_ON_HOOK;
    else if (strcmp(line, "mute") == 0)
        msg = MM_AUDIO_HANDSET_ON_MUTE;
    else if (strcmp(line, "unmute") == 0)
        msg = MM_AUDIO_HANDSET_OFF_MUTE;
    pthread_mutex_lock(&lock);
    wnd = capture_wnd;
    pthread_mutex_unlock(&lock);
    if (msg && wnd && (post = find_post()) != NULL)
        post(wnd, msg, 0, 0);
}

static void *watch(void *arg)
{
    char buf[256];
    size_t len = 0;
    int fd = open((const char *)arg, O_RDWR | O_NONBLOCK);
    if (fd < 0)
        return NULL;
    while (__atomic_load_n(&watching, __ATOMIC_SEQ_CST)) {
        struct pollfd p = { fd, POLLIN, 0 };
        ssize_t n;
        char *nl;
        if (poll(&p, 1, 200) <= 0)
            continue;
        n = read(fd, buf + len, sizeof buf - 1 - len);
        if (n <= 0)
            continue;
        len += n;
        buf[len] = 0;
        while ((nl = strchr(buf, '\n')) != NULL) {
            *nl = 0;
            handle_line(buf);
            len -= nl + 1 - buf;
            memmove(buf, nl + 1, len + 1);
        }
        if (len == sizeof buf - 1)
            len = 0;
    }
    close(fd);
    return NULL;
}

void WrapperSetLogConfigFilePath(const char *logPath)
{
    (void)logPath;
}

/* 1 when the handset is present (AUDIOHANDSET_FIFO set and a FIFO there), else 0. */
int WrapperGetAudioHandset(const char *devicename)
{
    const char *path = getenv("AUDIOHANDSET_FIFO");
    struct stat st;
    (void)devicename;
    pthread_mutex_lock(&lock);
    present = 0;
    if (path && path[0] && strlen(path) < sizeof fifo) {
        strcpy(fifo, path);
        if (mkfifo(fifo, 0600) == 0 || errno == EEXIST)
            present = stat(fifo, &st) == 0 && S_ISFIFO(st.st_mode);
    }
    pthread_mutex_unlock(&lock);
    return present;
}

int WrapperSetCapture(const char *pSoftphoneName, void *hWnd, int port)
{
    int ok;
    (void)pSoftphoneName;
    (void)port;
    pthread_mutex_lock(&lock);
    ok = present && hWnd;
    if (ok) {
        capture_wnd = hWnd;
        if (!watching) {
            watching = 1;
            if (pthread_create(&watcher, NULL, watch, fifo) != 0)
                watching = 0;
        }
        write_state();
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

void WrapperReleaseCapture(void)
{
    int joining;
    pthread_mutex_lock(&lock);
    capture_wnd = NULL;
    joining = watching;
    __atomic_store_n(&watching, 0, __ATOMIC_SEQ_CST);
    write_state();
    pthread_mutex_unlock(&lock);
    if (joining)
        pthread_join(watcher, NULL);
}

void WrapperReleaseObject(void)
{
    WrapperReleaseCapture();
    present = 0;
}

static void record(int *field, int value)
{
    pthread_mutex_lock(&lock);
    *field = value;
    write_state();
    pthread_mutex_unlock(&lock);
}

void WrapperNotifyCallStateChange(int isTalking) { record(&talking, isTalking); }
void WrapperNotifySpeakerStateChange(int speakerState) { record(&speaker, speakerState); }
void WrapperNotifyRingingState(int isIncoming) { record(&ringing, isIncoming); }
void WrapperNotifyMicrophoneMute(int pAction) { record(&mute, pAction); }
