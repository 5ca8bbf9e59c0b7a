/*
 * Controls the LCD brightness and, through static helpers, screen power, using one of two native
 * paths. When isWindowsCE is true it uses BBSysApi.dll with a dimming handle; otherwise it uses
 * PelbevikMisc.dll functions that need no handle. The constructor picks the path from the OS minor
 * version, and Open acquires the static hLCD, which all instances share. The brightness properties
 * work only between Open and Close: while hLCD is zero they return -1 or do nothing, and set
 * values are clamped to 0..15. Open falls back once to the other path if its first attempt throws.
 */
namespace Pelbevik.Misc.Control
{
    using System;
using System.Runtime.InteropServices;

    /// <summary>
    /// LCD를 제어하는 Class입니다.
    /// </summary>
    public class LCD : IDisposable
	{
        /// <summary>
        /// Chooses the native path for Open, Close and the brightness properties. The IsWindowsCE
        /// setter can change it only while hLCD is zero, so within one instance Close uses the path
        /// that Open used.
        /// </summary>
        private bool isWindowsCE;
        /// <summary>
        /// Marks that Open has already switched paths after an exception, which limits Open to a
        /// single retry; a successful attempt resets it.
        /// </summary>
        private bool isChanged;
        /// <summary>
        /// Static, so it is shared by every LCD instance. While any instance holds it, Open on any
        /// instance returns false, and Close on any instance releases it. On the non-CE path it
        /// holds the marker value 1 rather than a real handle.
        /// </summary>
        private static IntPtr hLCD = System.IntPtr.Zero;




        #region DLLIMPORT

        [DllImport("BBSysApi.dll", EntryPoint = "BBLCDOpen", SetLastError = true)]
        static extern IntPtr _BBLCDOpen(uint dwReserved);

        [DllImport("BBSysApi.dll", EntryPoint = "BBLCDClose", SetLastError = true)]
        static extern int _BBLCDClose(IntPtr hLCD);

        [DllImport("BBSysApi.dll", EntryPoint = "BBLCDGetDimm", SetLastError = true)]
        static extern int _BBLCDGetDimm(IntPtr hLCD, ref int pdwLevel);

        [DllImport("BBSysApi.dll", EntryPoint = "BBLCDSetDimm", SetLastError = true)]
        static extern int _BBLCDSetDimm(IntPtr hLCD, int dwLevel);

        [DllImport("BBAppApi.dll", EntryPoint = "BBLCDSetToggle", SetLastError = true)]
        static extern int _BBLCDSetToggle(IntPtr hLCD);

        [DllImport("BBAppApi.dll", EntryPoint = "BBLCDSetToggleScreen", SetLastError = true)]
        static extern int _BBLCDSetToggleScreen();

        [DllImport("PelbevikMisc.dll", EntryPoint = "SetScreenPower", SetLastError = true)]
        static extern int _SetScreenPower(bool enable);

        [DllImport("PelbevikMisc.dll", EntryPoint = "GetScreenPower", SetLastError = true)]
        static extern int _GetScreenPower(ref bool enable);

        [DllImport("PelbevikMisc.dll", EntryPoint = "GetScreenBacklight", SetLastError = true)]
        static extern int _GetScreenBacklight(bool isAcBright);

        [DllImport("PelbevikMisc.dll", EntryPoint = "SetScreenBacklight", SetLastError = true)]
        static extern int _SetScreenBacklight(bool isAcBright, int nValue);

        #endregion




        #region - Constructor

        /// <summary>
        /// LCD 클래스의 생성자입니다.
        /// </summary>
		public LCD()
		{
            // Only the minor number is tested: version 5.0 gives true and 5.2 gives false, and the
            // major number plays no part.
            if (System.Environment.OSVersion.Version.Minor == 0)
            {
                this.isWindowsCE = true;
            }
            else
            {
                this.isWindowsCE = false;
            }
		}

        #endregion




        #region - Property

        /// <summary>
        /// 배터리 사용 시 LCD의 밝기(0~15)를 지정합니다.
        /// </summary>
        public int BrightnessBattery
        {
            get
            {
                // -1 is returned when no handle is open or the native read fails.
                int nRet = -1;

                if( LCD.hLCD == System.IntPtr.Zero )
                    return nRet;

                try
                {
                    if (this.isWindowsCE == true)
                    {
                        // A nonzero return from BBLCDGetDimm means failure, and whatever it wrote
                        // into nRet is replaced by -1.
                        if (_BBLCDGetDimm(LCD.hLCD, ref nRet) != 0)
                            nRet = -1;
                    }
                    else
                    {
                        // On this path the return value is the level itself, and false selects the
                        // battery setting.
                        nRet = _GetScreenBacklight(false);
                    }
                }
                catch (Exception e)
                {
                    nRet = -1;
                    throw e;
                }
                return nRet;
            }
            set
            {
                int nValue = value;

                // Setting the value while no handle is open is ignored without error.
                if (LCD.hLCD == System.IntPtr.Zero)
                    return;

                // Clamps to 0..15, so 20 becomes 15 and -3 becomes 0.
                if (nValue > 15)
                {
                    nValue = 15;
                }
                else if (nValue < 0)
                {
                    nValue = 0;
                }


                try
                {
                    if (this.isWindowsCE == true)
                    {
                        // On this path there is a single dimming level; BrightnessAC writes the
                        // same one.
                        _BBLCDSetDimm(LCD.hLCD, nValue);
                    }
                    else
                    {
                        _SetScreenBacklight(false, nValue);
                    }
                }
                catch (System.Exception e)
                {
                    throw e;
                }
            }
        }


        /// <summary>
        /// AC Power 사용 시 LCD의 밝기(0~15)를 지정합니다.
        /// </summary>
        public int BrightnessAC
        {
            get
            {
                int nRet = -1;

                if (LCD.hLCD == System.IntPtr.Zero)
                    return nRet;

                try
                {
                    if (this.isWindowsCE == true)
                    {
                        if (_BBLCDGetDimm(LCD.hLCD, ref nRet) != 0)
                            nRet = -1;
                    }
                    else
                    {
                        // Here true selects the AC setting. On the handle path above, the same
                        // BBLCDGetDimm level is returned as for BrightnessBattery.
                        nRet = _GetScreenBacklight(true);
                    }
                }
                catch (Exception e)
                {
                    nRet = -1;
                    throw e;
                }

                return nRet;
            }
            set
            {
                int nValue = value;
                if (LCD.hLCD == System.IntPtr.Zero)
                    return;

                if (nValue > 15)
                {
                    nValue = 15;
                }
                else if (nValue < 0)
                {
                    nValue = 0;
                }

                try
                {
                    if (this.isWindowsCE == true)
                    {
                        _BBLCDSetDimm(LCD.hLCD, nValue);
                    }
                    else
                    {
                        _SetScreenBacklight(true, nValue);
                    }
                }
                catch (System.Exception e)
                {
                    throw e;
                }
            }
        }


        /// <summary>
        /// 강제로 WindwosCE의 설정값을 변경합니다.
        /// </summary>
        public bool IsWindowsCE
        {
            get
            {
                return this.isWindowsCE;
            }
            // Ignored while a handle is open, which keeps Close on the path that Open used.
            set
            {
                if (LCD.hLCD == System.IntPtr.Zero)
                {
                    this.isWindowsCE = value;
                }
            }
        }

        #endregion




        #region - Static 함수

		/// <summary>
        /// CE에서의 LCD의 On/Off 상태를 Toggle합니다.
		/// </summary>
        public static void CEToggleScreen()
        {
            try
            {
                _BBLCDSetToggleScreen();
            }
            catch
            {
                try
                {
                    // With no open handle, it opens one just for this toggle and closes it in
                    // finally. Resetting hLCD to zero there keeps the shared handle from being
                    // left set for the instances.
                    if (LCD.hLCD == System.IntPtr.Zero)
                    {
                        LCD.hLCD = _BBLCDOpen(0);
                        try
                        {
                            _BBLCDSetToggle(LCD.hLCD);
                        }
                        finally
                        {
                            _BBLCDClose(LCD.hLCD);
                            LCD.hLCD = System.IntPtr.Zero;
                        }
                    }
                    else
                    {
                        // Uses the handle that an instance opened and leaves it open.
                        _BBLCDSetToggle(LCD.hLCD);
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }


        /// <summary>
        /// WM에서의 LCD를 ON합니다.
        /// </summary>
        public static void WMScreenOn()
        {
            _SetScreenPower(true);
        }


        /// <summary>
        /// WM에서의 LCD를 OFF합니다.
        /// </summary>
        public static void WMScreenOff()
        {
            _SetScreenPower(false);
        }

        #endregion




		#region - family 함수

        /// <summary>
        /// LCD에 대한 핸들을 Release합니다.
        /// </summary>
        void IDisposable.Dispose()
        {
			try{ this.Close(); } catch{}
        }


		/// <summary>
		/// LCD에 대한 핸들을 Acquire합니다.
		/// </summary>
		/// <returns>성공여부</returns>
        public Boolean Open()
        {
            bool bRet = false;

            if (hLCD != System.IntPtr.Zero) return bRet;

            try
            {
                if (this.isWindowsCE == true)
                {
                    hLCD = _BBLCDOpen(0);
                    if (hLCD == System.IntPtr.Zero)
                    {
                        bRet = false;
                    }
                    else
                    {
                        bRet = true;
                    }
                }
                else
                {
                    // No native open happens on this path. The value 1 only makes hLCD nonzero, so
                    // the zero checks in the properties and in Close treat the LCD as open.
                    hLCD = new IntPtr(1);
                    bRet = true;
                }
                // Cleared after a successful attempt, so a later Open may fall back again.
                this.isChanged = false;
            }
            catch (Exception e)
            {
                // On the first exception, the path is flipped and Open retries once through
                // recursion; the setter takes effect because hLCD is still zero. For example, if
                // isWindowsCE is true and BBLCDOpen throws, the retry takes the non-CE branch,
                // sets hLCD to 1 and returns true. An exception in the retry is rethrown.
                if (this.isChanged == false)
                {
                    this.IsWindowsCE = !this.IsWindowsCE;
                    this.isChanged = true;
                    bRet = Open();
                }
                else
                {
                    bRet = false;
                    throw e;
                }
            }

            return bRet;
        }


		/// <summary>
		/// LCD에 대한 핸들을 Release합니다.
		/// </summary>
		/// <returns>성공여부</returns>
        public Boolean Close()
        {
            bool bRet = false;

            if (hLCD == System.IntPtr.Zero) return bRet;

            try
            {
                if (this.isWindowsCE == true)
                {
                    if (_BBLCDClose(hLCD) == 0)
                    {
                        hLCD = System.IntPtr.Zero;
                        bRet = true;
                    }
                    else
                    {
                        bRet = false;
                    }
                }
                else
                {
                    hLCD = System.IntPtr.Zero;
                    bRet = true;
                }
            }
            catch (Exception e)
            {
                bRet = false;
                throw e;
            }

            return bRet;
        }

        #endregion
	}
}
