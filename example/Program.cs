/*
 * Loads every concrete IMath class from the assembly that defines IMath, then either lists each
 * formula's name and caption or runs one formula given on the command line. The first argument
 * carries the formula name and its parameters, the second the device brand, and the rest become
 * register values.
 */
using System;
using System.Linq;
using System.Reflection;
using Zenrolor.Maths;
using ICSharpCode.Core;

namespace Zenrolor.Example
{
    /// <summary>
    /// 宿主程序的示例：注册字符串资源，反射创建插件中的公式，按名称执行一个公式.
    /// 用法：FORMULA BRAND [REGISTER...]，如 Default_Div(100) Mitsubishi 1234；无参数时列出所有公式.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Assembly plugin = typeof(IMath).Assembly;
            ResourceService.RegisterStrings("TheChecker2.default.StringResources", plugin);
            IMath[] maths = plugin.GetTypes()
                .Where(t => typeof(IMath).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract)
                .Select(t => (IMath)Activator.CreateInstance(t))
                .ToArray();

            if (args.Length == 0)
            {
                foreach (IMath math in maths)
                {
                    Console.WriteLine(math.Name);
                    Console.Write(math.Caption);
                }
                return;
            }

            //公式写法：Name(p1,p2) 或 Name()
            string[] formula = args[0].Split('(', ')');
            // First throws when no formula has that name.
            IMath found = maths.First(m => m.Name == formula[0]);
            string[] parameters = formula.Length > 1
                ? formula[1].Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                : new string[0];
            string equipBrand = args.Length > 1 ? args[1] : string.Empty;
            //整数寄存器按int传入，其余按文本传入
            object[] buff = args.Skip(2).Select(a => int.TryParse(a, out int i) ? (object)i : a).ToArray();
            Console.WriteLine(found.Execute(parameters, buff, equipBrand));
        }
    }
}
