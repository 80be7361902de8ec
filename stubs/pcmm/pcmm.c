/*
 * Stand-in for pcmm.dll, the vendor's native phone engine, and for the PBX behind it (neither
 * can be had). It is a stand-in: no network traffic and no audio. It keeps the settings it is
 * given and answers the getters from them; on pcmm_connect it plays the PBX's part on its own
 * thread: link states through the status callback (codes of pcmmCbMessagesCodes, VVXServer
 * mgt.bridge.cs), then a home screen, the LEDs and the terminal as NOE messages through the NOE
 * parser callback (codes of callback_code, VVXServer callback_code.cs; the pointer is the native
 * struct the program reads, in the natural C layout of its C_*_t declarations), and the pages of
 * the add-on modules of the type and number the program configures. Events given to
 * pcmm_noe_snd_notify are answered the plainest way the screen allows; the list's "Incoming call"
 * rings (double burst cadence, ring on) until off-hook answers or on-hook rejects it. No sound
 * device: pcmm_test_speaker appends what it is asked to play ("start" or "stop", device, sound
 * file, tab-separated) to the file that PCMM_SPEAKER names.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef void (*status_cb_t)(int code, void *param);
typedef void (*noe_cb_t)(int code, void *param, unsigned char wparam);

/* pcmmCbMessagesCodes */
enum { UA_LINK_UP = 8, UA_LINK_DOWN = 9, UA_REGISTERING_MODE = 17, UA_AUDIO_IDLE = 38,
       UA_MUTE_ON_OFF = 39, UA_RING_ON_OFF = 40, UA_NOE_CONNECTED = 42, UA_START_RTP = 46, UA_STOP_RTP = 47,
       UA_SET_RING_CADENCE = 92 };
/* callback_code */
enum { NOE_MSG_CREATE_ACTIONBOX = 31, NOE_MSG_CREATE_FRAMEBOX = 32, NOE_MSG_CREATE_LISTBOX = 34,
       NOE_MSG_CREATE_TEXTBOX = 36, NOE_MSG_SET_TEXTBOX = 43, NOE_MSG_CREATE_DATEBOX = 66,
       NOE_MSG_SET_DATE = 70, NOE_MSG_SET_LED = 89, NOE_MSG_CREATE_AOMEL = 98, NOE_MSG_CREATE_AOM = 101,
       NOE_MSG_SET_SCREEN = 104, NOE_MSG_CREATE_AOM40 = 105, NOE_MSG_SET_TERMINAL = 109 };
/* event opcodes (NOEManager.OPCODE_EVT_*) */
enum { EVT_ONHOOK = 6, EVT_OFFHOOK = 7, EVT_LISTBOX = 129, EVT_ACTIONBOX = 133, EVT_AOM_KEY_PRESS = 146,
       EVT_AOM_KEY_RELEASE = 149 };
/* add-on modules: the aom_type values (AomUserControl.AOM_TYPE; 3 none), at most three pages; the
 * first module of each type has AomUserControl's object id (AOM10_OBJECTID...), the next ones 3 on */
enum { AOM10, AOM40, AOMEL, MAX_AOMS = 3, AOMEL_KEYS = 14 };
static const int aom_keys[] = { 10, 40, AOMEL_KEYS }, aom_first_id[] = { 148, 149, 147 };
/* object ids: the program's own (NOEManager) and those of the home screen served here */
enum { TERMINAL_ID = 1, LEDS_ID = 5, SCREEN_ID = 6, DATE_ID = 7,
       HOME_FRAME = 0x1000, HOME_DATEBOX, HOME_TEXT, HOME_LIST, HOME_ACTION };

#define BOX_HEADER uint16_t objectid, anchorid; uint8_t grid, x, y, w, h, visible; uint16_t cycling_time
typedef struct { BOX_HEADER; uint8_t type, bpp, contrast, clearscreen; } C_screen_t;
typedef struct { BOX_HEADER; uint8_t border, vsplit, autospread, cycling; } C_framebox_t;
typedef struct { BOX_HEADER; uint8_t fontid, halign, valign, padding_1; const char *format; } C_datebox_t;
typedef struct { const char *today, *tomorrow; } s_date_item;
typedef struct { uint16_t objectid, year; uint8_t month, day, h, m, s, padding_2; uint16_t padding_3;
                 s_date_item item[2]; } C_date_t;
typedef struct { uint16_t icon, padding_1; const char *label, *value; uint8_t ownership, padding_2;
                 uint16_t padding_3; } s_listbox_item;
typedef struct { BOX_HEADER; uint8_t fontid, halign, valign, mode, active, showevent, showactive, circular,
                 realcount, start, count, border, disablelongpress, padding_1; int16_t padding_2;
                 s_listbox_item item[32]; } C_listbox_t;
typedef struct { BOX_HEADER; uint8_t fontid, padding_1; uint16_t icon; const char *label, *value;
                 uint8_t ownership; } C_actionbox_t;
typedef struct { BOX_HEADER; uint8_t fontid, halign, valign, padding_1; uint16_t icon, padding_2;
                 const char *label, *append; uint8_t mode; } C_textbox_t;
typedef struct { uint16_t objectid; uint8_t onoff, count; struct { uint8_t mode, color; } item[6]; } C_leds_t;
/* C_AOM_t (AOM10, the first 10 items) and C_AOM40_t; C_AOMEL_t */
typedef struct { uint8_t type, padding1; uint16_t icon; uint32_t value; uint8_t ownership, padding2;
                 uint16_t padding3; } s_aom_item;
typedef struct { uint16_t objectid; uint8_t address, all_icons_off, contrast, eventmode, count, padding1;
                 s_aom_item item[40]; } C_AOM_t;
typedef struct { uint8_t type, padding1; uint16_t icon; const char *label; uint32_t value; uint8_t ownership,
                 padding2; uint16_t padding3; } s_aomel_item;
typedef struct { uint16_t objectid; uint8_t address, all_icons_off, all_labels_off, contrast, eventmode, count;
                 s_aomel_item item[AOMEL_KEYS]; } C_AOMEL_t;
typedef struct { uint16_t objectid; uint8_t reset_mode; uint16_t mtu; uint8_t negative_ack, CS_idle_state,
                 PS_idle_state; uint16_t session_timeout; uint8_t link_type, term_type; int64_t serialnum;
                 uint32_t serialnum_size; int64_t hardversion; uint32_t hardversion_size; int64_t softversion;
                 uint32_t softversion_size, rom_size, ram_size, reset_cause, arp_spoofing; } C_terminal_t;

#define P64 (sizeof(void *) == 8)
_Static_assert(sizeof(C_listbox_t) == (P64 ? 1056 : 540), "C_listbox_t");
_Static_assert(sizeof(C_date_t) == (P64 ? 48 : 28), "C_date_t");
_Static_assert(sizeof(C_actionbox_t) == (P64 ? 40 : 28), "C_actionbox_t");
_Static_assert(sizeof(C_textbox_t) == (P64 ? 48 : 32), "C_textbox_t");
_Static_assert(sizeof(C_leds_t) == 16 && sizeof(C_terminal_t) == 80, "C_leds_t, C_terminal_t");
_Static_assert(sizeof(C_AOM_t) == 488 && sizeof(C_AOMEL_t) == (P64 ? 344 : 232), "C_AOM40_t, C_AOMEL_t");

static const char *list_labels[] = { "Voicemail", "Directory", "Call log", "Settings", "Incoming call" };
static const char *list_values[] = { "1", "2", "3", "4", "5" };
static const char *action_labels[] = { "Menu", "Redial", "Forward" };
static const char *action_values[] = { "menu", "redial", "forward" };
#define NLIST 5
#define RING_ITEM 4
#define NACTION 3

enum { EV_CONNECT, EV_DOWN, EV_MUTE, EV_LEDS, EV_NOTIFY };
typedef struct { int kind; uint8_t opcode, index; int16_t objid; } event_t;
#define QLEN 32

typedef struct pcmm {
    pthread_mutex_t lock;
    pthread_cond_t wake;
    int refs, quit, head, n;
    event_t queue[QLEN];
    status_cb_t status_cb;
    noe_cb_t noe_cb;
    void *context;
    /* settings given */
    int use_wnd_messaging, use_named_mutex, bt_port, protect, csm_port, ike_port, https_tftp_order;
    int fsne, hostname_override, cert_answer;
    unsigned char vta_type, aom_type;
    char customization[256], local_ip[64], cpu[64], tftp[64], tscip[64], sub_type[64], custom_param[5][256];
    char cert_file[256], pkey_file[256], passphrase[128], audio_props[256];
    uint16_t cert_cn[128], render_dev[256], capture_dev[256];
    /* state */
    int connected, ua_connected, muted, handsfree, in_call, ringing;
    unsigned char mute_byte, ring_byte;
    int16_t cadence;
    /* what the engine thread sends; kept here, the program may keep pointers into it */
    C_screen_t screen;
    C_framebox_t frame;
    C_datebox_t datebox;
    C_date_t date;
    C_textbox_t text;
    C_listbox_t list;
    C_actionbox_t action[NACTION];
    C_leds_t leds;
    C_terminal_t terminal;
    C_AOM_t aom[MAX_AOMS];
    C_AOMEL_t aomel[MAX_AOMS];
    char date_text[2][2][48], text_label[128], aom_label[MAX_AOMS][AOMEL_KEYS][16];
} pcmm;

static void put(char *dst, size_t n, const char *src) { snprintf(dst, n, "%s", src ? src : ""); }

/* A byte[] comes without its length: taken up to the first byte that is not printable text. */
static void put_bytes(char *dst, size_t n, const unsigned char *src)
{
    size_t i = 0;
    while (src && i + 1 < n && src[i] >= 0x20 && src[i] < 0x7f) { dst[i] = (char)src[i]; i++; }
    dst[i] = 0;
}

static void put_wide(uint16_t *dst, size_t n, const uint16_t *src)
{
    size_t i = 0;
    while (src && i + 1 < n && src[i]) { dst[i] = src[i]; i++; }
    dst[i] = 0;
}

static int post(pcmm *p, int kind, uint8_t opcode, int16_t objid, uint8_t index)
{
    int ok;
    pthread_mutex_lock(&p->lock);
    ok = p->n < QLEN;
    if (ok) {
        p->queue[(p->head + p->n++) % QLEN] = (event_t){ kind, opcode, index, objid };
        pthread_cond_signal(&p->wake);
    }
    pthread_mutex_unlock(&p->lock);
    return ok;
}

/* Each callback pointer is read once: pcmm_delete may clear it meanwhile. */
static void status(pcmm *p, int code, void *param) { status_cb_t cb = p->status_cb; if (cb) cb(code, param); }
static void noe(pcmm *p, int code, void *param) { noe_cb_t cb = p->noe_cb; if (cb) cb(code, param, 0); }

static void send_leds(pcmm *p)
{
    p->leds = (C_leds_t){ .objectid = LEDS_ID, .onoff = 1, .count = 6 };
    p->leds.item[0].mode = p->handsfree ? 1 : 0; /* LED_HANDSFREE */
    p->leds.item[2].mode = p->muted ? 1 : 0;     /* LED_MUTE */
    noe(p, NOE_MSG_SET_LED, &p->leds);
}

static void set_text(pcmm *p, const char *what, const char *chosen)
{
    snprintf(p->text_label, sizeof p->text_label, "%s%s", what, chosen ? chosen : "");
    p->text.label = p->text_label;
    noe(p, NOE_MSG_SET_TEXTBOX, &p->text);
}

static void home_screen(pcmm *p)
{
    time_t now = time(NULL);
    struct tm tm[2];
    int i;

    localtime_r(&now, &tm[0]);
    now += 24 * 3600;
    localtime_r(&now, &tm[1]);
    for (i = 0; i < 2; i++) {
        strftime(p->date_text[0][i], sizeof p->date_text[0][i], "%d/%m/%Y", &tm[i]);
        strftime(p->date_text[1][i], sizeof p->date_text[1][i], "%A %d %B %Y", &tm[i]);
    }
    p->screen = (C_screen_t){ .objectid = SCREEN_ID, .anchorid = SCREEN_ID, .grid = 1, .w = 10, .h = 10,
                              .visible = 1, .bpp = 16, .contrast = 9, .clearscreen = 1 };
    noe(p, NOE_MSG_SET_SCREEN, &p->screen);
    p->frame = (C_framebox_t){ .objectid = HOME_FRAME, .anchorid = SCREEN_ID, .grid = 1, .w = 10, .h = 10,
                               .visible = 1 };
    noe(p, NOE_MSG_CREATE_FRAMEBOX, &p->frame);
    p->datebox = (C_datebox_t){ .objectid = HOME_DATEBOX, .anchorid = HOME_FRAME, .grid = 1, .w = 10, .h = 1,
                                .visible = 1, .halign = 1, .valign = 1, .format = "DL" };
    noe(p, NOE_MSG_CREATE_DATEBOX, &p->datebox);
    p->date = (C_date_t){ .objectid = DATE_ID, .year = (uint16_t)(tm[0].tm_year + 1900),
                          .month = (uint8_t)(tm[0].tm_mon + 1), .day = (uint8_t)tm[0].tm_mday,
                          .h = (uint8_t)tm[0].tm_hour, .m = (uint8_t)tm[0].tm_min, .s = (uint8_t)tm[0].tm_sec,
                          .item = { { p->date_text[0][0], p->date_text[0][1] },
                                    { p->date_text[1][0], p->date_text[1][1] } } };
    noe(p, NOE_MSG_SET_DATE, &p->date);
    snprintf(p->text_label, sizeof p->text_label, "PBX %s", p->cpu);
    p->text = (C_textbox_t){ .objectid = HOME_TEXT, .anchorid = HOME_FRAME, .grid = 1, .y = 1, .w = 10, .h = 1,
                             .visible = 1, .halign = 1, .valign = 1, .label = p->text_label, .append = "" };
    noe(p, NOE_MSG_CREATE_TEXTBOX, &p->text);
    p->list = (C_listbox_t){ .objectid = HOME_LIST, .anchorid = HOME_FRAME, .grid = 1, .y = 2, .w = 10, .h = 5,
                             .visible = 1, .valign = 1, .showevent = 1, .showactive = 1, .realcount = NLIST,
                             .count = NLIST };
    for (i = 0; i < NLIST; i++)
        p->list.item[i] = (s_listbox_item){ .label = list_labels[i], .value = list_values[i] };
    noe(p, NOE_MSG_CREATE_LISTBOX, &p->list);
    for (i = 0; i < NACTION; i++) {
        p->action[i] = (C_actionbox_t){ .objectid = (uint16_t)(HOME_ACTION + i), .anchorid = HOME_FRAME, .grid = 1,
                                        .x = (uint8_t)(i % 2 * 5), .y = (uint8_t)(8 + i / 2), .w = 5, .h = 1,
                                        .visible = 1, .label = action_labels[i], .value = action_values[i] };
        noe(p, NOE_MSG_CREATE_ACTIONBOX, &p->action[i]);
    }
    send_leds(p);
    p->terminal = (C_terminal_t){ .objectid = TERMINAL_ID, .mtu = 1500, .term_type = p->vta_type };
    noe(p, NOE_MSG_SET_TERMINAL, &p->terminal);
}

/* The add-on module pages: NB_AOMS modules (the program's environment) of the type it gave. */
static void aom_pages(pcmm *p)
{
    const char *nb = getenv("NB_AOMS");
    int m, i, n = nb ? atoi(nb) : 0;

    for (m = 0; m < n && m < MAX_AOMS && p->aom_type <= AOMEL; m++) {
        uint16_t id = (uint16_t)(aom_first_id[p->aom_type] + 3 * m);
        if (p->aom_type == AOMEL) {
            p->aomel[m] = (C_AOMEL_t){ .objectid = id, .address = (uint8_t)m, .eventmode = 1, .count = AOMEL_KEYS };
            for (i = 0; i < AOMEL_KEYS; i++) {
                snprintf(p->aom_label[m][i], sizeof p->aom_label[m][i], "AOM %d key %d", m + 1, i + 1);
                p->aomel[m].item[i] = (s_aomel_item){ .label = p->aom_label[m][i], .value = (uint32_t)i + 1 };
            }
            noe(p, NOE_MSG_CREATE_AOMEL, &p->aomel[m]);
        } else {
            p->aom[m] = (C_AOM_t){ .objectid = id, .address = (uint8_t)m, .eventmode = 1,
                                   .count = (uint8_t)aom_keys[p->aom_type] };
            for (i = 0; i < aom_keys[p->aom_type]; i++)
                p->aom[m].item[i].value = (uint32_t)i + 1;
            noe(p, p->aom_type == AOM10 ? NOE_MSG_CREATE_AOM : NOE_MSG_CREATE_AOM40, &p->aom[m]);
        }
    }
}

/* An incoming call rings (on) or stops ringing. */
static void ring(pcmm *p, int on)
{
    p->ringing = on;
    p->ring_byte = (unsigned char)on;
    if (on) {
        p->cadence = 1; /* cadenceCode DoubleBurst */
        status(p, UA_SET_RING_CADENCE, &p->cadence);
    }
    status(p, UA_RING_ON_OFF, &p->ring_byte);
}

/* The PBX's answer to an event of the program. */
static void answer(pcmm *p, const event_t *ev)
{
    int m = p->aom_type <= AOMEL ? (ev->objid - aom_first_id[p->aom_type]) / 3 : -1;
    char key[32];

    if (ev->opcode == EVT_LISTBOX && ev->objid == HOME_LIST && ev->index == RING_ITEM && !p->in_call) {
        set_text(p, "Incoming call", NULL);
        ring(p, 1);
    } else if (ev->opcode == EVT_LISTBOX && ev->objid == HOME_LIST && ev->index < NLIST) {
        set_text(p, "Chosen: ", list_labels[ev->index]);
    } else if (ev->opcode == EVT_ACTIONBOX && ev->objid >= HOME_ACTION && ev->objid < HOME_ACTION + NACTION) {
        set_text(p, "Chosen: ", action_labels[ev->objid - HOME_ACTION]);
    } else if (ev->opcode == EVT_ONHOOK && p->ringing) {
        ring(p, 0);
        set_text(p, "Call rejected", NULL);
    } else if (ev->opcode == EVT_OFFHOOK && !p->in_call) {
        if (p->ringing)
            ring(p, 0);
        p->in_call = 1;
        status(p, UA_START_RTP, NULL);
        set_text(p, "Line open", NULL);
    } else if (ev->opcode == EVT_ONHOOK && p->in_call) {
        p->in_call = 0;
        status(p, UA_STOP_RTP, NULL);
        status(p, UA_AUDIO_IDLE, NULL);
        set_text(p, "Line closed", NULL);
    } else if ((ev->opcode == EVT_AOM_KEY_PRESS || ev->opcode == EVT_AOM_KEY_RELEASE) && m >= 0 && m < MAX_AOMS
               && ev->objid == aom_first_id[p->aom_type] + 3 * m && ev->index >= 1 && ev->index <= aom_keys[p->aom_type]) {
        snprintf(key, sizeof key, "AOM %d key %d", m + 1, ev->index);
        set_text(p, ev->opcode == EVT_AOM_KEY_PRESS ? "Pressed: " : "Released: ", key);
    }
}

static void handle(pcmm *p, const event_t *ev)
{
    switch (ev->kind) {
    case EV_CONNECT:
        status(p, UA_REGISTERING_MODE, NULL);
        status(p, UA_LINK_UP, NULL);
        pthread_mutex_lock(&p->lock);
        p->ua_connected = p->connected;
        pthread_mutex_unlock(&p->lock);
        status(p, UA_NOE_CONNECTED, NULL);
        home_screen(p);
        aom_pages(p);
        break;
    case EV_DOWN:
        p->ringing = 0;
        if (p->in_call) {
            p->in_call = 0;
            status(p, UA_STOP_RTP, NULL);
            status(p, UA_AUDIO_IDLE, NULL);
        }
        status(p, UA_LINK_DOWN, NULL);
        break;
    case EV_MUTE:
        p->mute_byte = ev->index;
        status(p, UA_MUTE_ON_OFF, &p->mute_byte);
        send_leds(p);
        break;
    case EV_LEDS:
        send_leds(p);
        break;
    case EV_NOTIFY:
        answer(p, ev);
        break;
    }
}

/* The engine's own thread: runs the queued work in order until pcmm_delete. */
static void *engine(void *arg)
{
    pcmm *p = arg;
    event_t ev;
    int last;

    pthread_mutex_lock(&p->lock);
    while (!p->quit) {
        if (!p->n) {
            pthread_cond_wait(&p->wake, &p->lock);
            continue;
        }
        ev = p->queue[p->head];
        p->head = (p->head + 1) % QLEN;
        p->n--;
        pthread_mutex_unlock(&p->lock);
        handle(p, &ev);
        pthread_mutex_lock(&p->lock);
    }
    last = --p->refs == 0;
    pthread_mutex_unlock(&p->lock);
    if (last)
        free(p);
    return NULL;
}

void *pcmm_new(void)
{
    pthread_t t;
    pcmm *p = calloc(1, sizeof *p);

    if (!p)
        return NULL;
    pthread_mutex_init(&p->lock, NULL);
    pthread_cond_init(&p->wake, NULL);
    p->refs = 2;
    if (pthread_create(&t, NULL, engine, p)) {
        free(p);
        return NULL;
    }
    pthread_detach(t);
    return p;
}

/* The engine thread frees the instance when it ends, unless this call is the last user. */
void pcmm_delete(pcmm *p)
{
    int last;

    if (!p)
        return;
    pthread_mutex_lock(&p->lock);
    p->quit = 1;
    p->status_cb = NULL;
    p->noe_cb = NULL;
    pthread_cond_signal(&p->wake);
    last = --p->refs == 0;
    pthread_mutex_unlock(&p->lock);
    if (last)
        free(p);
}

void pcmm_set_internals(pcmm *p, int use_wnd_messaging, int use_named_mutex, const unsigned char *customization)
{
    p->use_wnd_messaging = use_wnd_messaging;
    p->use_named_mutex = use_named_mutex;
    put_bytes(p->customization, sizeof p->customization, customization);
}

int pcmm_initNoeParser(pcmm *p, noe_cb_t callback)
{
    p->noe_cb = callback;
    return 1;
}

int pcmm_connect(pcmm *p, const char *local_ip_address, const char *cpu_address, const char *tftpServer_address,
                 const char *tscip_identifier, status_cb_t callback, void *context, int nBTPort,
                 int bIsSecurityModeProtect, int nCSMPort, int nIKEPort)
{
    pthread_mutex_lock(&p->lock);
    if (p->connected) {
        pthread_mutex_unlock(&p->lock);
        return 0;
    }
    put(p->local_ip, sizeof p->local_ip, local_ip_address);
    put(p->cpu, sizeof p->cpu, cpu_address);
    put(p->tftp, sizeof p->tftp, tftpServer_address);
    put(p->tscip, sizeof p->tscip, tscip_identifier);
    p->status_cb = callback;
    p->context = context;
    p->bt_port = nBTPort;
    p->protect = bIsSecurityModeProtect;
    p->csm_port = nCSMPort;
    p->ike_port = nIKEPort;
    p->connected = 1;
    pthread_mutex_unlock(&p->lock);
    return post(p, EV_CONNECT, 0, 0, 0);
}

int pcmm_is_connected(pcmm *p) { return p->connected; }
int pcmm_is_ua_connected(pcmm *p) { return p->ua_connected; }
int pcmm_is_fsne_enabled(pcmm *p) { return p->fsne; }
/* Flags of the DTLS manager: 1 FSNE enabled, 2 hostname validation overridden. */
int pcmm_dtls_get_cert_mgr_flags(pcmm *p) { return (p->fsne ? 1 : 0) | (p->hostname_override ? 2 : 0); }

int pcmm_disconnect(pcmm *p, int wait_for_ua_being_released_by_pbx)
{
    (void)wait_for_ua_being_released_by_pbx;
    pthread_mutex_lock(&p->lock);
    p->connected = 0;
    p->ua_connected = 0;
    pthread_mutex_unlock(&p->lock);
    return post(p, EV_DOWN, 0, 0, 0);
}

void pcmm_release_ua_link(pcmm *p)
{
    pthread_mutex_lock(&p->lock);
    p->ua_connected = 0;
    pthread_mutex_unlock(&p->lock);
    post(p, EV_DOWN, 0, 0, 0);
}

/* eDtlsManagerCmd: 1..3 answer a new server certificate, 4 FSNE, 5 hostname validation override. */
int pcmm_dtls_manager_cmd(pcmm *p, int cmd, int param)
{
    if (cmd >= 1 && cmd <= 3)
        p->cert_answer = cmd;
    else if (cmd == 4)
        p->fsne = param != 0;
    else if (cmd == 5)
        p->hostname_override = param != 0;
    else
        return 0;
    return 1;
}

int pcmm_mute_microphone(pcmm *p, int do_mute)
{
    p->muted = do_mute != 0;
    return post(p, EV_MUTE, 0, 0, (uint8_t)p->muted);
}

int pcmm_is_microphone_muted(pcmm *p) { return p->muted; }

/* No audio here: the tests of the devices only succeed. */
int pcmm_test_microphone(pcmm *p, int start_test, const unsigned char *deviceName)
{
    (void)p; (void)start_test; (void)deviceName;
    return 0; /* no audio device to test on this host */
}

int pcmm_test_speaker(pcmm *p, int start_test, const unsigned char *deviceName, const unsigned char *soundPath)
{
    char device[256], sound[512];
    const char *path = getenv("PCMM_SPEAKER");
    FILE *f = path && path[0] ? fopen(path, "a") : NULL;
    (void)p;
    if (f) {
        put_bytes(device, sizeof device, deviceName);
        put_bytes(sound, sizeof sound, soundPath);
        fprintf(f, "%s\t%s\t%s\n", start_test ? "start" : "stop", device, sound);
        fclose(f);
    }
    return 0; /* no audio device to play on this host */
}

int pcmm_load_audio_properties(pcmm *p, const char *fileName)
{
    put(p->audio_props, sizeof p->audio_props, fileName);
    return 1;
}

unsigned char pcmm_getVtaType(pcmm *p) { return p->vta_type; }

void pcmm_setVtaType(pcmm *p, unsigned char type, unsigned char aom_type)
{
    p->vta_type = type;
    p->aom_type = aom_type;
}

unsigned char pcmm_noe_snd_notify(pcmm *p, unsigned char evtopcode, short objid, unsigned char index,
                                  const unsigned char *value, unsigned int contextorslidebarvalue,
                                  unsigned char iRoutingCode)
{
    (void)value; (void)iRoutingCode;
    /* an add-on module key comes as its value (1 to 40 here) in place of an index */
    if (evtopcode == EVT_AOM_KEY_PRESS || evtopcode == EVT_AOM_KEY_RELEASE)
        index = (unsigned char)contextorslidebarvalue;
    return p->ua_connected && post(p, EV_NOTIFY, evtopcode, objid, index);
}

int pcmm_loudSpeaker(pcmm *p, int handsfreedevice)
{
    p->handsfree = handsfreedevice != 0;
    return post(p, EV_LEDS, 0, 0, 0);
}

void pcmm_setDeviceSubType(pcmm *p, const char *subType, unsigned char aom_type)
{
    put(p->sub_type, sizeof p->sub_type, subType);
    p->aom_type = aom_type;
}

/* eCustomConfigParamID 1..4 */
void pcmm_set_custom_param(pcmm *p, int param, const char *value)
{
    if (param >= 1 && param <= 4)
        put(p->custom_param[param], sizeof p->custom_param[param], value);
}

void pcmm_set_https_tftp_order(pcmm *p, int mode) { p->https_tftp_order = mode; }

/* A voice device is its id, a NUL-terminated UTF-16 string; the getters copy it back. */
static int get_dev(const uint16_t *dev, uint16_t *param)
{
    if (!param || !dev[0])
        return 0;
    put_wide(param, 256, dev);
    return 1;
}

int pcmm_get_voice_render_device(pcmm *p, uint16_t *param) { return get_dev(p->render_dev, param); }
int pcmm_get_voice_capture_device(pcmm *p, uint16_t *param) { return get_dev(p->capture_dev, param); }

int pcmm_set_voice_render_device(pcmm *p, const uint16_t *param)
{
    put_wide(p->render_dev, 256, param);
    return param != NULL;
}

int pcmm_set_voice_capture_device(pcmm *p, const uint16_t *param)
{
    put_wide(p->capture_dev, 256, param);
    return param != NULL;
}

void pcmm_dtls_set_pkey_cert_file(pcmm *p, const char *cert_file, const char *pkey_file)
{
    put(p->cert_file, sizeof p->cert_file, cert_file);
    put(p->pkey_file, sizeof p->pkey_file, pkey_file);
}

void pcmm_dtls_set_pkey_passphrase(pcmm *p, const char *passphrase)
{
    put(p->passphrase, sizeof p->passphrase, passphrase);
}

void pcmm_dtls_set_win_store_cert_name(pcmm *p, const uint16_t *cn)
{
    put_wide(p->cert_cn, 128, cn);
}
