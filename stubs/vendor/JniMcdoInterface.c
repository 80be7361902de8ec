/*
 * Stand-in for JniMcdoInterface.dll, the vendor's bridge (through a Java VM) to the PBX's
 * management server, called by TALVARIAMainForm's JNIMcdoInterfaceWrapper. No Java VM and
 * no PBX management here: this stand-in keeps the PBX users in memory for the session.
 *  - The users are read once, at the first call, from the environment variable JNIMCDO_USERS:
 *    entries "number,pin,name,firstname[,mac]" separated by ';' (UTF-8), all on PBX node 1.
 *  - InitializeJVM, attach, detach, destroyJVM: 0 (JNI_OK).
 *  - connectToPbx(pbx): 0 and connected, or -1 for an empty pbx; releaseConnection disconnects.
 *    getConnectionNodeNb: 1 while connected, else -1. getExtentionNodeNb(number): 1 for a known
 *    number, else -1.
 *  - getUserMacAddress / getUserDirectoryName / getUserDirectoryFirstName (number, pin): the
 *    user's MAC ("" if none), name, first name; NULL for an unknown number or a wrong pin.
 *  - setUserMacAddress(number, mac, pin): 0 when set, -1 for an unknown number or a wrong pin.
 *  - getDirectoryNbFromMac(mac): the number of the user holding that MAC (compared without case),
 *    or NULL.
 * Strings go in and out as UTF-16, as the caller marshals them; returned strings belong to this
 * library.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef uint16_t u16;

struct user {
    u16 *number, *pin, *name, *firstname, *mac;
    struct user *next;
};

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static struct user *users;
static int loaded, connected;
static const u16 no_pin[1];

static size_t u16len(const u16 *s)
{
    size_t n = 0;
    while (s && s[n])
        n++;
    return n;
}

static u16 *u16dup(const u16 *s)
{
    size_t n = u16len(s);
    u16 *d = malloc((n + 1) * sizeof *d);
    if (d) {
        memcpy(d, s ? s : d, n * sizeof *d);
        d[n] = 0;
    }
    return d;
}

static int u16eq(const u16 *a, const u16 *b, int nocase)
{
    size_t i;
    if (!a || !b)
        return 0;
    for (i = 0; a[i] || b[i]; i++) {
        u16 x = a[i], y = b[i];
        if (nocase && x >= 'A' && x <= 'Z')
            x += 32;
        if (nocase && y >= 'A' && y <= 'Z')
            y += 32;
        if (x != y)
            return 0;
    }
    return 1;
}

/* UTF-8 field [s, end) of JNIMCDO_USERS to UTF-16. */
static u16 *from_utf8(const char *s, const char *end)
{
    u16 *d = malloc((end - s + 1) * sizeof *d);
    size_t n = 0;
    if (!d)
        return NULL;
    while (s < end) {
        uint32_t c = (unsigned char)*s++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        c &= more == 3 ? 0x07 : more == 2 ? 0x0F : more == 1 ? 0x1F : 0x7F;
        while (more-- && s < end)
            c = c << 6 | (*s++ & 0x3F);
        if (c >= 0x10000) {
            d[n++] = 0xD800 + ((c - 0x10000) >> 10);
            d[n++] = 0xDC00 + ((c - 0x10000) & 0x3FF);
        } else
            d[n++] = c;
    }
    d[n] = 0;
    return d;
}

static void load_users(void)
{
    const char *s = getenv("JNIMCDO_USERS");
    struct user **tail = &users;
    if (loaded)
        return;
    loaded = 1;
    while (s && *s) {
        const char *end = s + strcspn(s, ";");
        u16 **fields[5];
        struct user *u = calloc(1, sizeof *u);
        int f;
        if (!u)
            return;
        fields[0] = &u->number, fields[1] = &u->pin, fields[2] = &u->name;
        fields[3] = &u->firstname, fields[4] = &u->mac;
        for (f = 0; f < 5; f++) {
            const char *stop = s + strcspn(s, ",;");
            if (stop > end)
                stop = end;
            *fields[f] = from_utf8(s, stop);
            s = stop < end ? stop + 1 : end;
        }
        *tail = u;
        tail = &u->next;
        s = *end ? end + 1 : end;
    }
}

static struct user *find(const u16 *number, const u16 *pin)
{
    struct user *u;
    load_users();
    for (u = users; u; u = u->next)
        if (u16eq(u->number, number, 0))
            return !pin || u16eq(u->pin, pin, 0) ? u : NULL;
    return NULL;
}

int InitializeJVM(void) { return 0; }
int attach(void) { return 0; }
int detach(void) { return 0; }
int destroyJVM(void) { return 0; }

int connectToPbxForMarshalling(const u16 *pbx)
{
    int ok = u16len(pbx) > 0;
    pthread_mutex_lock(&lock);
    load_users();
    if (ok)
        connected = 1;
    pthread_mutex_unlock(&lock);
    return ok ? 0 : -1;
}

void releaseConnection(void)
{
    pthread_mutex_lock(&lock);
    connected = 0;
    pthread_mutex_unlock(&lock);
}

int getConnectionNodeNb(void)
{
    int node;
    pthread_mutex_lock(&lock);
    node = connected ? 1 : -1;
    pthread_mutex_unlock(&lock);
    return node;
}

int getExtentionNodeNbForMarshalling(const u16 *extentionNumber)
{
    int node;
    pthread_mutex_lock(&lock);
    node = find(extentionNumber, NULL) ? 1 : -1;
    pthread_mutex_unlock(&lock);
    return node;
}

/* which: 0 MAC, 1 name, 2 first name. */
static u16 *user_field(const u16 *number, const u16 *pin, int which)
{
    struct user *u;
    u16 *value;
    pthread_mutex_lock(&lock);
    u = find(number, pin ? pin : no_pin);
    value = !u ? NULL : which == 0 ? u->mac : which == 1 ? u->name : u->firstname;
    pthread_mutex_unlock(&lock);
    return value;
}

u16 *getUserMacAddressForMarshalling(const u16 *extentionNumber, const u16 *pin)
{
    return user_field(extentionNumber, pin, 0);
}

u16 *getUserDirectoryNameForMarshalling(const u16 *extentionNumber, const u16 *pin)
{
    return user_field(extentionNumber, pin, 1);
}

u16 *getUserDirectoryFirstNameForMarshalling(const u16 *extentionNumber, const u16 *pin)
{
    return user_field(extentionNumber, pin, 2);
}

int setUserMacAddressForMarshalling(const u16 *extentionNumber, const u16 *newMacAddress, const u16 *pin)
{
    struct user *u;
    u16 *mac = u16dup(newMacAddress);
    pthread_mutex_lock(&lock);
    u = mac ? find(extentionNumber, pin ? pin : no_pin) : NULL;
    if (u) {
        /* The old string is kept: a caller may still hold it from getUserMacAddress. */
        u->mac = mac;
        mac = NULL;
    }
    pthread_mutex_unlock(&lock);
    free(mac);
    return u ? 0 : -1;
}

u16 *getDirectoryNbFromMacForMarshalling(const u16 *mymac)
{
    struct user *u;
    u16 *number = NULL;
    pthread_mutex_lock(&lock);
    load_users();
    for (u = users; u && !number; u = u->next)
        if (u16len(u->mac) && u16eq(u->mac, mymac, 1))
            number = u->number;
    pthread_mutex_unlock(&lock);
    return number;
}
