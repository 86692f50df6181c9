/*
 * Turns raw 16-bit PLC register values into integers, floats, text and dates. Two-register values
 * are built by ToInt32 with the first argument as the low word. The Siemens variants pass their
 * arguments reversed, so the first register becomes the high word, and the float variants
 * reinterpret those 32 bits as an IEEE single.
 */
using System;
using System.Buffers.Binary;
using System.Text;

namespace Zenrolor.Basic
{
    /// <summary>
    /// PLC设备变量寄存器数据转换.
    /// </summary>
    public static class DataProcessor
    {
        /// <summary>
        /// 交换寄存器的高低字节（西门子高字节在前）
        /// </summary>
        public static short Swap(short value)
        {
            return BinaryPrimitives.ReverseEndianness(value);
        }

        /// <summary>
        /// 反转四个字节的顺序
        /// </summary>
        public static int Swap(int value)
        {
            return BinaryPrimitives.ReverseEndianness(value);
        }

        /// <summary>
        /// 两个寄存器转Int32（低字在前）
        /// </summary>
        public static int ToInt32(short low, short high)
        {
            // Casting low to ushort stops sign extension, so ToInt32(-1, 0) gives 65535 rather
            // than -1, and ToInt32(1, 2) gives 131073.
            return (high << 16) | (ushort)low;
        }

        /// <summary>
        /// 两个寄存器转Int32（西门子高字在前）
        /// </summary>
        public static int ToSiemensInt32(short first, short second)
        {
            return ToInt32(second, first);
        }

        /// <summary>
        /// 两个寄存器转Float（低字在前）
        /// </summary>
        public static float ToFloat(short low, short high)
        {
            // The bits are reinterpreted, not converted: low 0 and high 16320 form 0x3FC00000,
            // which is 1.5.
            return BitConverter.Int32BitsToSingle(ToInt32(low, high));
        }

        /// <summary>
        /// 两个寄存器转Float（西门子高字在前）
        /// </summary>
        public static float ToSiemensFloat(short first, short second)
        {
            return BitConverter.Int32BitsToSingle(ToSiemensInt32(first, second));
        }

        /// <summary>
        /// 寄存器ASCII码转字符串（每个寄存器两个字符，低字节在前，略去0字节）
        /// </summary>
        public static string ToString(short[] data)
        {
            StringBuilder sb = new StringBuilder();
            foreach (short value in data)
            {
                // The low byte comes first, so 16961 yields A and then B.
                foreach (byte b in new[] { (byte)value, (byte)(value >> 8) })
                {
                    if (b != 0) sb.Append((char)b);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 寄存器0至5依次为年、月、日、时、分、秒
        /// </summary>
        public static DateTime ToDateTime(short[] data)
        {
            // Fewer than six entries, or an invalid field such as month 13, makes this throw.
            return new DateTime(data[0], data[1], data[2], data[3], data[4], data[5]);
        }
    }
}
