namespace BRASATEC.Excel2000.Interop
{
    /// <summary>相当于VBA的常量xlColumnDataType</summary>
    public enum xlColumnDataType : int
    {
        /// <summary>系统值为1</summary>
        xlGeneralFormat = 1,
        /// <summary>系统值为2</summary>
        xlTextFormat = 2,
        /// <summary>系统值为3</summary>
        xlMDYFormat = 3,
        /// <summary>系统值为4</summary>
        xlDMYFormat = 4,
        /// <summary>系统值为5</summary>
        xlYMDFormat = 5,
        /// <summary>系统值为6</summary>
        xlMYDFormat = 6,
        /// <summary>系统值为7</summary>
        xlDYMFormat = 7,
        /// <summary>系统值为8</summary>
        xlYDMFormat = 8,
        /// <summary>系统值为9</summary>
        xlSkipColumn = 9,
        /// <summary>系统值为10</summary>
        xlEMDFormat = 10
    }

}
