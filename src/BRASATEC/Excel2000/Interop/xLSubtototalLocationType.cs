namespace BRASATEC.Excel2000.Interop
{
    /// <summary>相当于VBA的常量xLSubtototalLocationType</summary>
    public enum xLSubtototalLocationType : int
    {
        /// <summary>系统值为1</summary>
        xlAtTop = 1,
        /// <summary>系统值为2</summary>
        xlAtBottom = 2
    }

}
