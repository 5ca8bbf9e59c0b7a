/*
 * Declares the enums and the mutable settings object that Camera reads when it calls the native
 * library. Camera casts enum fields to UInt32, so each member's numeric value is what reaches the
 * library.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Cydevik.Camera
{
    /// <summary>
    /// Members number from 0 upward in order, so wb_light_bulb is 5.
    /// </summary>
    public enum white_balance_mode
    {
        wb_auto = 0,
        wb_cloudy,
        wb_daylight,
        wb_fluorescent_1,
        wb_fluorescent_2,
        wb_light_bulb
    };

    /// <summary>
    /// Members number from 0 upward in order, so effect_violet is 15.
    /// </summary>
    public enum effect_mode
    {
        effect_none = 0,
        effect_negative,
        effect_embossing,
        effect_black_n_white,
        effect_sketch,
        effect_solarization,
        effect_sephia,
        effect_aqua,
        effect_posterize,
        effect_warm,
        effect_cool,
        effect_antique,
        effect_moonlight,
        effect_fog,
        effect_gray,
        effect_violet
    };

    public enum flip_mode
    {
        /// <summary>
        /// Starts at 1, so the default 0 held by a new CameraParameter is not a named member.
        /// </summary>
        flip_x = 1,
        flip_y,
        flip_x_y,
        flip_origin
    };

    public enum frame_rate_mode
    {
        /// <summary>
        /// Also starts at 1, so an untouched fr_mode field holds 0, which is not a named member.
        /// </summary>
        rate_auto = 1,
        rate_day_manual,
        rate_night_manual
    };

    public enum rotation_degree
    {
        /// <summary>
        /// rotate_default (0) and rotate_0 (1) are separate values sent to the library.
        /// </summary>
        rotate_default = 0,
        rotate_0 = 1,
        rotate_90,
        rotate_180,
        rotate_270
    };

    public enum save_mode
    {
        auto_save = 0,
        manual_save,
    };

    public struct RESINFO
    {
        public UInt32 nResolution;
        public UInt32 nWidth;
        public UInt32 nHeight;
    }

    /// <summary>
    /// A reference type with public fields; each Camera method reads only the fields its native
    /// call needs.
    /// </summary>
    public class CameraParameter
    {
        public UInt32 preview_width;                  // Preview Width
        public UInt32 preview_height;                 // Preview Height
        public UInt32 preview_x;                    // Preview x-axis Offset
        public UInt32 preview_y;                    // Preview y-axis Offset
        public UInt32 preview_zoom;
        /// <summary>
        /// Passed to the native capture call as a StringBuilder character buffer.
        /// </summary>
        public StringBuilder capture_file_name;        // ( Optional ) Capture File Name.

        public UInt32 capture_width;                  // Capture Width
        public UInt32 capture_height;                 // Capture Height
        public UInt32 capture_strobe_on;
        public UInt32 ImageQuality;

        public UInt32 contrast;
        public UInt32 saturation;
        public UInt32 brightness;
        public effect_mode ef_mode;
        public white_balance_mode wb_mode;
        public flip_mode fp_mode;

        public frame_rate_mode fr_mode;
        public rotation_degree rotation;
        public save_mode stillimage_savemode;
        public Byte[] p_app_buffer;
        public Byte[] p_app_capture_buffer;
        public UInt32 isSaveFile;
    }
}
