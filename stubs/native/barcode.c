/* Device stand-in: the barcode scanner and its imager (bbappapi.dll BBBarcode*). */
#include "stub.h"

#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define SC_SUCCESS 0
#define SC_ERR_NORMAL 0x01
#define SC_ERR_NOBUFFER 0x0F
#define SC_ERR_NOPARAMVALUE 0x12

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static struct {
    int handle, scan_enable, decode_mode, timeout, decode_on_time, pushing, trigger, wedge, streaming, saves;
    char prefix[64], suffix[64];
} bc;

static void barcode_defaults(void)
{
    bc.scan_enable = 1;
    bc.decode_mode = 0;
    bc.timeout = 1000;
    bc.decode_on_time = 0;
    bc.pushing = 1;
    bc.trigger = 0;
    bc.prefix[0] = bc.suffix[0] = 0;
}

static void barcode_save(void)
{
    stub_write("barcode.state",
               "open=%d\nprefix=%s\nsuffix=%s\nscan_enable=%d\ndecode_mode=%d\ntimeout=%d\n"
               "decode_on_time=%d\npushing_trigger=%d\ntrigger=%d\nvirtual_wedge=%d\nimager=%s\nsaves=%d\n",
               bc.handle != 0, bc.prefix, bc.suffix, bc.scan_enable, bc.decode_mode, bc.timeout,
               bc.decode_on_time, bc.pushing, bc.trigger, bc.wedge, bc.streaming ? "streaming" : "stopped", bc.saves);
}

uint32_t BBBarcodeOpen(int enable_trigger)
{
    pthread_mutex_lock(&lock);
    if (!bc.handle) {
        barcode_defaults();
        bc.handle = 1;
        bc.trigger = enable_trigger;
    }
    barcode_save();
    pthread_mutex_unlock(&lock);
    return (uint32_t)bc.handle;
}

uint32_t BBBarcodeClose(int handle)
{
    pthread_mutex_lock(&lock);
    uint32_t ret = SC_ERR_NORMAL;
    if (handle && handle == bc.handle) {
        bc.handle = 0;
        bc.streaming = 0;
        barcode_save();
        ret = SC_SUCCESS;
    }
    pthread_mutex_unlock(&lock);
    return ret;
}

/* A symbol in DEVICE_STUB_DIR/barcode ("<symbology number> <data>") is decoded once. */
uint32_t BBBarcodeGetDecodeDataNTypeRaw(int handle, uint8_t *buffer, uint8_t *type, int size, int *read)
{
    char text[4096];
    char path[1024];
    uint32_t ret = SC_ERR_NOBUFFER;
    pthread_mutex_lock(&lock);
    if (!handle || handle != bc.handle) {
        ret = SC_ERR_NORMAL;
    } else if (bc.scan_enable && stub_read("barcode", text, sizeof text) >= 0) {
        stub_path(path, sizeof path, "barcode");
        unlink(path);
        char *data = text;
        long symbology = strtol(text, &data, 10);
        if (*data == ' ')
            data++;
        data[strcspn(data, "\r\n")] = 0;
        int n = snprintf((char *)buffer, size, "%s%s%s", bc.prefix, data, bc.suffix);
        *read = n < size ? n : size - 1;
        *type = (uint8_t)symbology;
        ret = SC_SUCCESS;
    }
    pthread_mutex_unlock(&lock);
    return ret;
}

#define VALID(handle) ((handle) && (handle) == bc.handle)

/* Settings the scanner keeps. */
#define BARCODE_SET(name, type, field) \
    uint32_t name(int handle, type value) \
    { if (!VALID(handle)) return SC_ERR_NORMAL; bc.field = value; barcode_save(); return SC_SUCCESS; }
BARCODE_SET(BBBarcodeScanEnable, int, scan_enable)
BARCODE_SET(BBBarcodeSetDecodeMode, uint8_t, decode_mode)
BARCODE_SET(BBBarcodeSetTimeoutBetweenSameSymbol, int, timeout)
BARCODE_SET(BBBarcodeSetDecodeOnTime, int, decode_on_time)
BARCODE_SET(BBBarcodeSetPushingTriggerMode, uint8_t, pushing)
BARCODE_SET(BBBarcodeSetTrigger, int, trigger)
BARCODE_SET(BBBarcodeSetVirtualWedge, int, wedge)

static uint32_t set_text(int handle, char *field, size_t size, const char *value)
{
    if (!VALID(handle))
        return SC_ERR_NORMAL;
    snprintf(field, size, "%s", value ? value : "");
    barcode_save();
    return SC_SUCCESS;
}

uint32_t BBBarcodeSetPrefix(int handle, const char *prefix)
{
    return set_text(handle, bc.prefix, sizeof bc.prefix, prefix);
}

uint32_t BBBarcodeSetSuffix(int handle, const char *suffix)
{
    return set_text(handle, bc.suffix, sizeof bc.suffix, suffix);
}

int BBBarcodeGetTriggerState(int handle)
{
    return VALID(handle) && bc.trigger;
}

int BBBarcodeGetVirtualWedge(int handle)
{
    return VALID(handle) && bc.wedge;
}

uint32_t BBBarcodeSetDefault(int handle)
{
    if (!VALID(handle))
        return SC_ERR_NORMAL;
    barcode_defaults();
    barcode_save();
    return SC_SUCCESS;
}

uint32_t BBBarcodeUpdateSetting(int handle)
{
    return VALID(handle) ? SC_SUCCESS : SC_ERR_NORMAL;
}

int BBBarcodeXmlFileSave(int handle)
{
    if (!VALID(handle))
        return 0;
    bc.saves++;
    barcode_save();
    return 1;
}

/* Revisions come from the device file (barcode_api, barcode_decoder, barcode_driver). */
uint32_t BBBarcodeGetRevision(int handle, uint8_t revision, char *out)
{
    static const char *keys[] = { "barcode_api", "barcode_decoder", "barcode_driver" };
    char value[64];
    if (!VALID(handle))
        return SC_ERR_NORMAL;
    if (revision > 2 || !stub_get(keys[revision], value, sizeof value))
        return SC_ERR_NOPARAMVALUE;
    snprintf(out, 256, "%s", value);        /* a revision string holds up to 256 characters */
    return SC_SUCCESS;
}

/* ---- Imager preview stream ---- */

typedef struct { int left, top, right, bottom; } RECT;

uint32_t BBBarcodeImagerStreamInit(int handle, uint16_t skip, RECT *rect, int flip)
{
    return VALID(handle) ? SC_SUCCESS : SC_ERR_NORMAL;
}

uint32_t BBBarcodeImagerStreamStart(int handle, RECT *rect)
{
    if (!VALID(handle))
        return SC_ERR_NORMAL;
    bc.streaming = 1;
    barcode_save();
    stub_append("barcode.state", "preview_rect=%d,%d,%d,%d\n", rect->left, rect->top, rect->right, rect->bottom);
    return SC_SUCCESS;
}

uint32_t BBBarcodeImagerStreamStop(int handle)
{
    if (!VALID(handle))
        return SC_ERR_NORMAL;
    bc.streaming = 0;
    barcode_save();
    return SC_SUCCESS;
}

uint32_t BBBarcodeImagerStreamCapture(int handle, const char *file, int width, int height, int autosave)
{
    if (!VALID(handle) || !file)
        return SC_ERR_NORMAL;
    return stub_blank_image(file, width, height) == 0 ? SC_SUCCESS : SC_ERR_NORMAL;
}
