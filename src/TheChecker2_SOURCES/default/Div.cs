/*
 * Two divide operations take the first register value as the dividend and the first parameter as
 * the divisor, both parsed as double. Div divides the full value, while ShortDiv truncates the
 * dividend to a short first. A missing or null register gives null. When there is no parameter, or
 * either string fails to parse, the raw register is returned instead of a quotient.
 */
using System;
using System.Linq;
using System.Text;
using Zenrolor.Maths;
using ICSharpCode.Core;

namespace Zenrolor.Math.Default
{
    /// <summary>
    /// 除(/)法类.
    /// </summary>
    public class Div : IMath
    {
        public string Name
        {
            get { return "Default_Div"; }
        }

        public string Caption
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("\t").AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Default_Div_Caption")));
                sb.AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Demo_Text")));
                sb.Append("\t").Append(this.Name).AppendLine("(100)");
                return sb.ToString();
            }
        }

        /// <param name="parameters">除数</param>
        /// <param name="buff">PLC设备变量1</param>
        public object Execute(string[] parameters, object[] buff, string equipBrand)
        {
            if (buff.Length == 0) return NullResult;
            if (buff[0] == null) return NullResult;
            if (parameters.Length > 0)
            {
                double divisor = 0;
                double dividend = 0;
                // Double division means a zero divisor yields infinity or NaN rather than an
                // exception. For example, register 250 with parameter "100" gives 2.5.
                if (double.TryParse(parameters[0], out divisor)
                    && double.TryParse(buff[0].ToString(), out dividend))
                    return dividend / divisor;
            }
            // Fallback when there is no divisor or parsing fails.
            return buff[0];
        }

        /// <summary>
        /// Unassigned, so the null-input paths return null.
        /// </summary>
        private object NullResult;
    }

    /// <summary>
    /// 短型除(/)法类.
    /// </summary>
    public class ShortDiv : IMath
    {
        public string Name
        {
            get { return "Default_ShortDiv"; }
        }

        public string Caption
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("\t").AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Default_ShortDiv_Caption")));
                sb.AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Demo_Text")));
                sb.Append("\t").Append(this.Name).AppendLine("(100)");
                return sb.ToString();
            }
        }

        public object Execute(string[] parameters, object[] buff, string equipBrand)
        {
            if (buff.Length == 0) return NullResult;
            if (buff[0] == null) return NullResult;
            if (parameters.Length > 0)
            {
                double divisor = 0;
                double dividend = 0;
                // The cast binds only to dividend, so its fraction is dropped before a double
                // division. For example, 250.7 with "100" gives 250 / 100 = 2.5.
                if (double.TryParse(parameters[0], out divisor)
                    && double.TryParse(buff[0].ToString(), out dividend))
                    return (short)dividend / divisor;
            }
            return buff[0];
        }

        /// <summary>
        /// Unassigned, so empty or null input returns null.
        /// </summary>
        private object NullResult;
    }
}
