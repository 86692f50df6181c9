using System;

namespace Zenrolor.Maths
{
    /// <summary>
    /// 公式接口：宿主程序按名称调用公式，把PLC设备变量转化为值.
    /// </summary>
    public interface IMath
    {
        /// <summary>
        /// 公式名称（如 Default_Bit）
        /// </summary>
        string Name { get; }

        /// <summary>
        /// 公式说明及示例
        /// </summary>
        string Caption { get; }

        /// <param name="parameters">公式参数</param>
        /// <param name="buff">PLC设备变量</param>
        /// <param name="equipBrand">设备品牌（Siemens,Mitsubishi）</param>
        object Execute(string[] parameters, object[] buff, string equipBrand);
    }
}
