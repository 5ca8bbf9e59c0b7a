/*
 * Stand-in for the handheld terminal's native libraries (coredll, cellcore, bbappapi, bbcfdll,
 * BBWLanWM, BBDSCameraDll, BBSysApi, PelbevikSystem, PelbevikMisc, iphlpapi, bbmsr, bbprinter),
 * built as libdevicestub.so; each assembly's .dll.config maps those names to it. The device is not
 * rebuilt: what it would sense is read from files in the folder named by DEVICE_STUB_DIR, what it
 * would emit is written there, and state is kept between calls.
 *
 * Files read: device (key=value lines: serial, bluetooth, battery, LED count, versions ...),
 * barcode ("<symbology> <data>", decoded once), swipe (card data, delivered once), aps (access
 * points), dhcp, networks, phonebook, keymap/keymap.default, icslot0..icslot4, paper_out.
 * Files written: <device>.state (what was set), paper, sound.log, debug.log, events.log, images.
 */
#ifndef DEVICE_STUB_H
#define DEVICE_STUB_H

#include <stddef.h>
#include <stdint.h>

/* Full path of a file in DEVICE_STUB_DIR. */
void stub_path(char *out, size_t size, const char *name);
/* Whole file into buf (NUL-terminated); the length, or -1 when missing. */
int stub_read(const char *name, char *buf, size_t size);
/* Value of key in the device file; 0 when missing. */
int stub_get(const char *key, char *buf, size_t size);
long stub_get_long(const char *key, long def);
/* The line of a file whose first '|'-separated field is name, into line_out (may be NULL); 0 when none. */
int stub_find_line(const char *file, const char *name, char *line_out, size_t size);
/* Rewrites or appends to a file in DEVICE_STUB_DIR. */
void stub_write(const char *name, const char *fmt, ...);
void stub_append(const char *name, const char *fmt, ...);
/* A device path (backslashes as folder separators) as a path here. */
void stub_local_path(char *out, size_t size, const char *device_path);
/* A blank 1-bit image of width x height at a device path; 0 on success. */
int stub_blank_image(const char *device_path, int width, int height);
/* Delivers a window message to a MessageWindow, as the device's window manager does. */
intptr_t stub_send_message(void *hwnd, int msg, intptr_t wparam, intptr_t lparam);

#endif
