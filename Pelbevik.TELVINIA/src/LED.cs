using System;
using System.ComponentModel;
using System.Threading;
using System.Runtime.InteropServices;

namespace Pelbevik.TELVINIA
{
	public class LED: System.ComponentModel.Component
	{
		// Local Variables
	
		private System.ComponentModel.IContainer components = null;
	
		private struct LEDSETTINGINFO 
		{
			public uint LedNum;                // Led Number uint
			public int OffOnBlink;                   // @constdefs.com LED_OFF | LED_ON | LED_BLINK
			public long TotalCycleTime;                // @field in case of LED_BLINK this is total blink cycle time
			public long OnTime;                        // @field in case of LED_BLINK this is the time LED is on; 
													   //   the reminder of the cycle time is the off time.
			public long OffTime;                // @field Ignored
			public int MetaCycleOn;             // @field in case of LED_BLINK this is On Meta cycle; 
													   //  the number of blink cycles to on before the OnTime value changes; 
													   //  use 0 (zero) for single cycle - always on.
			public int MetaCycleOff;            // @field in case of LED_BLINK this is Off Meta cycle; 
													   //  the number of blink cycles to On before the OffTime value changes; 
													   //  use 0 (zero) for single cycle - always off.
	} 
	private LEDSETTINGINFO LedSetting;


		[System.Runtime.InteropServices.DllImport("CoreDll.DLL", EntryPoint = "NLedSetDevice", SetLastError = true)]
		extern static int WCE_NLedSetDevice(uint nDeviceId, ref LEDSETTINGINFO ledset);

	    uint BBMODEL_LED_VIBRATOR = 3;


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
		}

		public enum LedKinds
		{
			LED1,
			LED2,
			LED3,
			LED4,
		}
	
		/// <summary>
		/// 어느 LED을 설정/해제합니다.
		/// </summary>
		public LedKinds Led
		{
			get
			{
				return led;
			}
			set
			{
				led = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(LedKinds.LED2)]
		private LedKinds led = LedKinds.LED1;

		public enum LedTypes
		{
			On = 1,
			Blink = 2,
		}
	
		/// <summary>
		/// LED이 불들어오느냐 아니냐를 제어합니다
		/// </summary>
		public LedTypes LedType
		{
			get
			{
				return ledtype;
			}
			set
			{
				ledtype = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(LedTypes.On)]
		private LedTypes ledtype = LedTypes.On;

		/// <summary>
		/// LED을 설정합니다
		/// </summary>
		public void TurnOn()
		{
			LedSetting.LedNum = Convert.ToUInt16(led);
			LedSetting.OffOnBlink = Convert.ToInt16(LedType);

            WCE_NLedSetDevice(2, ref LedSetting);
		}

		/// <summary>
		/// LED을 취소.
		/// </summary>
		public void TurnOff()
		{
			LedSetting.LedNum = Convert.ToUInt16(led);
			LedSetting.OffOnBlink = 0;

            WCE_NLedSetDevice(2, ref LedSetting);
		}
		
		Thread th;
		int nMS;

		/// <summary>
		/// LED을 정밀도로 대략 몇 ms동안 불들어 옴
		///   밀리세컨드 정도로 그 LED을 불을 켭니다. 
		/// </summary>
		/// <param name="nMilliSecond">
		/// LED가 불이 들어와 있을 밀리세컨드 시간.
		/// </param>
		public void TurnOn(int nMilliSecond)
		{
			nMS = nMilliSecond;
			th = new Thread(new System.Threading.ThreadStart(TurnOnForTime));
			th.Start();
		}
		
		private void TurnOnForTime()
		{
			TurnOn();
			System.Threading.Thread.Sleep(nMS);
			TurnOff();
		}

		public LED()
		{
			InitializeComponent();
		}
		public LED(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

	}

	/// <summary>
	/// 진동기 관련
	/// </summary>
	public class Vibrator : System.ComponentModel.Component
	{
		// Local Variables
		private System.ComponentModel.IContainer components = null;

		private struct LEDSETTINGINFO 
		{
			public uint LedNum;                // Led Number uint
			public int OffOnBlink;                   // @constdefs.com LED_OFF | LED_ON | LED_BLINK
			public long TotalCycleTime;                // @field in case of LED_BLINK this is total blink cycle time
			public long OnTime;                        // @field in case of LED_BLINK this is the time LED is on; 
													   //   the reminder of the cycle time is the off time.
			public long OffTime;                // @field Ignored
			public int MetaCycleOn;             // @field in case of LED_BLINK this is On Meta cycle; 
													   //  the number of blink cycles to on before the OnTime value changes; 
													   //  use 0 (zero) for single cycle - always on.
			public int MetaCycleOff;            // @field in case of LED_BLINK this is Off Meta cycle; 
													   //  the number of blink cycles to On before the OffTime value changes; 
													   //  use 0 (zero) for single cycle - always off.
		} 
		private LEDSETTINGINFO LedSetting;

		private struct NLED_COUNT_INFO
		{
			public uint cLeds;                 // number of LEDs; the vibrator is the last one
		}

		[System.Runtime.InteropServices.DllImport("CoreDll.DLL", EntryPoint = "NLedGetDeviceInfo", SetLastError = true)]
        private extern static int NLedGetDeviceInfo(uint nInfoID, ref NLED_COUNT_INFO ledset);

        [System.Runtime.InteropServices.DllImport("CoreDll.DLL", EntryPoint = "NLedSetDevice", SetLastError = true)]
        private extern static int NLedSetDevice(uint nDeviceId, ref LEDSETTINGINFO ledset);

        uint BBMODEL_LED_VIBRATOR = 3;


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// 진동기 신호타입
		/// </summary>
		public enum VibrationTypes
		{
			/// <summary>지속적 진동</summary>
			On = 1,
			/// <summary>진동 바른 신호</summary>
			Blink = 2,
		}
	
		/// <summary>
		/// 진동기 관려된 설정을 제어합니다
		/// </summary>
		public VibrationTypes VibrationType
		{
			get
			{
				return vibrationtype;
			}
			set
			{
				vibrationtype = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(VibrationTypes.On)]
		private VibrationTypes vibrationtype = VibrationTypes.On;

		/// <summary>
		/// 진동기 작동한다.
		/// </summary>
		public void Vibrate()
		{
            NLED_COUNT_INFO Info = new NLED_COUNT_INFO();
            NLedGetDeviceInfo(0, ref Info);

            LedSetting.LedNum = Info.cLeds - 1;
            LedSetting.OffOnBlink = Convert.ToInt16(vibrationtype);

            NLedSetDevice(2, ref LedSetting);
		}

		/// <summary>
		/// 진동기를 중지 시킨다.
		/// </summary>
		public void Stop()
		{
            NLED_COUNT_INFO Info = new NLED_COUNT_INFO();
            NLedGetDeviceInfo(0, ref Info);

            LedSetting.LedNum = Info.cLeds - 1;
            LedSetting.OffOnBlink = 0;

            NLedSetDevice(2, ref LedSetting);
		}
		
		System.Threading.Thread th;
		int nMS;

        /// <summary>
        /// 정밀도로 약.nMilliSecond 동안 진동기를 작동시킨다.
        /// </summary>
        /// <param name="nMilliSecond">
        /// 진동기가 작동될 밀리세컨들의 일정시간.
        /// </param>
		public void Vibrate(int nMilliSecond)
		{
			nMS = nMilliSecond;
			th = new System.Threading.Thread(new System.Threading.ThreadStart(VibrateForTime));
			th.Start();
		}
		
		private void VibrateForTime()
		{
			Vibrate();
			System.Threading.Thread.Sleep(nMS);
			Stop();
		}


		public Vibrator()
		{
			InitializeComponent();
		}
		public Vibrator(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}
	}

}
