/*
 * Device stand-in: bbappapi.dll's buzzer, multi LED and PED module (BBPED_*), G-sensor
 * (BBGSensor*) and IC card reader (BBRFReader_*). A card in slot N is DEVICE_STUB_DIR/icslotN:
 * a line "ATR=<hex>" and, for each command it answers, "<CLA INS P1 P2 hex>=<data and SW1 SW2 hex>".
 */
#include "stub.h"

#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define TRUE 1
#define FALSE 0

/* ---- Buzzer ---- */

static int buzzer_open;

void *BBPED_BuzzerOpen(void)
{
    buzzer_open = 1;
    stub_write("buzzer.state", "open=1\n");
    return (void *)(intptr_t)1;
}

int32_t BBPED_BuzzerOn(uint8_t tone, int32_t interval)
{
    if (!buzzer_open)
        return 0;
    stub_write("buzzer.state", "open=1\ntone=%u\ninterval=%d\n", tone, interval);
    return 1;
}

void BBPED_BuzzerClose(void *handle)
{
    buzzer_open = 0;
    stub_write("buzzer.state", "open=0\n");
}

/* ---- Multi LED: LED_1..LED_4 are the bits 0x01..0x08 ---- */

static int led_open, leds;

static int leds_save(void)
{
    stub_write("multiled.state", "open=%d\nled1=%s\nled2=%s\nled3=%s\nled4=%s\n", led_open,
               leds & 1 ? "on" : "off", leds & 2 ? "on" : "off", leds & 4 ? "on" : "off", leds & 8 ? "on" : "off");
    return 1;
}

void *BBPED_LedOpen(void)
{
    led_open = 1;
    leds_save();
    return (void *)(intptr_t)1;
}

void BBPED_LedClose(void *handle)
{
    led_open = 0;
    leds_save();
}

int BBPED_LedOn(int mask)
{
    if (!led_open)
        return 0;
    leds |= mask & 0x0F;
    return leds_save();
}

int BBPED_LedOff(int mask)
{
    if (!led_open)
        return 0;
    leds &= ~mask;
    return leds_save();
}

/* ---- G-sensor: device key gsensor=x,y,z ---- */

static int gsensor_open;

int BBGSensorOpen(void)
{
    char value[64];
    gsensor_open = stub_get("gsensor", value, sizeof value);
    return gsensor_open;
}

int BBGSensorGetData(int *x, int *y, int *z)
{
    char value[64];
    return gsensor_open && stub_get("gsensor", value, sizeof value)
        && sscanf(value, "%d,%d,%d", x, y, z) == 3;
}

int BBGSensorClose(void)
{
    if (!gsensor_open)
        return 0;
    gsensor_open = 0;
    return 1;
}

/* ---- PED module: device key ped_type ---- */

uint32_t BBPED_Enable(int enable)
{
    stub_write("ped.state", "power=%s\n", enable ? "on" : "off");
    return TRUE;
}

uint32_t BBPED_GetModuleType(uint32_t *type)
{
    long value = stub_get_long("ped_type", -1);
    if (value < 0)
        return FALSE;
    *type = (uint32_t)value;
    return TRUE;
}

/* ---- IC card reader ---- */

#define SLOTS 5
#define FRAME_SIZE 522

static struct {
    int open, last_slot, baudrate;
    int powered[SLOTS], type[SLOTS], mode[SLOTS];
    uint8_t command[SLOTS][4];
    int pending[SLOTS];
} ic;

static void ic_save(void)
{
    char text[1024];
    int n = snprintf(text, sizeof text, "open=%d\nbaudrate=%d\n", ic.open, ic.baudrate);
    for (int s = 0; s < SLOTS; s++)
        n += snprintf(text + n, sizeof text - n, "slot%d=power:%s type:%d mode:%d\n", s,
                      ic.powered[s] ? "on" : "off", ic.type[s], ic.mode[s]);
    stub_write("icreader.state", "%s", text);
}

static int hex_decode(const char *hex, uint8_t *out, int max)
{
    int n = 0, high = -1;
    for (; *hex && n < max; hex++) {
        if (!isxdigit((unsigned char)*hex))
            continue;
        int v = isdigit((unsigned char)*hex) ? *hex - '0' : toupper((unsigned char)*hex) - 'A' + 10;
        if (high < 0) {
            high = v;
        } else {
            out[n++] = (uint8_t)(high << 4 | v);
            high = -1;
        }
    }
    return n;
}

/* What the card in a slot gives: its ATR (header NULL) or its answer to a command header; -1 without. */
static int card_answer(int slot, const uint8_t *header, uint8_t *out, int max)
{
    char name[16], text[8192], *save = NULL;
    if (slot < 0 || slot >= SLOTS)
        return -1;
    snprintf(name, sizeof name, "icslot%d", slot);
    if (stub_read(name, text, sizeof text) < 0)
        return -1;
    for (char *line = strtok_r(text, "\r\n", &save); line; line = strtok_r(NULL, "\r\n", &save)) {
        char *eq = strchr(line, '=');
        if (!eq)
            continue;
        *eq = 0;
        uint8_t k[8];
        int klen = hex_decode(line, k, sizeof k);
        int atr = strstr(line, "ATR") != NULL;
        if (header ? !atr && klen == 4 && memcmp(k, header, 4) == 0 : atr)
            return hex_decode(eq + 1, out, max);
    }
    return -1;
}

static int has_card(int slot)
{
    uint8_t atr[64];
    return card_answer(slot, NULL, atr, sizeof atr) >= 0;
}

uint32_t BBRFReader_OpenICComm(void)
{
    ic.open = 1;
    ic_save();
    return TRUE;
}

uint32_t BBRFReader_CloseICComm(void)
{
    if (!ic.open)
        return FALSE;
    memset(&ic, 0, sizeof ic);
    ic_save();
    return TRUE;
}

uint32_t BBRFReader_ICPowerOn(uint8_t slot, const uint8_t *input, uint8_t *result)
{
    if (!ic.open || card_answer(slot, NULL, result, 256) < 0)
        return FALSE;
    ic.powered[slot] = 1;
    ic_save();
    return TRUE;
}

uint32_t BBRFReader_ICPowerDown(uint8_t slot, uint8_t *result)
{
    if (!ic.open || !has_card(slot))
        return FALSE;
    ic.powered[slot] = 0;
    ic.pending[slot] = 0;
    ic_save();
    return TRUE;
}

/* A card accepts the PPS request by echoing it. */
uint32_t BBRFReader_ICChangePPS(uint8_t slot, const uint8_t *input, uint8_t *result)
{
    if (!ic.open || !has_card(slot) || !ic.powered[slot])
        return FALSE;
    memcpy(result, input, 4);
    return TRUE;
}

uint32_t BBRFReader_ICChangebaudrate(uint32_t baudrate, uint8_t *result)
{
    if (!ic.open)
        return FALSE;
    ic.baudrate = (int)baudrate;
    ic_save();
    return TRUE;
}

uint32_t BBRFReader_SAMSlotIOMode(int is_sam, uint8_t mode, uint8_t *result)
{
    if (!ic.open)
        return FALSE;
    stub_append("icreader.state", "slot_io_mode=%s:%u\n", is_sam ? "sam" : "ic", mode);
    return TRUE;
}

/* SAM slots are numbered from 0 here: slot 0 is SAM1. */
uint32_t BBRFReader_SAMDefType(uint8_t type, uint8_t sam_slot, uint8_t *result)
{
    if (!ic.open || sam_slot >= SLOTS - 1)
        return FALSE;
    ic.type[sam_slot + 1] = type;
    ic_save();
    return TRUE;
}

uint32_t BBRFReader_ICDefType(uint8_t type, uint8_t *result)
{
    if (!ic.open)
        return FALSE;
    ic.type[0] = type;
    ic_save();
    return TRUE;
}

uint32_t BBRFReader_SelectICSlotMode(uint8_t slot, const uint8_t *input, uint8_t *result)
{
    if (!ic.open || slot >= SLOTS)
        return FALSE;
    ic.mode[slot] = input[0];
    ic_save();
    return TRUE;
}

uint32_t BBRFReader_GetICStatus(uint8_t slot, uint8_t *result)
{
    if (!ic.open || slot >= SLOTS)
        return FALSE;
    result[0] = (uint8_t)has_card(slot);
    result[1] = (uint8_t)ic.powered[slot];
    return TRUE;
}

/* The frame: length (2 bytes, little-endian), CLA INS P1 P2, Lc (2 bytes), data, Le (2 bytes). */
uint32_t BBRFReader_SendSAMCommand(uint8_t slot, const uint8_t *frame)
{
    if (!ic.open || slot >= SLOTS || !has_card(slot) || !ic.powered[slot])
        return FALSE;
    memcpy(ic.command[slot], frame + 2, 4);
    ic.pending[slot] = 1;
    ic.last_slot = slot;
    stub_append("icreader.state", "command slot%d=%02X%02X%02X%02X lc=%d\n", slot, frame[2], frame[3],
                frame[4], frame[5], frame[6] | frame[7] << 8);
    return TRUE;
}

/* The answer to the last command: length of data and status words (2 bytes), data, SW1, SW2. */
uint32_t BBRFReader_GetSAMData(uint8_t *result)
{
    uint8_t answer[FRAME_SIZE];
    int slot = ic.last_slot;
    if (!ic.open || !ic.pending[slot])
        return FALSE;
    ic.pending[slot] = 0;
    int n = card_answer(slot, ic.command[slot], answer, FRAME_SIZE - 2);
    if (n < 2) {
        answer[0] = 0x6D;                   /* instruction not supported */
        answer[1] = 0x00;
        n = 2;
    }
    result[0] = (uint8_t)n;
    result[1] = (uint8_t)(n >> 8);
    memcpy(result + 2, answer, n);
    return TRUE;
}

uint32_t BBRFReader_GetSAMDataTimeout(uint8_t *result, uint32_t timeout)
{
    return BBRFReader_GetSAMData(result);
}

uint32_t BBRFReader_GetICVersion(uint8_t *out, uint8_t *size)
{
    char value[256];
    if (!ic.open || !stub_get("ic_version", value, sizeof value))
        return FALSE;
    *size = (uint8_t)strlen(value);
    memcpy(out, value, *size);
    return TRUE;
}

void BBRFReader_GetEMVVersion(uint8_t *out)
{
    char value[256];
    if (stub_get("emv_version", value, sizeof value))
        memcpy(out, value, strlen(value));
}
