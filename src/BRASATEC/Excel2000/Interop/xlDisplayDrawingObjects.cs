namespace BRASATEC.Excel2000.Interop
{
    /// <summary>相当于VBA的常量xlDisplayDrawingObjects</summary>
    public enum xlDisplayDrawingObjects : int
    {
        /// <summary>系统值为-4104</summary>
        xlDisplayShapes = -4104,
        /// <summary>系统值为3</summary>
        xlHide = 3,
        /// <summary>系统值为2</summary>
        xlPlaceholders = 2
    }

}
