/*
 * Computes a 16-bit CRC bit by bit, most significant bit first, from 0xFFFF with polynomial 0x1021
 * and no final XOR.
 */
namespace Weighing.BLL
{
    public static class CRC16
    {
        public static int Crc16_ccitt_false(byte[] bytes)
        {
            //预置1个16位crc寄存器，初值全部为1
            int crc = 65535;

            //多项式校验值
            int polynomial = 4129;

            //新业务流程-20190724-计算CRC值排除了字头
            for (int i = 0; i < bytes.Length; i++)
            {
                //每一个数据与crc寄存器进行异或
                byte b = bytes[i];
                for (int j = 0; j < 8; j++)
                {
                    var bit = ((b >> (7 - j) & 1) == 1);
                    // Only bit 15 is tested; bits shifted above it never matter and are dropped by
                    // the final mask.
                    var c15 = ((crc >> 15 & 1) == 1);
                    //crc左移一位
                    crc <<= 1;
                    if (c15 ^ bit) crc ^= polynomial;
                }
            }
            //crc最高值 16 位等于crc与crc的最大值
            crc &= 0xffff;

            return crc;
        }
    }
}
