/*
 * Extracts one bit or a run of bits from PLC register values passed in as objects. The public
 * Execute parses each register as a short and builds one integer from either a single register or
 * the first two, with Siemens-specific handling through DataProcessor. It then hands that integer
 * to the private Execute, which shifts and masks it. The parameter strings give the bit index and,
 * optionally, the field width. With zero or more than two parameters, the first raw register comes
 * back unchanged.
 */
using System;
using System.Linq;
using System.Text;
using Zenrolor.Maths;
using Zenrolor.Basic;
using ICSharpCode.Core;

namespace Zenrolor.Math.Default
{
    /// <summary>
    /// 取十进制数指定位的值(0或1).
    /// </summary>
    public class Bit : IMath
    {
        public string Name
        {
            get { return "Default_Bit"; }
        }

        public string Caption
        {
            get
            {
                // The caption has three parts: the localized description, the shared demo heading,
                // and two sample calls. The first sample reads one bit at index 0, and the second
                // reads two bits starting at index 0.
                StringBuilder sb = new StringBuilder();
                sb.Append("\t").AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Default_Bit_Caption")));
                sb.AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Demo_Text")));
                sb.Append("\t").Append(this.Name).AppendLine("(0)");
                sb.Append("\t").Append(this.Name).AppendLine("(0,2)");
                return sb.ToString();
            }
        }

        /// <summary>
        /// 取指定位段的值
        /// 如：index=1,len=2，buff={256} result=0
        /// </summary>
        /// <param name="index">取位索引位置（右至左，开始索引为0）</param>
        /// <param name="len">取数值长度（二进制表示）</param>
        /// <param name="buff">变量的值（十进制）</param>
        private int Execute(int index, int len, int[] buff)
        {
            // Empty input yields 0 rather than an exception; only buff[0] is ever read.
            if (buff.Length == 0) return 0;  

            int value = buff[0];
            value >>= index;//右移索引位置
            // ~(-1 << len) leaves the low len bits set, so len=2 gives 3 and len=1 gives 1.
            // Tracing the summary example: 256 >> 1 = 128, then 128 & 3 = 0.
            int mask = ~(-1 << len);
            int result = value & mask;//值按二进制表示，0同真则为0，右移0位就等于原值
            return result;
        }

        /// <param name="parameters">取位参数</param>
        /// <param name="buff">PLC设备变量</param>
        /// <param name="equipBrand">设备品牌（Siemens,Mitsubishi）</param>
        public object Execute(string[] parameters, object[] buff, string equipBrand)
        {
            if (buff.Length == 0) return NullResult;
            else
            {
                // Null entries, and strings that don't parse as a short, stay 0 in their slot.
                short[] value = new short[buff.Length];
                for (int i = 0; i < buff.Length; i++)
                {
                    object o = buff[i];
                    if (o != null)
                    {
                        short co = 0;
                        if (short.TryParse(o.ToString(), out co))
                        {
                            value[i] = co;
                        }
                    }
                }

                int[] resultValue = new int[1];
                //位字节04取一个寄存器转换进制并反转
                if (value.Length == 1)
                {
                    //方法一 反转转换后数据
                    if (equipBrand.Equals("Siemens", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // A lone register goes through DataProcessor.Swap only for Siemens; other
                        // brands use it as read.
                        value[0] = DataProcessor.Swap(value[0]);
                    }
                    resultValue[0] = value[0];
                }
                //位字节06取两个寄存器转换进制并反转
                if (value.Length >= 2)
                {
                    // Only the first two registers are combined; any further ones are ignored.
                    if (equipBrand.Equals("Siemens", StringComparison.CurrentCultureIgnoreCase))
                    {
                        resultValue[0] = DataProcessor.ToSiemensInt32(value[0], value[1]);
                        resultValue[0] = DataProcessor.Swap(resultValue[0]);
                    }
                    else
                    {
                        resultValue[0] = DataProcessor.ToInt32(value[0], value[1]);
                    }
                }

                //取单个位
                if (parameters.Length == 1)
                {
                    // Width 1 returns just the bit at the index. For example, index 2 of 6 (binary
                    // 110) gives 1.
                    return this.Execute(Convert.ToInt16(parameters[0]), 1, resultValue);
                }
                //取数字段多位
                else if (parameters.Length == 2)
                {
                    return this.Execute(Convert.ToInt16(parameters[0]), Convert.ToInt16(parameters[1]), resultValue);
                }
                
            }
            // Reached when the parameter count is neither one nor two.
            return buff[0];
        }

        /// <summary>
        /// Never assigned, so an empty buff returns null.
        /// </summary>
        private object NullResult;
    }
}
