/*
 * Stand-in for the profile (INI file) functions of KERNEL32.DLL that src/TiniFile.cs calls, for
 * machines without Windows. App.config maps KERNEL32.DLL to this library (libkernel32.so) under
 * Mono. As on Windows: sections and keys match without regard to case, a missing key or section
 * gives the default, a NULL key deletes the section and a NULL value the key, a write creates a
 * missing file, lists come as zero-separated strings closed by one more zero, and '\' in a path is
 * a separator.
 */
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct
{
    char **line;
    int count;
} Profile;

static char *path_of(const char *file)
{
    char *path = strdup(file), *c;
    for (c = path; *c; c++)
        if (*c == '\\')
            *c = '/';
    return path;
}

static void insert(Profile *p, int at, char *text)
{
    p->line = realloc(p->line, (p->count + 1) * sizeof(char *));
    memmove(p->line + at + 1, p->line + at, (p->count - at) * sizeof(char *));
    p->line[at] = text;
    p->count++;
}

static void erase(Profile *p, int from, int to)
{
    int i;
    for (i = from; i < to; i++)
        free(p->line[i]);
    memmove(p->line + from, p->line + to, (p->count - to) * sizeof(char *));
    p->count -= to - from;
}

static void load(Profile *p, const char *file)
{
    char *path = path_of(file), *text = NULL;
    size_t size = 0;
    ssize_t n;
    FILE *f = fopen(path, "r");
    p->line = NULL;
    p->count = 0;
    if (f != NULL)
    {
        while ((n = getline(&text, &size, f)) != -1)
        {
            while (n > 0 && (text[n - 1] == '\n' || text[n - 1] == '\r'))
                text[--n] = 0;
            insert(p, p->count, strdup(text));
        }
        fclose(f);
    }
    free(text);
    free(path);
}

static int save(Profile *p, const char *file)
{
    char *path = path_of(file);
    FILE *f = fopen(path, "w");
    int i;
    free(path);
    if (f == NULL)
        return 0;
    for (i = 0; i < p->count; i++)
        fprintf(f, "%s\n", p->line[i]);
    return fclose(f) == 0;
}

static void release(Profile *p)
{
    erase(p, 0, p->count);
    free(p->line);
}

/* The text between start and end with the blanks around it taken off, as a pointer and length. */
static const char *trim(const char *start, const char *end, size_t *len)
{
    while (start < end && (*start == ' ' || *start == '\t'))
        start++;
    while (end > start && (end[-1] == ' ' || end[-1] == '\t'))
        end--;
    *len = end - start;
    return start;
}

/* The name of the section that the line opens, or NULL when it opens none. */
static const char *section_name(const char *line, size_t *len)
{
    const char *start = trim(line, line + strlen(line), len), *end;
    if (*len == 0 || *start != '[' || (end = strchr(start, ']')) == NULL)
        return NULL;
    return trim(start + 1, end, len);
}

/* The key of an entry line and its value; NULL for a blank or comment line. */
static const char *entry(const char *line, size_t *len, const char **value, size_t *value_len)
{
    const char *end = line + strlen(line), *equals = strchr(line, '=');
    const char *key = trim(line, equals != NULL ? equals : end, len);
    if (equals == NULL && *len == 0)
        return NULL;
    if (*key == ';')
        return NULL;
    *value = equals != NULL ? trim(equals + 1, end, value_len) : end;
    if (equals == NULL)
        *value_len = 0;
    return key;
}

static int same(const char *text, size_t len, const char *name)
{
    return len == strlen(name) && strncasecmp(text, name, len) == 0;
}

/* The line that opens the section, or -1. */
static int find_section(Profile *p, const char *section)
{
    size_t len;
    const char *name;
    int i;
    for (i = 0; i < p->count; i++)
        if ((name = section_name(p->line[i], &len)) != NULL && same(name, len, section))
            return i;
    return -1;
}

/* The line after the last of the section that opens at line start. */
static int section_end(Profile *p, int start)
{
    size_t len;
    int i;
    for (i = start + 1; i < p->count && section_name(p->line[i], &len) == NULL; i++)
        ;
    return i;
}

/* The key's line in the section that opens at line start, or -1. */
static int find_key(Profile *p, int start, const char *key)
{
    const char *name, *value;
    size_t len, value_len;
    int i, end = section_end(p, start);
    for (i = start + 1; i < end; i++)
        if ((name = entry(p->line[i], &len, &value, &value_len)) != NULL && same(name, len, key))
            return i;
    return -1;
}

/* The value of the key as a pointer and length, or NULL when the section or key is missing. */
static const char *lookup(Profile *p, const char *section, const char *key, size_t *len)
{
    const char *value;
    size_t key_len;
    int s = find_section(p, section), k = s < 0 ? -1 : find_key(p, s, key);
    if (k < 0)
        return NULL;
    entry(p->line[k], &key_len, &value, len);
    return value;
}

/* Opens the section at the end of the file; returns its line. */
static int add_section(Profile *p, const char *section)
{
    char *text = malloc(strlen(section) + 3);
    sprintf(text, "[%s]", section);
    insert(p, p->count, text);
    return p->count - 1;
}

/* Adds text and its zero to the list in buf of size characters, cutting it short where it does
 * not fit; 0 when it was cut. */
static int append(char *buf, int size, int *n, const char *text, size_t len)
{
    int fits = *n + (int)len + 2 <= size;
    if (!fits)
        len = size - 2 - *n;
    memcpy(buf + *n, text, len);
    *n += len;
    buf[(*n)++] = 0;
    return fits;
}

/* Closes the list in buf with one more zero; returns the characters before it. */
static int close_list(char *buf, int size, int n, int cut)
{
    if (size < 2)
        return 0;
    buf[n] = 0;
    if (n == 0)
        buf[1] = 0;
    return cut ? size - 2 : n;
}

int GetPrivateProfileString(const char *app, const char *key, const char *def, char *buf, int size,
    const char *file)
{
    Profile p;
    size_t len;
    const char *value;
    load(&p, file);
    value = lookup(&p, app, key, &len);
    if (value == NULL)
    {
        value = def != NULL ? def : "";
        len = strlen(value);
    }
    if (size > 0)
    {
        if ((int)len > size - 1)
            len = size - 1;
        memcpy(buf, value, len);
        buf[len] = 0;
    }
    else
        len = 0;
    release(&p);
    return len;
}

int GetPrivateProfileInt(const char *app, const char *key, int def, const char *file)
{
    Profile p;
    size_t len;
    const char *value;
    int result = def;
    load(&p, file);
    value = lookup(&p, app, key, &len);
    if (value != NULL && len > 0)
        result = (int)strtol(value, NULL, 10);
    release(&p);
    return result;
}

int WritePrivateProfileString(const char *app, const char *key, const char *str, const char *file)
{
    Profile p;
    int s, k, end, ok;
    char *text;
    load(&p, file);
    s = find_section(&p, app);
    if (key == NULL)
    {
        if (s >= 0)
            erase(&p, s, section_end(&p, s));
    }
    else if (str == NULL)
    {
        if (s >= 0 && (k = find_key(&p, s, key)) >= 0)
            erase(&p, k, k + 1);
    }
    else
    {
        text = malloc(strlen(key) + strlen(str) + 2);
        sprintf(text, "%s=%s", key, str);
        if (s >= 0 && (k = find_key(&p, s, key)) >= 0)
        {
            free(p.line[k]);
            p.line[k] = text;
        }
        else
        {
            if (s < 0)
                s = add_section(&p, app);
            for (end = section_end(&p, s); end > s + 1 && p.line[end - 1][0] == 0; end--)
                ;
            insert(&p, end, text);
        }
    }
    ok = save(&p, file);
    release(&p);
    return ok;
}

int GetPrivateProfileSection(const char *app, char *buf, int size, const char *file)
{
    Profile p;
    const char *key, *value;
    size_t len, value_len;
    char *text;
    int s, i, end, n = 0, fits = 1;
    load(&p, file);
    s = find_section(&p, app);
    end = s < 0 ? s : section_end(&p, s);
    for (i = s + 1; i < end && fits; i++)
        if ((key = entry(p.line[i], &len, &value, &value_len)) != NULL)
        {
            text = malloc(len + value_len + 2);
            /* A line without '=' comes back as it stands, as on Windows. */
            sprintf(text, strchr(p.line[i], '=') != NULL ? "%.*s=%.*s" : "%.*s", (int)len, key, (int)value_len, value);
            fits = append(buf, size, &n, text, strlen(text));
            free(text);
        }
    release(&p);
    return close_list(buf, size, n, !fits);
}

int WritePrivateProfileSection(const char *app, const char *data, const char *file)
{
    Profile p;
    int s, ok;
    load(&p, file);
    s = find_section(&p, app);
    if (s < 0)
        s = add_section(&p, app);
    erase(&p, s + 1, section_end(&p, s));
    for (; *data; data += strlen(data) + 1)
        insert(&p, ++s, strdup(data));
    ok = save(&p, file);
    release(&p);
    return ok;
}

int GetPrivateProfileSectionNames(char *buf, int size, const char *file)
{
    Profile p;
    const char *name;
    size_t len;
    int i, n = 0, fits = 1;
    load(&p, file);
    for (i = 0; i < p.count && fits; i++)
        if ((name = section_name(p.line[i], &len)) != NULL)
            fits = append(buf, size, &n, name, len);
    release(&p);
    return close_list(buf, size, n, !fits);
}
