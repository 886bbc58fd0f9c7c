namespace BRASATEC.Excel2000.Interop
{
    /// <summary>相当于VBA的常量xlWebFormatting</summary>
    public enum xlWebFormatting : int
    {
        /// <summary>系统值为1</summary>
        xlWebFormattingAll = 1,
        /// <summary>系统值为2</summary>
        xlWebFormattingRTF = 2,
        /// <summary>系统值为3</summary>
        xlWebFormattingNone = 3
    }

}
