/*
 * Device stand-in: system information (PelbevikSystem.dll, iphlpapi.dll GetAdaptersInfo, which
 * reads this machine's interfaces), power (coredll), the LCD (BBSysApi.dll, BBAppApi.dll,
 * PelbevikMisc.dll, coredll's "BKL1:" backlight and display escape) and the key map (bbappapi.dll).
 */
#include "stub.h"

#include <arpa/inet.h>
#include <ifaddrs.h>
#include <net/if.h>
#include <netinet/in.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

/* ---- Device identity: device keys serial, serial_rewrite, bluetooth, bluetooth_rewrite, ... ---- */

static int identity(const char *key, const char *count_key, char *buffer, int size, int *data_size, int *count)
{
    char value[256];
    if (!stub_get(key, value, sizeof value))
        return 0;
    *data_size = (int)strlen(value);
    if (*data_size >= size)
        return 0;
    strcpy(buffer, value);
    if (count)
        *count = (int)stub_get_long(count_key, 0);
    return 1;
}

int GetPelbevikSerialNo(char *buffer, int size, int *data_size, int *rewrite)
{
    return identity("serial", "serial_rewrite", buffer, size, data_size, rewrite);
}

int GetPelbevikBluetoothID(char *buffer, int size, int *data_size, int *rewrite)
{
    return identity("bluetooth", "bluetooth_rewrite", buffer, size, data_size, rewrite);
}

int GetPelbevikPlatformID(char *buffer, int size, int *data_size)
{
    return identity("platform", NULL, buffer, size, data_size, NULL);
}

int GetPelbevikManufactureID(char *buffer, int size, int *data_size)
{
    return identity("manufacturer", NULL, buffer, size, data_size, NULL);
}

int GetPelbevikVersion(char *buffer, int size, int *data_size)
{
    return identity("version", NULL, buffer, size, data_size, NULL);
}

/* ---- Power ---- */

typedef struct {
    uint8_t ACLineStatus, BatteryFlag, BatteryLifePercent, Reserved1;
    uint32_t BatteryLifeTime, BatteryFullLifeTime;
    uint8_t Reserved2, BackupBatteryFlag, BackupBatteryLifePercent, Reserved3;
    uint32_t BackupBatteryLifeTime, BackupBatteryFullLifeTime;
    uint32_t BatteryVoltage, BatteryCurrent, BatteryAverageCurrent, BatteryAverageInterval;
    uint32_t BatterymAHourConsumed, BatteryTemperature, BackupBatteryVoltage;
    uint8_t BatteryChemistry;
} SYSTEM_POWER_STATUS_EX2;

uint32_t GetSystemPowerStatusEx2(SYSTEM_POWER_STATUS_EX2 *status, uint32_t size, int update)
{
    if (!status || size < sizeof *status)
        return 0;
    memset(status, 0, sizeof *status);
    status->ACLineStatus = (uint8_t)stub_get_long("ac_line", 0xFF);
    status->BatteryFlag = (uint8_t)stub_get_long("battery_flag", 0xFF);
    status->BatteryLifePercent = (uint8_t)stub_get_long("battery_percent", 0xFF);
    status->BatteryLifeTime = (uint32_t)stub_get_long("battery_life", -1);
    status->BatteryFullLifeTime = (uint32_t)stub_get_long("battery_full_life", -1);
    status->BackupBatteryFlag = (uint8_t)stub_get_long("backup_flag", 0xFF);
    status->BackupBatteryLifePercent = (uint8_t)stub_get_long("backup_percent", 0xFF);
    status->BackupBatteryLifeTime = (uint32_t)stub_get_long("backup_life", -1);
    status->BackupBatteryFullLifeTime = (uint32_t)stub_get_long("backup_full_life", -1);
    status->BatteryVoltage = (uint32_t)stub_get_long("battery_voltage", 0);
    status->BatteryCurrent = (uint32_t)stub_get_long("battery_current", 0);
    status->BatteryAverageCurrent = (uint32_t)stub_get_long("battery_average_current", 0);
    status->BatteryAverageInterval = (uint32_t)stub_get_long("battery_average_interval", 0);
    status->BatterymAHourConsumed = (uint32_t)stub_get_long("battery_mah_consumed", 0);
    status->BatteryTemperature = (uint32_t)stub_get_long("battery_temperature", 0);
    status->BackupBatteryVoltage = (uint32_t)stub_get_long("backup_voltage", 0);
    status->BatteryChemistry = (uint8_t)stub_get_long("battery_chemistry", 0xFF);
    return sizeof *status;
}

uint32_t SetSystemPowerState(const char *state, uint32_t flags, uint32_t options)
{
    stub_write("power.state", "state=0x%08X\n", flags);
    return 0;
}

/* ---- LCD on CE (BBSysApi.dll, BBAppApi.dll) and WM (PelbevikMisc.dll) ---- */

static int lcd_open, dimm, screen_on = 1, backlight[2], toggles;

static void lcd_save(void)
{
    stub_write("lcd.state", "open=%d\ndimm=%d\nscreen=%s\nbacklight_battery=%d\nbacklight_ac=%d\ntoggles=%d\n",
               lcd_open, dimm, screen_on ? "on" : "off", backlight[0], backlight[1], toggles);
}

void *BBLCDOpen(uint32_t reserved)
{
    lcd_open = 1;
    lcd_save();
    return (void *)(intptr_t)1;
}

int BBLCDClose(void *lcd)
{
    if (!lcd_open || lcd != (void *)(intptr_t)1)
        return -1;
    lcd_open = 0;
    lcd_save();
    return 0;
}

int BBLCDGetDimm(void *lcd, int *level)
{
    if (!lcd_open || lcd != (void *)(intptr_t)1)
        return -1;
    *level = dimm;
    return 0;
}

int BBLCDSetDimm(void *lcd, int level)
{
    if (!lcd_open || lcd != (void *)(intptr_t)1)
        return -1;
    dimm = level;
    lcd_save();
    return 0;
}

int BBLCDSetToggleScreen(void)
{
    screen_on = !screen_on;
    toggles++;
    lcd_save();
    return 0;
}

int SetScreenPower(int enable)
{
    screen_on = enable != 0;
    lcd_save();
    return 0;
}

int GetScreenBacklight(int ac)
{
    return backlight[ac != 0];
}

int SetScreenBacklight(int ac, int value)
{
    backlight[ac != 0] = value;
    lcd_save();
    return 0;
}

/* ---- Backlight device "BKL1:" and the display's power escape (coredll) ---- */

#define BKL_HANDLE ((void *)(intptr_t)0xB1)
#define IOCTL_BB_BACKLIGHT_DIM_BATTERY_SET 0x3E9
#define IOCTL_BB_BACKLIGHT_DIM_ACPOWER_SET 0x3EB
#define SETPOWERMANAGEMENT 6147

static int bkl_level[2], panel_power;

static void bkl_save(void)
{
    stub_write("backlight.state", "battery=%d\nac=%d\npanel_power=%d\n", bkl_level[0], bkl_level[1], panel_power);
}

void *CreateFile(const char *name, uint32_t access, uint32_t share, void *security, uint32_t creation,
                 uint32_t flags, void *template_file)
{
    return name && strcmp(name, "BKL1:") == 0 ? BKL_HANDLE : (void *)(intptr_t)-1;
}

int DeviceIoControl(void *device, uint32_t code, int *in, uint32_t in_size, void *out, uint32_t out_size,
                    uint32_t *returned, void *overlapped)
{
    if (device != BKL_HANDLE || !in || in_size < sizeof(int))
        return 0;
    if (code == IOCTL_BB_BACKLIGHT_DIM_BATTERY_SET)
        bkl_level[0] = *in;
    else if (code == IOCTL_BB_BACKLIGHT_DIM_ACPOWER_SET)
        bkl_level[1] = *in;
    else
        return 0;
    bkl_save();
    return 1;
}

void *GetDC(void *hwnd)
{
    return (void *)(intptr_t)0xDC;
}

/* VIDEO_POWER_MANAGEMENT: Length, DPMSVersion, PowerState (1 on ... 4 off). */
int ExtEscape(void *hdc, int escape, int in_size, const uint8_t *in, int out_size, void *out)
{
    if (escape != SETPOWERMANAGEMENT || in_size < 12 || !in)
        return -1;
    panel_power = in[8] | in[9] << 8 | in[10] << 16 | in[11] << 24;
    bkl_save();
    return 1;
}

/* ---- Network adapters (iphlpapi.dll) read from this machine ---- */

typedef struct { char String[16]; } IP_ADDRESS_STRING;

typedef struct IP_ADDR_STRING {
    struct IP_ADDR_STRING *Next;
    IP_ADDRESS_STRING IpAddress, IpMask;
    int32_t Context;
} IP_ADDR_STRING;

typedef struct IP_ADAPTER_INFO {
    struct IP_ADAPTER_INFO *Next;
    int32_t ComboIndex;
    char AdapterName[260];
    char Description[132];
    uint32_t AddressLength;
    uint8_t Address[8];
    int32_t Index, Type, DhcpEnabled;
    IP_ADDR_STRING *CurrentIpAddress;
    IP_ADDR_STRING IpAddressList, GatewayList, DhcpServer;
    int32_t HaveWins;
    IP_ADDR_STRING PrimaryWinsServer, SecondaryWinsServer;
    int32_t LeaseObtained, LeaseExpires;
} IP_ADAPTER_INFO;

#define ERROR_BUFFER_OVERFLOW 111
#define ERROR_NO_DATA 232
#define MAX_ADAPTERS 32
#define MAX_ADDRESSES 64

static void read_sys(const char *ifname, const char *file, char *out, size_t size)
{
    char path[256];
    snprintf(path, sizeof path, "/sys/class/net/%s/%s", ifname, file);
    out[0] = 0;
    FILE *f = fopen(path, "r");
    if (f) {
        if (fgets(out, (int)size, f))
            out[strcspn(out, "\n")] = 0;
        fclose(f);
    }
}

static int default_gateway(const char *ifname, char *out)
{
    char line[256], name[64];
    unsigned dest, gateway;
    int found = 0;
    FILE *f = fopen("/proc/net/route", "r");
    if (!f)
        return 0;
    while (!found && fgets(line, sizeof line, f))
        if (sscanf(line, "%63s %x %x", name, &dest, &gateway) == 3 && strcmp(name, ifname) == 0
            && dest == 0 && gateway != 0) {
            struct in_addr a = { gateway };
            snprintf(out, 16, "%s", inet_ntoa(a));
            found = 1;
        }
    fclose(f);
    return found;
}

int GetAdaptersInfo(void *buffer, int32_t *size)
{
    struct ifaddrs *all, *a;
    char names[MAX_ADAPTERS][IF_NAMESIZE + 1];
    int counts[MAX_ADAPTERS] = { 0 }, adapters = 0, extra = 0;

    if (!size || getifaddrs(&all) != 0)
        return ERROR_NO_DATA;
    for (a = all; a; a = a->ifa_next) {
        if (!a->ifa_addr || a->ifa_addr->sa_family != AF_INET)
            continue;
        int i;
        for (i = 0; i < adapters && strcmp(names[i], a->ifa_name) != 0; i++)
            ;
        if (i == adapters && adapters < MAX_ADAPTERS)
            snprintf(names[adapters++], sizeof names[0], "%s", a->ifa_name);
        if (i < adapters && counts[i]++ > 0)
            extra++;
    }
    int32_t needed = (int32_t)(adapters * sizeof(IP_ADAPTER_INFO) + extra * sizeof(IP_ADDR_STRING));
    if (adapters == 0) {
        freeifaddrs(all);
        return ERROR_NO_DATA;
    }
    if (!buffer || *size < needed) {
        *size = needed;
        freeifaddrs(all);
        return ERROR_BUFFER_OVERFLOW;
    }
    memset(buffer, 0, needed);
    IP_ADAPTER_INFO *info = buffer;
    IP_ADDR_STRING *spare = (IP_ADDR_STRING *)(info + adapters);
    for (int i = 0; i < adapters; i++) {
        IP_ADAPTER_INFO *ad = &info[i];
        char text[64], flags[32];
        ad->Next = i + 1 < adapters ? &info[i + 1] : NULL;
        ad->Index = ad->ComboIndex = (int32_t)if_nametoindex(names[i]);
        snprintf(ad->AdapterName, sizeof ad->AdapterName, "%s", names[i]);
        snprintf(ad->Description, sizeof ad->Description, "%s", names[i]);
        read_sys(names[i], "address", text, sizeof text);
        unsigned m[6] = { 0 };
        sscanf(text, "%x:%x:%x:%x:%x:%x", &m[0], &m[1], &m[2], &m[3], &m[4], &m[5]);
        ad->AddressLength = 6;
        for (int k = 0; k < 6; k++)
            ad->Address[k] = (uint8_t)m[k];
        read_sys(names[i], "flags", flags, sizeof flags);
        snprintf(text, sizeof text, "/sys/class/net/%s/wireless", names[i]);
        if (strtol(flags, NULL, 16) & IFF_LOOPBACK)
            ad->Type = 24;
        else
            ad->Type = access(text, F_OK) == 0 ? 71 : 6;
        IP_ADDR_STRING *last = NULL;
        for (a = all; a; a = a->ifa_next) {
            if (!a->ifa_addr || a->ifa_addr->sa_family != AF_INET || strcmp(a->ifa_name, names[i]) != 0)
                continue;
            IP_ADDR_STRING *node = last ? spare++ : &ad->IpAddressList;
            if (last)
                last->Next = node;
            inet_ntop(AF_INET, &((struct sockaddr_in *)a->ifa_addr)->sin_addr, node->IpAddress.String, 16);
            if (a->ifa_netmask)
                inet_ntop(AF_INET, &((struct sockaddr_in *)a->ifa_netmask)->sin_addr, node->IpMask.String, 16);
            last = node;
        }
        /* CurrentIpAddress stays NULL, as the device usually leaves it. */
        default_gateway(names[i], ad->GatewayList.IpAddress.String);
    }
    *size = needed;
    freeifaddrs(all);
    return 0;
}

/* ---- Key map (bbappapi.dll): lines "<key name> <key code> <key type>" in keymap or keymap.default ---- */

#define MAX_KEYS 64

static struct { char name[32]; uint16_t code, type; } keys[MAX_KEYS];
static int key_count;

static int keymap_load(const char *file)
{
    char text[8192], *save = NULL;
    if (stub_read(file, text, sizeof text) < 0)
        return 0;
    key_count = 0;
    for (char *line = strtok_r(text, "\r\n", &save); line && key_count < MAX_KEYS; line = strtok_r(NULL, "\r\n", &save)) {
        char name[32];
        unsigned code, type;
        if (sscanf(line, "%31s %i %i", name, &code, &type) == 3) {
            snprintf(keys[key_count].name, sizeof keys[0].name, "%s", name);
            keys[key_count].code = (uint16_t)code;
            keys[key_count++].type = (uint16_t)type;
        }
    }
    return 1;
}

int BBKeyMapping_XMLFileSave(void)
{
    char text[8192];
    int n = 0;
    for (int i = 0; i < key_count; i++)
        n += snprintf(text + n, sizeof text - n, "%s 0x%02X %u\n", keys[i].name, keys[i].code, keys[i].type);
    stub_write("keymap", "%s", text);
    return 1;
}

int BBKeyMapping_Init(void)
{
    return keymap_load("keymap") || keymap_load("keymap.default");
}

int BBKeyMapping_Close(void)
{
    return 1;
}

uint16_t BBKeyMapping_GetKeyCount(void)
{
    return (uint16_t)key_count;
}

int BBKeyMapping_GetKeyData(int index, uint16_t *code, uint16_t *type, char *name, uint32_t length)
{
    if (index < 0 || index >= key_count || length == 0)
        return 0;
    *code = keys[index].code;
    *type = keys[index].type;
    snprintf(name, length, "%s", keys[index].name);
    return 1;
}

int BBKeyMapping_SetKeyData(int index, uint16_t code, uint16_t type)
{
    if (index < 0 || index >= key_count)
        return 0;
    keys[index].code = code;
    keys[index].type = type;
    return 1;
}

int BBKeyMapping_SetDefaultKey(void)
{
    return keymap_load("keymap.default") && BBKeyMapping_XMLFileSave();
}
