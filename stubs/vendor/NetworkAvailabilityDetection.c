/*
 * Stand-in for NetworkAvailabilityDetection.dll, the vendor's network availability watcher that
 * TALVARIAMainForm and VVXServer call (NetworkDetectionManager). It does the real work
 * here: the network counts as connected while a non-loopback interface is up and running with an
 * IPv4 or IPv6 address (getifaddrs). After startDetectingChanges a thread checks every second and,
 * on a change, posts WM_USER+190 (1214) to the window given to init, wParam = the new status
 * (1 connected, 0 not), through PostMessageW of the user32 stand-in (libuser32.so beside this
 * library). getNetworkLastStatus gives the status before the latest change (the status at init
 * until one happens).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <ifaddrs.h>
#include <net/if.h>
#include <pthread.h>
#include <stdint.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

#define MSG_NETWORK_STATUS (0x0400 + 128 + 32 + 30)


static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static void *wnd;
static int inited, current, last, running;
static pthread_t detector;

#include "find_post.h"

int isNetworkConnected(void)
{
    struct ifaddrs *list, *i;
    int up = 0;
    if (getifaddrs(&list) != 0)
        return 0;
    for (i = list; i; i = i->ifa_next)
        if (i->ifa_addr && (i->ifa_addr->sa_family == AF_INET || i->ifa_addr->sa_family == AF_INET6)
            && (i->ifa_flags & IFF_UP) && (i->ifa_flags & IFF_RUNNING) && !(i->ifa_flags & IFF_LOOPBACK))
            up = 1;
    freeifaddrs(list);
    return up;
}

static void ensure_inited(void)
{
    if (!inited) {
        current = last = isNetworkConnected();
        inited = 1;
    }
}

void init(void *handle)
{
    pthread_mutex_lock(&lock);
    wnd = handle;
    inited = 0;
    ensure_inited();
    pthread_mutex_unlock(&lock);
}

static void *detect(void *arg)
{
    (void)arg;
    while (__atomic_load_n(&running, __ATOMIC_SEQ_CST)) {
        int now = isNetworkConnected(), changed = 0;
        void *h;
        post_fn post;
        pthread_mutex_lock(&lock);
        ensure_inited();
        if (now != current) {
            last = current;
            current = now;
            changed = 1;
        }
        h = wnd;
        pthread_mutex_unlock(&lock);
        if (changed && h && (post = find_post()) != NULL)
            post(h, MSG_NETWORK_STATUS, now, 0);
        sleep(1);
    }
    return NULL;
}

void startDetectingChanges(void)
{
    pthread_mutex_lock(&lock);
    if (!running) {
        running = 1;
        if (pthread_create(&detector, NULL, detect, NULL) != 0)
            running = 0;
    }
    pthread_mutex_unlock(&lock);
}

void stopDetectingChanges(void)
{
    int joining;
    pthread_mutex_lock(&lock);
    joining = running;
    __atomic_store_n(&running, 0, __ATOMIC_SEQ_CST);
    pthread_mutex_unlock(&lock);
    if (joining)
        pthread_join(detector, NULL);
}

int getNetworkLastStatus(void)
{
    int status;
    pthread_mutex_lock(&lock);
    ensure_inited();
    status = last;
    pthread_mutex_unlock(&lock);
    return status;
}
