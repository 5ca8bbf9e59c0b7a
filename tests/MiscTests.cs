using System.IO;
using Pelbevik.Misc.Log;
using Xunit;

namespace SdkTests
{
    public class RetailMsgTests
    {
        public RetailMsgTests() { Device.Reset(); }

        [Fact]
        public void WritesReachTheDebugOutput()
        {
            RetailMsg.Write("a");
            RetailMsg.WriteLine("b", "CAT");
            RetailMsg.WriteIf(false, "hidden");
            RetailMsg.WriteLineIf(true, 7);
            Assert.Equal("aCAT: b\r\n7\r\n", Device.Get("debug.log"));
        }
    }
}
