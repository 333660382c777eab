/*
 * Packs values into and out of 16-bit Modbus registers held by an NModbus point source. Each
 * writer turns its value into a ushort array and writes it with WritePoints from startIndex,
 * overwriting one register per element. Only the time value has a matching reader. Time, string,
 * WriteFloatToRegisters and the long all put the most significant word first, while
 * WriteFloat_CDAB puts it last; the float and long orders hold on a little-endian machine.
 */
using NModbus;
using System;
using System.Text;

namespace Customize.Modbus取数据
{
    public class ModbusTypeConvertHelper
    {
        /// <summary>
        /// 把时间写入寄存器
        /// </summary>
        /// <param name="registers"></param>
        /// <param name="startIndex"></param>
        public static void WriteTimeToRegisters(IPointSource<ushort> registers, ushort startIndex, DateTime time)
        {
            // Whole seconds since the Unix epoch; the cast drops any fraction, and local times are
            // converted to UTC first.
            Int32 timestamp = (Int32)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;

            // High word first: a timestamp of 0x00010002 is written as register 1, then register
            // 2.
            ushort[] _r = { (ushort)(timestamp >> 16), (ushort)timestamp};

            registers.WritePoints(startIndex, _r);
        }

        public static DateTime ReadTimeFromRegisters(IPointSource<ushort> registers, ushort startIndex)
        {
            var _r = registers.ReadPoints(startIndex, 2);
            var high = _r[0];
            var low = _r[1];

            // Rebuilds the value in the same word order WriteTimeToRegisters used, then converts
            // it back to local time. Example: registers 1 and 2 give 0x00010002 seconds after the
            // epoch.
            int timestamp = (high << 16) | low;

            DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            startTime = startTime.AddSeconds(timestamp);
            return startTime.ToLocalTime();
        }


        /// <summary>
        /// 把字符串写入寄存器
        /// </summary>
        /// <param name="registers"></param>
        /// <param name="startIndex"></param>
        /// <param name="text"></param>
        public static void WriteStringToRegisters(IPointSource<ushort> registers, ushort startIndex, string text)
        {
            if (string.IsNullOrEmpty(text)) return;


            // UTF-8 bytes, so a non-ASCII character takes more than one byte and the register
            // count follows the bytes, not the characters.
            byte[] bytes = Encoding.UTF8.GetBytes(text);

            int index = 0;
            // This holds one register per two bytes, rounded up, so only the text's registers
            // are written. Example: 5 bytes fill and write 3 registers.
            ushort[] result = new ushort[(bytes.Length + 1) / 2];
            for (int i = 0; i < bytes.Length; i += 2)
            {
                byte b1 = bytes[i];
                byte b2 = i + 1 < bytes.Length ? bytes[i + 1] : (byte)0;
                // The first byte of each pair goes in the high half. Example: ABC gives 0x4142,
                // then 0x4300, with the odd last byte padded by zero.
                result[index] = (ushort)((b1 << 8) | b2);
                index++;
            }

            registers.WritePoints(startIndex, result);
        }

        /// <summary>
        /// 写入四个字节的浮点数
        /// </summary>
        /// <param name="registers"></param>
        /// <param name="startIndex"></param>
        /// <param name="value"></param>
        public static void WriteFloatToRegisters(IPointSource<ushort> registers, ushort startIndex, float value)
        {
            // 将浮点数转换为四字节数组
            byte[] bytes = BitConverter.GetBytes(value);

            // 将四字节数据转换为两个16位整数（0-65535）
            ushort[] result = new ushort[2];
            // On a little-endian machine bytes[3] is the most significant byte, so 1.0f
            // (0x3F800000) is written as 0x3F80, then 0x0000.
            result[0] = (ushort)((bytes[3] << 8) | bytes[2]);
            result[1] = (ushort)((bytes[1] << 8) | bytes[0]);

            // 将结果写入寄存器
            registers.WritePoints(startIndex, result);
        }


        /// <summary>
        /// 写入四个字节的浮点数
        /// </summary>
        /// <param name="registers"></param>
        /// <param name="startIndex"></param>
        /// <param name="value"></param>
        public static void WriteFloat_CDAB(IPointSource<ushort> registers, ushort startIndex, float value)
        {
            // 将浮点数转换为四字节数组
            byte[] bytes = BitConverter.GetBytes(value);

            // 将四字节数据转换为两个16位整数（0-65535）
            ushort[] result = new ushort[2];
            // The same bytes with the word order swapped: 1.0f becomes 0x0000, then 0x3F80.
            result[0] = (ushort)((bytes[1] << 8) | bytes[0]);
            result[1] = (ushort)((bytes[3] << 8) | bytes[2]);

            // 将结果写入寄存器
            registers.WritePoints(startIndex, result);
        }


        /// <summary>
        /// 写入长整数
        /// </summary>
        /// <param name="registers"></param>
        /// <param name="startIndex"></param>
        /// <param name="value"></param>
        public static void WriteLongToRegisters(IPointSource<ushort> registers, ushort startIndex, long value)
        {
            // 将长整数转换为四个16位整数（0-65535）
            byte[] bytes = BitConverter.GetBytes(value);
            ushort[] result = new ushort[4];
            // Four registers, most significant word first on a little-endian machine. Example: the
            // value 1 becomes 0, 0, 0, 1.
            result[0] = (ushort)((bytes[7] << 8) | bytes[6]);
            result[1] = (ushort)((bytes[5] << 8) | bytes[4]);
            result[2] = (ushort)((bytes[3] << 8) | bytes[2]);
            result[3] = (ushort)((bytes[1] << 8) | bytes[0]);

            // 将结果写入寄存器
            registers.WritePoints(startIndex, result);
        }

        /// <summary>
        /// 新增modbus数据
        /// </summary>
        /// <param name="dataStore"></param>
        /// <param name="newData"></param>
        /// <param name="startIndex"></param>
        public static void ModbusDataAdd(IPointSource<ushort> dataStore, ushort[] newData, ushort startIndex)
        {
            // Writes newData unchanged, one register per element starting at startIndex.
            dataStore.WritePoints(startIndex, newData);
        }
    }
}
