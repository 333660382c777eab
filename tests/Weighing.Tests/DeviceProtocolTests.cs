using Weighing.BLL;
using Xunit;

namespace Weighing.Tests
{
    public class DeviceProtocolTests
    {
        [Fact]
        public void Crc16CcittFalseGivesTheStandardCheckValue()
        {
            // The video service frames carry this CRC (GDZCVideoService).
            Assert.Equal(0x29B1, CRC16.Crc16_ccitt_false(System.Text.Encoding.ASCII.GetBytes("123456789")));
        }
    }
}
