/* Stand-in for the two INI calls of Windows's kernel32 that JalsaVel's FileManage makes:
   GetPrivateProfileString and WritePrivateProfileString. Mono loads DllImport("kernel32") from
   libkernel32.so beside the assembly. Section and key names match without case. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s))
        s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1]))
        *--end = 0;
    return s;
}

/* A section header "[name]" gives 1 and sets *match; any other line gives 0. */
static int is_section(char *line, const char *section, int *match)
{
    char *l = trim(line), *end;
    if (*l != '[' || !(end = strchr(l, ']')))
        return 0;
    *end = 0;
    *match = strcasecmp(trim(l + 1), section) == 0;
    return 1;
}

/* A "key=value" line whose key is the one asked for gives its value, else NULL. */
static char *key_value(char *line, const char *key)
{
    char *eq = strchr(line, '=');
    if (!eq)
        return NULL;
    *eq = 0;
    return strcasecmp(trim(line), key) == 0 ? trim(eq + 1) : NULL;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *buffer, int size, const char *file)
{
    char line[4096], value[4096];
    const char *found = def ? def : "";
    int in_section = 0, n;
    FILE *f = fopen(file, "r");
    if (f) {
        while (fgets(line, sizeof line, f)) {
            char *v;
            if (is_section(line, section, &in_section))
                continue;
            if (in_section && (v = key_value(line, key))) {
                strcpy(value, v);
                found = value;
                break;
            }
        }
        fclose(f);
    }
    if (size <= 0)
        return 0;
    n = (int)strlen(found);
    if (n > size - 1)
        n = size - 1;
    memcpy(buffer, found, n);
    buffer[n] = 0;
    return n;
}

int WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    char line[4096], copy[4096], *text = NULL;
    size_t length = 0;
    int in_section = 0, done = 0;
    FILE *in = fopen(file, "r"), *out = open_memstream(&text, &length), *w;
    if (in) {
        while (fgets(line, sizeof line, in)) {
            int was_in = in_section;
            strcpy(copy, line);
            if (is_section(copy, section, &in_section)) {
                if (was_in && !done) {
                    fprintf(out, "%s=%s\n", key, value);
                    done = 1;
                }
            } else if (in_section && !done && key_value(copy, key)) {
                fprintf(out, "%s=%s\n", key, value);
                done = 1;
                continue;
            }
            fputs(line, out);
            if (line[strlen(line) - 1] != '\n')
                fputc('\n', out);
        }
        fclose(in);
    }
    if (!done) {
        if (!in_section)
            fprintf(out, "[%s]\n", section);
        fprintf(out, "%s=%s\n", key, value);
    }
    fclose(out);
    w = fopen(file, "w");
    if (w)
        fwrite(text, 1, length, w);
    free(text);
    return w && fclose(w) == 0;
}
