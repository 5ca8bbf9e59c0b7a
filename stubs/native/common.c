/* Device stand-in: shared helpers and coredll's windowing, sound, debug, library and event calls. */
#include "stub.h"

#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

void stub_path(char *out, size_t size, const char *name)
{
    const char *dir = getenv("DEVICE_STUB_DIR");
    snprintf(out, size, "%s/%s", dir && *dir ? dir : ".", name);
}

int stub_read(const char *name, char *buf, size_t size)
{
    char path[1024];
    stub_path(path, sizeof path, name);
    FILE *f = fopen(path, "rb");
    if (!f)
        return -1;
    size_t n = fread(buf, 1, size - 1, f);
    fclose(f);
    buf[n] = 0;
    return (int)n;
}

int stub_get(const char *key, char *buf, size_t size)
{
    char text[8192];
    if (stub_read("device", text, sizeof text) < 0)
        return 0;
    size_t klen = strlen(key);
    char *save = NULL;
    for (char *line = strtok_r(text, "\r\n", &save); line; line = strtok_r(NULL, "\r\n", &save)) {
        if (strncmp(line, key, klen) == 0 && line[klen] == '=') {
            snprintf(buf, size, "%s", line + klen + 1);
            return 1;
        }
    }
    return 0;
}

int stub_find_line(const char *file, const char *name, char *line_out, size_t size)
{
    char text[8192], *save = NULL;
    size_t len = strlen(name);
    if (stub_read(file, text, sizeof text) < 0)
        return 0;
    for (char *line = strtok_r(text, "\r\n", &save); line; line = strtok_r(NULL, "\r\n", &save))
        if (strncmp(line, name, len) == 0 && (line[len] == 0 || line[len] == '|')) {
            if (line_out)
                snprintf(line_out, size, "%s", line);
            return 1;
        }
    return 0;
}

long stub_get_long(const char *key, long def)
{
    char value[64];
    return stub_get(key, value, sizeof value) ? strtol(value, NULL, 0) : def;
}

static void stub_put(const char *name, const char *mode, const char *fmt, va_list ap)
{
    char path[1024];
    stub_path(path, sizeof path, name);
    FILE *f = fopen(path, mode);
    if (!f)
        return;
    vfprintf(f, fmt, ap);
    fclose(f);
}

void stub_write(const char *name, const char *fmt, ...)
{
    va_list ap;
    va_start(ap, fmt);
    stub_put(name, "w", fmt, ap);
    va_end(ap);
}

void stub_append(const char *name, const char *fmt, ...)
{
    va_list ap;
    va_start(ap, fmt);
    stub_put(name, "a", fmt, ap);
    va_end(ap);
}

void stub_local_path(char *out, size_t size, const char *device_path)
{
    snprintf(out, size, "%s", device_path);
    for (char *p = out; *p; p++)
        if (*p == '\\')
            *p = '/';
}

static void put16(unsigned char *p, unsigned v) { p[0] = v; p[1] = v >> 8; }
static void put32(unsigned char *p, unsigned v) { put16(p, v); put16(p + 2, v >> 16); }

int stub_blank_image(const char *device_path, int width, int height)
{
    char path[1024];
    unsigned char header[62] = { 'B', 'M' };
    if (width <= 0 || height <= 0)
        width = height = 1;
    unsigned stride = ((width + 31) / 32) * 4, bits = stride * height;
    put32(header + 2, sizeof header + bits);
    put32(header + 10, sizeof header);
    put32(header + 14, 40);
    put32(header + 18, width);
    put32(header + 22, height);
    put16(header + 26, 1);
    put16(header + 28, 1);
    put32(header + 34, bits);
    put32(header + 54, 0xFFFFFF);          /* both palette entries white */
    put32(header + 58, 0xFFFFFF);
    stub_local_path(path, sizeof path, device_path);
    FILE *f = fopen(path, "wb");
    if (!f)
        return -1;
    fwrite(header, 1, sizeof header, f);
    unsigned char *pixels = calloc(1, bits);
    fwrite(pixels, 1, bits, f);
    free(pixels);
    fclose(f);
    return 0;
}

/* ---- Window messages: MessageWindow registers one procedure that dispatches by handle. ---- */

typedef intptr_t (*window_proc)(void *hwnd, int msg, intptr_t wparam, intptr_t lparam);
static window_proc dispatcher;

void StubSetWindowProc(window_proc proc)
{
    dispatcher = proc;
}

intptr_t stub_send_message(void *hwnd, int msg, intptr_t wparam, intptr_t lparam)
{
    return hwnd && dispatcher ? dispatcher(hwnd, msg, wparam, lparam) : 0;
}

intptr_t SendMessage(void *hwnd, uint32_t msg, int32_t wparam, int32_t lparam)
{
    return stub_send_message(hwnd, (int)msg, wparam, lparam);
}

/* The device runs none of the applications whose windows the code looks for. */
void *FindWindow(const char *class_name, const char *title)
{
    return NULL;
}

/* ---- Sound and debug output ---- */

int PlaySound(const char *sound, void *module, int flags)
{
    stub_append("sound.log", "%s\n", sound ? sound : "");
    return 1;
}

/* printf-style, as on the device: the first argument is the format. */
void NKDbgPrintfW(const char *format, ...)
{
    va_list ap;
    va_start(ap, format);
    stub_put("debug.log", "a", format ? format : "", ap);
    va_end(ap);
}

/* ---- Libraries, events and handles ---- */

void *LoadLibrary(const char *name)
{
    return (void *)(intptr_t)1;
}

int FreeLibrary(void *module)
{
    return 1;
}

#define MAX_EVENTS 32
static char event_names[MAX_EVENTS][64];

void *CreateEvent(void *attributes, int manual_reset, int initial_state, const char *name)
{
    int i;
    for (i = 0; i < MAX_EVENTS && event_names[i][0]; i++)
        if (name && strcmp(event_names[i], name) == 0)
            break;
    if (i == MAX_EVENTS)
        return NULL;
    snprintf(event_names[i], sizeof event_names[i], "%s", name ? name : "(unnamed)");
    return (void *)(intptr_t)(0x100 + i);
}

int EventModify(void *event, uint32_t func)
{
    static const char *names[] = { "", "pulse", "reset", "set" };
    intptr_t i = (intptr_t)event - 0x100;
    if (i < 0 || i >= MAX_EVENTS || !event_names[i][0] || func < 1 || func > 3)
        return 0;
    stub_append("events.log", "%s %s\n", event_names[i], names[func]);
    return 1;
}

int CloseHandle(void *handle)
{
    return 1;
}
