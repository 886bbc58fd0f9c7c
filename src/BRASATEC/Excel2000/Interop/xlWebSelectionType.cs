namespace BRASATEC.Excel2000.Interop
{
    /// <summary>相当于VBA的常量xlWebSelectionType</summary>
    public enum xlWebSelectionType : int
    {
        /// <summary>系统值为1</summary>
        xlEntirePage = 1,
        /// <summary>系统值为2</summary>
        xlAllTables = 2,
        /// <summary>系统值为3</summary>
        xlSpecifiedTables = 3
    }

}
