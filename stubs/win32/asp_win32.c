/* Stand-in for the Windows DLL entry points that cWin32APIs, cIniFile and cReadINI call (kernel32,
   shell32, user32, sfc), for Mono on Linux. INI profile strings read and write real INI files;
   SHGetFolderPath maps CSIDLs to folders under $HOME; window calls do nothing and return "not done".
   Names without W take UTF-8 (CharSet Ansi/Auto), names with W take UTF-16 (CharSet.Unicode). */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>
#include <stddef.h>
#include <sys/utsname.h>

typedef uint16_t wchar16;

/* ---- INI files ---- */

static char *read_all(const char *file, size_t *len)
{
    char *p = strdup(file), *s;
    for (s = p; *s; s++) if (*s == '\\') *s = '/';
    FILE *f = fopen(p, "rb");
    free(p);
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *buf = malloc(n + 1);
    *len = fread(buf, 1, n, f);
    buf[*len] = 0;
    fclose(f);
    if (*len >= 3 && !memcmp(buf, "\xEF\xBB\xBF", 3)) memmove(buf, buf + 3, (*len -= 3) + 1);
    return buf;
}

/* One line of the file, trimmed: kind 1 = [section] (name in k), 2 = key=value, 0 = other. */
typedef struct { const char *line, *next; const char *k; size_t kn; const char *v; size_t vn; int kind; } iniline;

static void trim(const char **s, size_t *n)
{
    while (*n && (**s == ' ' || **s == '\t')) { (*s)++; (*n)--; }
    while (*n && ((*s)[*n - 1] == ' ' || (*s)[*n - 1] == '\t' || (*s)[*n - 1] == '\r')) (*n)--;
}

static int next_line(const char *pos, iniline *l)
{
    if (!pos || !*pos) return 0;
    const char *e = strchr(pos, '\n');
    size_t n = e ? (size_t)(e - pos) : strlen(pos);
    l->line = pos; l->next = e ? e + 1 : pos + n; l->k = pos; l->kn = n; l->kind = 0;
    trim(&l->k, &l->kn);
    const char *eq = memchr(l->k, '=', l->kn);
    if (l->kn && l->k[0] == '[') {
        const char *c = memchr(l->k, ']', l->kn);
        l->k++; l->kn = c ? (size_t)(c - l->k) : l->kn - 1; l->kind = 1;
        trim(&l->k, &l->kn);
    } else if (l->kn && l->k[0] != ';' && eq) {
        l->v = eq + 1; l->vn = l->k + l->kn - l->v; l->kn = eq - l->k; l->kind = 2;
        trim(&l->k, &l->kn); trim(&l->v, &l->vn);
    }
    return 1;
}

static int same(const char *a, size_t an, const char *b)
{
    return strlen(b) == an && !strncasecmp(a, b, an);
}

typedef struct { char *buf; uint32_t size, len; int full; } outlist;

/* Appends one item and its null; on overflow the list ends truncated with two nulls. */
static void put(outlist *o, const char *s, size_t n)
{
    if (o->full || o->size < 2) { o->full = 1; return; }
    if (o->len + n + 2 > o->size) {
        n = o->size - 2 - o->len;
        o->full = 1;
    }
    memcpy(o->buf + o->len, s, n);
    o->len += n;
    o->buf[o->len++] = 0;
    o->buf[o->len] = 0;
}

static uint32_t end_list(outlist *o)
{
    if (o->size == 0) return 0;
    if (o->full) return o->size - 2;
    o->buf[o->len] = 0;
    if (o->len == 0 && o->size > 1) o->buf[1] = 0;
    return o->len;
}

/* mode 0: value of key; 1: section names; 2: key names of section; 3: key=value lines of section. */
static uint32_t ini_read(int mode, const char *sec, const char *key, const char *def, char *out, uint32_t size, const char *file)
{
    size_t len = 0;
    char *text = file ? read_all(file, &len) : NULL;
    outlist o = { out, size, 0, 0 };
    const char *pos = text, *val = NULL;
    size_t valn = 0;
    int in = 0;
    iniline l;
    while (next_line(pos, &l)) {
        pos = l.next;
        if (l.kind == 1) { in = sec && same(l.k, l.kn, sec); if (mode == 1) put(&o, l.k, l.kn); continue; }
        if (!in || mode == 1) continue;
        if (mode == 3 && l.kn) { const char *s = l.k; size_t n = l.kind == 2 ? (size_t)(l.v + l.vn - l.k) : l.kn; put(&o, s, n); }
        if (l.kind != 2) continue;
        if (mode == 2) put(&o, l.k, l.kn);
        else if (mode == 0 && !val && same(l.k, l.kn, key)) { val = l.v; valn = l.vn; }
    }
    uint32_t r;
    if (mode != 0) r = end_list(&o);
    else {
        if (!val) { val = def ? def : ""; valn = strlen(val); }
        if (valn >= 2 && (val[0] == '"' || val[0] == '\'') && val[valn - 1] == val[0]) { val++; valn -= 2; }
        if (size == 0) r = 0;
        else { r = valn < size - 1 ? valn : size - 1; memcpy(out, val, r); out[r] = 0; }
    }
    free(text);
    return r;
}

uint32_t GetPrivateProfileString(const char *sec, const char *key, const char *def, char *out, uint32_t size, const char *file)
{
    return ini_read(sec == NULL ? 1 : key == NULL ? 2 : 0, sec, key, def, out, size, file);
}

/* Key NULL removes the section, value NULL removes the key; the file is made when missing. */
int WritePrivateProfileString(const char *sec, const char *key, const char *val, const char *file)
{
    if (!sec) return 1;
    size_t len = 0;
    char *text = read_all(file, &len);
    size_t cap = len + strlen(sec) + (key ? strlen(key) : 0) + (val ? strlen(val) : 0) + 16;
    char *nt = malloc(cap), *w = nt;
    const char *pos = text;
    int in = 0, found = 0, done = !key || !val;
    iniline l;
    while (next_line(pos, &l)) {
        pos = l.next;
        if (l.kind == 1) {
            if (in && !done) { w += sprintf(w, "%s=%s\r\n", key, val); done = 1; }
            in = same(l.k, l.kn, sec);
            found |= in;
        }
        if (in && (!key || (l.kind == 2 && same(l.k, l.kn, key)))) {
            if (key && !done) { w += sprintf(w, "%s=%s\r\n", key, val); done = 1; }
            continue;
        }
        memcpy(w, l.line, l.next - l.line);
        w += l.next - l.line;
        if (l.next[-1] != '\n') w += sprintf(w, "\r\n");
    }
    if (!done) w += found ? sprintf(w, "%s=%s\r\n", key, val) : sprintf(w, "[%s]\r\n%s=%s\r\n", sec, key, val);
    char *p = strdup(file), *s;
    for (s = p; *s; s++) if (*s == '\\') *s = '/';
    FILE *f = fopen(p, "wb");
    free(p);
    if (f) { fwrite(nt, 1, w - nt, f); fclose(f); }
    free(text);
    free(nt);
    return f != NULL;
}

/* UTF-16 <-> UTF-8 for the W entry points; n < 0 means up to the null. */
static char *to8(const wchar16 *s)
{
    if (!s) return NULL;
    size_t n = 0;
    while (s[n]) n++;
    char *r = malloc(n * 3 + 1), *w = r;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n) c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) *w++ = c;
        else if (c < 0x800) { *w++ = 0xC0 | c >> 6; *w++ = 0x80 | (c & 63); }
        else if (c < 0x10000) { *w++ = 0xE0 | c >> 12; *w++ = 0x80 | (c >> 6 & 63); *w++ = 0x80 | (c & 63); }
        else { *w++ = 0xF0 | c >> 18; *w++ = 0x80 | (c >> 12 & 63); *w++ = 0x80 | (c >> 6 & 63); *w++ = 0x80 | (c & 63); }
    }
    *w = 0;
    return r;
}

/* Copies n UTF-8 bytes (nulls included) as UTF-16 into out; returns the UTF-16 length. */
static uint32_t to16(const char *s, uint32_t n, wchar16 *out, uint32_t size)
{
    uint32_t w = 0;
    for (uint32_t i = 0; i < n && w < size; ) {
        uint32_t c = (unsigned char)s[i++];
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        if (more) c &= 0x3F >> more;
        while (more-- && i < n) c = c << 6 | (s[i++] & 63);
        if (c >= 0x10000 && w + 1 < size) { c -= 0x10000; out[w++] = 0xD800 + (c >> 10); c = 0xDC00 + (c & 0x3FF); }
        out[w++] = c;
    }
    return w;
}

static uint32_t read_w(int mode, const wchar16 *sec, const wchar16 *key, const wchar16 *def, wchar16 *out, uint32_t size, const wchar16 *file)
{
    char *s = to8(sec), *k = to8(key), *d = to8(def), *f = to8(file);
    char *buf = malloc((size_t)size * 3 + 2);
    uint32_t n = ini_read(mode, s, k, d, buf, size * 3, f);
    /* convert with the terminating null(s) so lists keep their final double null */
    uint32_t r = to16(buf, n + (mode ? 2 : 1), out, size);
    r = r >= (mode ? 2u : 1u) ? r - (mode ? 2 : 1) : 0;
    if (size && r >= size - (mode ? 1 : 0)) { r = size - (mode ? 2 : 1); out[r] = 0; if (mode) out[r + 1] = 0; }
    free(s); free(k); free(d); free(f); free(buf);
    return r;
}

uint32_t GetPrivateProfileStringW(const wchar16 *sec, const wchar16 *key, const wchar16 *def, wchar16 *out, uint32_t size, const wchar16 *file)
{
    return read_w(sec == NULL ? 1 : key == NULL ? 2 : 0, sec, key, def, out, size, file);
}

uint32_t GetPrivateProfileSectionNamesW(wchar16 *out, uint32_t size, const wchar16 *file)
{
    return read_w(1, NULL, NULL, NULL, out, size, file);
}

uint32_t GetPrivateProfileSectionW(const wchar16 *sec, wchar16 *out, uint32_t size, const wchar16 *file)
{
    return read_w(3, sec, NULL, NULL, out, size, file);
}

int WritePrivateProfileStringW(const wchar16 *sec, const wchar16 *key, const wchar16 *val, const wchar16 *file)
{
    char *s = to8(sec), *k = to8(key), *v = to8(val), *f = to8(file);
    int r = f ? WritePrivateProfileString(s, k, v, f) : 0;
    free(s); free(k); free(v); free(f);
    return r;
}

/* ---- shell32: CSIDL folders under $HOME (Windows-only folders in a Wine-style drive_c) ---- */

int SHGetFolderPath(void *hwnd, int csidl, void *token, uint32_t flags, char *path)
{
    static const struct { int id; int base; const char *rel; } map[] = {
        { 0x28, 0, "" }, { 0x1a, 1, "" }, { 0x1c, 2, "" }, { 0x10, 0, "/Desktop" }, { 0x06, 0, "/Favorites" },
        { 0x0b, 1, "/Microsoft/Windows/Start Menu" }, { 0x07, 1, "/Microsoft/Windows/Start Menu/Programs/Startup" },
        { 0x13, 1, "/Microsoft/Windows/Network Shortcuts" }, { 0x21, 2, "/Microsoft/Windows/INetCookies" },
        { 0x24, 3, "/windows" }, { 0x25, 3, "/windows/system32" }, { 0x29, 3, "/windows/syswow64" },
        { 0x26, 3, "/Program Files" }, { 0x2a, 3, "/Program Files (x86)" }, { 0x2b, 3, "/Program Files/Common Files" },
        { 0x16, 3, "/ProgramData/Microsoft/Windows/Start Menu" },
        { 0x18, 3, "/ProgramData/Microsoft/Windows/Start Menu/Programs/StartUp" },
        { 0x19, 3, "/users/Public/Desktop" }, { 0x1f, 3, "/users/Public/Favorites" },
    };
    const char *home = getenv("HOME");
    path[0] = 0;
    for (size_t i = 0; home && i < sizeof map / sizeof map[0]; i++) {
        if (map[i].id != (csidl & 0xff)) continue;
        const char *xdg = getenv(map[i].base == 1 ? "XDG_CONFIG_HOME" : "XDG_DATA_HOME");
        if (map[i].base == 1 || map[i].base == 2)
            snprintf(path, 260, "%s%s%s", xdg && *xdg ? xdg : home, xdg && *xdg ? "" : map[i].base == 1 ? "/.config" : "/.local/share", map[i].rel);
        else
            snprintf(path, 260, "%s%s%s", home, map[i].base == 3 ? "/.wine/drive_c" : "", map[i].rel);
        return 0;
    }
    return (int)0x80004005; /* E_FAIL */
}

/* The same folders as SHGetFolderPath, as UTF-16 (the caller asks for CharSet.Unicode). */
int SHGetSpecialFolderPathW(void *hwnd, wchar16 *path, int csidl, int create)
{
    char buf[260];
    if (SHGetFolderPath(hwnd, csidl, NULL, 0, buf) != 0) return 0;
    path[to16(buf, (uint32_t)strlen(buf), path, 259)] = 0;
    return 1;
}

/* No shell icons here: no information, no icon. */
intptr_t SHGetFileInfo(const char *path, uint32_t attrs, void *info, uint32_t size, uint32_t flags) { return 0; }

/* ---- kernel32 ---- */

/* No 8.3 names here: the short form of a path is the path itself. */
uint32_t GetShortPathName(const char *longPath, char *shortPath, uint32_t size)
{
    size_t n = strlen(longPath);
    if (n + 1 > size) return n + 1;
    memcpy(shortPath, longPath, n + 1);
    return n;
}

/* No WOW64 file-system redirection here: nothing to switch. */
int Wow64EnableWow64FsRedirection(int enable) { return 0; }

/* No boot-time file operations here: not done. */
int MoveFileEx(const char *existing, const char *newName, uint32_t flags) { return 0; }

/* Process handles of other processes are not opened here. */
void *OpenProcess(uint32_t access, int inherit, uint32_t pid) { return NULL; }

typedef struct { uint32_t dwLength, dwMemoryLoad; uint64_t ullTotalPhys, ullAvailPhys, ullTotalPageFile, ullAvailPageFile,
    ullTotalVirtual, ullAvailVirtual, ullAvailExtendedVirtual; } MEMORYSTATUSEX;

int GlobalMemoryStatusEx(MEMORYSTATUSEX *m)
{
    uint64_t page = sysconf(_SC_PAGESIZE);
    m->ullTotalPhys = page * sysconf(_SC_PHYS_PAGES);
    m->ullAvailPhys = page * sysconf(_SC_AVPHYS_PAGES);
    m->dwMemoryLoad = m->ullTotalPhys ? (uint32_t)(100 - m->ullAvailPhys * 100 / m->ullTotalPhys) : 0;
    return 1;
}

/* OSVERSIONINFO(EX), ANSI: what Environment.OSVersion reports under Mono, i.e. the kernel release
   from uname as major.minor.build and platform 4 (Unix); no service pack, suite or product type. */
typedef struct { uint32_t size, major, minor, build, platform; char csd[128];
    uint16_t spMajor, spMinor, suite; uint8_t productType, reserved; } OSVERSIONINFOEX;

int GetVersionEx(OSVERSIONINFOEX *v)
{
    struct utsname u;
    uint32_t n[3] = { 0, 0, 0 };
    int i = 0;
    const char *p;
    if (v->size < offsetof(OSVERSIONINFOEX, spMajor) || uname(&u) != 0) return 0;
    for (p = u.release; *p && i < 3; i++)
    {
        while (*p && (*p < '0' || *p > '9')) p++;
        for (; *p >= '0' && *p <= '9'; p++) n[i] = n[i] * 10 + (*p - '0');
    }
    v->major = n[0]; v->minor = n[1]; v->build = n[2]; v->platform = 4;
    memset(v->csd, 0, sizeof v->csd);
    if (v->size >= sizeof(OSVERSIONINFOEX))
        v->spMajor = v->spMinor = v->suite = v->productType = v->reserved = 0;
    return 1;
}

/* Windows DLLs (the resource libraries) are not loaded here: no module. */
void *LoadLibraryEx(const char *file, void *reserved, uint32_t flags) { return NULL; }

/* ---- sfc: no Windows File Protection here, no file is protected ---- */
int SfcIsFileProtected(void *rpc, const wchar16 *path) { return 0; }

/* ---- user32: window calls do nothing ---- */
int ShowWindow(void *hwnd, int cmd) { return 0; }
int SetForegroundWindow(void *hwnd) { return 0; }
int AnimateWindow(void *hwnd, uint32_t time, uint32_t flags) { return 0; }
int ReleaseCapture(void) { return 0; }
intptr_t SendMessage(void *hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam) { return 0; }
int PostMessage(void *hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam) { return 0; }
