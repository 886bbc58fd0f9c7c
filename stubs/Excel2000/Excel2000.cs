// Stand-in for the Excel 2000 interop types: the declarations, with just the members that the
// Excel helper (002) and the report call. ExcelOverNpoi.cs implements them where Excel can't be
// reached through COM activation.
namespace BRASATEC.Excel2000.Interop
{
    public interface Application
    {
        bool Visible { get; set; }
        bool UserControl { get; set; }
        bool DisplayAlerts { get; set; }
        string Name { get; }
        Workbooks Workbooks { get; }
        object Selection { get; }
        void Quit();
    }

    public interface Workbooks
    {
        Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter,
            object Editable, object Notify, object Converter, object AddToMru);
        Workbook Add(object Template);
        void Close();
    }

    public interface Workbook
    {
        string Name { get; }
        Sheets Sheets { get; }
        void Save();
        void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode,
            object ConflictResolution, object AddToMru, object TextCodepage, object TextVisualLayout);
        void Close(object SaveChanges, object Filename, object RouteWorkbook);
    }

    public interface Sheets
    {
        int Count { get; }
        object this[object Index] { get; }
        object Add(object Before, object After, object Count, object Type);
    }

    public interface Worksheet
    {
        string Name { get; set; }
        Application Application { get; }
        Range Rows { get; }
        Range Columns { get; }
        Range Cells { get; }
        Range UsedRange { get; }
        Hyperlinks Hyperlinks { get; }
        Range get_Range(object Cell1, object Cell2);
        void Select(object Replace);
        void Paste(object Destination, object Link);
        void Delete();
    }

    public interface Range
    {
        object this[object RowIndex, object ColumnIndex] { get; }
        object Value2 { get; set; }
        int Row { get; }
        int Column { get; }
        int Count { get; }
        Range Rows { get; }
        Range Columns { get; }
        Range EntireRow { get; }
        Range EntireColumn { get; }
        object Hidden { get; set; }
        object ColumnWidth { get; set; }
        object RowHeight { get; set; }
        object HorizontalAlignment { get; set; }
        Interior Interior { get; }
        Font Font { get; }
        Range get_Range(object Cell1, object Cell2);
        object Select();
        object Activate();
        object Copy(object Destination);
        object AutoFit();
    }

    public interface Interior
    {
        object Color { get; set; }
    }

    public interface Font
    {
        object Color { get; set; }
        object Bold { get; set; }
    }

    public interface Hyperlinks
    {
        object Add(object Anchor, string Address, object SubAddress, object ScreenTip, object TextToDisplay);
    }

    /// <summary>
    /// Here xlNoChange has the value 0; in Excel's interop it is 1.
    /// </summary>
    public enum XlSaveAsAccessMode
    {
        xlNoChange
    }

    /// <summary>
    /// These members take the values 0, 1 and 2 from their order, unlike Excel's constants, which
    /// are -4131, -4152 and -4108.
    /// </summary>
    public enum XlHAlign
    {
        xlHAlignLeft,
        xlHAlignRight,
        xlHAlignCenter
    }
}
