/* Device stand-in: the camera (bbcfdll.dll BBCamera*CS) and the DirectShow camera (BBDSCameraDll.dll). */
#include "stub.h"

#include <stdint.h>
#include <string.h>

#define CAMERA_SUCCESS 0
#define CAMERA_ERR_INVALID_HANDLE 2
#define CAMERA_ERR_INVALID_PARAMETER 3

static struct {
    uint32_t handle;
    uint32_t x, y, w, h, zoom, flip, effect, wb, brightness, saturation, contrast;
    uint32_t night, strobe, rotation, quality, capture_w, capture_h;
    const char *preview, *rawdata;
} cam = { .preview = "stopped", .rawdata = "stopped" };

static void camera_save(void)
{
    stub_write("camera.state",
               "open=%d\npreview=%s\nrawdata=%s\nrect=%u,%u,%u,%u\nzoom=%u\nbrightness=%u\n"
               "contrast=%u\nsaturation=%u\nwhitebalance=%u\neffect=%u\nflip=%u\nnightmode=%u\n"
               "strobe=%u\nrotation=%u\nquality=%u\ncapture=%ux%u\n",
               cam.handle != 0, cam.preview, cam.rawdata, cam.x, cam.y, cam.w, cam.h, cam.zoom,
               cam.brightness, cam.contrast, cam.saturation, cam.wb, cam.effect, cam.flip, cam.night,
               cam.strobe, cam.rotation, cam.quality, cam.capture_w, cam.capture_h);
}

#define CHECK(handle) \
    if ((handle) == 0 || (handle) != cam.handle) return CAMERA_ERR_INVALID_HANDLE

/* Each open gives a new handle; an earlier one is no longer valid. */
uint32_t BBCameraOpenCS(void *client)
{
    static uint32_t last;
    cam.handle = ++last;
    camera_save();
    return cam.handle;
}

uint32_t BBCameraCloseCS(uint32_t handle)
{
    CHECK(handle);
    cam.handle = 0;
    cam.preview = cam.rawdata = "stopped";
    camera_save();
    return CAMERA_SUCCESS;
}

static uint32_t camera_start(uint32_t handle, const char **state, uint32_t x, uint32_t y, uint32_t w,
                             uint32_t h, uint32_t flip, uint32_t effect, uint32_t wb, uint32_t bright,
                             uint32_t sat, uint32_t cont, uint32_t zoom)
{
    CHECK(handle);
    cam.x = x; cam.y = y; cam.w = w; cam.h = h;
    cam.flip = flip; cam.effect = effect; cam.wb = wb;
    cam.brightness = bright; cam.saturation = sat; cam.contrast = cont; cam.zoom = zoom;
    *state = "running";
    camera_save();
    return CAMERA_SUCCESS;
}

uint32_t BBCameraPreviewStartCS(uint32_t handle, uint32_t x, uint32_t y, uint32_t w, uint32_t h,
                                uint32_t flip, uint32_t effect, uint32_t wb, uint32_t bright,
                                uint32_t sat, uint32_t cont, uint32_t zoom)
{
    return camera_start(handle, &cam.preview, x, y, w, h, flip, effect, wb, bright, sat, cont, zoom);
}

uint32_t BBCameraGetRawDataStartCS(uint32_t handle, uint32_t x, uint32_t y, uint32_t w, uint32_t h,
                                   uint32_t flip, uint32_t effect, uint32_t wb, uint32_t bright,
                                   uint32_t sat, uint32_t cont, uint32_t zoom)
{
    return camera_start(handle, &cam.rawdata, x, y, w, h, flip, effect, wb, bright, sat, cont, zoom);
}

/* Preview and raw-data state changes. */
#define CAMERA_STATE(name, field, value) \
    uint32_t name(uint32_t handle) { CHECK(handle); cam.field = value; camera_save(); return CAMERA_SUCCESS; }
CAMERA_STATE(BBCameraPreviewStopCS, preview, "stopped")
CAMERA_STATE(BBCameraPreviewPauseCS, preview, "paused")
CAMERA_STATE(BBCameraPreviewResumeCS, preview, "running")
CAMERA_STATE(BBCameraRestartPreviewFromCaptureCS, preview, "running")
CAMERA_STATE(BBCameraGetRawDataStopCS, rawdata, "stopped")
CAMERA_STATE(BBCameraGetRawDataPauseCS, rawdata, "paused")
CAMERA_STATE(BBCameraGetRawDataResumeCS, rawdata, "running")

/* Settings the device keeps. */
#define CAMERA_SET(name, field) \
    uint32_t name(uint32_t handle, uint32_t value) { CHECK(handle); cam.field = value; camera_save(); return CAMERA_SUCCESS; }
CAMERA_SET(BBCameraPreviewZoomCS, zoom)
CAMERA_SET(BBCameraGetRawDataZoomCS, zoom)
CAMERA_SET(BBCameraSetWhiteBalanceCS, wb)
CAMERA_SET(BBCameraSetContrastCS, contrast)
CAMERA_SET(BBCameraSetSaturationCS, saturation)
CAMERA_SET(BBCameraSetBrightnessCS, brightness)
CAMERA_SET(BBCameraSetEffectCS, effect)
CAMERA_SET(BBCameraSetFlipCS, flip)
CAMERA_SET(BBCameraSetStrobeCS, strobe)
CAMERA_SET(BBCameraNightModeCS, night)

uint32_t BBCameraCaptureCS(uint32_t handle, uint32_t w, uint32_t h, uint32_t quality,
                           const char *file, uint32_t rotate, uint32_t strobe, uint32_t save_mode,
                           uint32_t is_save_file)
{
    CHECK(handle);
    if (!file || !*file)
        return CAMERA_ERR_INVALID_PARAMETER;
    cam.capture_w = w; cam.capture_h = h; cam.quality = quality;
    cam.rotation = rotate; cam.strobe = strobe;
    camera_save();
    stub_append("camera.state", "captured=%s\n", file);
    return stub_blank_image(file, (int)w, (int)h) == 0 ? CAMERA_SUCCESS : CAMERA_ERR_INVALID_PARAMETER;
}

uint32_t BBCameraStoreCaptureImageCS(uint32_t handle, uint32_t is_save_file)
{
    CHECK(handle);
    return CAMERA_SUCCESS;
}

/* The application buffer receives one blank RGB565 frame of the preview size. */
uint32_t BBCameraGetAppPreviewBufferCS(uint8_t *buffer)
{
    if (!cam.handle || !buffer)
        return CAMERA_ERR_INVALID_HANDLE;
    memset(buffer, 0xFF, (size_t)cam.w * cam.h * 2);
    return CAMERA_SUCCESS;
}

/* ---- DirectShow camera: 0 is success, and every call before open fails. ---- */

static struct {
    int open, opens, left, top, right, bottom, subtype, resolution, flash, brightness, whitebalance, focus;
    const char *preview;
} ds = { .preview = "stopped" };

static int ds_save(void)
{
    stub_write("dscamera.state",
               "open=%d\nopens=%d\nrect=%d,%d,%d,%d\nsubtype=%d\npreview=%s\nresolution=%d\nflash=%d\n"
               "brightness=%d\nwhitebalance=%d\nautofocus=%d\n",
               ds.open, ds.opens, ds.left, ds.top, ds.right, ds.bottom, ds.subtype, ds.preview, ds.resolution,
               ds.flash, ds.brightness, ds.whitebalance, ds.focus);
    return 0;
}

int BBDSCameraOpen2(void *owner, int left, int top, int right, int bottom, int subtype)
{
    ds.open = 1;
    ds.opens++;
    ds.left = left; ds.top = top; ds.right = right; ds.bottom = bottom; ds.subtype = subtype;
    return ds_save();
}

int BBDSCameraClose(void)
{
    if (!ds.open)
        return -1;
    ds.open = 0;
    ds.preview = "stopped";
    return ds_save();
}

#define DS_STATE(name, value) \
    int name(void) { if (!ds.open) return -1; ds.preview = value; return ds_save(); }
DS_STATE(BBDSCameraStartPreview, "running")
DS_STATE(BBDSCameraPausePreview, "paused")
DS_STATE(BBDSCameraStopPreview, "stopped")

#define DS_SET(name, field) \
    int name(int value) { if (!ds.open) return -1; ds.field = value; return ds_save(); }
DS_SET(BBDSCameraSetResolution, resolution)
DS_SET(BBDSCameraSetFlash, flash)
DS_SET(BBDSCameraSetBrightness, brightness)
DS_SET(BBDSCameraSetWhiteBalance, whitebalance)

int BBDSCameraSetAutoFocus(void)
{
    if (!ds.open)
        return -1;
    ds.focus++;
    return ds_save();
}

int BBDSCameraCaptureStillImage(const char *path)
{
    if (!ds.open || !path)
        return -1;
    stub_append("dscamera.state", "captured=%s\n", path);
    return stub_blank_image(path, ds.right - ds.left, ds.bottom - ds.top);
}
