/*
 * Combines two 16-bit PLC registers into one 32-bit value, either an integer (Int32) or a
 * single-precision float (Float). Each Execute requires exactly two registers and narrows both to
 * short. It uses the Siemens variant of the DataProcessor conversion when the brand matches
 * case-insensitively, and the generic variant otherwise. Any other register count, or any
 * exception during conversion, yields null; exceptions are also logged with their message.
 */
using System;
using System.Linq;
using System.Text;
using Zenrolor.Maths;
using ICSharpCode.Core;
using Zenrolor.Basic;

namespace Zenrolor.Math.Default
{
    /// <summary>
    /// Int32数据处理
    /// </summary>
    public class Int32 : IMath
    {
        public string Name
        {
            get { return "Default_Int32"; }
        }

        public string Caption
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("\t").AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Default_Int32_Caption")));
                sb.AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Demo_Text")));
                sb.Append("\t").Append(this.Name).AppendLine("()");
                return sb.ToString();
            }
        }

        public object Execute(string[] parameters, object[] buff, string equipBrand)
        {
            try
            {
                // Exactly two registers are needed; one or three registers both return null
                // without logging.
                if (buff.Length != 2) return NullResult;

                // Order matters: buff[0] is always the first argument to DataProcessor and buff[1]
                // the second.
                short low = Convert.ToInt16(buff[0]);
                short high = Convert.ToInt16(buff[1]);
                int result = 0;
                // Equals is called on equipBrand, so a null brand throws, and that exception is
                // caught and logged like any other.
                if (equipBrand.Equals("Siemens", StringComparison.CurrentCultureIgnoreCase))
                {
                    result = DataProcessor.ToSiemensInt32(low, high);
                }
                else
                {
                    result = DataProcessor.ToInt32(low, high);
                }
                return result;
            }
            catch (Exception ex) 
            { 
                // Inside this namespace, Int32 resolves to this class rather than System.Int32, so
                // the log entry is keyed on Zenrolor.Math.Default.Int32.
                LoggingService<Int32>.Error("PLC设备变量Int32转换处理异常：" + ex.Message);
                return NullResult;
            }
        }

        /// <summary>
        /// Unassigned, so every failure path returns null.
        /// </summary>
        private object NullResult;
    }

    /// <summary>
    /// Float浮点数处理
    /// </summary>
    public class Float : IMath
    {
        public string Name
        {
            get { return "Default_Float"; }
        }

        public string Caption
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("\t").AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Default_Float_Caption")));
                sb.AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Demo_Text")));
                sb.Append("\t").Append(this.Name).AppendLine("()");
                return sb.ToString();
            }
        }

        public object Execute(string[] parameters, object[] buff, string equipBrand)
        {
            try 
	        {	        
                if (buff.Length != 2) return NullResult;

                float result = 0.0f;//类型剧变（float型占4个字节，两个short压缩成一个float）
                if (equipBrand.Equals("Siemens", StringComparison.CurrentCultureIgnoreCase))
                {
                    // Both registers are narrowed to short before the conversion. A value outside
                    // the short range throws, which ends in the logged null path.
                    result = DataProcessor.ToSiemensFloat(Convert.ToInt16(buff[0]), Convert.ToInt16(buff[1]));
                }
                else
                {
                    result = DataProcessor.ToFloat(Convert.ToInt16(buff[0]), Convert.ToInt16(buff[1]));
                }

                return result;
	        }
            catch (Exception ex)
            {
                LoggingService<Float>.Error("PLC设备变量Float浮点数处理异常：" + ex.Message);
                return NullResult;
            }
        }

        /// <summary>
        /// Unassigned, so a wrong register count or a caught exception returns null.
        /// </summary>
        private object NullResult;
    }
}
