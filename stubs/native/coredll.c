/*
 * Stand-in for coredll.dll, the Windows CE core library, with the calls G-Watch makes through
 * DllImport; built as libcoredll.so beside GWatch.exe, where Mono finds it for "coredll.dll".
 * This machine is no device: the power, backlight and LED calls write one line naming the call
 * to stderr and succeed, AlphaBlend draws nothing, and GetSystemPowerStatusEx2 reports what
 * Linux shows under /sys/class/power_supply, else 255 (unknown).
 */
#include <dirent.h>
#include <stdio.h>
#include <string.h>

/* two LEDs: 0 the notification LED, 1 (the last) the vibration motor */
#define LED_COUNT 2

static long handles = 0;

void *SetPowerRequirement(const char *device, int state, unsigned flags, void *system, unsigned long long stateflags)
{
    fprintf(stderr, "coredll: SetPowerRequirement(%s, D%d)\n", device ? device : "", state);
    return (void *)++handles;
}

int ReleasePowerRequirement(void *handle)
{
    fprintf(stderr, "coredll: ReleasePowerRequirement(%ld)\n", (long)handle);
    return 0;
}

void SystemIdleTimerReset(void)
{
    fprintf(stderr, "coredll: SystemIdleTimerReset()\n");
}

int PowerPolicyNotify(int message, int data)
{
    fprintf(stderr, "coredll: PowerPolicyNotify(%d, %d)\n", message, data);
    return 1;
}

int SetSystemPowerState(const char *name, int state, int options)
{
    fprintf(stderr, "coredll: SetSystemPowerState(%s)\n",
            state == 0x00010000 ? "on" : state == 0x00100000 ? "idle, display off" : "other");
    return 0;
}

/* reads the first line of /sys/class/power_supply/<supply>/<field> as a number, or -1 */
static int supply_value(const char *supply, const char *field)
{
    char path[512];
    int value = -1;
    snprintf(path, sizeof path, "/sys/class/power_supply/%s/%s", supply, field);
    FILE *f = fopen(path, "r");
    if (f) {
        if (fscanf(f, "%d", &value) != 1)
            value = -1;
        fclose(f);
    }
    return value;
}

/* SYSTEM_POWER_STATUS_EX2: ACLineStatus, BatteryFlag, BatteryLifePercent, ... */
int GetSystemPowerStatusEx2(unsigned char *status, int length, int update)
{
    char type[64];
    struct dirent *entry;
    DIR *dir;

    if (length < 3)
        return 0;
    memset(status, 0, length);
    status[0] = 255;
    status[1] = 255;
    status[2] = 255;
    dir = opendir("/sys/class/power_supply");
    if (!dir)
        return length;
    while ((entry = readdir(dir)) != NULL) {
        char path[512];
        FILE *f;
        if (entry->d_name[0] == '.')
            continue;
        snprintf(path, sizeof path, "/sys/class/power_supply/%s/type", entry->d_name);
        f = fopen(path, "r");
        if (!f)
            continue;
        if (fscanf(f, "%63s", type) != 1)
            type[0] = 0;
        fclose(f);
        if (strcmp(type, "Mains") == 0 && supply_value(entry->d_name, "online") >= 0)
            status[0] = supply_value(entry->d_name, "online") ? 1 : 0;
        if (strcmp(type, "Battery") == 0 && supply_value(entry->d_name, "capacity") >= 0)
            status[2] = supply_value(entry->d_name, "capacity");
    }
    closedir(dir);
    return length;
}

int AlphaBlend(void *dest, int x, int y, int w, int h, void *src, int sx, int sy, int sw, int sh, unsigned blend)
{
    return 1;
}

/* NLED_COUNT_INFO_ID 0: one unsigned count */
int NLedGetDeviceInfo(int id, unsigned *output)
{
    if (id != 0)
        return 0;
    *output = LED_COUNT;
    return 1;
}

/* NLED_SETTINGS_INFO: LedNum, OffOnBlink, ... */
int NLedSetDevice(int id, unsigned *settings)
{
    static const char *states[] = { "off", "on", "blink" };
    fprintf(stderr, "coredll: NLedSetDevice(LED %u%s, %s)\n", settings[0],
            settings[0] == LED_COUNT - 1 ? " vibration" : "", settings[1] < 3 ? states[settings[1]] : "?");
    return 1;
}
