/*
 * Checks the logging helpers and the LCD class against the stub folder: logs are read back as
 * whole files, and LCD settings through the key=value file lcd.state. The constructor empties the
 * folder before each test.
 */
using System;
using System.IO;
using Pelbevik.Misc.Control;
using Pelbevik.Misc.Log;
using Xunit;

namespace SdkTests
{
    public class MiscTests
    {
        public MiscTests() { Device.Reset(); }

        [Fact]
        public void FileLogAppendsOrCreatesWithEachDateFilter()
        {
            string file = Path.Combine(Device.Dir, "log.txt");
            // true replaces the file, so the second call removes "old" and only "first" remains;
            // false appends.
            FileLog.WriteLogLine(file, "old", FileLog.DateFilter.Nothing, true);
            FileLog.WriteLogLine(file, "first", FileLog.DateFilter.Nothing, true);
            FileLog.WriteLogLine(file, "dated", FileLog.DateFilter.Date, false);
            FileLog.WriteLogLine(file, "timed", FileLog.DateFilter.Time, false);
            FileLog.WriteLog(file, "both", FileLog.DateFilter.Date_N_Time, false);
            // The one-argument WriteLog reuses the last file and filter, so this text gets its own
            // date-and-time prefix; the two spaces are the prefix separator plus the message's
            // own.
            FileLog.WriteLog(" and more");
            Assert.Matches(@"^first\n\[\d{4}-\d\d-\d\d\] dated\n\[\d\d:\d\d:\d\d\] timed\n" +
                           @"\[\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\] both\[\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\]  and more$",
                           File.ReadAllText(file));
            FileLog.WriteLogLine(file, "new", FileLog.DateFilter.Nothing, true);
            // Likewise reuses the file and the Nothing filter of the call before, so "kept"
            // follows "new" with no prefix.
            FileLog.WriteLogLine("kept");
            Assert.Equal("new\nkept\n", File.ReadAllText(file));
        }

        [Fact]
        public void RetailMsgWritesWithAndWithoutCategoryUnlessTheConditionIsFalse()
        {
            RetailMsg.Write("a");
            RetailMsg.Write(1, "CAT");
            RetailMsg.WriteIf(true, "b", "CAT");
            RetailMsg.WriteIf(false, "hidden");
            RetailMsg.WriteLine("c");
            RetailMsg.WriteLine("d", "CAT");
            RetailMsg.WriteLineIf(true, 7);
            RetailMsg.WriteLineIf(false, "hidden", "CAT");
            // The percent sign must come out as written.
            RetailMsg.WriteLine("50% off", "CAT");
            Assert.Equal("aCAT: 1CAT: bc\r\nCAT: d\r\n7\r\nCAT: 50% off\r\n", Device.Get("debug.log"));
        }

        [Fact]
        public void LcdOnWindowsMobileClampsTheBacklightAndSwitchesTheScreen()
        {
            LCD lcd = new LCD();
            lcd.IsWindowsCE = false;
            // Reads -1 until Open.
            Assert.Equal(-1, lcd.BrightnessBattery);
            Assert.True(lcd.Open());
            lcd.BrightnessBattery = 20;
            // Values are clamped to 0..15: 20 becomes 15 and -3 becomes 0.
            lcd.BrightnessAC = -3;
            Assert.Equal(15, lcd.BrightnessBattery);
            Assert.Equal(0, lcd.BrightnessAC);
            LCD.WMScreenOff();
            Assert.Equal("off", Device.Value("lcd.state", "screen"));
            LCD.WMScreenOn();
            Assert.Equal("on", Device.Value("lcd.state", "screen"));
            Assert.True(lcd.Close());
            Assert.False(lcd.Close());
        }

        [Fact]
        public void LcdOnWindowsCEGoesThroughTheDimmerAndTogglesTheScreen()
        {
            LCD lcd = new LCD();
            lcd.IsWindowsCE = true;
            Assert.True(lcd.Open());
            lcd.IsWindowsCE = false;                // ignored while open
            Assert.True(lcd.IsWindowsCE);
            lcd.BrightnessAC = 40;
            // On Windows CE the AC value goes to the dimmer key, clamped the same way, so 40 is
            // stored as 15.
            Assert.Equal("15", Device.Value("lcd.state", "dimm"));
            lcd.BrightnessBattery = 7;
            Assert.Equal(7, lcd.BrightnessBattery);
            // The battery value reads back as set while backlight_battery stays 0.
            Assert.Equal("0", Device.Value("lcd.state", "backlight_battery"));
            LCD.CEToggleScreen();
            Assert.Equal("off", Device.Value("lcd.state", "screen"));
            Assert.True(lcd.Close());
            Assert.Equal("0", Device.Value("lcd.state", "open"));
            // Runs after Close and is checked only in that it does not throw.
            LCD.CEToggleScreen();
        }
    }
}
