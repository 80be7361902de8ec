/*
 * Stand-in for Windows kernel32.dll (built as out/libkernel32.so), for running under Mono on Linux.
 * The private-profile functions work on real ini files as Windows does for their callers: case-
 * insensitive section and key names, trimmed values, the default when the key is missing, values
 * cut to the buffer size, double-NUL lists of section names, key names or key=value lines, the
 * file created on the first write (CRLF lines), one call at a time in this process. Strings are char* (UTF-8), as Mono passes them for
 * declarations without CharSet. Backslashes in a file path are taken as '/', and a drive letter is
 * dropped, as MONO_IOMAP=all does for managed code. QueryPerformanceCounter and GetCurrentProcess
 * answer from this system.
 */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>

#define BOM "\xEF\xBB\xBF"

typedef struct { char **line; int n, bom; } ini_t;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static char *unix_path(const char *file)
{
	char *p = strdup(file + (file[0] && file[1] == ':' ? 2 : 0)), *c;
	for (c = p; *c; c++)
		if (*c == '\\')
			*c = '/';
	return p;
}

/* Reads the file into lines (without their line ends); a missing file gives no lines. The lock is
 * held until unload. */
static void load(ini_t *ini, const char *file)
{
	char *path = unix_path(file), *text, *p, *e;
	FILE *f;
	long len = 0;
	pthread_mutex_lock(&lock);
	f = fopen(path, "rb");
	ini->line = 0;
	ini->n = ini->bom = 0;
	free(path);
	if (!f)
		return;
	fseek(f, 0, SEEK_END);
	len = ftell(f);
	rewind(f);
	text = malloc(len + 1);
	text[fread(text, 1, len, f)] = 0;
	fclose(f);
	p = text;
	if ((ini->bom = !strncmp(p, BOM, 3)))
		p += 3;
	ini->line = malloc((len + 1) * sizeof(char *));
	while (*p) {
		e = p + strcspn(p, "\n");
		ini->line[ini->n++] = strndup(p, e - p - (e > p && e[-1] == '\r'));
		p = *e ? e + 1 : e;
	}
	free(text);
}

static int save(ini_t *ini, const char *file)
{
	char *path = unix_path(file);
	FILE *f = fopen(path, "wb");
	free(path);
	if (!f)
		return 0;
	fputs(ini->bom ? BOM : "", f);
	for (int i = 0; i < ini->n; i++)
		fprintf(f, "%s\r\n", ini->line[i]);
	return fclose(f) == 0;
}

/* Ends the call that load began. */
static void unload(ini_t *ini)
{
	for (int i = 0; i < ini->n; i++)
		free(ini->line[i]);
	free(ini->line);
	pthread_mutex_unlock(&lock);
}

/* Cuts the blanks at both ends of [s, s + *len). */
static const char *trim(const char *s, int *len)
{
	while (*len && (*s == ' ' || *s == '\t'))
		s++, (*len)--;
	while (*len && (s[*len - 1] == ' ' || s[*len - 1] == '\t'))
		(*len)--;
	return s;
}

/* Name of a "[section]" line: returns it and its length, or NULL for other lines. */
static const char *section_name(const char *line, int *len)
{
	*len = strlen(line);
	line = trim(line, len);
	if (*len == 0 || *line != '[')
		return 0;
	*len = strcspn(line + 1, "]");
	return trim(line + 1, len);
}

/* Key of a "key=value" line (or of a line without '='): NULL for blank, comment, section lines. */
static const char *key_name(const char *line, int *len, const char **val, int *vlen)
{
	int n;
	if (section_name(line, &n))
		return 0;
	*len = strcspn(line, "=");
	*val = line[*len] ? line + *len + 1 : line + *len;
	*vlen = strlen(*val);
	*val = trim(*val, vlen);
	line = trim(line, len);
	return *len && *line != ';' ? line : 0;
}

/* len points at the length that finding s stored (read after s is found). */
static int same(const char *s, const int *len, const char *name)
{
	return s && (int)strlen(name) == *len && !strncasecmp(s, name, *len);
}

/* Index of the section's header, or -1; *end is the index after its last non-blank line. */
static int find_section(ini_t *ini, const char *section, int *end)
{
	int h, n;
	for (h = 0; h < ini->n && !same(section_name(ini->line[h], &n), &n, section); h++)
		;
	if (h == ini->n)
		return -1;
	for (*end = h + 1; *end < ini->n && !section_name(ini->line[*end], &n); (*end)++)
		;
	while (*end > h + 1 && ini->line[*end - 1][strspn(ini->line[*end - 1], " \t")] == 0)
		(*end)--;
	return h;
}

static int find_key(ini_t *ini, int h, int end, const char *key, const char **val, int *vlen)
{
	int n;
	for (int i = h + 1; i < end; i++)
		if (same(key_name(ini->line[i], &n, val, vlen), &n, key))
			return i;
	return -1;
}

/* Copies one string cut to size - 1 characters; returns the characters copied. */
static int copy_string(char *buf, int size, const char *s, int len)
{
	if (size <= 0)
		return 0;
	if (len > size - 1)
		len = size - 1;
	memcpy(buf, s, len);
	buf[len] = 0;
	return len;
}

/* Copies a list of NUL-ended strings of total length len and ends it with a second NUL; when it
 * does not fit, the last string is cut, two NULs end it, and size - 2 is returned. */
static int copy_list(char *buf, int size, const char *list, int len)
{
	if (len + 1 <= size) {
		memcpy(buf, list, len);
		buf[len] = 0;
		return len;
	}
	if (size < 2) {
		if (size == 1)
			buf[0] = 0;
		return 0;
	}
	memcpy(buf, list, size - 2);
	buf[size - 2] = buf[size - 1] = 0;
	return size - 2;
}

static void add(char **list, int *len, const char *s, int n)
{
	*list = realloc(*list, *len + n + 2);
	memcpy(*list + *len, s, n);
	(*list)[*len += n] = 0;
	(*len)++;
}

/* With no section, lists the section names; with no key, the section's key names. */
int GetPrivateProfileString(const char *section, const char *key, const char *def, char *buf, int size,
	const char *file)
{
	ini_t ini;
	const char *s, *val;
	char *list = 0;
	int h, end, n, vlen, len = 0, r;
	load(&ini, file);
	if (!section || !key) {
		h = section ? find_section(&ini, section, &end) : -1;
		if (!section)
			end = ini.n;
		else if (h < 0)
			end = 0;
		for (int i = h + 1; i < end; i++)
			if ((s = section ? key_name(ini.line[i], &n, &val, &vlen) : section_name(ini.line[i], &n)))
				add(&list, &len, s, n);
		r = copy_list(buf, size, list, len);
		free(list);
	} else if ((h = find_section(&ini, section, &end)) >= 0 && find_key(&ini, h, end, key, &val, &vlen) >= 0) {
		if (vlen >= 2 && (*val == '"' || *val == '\'') && val[vlen - 1] == *val)
			val++, vlen -= 2;
		r = copy_string(buf, size, val, vlen);
	} else {
		/* Windows drops the default's trailing blanks. */
		for (def = def ? def : "", n = strlen(def); n && def[n - 1] == ' '; n--)
			;
		r = copy_string(buf, size, def, n);
	}
	unload(&ini);
	return r;
}

/* The section's key=value lines (comments and blank lines left out) as a double-NUL list. */
int GetPrivateProfileSection(const char *section, char *buf, int size, const char *file)
{
	ini_t ini;
	const char *k, *val;
	char *list = 0;
	int h, end = 0, n, vlen, len = 0, r;
	load(&ini, file);
	h = find_section(&ini, section, &end);
	for (int i = h + 1; h >= 0 && i < end; i++)
		if ((k = key_name(ini.line[i], &n, &val, &vlen))) {
			char *kv = malloc(n + vlen + 2);
			add(&list, &len, kv, sprintf(kv, strchr(ini.line[i], '=') ? "%.*s=%.*s" : "%.*s", n, k,
				vlen, val));
			free(kv);
		}
	r = copy_list(buf, size, list, len);
	free(list);
	unload(&ini);
	return r;
}

/* Missing key: the default. Empty value: the default. Otherwise the leading number (0x for hex). */
int GetPrivateProfileInt(const char *section, const char *key, int def, const char *file)
{
	char buf[64];
	if (GetPrivateProfileString(section, key, "", buf, sizeof buf, file) == 0)
		return def;
	return (int)strtol(buf, 0, buf[0] == '0' && (buf[1] | 32) == 'x' ? 16 : 10);
}

/* Replaces lines [from, to) with count new lines. */
static void splice(ini_t *ini, int from, int to, char **lines, int count)
{
	for (int i = from; i < to; i++)
		free(ini->line[i]);
	ini->line = realloc(ini->line, (ini->n - (to - from) + count + 1) * sizeof(char *));
	memmove(ini->line + from + count, ini->line + to, (ini->n - to) * sizeof(char *));
	memcpy(ini->line + from, lines, count * sizeof(char *));
	ini->n += count - (to - from);
}

static char *line_of(const char *a, int alen, const char *sep, const char *b)
{
	char *s = malloc(alen + strlen(sep) + strlen(b) + 1);
	sprintf(s, "%.*s%s%s", alen, a, sep, b);
	return s;
}

/* A NULL key deletes the section, a NULL value deletes the key; a new key ends its section. */
long WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
	ini_t ini;
	const char *val;
	int h, end, i, vlen, n, r = 1;
	char *add_lines[2];
	if (!section)
		return 0;
	load(&ini, file);
	h = find_section(&ini, section, &end);
	if (!key) {
		if (h >= 0)
			splice(&ini, h, end, 0, 0);
	} else if (h < 0) {
		if (value) {
			add_lines[0] = line_of("[", 1, section, "]");
			add_lines[1] = line_of(key, strlen(key), "=", value);
			splice(&ini, ini.n, ini.n, add_lines, 2);
		}
	} else if ((i = find_key(&ini, h, end, key, &val, &vlen)) >= 0) {
		const char *k = key_name(ini.line[i], &n, &val, &vlen);
		add_lines[0] = value ? line_of(k, n, "=", value) : 0;
		splice(&ini, i, i + 1, add_lines, value != 0);
	} else if (value) {
		add_lines[0] = line_of(key, strlen(key), "=", value);
		splice(&ini, end, end, add_lines, 1);
	}
	if (h >= 0 || (key && value))
		r = save(&ini, file);
	unload(&ini);
	return r;
}

/* Replaces the section's lines with the double-NUL list of key=value strings (creating the
 * section at the end of the file when it is missing); a NULL list deletes the section. */
int WritePrivateProfileSection(const char *section, const char *lines, const char *file)
{
	ini_t ini;
	int h, end, n = 0, r;
	const char *p;
	char **add_lines;
	load(&ini, file);
	for (p = lines; p && *p; p += strlen(p) + 1)
		n++;
	add_lines = malloc((n + 1) * sizeof(char *));
	for (n = 0, p = lines; p && *p; p += strlen(p) + 1)
		add_lines[n++] = strdup(p);
	if ((h = find_section(&ini, section, &end)) < 0 && lines) {
		char *header = line_of("[", 1, section, "]");
		splice(&ini, ini.n, ini.n, &header, 1);
		h = ini.n - 1;
		end = ini.n;
	}
	r = 1;
	if (h >= 0) {
		splice(&ini, lines ? h + 1 : h, end, add_lines, n);
		r = save(&ini, file);
	}
	free(add_lines);
	unload(&ini);
	return r;
}

/* The pseudo-handle of the current process, as Windows returns it. */
int GetCurrentProcess(void)
{
	return -1;
}

/* Monotonic nanoseconds. */
short QueryPerformanceCounter(long long *count)
{
	struct timespec t;
	clock_gettime(CLOCK_MONOTONIC, &t);
	*count = t.tv_sec * 1000000000LL + t.tv_nsec;
	return 1;
}
