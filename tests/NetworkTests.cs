/*
 * Exercises the connection classes against the stub: the constructor lists one reachable host in
 * networks and two phonebook entries. Each test connects, waits through WaitFor for a status
 * reported through OnStatusChanged, then checks status, events and state files. Handlers lock the
 * list because events may arrive from another thread. The last test also checks the static
 * BBConnMgrCSDll table, which every caller shares, and how its disconnect reaches a Ras
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BBConnMgrCSDll;
using Pelbevik.Network.Modem;
using Xunit;

namespace SdkTests
{
    public class NetworkTests
    {
        public NetworkTests()
        {
            Device.Reset();
            Device.Put("networks", "intranet.example\n");
            // Each phonebook line is entry|device type|device name; the Ras tests read the device
            // name back from it.
            Device.Put("phonebook", "work|modem|Hayes Modem\nbackup|direct|Serial Cable\n");
        }

        [Fact]
        public void ConnMgrConnectsReportsAndDisconnects()
        {
            List<ConnMgr.CM_Status> events = new List<ConnMgr.CM_Status>();
            using (ConnMgr connection = new ConnMgr("intranet.example"))
            {
                connection.OnStatusChanged += (sender, e) => { lock (events) events.Add(e.Status); };
                // The bare host gets the http scheme and a trailing slash.
                Assert.Equal("http://intranet.example/", connection.Uri);
                connection.Connect();
                Assert.True(Device.WaitFor(() => connection.Status == ConnMgr.CM_Status.Connected));
                Assert.Equal(ConnMgr.CM_Status.Connected, events.Single());
                Assert.Equal("intranet.example connected\n", Device.Get("connmgr.state"));
                Assert.Throws<InvalidOperationException>(() => connection.Uri = "other.example");

                connection.Disconnect();
                // Checked at once without WaitFor, so status, last event and state file must
                // already be updated when Disconnect returns.
                Assert.Equal(ConnMgr.CM_Status.Disconnected, connection.Status);
                Assert.Equal(ConnMgr.CM_Status.Disconnected, events.Last());
                Assert.Equal("", Device.Get("connmgr.state"));
            }
        }

        [Fact]
        public void ConnMgrToAnUnreachableHostEndsDisconnected()
        {
            List<ConnMgr.CM_Status> events = new List<ConnMgr.CM_Status>();
            // The host is not in the networks file, so the attempt ends with a single Disconnected
            // event and no Connected before it.
            using (ConnMgr connection = new ConnMgr("nowhere.example", 1))
            {
                connection.OnStatusChanged += (sender, e) => { lock (events) events.Add(e.Status); };
                connection.Connect();
                Assert.True(Device.WaitFor(() => events.Count > 0));
                Assert.Equal(ConnMgr.CM_Status.Disconnected, events.Single());
                Assert.Equal(ConnMgr.CM_Status.Disconnected, connection.Status);
            }
        }

        [Fact]
        public void UriRules()
        {
            using (ConnMgr connection = new ConnMgr())
            {
                Assert.Equal("http://www.device-portal.example/", connection.Uri);
                // Surrounding spaces are trimmed before the scheme and slash are added; a scheme
                // already present, in any case, is kept along with the rest as given.
                connection.Uri = " www.x.example ";
                Assert.Equal("http://www.x.example/", connection.Uri);
                connection.Uri = "HTTP://x.example/path/";
                Assert.Equal("HTTP://x.example/path/", connection.Uri);
            }
        }

        [Fact]
        public void RasDialsReportsEachStateAndHangsUpByEntry()
        {
            List<Ras.RAS_STATUS> events = new List<Ras.RAS_STATUS>();
            using (Ras ras = new Ras("work"))
            {
                ras.User = "alice";
                ras.Password = "pw";
                ras.OnStatusChanged += (sender, e) => { lock (events) events.Add(e.Status); };
                ras.Connect();
                // Dialing passes through several states; the test waits for Connected and then
                // checks the first state and one state in between.
                Assert.True(Device.WaitFor(() => events.Contains(Ras.RAS_STATUS.Connected)));
                Assert.Equal(Ras.RAS_STATUS.OpenPort, events.First());
                Assert.Contains(Ras.RAS_STATUS.Authenticated, events);
                Assert.Equal(Ras.RAS_STATUS.Connected, ras.Status);
                Assert.NotEqual(IntPtr.Zero, ras.hRasConn);
                // The state line carries the device name looked up from the phonebook entry and
                // the user set above.
                Assert.Equal("work connected device=Hayes Modem user=alice\n", Device.Get("ras.state"));
                Assert.Equal(new[] { "work" }, ras.Connections.Select(c => c.strEntryName));

                Ras.DisconnectAll("other");
                Assert.Equal(Ras.RAS_STATUS.Connected, ras.Status);
                // "other" leaves the connection up, while the partial name "wor" is enough to hang
                // up the "work" entry.
                Ras.DisconnectAll("wor");
                Assert.Equal(Ras.RAS_STATUS.Disconnected, ras.Status);
                // With no open connection Connections is null, not an empty array.
                Assert.Null(ras.Connections);

                ras.Connect();
                Assert.True(Device.WaitFor(() => ras.Status == Ras.RAS_STATUS.Connected));
                ras.Disconnect();
                Assert.Equal(IntPtr.Zero, ras.hRasConn);
                Assert.Equal("", Device.Get("ras.state"));
            }
        }

        [Fact]
        public void RasEntryMissingFromThePhonebookDialsNothingAndReportsDisconnected()
        {
            List<Ras.RAS_STATUS> events = new List<Ras.RAS_STATUS>();
            using (Ras ras = new Ras("unknown"))
            {
                ras.OnStatusChanged += (sender, e) => { lock (events) events.Add(e.Status); };
                ras.Connect();
                Assert.True(Device.WaitFor(() => events.Count > 0));
                Assert.Equal(Ras.RAS_STATUS.Disconnected, events.Single());
                Assert.Equal(Ras.RAS_STATUS.Disconnected, ras.Status);
                Assert.Null(ras.Connections);
            }
        }

        [Fact]
        public void RasBufferSizeProtocolListsEveryDeviceAndConnection()
        {
            using (Ras ras = new Ras("backup"))
            {
                // Devices lists every phonebook device in file order, whatever entry this Ras was
                // made for.
                Assert.Equal(new[] { "modem Hayes Modem", "direct Serial Cable" },
                    ras.Devices.Select(d => d.strDeviceType + " " + d.strDeviceName));
                ras.Connect();
                Assert.True(Device.WaitFor(() => ras.Status == Ras.RAS_STATUS.Connected));
                Ras.RAS_CONNECTION_INFO connection = ras.Connections.Single();
                Assert.Equal("backup", connection.strEntryName);
                // The static Disconnect by handle also updates the instance's Status.
                Ras.Disconnect(connection.hRasConn);
                Assert.Equal(Ras.RAS_STATUS.Disconnected, ras.Status);
            }
        }

        [Fact]
        public void BBConnMgrConnectsOncePerSiteAndDisconnectHangsUpRas()
        {
            ConnectionInfo info = new ConnectionInfo();
            info.cbSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(ConnectionInfo));
            BBConnMgrCSDll.BBConnMgrCSDll.Connect("http://intranet.example", ref info);
            // ht maps each URL to the handle from its first Connect.
            object handle = BBConnMgrCSDll.BBConnMgrCSDll.ht["http://intranet.example"];
            // A second Connect for the same URL neither adds an entry nor replaces the handle, and
            // an unreachable URL adds none, so ht holds one entry.
            BBConnMgrCSDll.BBConnMgrCSDll.Connect("http://intranet.example", ref info);
            BBConnMgrCSDll.BBConnMgrCSDll.Connect("http://nowhere.example", ref info);
            Assert.Single(BBConnMgrCSDll.BBConnMgrCSDll.ht);
            Assert.Equal(handle, BBConnMgrCSDll.BBConnMgrCSDll.ht["http://intranet.example"]);
            Assert.Equal("intranet.example connected\n", Device.Get("connmgr.state"));

            using (Ras ras = new Ras("work"))
            {
                ras.Connect();
                Assert.True(Device.WaitFor(() => ras.Status == Ras.RAS_STATUS.Connected));
                // An unknown URL is ignored and leaves the Ras line up.
                BBConnMgrCSDll.BBConnMgrCSDll.DisConnect("http://unknown.example");
                Assert.Equal(Ras.RAS_STATUS.Connected, ras.Status);
                // Disconnecting the known URL empties ht and connmgr.state and also hangs up the
                // Ras connection made in this test.
                BBConnMgrCSDll.BBConnMgrCSDll.DisConnect("http://intranet.example");
                Assert.Empty(BBConnMgrCSDll.BBConnMgrCSDll.ht);
                Assert.Equal("", Device.Get("connmgr.state"));
                Assert.Equal(Ras.RAS_STATUS.Disconnected, ras.Status);
            }
        }
    }
}
