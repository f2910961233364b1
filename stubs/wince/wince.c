/* Stand-in for the Windows CE device (coredll and its neighbours) for running SmartEndKey on
 * Linux under Mono. It is not Windows CE: it lets the project's code run on this machine, asks
 * this machine where it has the real thing (windows on $DISPLAY, processes in /proc) and never
 * acts on the machine itself. Only the functions the code imports are exported. */
#define _GNU_SOURCE
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <X11/Xlib.h>
#include <X11/Xatom.h>
#include <X11/Xutil.h>
#include <X11/extensions/XRes.h>
#include <ctype.h>
#include <dirent.h>
#include <limits.h>
#include <pthread.h>
#include <signal.h>
#include <sys/mman.h>
#include <unistd.h>

typedef int BOOL;
typedef void *HANDLE;
typedef uint16_t WCHAR;

/* Writes UTF-8 text as UTF-16LE (ASCII and two-byte sequences; enough for names and paths). */
static void put_wide(WCHAR *out, size_t max_chars, const char *text)
{
    size_t n = 0;
    const unsigned char *p = (const unsigned char *)text;
    while (*p && n + 1 < max_chars) {
        if (*p < 0x80) out[n++] = *p++;
        else if ((*p & 0xE0) == 0xC0 && p[1]) { out[n++] = ((p[0] & 0x1F) << 6) | (p[1] & 0x3F); p += 2; }
        else { out[n++] = '?'; p++; while ((*p & 0xC0) == 0x80) p++; }
    }
    if (max_chars) out[n] = 0;
}

static void put_utf8(char *out, int max_bytes, const char *text)
{
    if (max_bytes <= 0) return;
    snprintf(out, (size_t)max_bytes, "%s", text);
}

/* Latin-1 (a WM_NAME of type STRING) to UTF-8: each byte is its own code point. */
static void put_latin1(char *out, int max_bytes, const char *text)
{
    int n = 0;
    const unsigned char *p = (const unsigned char *)text;
    for (; *p && n + 1 + (*p >= 0x80) < max_bytes; p++) {
        if (*p < 0x80) out[n++] = (char)*p;
        else { out[n++] = (char)(0xC0 | (*p >> 6)); out[n++] = (char)(0x80 | (*p & 0x3F)); }
    }
    if (max_bytes > 0) out[n] = 0;
}

static void record(const char *what)
{
    fprintf(stderr, "wince stand-in: %s (recorded, not done)\n", what);
    fflush(stderr);
}

/* ---- windows: the X windows on $DISPLAY ------------------------------------------------- */

static pthread_mutex_t x_lock = PTHREAD_MUTEX_INITIALIZER;
static Display *x_display;

static int ignore_x_error(Display *d, XErrorEvent *e) { (void)d; (void)e; return 0; }

/* One connection for the process; every use holds x_lock. */
static Display *lock_display(void)
{
    pthread_mutex_lock(&x_lock);
    if (!x_display) {
        XSetErrorHandler(ignore_x_error);
        x_display = XOpenDisplay(NULL);
    }
    if (!x_display) pthread_mutex_unlock(&x_lock);
    return x_display;
}

static void unlock_display(void) { XSync(x_display, False); pthread_mutex_unlock(&x_lock); }

static int window_exists(Display *d, Window w)
{
    XWindowAttributes a;
    return w != 0 && XGetWindowAttributes(d, w, &a);
}

static int has_wm_state(Display *d, Window w)
{
    Atom type; int format; unsigned long items, after; unsigned char *prop = NULL;
    int found = XGetWindowProperty(d, w, XInternAtom(d, "WM_STATE", False), 0, 2, False,
                                   AnyPropertyType, &type, &format, &items, &after, &prop) == Success
                && type != None;
    if (prop) XFree(prop);
    return found;
}

/* The ancestor of w that is a child of the root window (the window manager's frame, if any),
 * and in *managed the first window on the way that the window manager manages. */
static Window top_level(Display *d, Window w, Window *managed)
{
    *managed = 0;
    for (;;) {
        Window root, parent, *children = NULL;
        unsigned int n;
        if (!*managed && has_wm_state(d, w)) *managed = w;
        if (!XQueryTree(d, w, &root, &parent, &children, &n)) return 0;
        if (children) XFree(children);
        if (parent == root || parent == 0) { if (!*managed) *managed = w; return w; }
        w = parent;
    }
}

/* Windows CE handles here are X window ids. The caller may OR the handle with 1; a Mono form's
 * client window follows its whole window, so the even id leads to the same top-level window. */
static Window window_of(Display *d, HANDLE hwnd)
{
    Window w = (Window)(uintptr_t)hwnd;
    if (window_exists(d, w & ~(Window)1)) return w & ~(Window)1;
    return window_exists(d, w) ? w : 0;
}

BOOL SetForegroundWindow(HANDLE hwnd)
{
    Display *d = lock_display();
    if (!d) return 0;
    Window w = window_of(d, hwnd), managed = 0, top = 0;
    if (w) top = top_level(d, w, &managed);
    if (top) {
        /* A hidden window is shown first; the window manager activates only a mapped one. */
        XWindowAttributes a;
        XMapRaised(d, top);
        XSync(d, False);
        for (int i = 0; i < 100 && XGetWindowAttributes(d, managed, &a) && a.map_state != IsViewable; i++) {
            usleep(10000);
            XSync(d, False);
        }
        XEvent e;
        memset(&e, 0, sizeof e);
        e.xclient.type = ClientMessage;
        e.xclient.window = managed;
        e.xclient.message_type = XInternAtom(d, "_NET_ACTIVE_WINDOW", False);
        e.xclient.format = 32;
        e.xclient.data.l[0] = 2;
        e.xclient.data.l[1] = CurrentTime;
        XSendEvent(d, DefaultRootWindow(d), False,
                   SubstructureRedirectMask | SubstructureNotifyMask, &e);
        XRaiseWindow(d, top);
        XSetInputFocus(d, managed, RevertToParent, CurrentTime);
    }
    unlock_display();
    return top != 0;
}

/* The top-level windows are those the window manager manages (WM_STATE); with no window
 * manager, the children of the root window. */
static void collect_managed(Display *d, Window w, int depth, Window **list, int *n, int *cap)
{
    Window root, parent, *children = NULL;
    unsigned int count;
    if (!XQueryTree(d, w, &root, &parent, &children, &count)) return;
    for (unsigned int i = 0; i < count; i++) {
        if (has_wm_state(d, children[i])) {
            if (*n == *cap) { *cap = *cap ? *cap * 2 : 32; *list = realloc(*list, *cap * sizeof(Window)); }
            (*list)[(*n)++] = children[i];
        } else if (depth < 3) collect_managed(d, children[i], depth + 1, list, n, cap);
    }
    if (children) XFree(children);
}

typedef BOOL (*WNDENUMPROC)(HANDLE hwnd, intptr_t lparam);

BOOL EnumWindows(WNDENUMPROC callback, intptr_t lparam)
{
    Window *list = NULL;
    int n = 0, cap = 0;
    Display *d = lock_display();
    if (!d) return 0;
    collect_managed(d, DefaultRootWindow(d), 0, &list, &n, &cap);
    if (n == 0) {
        Window root, parent, *children = NULL;
        unsigned int count;
        if (XQueryTree(d, DefaultRootWindow(d), &root, &parent, &children, &count)) {
            list = malloc((count + 1) * sizeof(Window));
            for (unsigned int i = 0; i < count; i++) list[n++] = children[i];
            if (children) XFree(children);
        }
    }
    unlock_display();
    /* The callback runs managed code that calls back into this library: no lock held here. */
    for (int i = 0; i < n; i++)
        if (!callback((HANDLE)(uintptr_t)list[i], lparam)) break;
    free(list);
    return 1;
}

/* The owner of a window is the X client that created it, its pid told by X-Resource. */
uint32_t GetWindowThreadProcessId(HANDLE hwnd, uint32_t *pid)
{
    uint32_t found = 0;
    Display *d = lock_display();
    if (d) {
        XResClientIdSpec spec = { (XID)(uintptr_t)hwnd, XRES_CLIENT_ID_PID_MASK };
        long count = 0;
        XResClientIdValue *ids = NULL;
        if (XResQueryClientIds(d, 1, &spec, &count, &ids) == Success) {
            for (long i = 0; i < count; i++) {
                pid_t p = XResGetClientPid(&ids[i]);
                if (p > 0) { found = (uint32_t)p; break; }
            }
            XResClientIdsDestroy(count, ids);
        }
        unlock_display();
    }
    if (pid) *pid = found;
    return found;
}

BOOL IsWindowVisible(HANDLE hwnd)
{
    XWindowAttributes a;
    int visible = 0;
    Display *d = lock_display();
    if (!d) return 0;
    if (XGetWindowAttributes(d, (Window)(uintptr_t)hwnd, &a)) visible = a.map_state == IsViewable;
    unlock_display();
    return visible;
}

/* The title of the window, or of the nearest ancestor that has one. */
int GetWindowText(HANDLE hwnd, char *title, int max_count)
{
    int length = 0;
    Display *d = lock_display();
    if (max_count > 0) title[0] = 0;
    if (!d) return 0;
    Window w = window_of(d, hwnd);
    Atom net_name = XInternAtom(d, "_NET_WM_NAME", False), utf8 = XInternAtom(d, "UTF8_STRING", False);
    while (w && length == 0) {
        Atom type; int format; unsigned long items, after; unsigned char *prop = NULL;
        char *name = NULL;
        if (XGetWindowProperty(d, w, net_name, 0, 1024, False, utf8, &type, &format, &items, &after,
                               &prop) == Success && prop && items) {
            put_utf8(title, max_count, (char *)prop);
            length = (int)strlen(title);
        } else if (XFetchName(d, w, &name) && name) {
            put_latin1(title, max_count, name);
            length = (int)strlen(title);
        }
        if (prop) XFree(prop);
        if (name) XFree(name);
        Window root, parent, *children = NULL;
        unsigned int n;
        if (!XQueryTree(d, w, &root, &parent, &children, &n)) break;
        if (children) XFree(children);
        w = parent == root ? 0 : parent;
    }
    unlock_display();
    return length;
}

/* ---- processes: the Linux processes in /proc ---------------------------------------------- */

#define TH32CS_SNAPPROCESS 2
#define TH32CS_SNAPMODULES 8
#define PE_SIZE 564
#define ME_SIZE 1076
#define PROCESS_HANDLE_TAG 0x40000000u

/* The program of a process: for one run by mono, the .exe on its command line. */
static int process_executable(pid_t pid, char *path, size_t size)
{
    char file[64], cmdline[4096], cwd[PATH_MAX];
    snprintf(file, sizeof file, "/proc/%d/cmdline", (int)pid);
    FILE *f = fopen(file, "r");
    if (!f) return 0;
    size_t n = fread(cmdline, 1, sizeof cmdline - 1, f);
    fclose(f);
    cmdline[n] = 0;
    const char *arg0 = strrchr(cmdline, '/') ? strrchr(cmdline, '/') + 1 : cmdline;
    if (n && strncmp(arg0, "mono", 4) == 0) {
        for (size_t i = strlen(cmdline) + 1; i < n; i += strlen(cmdline + i) + 1) {
            size_t len = strlen(cmdline + i);
            if (len > 4 && strcasecmp(cmdline + i + len - 4, ".exe") == 0) {
                if (cmdline[i] == '/') snprintf(path, size, "%s", cmdline + i);
                else {
                    snprintf(file, sizeof file, "/proc/%d/cwd", (int)pid);
                    ssize_t c = readlink(file, cwd, sizeof cwd - 1);
                    cwd[c < 0 ? 0 : c] = 0;
                    snprintf(path, size, "%s/%s", cwd, cmdline + i);
                }
                return 1;
            }
        }
    }
    snprintf(file, sizeof file, "/proc/%d/exe", (int)pid);
    ssize_t c = readlink(file, path, size - 1);
    if (c > 0) { path[c] = 0; return 1; }
    snprintf(file, sizeof file, "/proc/%d/comm", (int)pid);
    if (!(f = fopen(file, "r"))) return 0;
    if (!fgets(path, (int)size, f)) path[0] = 0;
    fclose(f);
    path[strcspn(path, "\n")] = 0;
    return path[0] != 0;
}

typedef struct {
    int kind, count, next;
    pid_t *pids;       /* process snapshot */
    char **paths;      /* module snapshot */
    pid_t owner;
} snapshot_t;

static void add_path(snapshot_t *s, const char *path)
{
    for (int i = 0; i < s->count; i++) if (strcmp(s->paths[i], path) == 0) return;
    s->paths = realloc(s->paths, (s->count + 1) * sizeof(char *));
    s->paths[s->count++] = strdup(path);
}

HANDLE CreateToolhelp32Snapshot(uint32_t flags, uint32_t processid)
{
    snapshot_t *s = calloc(1, sizeof *s);
    if (flags & TH32CS_SNAPPROCESS) {
        DIR *dir = opendir("/proc");
        struct dirent *e;
        if (!dir) { free(s); return (HANDLE)(intptr_t)-1; }
        s->kind = TH32CS_SNAPPROCESS;
        while ((e = readdir(dir))) {
            if (!isdigit((unsigned char)e->d_name[0])) continue;
            s->pids = realloc(s->pids, (s->count + 1) * sizeof(pid_t));
            s->pids[s->count++] = atoi(e->d_name);
        }
        closedir(dir);
    } else if (flags & TH32CS_SNAPMODULES) {
        char file[64], line[PATH_MAX + 256], exe[PATH_MAX];
        pid_t pid = processid ? (pid_t)processid : getpid();
        snprintf(file, sizeof file, "/proc/%d/maps", (int)pid);
        FILE *f = fopen(file, "r");
        if (!f) { free(s); return (HANDLE)(intptr_t)-1; }
        s->kind = TH32CS_SNAPMODULES;
        s->owner = pid;
        if (process_executable(pid, exe, sizeof exe)) add_path(s, exe);
        while (fgets(line, sizeof line, f)) {
            char *path = strchr(line, '/');
            if (!path) continue;
            path[strcspn(path, "\n")] = 0;
            if (strstr(path, " (deleted)")) continue;
            add_path(s, path);
        }
        fclose(f);
    } else { free(s); return (HANDLE)(intptr_t)-1; }
    return s;
}

int CloseToolhelp32Snapshot(HANDLE handle)
{
    snapshot_t *s = handle;
    if (!s || handle == (HANDLE)(intptr_t)-1) return 0;
    for (int i = 0; s->paths && i < s->count; i++) free(s->paths[i]);
    free(s->paths); free(s->pids); free(s);
    return 1;
}

static int next_process(snapshot_t *s, uint8_t *pe)
{
    char path[PATH_MAX];
    if (!s || s->kind != TH32CS_SNAPPROCESS) return 0;
    while (s->next < s->count) {
        pid_t pid = s->pids[s->next++];
        if (!process_executable(pid, path, sizeof path)) continue;
        uint32_t size = PE_SIZE, upid = (uint32_t)pid;
        memset(pe, 0, PE_SIZE);
        memcpy(pe, &size, 4);
        memcpy(pe + 8, &upid, 4);
        const char *name = strrchr(path, '/') ? strrchr(path, '/') + 1 : path;
        put_wide((WCHAR *)(pe + 36), 260, name);
        return 1;
    }
    return 0;
}

int Process32First(HANDLE h, uint8_t *pe) { if (h && h != (HANDLE)(intptr_t)-1) ((snapshot_t *)h)->next = 0; return next_process(h, pe); }
int Process32Next(HANDLE h, uint8_t *pe) { return h == (HANDLE)(intptr_t)-1 ? 0 : next_process(h, pe); }

static int next_module(snapshot_t *s, uint8_t *me)
{
    if (!s || s->kind != TH32CS_SNAPMODULES || s->next >= s->count) return 0;
    const char *path = s->paths[s->next++];
    uint32_t size = ME_SIZE, upid = (uint32_t)s->owner;
    memset(me, 0, ME_SIZE);
    memcpy(me, &size, 4);
    memcpy(me + 8, &upid, 4);
    /* A process whose program has no path (a zombie: its name only) has a module of that name. */
    put_wide((WCHAR *)(me + 32), 256, strrchr(path, '/') ? strrchr(path, '/') + 1 : path);
    put_wide((WCHAR *)(me + 552), 260, path);
    return 1;
}

int Module32First(HANDLE h, uint8_t *me) { if (h && h != (HANDLE)(intptr_t)-1) ((snapshot_t *)h)->next = 0; return next_module(h, me); }
int Module32Next(HANDLE h, uint8_t *me) { return h == (HANDLE)(intptr_t)-1 ? 0 : next_module(h, me); }

HANDLE OpenProcess(int flags, BOOL inherit, int pid)
{
    char file[64];
    (void)flags; (void)inherit;
    snprintf(file, sizeof file, "/proc/%d", pid);
    if (pid <= 0 || access(file, F_OK) != 0) return NULL;
    return (HANDLE)(uintptr_t)(PROCESS_HANDLE_TAG | (uint32_t)pid);
}

static pid_t pid_of_handle(HANDLE h)
{
    uintptr_t v = (uintptr_t)h;
    return (v & PROCESS_HANDLE_TAG) ? (pid_t)(v & ~(uintptr_t)PROCESS_HANDLE_TAG) : 0;
}

BOOL TerminateProcess(HANDLE h, uint32_t code)
{
    (void)code;
    pid_t pid = pid_of_handle(h);
    return pid > 0 && kill(pid, SIGKILL) == 0;
}

BOOL CloseHandle(HANDLE h) { return h != NULL; }

/* With a process handle (or none: this process), the full path of its program. */
int GetModuleFileName(HANDLE h, char *name, int size)
{
    char path[PATH_MAX];
    pid_t pid = h ? pid_of_handle(h) : getpid();
    if (pid <= 0 || !process_executable(pid, path, sizeof path)) return 0;
    put_utf8(name, size, path);
    return (int)strlen(name);
}

/* ---- radios: a phone, a Wi-Fi and a Bluetooth radio held in memory ------------------------ */

enum { RADIO_WIFI = 1, RADIO_PHONE = 2, RADIO_BLUETOOTH = 3 };
static int radio_state[4] = { 0, 0, 1, 0 };      /* the phone starts on, the others off */
static pthread_mutex_t radio_lock = PTHREAD_MUTEX_INITIALIZER;

/* The code reads radio_dev_t as 32-bit (4-byte pointers): the list lies below 2 GiB. */
typedef struct { uint32_t name, display_name; int32_t state, desired, type; uint32_t next; } radio_dev_t;
#define RADIO_LIST_SIZE 4096

static void *alloc_low(size_t size)
{
#if defined(__x86_64__)
    void *p = mmap(NULL, size, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_32BIT, -1, 0);
    return p == MAP_FAILED ? NULL : p;
#else
    for (uintptr_t a = 0x10000000; a < 0x7fff0000; a += 0x10000) {
        void *p = mmap((void *)a, size, PROT_READ | PROT_WRITE,
                       MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE, -1, 0);
        if (p == (void *)a) return p;
        if (p != MAP_FAILED) munmap(p, size);
    }
    return NULL;
#endif
}

/* A radio named in WINCE_RADIO_STUCK (e.g. "WiFi,Phone") does not switch when asked. */
static int radio_stuck(int type)
{
    static const char *names[] = { "", "WiFi", "Phone", "Bluetooth" };
    const char *stuck = getenv("WINCE_RADIO_STUCK");
    return stuck && strstr(stuck, names[type]) != NULL;
}

static void set_radio(int type, int on)
{
    pthread_mutex_lock(&radio_lock);
    if (!radio_stuck(type)) radio_state[type] = on != 0;
    pthread_mutex_unlock(&radio_lock);
}

/* ossvcs #276 GetDeviceList */
int GetDeviceList(void **devices, int flags)
{
    static const struct { int type; const char *name, *display; } radios[] = {
        { RADIO_PHONE, "Phone", "Phone" }, { RADIO_WIFI, "WLAN1", "Wi-Fi" },
        { RADIO_BLUETOOTH, "BTHUSB1", "Bluetooth" } };
    (void)flags;
    uint8_t *list = alloc_low(RADIO_LIST_SIZE);
    if (!list) { *devices = NULL; return 0x8007000E; }
    WCHAR *strings = (WCHAR *)(list + 3 * sizeof(radio_dev_t));
    pthread_mutex_lock(&radio_lock);
    for (int i = 0; i < 3; i++) {
        radio_dev_t *d = (radio_dev_t *)list + i;
        d->name = (uint32_t)(uintptr_t)strings;
        put_wide(strings, 32, radios[i].name);
        strings += 32;
        d->display_name = (uint32_t)(uintptr_t)strings;
        put_wide(strings, 32, radios[i].display);
        strings += 32;
        d->state = d->desired = radio_state[radios[i].type];
        d->type = radios[i].type;
        d->next = i < 2 ? (uint32_t)(uintptr_t)(d + 1) : 0;
    }
    pthread_mutex_unlock(&radio_lock);
    *devices = list;
    return 0;
}

/* ossvcs #273 ChangeRadioState */
int ChangeRadioState(radio_dev_t *device, BOOL state, int save_action)
{
    (void)save_action;
    if (!device || device->type < RADIO_WIFI || device->type > RADIO_BLUETOOTH) return 0x80070057;
    set_radio(device->type, state);
    return 0;
}

/* ossvcs #280 FreeDeviceList */
int FreeDeviceList(void *devices)
{
    if (devices) munmap(devices, RADIO_LIST_SIZE);
    return 0;
}

int OEMGetBthPowerState(int *state)
{
    pthread_mutex_lock(&radio_lock);
    *state = radio_state[RADIO_BLUETOOTH];
    pthread_mutex_unlock(&radio_lock);
    return 0;
}

int OEMSetBthPowerState(int state) { set_radio(RADIO_BLUETOOTH, state); return 0; }

/* ---- battery: /sys/class/power_supply, or the folder WINCE_POWER_SUPPLY names ------------- */

typedef struct {
    uint8_t ACLineStatus, BatteryFlag, BatteryLifePercent, Reserved1;
    uint32_t BatteryLifeTime, BatteryFullLifeTime;
} power_status_t;

static int read_line(const char *dir, const char *name, const char *file, char *out, size_t size)
{
    char path[PATH_MAX];
    snprintf(path, sizeof path, "%s/%s/%s", dir, name, file);
    FILE *f = fopen(path, "r");
    if (!f) return 0;
    int ok = fgets(out, (int)size, f) != NULL;
    fclose(f);
    out[strcspn(out, "\n")] = 0;
    return ok;
}

uint32_t GetSystemPowerStatusEx2(power_status_t *status, uint32_t length, BOOL update)
{
    const char *dir = getenv("WINCE_POWER_SUPPLY") ? getenv("WINCE_POWER_SUPPLY") : "/sys/class/power_supply";
    power_status_t s = { 0, 0x80, 0xFF, 0, 0xFFFFFFFF, 0xFFFFFFFF };  /* no battery */
    char type[64], value[64];
    int ac = 0;
    struct dirent *e;
    DIR *d = opendir(dir);
    (void)update;
    while (d && (e = readdir(d))) {
        if (e->d_name[0] == '.' || !read_line(dir, e->d_name, "type", type, sizeof type)) continue;
        if (strcmp(type, "Battery") == 0 && s.BatteryFlag == 0x80 &&
            read_line(dir, e->d_name, "capacity", value, sizeof value)) {
            int level = atoi(value);
            s.BatteryLifePercent = (uint8_t)(level < 0 ? 0 : level > 100 ? 100 : level);
            s.BatteryFlag = level < 5 ? 0x04 : level < 33 ? 0x02 : 0x01;
            if (read_line(dir, e->d_name, "status", value, sizeof value) && strcmp(value, "Charging") == 0) {
                s.BatteryFlag |= 0x08;
                ac = 1;
            }
        } else if (strcmp(type, "Battery") != 0 && read_line(dir, e->d_name, "online", value, sizeof value))
            ac |= atoi(value) == 1;
    }
    if (d) closedir(d);
    s.ACLineStatus = (uint8_t)ac;
    memcpy(status, &s, length < sizeof s ? length : sizeof s);
    return length < sizeof s ? length : (uint32_t)sizeof s;
}

/* ---- power, vibration, LEDs: recorded only; this machine is never suspended or reset ------ */

int SetSystemPowerState(const char *state_name, int state, int options)
{
    (void)state_name; (void)options;
    record(state == 0x00200000 ? "SetSystemPowerState suspend" :
           state == 0x00800000 ? "SetSystemPowerState reset" :
           state == 0x00020000 ? "SetSystemPowerState off" : "SetSystemPowerState");
    return 0;
}

typedef struct { int32_t LedNum, OffOnBlink, TotalCycleTime, OnTime, OffTime, MetaCycleOn, MetaCycleOff; } nled_settings_t;

BOOL NLedSetDevice(int id, nled_settings_t *info)
{
    char what[64];
    if (id != 2 || !info) return 0;
    snprintf(what, sizeof what, "NLedSetDevice led %d %s", info->LedNum, info->OffOnBlink ? "on" : "off");
    record(what);
    return 1;
}

/* ---- ring mode: held in memory ------------------------------------------------------------ */

typedef struct { WCHAR szPathName[260], szDisplayName[260]; int32_t sstType; } sndfileinfo_t;
static int sound_type = 0;   /* SND_SOUNDTYPE_ON */

int SndGetSound(int event, sndfileinfo_t *info)
{
    (void)event;
    memset(info, 0, sizeof *info);
    info->sstType = sound_type;
    return 0;
}

int SndSetSound(int event, sndfileinfo_t *info, BOOL suppress_ui)
{
    (void)event; (void)suppress_ui;
    sound_type = info->sstType;
    return 0;
}

/* ---- SIM: the number and provider from WINCE_SIM_NUMBER and WINCE_SIM_PROVIDER ------------ */

#define E_FAIL 0x80004005
#define SIM_E_NOSIM 0x8003A002
#define SIM_SERVICE_PROVIDER 0x6f46
#define SPN_SIZE 17

typedef struct { uintptr_t cbSize, dwParams, dwRecordType, dwItemCount, dwSize; } simrecord_t;

int SmsGetPhoneNumber(uint8_t *address)
{
    const char *number = getenv("WINCE_SIM_NUMBER");
    if (!number || !*number) return (int)E_FAIL;
    uint32_t type = 1;   /* international */
    memcpy(address, &type, 4);
    put_wide((WCHAR *)(address + 4), (512 - 4) / 2, number);
    return 0;
}

intptr_t SimInitialize(intptr_t flags, void *callback, intptr_t param, void **sim)
{
    (void)flags; (void)callback; (void)param;
    const char *provider = getenv("WINCE_SIM_PROVIDER");
    *sim = NULL;
    if (!provider || !*provider) return (intptr_t)SIM_E_NOSIM;
    *sim = (void *)(uintptr_t)0x51;
    return 0;
}

intptr_t SimGetRecordInfo(void *sim, intptr_t address, simrecord_t *info)
{
    if (!sim || address != SIM_SERVICE_PROVIDER) return (intptr_t)E_FAIL;
    info->dwParams = 0x1F;
    info->dwRecordType = 1;   /* transparent */
    info->dwItemCount = 1;
    info->dwSize = SPN_SIZE;
    return 0;
}

/* EF_SPN: a display-condition byte, then the name, padded with 0xFF. */
intptr_t SimReadRecord(void *sim, intptr_t address, intptr_t type, intptr_t index, uint8_t *data,
                       intptr_t size, intptr_t *read)
{
    uint8_t spn[SPN_SIZE];
    const char *provider = getenv("WINCE_SIM_PROVIDER");
    (void)type; (void)index;
    if (!sim || !provider || address != SIM_SERVICE_PROVIDER) return (intptr_t)E_FAIL;
    memset(spn, 0xFF, sizeof spn);
    spn[0] = 0x01;
    size_t n = strlen(provider);
    memcpy(spn + 1, provider, n > SPN_SIZE - 1 ? SPN_SIZE - 1 : n);
    intptr_t count = size < SPN_SIZE ? size : SPN_SIZE;
    memcpy(data, spn, (size_t)count);
    *read = count;
    return 0;
}

intptr_t SimDeinitialize(void *sim) { return sim ? 0 : (intptr_t)E_FAIL; }

/* ---- device identity ---------------------------------------------------------------------- */

BOOL SystemParametersInfo(uint32_t action, uint32_t param, uint8_t *buffer, uint32_t win_ini)
{
    const char *text;
    (void)win_ini;
    switch (action) {
    case 0x102: text = "Windows CE device stand-in (stubs/wince)"; break;    /* SPI_GETOEMINFO */
    case 0x106: text = "SmartEndKey stand-in"; break;                        /* SPI_GETPLATFORMMANUFACTURER */
    case 0x104: text = "Linux stand-in"; break;                              /* SPI_GETPLATFORMNAME */
    case 0x101: text = "PocketPC stand-in"; break;                           /* SPI_GETPLATFORMTYPE */
    case 0x103: text = "stubs/wince"; break;                                 /* SPI_GETPROJECTNAME */
    default: return 0;
    }
    if (!buffer || param < 2) return 0;
    put_wide((WCHAR *)buffer, param / 2, text);
    return 1;
}

/* 20 bytes, stable for this machine (/etc/machine-id) and the application data. */
int GetDeviceUniqueID(const uint8_t *app_data, int app_length, int version, uint8_t *id, uint32_t *id_length)
{
    char machine[128] = "";
    FILE *f = fopen("/etc/machine-id", "r");
    if (f) { if (!fgets(machine, sizeof machine, f)) machine[0] = 0; fclose(f); }
    if (!app_data || app_length < 8 || !id_length) return (int)0x80070057;
    uint8_t out[20];
    for (int block = 0; block < 3; block++) {
        uint64_t h = 1469598103934665603ULL ^ (uint64_t)(block * 7919 + version);
        for (const char *p = machine; *p && *p != '\n'; p++) h = (h ^ (uint8_t)*p) * 1099511628211ULL;
        for (int i = 0; i < app_length; i++) h = (h ^ app_data[i]) * 1099511628211ULL;
        for (int i = 0; i < 8 && block * 8 + i < 20; i++) out[block * 8 + i] = (uint8_t)(h >> (8 * i));
    }
    if (id && *id_length < 20) { *id_length = 20; return (int)0x8007007A; } /* ERROR_INSUFFICIENT_BUFFER */
    if (id) memcpy(id, out, 20);
    *id_length = 20;
    return 0;
}

/* ---- shell ---------------------------------------------------------------------------------- */

typedef struct { void *hIcon; int32_t iIcon; uint32_t dwAttributes; WCHAR szDisplayName[260], szTypeName[80]; } shfileinfo_t;
extern int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, void *scan0, void **bitmap);
#define PixelFormat32bppARGB 0x26200A
#define SHGFI_ICON 0x100

/* The icon of a file: a blank placeholder, as a libgdiplus bitmap (System.Drawing's handle). */
intptr_t SHGetFileInfo(char **path, uint32_t attributes, shfileinfo_t *info, int size, uint32_t flags)
{
    (void)attributes;
    if (!info || size < (int)sizeof(void *)) return 0;
    if (path && *path) {
        const char *name = strrchr(*path, '/') ? strrchr(*path, '/') + 1 : strrchr(*path, '\\') ? strrchr(*path, '\\') + 1 : *path;
        if (size >= (int)sizeof *info) put_wide(info->szDisplayName, 260, name);
    }
    if (flags & SHGFI_ICON) {
        void *bitmap = NULL;
        if (GdipCreateBitmapFromScan0(32, 32, 0, PixelFormat32bppARGB, NULL, &bitmap) != 0) return 0;
        info->hIcon = bitmap;
    }
    return 1;
}

/* Frees an icon that SHGetFileInfo made. */
extern int GdipDisposeImage(void *image);
BOOL DestroyIcon(void *icon) { return icon && GdipDisposeImage(icon) == 0; }

/* ---- drawing: device contexts are libgdiplus graphics (what Graphics.GetHdc gives here) ---- */

typedef struct { float X, Y, Width, Height; } gp_rectf_t;
extern int GdipGetImageGraphicsContext(void *image, void **graphics);
extern int GdipDeleteGraphics(void *graphics);
extern int GdipCreateFromHDC(void *hdc, void **graphics);
extern int GdipCreateStringFormat(int flags, int language, void **format);
extern int GdipDeleteStringFormat(void *format);
extern int GdipMeasureString(void *graphics, const WCHAR *text, int length, void *font, const gp_rectf_t *layout,
                             void *format, gp_rectf_t *bounds, int *codepoints, int *lines);

typedef struct { int32_t left, top, right, bottom; } rect_t;

#define MAX_DCS 64
static struct { void *hdc, *bitmap, *font; } dcs[MAX_DCS];
static pthread_mutex_t dc_lock = PTHREAD_MUTEX_INITIALIZER;

static int dc_slot(void *hdc, int create)
{
    for (int i = 0; i < MAX_DCS; i++) if (dcs[i].hdc == hdc) return i;
    if (!create) return -1;
    for (int i = 0; i < MAX_DCS; i++) if (!dcs[i].hdc) { dcs[i].hdc = hdc; dcs[i].bitmap = dcs[i].font = NULL; return i; }
    return -1;
}

/* A device context of its own: a libgdiplus graphics on a 1 x 1 bitmap. */
static void *new_dc(void)
{
    void *bitmap = NULL, *graphics = NULL;
    if (GdipCreateBitmapFromScan0(1, 1, 0, PixelFormat32bppARGB, NULL, &bitmap) != 0) return NULL;
    if (GdipGetImageGraphicsContext(bitmap, &graphics) != 0) { GdipDisposeImage(bitmap); return NULL; }
    pthread_mutex_lock(&dc_lock);
    int i = dc_slot(graphics, 1);
    if (i >= 0) dcs[i].bitmap = bitmap;
    pthread_mutex_unlock(&dc_lock);
    return graphics;
}

void *GetDC(HANDLE hwnd) { (void)hwnd; return new_dc(); }
void *GetWindowDC(HANDLE hwnd) { (void)hwnd; return new_dc(); }

int ReleaseDC(HANDLE hwnd, void *hdc)
{
    void *bitmap = NULL;
    (void)hwnd;
    pthread_mutex_lock(&dc_lock);
    int i = dc_slot(hdc, 0);
    if (i >= 0) { bitmap = dcs[i].bitmap; dcs[i].hdc = NULL; }
    pthread_mutex_unlock(&dc_lock);
    if (i < 0 || !bitmap) return 0;
    GdipDeleteGraphics(hdc);
    GdipDisposeImage(bitmap);
    return 1;
}

/* The object selected into a DC; only fonts are selected by the code. Putting back the DC's first
 * (none) frees the slot of a DC that is not the stand-in's own, so that the table does not fill up. */
void *SelectObject(void *hdc, void *object)
{
    void *old = NULL;
    pthread_mutex_lock(&dc_lock);
    int i = dc_slot(hdc, 1);
    if (i >= 0) { old = dcs[i].font; dcs[i].font = object; if (!object && !dcs[i].bitmap) dcs[i].hdc = NULL; }
    pthread_mutex_unlock(&dc_lock);
    return old;
}

/* The only objects the code deletes are fonts from Font.ToHfont, which here are System.Drawing's own
 * libgdiplus fonts: the Font frees its font, so there is nothing to free. */
BOOL DeleteObject(void *object) { return object != NULL; }

static BOOL window_rect(HANDLE hwnd, rect_t *rect, int on_screen)
{
    Window root, child;
    int x, y;
    unsigned int width, height, border, depth;
    BOOL ok = 0;
    Display *d = lock_display();
    memset(rect, 0, sizeof *rect);
    if (!d) return 0;
    Window w = (Window)(uintptr_t)hwnd;
    if (XGetGeometry(d, w, &root, &x, &y, &width, &height, &border, &depth)) {
        if (on_screen) XTranslateCoordinates(d, w, root, 0, 0, &x, &y, &child);
        else x = y = 0;
        rect->left = x; rect->top = y;
        rect->right = x + (int)width; rect->bottom = y + (int)height;
        ok = 1;
    }
    unlock_display();
    return ok;
}

BOOL GetClientRect(HANDLE hwnd, rect_t *rect) { return window_rect(hwnd, rect, 0); }
BOOL GetWindowRect(HANDLE hwnd, rect_t *rect) { return window_rect(hwnd, rect, 1); }

#define DT_WORDBREAK 0x10
#define DT_CALCRECT 0x400
#define StringFormatFlagsNoWrap 0x1000

/* Measures the text with the DC's selected font through libgdiplus; with DT_CALCRECT the
 * rectangle is set to the text's size. Drawing the text is the renderer's: nothing is drawn. */
int DrawText(void *hdc, const char *text, int count, rect_t *rect, int format)
{
    void *font = NULL, *graphics = NULL, *string_format = NULL;
    pthread_mutex_lock(&dc_lock);
    int i = dc_slot(hdc, 0);
    if (i >= 0) font = dcs[i].font;
    pthread_mutex_unlock(&dc_lock);
    if (!text || !rect || !font) return 0;
    size_t n = strlen(text);
    WCHAR *wide = calloc(n + 1, sizeof(WCHAR));
    put_wide(wide, n + 1, text);
    int length = 0;
    while (wide[length]) length++;
    if (count >= 0 && count < length) length = count;
    gp_rectf_t layout = { 0, 0, (format & DT_WORDBREAK) ? (float)(rect->right - rect->left) : 0, 0 }, bounds = { 0, 0, 0, 0 };
    int height = 0;
    if (GdipCreateFromHDC(hdc, &graphics) == 0 &&
        GdipCreateStringFormat((format & DT_WORDBREAK) ? 0 : StringFormatFlagsNoWrap, 0, &string_format) == 0 &&
        GdipMeasureString(graphics, wide, length, font, &layout, string_format, &bounds, NULL, NULL) == 0) {
        height = (int)(bounds.Height + 0.999f);
        if (format & DT_CALCRECT) {
            rect->right = rect->left + (int)(bounds.Width + 0.999f);
            rect->bottom = rect->top + height;
        }
    }
    if (string_format) GdipDeleteStringFormat(string_format);
    if (graphics) GdipDeleteGraphics(graphics);
    free(wide);
    return height;
}

/* The pixel copies are the device's renderer: success, nothing drawn. */
BOOL BitBlt(void *dest, int x, int y, int width, int height, void *source, int sx, int sy, int rop)
{
    (void)dest; (void)x; (void)y; (void)width; (void)height; (void)source; (void)sx; (void)sy; (void)rop;
    return 1;
}

int AlphaBlend(void *dest, int x, int y, int width, int height, void *source, int sx, int sy, int swidth,
               int sheight, uint32_t blend)
{
    (void)dest; (void)x; (void)y; (void)width; (void)height; (void)source; (void)sx; (void)sy;
    (void)swidth; (void)sheight; (void)blend;
    return 1;
}

BOOL GradientFill(void *hdc, void *vertices, uint32_t vertex_count, void *mesh, uint32_t mesh_count, uint32_t mode)
{
    (void)hdc; (void)vertices; (void)vertex_count; (void)mesh; (void)mesh_count; (void)mode;
    return 1;
}
