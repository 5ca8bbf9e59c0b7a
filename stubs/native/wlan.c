/*
 * Device stand-in: the wireless LAN (BBWLanWM.dll). Access points in range are the lines of
 * DEVICE_STUB_DIR/aps, "SSID|MAC|RSSI|channel|auth|encryption|adhoc"; a joined network hands out
 * the address in DEVICE_STUB_DIR/dhcp, "ip mask gateway". Device keys wlan_card and wlan_mac.
 */
#include "stub.h"

#include <stdio.h>
#include <string.h>

#define WLAN_OFF 0
#define WLAN_CONNECTED 3
#define WLAN_SEARCHING 4

static int radio;
static char joined_ssid[64], joined_bssid[32];

static void wlan_save(const char *sent)
{
    stub_write("wlan.state", "radio=%s\nssid=%s\nbssid=%s\n%s", radio ? "on" : "off", joined_ssid, joined_bssid,
               sent ? sent : "");
}

int BBWlanEnable(void)
{
    radio = 1;
    wlan_save(NULL);
    return 1;
}

int BBWlanDisable(void)
{
    radio = 0;
    joined_ssid[0] = joined_bssid[0] = 0;
    wlan_save(NULL);
    return 1;
}

int BBGetWLanStatus(void)
{
    return !radio ? WLAN_OFF : joined_ssid[0] ? WLAN_CONNECTED : WLAN_SEARCHING;
}

/* The callers' buffers: card name 256 characters, SSID 33 (32 and the end), addresses 20. */
static void device_value(const char *key, char *out, size_t size)
{
    char value[128];
    snprintf(out, size, "%s", stub_get(key, value, sizeof value) ? value : "");
}

void BBGetFirstWirelessNetworkCard(char *name)
{
    device_value("wlan_card", name, 256);
}

void BBGetModemMACAddress(char *mac)
{
    device_value("wlan_mac", mac, 20);
}

void BBGetSSID(char *ssid)
{
    snprintf(ssid, 33, "%s", joined_ssid);
}

void BBGetMACAddress(char *bssid)
{
    snprintf(bssid, 20, "%s", joined_bssid);
}

void BBGetIPAddress(char *ip, char *mask, char *gateway)
{
    char text[256];
    ip[0] = mask[0] = gateway[0] = 0;
    if (joined_ssid[0] && stub_read("dhcp", text, sizeof text) >= 0)
        sscanf(text, "%19s %19s %19s", ip, mask, gateway);
}

/* The scan text: records "SSID|MAC|RSSI|channel|auth|encryption[|adhoc]", each ended by ';'. */
static void scan(char *out, int with_adhoc)
{
    char text[2048], *save = NULL;
    size_t n = 0;
    out[0] = 0;
    if (!radio || stub_read("aps", text, sizeof text) < 0)
        return;
    for (char *line = strtok_r(text, "\r\n", &save); line; line = strtok_r(NULL, "\r\n", &save)) {
        char *fields[7] = { NULL };
        int count = 0;
        for (char *p = line; p && count < 7; count++) {
            fields[count] = p;
            if ((p = strchr(p, '|')) != NULL)
                *p++ = 0;
        }
        if (count < 6)
            continue;
        char record[600];
        int len = snprintf(record, sizeof record, "%s|%s|%s|%s|%s|%s%s%s;", fields[0], fields[1], fields[2],
                           fields[3], fields[4], fields[5], with_adhoc ? "|" : "",
                           with_adhoc ? (fields[6] ? fields[6] : "0") : "");
        if (len < (int)sizeof record && n + len < 2048) {
            strcpy(out + n, record);
            n += len;
        }
    }
}

void BBGetAvailableNetworksList2(char *out)
{
    scan(out, 0);
}

void BBGetAvailableNetworksListEx2(char *out)
{
    scan(out, 1);
}

/* Joins ssid when it is in range; what was sent is written to wlan.state. */
static void join(const char *ssid, const char *sent)
{
    char line[512];
    joined_ssid[0] = joined_bssid[0] = 0;
    if (radio && ssid && stub_find_line("aps", ssid, line, sizeof line)) {
        const char *mac = line[strlen(ssid)] ? line + strlen(ssid) + 1 : "";
        snprintf(joined_ssid, sizeof joined_ssid, "%s", ssid);
        snprintf(joined_bssid, sizeof joined_bssid, "%.*s", (int)strcspn(mac, "|"), mac);
    }
    wlan_save(sent);
}

#define S(x) ((x) ? (x) : "")

void BBConnect(const char *ssid, const char *auth, const char *encrypt, const char *key)
{
    char sent[1024];
    snprintf(sent, sizeof sent, "auth=%s\nencrypt=%s\nkey=%s\n", S(auth), S(encrypt), S(key));
    join(ssid, sent);
}

void BBWepConnect(const char *ssid, const char *auth, const char *encrypt, const char *key_index, const char *key)
{
    char sent[1024];
    snprintf(sent, sizeof sent, "auth=%s\nencrypt=%s\nkey_index=%s\nkey=%s\n", S(auth), S(encrypt), S(key_index), S(key));
    join(ssid, sent);
}

void BBConnectEx(const char *ssid, const char *auth, const char *encrypt, const char *key_index, const char *key,
                 int hidden, const char *security)
{
    char sent[1024];
    snprintf(sent, sizeof sent, "auth=%s\nencrypt=%s\nkey_index=%s\nkey=%s\nhidden=%d\nsecurity=%s\n", S(auth),
             S(encrypt), S(key_index), S(key), hidden != 0, S(security));
    join(ssid, sent);
}

void BBConnect8021x(const char *ssid, const char *auth, const char *encrypt, const char *key_index, const char *key,
                    int hidden, const char *security, const char *user, const char *password, int save_password)
{
    char sent[1024];
    snprintf(sent, sizeof sent,
             "auth=%s\nencrypt=%s\nkey_index=%s\nkey=%s\nhidden=%d\nsecurity=%s\nuser=%s\npassword=%s\nsave_password=%d\n",
             S(auth), S(encrypt), S(key_index), S(key), hidden != 0, S(security), S(user), S(password), save_password != 0);
    join(ssid, sent);
}

void BBDisconnect(void)
{
    joined_ssid[0] = joined_bssid[0] = 0;
    wlan_save(NULL);
}
