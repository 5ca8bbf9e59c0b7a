/*
 * Wraps a native multi-stage LED driver. Open obtains a handle from the driver and stores it in
 * hMultiLED, which IsOpen reads and Close releases and clears. TurnOn and TurnOff pass an LED_NO
 * bit mask straight to the driver's on and off calls, where bits 0x01 to 0x08 select LEDs 1 to 4.
 * Each public method turns native results and any thrown exception into a bool instead of
 * throwing, so callers check the return value.
 */
using System;

namespace Pelbevik.Device
{
    /// <summary>
    /// 多段ＬＥＤを制御する。
    /// </summary>
    public class MultiLED
    {
        /// <summary>
        /// 多段ＬＥＤを制御するハンドル
        /// </summary>
        private IntPtr hMultiLED = IntPtr.Zero;

        /// <summary>
        /// ＬＥＤ番号
        /// </summary>
        [Flags]
        public enum LED_NO
        {
            /// <summary>
            /// ＬＥＤを点灯しない
            /// </summary>
            LED_NONE = 0x00,

            /// <summary>
            /// ＬＥＤ１
            /// </summary>
            LED_1 = 0x01,

            /// <summary>
            /// ＬＥＤ２
            /// </summary>
            LED_2 = 0x02,

            /// <summary>
            /// ＬＥＤ３
            /// </summary>
            LED_3 = 0x04,

            /// <summary>
            /// ＬＥＤ４
            /// </summary>
            LED_4 = 0x08,

            /// <summary>
            /// 全ＬＥＤ
            /// </summary>
            LED_ALL = 0x0F
        }

        #region 未公開API

        /// <summary>
        /// 多段ＬＥＤのハンドルを得る
        /// </summary>
        /// 
        /// <returns>多段ＬＥＤのハンドル</returns>
        [System.Runtime.InteropServices.DllImport("bbappapi.dll", EntryPoint = "BBPED_LedOpen")]
        private static extern IntPtr _BBPED_LedOpen();

        /// <summary>
        /// 多段ＬＥＤのハンドルを閉じる
        /// </summary>
        /// 
        /// <param name="hLED">多段ＬＥＤのハンドル</param>
        [System.Runtime.InteropServices.DllImport("bbappapi.dll", EntryPoint = "BBPED_LedClose")]
        private static extern void _BBPED_LedClose(IntPtr hLED);

        /// <summary>
        /// 多段ＬＥＤを点灯する
        /// </summary>
        /// 
        /// <param name="nled">多段ＬＥＤ番号</param>
        [System.Runtime.InteropServices.DllImport("bbappapi.dll", EntryPoint = "BBPED_LedOn")]
        private static extern int _BBPED_LedOn(int nled);

        /// <summary>
        /// 多段ＬＥＤを消灯する
        /// </summary>
        /// 
        /// <param name="nled">多段ＬＥＤ番号</param>
        [System.Runtime.InteropServices.DllImport("bbappapi.dll", EntryPoint = "BBPED_LedOff")]
        private static extern int _BBPED_LedOff(int nled);
        #endregion // 未公開API

        #region 公開メソッド

        /// <summary>
        /// 多段ＬＥＤを使える状態にする（点灯状態は初期化しない）
        /// </summary>
        /// 
        /// <returns>読出しに成功したら true、そうでないなら false。</returns>
        public bool Open()
        {
            // Opens without a reset, so the LEDs keep whatever state the driver already has.
            return this.Open(false);
        }

        /// <summary>
        /// 多段ＬＥＤを使える状態にする
        /// </summary>
        /// 
        /// <param name="reset">点灯状態を初期化するなら true。</param>
        /// 
        /// <returns>読出しに成功したら true、そうでないなら false。</returns>
        public bool Open(bool reset)
        {
            bool bResult = false;

            // A second Open on an already-open instance returns false and keeps the existing
            // handle; call Close first to reopen.
            if (this.hMultiLED != IntPtr.Zero)
            {
                return (bResult);
            }
            try
            {
                this.hMultiLED = _BBPED_LedOpen();
                // Both zero and -1 (an all-ones pointer value) are treated as an invalid handle
                // from the driver.
                if ((this.hMultiLED == IntPtr.Zero) ||
                    (this.hMultiLED.ToInt32() == -1))
                {
                    // Stored back as zero so that IsOpen stays false after a failed open.
                    this.hMultiLED = IntPtr.Zero;
                    bResult = false;
                }
                else
                {
                    bResult = true;
                    if (reset)
                    {
                        // LED_ALL is 0x0F, the bits for LEDs 1 to 4, so this turns all four off;
                        // its return value is ignored, so Open still returns true if the reset
                        // fails.
                        _BBPED_LedOff((int)LED_NO.LED_ALL);
                    }
                }
            }
            catch
            {
                // Any exception from the native calls, such as the DLL or entry point not being
                // found, is reported as false.
                bResult = false;
            }
            return (bResult);
        }

        /// <summary>
        /// 指定した多段LEDを点灯させる
        /// </summary>
        /// 
        /// <param name="led">点灯する多段ＬＥＤ番号</param>
        /// 
        /// <returns>操作に成功したら true、そうでないなら false。</returns>
        public bool TurnOn(LED_NO led)
        {

            // The mask is passed as is, so LED_1 | LED_3 gives 0x05 and affects LEDs 1 and 3
            // together; the driver call takes only this number, not the stored handle.
            bool bResult = false;

            try
            {
                int cRes = 0;
                int lednum = 0;

                // Enum値からintへの明示的キャストが必要
                lednum = (int)led;

                // OFF LED
                cRes = _BBPED_LedOff(lednum);
                // ON LED
                cRes = _BBPED_LedOn(lednum);

                // The selected LEDs are first turned off and then on; cRes holds only the LedOn
                // result because the LedOff value is overwritten, and any nonzero return counts as
                // success.
                bResult = cRes != 0;
            }
            catch
            {
                bResult = false;
            }

            return (bResult);
        }

        /// <summary>
        /// 指定した多段LEDを消灯させる
        /// </summary>
        /// <returns>操作に成功したら true、そうでないなら false。</returns>
        public bool TurnOff(LED_NO led)
        {

            bool bResult = false;

            try
            {
                int cRes = 0;
                int lednum = 0;

                // Enum値からintへの明示的キャストが必要
                lednum = (int)led;

                // OFF LED
                cRes = _BBPED_LedOff(lednum);

                // A nonzero return from LedOff counts as success; LED_NONE passes 0, so the
                // outcome is left to the driver.
                bResult = cRes != 0;
            }
            catch
            {
                bResult = false;
            }

            return (bResult);
        }

        /// <summary>
        /// 多段ＬＥＤコントロールを閉じる
        /// </summary>
        /// 
        /// <returns>操作に成功したら true、そうでないなら false。</returns>
        public bool Close()
        {
            bool bResult = false;

            // Closing an instance that was never opened, or is already closed, returns false and
            // makes no native call.
            if (this.hMultiLED == IntPtr.Zero)
            {
                return (bResult);
            }
            try
            {
                _BBPED_LedClose(this.hMultiLED);
                // Cleared after closing so that IsOpen turns false and Open can obtain a new
                // handle.
                this.hMultiLED = IntPtr.Zero;
                bResult = true;
            }
            catch
            {
                // If LedClose throws, the handle stays stored, so IsOpen still reports true.
                bResult = false;
            }

            return (bResult);
        }

        /// <summary>
        /// 多段ＬＥＤが利用可能であることを取得する
        /// </summary>
        ///
        /// <value>多段ＬＥＤが利用可能である場合は true、そうではないなら false。</value>
        public bool IsOpen
        {
            // True only between a successful Open and Close; the value comes from the stored
            // handle, not from a query of the device.
            get { return (this.hMultiLED != IntPtr.Zero); }
        }
        #endregion // 公開メソッド

    }
}
