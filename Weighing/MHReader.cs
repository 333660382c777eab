/*
 * Drives one RFID reader model through the base RFIDReader transport. ReadCard sends a fixed
 * 8-byte command frame. OnDataReceived checks each reply's header and checksum, then raises the
 * card-ID event with the four card-number bytes as uppercase hex.
 */
using System;
using System.Linq;

namespace Weighing
{
    /// <summary>
    /// 漫花RFID读卡器
    /// </summary>
    public class MHReader : RFIDReader
    {
        public MHReader(bool isServer) : base()
        {
            this.IsServer = isServer;
        }

        public override void ReadCard()
        {
            byte[] init_byte_array = { 1, 8, 161, 32, 0, 1, 0, 118 };
            this.SendData(init_byte_array);
        }

        /// <summary>
        /// Received process
        /// 接受数据处理
        /// </summary>
        /// <param name="data"></param>
        protected override void OnDataReceived(byte[] data)
        {
            // At least 12 bytes are needed because byte 11 holds the checksum.
            if (data.Length > 11)
            {
                // The first ten hex characters cover the first five bytes; the header test looks
                // at byte 0 = 01 and byte 1 = 1A or 1B.
                String hexStr = BitConverter.ToString(data).Replace("-", string.Empty).Substring(0, 10);
                if (hexStr.StartsWith("011A") || hexStr.StartsWith("011B"))
                {
                    // 检查校验和
                    var checkSum = this.CaculateCRC(data, 0, 11);
                    // The checksum is the inverted XOR of bytes 0 to 10. For example, if they XOR
                    // to 0x5A, byte 11 must be 0xA5.
                    if (data[11]== checkSum)
                    {
                        // Bytes 7 to 10 are the card number; 0A 1B 2C 3D becomes "0A1B2C3D".
                        byte[] cornData = data.Skip(7).Take(4).ToArray();
                        String cardId = BitConverter.ToString(cornData).Replace("-", string.Empty);
                        this.RaiseCardIDReceivedEvent(cardId);
                    }
                }
            }
        }

        /// <summary>
        /// 计算CRC
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        byte CaculateCRC(byte[] crc, int offset, int length)
        {
            byte CRC = 0;
            // A null or too-short buffer returns 0 rather than throwing.
            if (crc == null || crc.Length < offset + length)
            {
                return 0;
            }
            for (int i = offset; i < offset + length; i++)
                CRC ^= crc[i];
            CRC = (byte)(~CRC);
            return CRC;
        }
    }
}
