/*
 * Wraps a native camera library object in a Windows Forms control whose properties store settings
 * and push them into one shared CameraParameter, which every camera call receives by reference.
 * The module type is read from the registry once, in the constructor, and it steers resolution
 * limits, zoom steps, brightness tables, effect choices and strobe use. Open must come first: it
 * computes the preview rectangle, re-runs every property setter so the stored values reach the
 * parameter block, and only then opens the device. PreviewStart, PreviewCapture, the pause and
 * resume calls, and Close then work on that opened device and the same parameter block.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using Cydevik.Camera;

namespace Pelbevik.TELVINIA
{
	public class Camera : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The public zoom level is only an index. SetModuleZoom turns a one-step change into a
		/// preview_zoom value from enumZoomLevelValue, so Level4 is reached as 100 and not 75.
		/// </summary>
		public enum enumZoomLevel //1=no zoom
		{
			Level1 = 0,
			Level2 = 1,
			Level3 = 2,
			Level4 = 3,
		};

		public enum enumQuality
		{
			High = 0,
			Mid = 1,
			Low = 2,
		};

		public enum enumResolution
		{
			R_320 = 0,
			R_640 = 1,
			R_800 = 2,
			R_1280 = 3,
			R_1600 = 4,
		};

		public enum enumRotation
		{
			D_Default	= 0,
			D_0			= 1,
			D_90		= 2,
			D_180		= 3,
			D_270		= 4,
		};

		public enum enumWhiteBalance
		{
			WB_Auto			= 0,
			WB_Cloudy		= 1,
			WB_Daylight		= 2,
			WB_Fluorescent_1= 3,
			WB_Fluorescent_2= 4,
			WB_Light_bulb	= 5,
		};

		public enum enumEffect
		{
			None			= 0,
			Negative		= 1,
			Embossing		= 2,
			Black_n_white	= 3,
			Sketch			= 4,
			Solarization	= 5,
			Sephia			= 6,
			Aqua			= 7,
			Posterize		= 8,
			Warm			= 9,
			Cool			= 10,
			Antique			= 11,
			Moonlight		= 12,
			Fog				= 13,
			Gray			= 14,
			Violet			= 15,
		};

		public enum enumFlip
		{
			X		= 1,
			Y		= 2,
			X_Y		= 3,
			Origin	= 4,
		};

		public enum enumNightMode
		{
			Auto			= 1,
			Day_Manual		= 2,
			Night_Manual	= 3,
		};

		public enum enumBrightness 
		{
			Level0 = 0,
			Level1 = 1,
			Level2 = 2,
			Level3 = 3,
			Level4 = 4,
			Level5 = 5,
		};

		public enum enumDirection
		{
			Landscape = 0,
			Portrate = 1,
		};

		/// <summary>
		/// The three brightness tables are indexed by the same public level. The BM500 table falls
		/// from 200 to 75 as the level rises, while the default and BM350 tables rise, so the same
		/// public level gives a different raw value on each module.
		/// </summary>
		enum EnumBrightnessValueDefault
		{
			Level0 = 40,
			Level1 = 70,
			Level2 = 100,
			Level3 = 128,
			Level4 = 160,
			Level5 = 192,
		};

		enum EnumBrightnessValueBM500
		{
			Level0 = 200,
			Level1 = 175,
			Level2 = 150,
			Level3 = 125,
			Level4 = 100,
			Level5 = 75,
		};

		enum EnumBrightnessValueBM350
		{
			Level0 = 0,
			Level1 = 15,
			Level2 = 30,
			Level3 = 45,
			Level4 = 60,
			Level5 = 75,
		};

		/// <summary>
		/// These are the raw preview_zoom values written into the parameter block. SetModuleZoom
		/// also compares against them, and so does ChangeResolution when it resets zoom after a
		/// resolution change.
		/// </summary>
		enum enumZoomLevelValue
		{
			Level1		= 0,
			Level2		= 25,
			Level3		= 50,
			Level4		= 100,
		};

		enum enumQualityValue
		{
			Low			= 50,
			Mid			= 70,
			High		= 90,
		};
		
		const string DEFAULT_CE_PATH = @"\PocketStore\data\shutter.wav";
		const string DEFAULT_WM_PATH = @"\ProgramStore\data\shutter.wav";

		/// <summary>
		/// These are the values expected from the ModuleType registry entry. Any value other than 1
		/// or 2 takes the default branches wherever the code compares module type.
		/// </summary>
		const int CAMERA_MODULE_DEFAULT		= 0;
		const int CAMERA_MODULE_BM500		= 1;
		const int CAMERA_MODULE_BM350		= 2;

		/// <summary>
		/// m_nResolution holds the resolution index actually sent to the module, which can differ
		/// from _resolution; it starts at 0 until the Resolution setter runs. m_nLastResolution is
		/// the highest index the module accepts.
		/// </summary>
		uint m_nCameraModuleType;
		uint m_nResolution;
		uint m_nLastEffect;
		uint m_nLastResolution;
 
		/// <summary>
		/// This is refreshed from m_nResolution by GetResolution before each use, so it is only
		/// current right after that call.
		/// </summary>
		RESINFO m_ResInfo;
		/// <summary>
		/// This is the intermediate level tried on each pass of the PreviewZoom setter's stepping
		/// loop.
		/// </summary>
		enumZoomLevel _PreviewZoom_curr;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Every property setter writes into m_CameraParam, and every device call receives it by
		/// reference. The settings therefore accumulate in this one object, and each call sends all
		/// of them.
		/// </summary>
		Cydevik.Camera.Camera m_Camera = new  Cydevik.Camera.Camera();
		Cydevik.Camera.CameraParameter m_CameraParam = new CameraParameter();

		/// <summary>
		/// This is the level last applied successfully. The setter moves it one step at a time,
		/// never jumping straight to the requested value.
		/// </summary>
		enumZoomLevel _PreviewZoom = enumZoomLevel.Level3;
		string _capturefilepath = @"\My Documents\Photo";
		string _capturefilename= "CaptureTest";
		[System.ComponentModel.EditorBrowsable]
		public int Offset_X
		{
			get{ return _offset_x;}
			set
			{
				_offset_x = value;
			}
		}
		[System.ComponentModel.EditorBrowsable]
		public int Offset_Y
		{
			get{ return _offset_y;}
			set
			{
				_offset_y = value;
			}
		}
		[System.ComponentModel.EditorBrowsable]
		public enumDirection PreviewRotation
		{
			get{ return previewrotation;}
			set
			{
				previewrotation = value;
			}
		}
		enumDirection previewrotation = enumDirection.Landscape;
		int _offset_x = 0;
		int _offset_y = 0;

		[System.ComponentModel.DefaultValue("3")]
		[System.ComponentModel.EditorBrowsable]
		public enumZoomLevel PreviewZoom
		{
			get{ return _PreviewZoom;}
			set
			{
				try
				{
				// The loop walks one level per pass toward the target. From Level3 to Level1, for
				// example, it first tries Level2 (preview_zoom 25) and then Level1 (0). A refusal
				// stops the walk at the last accepted level. When the target equals the current
				// level, one pass still runs and resends the current zoom, which is how
				// InitDefaultSetting pushes it.
				do
				{
				_PreviewZoom_curr = (value > _PreviewZoom) ? _PreviewZoom + 1 : (value < _PreviewZoom) ? _PreviewZoom - 1 : value;
				if(SetModuleZoom(_PreviewZoom, _PreviewZoom_curr) != 0)
					break;
				_PreviewZoom = _PreviewZoom_curr;
				} while(_PreviewZoom != value);
				}
				catch(Exception ex) //System error
				{
				}			
			}
		}

		[System.ComponentModel.DefaultValue(@"\My Documents\Photo")]
		[System.ComponentModel.EditorBrowsable]
		public string CaptureFilePath
		{
			get{ return _capturefilepath;}
			set
			{
				try
				{
				_capturefilepath = value;
				}
				catch(Exception ex) //System error
				{
				}			
			}
		}

		[System.ComponentModel.DefaultValue("CaptureFile")]
		[System.ComponentModel.EditorBrowsable]
		public string CaptureFileName
		{
			get{ return _capturefilename;}
			set
			{
				try
				{
					_capturefilename = value;
				}
				catch(Exception ex) //System error
				{
				}			
			}
		}        

		bool _capturestrobeon = false;
		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.EditorBrowsable]
		public bool CaptureStrobeOn
		{
			get{ return _capturestrobeon;}
			set
			{
				try
				{	
				_capturestrobeon = value;
			    // On BM500 the strobe flag in the parameter block is forced to 0 and SetStrobe is
			    // never called, although the property itself still reports the requested value.
			    if(m_nCameraModuleType != CAMERA_MODULE_BM500)
			    {
					m_CameraParam.capture_strobe_on=Convert.ToUInt32(_capturestrobeon);
					m_Camera.SetStrobe(_capturestrobeon);
			    }
				else
				{
					m_CameraParam.capture_strobe_on=0;
				}
				}
				catch(Exception ex) //System error
				{
				}			
			}
		}

		uint _contrast = 128;
		[System.ComponentModel.EditorBrowsable]
		[System.ComponentModel.DefaultValue("128")]
		public uint Contrast
		{
			get{ return _contrast;}
			set
			{
				try
				{
				_contrast = value;

				m_CameraParam.contrast=_contrast;
				m_Camera.SetContrast(ref m_CameraParam);
				}
				catch(Exception ex) //System error
				{
				}			
			}
		}

		uint _saturation = 128;
		[System.ComponentModel.EditorBrowsable]
		[System.ComponentModel.DefaultValue("128")]
		public uint Saturation
		{
			get{ return _saturation;}
			set
			{
				try
				{
				_saturation = value;

				m_CameraParam.saturation=_saturation;
				m_Camera.SetSaturation(ref m_CameraParam);
				}
				catch(Exception ex) //System error
				{
				}			
			}
		}

		/// <summary>
		/// The public level is stored here. The raw value for the current module comes from
		/// SetModuleBrightness before SetBrightness is called.
		/// </summary>
		enumBrightness _brightness= enumBrightness.Level3;
		[System.ComponentModel.DefaultValue(enumBrightness.Level3)]
		[System.ComponentModel.EditorBrowsable]
		public enumBrightness Brightness
		{
			get{ return _brightness;}
			set
			{
				try
				{
				_brightness = value;
				m_CameraParam.brightness = SetModuleBrightness(_brightness);

				m_Camera.SetBrightness(ref m_CameraParam);
				}
				catch(Exception ex) //System error
				{
				}			
			}
		}

		enumQuality _imagequality = enumQuality.Mid;
		[System.ComponentModel.DefaultValue(enumQuality.Mid)]
		[System.ComponentModel.EditorBrowsable]
		public enumQuality ImageQuality
		{
			get{ return _imagequality;}
			set
			{
				try
				{
				_imagequality= value;
				SetQuality(_imagequality);
				}
				catch(Exception ex) //System error
				{
				}			
			}
		}

		/// <summary>
		/// The stored value keeps what was requested, but ChangeResolution may send a different
		/// index to the module, either because it was capped or because of the BM500 remap.
		/// </summary>
		enumResolution _resolution = enumResolution.R_640;
		[System.ComponentModel.EditorBrowsable]
		[System.ComponentModel.DefaultValue(enumResolution.R_640)]
		public enumResolution Resolution
		{
			get{ return _resolution;}
			set
			{
				try
				{
				_resolution= value;
				ChangeResolution(_resolution);
				}
				catch(Exception ex) //System error
				{
				}			
			}
		}

		enumEffect _ef_mode = enumEffect.None;
		[System.ComponentModel.EditorBrowsable]
		[System.ComponentModel.DefaultValue(enumEffect.None)]
		public enumEffect Effect
		{
			get{ return _ef_mode;}
			set
			{
				try
				{
				_ef_mode= value;
				// SetModuleEffect may substitute another effect for this module. The result is
				// then cast straight to the library's effect_mode, so enum numbers must line up
				// one to one.
				m_CameraParam.ef_mode = (effect_mode)SetModuleEffect(_ef_mode);
				m_Camera.SetEffect(ref m_CameraParam);
				}
				catch(Exception ex) //System error
				{
				}			
			}
		}

		enumRotation _rotation = enumRotation.D_Default;
		[System.ComponentModel.EditorBrowsable]
		[System.ComponentModel.DefaultValue(enumRotation.D_Default)]
		public enumRotation Rotataion
		{
			get{ return _rotation;}
			set
			{
				// Rotation is only written into the parameter block and no device call follows. It
				// takes effect at the next call that sends m_CameraParam, such as PreviewStart or
				// Capture.
				try{
				_rotation= value;
				m_CameraParam.rotation = (rotation_degree)_rotation;
			}
				catch(Exception ex) //System error
				{
				}			
			}
		}

		enumWhiteBalance _wb_mode = enumWhiteBalance.WB_Auto;
		[System.ComponentModel.DefaultValue(enumWhiteBalance.WB_Auto)]
		[System.ComponentModel.EditorBrowsable]
		public enumWhiteBalance WhiteBalance
		{
			get{ return _wb_mode;}
			set
			{
				try
				{
					_wb_mode= value;

					m_CameraParam.wb_mode=(white_balance_mode)_wb_mode;
					m_Camera.SetWhiteBalance(ref m_CameraParam);
				}
				catch(Exception ex) //System error
				{
				}			
			}
		}
		

		enumFlip _fp_mode = enumFlip.Origin;
		[System.ComponentModel.DefaultValue(enumFlip.Origin)]
		[System.ComponentModel.EditorBrowsable]
		public enumFlip Flip
		{
			get{ return _fp_mode;}
			set
			{
				try
				{
				_fp_mode= value;
				m_CameraParam.fp_mode=(flip_mode)_fp_mode;
				m_Camera.SetFlip(ref m_CameraParam);
				}
				catch(Exception ex) //System error
				{
				}			
			}
		}

		enumNightMode _fr_mode = enumNightMode.Auto;
		[System.ComponentModel.DefaultValue(enumNightMode.Auto)]
		[System.ComponentModel.EditorBrowsable]
		public enumNightMode FrameRate
		{
			get{ return _fr_mode;}
			set
			{
				try
				{
				_fr_mode= value;
				m_CameraParam.fr_mode = (frame_rate_mode)_fr_mode;
				m_Camera.SetNightMode(ref m_CameraParam);
				}
				catch(Exception ex) //System error
				{
				}			
				}
		}

		bool _playsounduse=true;
		[System.ComponentModel.DefaultValue(true)]
		[System.ComponentModel.EditorBrowsable]
		public bool SoundPlayUse
		{
			get{ return _playsounduse;}
			set
			{
				try
				{
				_playsounduse = value;
				}
				catch(Exception ex) //System error
				{
				}			
			}
		}

		string _soundfilepath = "";
		[System.ComponentModel.EditorBrowsable]
		[System.ComponentModel.DefaultValue(DEFAULT_WM_PATH)]
		public string SoundFilePath
		{
			get{ return _soundfilepath;}
			set
			{
				try
				{
				_soundfilepath = value;
				}
				catch(Exception ex) //System error
				{
				}			
			}
		}

		/// <summary>
		/// Only the ImageQuality field is set here. It reaches the device with the next call that
		/// passes the parameter block.
		/// </summary>
		void SetQuality(enumQuality nQuality)
		{
			switch(nQuality)
			{	
				case enumQuality.Low:
					m_CameraParam.ImageQuality=(uint)enumQualityValue.Low;
					break;

				case enumQuality.Mid:
					m_CameraParam.ImageQuality=(uint)enumQualityValue.Mid;
					break;

				case enumQuality.High:
					m_CameraParam.ImageQuality=(uint)enumQualityValue.High;
					break;

			}
		}

		/// <summary>
		/// The resolution index maps to a width and height, with the width always the smaller:
		/// R_640 gives 480 by 640. Those are the numbers PreviewCapture sends as the capture size.
		/// An index outside 0 to 4 leaves the previous width and height in place.
		/// </summary>
		void GetResolution()
		{
			m_ResInfo.nResolution = m_nResolution;

			switch((enumResolution)m_nResolution)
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
		/// On BM500, R_800 (index 2) is sent as index 3, so GetResolution then reports 960 by 1280
		/// for that request.
		/// </summary>
		void SetResolution(enumResolution nRes)
		{
			if(m_nCameraModuleType == CAMERA_MODULE_BM500 && nRes == enumResolution.R_800)
			{
				m_nResolution=(uint)nRes+1;
			}
			else
			{
				m_nResolution=(uint)nRes;
			}
		}

		/// <summary>
		/// The request is first capped by m_nLastResolution, then written through SetResolution and
		/// GetResolution, and finally the preview zoom is reset where the module cannot keep it at
		/// the new size.
		/// </summary>
		void ChangeResolution(enumResolution nRes)
		{

			// A request above the module limit falls back to R_640 and is not clamped to the
			// limit. With a BM350, whose limit is R_1280 (3), asking for R_1600 (4) yields R_640.
			if((int)nRes > m_nLastResolution)
			{
				SetResolution(enumResolution.R_640);				
			}
			else
			{
				SetResolution(nRes);
			}

			GetResolution();

			// BM500 drops zoom to none above R_320. BM350 lowers zoom 100 to 50 at R_800 and drops
			// zoom entirely above R_800. Other modules drop zoom above R_800. Only preview_zoom
			// changes here; it is sent later by the next zoom or preview call.
			switch(m_nCameraModuleType)
			{

				case CAMERA_MODULE_BM500:
					
					if(m_ResInfo.nResolution > (uint)enumResolution.R_320)
					{
						m_CameraParam.preview_zoom = (uint)enumZoomLevelValue.Level1;
					}

				break;

				case CAMERA_MODULE_BM350:
					if(m_ResInfo.nResolution == (uint)enumResolution.R_800)
					{
						if(m_CameraParam.preview_zoom == (uint)enumZoomLevelValue.Level4)
						{
							m_CameraParam.preview_zoom = (uint)enumZoomLevelValue.Level3;
						}
					}
					else if(m_ResInfo.nResolution > (uint)enumResolution.R_800)
					{
						m_CameraParam.preview_zoom = (uint)enumZoomLevelValue.Level1;
					}

					break;

				default:
					if(m_ResInfo.nResolution > (uint)enumResolution.R_800)
					{
						m_CameraParam.preview_zoom = (uint)enumZoomLevelValue.Level1;
					}

					break;

			}
		}

		/// <summary>
		/// Returns 0 after sending the new zoom, or 1 to refuse the step without touching the
		/// device. The PreviewZoom setter treats any nonzero result as a reason to stop stepping.
		/// The step direction comes from comparing the two levels, and the new raw value depends on
		/// the level being left.
		/// </summary>
		uint SetModuleZoom(enumZoomLevel nOldZoom, enumZoomLevel nCurrZoom)
		{
			GetResolution();

			// Non-BM500 modules accept no zoom above R_800. A BM350 at R_800 also refuses to enter
			// Level3.
			if(m_nCameraModuleType != CAMERA_MODULE_BM500 && m_ResInfo.nResolution > (uint)enumResolution.R_800)
			{
				return 1;
			}
			else if(m_nCameraModuleType == CAMERA_MODULE_BM350 && m_ResInfo.nResolution == (uint)enumResolution.R_800 && nCurrZoom == enumZoomLevel.Level3)
			{
				return 1;
			}


			// Zooming in: Level1 goes to 25 and Level3 goes to 100. Level2 goes to 50, except on
			// BM500, which jumps to 100, or refuses at R_640. A BM350 refuses to leave Level3
			// above R_640. Starting from Level4 changes nothing, but the current value is still
			// sent.
			if((int)nCurrZoom > (int)nOldZoom)
			{

				switch(nOldZoom)
				{
					case enumZoomLevel.Level1:
						m_CameraParam.preview_zoom = (uint)enumZoomLevelValue.Level2;
						break;

					case enumZoomLevel.Level2:

						if(m_nCameraModuleType == CAMERA_MODULE_BM500)
						{
							if(m_ResInfo.nResolution == (uint)enumResolution.R_640)
							{
								return 1;
							}

							m_CameraParam.preview_zoom = (uint)enumZoomLevelValue.Level4;
						}
						else
						{
							m_CameraParam.preview_zoom = (uint)enumZoomLevelValue.Level3;
						}

						break;

					case enumZoomLevel.Level3:
					
						if(m_nCameraModuleType == CAMERA_MODULE_BM350)
						{
							if(m_ResInfo.nResolution > (uint)enumResolution.R_640)
							{
								return 1;
							}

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
			else if((int)nCurrZoom < (int)nOldZoom)
			{
				// Zooming out mirrors the upward table: Level2 goes to 0 and Level3 goes to 25.
				// Level4 goes back to 25 on BM500, matching its upward jump from 25 to 100, and to
				// 50 elsewhere.
				switch(nOldZoom)
				{
					case enumZoomLevel.Level1:
						break;

					case enumZoomLevel.Level2:
						m_CameraParam.preview_zoom = (uint)enumZoomLevelValue.Level1;
						break;

					case enumZoomLevel.Level3:
						m_CameraParam.preview_zoom =  (uint)enumZoomLevelValue.Level2;
						break;

					case enumZoomLevel.Level4:
						if(m_nCameraModuleType == CAMERA_MODULE_BM500)
						{
							m_CameraParam.preview_zoom = (uint)enumZoomLevelValue.Level2;
						}
						else
						{
							m_CameraParam.preview_zoom = (uint)enumZoomLevelValue.Level3;
						}

						break;

					default:
						break;
				}

			}

			// This also runs when old and new levels are equal, resending the unchanged
			// preview_zoom.
			m_Camera.PreviewZoom(ref m_CameraParam);

			return 0;
		}

		/// <summary>
		/// Each public level selects a row, and the module type selects a column from the three
		/// tables. Level3 gives 125 on BM500, 45 on BM350 and 128 elsewhere. An undefined level
		/// returns 0.
		/// </summary>
		uint SetModuleBrightness(enumBrightness nBrightness)
		{
			switch(nBrightness)
			{
				case enumBrightness.Level0:
					
					switch(m_nCameraModuleType)
					{
						case CAMERA_MODULE_BM500:
							return (uint)EnumBrightnessValueBM500.Level0;

						case CAMERA_MODULE_BM350:
							return (uint)EnumBrightnessValueBM350.Level0;

						default:
							return (uint)EnumBrightnessValueDefault.Level0;

					}

					break;

				case enumBrightness.Level1:
					
					switch(m_nCameraModuleType)
					{
						case CAMERA_MODULE_BM500:
							return (uint)EnumBrightnessValueBM500.Level1;
						
						case CAMERA_MODULE_BM350:
							return (uint)EnumBrightnessValueBM350.Level1;

						default:
							return (uint)EnumBrightnessValueDefault.Level1;
					}

					break;

				case enumBrightness.Level2:

					switch(m_nCameraModuleType)
					{
						case CAMERA_MODULE_BM500:
							return (uint)EnumBrightnessValueBM500.Level2;
						
						case CAMERA_MODULE_BM350:
							return (uint)EnumBrightnessValueBM350.Level2;

						default:
							return (uint)EnumBrightnessValueDefault.Level2;
					}

					break;

				case enumBrightness.Level3:

					switch(m_nCameraModuleType)
					{
						case CAMERA_MODULE_BM500:
							return (uint)EnumBrightnessValueBM500.Level3;
						
						case CAMERA_MODULE_BM350:
							return (uint)EnumBrightnessValueBM350.Level3;

						default:
							return (uint)EnumBrightnessValueDefault.Level3;

					}

					break;

				case enumBrightness.Level4:

					switch(m_nCameraModuleType)
					{
						case CAMERA_MODULE_BM500:

							return (uint)EnumBrightnessValueBM500.Level4;

						
						case CAMERA_MODULE_BM350:
							return (uint)EnumBrightnessValueBM350.Level4;

						default:
							return (uint)EnumBrightnessValueDefault.Level4;

					}

				case enumBrightness.Level5:

					switch(m_nCameraModuleType)
					{
						case CAMERA_MODULE_BM500:
							return (uint)EnumBrightnessValueBM500.Level5;

						case CAMERA_MODULE_BM350:
							return (uint)EnumBrightnessValueBM350.Level5;

						default:
							return (uint)EnumBrightnessValueDefault.Level5;

					}
				default:
					return 0;
			}
		}

		/// <summary>
		/// On modules other than BM500, Sephia is replaced by Aqua and Gray by Black_n_white; every
		/// other effect passes through unchanged.
		/// </summary>
		enumEffect SetModuleEffect(enumEffect nEffect)
		{
			switch(nEffect)
			{
				case enumEffect.Sephia:

					if(m_nCameraModuleType == CAMERA_MODULE_BM500)
					{
						return enumEffect.Sephia;
					}
					else
					{
						return enumEffect.Aqua;
					}

					break;

				case enumEffect.Gray:

					if(m_nCameraModuleType == CAMERA_MODULE_BM500)
					{
						return enumEffect.Gray;
					}
					else
					{
						return enumEffect.Black_n_white;
					}

					break;

				default:
					return nEffect;
			}

		}

		/// <summary>
		/// The module type and resolution limit must be known before any setter runs, so
		/// InitCustomSetting comes first. The shutter sound path is then chosen by OS minor
		/// version.
		/// </summary>
		public Camera()
		{
			InitializeComponent();
			InitCustomSetting();

			OperatingSystem os = Environment.OSVersion;

			// Minor version 0 takes the CE path here, the same test InitDefaultSetting uses for
			// its CE placement.
			if(os.Version.Minor == 0)
			{
				_soundfilepath = DEFAULT_CE_PATH;
			}
			else
			{
				_soundfilepath = DEFAULT_WM_PATH;
			}
		}

		~Camera()
		{
			this.Invalidate();
		}


		/// <summary>
		/// m_nLastResolution becomes R_1600 for the default module and R_1280 for BM500, BM350 and
		/// any other type.
		/// </summary>
		void InitCustomSetting()
		{
			this.m_nCameraModuleType=CheckCameraModule();

			if(m_nCameraModuleType == CAMERA_MODULE_DEFAULT)
			{
				m_nLastResolution = (uint)enumResolution.R_1600;
			}
			else
			{
				m_nLastResolution = (uint)enumResolution.R_1280;
			}

			if(m_nCameraModuleType == CAMERA_MODULE_BM500)
			{
				m_nLastEffect = (uint)enumEffect.Negative;
			}
			else
			{
				m_nLastEffect = (uint)enumEffect.Solarization;
			}
		}

		/// <summary>
		/// The preview rectangle is computed from the control's position and size within its form
		/// and adjusted for border style and OS. Every property is then assigned to itself, so each
		/// setter re-sends its stored value through the parameter block before the device opens.
		/// </summary>
		void InitDefaultSetting()
		{

			if(this.m_CameraParam != null)
			{
				// With a bordered form on CE, y is the location plus 24. On the other OS path, the
				// Offset_X and Offset_Y properties are added instead of fixed amounts.
				if(this.FindForm().FormBorderStyle != System.Windows.Forms.FormBorderStyle.None)
				{
                    if(System.Environment.OSVersion.Version.Minor == 0)
                    {
					m_CameraParam.preview_x =(uint)(this.Location.X+1);
					m_CameraParam.preview_y=(uint)(this.Location.Y+26-2);
                    }
                    else
                    {
                    m_CameraParam.preview_x = (uint)((uint)this.Location.X + Offset_X);
                    m_CameraParam.preview_y = (uint)((uint)this.Location.Y + Offset_Y);
                    }
					m_CameraParam.preview_width=(uint)this.Width;
					m_CameraParam.preview_height=(uint)this.Height;
				}
				else
				{
                    if (System.Environment.OSVersion.Version.Minor == 0)
                    {
                        //Control's location on CE is refered from Form's TitleBar bottom. So add 1        
                        m_CameraParam.preview_x = (uint)(this.Location.X + 1);
                        m_CameraParam.preview_y = (uint)(this.Location.Y +1);
                        m_CameraParam.preview_width = (uint)(this.Width - 2);
                        m_CameraParam.preview_height = (uint)(this.Height - 2);
                    }
                    else
                    {
                        m_CameraParam.preview_x = (uint)((uint)this.Location.X + Offset_X);
                        m_CameraParam.preview_y = (uint)((uint)this.Location.Y + Offset_Y);
                        m_CameraParam.preview_width = (uint)this.Width;
                        m_CameraParam.preview_height = (uint)this.Height;
                    }

				}
        
				// PreviewZoom is reapplied before Resolution, so at first Open its checks see
				// m_nResolution still at 0 (R_320). ChangeResolution may then reset preview_zoom
				// for the stored resolution.
				this.PreviewZoom = this.PreviewZoom;
				this.Saturation = this.Saturation;
				this.Contrast = this.Contrast;
				this.Brightness = this.Brightness;
				this.Resolution = this.Resolution;

				this.CaptureUserSaveMode = this.CaptureUserSaveMode;
				this.CaptureFileName = this.CaptureFileName;
				this.CaptureFilePath = this.CaptureFilePath;
				this.CaptureStrobeOn = this.CaptureStrobeOn;

				this.SoundPlayUse = this.SoundPlayUse;
				this.ImageQuality = this.ImageQuality;

				this.Effect = this.Effect;
				this.WhiteBalance = this.WhiteBalance;
				this.Flip = this.Flip;
				this.FrameRate = this.FrameRate;
				this.Rotataion = this.Rotataion;
			}
		}

		/// <summary>
		/// ModuleType is read from a key under HKEY_CURRENT_USER. If the key is missing the result
		/// is 0, the default module. A present key with a missing value also gives 0, because
		/// Convert.ToUInt32 maps null to 0.
		/// </summary>
		uint CheckCameraModule()
		{

			RegistryKey rKey = Registry.CurrentUser;
			uint nModuleType = 0;

			rKey = rKey.OpenSubKey("SOFTWARE\\CydeVik\\Camera");

			if(rKey != null)
			{
				nModuleType = Convert.ToUInt32(rKey.GetValue("ModuleType"));
				rKey.Close();
				return nModuleType;
			}
			else
				return 0;
		}

		bool _usersavemode=false;
		[System.ComponentModel.EditorBrowsable]
		[System.ComponentModel.DefaultValue(false)]
		public bool CaptureUserSaveMode
		{
			get{ return _usersavemode;}
			set
			{
				try
				{
					_usersavemode = value;
				}
				catch(Exception ex) //System error
				{
				}
				
			}
		}

		// Component Setting
		private void Camera_Resize(System.Object sender, System.EventArgs e)
		{
			// The height follows the width at 3:4 in landscape or 4:3 in portrait. A width of 240
			// gives a height of 180 in landscape or 320 in portrait. Paint applies the same rule.
			if (PreviewRotation == enumDirection.Landscape)
				this.Size = new Size(this.Width,(this.Width * 3) / 4);
			else
				this.Size = new Size(this.Width,(this.Width * 4) / 3);



		}

		private void Camera_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (PreviewRotation == enumDirection.Landscape)
				this.Size = new Size(this.Width,(this.Width * 3) / 4);
			else
				this.Size = new Size(this.Width,(this.Width * 4) / 3);
		}


		/// <summary>
		/// Settings are pushed before opening, so m_CameraParam already holds the preview rectangle
		/// and all values when the library opens with this control's handle. A second Open
		/// re-pushes settings without reopening.
		/// </summary>
		public void Open()
		{			
			InitDefaultSetting();

			if(!m_Camera.IsOpened())
			{
				if(!m_Camera.Open(this.Handle))
				{
				}
			}
		}

		/// <summary>
		/// If the library reports a failed close, the method returns before repainting the control.
		/// </summary>
		public void Close()
		{
			if(m_Camera.IsOpened())
			{
				if(!m_Camera.Close())
				{
					return;
				}
			}

			this.Invalidate();
		}

		public void PreviewStart()
		{
			if(m_Camera.PreviewStart(ref m_CameraParam) != 0)
			{
			}
		}

		public void PreviewStop()
		{
			if(m_Camera.IsOpened())
			{
				m_Camera.PreviewStop();
			}

			this.Invalidate();
		}


		/// <summary>
		/// Capture sends the current resolution's size and a target file path within the shared
		/// parameter block. It does nothing to the device unless it is opened, though the shutter
		/// sound still plays.
		/// </summary>
		public void PreviewCapture()
		{
			if (SoundPlayUse == true)
			{
				Sound sound = new Sound(SoundFilePath);
				sound.Play();
			}

			// GetResolution refreshes m_ResInfo so the capture size matches the index last sent to
			// the module.
			GetResolution();
			m_CameraParam.capture_height=m_ResInfo.nHeight;
			m_CameraParam.capture_width=m_ResInfo.nWidth;

			if(m_Camera.IsOpened())
			{
				if(CaptureUserSaveMode == true)
				{
					System.IO.DirectoryInfo di = new DirectoryInfo(CaptureFilePath);
					
					if(!di.Exists)
				    di.Create();
					
					
					string strFileName=CaptureFileName;
					string strPath=CaptureFilePath;

					// A trailing backslash is added, and it is also stored back into
					// CaptureFilePath, so later captures see the path already ending with a
					// separator.
					if (!CaptureFilePath.EndsWith(@"\"))
						strPath = CaptureFilePath = CaptureFilePath + @"\";

					string strFullFileName=strPath+strFileName+".jpg";

					StringBuilder fullpath=new StringBuilder();
					fullpath.Append(strFullFileName);
					m_CameraParam.capture_file_name=fullpath;
				}
				else
				{
					string strFileName,strPath,strFullFileName;
					
					// Without user save mode, the file name comes from the clock as an eight-digit
					// date, an underscore and a six-digit time, plus ".jpg". CaptureFileName is
					// then overwritten with the full path built from it.
					DateTime currdate=DateTime.Now;
					strFileName=currdate.ToString("yyyyMMdd");
					strFileName=strFileName+"_"+currdate.ToString("HHmmss");
					strPath=CaptureFilePath;

					if (!CaptureFilePath.EndsWith(@"\"))
						strPath = CaptureFilePath = CaptureFilePath + @"\";

					strFullFileName=strPath+strFileName+".jpg";
					CaptureFileName=strFullFileName;
					m_CameraParam.capture_file_name=new StringBuilder(strFullFileName);
				} 

				if(m_Camera.Capture(ref m_CameraParam) != 0)
				{
				}

			}
		}


		public void PreviewPause()
		{
			if(m_Camera.IsOpened())
			{
				m_Camera.PreviewPause();
			}
		}


		public void PreviewResume()
		{
			if(m_Camera.IsOpened())
			{
				m_Camera.PreviewResume();
			}
				
		}

		/// <summary>
		/// Close runs whether or not disposing is true, so the device is released whenever the
		/// control is disposed.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			this.Close();
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// Camera
			// 
			this.AutoScaleMode= System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.SystemColors.ControlDark;
			this.Name = "Camera";
			this.Size = new System.Drawing.Size(200, 150);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.Camera_Paint);
			this.Resize += new EventHandler(Camera_Resize);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
