/* Device stand-in: the magnetic card reader (bbmsr.dll) and coredll's notification LEDs (NLed*). */
#include "stub.h"

#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>

typedef void (*read_callback)(uint32_t arg, const char *data);

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_t reader;
static int opened, reading;
static read_callback callback;
static uint32_t callback_arg;

/* The reader's own thread: a swipe written to DEVICE_STUB_DIR/swipe is delivered once. */
static void *read_loop(void *unused)
{
    char data[2048], path[1024];
    for (;;) {
        pthread_mutex_lock(&lock);
        if (!reading) {
            pthread_mutex_unlock(&lock);
            return NULL;
        }
        int swiped = stub_read("swipe", data, sizeof data) >= 0;
        if (swiped) {
            stub_path(path, sizeof path, "swipe");
            unlink(path);
        }
        pthread_mutex_unlock(&lock);
        if (swiped)
            callback(callback_arg, data);       /* StopAsyncRead waits for it to return */
        usleep(20000);
    }
}

uint32_t BBMsrOpen(int32_t port)
{
    if (opened)
        return 0;
    opened = 1;
    stub_write("msr.state", "open=1\nreading=0\n");
    return 1;
}

uint32_t BBMsrStopAsyncRead(uint32_t handle)
{
    if (!opened || handle != 1)
        return 1;
    pthread_mutex_lock(&lock);
    int was_reading = reading;
    reading = 0;
    pthread_mutex_unlock(&lock);
    if (was_reading) {
        if (pthread_equal(reader, pthread_self()))
            pthread_detach(reader);
        else
            pthread_join(reader, NULL);
    }
    stub_write("msr.state", "open=1\nreading=0\n");
    return 0;
}

uint32_t BBMsrClose(uint32_t handle)
{
    if (!opened || handle != 1)
        return 1;
    BBMsrStopAsyncRead(handle);
    opened = 0;
    stub_write("msr.state", "open=0\nreading=0\n");
    return 0;
}

uint32_t BBMsrStartAsyncRead(uint32_t handle, read_callback cb, uint32_t arg)
{
    if (!opened || handle != 1 || !cb || reading)
        return 1;
    callback = cb;
    callback_arg = arg;
    reading = 1;
    if (pthread_create(&reader, NULL, read_loop, NULL) != 0) {
        reading = 0;
        return 1;
    }
    stub_write("msr.state", "open=1\nreading=1\n");
    return 0;
}

/* ---- Notification LEDs: the vibrator is the last of the device's LEDs (device key led_count). ---- */

typedef struct {
    uint32_t LedNum;
    int32_t OffOnBlink;
    int64_t TotalCycleTime, OnTime, OffTime;
    int32_t MetaCycleOn, MetaCycleOff;
} NLED_SETTINGS_INFO;

#define NLED_COUNT_INFO_ID 0
#define NLED_SETTINGS_INFO_ID 2
#define MAX_LEDS 16

static int led_state[MAX_LEDS];

int NLedGetDeviceInfo(uint32_t id, void *info)
{
    if (id != NLED_COUNT_INFO_ID || !info)
        return 0;
    *(uint32_t *)info = (uint32_t)stub_get_long("led_count", 0);
    return 1;
}

int NLedSetDevice(uint32_t id, NLED_SETTINGS_INFO *info)
{
    static const char *names[] = { "off", "on", "blink" };
    char text[512];
    int n = 0;
    long count = stub_get_long("led_count", 0);
    if (id != NLED_SETTINGS_INFO_ID || !info || info->LedNum >= (uint32_t)count || info->LedNum >= MAX_LEDS
        || info->OffOnBlink < 0 || info->OffOnBlink > 2)
        return 0;
    led_state[info->LedNum] = info->OffOnBlink;
    for (long i = 0; i < count && i < MAX_LEDS; i++)
        n += snprintf(text + n, sizeof text - n, "led%ld=%s\n", i, names[led_state[i]]);
    stub_write("nled.state", "%s", text);
    return 1;
}
