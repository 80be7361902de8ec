/*
 * Stand-in for MiscellaneousNativeLib.dll, the vendor's helper library that
 * TALVARIAMainForm calls (MacIdManager, GlobalSettingsPasswordManager, VDISqualeManager).
 * Strings go in and out as UTF-16, as the callers marshal them; returned strings belong to
 * this library (the callers never free them).
 *  - GetMacID: the MAC address of this machine's first up non-loopback interface, as
 *    "xx:xx:xx:xx:xx:xx" (sharedmode is not used); NULL when there is none.
 *  - GetLocalIpAddress(pbx): this machine's IPv4 address on the route to pbx (a UDP socket is
 *    connected to it, which sends nothing); GetIpAddress(pbx): the IPv4 address of the first up
 *    non-loopback interface. Each falls back to the other; NULL when there is none.
 *  - EncryptPassword stores the settings password one-way, as a salted SHA-512 crypt hash, in
 *    $HOME/.config/softphone/settings-password (returns 1 when saved, else 0); CheckPassword gives
 *    1 when the password matches the stored hash, else 0; ReadSavedPassword gives the stored hash,
 *    or "" when no password is saved.
 *  - GetVDIServerHost: the environment variable VDI_SERVER_HOST, by default 127.0.0.1.
 */
#define _GNU_SOURCE
#include <arpa/inet.h>
#include <crypt.h>
#include <ifaddrs.h>
#include <linux/if_packet.h>
#include <net/if.h>
#include <netdb.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/stat.h>
#include <unistd.h>

static uint16_t mac_out[32], local_out[64], ip_out[64], saved_out[256], host_out[256];

/* UTF-16 from the callers to UTF-8. */
static char *to_utf8(const uint16_t *s)
{
    size_t n = 0, i = 0;
    char *out;
    while (s && s[n])
        n++;
    if ((out = malloc(n * 3 + 1)) == NULL)
        return NULL;
    for (n = 0; s && s[n]; n++) {
        uint32_t c = s[n];
        if (c >= 0xD800 && c < 0xDC00 && s[n + 1] >= 0xDC00 && s[n + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++n] - 0xDC00);
        if (c < 0x80)
            out[i++] = c;
        else if (c < 0x800)
            out[i++] = 0xC0 | c >> 6, out[i++] = 0x80 | (c & 0x3F);
        else if (c < 0x10000)
            out[i++] = 0xE0 | c >> 12, out[i++] = 0x80 | (c >> 6 & 0x3F), out[i++] = 0x80 | (c & 0x3F);
        else
            out[i++] = 0xF0 | c >> 18, out[i++] = 0x80 | (c >> 12 & 0x3F),
            out[i++] = 0x80 | (c >> 6 & 0x3F), out[i++] = 0x80 | (c & 0x3F);
    }
    out[i] = 0;
    return out;
}

/* ASCII to a UTF-16 buffer of this library. */
static uint16_t *to_utf16(uint16_t *buf, size_t size, const char *s)
{
    size_t i;
    for (i = 0; s[i] && i < size - 1; i++)
        buf[i] = (unsigned char)s[i];
    buf[i] = 0;
    return buf;
}

uint16_t *GetMacID(int sharedmode)
{
    struct ifaddrs *list, *i;
    char text[32] = "";
    (void)sharedmode;
    if (getifaddrs(&list) != 0)
        return NULL;
    for (i = list; i && !text[0]; i = i->ifa_next) {
        struct sockaddr_ll *ll = (struct sockaddr_ll *)i->ifa_addr;
        unsigned char *a = ll ? ll->sll_addr : NULL;
        if (ll && ll->sll_family == AF_PACKET && ll->sll_halen == 6 && (i->ifa_flags & IFF_UP)
            && !(i->ifa_flags & IFF_LOOPBACK) && (a[0] | a[1] | a[2] | a[3] | a[4] | a[5]))
            snprintf(text, sizeof text, "%02x:%02x:%02x:%02x:%02x:%02x", a[0], a[1], a[2], a[3], a[4], a[5]);
    }
    freeifaddrs(list);
    return text[0] ? to_utf16(mac_out, 32, text) : NULL;
}

static int interface_ip(char *text)
{
    struct ifaddrs *list, *i;
    text[0] = 0;
    if (getifaddrs(&list) != 0)
        return 0;
    for (i = list; i && !text[0]; i = i->ifa_next)
        if (i->ifa_addr && i->ifa_addr->sa_family == AF_INET && (i->ifa_flags & IFF_UP)
            && !(i->ifa_flags & IFF_LOOPBACK))
            inet_ntop(AF_INET, &((struct sockaddr_in *)i->ifa_addr)->sin_addr, text, INET_ADDRSTRLEN);
    freeifaddrs(list);
    return text[0] != 0;
}

static int route_ip(const uint16_t *pbx, char *text)
{
    struct addrinfo hints = { 0 }, *res = NULL;
    struct sockaddr_in me;
    socklen_t len = sizeof me;
    char *host = to_utf8(pbx);
    int s, ok = 0;
    hints.ai_family = AF_INET;
    hints.ai_socktype = SOCK_DGRAM;
    if (host && host[0] && getaddrinfo(host, "9", &hints, &res) == 0) {
        if ((s = socket(AF_INET, SOCK_DGRAM, 0)) >= 0) {
            ok = connect(s, res->ai_addr, res->ai_addrlen) == 0
                 && getsockname(s, (struct sockaddr *)&me, &len) == 0
                 && inet_ntop(AF_INET, &me.sin_addr, text, INET_ADDRSTRLEN) != NULL;
            close(s);
        }
        freeaddrinfo(res);
    }
    free(host);
    return ok;
}

uint16_t *GetLocalIpAddress(const uint16_t *pbx)
{
    char text[INET_ADDRSTRLEN];
    if (route_ip(pbx, text) || interface_ip(text))
        return to_utf16(local_out, 64, text);
    return NULL;
}

uint16_t *GetIpAddress(const uint16_t *pbx)
{
    char text[INET_ADDRSTRLEN];
    if (interface_ip(text) || route_ip(pbx, text))
        return to_utf16(ip_out, 64, text);
    return NULL;
}

static void password_file(char *path, size_t size, int make_dirs)
{
    const char *home = getenv("HOME");
    snprintf(path, size, "%s/.config", home ? home : ".");
    if (make_dirs)
        mkdir(path, 0700);
    strncat(path, "/softphone", size - strlen(path) - 1);
    if (make_dirs)
        mkdir(path, 0700);
    strncat(path, "/settings-password", size - strlen(path) - 1);
}

static int read_saved(char *hash, size_t size)
{
    char path[4096];
    FILE *f;
    password_file(path, sizeof path, 0);
    hash[0] = 0;
    if ((f = fopen(path, "r")) == NULL)
        return 0;
    if (fgets(hash, size, f) == NULL)
        hash[0] = 0;
    fclose(f);
    hash[strcspn(hash, "\r\n")] = 0;
    return hash[0] != 0;
}

int32_t EncryptPassword(const uint16_t *password)
{
    char path[4096], *text = to_utf8(password), *salt, *hash;
    FILE *f;
    int ok = 0;
    salt = text ? crypt_gensalt_ra("$6$", 0, NULL, 0) : NULL;
    hash = salt ? crypt(text, salt) : NULL;
    if (hash && hash[0] == '$') {
        password_file(path, sizeof path, 1);
        if ((f = fopen(path, "w")) != NULL) {
            chmod(path, 0600);
            ok = fprintf(f, "%s\n", hash) > 0;
            ok = fclose(f) == 0 && ok;
        }
    }
    free(salt);
    free(text);
    return ok;
}

int32_t CheckPassword(const uint16_t *password)
{
    char saved[256], *text, *hash;
    int ok = 0;
    if (!read_saved(saved, sizeof saved) || (text = to_utf8(password)) == NULL)
        return 0;
    hash = crypt(text, saved);
    ok = hash && strcmp(hash, saved) == 0;
    free(text);
    return ok;
}

uint16_t *ReadSavedPassword(void)
{
    char saved[256];
    read_saved(saved, sizeof saved);
    return to_utf16(saved_out, 256, saved);
}

uint16_t *GetVDIServerHost(void)
{
    const char *host = getenv("VDI_SERVER_HOST");
    return to_utf16(host_out, 256, host && host[0] ? host : "127.0.0.1");
}
