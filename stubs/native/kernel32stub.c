/*
 * Stand-in for the two kernel32.dll INI-file calls that ParseINI makes through Win32Wrapper:
 * GetPrivateProfileSectionNamesW and GetPrivateProfileSectionW. kernel32 is a Windows host
 * library; this small replacement reads the INI file for real. Mapped to kernel32.dll by the
 * dllmap in Agilent.MVC.TransAxle.XMLDataHandling.dll.config.
 *
 * As on Windows: strings are UTF-16 (2-byte wchar), nSize counts characters, the result is a
 * list of NUL-terminated strings ended by a second NUL, and a list that does not fit is cut
 * and the call returns nSize - 2. Section names match case-insensitively; lines starting with
 * ';' and blank lines are skipped; names and values are trimmed of spaces. The file is read
 * as UTF-8.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

typedef uint16_t WCHAR;

/* UTF-16 (NUL-terminated) to a malloc'ed UTF-8 string. */
static char *to_utf8(const WCHAR *w)
{
    size_t n = 0, i = 0;
    char *s;
    while (w[n]) n++;
    s = malloc(n * 3 + 1);
    for (size_t k = 0; k < n; k++) {
        uint32_t c = w[k];
        if (c >= 0xD800 && c < 0xDC00 && k + 1 < n) c = 0x10000 + ((c - 0xD800) << 10) + (w[++k] - 0xDC00);
        if (c < 0x80) s[i++] = (char)c;
        else if (c < 0x800) { s[i++] = 0xC0 | (c >> 6); s[i++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { s[i++] = 0xE0 | (c >> 12); s[i++] = 0x80 | ((c >> 6) & 0x3F); s[i++] = 0x80 | (c & 0x3F); }
        else { s = realloc(s, n * 3 + 2); s[i++] = 0xF0 | (c >> 18); s[i++] = 0x80 | ((c >> 12) & 0x3F);
               s[i++] = 0x80 | ((c >> 6) & 0x3F); s[i++] = 0x80 | (c & 0x3F); }
    }
    s[i] = 0;
    return s;
}

/* A UTF-8 line to UTF-16 in out (room for at least strlen(s)+1 chars); returns the length. */
static size_t from_utf8(const char *s, size_t len, WCHAR *out)
{
    size_t o = 0;
    for (size_t i = 0; i < len; ) {
        unsigned char b = s[i];
        uint32_t c; int extra;
        if (b < 0x80) { c = b; extra = 0; }
        else if ((b & 0xE0) == 0xC0) { c = b & 0x1F; extra = 1; }
        else if ((b & 0xF0) == 0xE0) { c = b & 0x0F; extra = 2; }
        else { c = b & 0x07; extra = 3; }
        i++;
        while (extra-- > 0 && i < len) c = (c << 6) | (s[i++] & 0x3F);
        if (c >= 0x10000) { c -= 0x10000; out[o++] = 0xD800 + (c >> 10); out[o++] = 0xDC00 + (c & 0x3FF); }
        else out[o++] = (WCHAR)c;
    }
    return o;
}

static int wieq(const WCHAR *a, size_t alen, const WCHAR *b)
{
    size_t i;
    for (i = 0; i < alen; i++) {
        WCHAR x = a[i], y = b[i];
        if (!y) return 0;
        if (x >= 'a' && x <= 'z') x -= 32;
        if (y >= 'a' && y <= 'z') y -= 32;
        if (x != y) return 0;
    }
    return b[i] == 0;
}

/* Output list writer: keeps Windows' cut-off rule. */
typedef struct { WCHAR *buf; size_t size, used; int full; } List;

static void add(List *l, const WCHAR *s, size_t n)
{
    if (l->full) return;
    if (l->used + n + 2 > l->size) {          /* the string, its NUL and the closing NUL must fit */
        size_t room = l->size - l->used;
        if (room >= 2) { memcpy(l->buf + l->used, s, (room - 2) * sizeof(WCHAR)); l->used += room - 2; }
        l->full = 1;
        return;
    }
    memcpy(l->buf + l->used, s, n * sizeof(WCHAR));
    l->used += n;
    l->buf[l->used++] = 0;
}

static int finish(List *l)
{
    if (l->size == 0) return 0;
    if (l->size == 1) { l->buf[0] = 0; return 0; }
    if (l->full) { l->buf[l->size - 2] = 0; l->buf[l->size - 1] = 0; return (int)l->size - 2; }
    l->buf[l->used] = 0;
    if (l->used == 0 && l->size > 1) l->buf[1] = 0;
    return (int)l->used;
}

/* Walks the file. With section == NULL it lists the section names, else the lines of that section. */
static int scan(const WCHAR *section, WCHAR *buf, int nSize, const WCHAR *fileName)
{
    List l = { buf, nSize > 0 ? (size_t)nSize : 0, 0, 0 };
    char *path, *line = NULL;
    size_t cap = 0;
    ssize_t len;
    int inSection = 0, found = 0;
    FILE *f;

    if (!buf || !fileName) return 0;
    path = to_utf8(fileName);
    f = fopen(path, "rb");
    free(path);
    if (f) {
        int first = 1;
        while ((len = getline(&line, &cap, f)) != -1) {
            char *p = line;
            WCHAR *w;
            size_t n;
            if (first && len >= 3 && memcmp(p, "\xEF\xBB\xBF", 3) == 0) { p += 3; len -= 3; }
            first = 0;
            while (len > 0 && (p[len - 1] == '\n' || p[len - 1] == '\r' || p[len - 1] == ' ' || p[len - 1] == '\t')) len--;
            while (len > 0 && (*p == ' ' || *p == '\t')) { p++; len--; }
            if (len == 0 || *p == ';') continue;
            w = malloc((len + 1) * sizeof(WCHAR));
            if (*p == '[') {
                char *end = memchr(p, ']', len), *name = p + 1;
                size_t nl = end ? (size_t)(end - p - 1) : (size_t)len - 1;
                while (nl > 0 && (*name == ' ' || *name == '\t')) { name++; nl--; }
                n = from_utf8(name, nl, w);
                while (n > 0 && (w[n - 1] == ' ' || w[n - 1] == '\t')) n--;
                if (!section) add(&l, w, n);
                else if (found && inSection) { free(w); break; }   /* only the first section of that name */
                else inSection = found = wieq(w, n, section);
            } else if (section && inSection) {
                char *eq = memchr(p, '=', len);
                if (eq) {                                           /* "name = value" -> "name=value" */
                    size_t kl = eq - p, vs = kl + 1;
                    while (kl > 0 && (p[kl - 1] == ' ' || p[kl - 1] == '\t')) kl--;
                    while (vs < (size_t)len && (p[vs] == ' ' || p[vs] == '\t')) vs++;
                    n = from_utf8(p, kl, w);
                    w[n++] = '=';
                    n += from_utf8(p + vs, len - vs, w + n);
                } else n = from_utf8(p, len, w);
                add(&l, w, n);
            }
            free(w);
        }
        free(line);
        fclose(f);
    }
    return finish(&l);
}

int GetPrivateProfileSectionNamesW(WCHAR *lpszReturnBuffer, int nSize, const WCHAR *lpFileName)
{
    return scan(NULL, lpszReturnBuffer, nSize, lpFileName);
}

int GetPrivateProfileSectionW(const WCHAR *lpAppName, WCHAR *lpReturnedString, int nSize, const WCHAR *lpFileName)
{
    if (!lpAppName) return 0;
    return scan(lpAppName, lpReturnedString, nSize, lpFileName);
}
