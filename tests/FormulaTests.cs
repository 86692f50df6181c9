/*
 * Builds every IMath class in the formula assembly by reflection, as the host does, and checks
 * each formula's output, its brand-dependent byte and word order, its answer to bad registers, and
 * its captions. Run looks a formula up by name and passes the registers as a params array. Text
 * renders results in the invariant culture so that the expected strings compare exactly.
 */
using System;
using System.Globalization;
using System.Linq;
using ICSharpCode.Core;
using Xunit;
using Zenrolor.Maths;

namespace Zenrolor.Math.Default.Tests
{
    public class FormulaTests
    {
        /// <summary>
        /// 如宿主程序：反射创建插件中的公式
        /// </summary>
        static readonly IMath[] Formulas = typeof(IMath).Assembly.GetTypes()
            .Where(t => typeof(IMath).IsAssignableFrom(t) && t.IsClass)
            .Select(t => (IMath)Activator.CreateInstance(t))
            .ToArray();

        /// <summary>
        /// Single throws if no formula, or more than one, has the name, so a duplicate name fails
        /// every test that uses it; passing no registers gives an empty buffer.
        /// </summary>
        static object Run(string name, string[] parameters, string equipBrand, params object[] buff)
        {
            return Formulas.Single(m => m.Name == name).Execute(parameters, buff, equipBrand);
        }

        static string Text(object result)
        {
            // The invariant culture fixes the decimal point in 12.34 and the month-first date
            // layout, whatever the machine's culture.
            return Convert.ToString(result, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Each row gives the name, parameters, brand, registers and expected text; 65436 read as a
        /// short is -100, hence -1 after dividing by 100, and 0 with 16320 is the low-word-first
        /// float 1.5.
        /// </summary>
        [Theory]
        [InlineData("Default_Bit", new[] { "0", "2" }, "Mitsubishi", new object[] { 7 }, "3")]
        [InlineData("Default_Div", new[] { "100" }, "Mitsubishi", new object[] { 1234 }, "12.34")]
        [InlineData("Default_ShortDiv", new[] { "100" }, "Mitsubishi", new object[] { 65436 }, "-1")]
        [InlineData("Default_FormatString", new string[0], "Mitsubishi", new object[] { 16961, 67 }, "ABC")]
        [InlineData("Default_FormatDateTime", new string[0], "Mitsubishi", new object[] { 2026, 12, 11, 8, 30, 5 }, "12/11/2026 08:30:05")]
        [InlineData("Default_FormatTime", new string[0], "Mitsubishi", new object[] { 3725 }, "01:02:05")]
        [InlineData("Default_FormatHX", new string[0], "Mitsubishi", new object[] { "1A" }, "26")]
        [InlineData("Default_FormatHX", new[] { "2" }, "Mitsubishi", new object[] { "1A" }, "13")]
        [InlineData("Default_BCDbit", new[] { "2" }, "Mitsubishi", new object[] { 1234 }, "1")]
        [InlineData("Default_Int32", new string[0], "Mitsubishi", new object[] { 1, 2 }, "131073")]
        [InlineData("Default_Float", new string[0], "Mitsubishi", new object[] { 0, 16320 }, "1.5")]
        public void EachFormulaGivesItsResult(string name, string[] parameters, string equipBrand, object[] buff, string expected)
        {
            Assert.Equal(expected, Text(Run(name, parameters, equipBrand, buff)));
        }

        [Fact]
        public void SiemensSwapsBytesAndWordsUnlikeOtherBrands()
        {
            //一个寄存器：西门子先交换高低字节
            Assert.Equal(1, Run("Default_Bit", new[] { "8" }, "Siemens", 1));
            Assert.Equal(0, Run("Default_Bit", new[] { "8" }, "Mitsubishi", 1));
            //两个寄存器：西门子高字在前，再反转四个字节
            Assert.Equal(512, Run("Default_Bit", new[] { "16", "16" }, "Siemens", 1, 2));
            Assert.Equal(2, Run("Default_Bit", new[] { "16", "16" }, "Mitsubishi", 1, 2));
            // A lowercase brand still selects Siemens order, since 65538 is ToSiemensInt32(1, 2).
            Assert.Equal(65538, Run("Default_Int32", new string[0], "siemens", 1, 2));
            // Both calls give 65535 because the low word -1 is taken as unsigned, whichever
            // register holds it.
            Assert.Equal(65535, Run("Default_Int32", new string[0], "Siemens", 0, -1));
            Assert.Equal(65535, Run("Default_Int32", new string[0], "Mitsubishi", -1, 0));
            Assert.Equal(1.5f, Run("Default_Float", new string[0], "Siemens", 16320, 0));
            Assert.NotEqual(1.5f, Run("Default_Float", new string[0], "Mitsubishi", 16320, 0));
        }

        [Fact]
        public void BadRegistersGiveNoResult()
        {
            // Missing, surplus or non-integer registers make the formulas return null rather than
            // throw, while the date formula falls back to 1 January 1900 for five registers or for
            // month 13.
            Assert.Null(Run("Default_Bit", new[] { "0" }, "Mitsubishi"));
            Assert.Null(Run("Default_Div", new[] { "100" }, "Mitsubishi"));
            Assert.Null(Run("Default_Int32", new string[0], "Mitsubishi", 1, 2, 3));
            Assert.Null(Run("Default_Int32", new string[0], "Mitsubishi", 1, "x"));
            Assert.Null(Run("Default_Float", new string[0], "Mitsubishi", 1));
            Assert.Equal(new DateTime(1900, 1, 1), Run("Default_FormatDateTime", new string[0], "Mitsubishi", 2026, 12, 11, 8, 30));
            Assert.Equal(new DateTime(1900, 1, 1), Run("Default_FormatDateTime", new string[0], "Mitsubishi", 2026, 13, 11, 8, 30, 5));
        }

        [Fact]
        public void EveryCaptionShowsItsTextAndUsage()
        {
            // The resources are registered here, before any caption is read.
            ResourceService.RegisterStrings("TheChecker2.default.StringResources", typeof(IMath).Assembly);
            string[] captions = Formulas.Select(m => m.Caption).ToArray();
            // Adding or removing a formula class changes this count.
            Assert.Equal(10, captions.Length);
            Assert.All(captions, c => Assert.Contains("示例：", c));
            Assert.Contains(captions, c => c.Contains("取十进制数指定位的值(0或1).") && c.Contains("\tDefault_Bit(0,2)"));
            Assert.Contains(captions, c => c.Contains("Float浮点数处理") && c.Contains("\tDefault_Float()"));
        }
    }
}
