/*
 * Drives the device classes against the stub folder: each test seeds the files the device would
 * report, opens one class, operates it, closes it, and reads back the key=value state files the
 * class writes. Calls made while a class is closed are checked to fail with false, null or an
 * empty value. The buzzer, PED and IC reader tests also check how enum values map to the numbers
 * the stub records.
 */
using System;
using System.Linq;
using Pelbevik.Device;
using Xunit;

namespace SdkTests
{
    public class DeviceTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test: it empties
        /// the folder, then writes the sensor axes, PED type and version strings into the device
        /// file, and an answer-to-reset plus one scripted reply into the first IC slot's file.
        /// </summary>
        public DeviceTests()
        {
            Device.Reset();
            Device.Put("device", "gsensor=12,-5,980\nped_type=5\nic_version=IC 1.04\nemv_version=EMV 4.3\n");
            Device.Put("icslot0", "ATR=3B 02 14 50\n00A40400=6F 03 84 01 A0 90 00\n");
        }

        static string State(string file, string key) { return Device.Value(file, key); }

        [Fact]
        public void BuzzerSoundsWhileOpen()
        {
            Buzzer buzzer = new Buzzer();
            Assert.True(buzzer.Open());
            Assert.True(buzzer.IsOpen);
            Assert.True(buzzer.Sound(Buzzer.BUZZER_TYPE.HIGH_MI, 3));
            Assert.Equal(new[] { "1", "3" }, new[] { State("buzzer.state", "tone"), State("buzzer.state", "interval") });
            Assert.True(buzzer.Close());
            Assert.False(buzzer.IsOpen);
            Assert.False(buzzer.Sound(Buzzer.BUZZER_TYPE.LOW_FA, 1));
        }

        [Fact]
        public void BuzzerTypeMapping()
        {
            Buzzer buzzer = new Buzzer();
            buzzer.Open();
            // OFF gives tone 3 and MID_RE tone 4, while the undefined value 0x0A gives the same
            // tone 3 as OFF; ToArray runs the query, so each Sound and read happen in that order.
            var tones = new[] { Buzzer.BUZZER_TYPE.OFF, Buzzer.BUZZER_TYPE.MID_RE, (Buzzer.BUZZER_TYPE)0x0A }
                .Select(type => { buzzer.Sound(type, 1); return State("buzzer.state", "tone"); });
            Assert.Equal(new[] { "3", "4", "3" }, tones.ToArray());
            buzzer.Close();
        }

        [Fact]
        public void GSensorReadsTheAxes()
        {
            GSensor sensor = new GSensor();
            int x = 0, y = 0, z = 0;
            Assert.True(sensor.Open());
            Assert.True(sensor.IsOpened);
            Assert.True(sensor.GetData(ref x, ref y, ref z));
            Assert.Equal(new[] { 12, -5, 980 }, new[] { x, y, z });
            Assert.True(sensor.Close());
            Assert.False(sensor.IsOpened);
            Assert.False(sensor.GetData(ref x, ref y, ref z));
        }

        [Fact]
        public void MultiLedTurnsCombinedLedsOnAndOff()
        {
            MultiLED leds = new MultiLED();
            Assert.True(leds.Open());
            Assert.True(leds.TurnOn(MultiLED.LED_NO.LED_ALL));
            Assert.True(leds.Close());
            // All four LEDs were on before Close, so led4 reading off shows that Open(true) starts
            // with every LED off.
            Assert.True(leds.Open(true));
            Assert.Equal("off", State("multiled.state", "led4"));
            Assert.True(leds.TurnOn(MultiLED.LED_NO.LED_1 | MultiLED.LED_NO.LED_3));
            Assert.Equal(new[] { "on", "off", "on", "off" }, new[] { "led1", "led2", "led3", "led4" }.Select(l => State("multiled.state", l)));
            Assert.True(leds.TurnOff(MultiLED.LED_NO.LED_1));
            Assert.Equal("off", State("multiled.state", "led1"));
            Assert.True(leds.Close());
            Assert.False(leds.IsOpen);
            Assert.False(leds.TurnOn(MultiLED.LED_NO.LED_2));
        }

        [Fact]
        public void PedPowerAndModuleType()
        {
            Assert.True(PED.SetPower(true));
            Assert.Equal("on", State("ped.state", "power"));
            Assert.Equal(PED.PED_TYPE.B1, PED.Type);
        }

        [Fact]
        public void PedModuleTypeMapping()
        {
            var types = new[] { "0", "1", "4", null }.Select(t =>
            {
                // Each pass rewrites the device file and PED.Type reads it anew: 0 gives A, 1
                // gives C1, while 4 and a file with no ped_type line both give UNKNOWN.
                Device.Put("device", t == null ? "" : "ped_type=" + t + "\n");
                return PED.Type;
            }).ToArray();
            Assert.Equal(new[] { PED.PED_TYPE.A, PED.PED_TYPE.C1, PED.PED_TYPE.UNKNOWN, PED.PED_TYPE.UNKNOWN }.Cast<int>(), types.Cast<int>());
        }

        /// <summary>
        /// Builds an ISO 7816 SELECT command: header bytes 00 A4 04 00, an Lc of 7, and the seven
        /// data bytes at the front of a 512-byte buffer.
        /// </summary>
        static ICReader.APDU_SEND Select()
        {
            ICReader.APDU_SEND send = new ICReader.APDU_SEND();
            send.Command = new byte[] { 0x00, 0xA4, 0x04, 0x00 };
            send.Lc = 7;
            send.DataIn = new byte[512];
            new byte[] { 0xA0, 0, 0, 0, 0x03, 0x10, 0x10 }.CopyTo(send.DataIn, 0);
            return send;
        }

        [Fact]
        public void ICReaderPowersACardAndExchangesApdus()
        {
            ICReader reader = new ICReader();
            Assert.Null(reader.PowerOn(ICReader.ICSAM_SLOT.IC_CARD, new byte[0]));
            Assert.False(reader.SendCommand(ICReader.ICSAM_SLOT.IC_CARD, Select()));
            Assert.True(reader.Open());
            try
            {
                Assert.Equal(new byte[] { 0x3B, 0x02, 0x14, 0x50 }, reader.PowerOn(ICReader.ICSAM_SLOT.IC_CARD, new byte[0]).Take(4));
                Assert.Equal(new byte[] { 1, 1 }, reader.GetStatus(ICReader.ICSAM_SLOT.IC_CARD).Take(2));
                Assert.True(reader.SendCommand(ICReader.ICSAM_SLOT.IC_CARD, Select()));
                // The reader logs each command to icreader.state as the slot, the four header
                // bytes in hex, and Lc.
                Assert.Contains("command slot0=00A40400 lc=7", Device.Get("icreader.state"));
                // The reply is the scripted line for 00A40400 in the slot file: its last two bytes
                // become SWA and SWB and the five bytes before them become DataOut, so LenOut is
                // 5.
                ICReader.APDU_RESP resp = reader.ReceiveResponse();
                Assert.Equal(5, resp.LenOut);
                Assert.Equal(new byte[] { 0x6F, 0x03, 0x84, 0x01, 0xA0 }, resp.DataOut.Take(5));
                Assert.Equal(new[] { 0x90, 0x00 }, new int[] { resp.SWA, resp.SWB });

                Assert.Equal(new byte[] { 0xFF, 0x10, 0x13, 0xFC }, reader.ChangePPS(ICReader.ICSAM_SLOT.IC_CARD, new byte[] { 0xFF, 0x10, 0x13, 0xFC }).Take(4));
                Assert.NotNull(reader.ChangeBaudRate(ICReader.BAUD_RATE.BAUD_38400));
                Assert.NotNull(reader.SetDefType(ICReader.ICSAM_SLOT.SAM1, ICReader.CARD_TYPE.STANDARD));
                Assert.NotNull(reader.SetDefType(ICReader.ICSAM_SLOT.IC_CARD, ICReader.CARD_TYPE.MICROPROC));
                Assert.NotNull(reader.SelectSlotMode(ICReader.ICSAM_SLOT.SAM2, new byte[] { 1 }));
                Assert.NotNull(reader.SetSlotIOMode(true, 2));
                // slot0 shows the type set for IC_CARD with MICROPROC while powered on, slot1 the
                // type from STANDARD for SAM1, and slot2 the mode 1 given to SAM2.
                Assert.Equal(new[] { "38400", "power:on type:13 mode:0", "power:off type:2 mode:0", "power:off type:0 mode:1" },
                    new[] { "baudrate", "slot0", "slot1", "slot2" }.Select(k => State("icreader.state", k)));
                Assert.Equal("IC 1.04", reader.ICVersion);
                Assert.Equal("EMV 4.3", reader.EMVVersion.TrimEnd('\0'));

                Assert.NotNull(reader.PowerDown(ICReader.ICSAM_SLOT.IC_CARD));
                Assert.Equal("power:off type:13 mode:0", State("icreader.state", "slot0"));
                Assert.False(reader.Open());
            }
            finally
            {
                Assert.True(reader.Close());
            }
            Assert.Equal("", reader.ICVersion);
            Assert.Null(reader.GetStatus(ICReader.ICSAM_SLOT.SAM1));
        }

        [Fact]
        public void ApduFramingAndSlotsWithoutACard()
        {
            ICReader reader = new ICReader();
            reader.Open();
            try
            {
                reader.PowerOn(ICReader.ICSAM_SLOT.IC_CARD, new byte[0]);
                Assert.Equal(-1, reader.ReceiveResponse(100).LenOut);
                // A raw frame of 11 bytes in all: two bytes holding that length, low byte first;
                // the four header bytes; a two-byte Lc of 1; the single data byte; and two more
                // bytes.
                byte[] raw = new byte[] { 11, 0, 0x00, 0xB0, 0x00, 0x00, 1, 0, 0x42, 0x10, 0x00 };
                Assert.True(reader.SendRawCommand(ICReader.ICSAM_SLOT.IC_CARD, raw));
                Assert.Contains("command slot0=00B00000 lc=1", Device.Get("icreader.state"));
                // 00B00000 has no scripted line in the slot file, and the raw answer is a two-byte
                // length of 2 followed by the two status bytes 6D 00.
                Assert.Equal(new byte[] { 2, 0, 0x6D, 0x00 }, reader.ReceiveRawResponse(100).Take(4));

                // SAM3 holds no card: commands fail, the status is two zero bytes, and PowerOn
                // gives zeros instead of an ATR.
                Assert.False(reader.SendCommand(ICReader.ICSAM_SLOT.SAM3, Select()));
                Assert.Equal(new byte[] { 0, 0 }, reader.GetStatus(ICReader.ICSAM_SLOT.SAM3).Take(2));
                Assert.Equal(new byte[4], reader.PowerOn(ICReader.ICSAM_SLOT.SAM3, new byte[0]).Take(4));
            }
            finally
            {
                reader.Close();
            }
        }
    }
}
