//缩写参数
namespace PinYinSpell
{
    /// <summary>
    /// Flags let options be combined with bitwise OR, such as EnableUnicodeLetter | AddSpace, which
    /// gives 0xC; test each one with HasFlag or a mask.
    /// </summary>
    [System.Flags]
    public enum SpellOptions
    {

        /// <summary>
        /// 默认
        /// </summary>
        Default = 0 ,

        /// <summary>
        /// 转换会音译过程中遇到的未知字符为 ? （问号）
        /// <para>
        /// 例：获取汉字 徐（xú）的全拼转换为 XU？
        /// </para>
        /// </summary>
        TranslateUnknowWordToInterrogation = 0x2 ,

        /// <summary>
        /// 转换时识别汉字以外的Unicode 字符
        /// <para>
        /// 例：转换 𡀔
        ///   勿启用此标志转换为 ？
        ///   启用情况下则保留 𡀔字符。
        /// </para>
        /// </summary>
        EnableUnicodeLetter = 0x4 ,

        /// <summary>
        /// 输出结果出入间插入一个空格
        ///  <para>例：获取 『你』的拼音
        /// <list type="table">
        ///   <item>
        ///     <description>默认返回</description>
        ///     <description>NI</description>
        ///   </item>
        ///   <item>
        ///     <description>
        ///     插入一个空格后返回
        ///     </description>
        ///     <description>
        ///     N I
        ///     </description>
        ///   </item>
        /// </list>
        /// 可用此标志开启。
        ///   注:对于一个汉字的全拼获取，插入一个空格是不合理的。
        ///     当缩写时将汉字转换为多个大写字母请启用此标志。
        ///     其他情况请勿启用。
        /// </para>
        /// </summary>
        AddSpace = 0x8
    }
}
