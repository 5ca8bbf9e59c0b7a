/*
 * Tests the card reader, LED and vibrator wrappers against the simulated device, whose device
 * entry is seeded with five LEDs before every test. Card-read events can arrive on another thread,
 * so the handler adds them to the shared cards list under a lock. Swipe then polls Device.WaitFor
 * until that list grows and returns the newest event. The LED and vibrator tests read nled.state,
 * whose keys are zero-based LED indexes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Pelbevik.TELVINIA;
using Xunit;

namespace SdkTests
{
    public class TelviniaTests
    {
        public TelviniaTests()
        {
            Device.Reset();
            Device.Put("device", "led_count=5\n");
        }

        /// <summary>
        /// Holds every CardRead event raised during the current test. A fresh test instance starts
        /// with an empty list.
        /// </summary>
        readonly List<CardReadEventArgs> cards = new List<CardReadEventArgs>();

        CardReadEventArgs Swipe(string data)
        {
            // The count is taken before the swipe, so only an event added after it satisfies the
            // wait.
            int before = cards.Count;
            Device.Put("swipe", data);
            Assert.True(Device.WaitFor(() => cards.Count > before));
            return cards[cards.Count - 1];
        }

        CardReader OpenReader()
        {
            CardReader reader = new CardReader();
            // The lock guards the list because the event may be raised off the test thread.
            reader.CardRead += (sender, e) => { lock (cards) cards.Add(e); };
            Assert.True(reader.Open());
            return reader;
        }

        [Fact]
        public void CardReaderRaisesCardReadOncePerSwipeUntilClosed()
        {
            CardReader reader = OpenReader();
            Assert.True(reader.isOpen);
            // Tracks are separated by \x02, and each starts with its number and a semicolon. The
            // event strips that prefix from each track and keeps the whole string as RawData.
            string raw = "\x02" + "1;4111111111111111^CARDHOLDER^2512\x02" + "2;4111111111111111=2512\x02" + "3;0123";
            CardReadEventArgs card = Swipe(raw);
            Assert.Equal(new[] { raw, "4111111111111111^CARDHOLDER^2512", "4111111111111111=2512", "0123" },
                new[] { card.RawData, card.TrackData1, card.TrackData2, card.TrackData3 });
            // The pause gives a duplicate event from the same swipe time to arrive, so Single can
            // catch it.
            Thread.Sleep(100);
            Assert.Single(cards);

            reader.Close();
            Assert.False(reader.isOpen);
            // After Close a swipe must raise nothing; the longer pause gives any stray event time
            // to appear.
            Device.Put("swipe", raw);
            Thread.Sleep(200);
            Assert.Single(cards);
            reader.Dispose();
        }

        [Fact]
        public void TrackSplitWithMissingTracksAndBlankParts()
        {
            CardReader reader = OpenReader();
            try
            {
                // Tracks absent from the data come back as empty strings.
                CardReadEventArgs card = Swipe("\x02" + "2;5555=2601");
                Assert.Equal(new[] { "", "5555=2601", "" }, new[] { card.TrackData1, card.TrackData2, card.TrackData3 });
                // The blank part and the empty part after the trailing separator fill no track;
                // only track 3 is set.
                card = Swipe("\x02 \x02" + "3;77\x02");
                Assert.Equal(new[] { "", "", "77" }, new[] { card.TrackData1, card.TrackData2, card.TrackData3 });
            }
            finally
            {
                reader.Close();
            }
        }

        [Fact]
        public void LedTurnsOnBlinksAndTurnsOffAfterTheGivenTime()
        {
            LED led = new LED();
            // LED2 is recorded under led1, and LED1 under led0.
            led.Led = LED.LedKinds.LED2;
            led.LedType = LED.LedTypes.Blink;
            led.TurnOn();
            Assert.Equal("blink", Device.Value("nled.state", "led1"));
            led.TurnOff();
            Assert.Equal("off", Device.Value("nled.state", "led1"));

            led.Led = LED.LedKinds.LED1;
            led.LedType = LED.LedTypes.On;
            // With a time, TurnOn switches the LED on and later switches it off by itself, so both
            // states are awaited.
            led.TurnOn(200);
            Assert.True(Device.WaitFor(() => Device.Value("nled.state", "led0") == "on"));
            Assert.True(Device.WaitFor(() => Device.Value("nled.state", "led0") == "off"));
        }

        [Fact]
        public void VibratorIsTheLastLed()
        {
            // With led_count=5, led4 is the last index, and that is the one the vibrator drives.
            Vibrator vibrator = new Vibrator();
            vibrator.Vibrate();
            Assert.Equal("on", Device.Value("nled.state", "led4"));
            vibrator.Stop();
            Assert.Equal("off", Device.Value("nled.state", "led4"));
            vibrator.VibrationType = Vibrator.VibrationTypes.Blink;
            vibrator.Vibrate(100);
            Assert.True(Device.WaitFor(() => Device.Value("nled.state", "led4") == "blink"));
            Assert.True(Device.WaitFor(() => Device.Value("nled.state", "led4") == "off"));
        }
    }
}
