/*
 * Converts raw PLC register values into display forms: text, a date and time, an hh:mm:ss
 * duration, a number read as hex, and one bit from a per-digit binary reading. Each class is a
 * separate operation identified by its Name and run through Execute(parameters, buff, equipBrand),
 * and none shares state with another. The text and date conversions narrow all registers to shorts
 * and pass them to DataProcessor. The other three work directly from buff[0]. Each Caption joins
 * localized resource text with a sample call.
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
    /// 将PLC的设备变量寄存器值转化为字符串
    /// </summary>
    public class FormatString : IMath
    {
        public string Name
        {
            get { return "Default_FormatString"; }
        }

        public string Caption
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("\t").AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Default_FormatString_Caption")));
                sb.AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Demo_Text")));
                sb.Append("\t").Append(this.Name).AppendLine("()");
                return sb.ToString();
            }
        }

        public object Execute(string[] parameters, object[] buff, string equipBrand)
        {
            short[] data = new short[buff.Length];
            for (int i = 0; i < buff.Length; i++)
            {
                // Convert.ToInt16 turns null into 0 but throws on non-numeric text or values
                // outside the short range, and nothing in this method catches that.
                data[i] = Convert.ToInt16(buff[i]);
            }

            //ASCII码转换成字符
            string result = DataProcessor.ToString(data);
            // Whitespace at either end of the decoded text is dropped.
            return result.Trim();
        }

        private Object NullResult = string.Empty;
    }

    /// <summary>
    /// 将PLC的设备变量寄存器值转化为系统日期
    /// </summary>
    public class FormatDateTime : IMath
    {
        public string Name
        {
            get { return "Default_FormatDateTime"; }
        }

        public string Caption
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("\t").AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Default_FormatDateTime_Caption")));
                sb.AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Demo_Text")));
                sb.Append("\t").Append(this.Name).AppendLine("()");
                return sb.ToString();
            }
        }

        public object Execute(string[] parameters, object[] buff, string equipBrand)
        {
            // 1900-01-01 00:00:00 is the value returned when there are fewer than six registers or
            // when conversion fails.
            DateTime dt = new DateTime(1900, 1, 1, 0, 0, 0);
            if(buff.Length < 6)
            {
                return dt;
            }
            // Any exception from Convert.ToInt16 or DataProcessor.ToDateTime is swallowed, and the
            // fallback date is returned.
            try
            {
                    short[] data = new short[buff.Length];
                    for (int i = 0; i < buff.Length; i++)
                    {
                        data[i] = Convert.ToInt16(buff[i]);
                    }
                    //以下面格式返回系统日期
                    dt = DataProcessor.ToDateTime(data);
                    return dt;
            }
            catch (Exception)
            {

                return dt;
            }
        }

        /// <summary>
        /// Evaluated once, when the instance is created, not on each call.
        /// </summary>
        private Object NullResult = DateTime.Now;
    }


    /// <summary>
    /// 将PLC的设备变量寄存器值转化为工作时间
    /// </summary>
    public class FormatTime : IMath
    {
        public string Name
        {
            get { return "Default_FormatTime"; }
        }

        public string Caption
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("\t").AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Default_FormatTime_Caption")));
                sb.AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Demo_Text")));
                sb.Append("\t").Append(this.Name).AppendLine("()");
                return sb.ToString();
            }
        }

        public object Execute(string[] parameters, object[] buff, string equipBrand)
        {
            if (buff.Length == 0) return NullResult;
            if (buff[0] == null) return NullResult;
            String result = String.Empty;
            //将网站显示的“设备实时工作时间”转换成“hh:mm:ss”格式，参数为网站所显示秒数
            int hours = 0;
            int mins = 0;
            // The unbox cast requires buff[0] to hold a boxed int; a boxed short or a string
            // throws InvalidCastException.
            int seconds = (int)buff[0];
            // Tracing 3725 seconds: hours = 1 gives "01:", minutes = (3725 - 3600) / 60 = 2 gives
            // "02:", and 3725 - 3600 - 120 = 5 gives "01:02:05". PadLeft only adds zeros, so 100
            // hours or more print with three or more digits.
            if (seconds / 3600 != 0)
            {
                hours = seconds / 3600;
                result = hours.ToString().PadLeft(2, '0') + ":";
            }
            else
            {
                result = "00:";
            }
            // Below 60 seconds mins stays 0, so the final subtraction leaves the whole value as
            // seconds.
            if (seconds >= 60)
            {
                mins = (seconds - hours * 3600) / 60;
                result = result + mins.ToString().PadLeft(2, '0') + ":";
            }
            else
            {
                result = result + "00:";
            }
            result = result + (seconds - hours * 3600 - mins * 60).ToString().PadLeft(2, '0');
            return result;
        }

        private Object NullResult;
    }

    /// <summary>
    /// 将PLC的设备变量寄存器16进制值转化为10进制
    /// </summary>
    public class FormatHX : IMath
    {
        public string Name
        {
            get { return "Default_FormatHX"; }
        }

        public string Caption
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("\t").AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Default_FormatHX_Caption")));
                sb.AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Demo_Text")));
                sb.Append("\t").Append(this.Name).AppendLine("(100)");
                return sb.ToString();
            }
        }

        public object Execute(string[] parameters, object[] buff, string equipBrand)
        {
            if (buff.Length == 0) return NullResult;
            if (buff[0] == null) return NullResult;
            String hex = buff[0].ToString();
            // The register's text is read as base 16, so "1F4" becomes 500. An optional 0x prefix
            // is accepted, and invalid hex throws FormatException.
            uint outvalue = Convert.ToUInt32(hex, 16);
            if (parameters.Length == 1)
            {
                double divisor = 0;
                double dividend = 0;
                // With exactly one parameter, the value is divided as a double, so 500 and "100"
                // give 5. Otherwise the decimal string is returned, which means callers can
                // receive either a double or a string.
                if (double.TryParse(parameters[0], out divisor)
                    && double.TryParse(outvalue.ToString(), out dividend))
                    return dividend / divisor;
            }
            return outvalue.ToString();
        }

        private Object NullResult;
    }

    /// <summary>
    /// 24数据类型取二进制bit值
    /// </summary>
    public class BCDbit : IMath
    {
        public string Name
        {
            get { return "Default_BCDbit"; }
        }

        public string Caption
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("\t").AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Default_BCDbit_Caption")));
                sb.AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Demo_Text")));
                sb.Append("\t").Append(this.Name).AppendLine("()");
                return sb.ToString();
            }
        }

        public object Execute(string[] parameters, object[] buff, string equipBrand)
        {
            if (buff.Length == 0) return NullResult;
            else
            {
                // Entries that are null or not integers remain 0.
                int[] value = new int[buff.Length];
                for (int i = 0; i < buff.Length; i++)
                {
                    object o = buff[i];
                    if (o != null)
                    {
                        int co = 0;
                        if (int.TryParse(o.ToString(), out co))
                        {
                            value[i] = co;
                        }
                    }
                }
                //取单个位
                if (parameters.Length == 1)
                {
                    // Only a single-parameter call reaches the bit lookup; any other count returns
                    // the raw first register.
                    return this.Execute(Convert.ToInt16(parameters[0]), 1, value);
                }
            }
            return buff[0];
        }
        private object NullResult;
        /// <summary>
        /// Writes each decimal digit of buff[0] as four bits, most significant first, and returns
        /// the character for the requested bit counted from the right. Tracing 25 at index 2: '5'
        /// gives 0101, then '2' is prepended as 0010, giving 00100101. Padded to 16 characters,
        /// position 15 - 2 = 13 holds '1'.
        /// </summary>
        private object Execute(int index, int len, int[] buff)
        {
            String result=string.Empty;
            // Zero short-circuits to "0" for every index.
            if(buff[0]==0)
            {
                return "0";
            }
            string digits=buff[0].ToString();
            string value = string.Empty;
            for (int i=0;i<digits.Length;i++)
            {
                // Digits are walked from the rightmost one and each new group is prepended, so the
                // final string keeps the original digit order.
                int[] digitBits = ParseBinaryValue(Convert.ToInt32(digits.Substring(digits.Length - 1 - i, 1)), 4);
                 
                 for( int k=0;k<4;k++)
                 {
                     value=value+digitBits[k];
                 }
                
                 result=value+result;
                 value=string.Empty;
            }
            string padded = result.PadLeft(16, '0');
            // The index must be between 0 and 15. A value with five or more digits makes the
            // string longer than 16 characters, and then the whole bit string is returned instead
            // of one character.
            if (padded.Length == 16)
            {
                result = padded.Substring(15 - index, 1);
            }
            return result;
        }

        /// <summary>
        /// Returns the low len bits of x as an array, filling from the last slot with a doubling
        /// mask so that bits[0] is the most significant. For example, x=5 and len=4 give [0,1,0,1].
        /// </summary>
        private int[] ParseBinaryValue(int x, int len)
        {
            int[] bits = new int[len];
            int mask = 1;
            for (int i = len - 1; i >= 0; i--)
            {
                bits[i] = ((x & mask) == 0) ? 0 : 1;
                mask = mask << 1;
            }
            return bits;
        }
    }
}
