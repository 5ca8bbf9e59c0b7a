/*
 * Device stand-in: the thermal printer (bbprinter.dll) and the coredll GDI and memory calls that
 * Printer.PrintBitmap makes. What is printed is appended to DEVICE_STUB_DIR/paper; no renderer is
 * rebuilt, so BitBlt leaves the bitmap's bits blank.
 */
#include "stub.h"

#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define PRINTER_SUCCESS 0
#define PRINTER_ERROR_NOPAPER 1
#define PRINTER_ERROR_INVALID_PARAMETER 87
#define PRINTER_ERROR_NOT_OPENED 201

static struct {
    int open;
    uint32_t density, charset, font;
    uint8_t spacing;
} prn;

static void printer_save(void)
{
    stub_write("printer.state", "open=%d\ndensity=%u\nline_spacing=%u\ncharset=%u\nfont=%u\n",
               prn.open, prn.density, prn.spacing, prn.charset, prn.font);
}

static int paper_out(void)
{
    char flag[8];
    return stub_read("paper_out", flag, sizeof flag) >= 0;
}

uint32_t BBPrinterOpen(uint32_t reserved)
{
    prn.open = 1;
    printer_save();
    return PRINTER_SUCCESS;
}

uint32_t BBPrinterClose(void)
{
    if (!prn.open)
        return PRINTER_ERROR_NOT_OPENED;
    prn.open = 0;
    printer_save();
    return PRINTER_SUCCESS;
}

#define PRINTER_SET(name, type, field) \
    uint32_t name(type value) \
    { if (!prn.open) return PRINTER_ERROR_NOT_OPENED; prn.field = value; printer_save(); return PRINTER_SUCCESS; }
PRINTER_SET(BBPrinterSetDensity, uint32_t, density)
PRINTER_SET(BBPrinterSetLineSpacing, uint8_t, spacing)
PRINTER_SET(BBPrinterRegisterFontType, uint32_t, font)

uint32_t BBPrinterRegisterFontFromSet(uint32_t charset, uint32_t font)
{
    if (!prn.open)
        return PRINTER_ERROR_NOT_OPENED;
    prn.charset = charset;
    prn.font = font;
    printer_save();
    return PRINTER_SUCCESS;
}

uint32_t BBPrinterPrint(const char *text, uint32_t options)
{
    char escaped[4096];
    size_t n = 0;
    if (!prn.open)
        return PRINTER_ERROR_NOT_OPENED;
    for (const char *p = text ? text : ""; *p && n < sizeof escaped - 3; p++) {
        if (*p == '\n') {
            escaped[n++] = '\\';
            escaped[n++] = 'n';
        } else {
            escaped[n++] = *p;
        }
    }
    escaped[n] = 0;
    stub_append("paper", "TEXT density=%u spacing=%u charset=%u font=%u options=%u \"%s\"\n",
                prn.density, prn.spacing, prn.charset, prn.font, options, escaped);
    return PRINTER_SUCCESS;
}

uint32_t BBPrinterPrintBarcode(const char *data, uint32_t height, uint32_t width, uint32_t type, uint32_t align)
{
    if (!prn.open)
        return PRINTER_ERROR_NOT_OPENED;
    stub_append("paper", "BARCODE density=%u data=%s height=%u width=%u type=%u align=%u\n",
                prn.density, data ? data : "", height, width, type, align);
    return PRINTER_SUCCESS;
}

/* The bitmap's size is read from its BMP header. */
uint32_t BBPrinterPrintBitmap(const char *file, uint32_t options)
{
    char path[1024];
    unsigned char h[30];
    if (!prn.open)
        return PRINTER_ERROR_NOT_OPENED;
    if (!file)
        return PRINTER_ERROR_INVALID_PARAMETER;
    stub_local_path(path, sizeof path, file);
    FILE *f = fopen(path, "rb");
    size_t n = f ? fread(h, 1, sizeof h, f) : 0;
    if (f)
        fclose(f);
    if (n < sizeof h || h[0] != 'B' || h[1] != 'M')
        return PRINTER_ERROR_INVALID_PARAMETER;
    int width = h[18] | h[19] << 8 | h[20] << 16 | h[21] << 24;
    int height = h[22] | h[23] << 8 | h[24] << 16 | h[25] << 24;
    stub_append("paper", "BITMAP density=%u file=%s width=%d height=%d bpp=%d options=%u\n",
                prn.density, file, width, height, h[28] | h[29] << 8, options);
    return PRINTER_SUCCESS;
}

uint32_t BBPrinterWaitUntilPrintEnd(void)
{
    if (!prn.open)
        return PRINTER_ERROR_NOT_OPENED;
    return paper_out() ? PRINTER_ERROR_NOPAPER : PRINTER_SUCCESS;
}

uint32_t BBPrinterFeedUntilMark(void)
{
    if (!prn.open)
        return PRINTER_ERROR_NOT_OPENED;
    if (paper_out())
        return PRINTER_ERROR_NOPAPER;
    stub_append("paper", "FEED to black mark\n");
    return PRINTER_SUCCESS;
}

/* ---- coredll GDI and memory ---- */

#define DIB_MAGIC 0x44494253u
#define DC_MAGIC 0x44435354u

typedef struct { uint32_t magic; void *bits; } dib_t;
typedef struct { uint32_t magic; void *selected; } dc_t;

typedef struct {
    uint32_t biSize;
    int32_t biWidth, biHeight;
    uint16_t biPlanes, biBitCount;
    uint32_t biCompression, biSizeImage;
    int32_t biXPelsPerMeter, biYPelsPerMeter;
    uint32_t biClrUsed, biClrImportant;
} BITMAPINFOHEADER;

void *LocalAlloc(uint32_t flags, uint32_t size)
{
    return calloc(1, size ? size : 1);
}

void *LocalFree(void *memory)
{
    free(memory);
    return NULL;
}

void *CreateDIBSection(void *hdc, const BITMAPINFOHEADER *info, uint32_t usage, void **bits,
                       void *section, uint32_t offset)
{
    int height = info->biHeight < 0 ? -info->biHeight : info->biHeight;
    size_t stride = (((size_t)info->biWidth * info->biBitCount + 31) / 32) * 4;
    dib_t *dib = malloc(sizeof *dib);
    dib->magic = DIB_MAGIC;
    dib->bits = calloc(1, stride * height + 1);
    *bits = dib->bits;
    return dib;
}

void *CreateCompatibleDC(void *hdc)
{
    dc_t *dc = calloc(1, sizeof *dc);
    dc->magic = DC_MAGIC;
    return dc;
}

void *SelectObject(void *hdc, void *object)
{
    dc_t *dc = hdc;
    if (!dc || dc->magic != DC_MAGIC)
        return NULL;
    void *previous = dc->selected;
    dc->selected = object;
    return previous;
}

void DeleteObject(void *object)
{
    dib_t *dib = object;
    if (dib && dib->magic == DIB_MAGIC) {
        dib->magic = 0;
        free(dib->bits);
        free(dib);
    }
}

void DeleteDC(void *hdc)
{
    dc_t *dc = hdc;
    if (dc && dc->magic == DC_MAGIC) {
        dc->magic = 0;
        free(dc);
    }
}

void ReleaseDC(void *hdc)
{
}

int32_t BitBlt(void *dest, int32_t x, int32_t y, int32_t w, int32_t h, void *src, int32_t sx, int32_t sy, uint32_t rop)
{
    return 1;
}
