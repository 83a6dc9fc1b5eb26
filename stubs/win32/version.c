/* Stand-in for version.dll (Windows): GetFileVersionInfoSize, GetFileVersionInfo and VerQueryValue as
   cStartupManager declares them (no CharSet: Mono binds the plain names and passes UTF-8 strings).
   They do the real work: the RT_VERSION resource is read from the PE file's resource directory and
   VerQueryValue walks the VS_VERSIONINFO tree in the caller's copy, giving pointers into it. As the
   Windows ANSI form does, the size asked for is twice the block plus 4, and string values come back
   converted (here to UTF-8) in that second half, marked by "FE2X" after the block. */
#include <stdint.h>
#include <stdio.h>
#include <string.h>

static int at(FILE *f, long off, void *buf, size_t n)
{
    return fseek(f, off, SEEK_SET) == 0 && fread(buf, 1, n, f) == n;
}
static uint32_t u16(const uint8_t *p) { return p[0] | p[1] << 8; }
static uint32_t u32(const uint8_t *p) { return u16(p) | u16(p + 2) << 16; }

/* Opens the PE file and finds its version resource (type 16, first name, first language):
   returns the file offset of the data, its size in *size, or -1. */
static long find_version(FILE *f, uint32_t *size)
{
    uint8_t h[160], s[40], e[8];
    if (!f || !at(f, 0, h, 64) || u16(h) != 0x5A4D) return -1;
    long pe = u32(h + 0x3C);
    if (!at(f, pe, h, sizeof h) || u32(h) != 0x4550) return -1;
    uint32_t nsec = u16(h + 6), optsize = u16(h + 20), dirs = u16(h + 24) == 0x20B ? 112 : 96;
    if (u32(h + 24 + dirs - 4) < 3) return -1;
    uint32_t rva = u32(h + 24 + dirs + 16), sva = 0, raw = 0, i, n, off = 0;
    /* The section holding the resource directory; the data entries' RVAs lie in it too. */
    for (i = 0; i < nsec; i++) {
        if (!at(f, pe + 24 + optsize + 40 * i, s, 40)) return -1;
        uint32_t len = u32(s + 8) > u32(s + 16) ? u32(s + 8) : u32(s + 16);
        if (rva && rva >= u32(s + 12) && rva < u32(s + 12) + len) break;
    }
    if (i == nsec) return -1;
    sva = u32(s + 12);
    raw = u32(s + 20) + (rva - sva);
    for (int level = 0; level < 3; level++) {
        if (!at(f, raw + off, h, 16)) return -1;
        n = u16(h + 12) + u16(h + 14);
        for (i = 0; i < n; i++) {
            if (!at(f, raw + off + 16 + 8 * i, e, 8)) return -1;
            if (level > 0 || u32(e) == 16) break;
        }
        if (i == n || !(u32(e + 4) >> 31) != (level == 2)) return -1;
        off = u32(e + 4) & 0x7FFFFFFF;
    }
    if (!at(f, raw + off, e, 8)) return -1;
    *size = u32(e + 4);
    return (long)u32(s + 20) + (u32(e) - sva);
}

/* Size of the buffer GetFileVersionInfo needs; 0 when the file has no version resource. */
uint32_t GetFileVersionInfoSize(const char *file, uint32_t *handle)
{
    FILE *f = fopen(file, "rb");
    uint32_t size = 0, len = 0;
    uint8_t w[2];
    long off = find_version(f, &size);
    if (handle) *handle = 0;
    if (off >= 0 && size >= 6 && at(f, off, w, 2)) len = u16(w) < size ? u16(w) : size;
    if (f) fclose(f);
    return len ? len * 2 + 4 : 0;
}

/* Copies the version block (at most size bytes) into data. */
int GetFileVersionInfo(const char *file, uint32_t handle, uint32_t size, void *data)
{
    FILE *f = fopen(file, "rb");
    uint8_t *b = data;
    uint32_t rsize = 0, n;
    long off = find_version(f, &rsize);
    int ok = off >= 0 && rsize >= 6 && size >= 6 && at(f, off, b, n = rsize < size ? rsize : size);
    if (f) fclose(f);
    if (!ok) return 0;
    if (u16(b) > n) { b[0] = n & 0xFC; b[1] = n >> 8; }
    if (size >= u16(b) * 2 + 4) memcpy(b + u16(b), "FE2X", 4);
    return 1;
}

/* Node p (at a 4-aligned offset): its value, and in *kids where its children start. */
static uint8_t *value_of(uint8_t *p, uint8_t **kids)
{
    uint8_t *k = p + 6, *end = p + u16(p);
    while (k + 1 < end && u16(k)) k += 2;
    uint8_t *v = p + ((k + 2 - p + 3) & ~3);
    *kids = p + ((v - p + (u16(p + 4) ? u16(p + 2) * 2 : u16(p + 2)) + 3) & ~3);
    return v;
}

/* Whether the UTF-16 key at k (in a node ending at end) is the n-byte name, ignoring ASCII case. */
static int key_is(const uint8_t *k, const uint8_t *end, const char *name, size_t n)
{
    for (size_t i = 0; i < n; i++, k += 2) {
        uint32_t a = k + 1 < end ? u16(k) : 0, c = (unsigned char)name[i];
        if ((a >= 'a' && a <= 'z' ? a - 32 : a) != (c >= 'a' && c <= 'z' ? c - 32 : c)) return 0;
    }
    return k + 1 < end && !u16(k);
}

/* Resolves a path such as "\", "\VarFileInfo\Translation" or "\StringFileInfo\040904B0\CompanyName". */
int VerQueryValue(void *block, const char *sub, void **value, uint32_t *len)
{
    uint8_t *b = block, *p = b, *kids, *c, *end;
    *value = NULL;
    *len = 0;
    if (!b || !sub || u16(b) < 6) return 0;
    for (;;) {
        while (*sub == '\\') sub++;
        if (!*sub) break;
        size_t n = strcspn(sub, "\\");
        value_of(p, &kids);
        for (c = kids, end = p + u16(p); c + 6 <= end && u16(c) >= 6; c += (u16(c) + 3) & ~3) {
            if (key_is(c + 6, c + u16(c), sub, n)) break;
        }
        if (c + 6 > end || u16(c) < 6) return 0;
        p = c;
        sub += n;
    }
    uint8_t *v = value_of(p, &kids);
    *value = v;
    *len = u16(p + 2);
    if (u16(p + 4) == 1 && !memcmp(b + u16(b), "FE2X", 4)) {
        /* Text: UTF-16 to UTF-8, at the same offset in the second half, as far as there is room. */
        uint8_t *w = b + u16(b) + 4 + (v - b), *stop = b + 2 * u16(b) + 3;
        *value = w;
        for (uint32_t i = 0; i < *len && v + 2 * i + 1 < p + u16(p) && u16(v + 2 * i); i++) {
            uint32_t ch = u16(v + 2 * i), d = u16(v + 2 * i + 2), k = ch < 0x80 ? 1 : ch < 0x800 ? 2 : 3;
            if (ch >= 0xD800 && ch < 0xDC00 && d >= 0xDC00 && d < 0xE000) { ch = 0x10000 + ((ch - 0xD800) << 10) + (d - 0xDC00); k = 4; i++; }
            if (w + k > stop) break;
            if (k == 1) *w++ = ch;
            else {
                *w++ = (0xF00 >> k) | ch >> (6 * (k - 1));
                while (--k) *w++ = 0x80 | (ch >> (6 * (k - 1)) & 63);
            }
        }
        *w = 0;
    }
    return 1;
}
