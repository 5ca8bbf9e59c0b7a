/*
 * Checks the system-information, power and key-mapping wrappers against a simulated device. Each
 * test seeds named entries with Device.Put, calls the wrapper, then checks what it returned or
 * what it wrote back, read through Device.Value, Device.Get and the events.log entry. The adapter
 * test compares against the live network stack through NetworkInterface instead. xUnit builds a
 * new instance for each test, so the constructor's Device.Reset clears the device before every
 * test seeds its own entries.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Cydevik.KeyMapping;
using Pelbevik.System.Info;
using Pelbevik.System.Power;
using Xunit;

namespace SdkTests
{
    public class SystemTests
    {
        public SystemTests() { Device.Reset(); }

        [Fact]
        public void AdaptersAreThisMachinesInterfacesWithTheirAddresses()
        {
            AdapterInfo.IP_ADAPTER_INFO[] adapters = AdapterInfo.Adapters;
            // Only interfaces with at least one IPv4 unicast address are expected. Names are
            // sorted on both sides, so the order either source lists them in does not matter.
            var expected = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.GetIPProperties().UnicastAddresses.Any(a => a.Address.AddressFamily == AddressFamily.InterNetwork));
            Assert.Equal(expected.Select(n => n.Name).OrderBy(n => n), adapters.Select(a => a.AdapterName).OrderBy(n => n));

            // Single fails if there is no loopback adapter or more than one, so exactly one is
            // required.
            AdapterInfo.IP_ADAPTER_INFO lo = adapters.Single(a => a.Type == AdapterInfo.ADAPTER_TYPE.LOOPBACK);
            Assert.Equal("127.0.0.1", lo.CurrentIpAddress.IpAddress);
            Assert.Equal("255.0.0.0", lo.CurrentIpAddress.IpMask);
            // The loopback adapter reports an all-zero hardware address in colon-separated form.
            Assert.Equal("00:00:00:00:00:00", lo.Address);
            Assert.Contains("127.0.0.1 (255.0.0.0)", lo.ToString());
            foreach (AdapterInfo.IP_ADAPTER_INFO adapter in adapters)
            {
                Assert.Contains(adapter.IpAddressList, a => a.IpAddress == adapter.CurrentIpAddress.IpAddress);
                // PhysicalAddress.ToString has no separators, so the colons are stripped from
                // Address before the two are compared.
                if (adapter.Type != AdapterInfo.ADAPTER_TYPE.LOOPBACK)
                    Assert.Equal(NetworkInterface.GetAllNetworkInterfaces().Single(n => n.Name == adapter.AdapterName)
                    .GetPhysicalAddress().ToString(), adapter.Address.Replace(":", ""));
            }
        }

        [Fact]
        public void PelbevikInfoReadsTheDeviceOrSaysItCannot()
        {
            // Serial, rewrite count, platform and version are seeded and read back unchanged. No
            // Bluetooth entry is seeded, so BluetoothID gives its fixed failure text and
            // BtIDRewriteCount gives 0. The manufacturer value is seeded but is still expected to
            // come back as the failure text.
            Device.Put("device", "serial=PV1234567\nserial_rewrite=2\nplatform=PV-H300\nversion=2.10.4\n" +
                                 "manufacturer=A manufacturer name too long for the buffer\n");
            Assert.Equal("PV1234567", PelbevikInfo.Serial);
            Assert.Equal(2, PelbevikInfo.SerialRewriteCount);
            Assert.Equal("PV-H300", PelbevikInfo.PlatformID);
            Assert.Equal("2.10.4", PelbevikInfo.Version);
            Assert.Equal("Cannot get Bluetooth ID", PelbevikInfo.BluetoothID);
            Assert.Equal(0, PelbevikInfo.BtIDRewriteCount);
            Assert.Equal("Cannot get Manufacture ID", PelbevikInfo.ManufactureID);
        }

        [Fact]
        public void PowerStatusComesFromTheDeviceAndTheStateIsRecorded()
        {
            Device.Put("device", "ac_line=0\nbattery_flag=1\nbattery_percent=81\nbattery_voltage=3900\n" +
                                 "battery_temperature=31\nbattery_chemistry=4\n");
            PowerMgr.SYSTEM_POWER_STATUS_EX2 status = new PowerMgr.SYSTEM_POWER_STATUS_EX2();
            // Each seeded key sets one field: ac_line=0 gives OFFLINE, battery_flag=1 gives HIGH
            // and battery_chemistry=4 gives LION. Percent, voltage and temperature pass through as
            // numbers.
            Assert.True(PowerMgr.GetSystemPowerStatus(true, ref status));
            Assert.Equal(PowerMgr.ACLINE_STATUS.OFFLINE, status.ACLineStatus);
            Assert.Equal(PowerMgr.BATTERY_FLAG.HIGH, status.BatteryFlag);
            Assert.Equal(81, status.BatteryLifePercent);
            Assert.Equal(3900u, status.BatteryVoltage);
            Assert.Equal(31u, status.BatteryTemperature);
            Assert.Equal(PowerMgr.BATTERY_CHEMISTRY.LION, status.BatteryChemistry);

            Assert.True(PowerMgr.SetSystemPowerState(PowerMgr.POWER_STATE.SUSPEND));
            // SetSystemPowerState is checked by the hex string recorded under power.state for
            // SUSPEND.
            Assert.Equal("0x00200000", Device.Value("power.state", "state"));
        }

        [Fact]
        public void KeyMappingSetsSavesSignalsAndRestoresTheDefault()
        {
            // Each default-map line holds a name, a hex code and a type. Index 2 is SCAN, so
            // GetKeyData(2) yields VK_BAR, the repeat type (2 in the map) and the name "SCAN".
            Device.Put("keymap.default", "F1 0x70 1\nF2 0x71 1\nSCAN 0x3C 2\nSIDE 0x30 1\n");
            BBKeyMapping keys = new BBKeyMapping();
            Assert.True(keys.Init());
            Assert.Equal(4, keys.GetKeyCount());
            ushort code = 0, type = 0;
            System.Text.StringBuilder name = new System.Text.StringBuilder(32);
            // The builder's capacity of 32 is passed as the name buffer size.
            Assert.True(keys.GetKeyData(2, ref code, ref type, name, name.Capacity));
            Assert.Equal(new object[] { BBKeyCode.VK_BAR, BBKeyType.KEY_TYPE_REPEAT, "SCAN" }, new object[] { code, type, name.ToString() });

            // Changing index 3 (SIDE) saves the whole map under keymap, with the new code and type
            // 2 in the same line format. It also logs exactly one LOAD_KEY_MAP event.
            Assert.True(keys.SetKeyData(3, BBKeyCode.VK_F, BBKeyType.KEY_TYPE_REPEAT));
            keys.GetKeyData(3, ref code, ref type, name, name.Capacity);
            Assert.Equal(new object[] { BBKeyCode.VK_F, BBKeyType.KEY_TYPE_REPEAT }, new object[] { code, type });
            Assert.Contains("SIDE 0x46 2", Device.Get("keymap"));
            Assert.Equal("LOAD_KEY_MAP set\n", Device.Get("events.log"));

            // Restoring the default reloads keymap.default. Index 3 then holds SIDE's seeded code
            // 0x30, which reads back as VK_0.
            Assert.True(keys.SetDefaultKey());
            keys.GetKeyData(3, ref code, ref type, name, name.Capacity);
            Assert.Equal(BBKeyCode.VK_0, code);
            Assert.True(keys.Close());
        }
    }
}
