/*
 * Wraps the Cydevik camera SDK in a Windows Forms control that shows a live preview and saves
 * JPEG captures. The constructor reads the module type from the registry, and that type then
 * decides how zoom, brightness, effect, resolution and strobe requests become device values. Each
 * property setter keeps its own field, copies the value into the shared CameraParameter and, for
 * most settings, pushes it to the device straight away. Open replays every property so the device
 * gets the stored settings together with the preview rectangle. Calls are expected in the order
 * Open, PreviewStart, then PreviewCapture, PreviewPause or PreviewResume, and finally PreviewStop
 * and Close.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.IO;
using Cydevik.Camera;
using System.Drawing;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Pelbevik.TELVINIA.v35
{
    public class Camera : UserControl
    {
        #region 메소드 선언

        /// <summary>
        /// Maps the quality level to the JPEG quality number in m_CameraParam: High gives 90, Mid
        /// 70 and Low 50. Any other value leaves ImageQuality unchanged. The value only takes
        /// effect on the next Capture call, because nothing is sent to the device here.
        /// </summary>
        private void SetQuality(enumQuality nQuality)
        {
            switch (nQuality)
            {
                case enumQuality.Low:
                    m_CameraParam.ImageQuality = (uint)enumQualityValue.Low;
                    break;

                case enumQuality.Mid:
                    m_CameraParam.ImageQuality = (uint)enumQualityValue.Mid;
                    break;

                case enumQuality.High:
                    m_CameraParam.ImageQuality = (uint)enumQualityValue.High;
                    break;
            }
        }
        /// <summary>
        /// Turns the module resolution index in m_nResolution into capture dimensions in m_ResInfo,
        /// with width smaller than height. For example, index 1 (R_640) gives 480 x 640. An index
        /// outside 0 to 4 keeps the index but leaves the previous width and height in place.
        /// </summary>
        private void GetResolution()
        {
            m_ResInfo.nResolution = m_nResolution;

            switch ((enumResolution)m_nResolution)
            {
                case enumResolution.R_320:
                    m_ResInfo.nWidth = 240;
                    m_ResInfo.nHeight = 320;
                    break;

                case enumResolution.R_640:
                    m_ResInfo.nWidth = 480;
                    m_ResInfo.nHeight = 640;
                    break;

                case enumResolution.R_800:
                    m_ResInfo.nWidth = 600;
                    m_ResInfo.nHeight = 800;
                    break;

                case enumResolution.R_1280:
                    m_ResInfo.nWidth = 960;
                    m_ResInfo.nHeight = 1280;
                    break;

                case enumResolution.R_1600:
                    m_ResInfo.nWidth = 1200;
                    m_ResInfo.nHeight = 1600;
                    break;
            }
        }
        /// <summary>
        /// Stores the index the module should use, which can differ from the requested enum. On
        /// BM500 a request for R_800 (index 2) is stored as 3, so GetResolution later reports 960 x
        /// 1280. Every other request is stored unchanged.
        /// </summary>
        private void SetResolution(enumResolution nRes)
        {
            if (m_nCameraModuleType == CAMERA_MODULE_BM500 && nRes == enumResolution.R_800)
            {
                m_nResolution = (uint)nRes + 1;
            }
            else
            {
                m_nResolution = (uint)nRes;
            }
        }
        private void ChangeResolution(enumResolution nRes)
        {
            // A request above the module's highest index falls back to R_640, not to the highest
            // index. With m_nLastResolution at 3 on BM500 or BM350, asking for R_1600 (4)
            // therefore yields 480 x 640.
            if ((int)nRes > m_nLastResolution)
            {
                SetResolution(enumResolution.R_640);
            }
            else
            {
                SetResolution(nRes);
            }

            GetResolution();

            // Larger resolutions cap the preview zoom. This writes preview_zoom directly and
            // leaves _PreviewZoom unchanged. The new zoom reaches the device on the next
            // PreviewZoom call.
            switch (m_nCameraModuleType)
            {
                case CAMERA_MODULE_BM500:
                    // On BM500 any index above 0 forces the minimum zoom value 0.
                    if (m_ResInfo.nResolution > (uint)enumResolution.R_320)
                    {
                        m_CameraParam.preview_zoom = (uint)enumZoomLevelValue.Level1;       // 최소
                    }
                    break;

                case CAMERA_MODULE_BM350:
                    // On BM350 index 2 allows zoom up to the Level3 value (50), so a Level4 value
                    // of 100 is lowered to 50. Indexes above 2 drop to the minimum.
                    if (m_ResInfo.nResolution == (uint)enumResolution.R_800)
                    {
                        if (m_CameraParam.preview_zoom == (uint)enumZoomLevelValue.Level4)
                        {
                            m_CameraParam.preview_zoom = (uint)enumZoomLevelValue.Level3;
                        }
                    }
                    else if (m_ResInfo.nResolution > (uint)enumResolution.R_800)
                    {
                        m_CameraParam.preview_zoom = (uint)enumZoomLevelValue.Level1;       // 최소
                    }
                    break;

                default:
                    if (m_ResInfo.nResolution > (uint)enumResolution.R_800)
                    {
                        m_CameraParam.preview_zoom = (uint)enumZoomLevelValue.Level1;       // 최소
                    }
                    break;
            }
        }

        /// <summary>
        /// Moves the preview zoom one notch away from nOldZoom toward nCurrZoom and sends the
        /// result to the device; the PreviewZoom setter passes neighbouring levels. Returns 0 when
        /// the device was called, and 1 from the early returns, which refuse the step and are the
        /// only paths that skip the device call.
        /// </summary>
        private uint SetModuleZoom(enumZoomLevel nOldZoom, enumZoomLevel nCurrZoom)
        {
            GetResolution();

            // On modules other than BM500, resolution indexes above 2 allow no zoom change at all.
            if (m_nCameraModuleType != CAMERA_MODULE_BM500 && m_ResInfo.nResolution > (uint)enumResolution.R_800)
                return 1;

            if (m_nCameraModuleType == CAMERA_MODULE_BM350 && m_ResInfo.nResolution == (uint)enumResolution.R_800 && nCurrZoom == enumZoomLevel.Level3)
                return 1;

            // Zooming in: on BM500, Level2 jumps to the Level4 value (100) unless the resolution
            // index is 1. On other modules it goes to the Level3 value (50).
            if (nCurrZoom > nOldZoom)
            {
                switch (nOldZoom)
                {
                    case enumZoomLevel.Level4:
                        break;
                    case enumZoomLevel.Level1:
                        m_CameraParam.preview_zoom = (uint)enumZoomLevelValue.Level2;
                        break;
                    case enumZoomLevel.Level2:
                        if (m_nCameraModuleType == CAMERA_MODULE_BM500)
                        {
                            if (m_ResInfo.nResolution == (uint)enumResolution.R_640)
                                return 1;
                            m_CameraParam.preview_zoom = (uint)enumZoomLevelValue.Level4;
                        }
                        else
                        {
                            m_CameraParam.preview_zoom = (uint)enumZoomLevelValue.Level3;
                        }
                        break;
                    case enumZoomLevel.Level3:
                        // On BM350, Level3 to Level4 is allowed only at resolution index 0 or 1.
                        if (m_nCameraModuleType == CAMERA_MODULE_BM350)
                        {
                            if (m_ResInfo.nResolution > (uint)enumResolution.R_640)
                                return 1;
                            m_CameraParam.preview_zoom = (uint)enumZoomLevelValue.Level4;
                        }
                        else
                        {
                            m_CameraParam.preview_zoom = (uint)enumZoomLevelValue.Level4;
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (nCurrZoom < nOldZoom)
            {
                switch (nOldZoom)
                {
                    case enumZoomLevel.Level1:
                        break;
                    case enumZoomLevel.Level2:
                        m_CameraParam.preview_zoom = (uint)enumZoomLevelValue.Level1;
                        break;
                    case enumZoomLevel.Level3:
                        m_CameraParam.preview_zoom = (uint)enumZoomLevelValue.Level2;
                        break;
                    case enumZoomLevel.Level4:
                        if (m_nCameraModuleType == CAMERA_MODULE_BM500)
                        {
                            m_CameraParam.preview_zoom = (uint)enumZoomLevelValue.Level2;
                        }
                        else
                        {
                            m_CameraParam.preview_zoom = (uint)enumZoomLevelValue.Level3;
                        }
                        break;
                }
            }
            // Reached when the levels are equal as well, so a repeated assignment from
            // InitDefaultSetting resends the current preview_zoom.
            m_Camera.PreviewZoom(ref m_CameraParam);
            return 0;
        }

        /// <summary>
        /// Converts the portable brightness level into the raw value of the detected module's
        /// table. For example, Level3 gives 125 on BM500, 45 on BM350 and 128 on other modules. A
        /// level outside Level0 to Level5 yields 0.
        /// </summary>
        private uint SetModuleBrightness(enumBrightness nBrightness)
        {
            switch (nBrightness)
            {
                case enumBrightness.Level0:
                    switch (m_nCameraModuleType)
                    {
                        case 1:
                            return (uint)EnumBrightnessValueBM500.Level0;
                        case 2:
                            return (uint)EnumBrightnessValueBM350.Level0;
                        default:
                            return (uint)EnumBrightnessValueDefault.Level0;
                    }
                case enumBrightness.Level1:
                    switch (m_nCameraModuleType)
                    {
                        case 1:
                            return (uint)EnumBrightnessValueBM500.Level1;
                        case 2:
                            return (uint)EnumBrightnessValueBM350.Level1;
                        default:
                            return (uint)EnumBrightnessValueDefault.Level1;
                    }
                case enumBrightness.Level2:
                    switch (m_nCameraModuleType)
                    {
                        case 1:
                            return (uint)EnumBrightnessValueBM500.Level2;
                        case 2:
                            return (uint)EnumBrightnessValueBM350.Level2;
                        default:
                            return (uint)EnumBrightnessValueDefault.Level2;
                    }
                case enumBrightness.Level3:
                    switch (m_nCameraModuleType)
                    {
                        case 1:
                            return (uint)EnumBrightnessValueBM500.Level3;
                        case 2:
                            return (uint)EnumBrightnessValueBM350.Level3;
                        default:
                            return (uint)EnumBrightnessValueDefault.Level3;
                    }
                case enumBrightness.Level4:
                    switch (m_nCameraModuleType)
                    {
                        case 1:
                            return (uint)EnumBrightnessValueBM500.Level4;
                        case 2:
                            return (uint)EnumBrightnessValueBM350.Level4;
                        default:
                            return (uint)EnumBrightnessValueDefault.Level4;
                    }
                case enumBrightness.Level5:
                    switch (m_nCameraModuleType)
                    {
                        case 1:
                            return (uint)EnumBrightnessValueBM500.Level5;
                        case 2:
                            return (uint)EnumBrightnessValueBM350.Level5;
                        default:
                            return (uint)EnumBrightnessValueDefault.Level5;
                    }
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Remaps effects that only BM500 supports by name: on other modules Sephia becomes Aqua
        /// and Gray becomes Black_n_white. All other effects pass through unchanged.
        /// </summary>
        private enumEffect SetModuleEffect(enumEffect nEffect)
        {
            switch (nEffect)
            {
                case enumEffect.Sephia:
                    if (m_nCameraModuleType == CAMERA_MODULE_BM500)
                        return enumEffect.Sephia;
                    return enumEffect.Aqua;
                case enumEffect.Gray:
                    if (m_nCameraModuleType == CAMERA_MODULE_BM500)
                        return enumEffect.Gray;
                    return enumEffect.Black_n_white;
            }
            return nEffect;
        }

        /// <summary>
        /// Runs once from the constructor, so the module type and the resolution cap are known
        /// before any property setter uses them. The default module may go up to R_1600, while
        /// BM500 and BM350 stop at R_1280.
        /// </summary>
        private void InitCustomSetting()
        {
            m_nCameraModuleType = CheckCameraModule();

            if (m_nCameraModuleType == CAMERA_MODULE_DEFAULT)
                m_nLastResolution = (uint)enumResolution.R_1600;
            else
                m_nLastResolution = (uint)enumResolution.R_1280;

            if (m_nCameraModuleType == CAMERA_MODULE_BM500)
                m_nLastEffect = (uint)enumEffect.Negative;
            else
                m_nLastEffect = (uint)enumEffect.Solarization;
        }

        /// <summary>
        /// Builds the preview rectangle from the control's Location and size, then reassigns every
        /// property to itself. That replays each setter, so m_CameraParam and the device receive
        /// all stored settings. The control must sit on a Form, directly or inside a container:
        /// without one FindForm gives null and this throws. Convert.ToUInt32 throws an
        /// OverflowException if a location plus offset comes out negative.
        /// </summary>
        private void InitDefaultSetting()
        {
            if (m_CameraParam != null)
            {
                if (this.FindForm().FormBorderStyle != FormBorderStyle.None)
                {
                    // Each branch is chosen by Environment.Version.Minor. Bordered forms add fixed
                    // offsets in one branch and Offset_X and Offset_Y in the other.
                    if (Environment.Version.Minor == 0)
                    {
                        m_CameraParam.preview_x = Convert.ToUInt32(this.Location.X + 1);
                        m_CameraParam.preview_y = Convert.ToUInt32(this.Location.Y + 26 - 2);
                    }
                    else
                    {
                        // 2013.04.03 Fix
                        // DSFast 사용시 Camera Viewer 의 Location X,Y 의 값이 DSFileCommon 방식으로 적용 안함. ( 강제로 OffSet 값을 더해줌 )
                        // MDI child 폼 사이즈인 경우엔 , FormBorderStyle 을 None 으로 바꿔서 적용함. (이 때는 Location 의 값이 정확히 상대적으로 잡힌)
                        // Camera Viewer 의 Height x Width 는 자동으로 4:3 비율로 적용됨 ( 720 X 540 ) 

                        m_CameraParam.preview_x = Convert.ToUInt32(Convert.ToInt64(this.Location.X) + Offset_X);
                        m_CameraParam.preview_y = Convert.ToUInt32(Convert.ToInt64(this.Location.Y) + Offset_Y);
                    }

                    m_CameraParam.preview_width = Convert.ToUInt32(this.Width);
                    m_CameraParam.preview_height = Convert.ToUInt32(this.Height);
                }
                else
                {
                    if (Environment.Version.Minor == 0)
                    {
                        m_CameraParam.preview_x = Convert.ToUInt32(Convert.ToInt64(this.Location.X) + Offset_X);
                        m_CameraParam.preview_y = Convert.ToUInt32(Convert.ToInt64(this.Location.Y) + Offset_Y);
                        m_CameraParam.preview_width = Convert.ToUInt32(this.Width);
                        m_CameraParam.preview_height = Convert.ToUInt32(this.Height);
                    }
                    else
                    {
                        // Insets the preview by one pixel on every side, so width and height
                        // shrink by 2.
                        m_CameraParam.preview_x = Convert.ToUInt32(this.Location.X + 1);
                        m_CameraParam.preview_y = Convert.ToUInt32(this.Location.Y + 1);
                        m_CameraParam.preview_width = Convert.ToUInt32(this.Width - 2);
                        m_CameraParam.preview_height = Convert.ToUInt32(this.Height - 2);
                    }
                }

                // PreviewZoom runs before Resolution, so any zoom cap set by ChangeResolution
                // overrides the replayed zoom in m_CameraParam.
                PreviewZoom = PreviewZoom;
                Saturation = Saturation;
                Contrast = Contrast;
                Brightness = Brightness;
                Resolution = Resolution;
                CaptureUserSaveMode = CaptureUserSaveMode;
                CaptureFileName = CaptureFileName;
                CaptureFilePath = CaptureFilePath;
                CaptureStrobeOn = CaptureStrobeOn;
                SoundPlayUse = SoundPlayUse;
                ImageQuality = ImageQuality;
                Effect = Effect;
                WhiteBalance = WhiteBalance;
                Flip = Flip;
                FrameRate = FrameRate;
                Rotataion = Rotataion;
            }
        }

        /// <summary>
        /// Returns the ModuleType value from HKCU\SOFTWARE\CydeVik\Camera, or 0 (the default
        /// module) when the key is missing. A missing value also gives 0, because
        /// Convert.ToUInt32(null) returns 0.
        /// </summary>
        private uint CheckCameraModule()
        {
            RegistryKey rkey = Registry.CurrentUser;
            uint nModuleType = 0;

            rkey = rkey.OpenSubKey(@"SOFTWARE\CydeVik\Camera");

            if (rkey == null)
                return 0;

            nModuleType = Convert.ToUInt32(rkey.GetValue("ModuleType"));
            rkey.Close();

            return nModuleType;
        }
        #endregion

        #region 프로퍼티 설정

        /// <summary>
        /// Offset_X and Offset_Y are added to the control location in some InitDefaultSetting
        /// branches, so they must be set before Open.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Offset_X
        {
            get { return _offset_x; }
            set { _offset_x = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Offset_Y
        {
            get { return _offset_y; }
            set { _offset_y = value; }
        }

        /// <summary>
        /// Chooses which aspect ratio the resize and paint handlers enforce: 4:3 for Landscape and
        /// 3:4 otherwise.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumDirection PreviewRotation
        {
            get
            {
                return previewrotation;
            }

            set
            {
                previewrotation = value;
            }
        }

        [DefaultValue("3")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumZoomLevel PreviewZoom
        {
            get
            {
                return _PreviewZoom;
            }
            // The previous level is kept in _PreviewZoom so that SetModuleZoom can tell the
            // direction of the step; the level moves one step at a time and stops at a refused one.
            set
            {
                try
                {
                    do
                    {
                        _PreviewZoom_curr = (value > _PreviewZoom) ? _PreviewZoom + 1 : (value < _PreviewZoom) ? _PreviewZoom - 1 : value;
                        if (SetModuleZoom(_PreviewZoom, _PreviewZoom_curr) != 0)
                            break;
                        _PreviewZoom = _PreviewZoom_curr;
                    } while (_PreviewZoom != value);
                }
                catch (Exception)
                { }
            }
        }

        [DefaultValue("CaptureFile")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string CaptureFileName
        {
            get { return _capturefilename; }
            set
            {
                try
                {
                    _capturefilename = value;
                }
                catch (Exception)
                { }
            }
        }

        [DefaultValue("\\My Documents\\Photo")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string CaptureFilePath
        {
            get { return _capturefilepath; }
            set
            {
                try
                {
                    _capturefilepath = value;
                }
                catch (Exception)
                { }
            }
        }

        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool CaptureStrobeOn
        {
            get { return _capturestrobeon; }
            // BM500 (type 1) never gets a strobe: the parameter is forced to 0 and SetStrobe is
            // not called.
            set
            {
                try
                {
                    _capturestrobeon = value;
                    if (m_nCameraModuleType != CAMERA_MODULE_BM500)
                    {
                        m_CameraParam.capture_strobe_on = Convert.ToUInt32(_capturestrobeon);
                        m_Camera.SetStrobe(_capturestrobeon);
                    }
                    else
                    {
                        m_CameraParam.capture_strobe_on = 0;
                    }
                }
                catch (Exception)
                { }
            }
        }

        [DefaultValue("128")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public uint Contrast
        {
            get { return _contrast; }
            // Contrast and Saturation are passed to the device unchanged, with no range check.
            set
            {
                try
                {
                    _contrast = value;
                    m_CameraParam.contrast = _contrast;
                    m_Camera.SetContrast(ref m_CameraParam);
                }
                catch (Exception)
                { }
            }
        }

        [DefaultValue("128")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public uint Saturation
        {
            get { return _saturation; }
            set
            {
                try
                {
                    _saturation = value;
                    m_CameraParam.saturation = _saturation;
                    m_Camera.SetSaturation(ref m_CameraParam);
                }
                catch (Exception)
                { }
            }
        }

        [DefaultValue(enumBrightness.Level3)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumBrightness Brightness
        {
            get { return _brightness; }
            // The stored field keeps the portable level, while m_CameraParam gets the
            // module-specific raw value.
            set
            {
                try
                {
                    _brightness = value;
                    m_CameraParam.brightness = SetModuleBrightness(_brightness);
                    m_Camera.SetBrightness(ref m_CameraParam);
                }
                catch (Exception)
                { }
            }
        }

        [DefaultValue(enumQuality.Mid)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumQuality ImageQuality
        {
            get { return _imagequality; }
            set
            {
                try
                {
                    _imagequality = value;
                    SetQuality(_imagequality);
                }
                catch (Exception)
                { }
            }
        }

        [DefaultValue(enumEffect.None)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumEffect Effect
        {
            get { return _ef_mode; }
            // The field keeps the requested effect, while the device receives the remapped one, so
            // the getter can differ from what the module shows.
            set
            {
                try
                {
                    _ef_mode = value;
                    m_CameraParam.ef_mode = (effect_mode)SetModuleEffect(_ef_mode);
                    m_Camera.SetEffect(ref m_CameraParam);
                }
                catch (Exception)
                { }
            }
        }

        [DefaultValue(enumWhiteBalance.WB_Auto)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumWhiteBalance WhiteBalance
        {
            get { return _wb_mode; }
            set
            {
                try
                {
                    _wb_mode = value;
                    m_CameraParam.wb_mode = (white_balance_mode)_wb_mode;
                    m_Camera.SetWhiteBalance(ref m_CameraParam);
                }
                catch (Exception)
                { }
            }
        }

        [DefaultValue(enumFlip.Origin)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumFlip Flip
        {
            get { return _fp_mode; }
            set
            {
                try
                {
                    _fp_mode = value;
                    m_CameraParam.fp_mode = (flip_mode)_fp_mode;
                    m_Camera.SetFlip(ref m_CameraParam);
                }
                catch (Exception)
                { }
            }
        }

        [DefaultValue(enumNightMode.Auto)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumNightMode FrameRate
        {
            get { return _fr_mode; }
            set
            {
                try
                {
                    _fr_mode = value;
                    m_CameraParam.fr_mode = (frame_rate_mode)_fr_mode;
                    m_Camera.SetNightMode(ref m_CameraParam);
                }
                catch (Exception)
                { }
            }
        }

        [DefaultValue(enumRotation.D_Default)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumRotation Rotataion
        {
            get { return _rotation; }
            // Only stored in m_CameraParam. It reaches the device with the next call that passes
            // the parameter block, such as PreviewStart or Capture.
            set
            {
                try
                {
                    _rotation = value;
                    m_CameraParam.rotation = (rotation_degree)_rotation;
                }
                catch (Exception)
                { }
            }
        }

        [DefaultValue(enumResolution.R_640)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumResolution Resolution
        {
            get { return _resolution; }
            // The field keeps the requested enum, while m_nResolution and m_ResInfo keep what the
            // module actually uses after any fallback or BM500 remapping.
            set
            {
                try
                {
                    _resolution = value;
                    ChangeResolution(_resolution);
                }
                catch (Exception)
                { }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue("shutter.wav")]
        public string SoundFilePath
        {
            // An empty path is replaced lazily by a default shutter file, chosen by
            // Environment.Version.Minor, and that path then stays cached in the field.
            get 
            {
                if (_soundfilepath == string.Empty)
                {
                    if (Environment.Version.Minor == 0)
                    {
                        _soundfilepath = @"\PocketStore\data\shutter.wav";
                    }
                    else
                    {
                        _soundfilepath = @"\ProgramStore\data\shutter.wav";
                    }
                }
                return _soundfilepath;
            }
            set
            {
                try
                {
                    _soundfilepath = value;
                }
                catch (Exception)
                { }
            }
        }

        [DefaultValue(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool SoundPlayUse
        {
            get { return _playsounduse; }
            set
            {
                try
                {
                    _playsounduse = value;
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// When true, PreviewCapture saves to CaptureFilePath plus CaptureFileName. When false, it
        /// builds a timestamped name instead.
        /// </summary>
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool CaptureUserSaveMode
        {
            get { return _usersavemode; }
            set
            {
                try
                {
                    _usersavemode = value;
                }
                catch (Exception)
                { }
            }
        }
        #endregion

        ~Camera()
        {
            this.Invalidate();
        }

        #region Enum 상수

        /// <summary>
        /// 미리보기 줌 Enum 타입
        /// </summary>
        public enum enumZoomLevel
        {
            Level1,
            Level2,
            Level3,
            Level4
        }

        /// <summary>
        /// 미리보기 줌 값 Enum 타입
        /// </summary>
        private enum enumZoomLevelValue
        {
            Level1 = 0,
            Level2 = 25,
            Level3 = 50,
            Level4 = 100
        }

        /// <summary>
        /// 해상도 Enum 타입
        /// </summary>
        public enum enumResolution
        {
            R_320,
            R_640,
            R_800,
            R_1280,
            R_1600
        }

        /// <summary>
        /// 품질 Enum 타입
        /// </summary>
        public enum enumQuality
        {
            High,
            Mid,
            Low
        }

        /// <summary>
        /// 품질 값 Enum 타입
        /// </summary>
        private enum enumQualityValue
        {
            Low = 50,
            Mid = 70,
            High = 90
        }

        /// <summary>
        /// 회전 Enum 타입
        /// </summary>
        public enum enumRotation
        {
            D_Default,
            D_0,
            D_90,
            D_180,
            D_270
        }

        /// <summary>
        /// 밝기 Enum 타입
        /// </summary>
        public enum enumBrightness
        {
            Level0,
            Level1,
            Level2,
            Level3,
            Level4,
            Level5
        }

        /// <summary>
        /// 밝기 값 (BM350) Enum 타입
        /// </summary>
        private enum EnumBrightnessValueBM350
        {
            Level0 = 0,
            Level1 = 15,
            Level2 = 30,
            Level3 = 45,
            Level4 = 60,
            Level5 = 75
        }

        /// <summary>
        /// 밝기 값 (BM500) Enum 타입
        /// </summary>
        private enum EnumBrightnessValueBM500
        {
            Level0 = 200,
            Level1 = 175,
            Level2 = 150,
            Level3 = 125,
            Level4 = 100,
            Level5 = 75
        }

        /// <summary>
        /// 밝기 값 (Default) Enum 타입
        /// </summary>
        private enum EnumBrightnessValueDefault
        {
            Level0 = 40,
            Level1 = 70,
            Level2 = 100,
            Level3 = 128,
            Level4 = 160,
            Level5 = 192
        }

        /// <summary>
        /// 화이트 밸런스 Enum 타입
        /// </summary>
        public enum enumWhiteBalance
        {
            WB_Auto,
            WB_Cloudy,
            WB_Daylight,
            WB_Fluorescent_1,
            WB_Fluorescent_2,
            WB_Light_bulb
        }

        /// <summary>
        /// 필터 효과 Enum 타입
        /// </summary>
        public enum enumEffect
        {
            None,         
            Negative,     
            Embossing,    
            Black_n_white,
            Sketch,       
            Solarization, 
            Sephia,       
            Aqua,         
            Posterize,    
            Warm,         
            Cool,         
            Antique,      
            Moonlight,    
            Fog,          
            Gray,         
            Violet        
        }

        /// <summary>
        /// Flip Enum 타입
        /// </summary>
        public enum enumFlip
        {
            X = 1,
            Y = 2,
            X_Y = 3,
            Origin = 4
        }

        /// <summary>
        /// Night Mode Enum 타입
        /// </summary>
        public enum enumNightMode
        {
            /// <summary>
            /// 30 프레임
            /// </summary>
            Auto = 1,
            /// <summary>
            /// 15 프레임
            /// </summary>
            Day_Manual = 2,
            /// <summary>
            /// 7.5 프레임
            /// </summary>
            Night_Manual = 3
        }

        /// <summary>
        /// 방향 Enum 타입
        /// </summary>
        public enum enumDirection
        {
            Landscape,
            Portrate
        }
        #endregion

        #region Camera Info ( 프리뷰 표시 용도 )

        /// <summary>
        /// 카메라 모듈 타입
        /// </summary>
        private const int CAMERA_MODULE_DEFAULT = 0;
        private const int CAMERA_MODULE_BM500 = 1;
        private const int CAMERA_MODULE_BM350 = 2;

        /// <summary>
        /// The SDK camera object and the single parameter block that every setter and camera call
        /// shares. Setters change fields in m_CameraParam, and most of them send it to the device
        /// immediately.
        /// </summary>
        private Cydevik.Camera.Camera m_Camera = new Cydevik.Camera.Camera();
        private CameraParameter m_CameraParam = new CameraParameter();

        private uint m_nCameraModuleType;
        /// <summary>
        /// The module's resolution index after SetResolution, which can differ from _resolution on
        /// BM500.
        /// </summary>
        private uint m_nResolution;
        private uint m_nLastEffect;
        /// <summary>
        /// The highest resolution index allowed for the detected module, set by InitCustomSetting.
        /// </summary>
        private uint m_nLastResolution;

        /// <summary>
        /// 미리보기 줌 초기값 변수
        /// </summary>
        private enumZoomLevel _PreviewZoom = enumZoomLevel.Level3;

        /// <summary>
        /// 미리보기 줌 전 값 변수
        /// </summary>
        private enumZoomLevel _PreviewZoom_curr = enumZoomLevel.Level3;

        /// <summary>
        /// 플래쉬 켜기 변수
        /// </summary>
        private bool _capturestrobeon = false;

        /// <summary>
        /// 효과 변수
        /// </summary>
        private enumEffect _ef_mode = enumEffect.None;

        /// <summary>
        /// 카메라 회전 변수
        /// </summary>
        private enumRotation _rotation = enumRotation.D_Default;

        /// <summary>
        /// 화이트밸런스 변수
        /// </summary>
        private enumWhiteBalance _wb_mode = enumWhiteBalance.WB_Auto;

        /// <summary>
        /// 저장경로 변수
        /// </summary>
        private string _capturefilepath = @"\My Documents\Photo";

        /// <summary>
        /// 저장파일명 변수
        /// </summary>
        private string _capturefilename = "CaptureTest";

        /// <summary>
        /// 저장경로 사용 변수
        /// </summary>
        private bool _usersavemode = false;

        /// <summary>
        /// 화질 변수
        /// </summary>
        private enumQuality _imagequality = enumQuality.Mid;

        /// <summary>
        /// 해상도 변수
        /// </summary>
        private enumResolution _resolution = enumResolution.R_640;

        /// <summary>
        /// 콘트라스트 변수
        /// </summary>
        private uint _contrast = 128;

        /// <summary>
        /// 채도 변수
        /// </summary>
        private uint _saturation = 128;

        /// <summary>
        /// 밝기 변수
        /// </summary>
        private enumBrightness _brightness = enumBrightness.Level3;

        /// <summary>
        /// Flip 변수
        /// </summary>
        private enumFlip _fp_mode = enumFlip.Origin;

        /// <summary>
        /// Night Mode 변수
        /// </summary>
        private enumNightMode _fr_mode = enumNightMode.Auto;

        /// <summary>
        /// Sound 파일 경로
        /// </summary>
        private string _soundfilepath = "";
        /// <summary>
        /// Initially Landscape, the enum's first value.
        /// </summary>
        private enumDirection previewrotation;
        private int _offset_x;
        private int _offset_y;

        /// <summary>
        /// 소리설정 변수
        /// </summary>
        private bool _playsounduse = true;

        /// <summary>
        /// Camera Structer
        /// </summary>
        private RESINFO m_ResInfo;
        #endregion

        private IContainer components = null;

        public Camera()
        {
            InitializeComponent();
            InitCustomSetting();
        }

        #region 카메라 컨트롤

        /// <summary>
        /// The settings are replayed before the device opens. The device is opened only once, bound
        /// to this control's window handle.
        /// </summary>
        public void Open()
        {
            InitDefaultSetting();
            if (!m_Camera.IsOpened())
            {
                m_Camera.Open(this.Handle);
            }
        }
        /// <summary>
        /// If the SDK reports that Close failed, the method returns without repainting.
        /// </summary>
        public void Close()
        {
            if (m_Camera.IsOpened())
            {
                if (!m_Camera.Close())
                {
                    return;
                }
            }
            this.Invalidate();
        }
        /// <summary>
        /// Unlike the other preview calls, this does not check IsOpened first.
        /// </summary>
        public void PreviewStart()
        {
            m_Camera.PreviewStart(ref m_CameraParam);
        }
        public void PreviewStop()
        {
            if (m_Camera.IsOpened())
            {
                m_Camera.PreviewStop();
            }
            this.Invalidate();
        }
        public void PreviewCapture()
        {
            // The shutter sound plays before the capture parameters are built, so it is heard even
            // when the camera is not open.
            if (SoundPlayUse == true)
            {
                Sound shutter = new Sound(SoundFilePath);
                shutter.Play();
            }

            // Capture size follows the current module resolution. For example, index 1 captures at
            // 480 x 640.
            GetResolution();
            m_CameraParam.capture_height = m_ResInfo.nHeight;
            m_CameraParam.capture_width = m_ResInfo.nWidth;
            if (m_Camera.IsOpened())
            {
                if (CaptureUserSaveMode == true)
                {
                    DirectoryInfo dinfo = new DirectoryInfo(CaptureFilePath);

                    // The target directory is created on demand. The path is then given a trailing
                    // backslash, and the CaptureFilePath property keeps that change.
                    if (!dinfo.Exists) dinfo.Create();
                    string strNewName = CaptureFileName;

                    if (!CaptureFilePath.EndsWith(@"\"))
                    {
                        CaptureFilePath += @"\";
                    }

                    // For example, "\My Documents\Photo" and "CaptureTest" give "\My
                    // Documents\Photo\CaptureTest.jpg".
                    string strSaveAsFile = CaptureFilePath + strNewName + ".jpg"; // SaveAs
                    StringBuilder saveFile = new StringBuilder();
                    saveFile.Append(strSaveAsFile);
                    m_CameraParam.capture_file_name = saveFile;
                }
                else
                {
                    string strSaveAsFileName;
                    string strSaveAsFile;

                    // The name follows the pattern yyyyMMdd_HHmmss. Date and time come from one
                    // read of DateTime.Now.
                    DateTime now = DateTime.Now;
                    strSaveAsFileName = now.ToString("yyyyMMdd");
                    strSaveAsFileName = strSaveAsFileName + "_" + now.ToString("HHmmss");

                    if (!CaptureFilePath.EndsWith(@"\"))
                    {
                        CaptureFilePath += @"\";
                    }

                    strSaveAsFile = CaptureFilePath + strSaveAsFileName + ".jpg";
                    // The full timestamped path replaces CaptureFileName, so CaptureFileName holds
                    // a complete path after a capture in this mode, and the device saves to it.
                    CaptureFileName = strSaveAsFile;                    
                    m_CameraParam.capture_file_name = new StringBuilder(strSaveAsFile);
                }

                m_Camera.Capture(ref m_CameraParam);                
            }
        }
        public void PreviewPause()
        {
            if (m_Camera.IsOpened())
            {
                m_Camera.PreviewPause();
            }
        }
        public void PreviewResume()
        {
            if (m_Camera.IsOpened())
            {
                m_Camera.PreviewResume();
            }
        }

        /// <summary>
        /// Keeps the height tied to the width using integer division. For example, width 240 gives
        /// height 180 in Landscape and 320 otherwise. Setting Size raises Resize again, but the
        /// width is unchanged, so the second pass changes nothing.
        /// </summary>
        private void Camera_Resize(object sender, EventArgs e)
        {
            if (this.PreviewRotation.Equals(enumDirection.Landscape))
            {
                this.Size = new Size(this.Width, this.Width * 3 / 4);
            }
            else
            {
                this.Size = new Size(this.Width, this.Width * 4 / 3);
            }
        }

        /// <summary>
        /// Enforces the same aspect rule as Camera_Resize on every repaint.
        /// </summary>
        private void Camera_Paint(object sender, PaintEventArgs e)
        {
            if (this.PreviewRotation.Equals(enumDirection.Landscape))
            {
                this.Size = new Size(this.Width, this.Width * 3 / 4);
            }
            else
            {
                this.Size = new Size(this.Width, this.Width * 4 / 3);
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Starts at 200 x 150, a 4:3 landscape size, with a dark background behind the preview.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.ControlDark;
            this.Name = "Camera";
            this.Size = new Size(200, 150);
            this.Paint += new PaintEventHandler(this.Camera_Paint);
            this.Resize += new EventHandler(this.Camera_Resize);
            this.ResumeLayout(false);
        }
    }
}
