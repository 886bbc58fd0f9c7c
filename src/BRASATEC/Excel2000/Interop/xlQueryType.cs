namespace BRASATEC.Excel2000.Interop
{
    /// <summary>相当于VBA的常量xlQueryType</summary>
    public enum xlQueryType : int
    {
        /// <summary>系统值为1</summary>
        xlODBCQuery = 1,
        /// <summary>系统值为2</summary>
        xlDAORecordSet = 2,
        /// <summary>系统值为4</summary>
        xlWebQuery = 4,
        /// <summary>系统值为5</summary>
        xlOLEDBQuery = 5,
        /// <summary>系统值为6</summary>
        xlTextImport = 6,
        /// <summary>系统值为7</summary>
        xlADORecordset = 7
    }

}
