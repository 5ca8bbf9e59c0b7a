/*
 * Device stand-in: the connection manager (cellcore.dll ConnMgr*) and the dialer (coredll Ras*).
 * Hosts that can be reached are the lines of DEVICE_STUB_DIR/networks; phonebook entries and their
 * devices are the lines of DEVICE_STUB_DIR/phonebook, "entry|device type|device name". Status
 * changes go to the caller's window as messages, as on the device. The calls are serialised, as
 * on the device, but no lock is held while a message is sent: its handler may call back in.
 */
#include "stub.h"

#include <pthread.h>
#include <stdio.h>
#include <string.h>

#define S_OK 0
#define E_FAIL ((int)0x80004005)
#define E_INVALIDARG ((int)0x80070057)
#define CONNMGR_STATUS_CONNECTED 0x10
#define CONNMGR_STATUS_NOPATHTODESTINATION 0x24

#define MAX_CONNECTIONS 16

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* ---- Connection manager ---- */

typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;

typedef struct {
    uint32_t cbSize, dwParams, dwFlags, dwPriority;
    int32_t bExclusive, bDisabled;
    GUID guidDestNet;
    void *hWnd;
    uint32_t uMsg;
} CONNMGR_CONNECTIONINFO;

static char hosts[MAX_CONNECTIONS][128];               /* destination GUIDs handed out, by index */
static int connected[MAX_CONNECTIONS];                  /* connection handle i+1 is to hosts[i] */

static void connmgr_save(void)
{
    char text[4096];
    int n = 0;
    for (int i = 0; i < MAX_CONNECTIONS; i++)
        if (connected[i])
            n += snprintf(text + n, sizeof text - n, "%s connected\n", hosts[i]);
    stub_write("connmgr.state", "%s", n ? text : "");
}

/* Each host gets its own destination GUID: the index of the host, in d1. */
int ConnMgrMapURL(const char *url, GUID *guid, void *index)
{
    char host[128];
    const char *p = url ? strstr(url, "://") : NULL;
    p = p ? p + 3 : url;
    if (!p || !guid)
        return E_INVALIDARG;
    snprintf(host, sizeof host, "%.*s", (int)strcspn(p, "/:"), p);
    if (!host[0])
        return E_INVALIDARG;
    int i;
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_CONNECTIONS && hosts[i][0] && strcmp(hosts[i], host) != 0; i++)
        ;
    if (i < MAX_CONNECTIONS)
        snprintf(hosts[i], sizeof hosts[i], "%s", host);
    pthread_mutex_unlock(&lock);
    if (i == MAX_CONNECTIONS)
        return E_FAIL;
    memset(guid, 0, sizeof *guid);
    guid->d1 = 0x5EB00000u + i;
    return S_OK;
}

int ConnMgrEstablishConnectionSync(CONNMGR_CONNECTIONINFO *info, void **connection, uint32_t timeout, uint32_t *status)
{
    uint32_t i = info->guidDestNet.d1 - 0x5EB00000u;
    pthread_mutex_lock(&lock);
    if (i >= MAX_CONNECTIONS || !hosts[i][0] || !stub_find_line("networks", hosts[i], NULL, 0)) {
        pthread_mutex_unlock(&lock);
        *status = CONNMGR_STATUS_NOPATHTODESTINATION;
        return E_FAIL;
    }
    connected[i] = 1;
    *connection = (void *)(intptr_t)(i + 1);
    *status = CONNMGR_STATUS_CONNECTED;
    connmgr_save();
    pthread_mutex_unlock(&lock);
    stub_send_message(info->hWnd, (int)info->uMsg, CONNMGR_STATUS_CONNECTED, 0);
    return S_OK;
}

static int connection_index(void *connection)
{
    intptr_t i = (intptr_t)connection - 1;
    return i >= 0 && i < MAX_CONNECTIONS && connected[i] ? (int)i : -1;
}

int ConnMgrConnectionStatus(void *connection, uint32_t *status)
{
    pthread_mutex_lock(&lock);
    int i = connection_index(connection);
    pthread_mutex_unlock(&lock);
    if (i < 0)
        return E_INVALIDARG;
    *status = CONNMGR_STATUS_CONNECTED;
    return S_OK;
}

int ConnMgrReleaseConnection(void *connection, int cache)
{
    pthread_mutex_lock(&lock);
    int i = connection_index(connection);
    if (i < 0) {
        pthread_mutex_unlock(&lock);
        return E_INVALIDARG;
    }
    connected[i] = 0;
    connmgr_save();
    pthread_mutex_unlock(&lock);
    return S_OK;
}

/* ---- Dialer ---- */

#define ERROR_INVALID_HANDLE 6
#define ERROR_BUFFER_TOO_SMALL 603
#define ERROR_CANNOT_FIND_PHONEBOOK_ENTRY 623
#define ERROR_INVALID_SIZE 632
#define WM_RASDIALEVENT 0xCCED
#define NOTIFIER_HWND 0xFFFFFFFF

typedef struct { int32_t dwSize; void *hrasconn; char szEntryName[21]; } RASCONN;
typedef struct { int32_t dwSize; int32_t rasconnstate; uint32_t dwError; char szDeviceType[17]; char szDeviceName[129]; } RASCONNSTATUS;
typedef struct { int32_t dwSize; char szDeviceType[17]; char szDeviceName[129]; } RASDEVINFO;
typedef struct { int32_t dwSize; char szEntryName[21]; char szPhoneNumber[129]; char szCallbackNumber[49];
                 char szUserName[257]; char szPassword[257]; char szDomain[16]; } RASDIALPARAMS;

static struct { int active; char entry[21], type[17], device[129], user[257]; } dials[MAX_CONNECTIONS];

static void ras_save(void)
{
    char text[4096];
    int n = 0;
    for (int i = 0; i < MAX_CONNECTIONS; i++)
        if (dials[i].active)
            n += snprintf(text + n, sizeof text - n, "%s connected device=%s user=%s\n", dials[i].entry,
                          dials[i].device, dials[i].user);
    stub_write("ras.state", "%s", n ? text : "");
}

/* The states of a dial that succeeds, each sent to the notifier window. */
static const int dial_states[] = { 0, 1, 2, 3, 4, 5, 6, 10, 14, 0x2000 };

uint32_t RasDial(void *extensions, const char *phonebook, RASDIALPARAMS *params, uint32_t notifier_type,
                 void *notifier, void **connection)
{
    char line[512];
    int i;
    if (!params || !connection || !stub_find_line("phonebook", params->szEntryName, line, sizeof line))
        return ERROR_CANNOT_FIND_PHONEBOOK_ENTRY;
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_CONNECTIONS && dials[i].active; i++)
        ;
    if (i == MAX_CONNECTIONS) {
        pthread_mutex_unlock(&lock);
        return ERROR_INVALID_HANDLE;
    }
    char *type = strchr(line, '|'), *device = type ? strchr(type + 1, '|') : NULL;
    dials[i].active = 1;
    snprintf(dials[i].entry, sizeof dials[i].entry, "%s", params->szEntryName);
    snprintf(dials[i].type, sizeof dials[i].type, "%.*s", type ? (int)strcspn(type + 1, "|") : 0, type ? type + 1 : "");
    snprintf(dials[i].device, sizeof dials[i].device, "%s", device ? device + 1 : "");
    snprintf(dials[i].user, sizeof dials[i].user, "%s", params->szUserName);
    *connection = (void *)(intptr_t)(0x7A00 + i);
    ras_save();
    pthread_mutex_unlock(&lock);
    if (notifier_type == NOTIFIER_HWND)
        for (size_t k = 0; k < sizeof dial_states / sizeof dial_states[0]; k++)
            stub_send_message(notifier, WM_RASDIALEVENT, dial_states[k], 0);
    return 0;
}

static int dial_index(void *connection)
{
    intptr_t i = (intptr_t)connection - 0x7A00;
    return i >= 0 && i < MAX_CONNECTIONS && dials[i].active ? (int)i : -1;
}

uint32_t RasHangUp(void *connection)
{
    pthread_mutex_lock(&lock);
    int i = dial_index(connection);
    if (i < 0) {
        pthread_mutex_unlock(&lock);
        return ERROR_INVALID_HANDLE;
    }
    dials[i].active = 0;
    ras_save();
    pthread_mutex_unlock(&lock);
    return 0;
}

uint32_t RasGetConnectStatus(void *connection, RASCONNSTATUS *status)
{
    if (!status || status->dwSize != (int32_t)sizeof(RASCONNSTATUS))
        return ERROR_INVALID_SIZE;
    pthread_mutex_lock(&lock);
    int i = dial_index(connection);
    if (i < 0) {
        pthread_mutex_unlock(&lock);
        return ERROR_INVALID_HANDLE;
    }
    status->rasconnstate = 0x2000;
    status->dwError = 0;
    snprintf(status->szDeviceType, sizeof status->szDeviceType, "%s", dials[i].type);
    snprintf(status->szDeviceName, sizeof status->szDeviceName, "%s", dials[i].device);
    pthread_mutex_unlock(&lock);
    return 0;
}

/* The buffer-size protocol: *size too small gives ERROR_BUFFER_TOO_SMALL and the size needed. */
uint32_t RasEnumConnections(RASCONN *buffer, int32_t *size, int32_t *count)
{
    int n = 0;
    if (!buffer || buffer[0].dwSize != (int32_t)sizeof(RASCONN))
        return ERROR_INVALID_SIZE;
    pthread_mutex_lock(&lock);
    for (int i = 0; i < MAX_CONNECTIONS; i++)
        n += dials[i].active;
    int32_t needed = n * (int32_t)sizeof(RASCONN);
    *count = 0;
    if (*size < needed) {
        *size = needed;
        pthread_mutex_unlock(&lock);
        return ERROR_BUFFER_TOO_SMALL;
    }
    for (int i = 0; i < MAX_CONNECTIONS; i++)
        if (dials[i].active) {
            RASCONN *c = &buffer[(*count)++];
            c->dwSize = sizeof(RASCONN);
            c->hrasconn = (void *)(intptr_t)(0x7A00 + i);
            snprintf(c->szEntryName, sizeof c->szEntryName, "%s", dials[i].entry);
        }
    *size = needed;
    pthread_mutex_unlock(&lock);
    return 0;
}

uint32_t RasEnumDevices(RASDEVINFO *buffer, int32_t *size, int32_t *count)
{
    char text[8192], *save = NULL;
    RASDEVINFO devices[MAX_CONNECTIONS];
    int n = 0;
    if (!buffer || buffer[0].dwSize != (int32_t)sizeof(RASDEVINFO))
        return ERROR_INVALID_SIZE;
    if (stub_read("phonebook", text, sizeof text) >= 0)
        for (char *line = strtok_r(text, "\r\n", &save); line && n < MAX_CONNECTIONS; line = strtok_r(NULL, "\r\n", &save)) {
            char *type = strchr(line, '|'), *device = type ? strchr(type + 1, '|') : NULL;
            if (!device)
                continue;
            *device++ = 0;
            int k;
            for (k = 0; k < n && strcmp(devices[k].szDeviceName, device) != 0; k++)
                ;
            if (k < n)
                continue;
            devices[n].dwSize = sizeof(RASDEVINFO);
            snprintf(devices[n].szDeviceType, sizeof devices[n].szDeviceType, "%s", type + 1);
            snprintf(devices[n].szDeviceName, sizeof devices[n].szDeviceName, "%s", device);
            n++;
        }
    int32_t needed = n * (int32_t)sizeof(RASDEVINFO);
    *count = 0;
    if (*size < needed) {
        *size = needed;
        return ERROR_BUFFER_TOO_SMALL;
    }
    memcpy(buffer, devices, needed);
    *count = n;
    *size = needed;
    return 0;
}
