/* Stand-in for the two kernel32 profile-string calls used by INIFileIO (src/INIFileIO.cs),
   WritePrivateProfileString and GetPrivateProfileString, for Mono on Linux; it is built as
   libkernel32.so by RenreTor.csproj. Windows uses the real kernel32.
   INI text: "[section]" and "key=value" lines; names match case-insensitively. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* Copy of the path with '\' turned into '/' (MONO_IOMAP does not reach native code). */
static char *fix_path(const char *p)
{
    char *s = strdup(p), *c;
    for (c = s; *c; c++) if (*c == '\\') *c = '/';
    return s;
}

/* Whole file as a NUL-terminated buffer (length in *n), or NULL if it cannot be read. */
static char *load(const char *path, long *n)
{
    char *fp = fix_path(path), *b;
    FILE *f = fopen(fp, "rb");
    free(fp);
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    *n = ftell(f);
    rewind(f);
    b = malloc(*n + 1);
    *n = fread(b, 1, *n, f);
    b[*n] = 0;
    fclose(f);
    return b;
}

/* Trims blanks off [*s,*e). */
static void trim(const char **s, const char **e)
{
    while (*s < *e && isspace((unsigned char)**s)) (*s)++;
    while (*e > *s && isspace((unsigned char)(*e)[-1])) (*e)--;
}

/* Whether [s,e), trimmed, equals name case-insensitively. */
static int same(const char *s, const char *e, const char *name)
{
    trim(&s, &e);
    return (size_t)(e - s) == strlen(name) && !strncasecmp(s, name, e - s);
}

/* Parses line [s,e) (no line break): 1 = "[name]", 2 = "name=value" (value at *v), 0 = other.
   The name is [s,*ne). */
static int parse(const char *s, const char *e, const char **ne, const char **v)
{
    const char *c;
    while (s < e && isspace((unsigned char)*s)) s++;
    if (s < e && *s == '[') {
        for (c = s + 1; c < e && *c != ']'; c++);
        *ne = c;
        return 1;
    }
    for (c = s; c < e && *c != '='; c++);
    if (c == e) return 0;
    *ne = c;
    *v = c + 1;
    return 2;
}

/* Next line of the buffer at s: *e = end of its text (before "\r\n"), returns start of the next line. */
static char *next_line(char *s, const char **e)
{
    char *nl = strchr(s, '\n'), *t = nl ? nl : s + strlen(s);
    if (t > s && t[-1] == '\r') t--;
    *e = t;
    return nl ? nl + 1 : s + strlen(s);
}

/* Writes key=val into section of the INI file; NULL val deletes the key, NULL key the section. */
long WritePrivateProfileString(const char *sec, const char *key, const char *val, const char *path)
{
    long n = 0;
    char *b, *s, *nx, *fp;
    const char *e, *ne, *v;
    int in = 0, found = 0, done = !key || !val, t;
    FILE *f;
    if (!sec || !path) return 1;
    b = load(path, &n);
    if (!b && done) return 1;
    fp = fix_path(path);
    f = fopen(fp, "wb");
    free(fp);
    if (!f) { free(b); return 0; }
    for (s = b; s && *s; s = nx) {
        nx = next_line(s, &e);
        t = parse(s, e, &ne, &v);
        if (t == 1) {
            if (in && !done) { fprintf(f, "%s=%s\r\n", key, val); done = 1; }
            in = same(strchr(s, '[') + 1, ne, sec);
            found |= in;
        }
        if (in && (!key || (t == 2 && same(s, ne, key)))) {
            if (!done) { fprintf(f, "%s=%s\r\n", key, val); done = 1; }
            continue;
        }
        fwrite(s, 1, nx - s, f);
    }
    if (!done) {
        if (n && b[n - 1] != '\n') fputs("\r\n", f);
        if (!found) fprintf(f, "[%s]\r\n", sec);
        fprintf(f, "%s=%s\r\n", key, val);
    }
    free(b);
    return fclose(f) == 0;
}

/* Copies the value of key in section (or def if missing) into ret, truncated to size-1 chars;
   returns the number of chars copied. */
int GetPrivateProfileString(const char *sec, const char *key, const char *def, char *ret, int size, const char *path)
{
    long n;
    char *b = sec && key && path ? load(path, &n) : NULL, *s, *nx;
    const char *val = def ? def : "", *ve = val + strlen(val), *e, *ne, *v;
    int in = 0, t, len;
    for (s = b; s && *s; s = nx) {
        nx = next_line(s, &e);
        t = parse(s, e, &ne, &v);
        if (t == 1) in = same(strchr(s, '[') + 1, ne, sec);
        else if (in && t == 2 && same(s, ne, key)) {
            val = v;
            ve = e;
            trim(&val, &ve);
            break;
        }
    }
    len = size <= 0 ? 0 : ve - val < size - 1 ? (int)(ve - val) : size - 1;
    if (size > 0) { memcpy(ret, val, len); ret[len] = 0; }
    free(b);
    return len;
}
