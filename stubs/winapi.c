/*
 * Stand-in for the Windows API calls that Nim2SQL and Nim2SQLSetup make through DllImport
 * (kernel32 and advapi32), mapped to this library by the dllmap entries in each .exe.config.
 * It holds only the called functions:
 *  - GetPrivateProfileStringW, GetPrivateProfileIntW, WritePrivateProfileStringW: INI files as
 *    UTF-8 text, sections and keys matched without regard to case.
 *  - OpenSCManager, CreateService, OpenService, DeleteService, CloseServiceHandle,
 *    ChangeServiceConfig2: a plain record of installed service names ("name<TAB>path" lines) in
 *    the file Services.txt beside this library; it stands in for the Windows service manager.
 *  - GetModuleFileName: the path of the running .exe.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <dlfcn.h>
#include <fcntl.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/file.h>
#include <unistd.h>

typedef uint16_t wchar16;

/* ---------- UTF-16 <-> UTF-8 ---------- */

static char *to_utf8(const wchar16 *w)
{
    size_t n = 0, i, o = 0;
    char *s;
    if (w == NULL)
        return NULL;
    while (w[n])
        n++;
    s = malloc(n * 4 + 1);
    for (i = 0; i < n; i++) {
        uint32_t c = w[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && w[i + 1] >= 0xDC00 && w[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (w[++i] - 0xDC00);
        if (c < 0x80) {
            s[o++] = (char)c;
        } else if (c < 0x800) {
            s[o++] = (char)(0xC0 | (c >> 6));
            s[o++] = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            s[o++] = (char)(0xE0 | (c >> 12));
            s[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            s[o++] = (char)(0x80 | (c & 0x3F));
        } else {
            s[o++] = (char)(0xF0 | (c >> 18));
            s[o++] = (char)(0x80 | ((c >> 12) & 0x3F));
            s[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            s[o++] = (char)(0x80 | (c & 0x3F));
        }
    }
    s[o] = 0;
    return s;
}

/* Appends UTF-8 text s to the UTF-16 buffer at *pos, leaving room for the terminators. */
static void put_utf16(wchar16 *buf, int size, int *pos, const char *s)
{
    const unsigned char *p = (const unsigned char *)s;
    while (*p) {
        uint32_t c = *p++;
        if (c >= 0xF0 && p[0] && p[1] && p[2]) {
            c = ((c & 0x07) << 18) | ((p[0] & 0x3F) << 12) | ((p[1] & 0x3F) << 6) | (p[2] & 0x3F);
            p += 3;
        } else if (c >= 0xE0 && p[0] && p[1]) {
            c = ((c & 0x0F) << 12) | ((p[0] & 0x3F) << 6) | (p[1] & 0x3F);
            p += 2;
        } else if (c >= 0xC0 && p[0]) {
            c = ((c & 0x1F) << 6) | (p[0] & 0x3F);
            p += 1;
        }
        if (c >= 0x10000) {
            if (*pos + 2 >= size - 1)
                return;
            c -= 0x10000;
            buf[(*pos)++] = (wchar16)(0xD800 + (c >> 10));
            buf[(*pos)++] = (wchar16)(0xDC00 + (c & 0x3FF));
        } else {
            if (*pos + 1 >= size - 1)
                return;
            buf[(*pos)++] = (wchar16)c;
        }
    }
}

/* ---------- INI files ---------- */

static char *unix_path(const wchar16 *w)
{
    char *p = to_utf8(w), *c;
    for (c = p; c && *c; c++)
        if (*c == '\\')
            *c = '/';
    return p;
}

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s))
        s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1]))
        *--e = 0;
    return s;
}

typedef struct {
    char **lines;
    int count;
} ini_file;

static void ini_read(const char *path, ini_file *f)
{
    FILE *fp = fopen(path, "r");
    char *line = NULL;
    size_t cap = 0;
    ssize_t len;
    f->lines = NULL;
    f->count = 0;
    if (fp == NULL)
        return;
    while ((len = getline(&line, &cap, fp)) >= 0) {
        while (len > 0 && (line[len - 1] == '\n' || line[len - 1] == '\r'))
            line[--len] = 0;
        f->lines = realloc(f->lines, sizeof(char *) * (f->count + 1));
        f->lines[f->count++] = strdup(line);
    }
    free(line);
    fclose(fp);
}

/* Writes a temporary file beside path and renames it over path, so that a reader never sees a
   half-written file. */
static int ini_write(const char *path, ini_file *f)
{
    char temp[PATH_MAX];
    FILE *fp;
    int i;
    snprintf(temp, sizeof(temp), "%s.~%d", path, (int)getpid());
    if ((fp = fopen(temp, "w")) == NULL)
        return 0;
    for (i = 0; i < f->count; i++)
        if (f->lines[i] != NULL)
            fprintf(fp, "%s\r\n", f->lines[i]);
    if (fclose(fp) != 0 || rename(temp, path) != 0) {
        unlink(temp);
        return 0;
    }
    return 1;
}

/* Writers of one folder take turns (threads and processes alike): a lock on the folder. */
static int lock_folder(const char *path)
{
    char dir[PATH_MAX], *slash;
    int fd;
    snprintf(dir, sizeof(dir), "%s", path);
    slash = strrchr(dir, '/');
    if (slash == dir)
        slash[1] = 0;
    else if (slash)
        *slash = 0;
    else
        strcpy(dir, ".");
    fd = open(dir, O_RDONLY);
    if (fd >= 0)
        flock(fd, LOCK_EX);
    return fd;
}

static void unlock_folder(int fd)
{
    if (fd >= 0)
        close(fd);
}

static void ini_free(ini_file *f)
{
    int i;
    for (i = 0; i < f->count; i++)
        free(f->lines[i]);
    free(f->lines);
}

/* 1 when the line is a section header; its name is copied to out. */
static int section_of(const char *line, char *out, size_t size)
{
    char tmp[1024], *s, *e;
    snprintf(tmp, sizeof(tmp), "%s", line);
    s = trim(tmp);
    if (*s != '[' || (e = strchr(s, ']')) == NULL)
        return 0;
    *e = 0;
    snprintf(out, size, "%s", trim(s + 1));
    return 1;
}

/* Key of a "key=value" line (copied to out) and the value's offset in the line. */
static int key_of(const char *line, char *out, size_t size, const char **value)
{
    char tmp[1024], *s, *eq;
    snprintf(tmp, sizeof(tmp), "%s", line);
    s = trim(tmp);
    if (*s == ';' || *s == '#' || *s == '[' || (eq = strchr(s, '=')) == NULL)
        return 0;
    *eq = 0;
    snprintf(out, size, "%s", trim(s));
    *value = strchr(line, '=') + 1;
    return 1;
}

/* Index of the section header line, or -1. */
static int find_section(ini_file *f, const char *section)
{
    char name[1024];
    int i;
    for (i = 0; i < f->count; i++)
        if (f->lines[i] && section_of(f->lines[i], name, sizeof(name)) && strcasecmp(name, section) == 0)
            return i;
    return -1;
}

/* Index of the key line inside the section starting at sec, or -1; *end is the section's end. */
static int find_key(ini_file *f, int sec, const char *key, int *end)
{
    char name[1024];
    const char *value;
    int i, found = -1;
    for (i = sec + 1; i < f->count; i++) {
        if (f->lines[i] == NULL)
            continue;
        if (section_of(f->lines[i], name, sizeof(name)))
            break;
        if (found < 0 && key != NULL && key_of(f->lines[i], name, sizeof(name), &value) && strcasecmp(name, key) == 0)
            found = i;
    }
    if (end)
        *end = i;
    return found;
}

/* Appends name and its NUL to a list in ret, leaving room for the list's final NUL. */
static void put_name(wchar16 *ret, int size, int *pos, const char *name)
{
    put_utf16(ret, size - 1, pos, name);
    ret[(*pos)++] = 0;
}

int GetPrivateProfileStringW(const wchar16 *app, const wchar16 *key, const wchar16 *def,
                             wchar16 *ret, int size, const wchar16 *file)
{
    char *path, *section, *k, name[1024], tmp[4096];
    const char *value;
    ini_file f;
    int pos = 0, i, sec, end, line, list = 1;

    if (ret == NULL || size <= 0)
        return 0;
    path = unix_path(file);
    section = to_utf8(app);
    k = to_utf8(key);
    ini_read(path, &f);
    if (section == NULL) {                     /* the section names */
        for (i = 0; i < f.count; i++)
            if (section_of(f.lines[i], name, sizeof(name)) && name[0])
                put_name(ret, size, &pos, name);
    } else {
        sec = find_section(&f, section);
        if (k == NULL) {                       /* the section's keys */
            if (sec >= 0) {
                find_key(&f, sec, NULL, &end);
                for (i = sec + 1; i < end; i++)
                    if (key_of(f.lines[i], name, sizeof(name), &value) && name[0])
                        put_name(ret, size, &pos, name);
            }
        } else {                               /* one value, or the default */
            list = 0;
            if (sec >= 0 && (line = find_key(&f, sec, k, NULL)) >= 0) {
                key_of(f.lines[line], name, sizeof(name), &value);
                snprintf(tmp, sizeof(tmp), "%s", value);
                put_utf16(ret, size, &pos, trim(tmp));
            } else if (def != NULL) {
                char *d = to_utf8(def);
                put_utf16(ret, size, &pos, d);
                free(d);
            }
        }
    }
    /* the value's NUL, or the list's final NUL (an empty list is one NUL) */
    ret[pos] = 0;
    ini_free(&f);
    free(path); free(section); free(k);
    return list && pos > 0 ? pos - 1 : pos;
}

int GetPrivateProfileIntW(const wchar16 *app, const wchar16 *key, int def, const wchar16 *file)
{
    wchar16 buf[64];
    char *s;
    int n;
    buf[0] = 0;
    if (GetPrivateProfileStringW(app, key, NULL, buf, 64, file) == 0)
        return def;
    s = to_utf8(buf);
    n = (int)strtol(s, NULL, 10);
    free(s);
    return n;
}

int WritePrivateProfileStringW(const wchar16 *app, const wchar16 *key, const wchar16 *value,
                               const wchar16 *file)
{
    char *path = unix_path(file), *section = to_utf8(app), *k = to_utf8(key), *v = to_utf8(value);
    ini_file f;
    int sec, line, end, i, ok, lock;

    if (section == NULL) {
        free(path); free(k); free(v);
        return 0;
    }
    lock = lock_folder(path);
    ini_read(path, &f);
    sec = find_section(&f, section);
    if (k == NULL) {                           /* NULL key: delete the whole section */
        if (sec >= 0) {
            find_key(&f, sec, NULL, &end);
            for (i = sec; i < end; i++) {
                free(f.lines[i]);
                f.lines[i] = NULL;
            }
        }
    } else if (v == NULL) {                    /* NULL value: delete the key */
        if (sec >= 0 && (line = find_key(&f, sec, k, NULL)) >= 0) {
            free(f.lines[line]);
            f.lines[line] = NULL;
        }
    } else {
        char *entry = malloc(strlen(k) + strlen(v) + 2);
        sprintf(entry, "%s=%s", k, v);
        if (sec < 0) {
            f.lines = realloc(f.lines, sizeof(char *) * (f.count + 2));
            f.lines[f.count] = malloc(strlen(section) + 3);
            sprintf(f.lines[f.count++], "[%s]", section);
            f.lines[f.count++] = entry;
        } else if ((line = find_key(&f, sec, k, &end)) >= 0) {
            free(f.lines[line]);
            f.lines[line] = entry;
        } else {
            /* after the section's last non-blank line */
            while (end - 1 > sec && (f.lines[end - 1] == NULL || f.lines[end - 1][strspn(f.lines[end - 1], " \t")] == 0))
                end--;
            f.lines = realloc(f.lines, sizeof(char *) * (f.count + 1));
            memmove(&f.lines[end + 1], &f.lines[end], sizeof(char *) * (f.count - end));
            f.lines[end] = entry;
            f.count++;
        }
    }
    ok = ini_write(path, &f);
    unlock_folder(lock);
    ini_free(&f);
    free(path); free(section); free(k); free(v);
    return ok;
}

/* ---------- service manager record ---------- */

#define SCM_HANDLE 1
#define MAX_SERVICES 64

static char service_names[MAX_SERVICES][256];   /* handle 0x100 + i names service_names[i] */

static void record_path(char *out, size_t size)
{
    Dl_info info;
    char dir[PATH_MAX], *slash;
    dladdr((void *)record_path, &info);
    snprintf(dir, sizeof(dir), "%s", info.dli_fname);
    slash = strrchr(dir, '/');
    if (slash)
        *slash = 0;
    else
        strcpy(dir, ".");
    snprintf(out, size, "%s/Services.txt", dir);
}

/* 1 when name is in the record; the whole record is copied to f. */
static int record_find(const char *name, ini_file *f, int *index)
{
    char path[PATH_MAX];
    int i;
    size_t n = strlen(name);
    record_path(path, sizeof(path));
    ini_read(path, f);
    for (i = 0; i < f->count; i++)
        if (strncasecmp(f->lines[i], name, n) == 0 && (f->lines[i][n] == '\t' || f->lines[i][n] == 0)) {
            if (index)
                *index = i;
            return 1;
        }
    return 0;
}

static intptr_t service_handle(const char *name)
{
    int i;
    for (i = 0; i < MAX_SERVICES; i++)
        if (service_names[i][0] == 0 || strcasecmp(service_names[i], name) == 0) {
            snprintf(service_names[i], sizeof(service_names[i]), "%s", name);
            return 0x100 + i;
        }
    return 0;
}

intptr_t OpenSCManager(const char *machine, const char *database, int access)
{
    return SCM_HANDLE;
}

intptr_t CreateService(intptr_t scm, const char *name, const char *display, int access, int type,
                       int start, int error, const char *path, const char *group, int tag,
                       const char *dependencies, const char *user, const char *password)
{
    ini_file f = {NULL, 0};
    char record[PATH_MAX], *line;
    if (scm != SCM_HANDLE || name == NULL || record_find(name, &f, NULL)) {
        ini_free(&f);
        return 0;
    }
    line = malloc(strlen(name) + (path ? strlen(path) : 0) + 2);
    sprintf(line, "%s\t%s", name, path ? path : "");
    f.lines = realloc(f.lines, sizeof(char *) * (f.count + 1));
    f.lines[f.count++] = line;
    record_path(record, sizeof(record));
    if (!ini_write(record, &f)) {
        ini_free(&f);
        return 0;
    }
    ini_free(&f);
    return service_handle(name);
}

intptr_t OpenService(intptr_t scm, const char *name, int access)
{
    ini_file f = {NULL, 0};
    int found = scm == SCM_HANDLE && name != NULL && record_find(name, &f, NULL);
    ini_free(&f);
    return found ? service_handle(name) : 0;
}

int DeleteService(intptr_t service)
{
    ini_file f;
    char record[PATH_MAX];
    int index, ok;
    if (service < 0x100 || service >= 0x100 + MAX_SERVICES || service_names[service - 0x100][0] == 0)
        return 0;
    if (!record_find(service_names[service - 0x100], &f, &index)) {
        ini_free(&f);
        return 0;
    }
    free(f.lines[index]);
    f.lines[index] = NULL;
    record_path(record, sizeof(record));
    ok = ini_write(record, &f);
    ini_free(&f);
    return ok;
}

void CloseServiceHandle(intptr_t handle)
{
}

int ChangeServiceConfig2(intptr_t service, int level, void *info)
{
    return service >= 0x100 && service < 0x100 + MAX_SERVICES;
}

/* The running program is the last *.exe on the command line (mono [options] Program.exe args). */
int GetModuleFileName(int module, char *path, int size)
{
    char cmdline[PATH_MAX], *arg, *exe = NULL, full[PATH_MAX];
    FILE *fp = fopen("/proc/self/cmdline", "r");
    size_t n = fp ? fread(cmdline, 1, sizeof(cmdline) - 1, fp) : 0;
    if (fp)
        fclose(fp);
    cmdline[n] = 0;
    for (arg = cmdline; arg < cmdline + n; arg += strlen(arg) + 1)
        if (strlen(arg) > 4 && strcasecmp(arg + strlen(arg) - 4, ".exe") == 0)
            exe = arg;
    if (exe == NULL || size <= 0)
        return 0;
    if (realpath(exe, full) == NULL)
        snprintf(full, sizeof(full), "%s", exe);
    snprintf(path, size, "%s", full);
    return (int)strlen(path);
}
