/* Stand-in for the vendor DLL HardwareID.dll that JalsaVel's HardID calls, built as an ELF shared
   object under that very name. It derives an ID from this machine's identifiers that the flags
   select (disk: /etc/machine-id; network card: the first interface's address in /sys/class/net;
   CPU: the model line of /proc/cpuinfo; BIOS: /sys/class/dmi/id/product_uuid, or its
   bios_version), the app ID and the registration code. Returned strings are malloc'd, as Mono
   frees them. */
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static unsigned long long mix(unsigned long long hash, const char *text)
{
    hash ^= 0xff; /* separates one part from the next */
    hash *= 1099511628211ULL;
    for (; text && *text; text++) {
        hash ^= (unsigned char)*text;
        hash *= 1099511628211ULL;
    }
    return hash;
}

/* The first line of a file that starts with prefix (any line for ""), or "" where none. */
static const char *line_of(const char *path, const char *prefix, char *line, int size)
{
    FILE *f = fopen(path, "r");
    int found = 0;
    if (f) {
        while (!found && fgets(line, size, f))
            found = strncmp(line, prefix, strlen(prefix)) == 0;
        fclose(f);
    }
    return found ? line : "";
}

static const char *network_card(char *line, int size)
{
    char first[256] = "", path[512];
    struct dirent *entry;
    DIR *dir = opendir("/sys/class/net");
    if (!dir)
        return "";
    while ((entry = readdir(dir)))
        if (entry->d_name[0] != '.' && strcmp(entry->d_name, "lo") != 0 &&
            (!first[0] || strcmp(entry->d_name, first) < 0))
            snprintf(first, sizeof first, "%s", entry->d_name);
    closedir(dir);
    snprintf(path, sizeof path, "/sys/class/net/%s/address", first);
    return first[0] ? line_of(path, "", line, size) : "";
}

char *GetHardwareIDWithAppID(const char *app_id, int hdd, int nic, int cpu, int bios, const char *registration_code)
{
    char line[1024], *id = malloc(20);
    unsigned long long hash = mix(14695981039346656037ULL, app_id);
    if (hdd)
        hash = mix(hash, line_of("/etc/machine-id", "", line, sizeof line));
    if (nic)
        hash = mix(hash, network_card(line, sizeof line));
    if (cpu)
        hash = mix(hash, line_of("/proc/cpuinfo", "model name", line, sizeof line));
    if (bios) {
        const char *uuid = line_of("/sys/class/dmi/id/product_uuid", "", line, sizeof line);
        hash = mix(hash, *uuid ? uuid : line_of("/sys/class/dmi/id/bios_version", "", line, sizeof line));
    }
    hash = mix(hash, registration_code);
    snprintf(id, 20, "%04llX-%04llX-%04llX-%04llX", hash >> 48, (hash >> 32) & 0xffff, (hash >> 16) & 0xffff, hash & 0xffff);
    return id;
}

char *GetHardwareID(int hdd, int nic, int cpu, int bios, const char *registration_code)
{
    return GetHardwareIDWithAppID("", hdd, nic, cpu, bios, registration_code);
}

char *GetDllVer(void)
{
    return strdup("1.0.0.1");
}
