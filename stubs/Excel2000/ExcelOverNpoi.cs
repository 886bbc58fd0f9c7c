// Stand-in for Excel, the host program that the report drives (Mono can't activate it through
// COM): plain classes behind the interop interfaces of Excel2000.cs that hold each workbook in
// memory and hand its .xls file on to NPOI (HSSF). What the report reaches does its real work;
// the members that no job reaches (Hidden, HorizontalAlignment, AutoFit, Font.Bold, setting a
// colour, Hyperlinks) do nothing.
using System;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;

namespace BRASATEC.Excel2000.Interop
{
    /// <summary>
    /// The application: cExcel takes it where the ProgID can't be activated.
    /// </summary>
    public class ExcelApplication : Application
    {
        readonly ExcelWorkbooks m_workbooks;
        /// <summary>The range that Range.Copy copied last, for Worksheet.Paste.</summary>
        internal ExcelRange m_copied;

        public ExcelApplication() { m_workbooks = new ExcelWorkbooks(this); }

        public bool Visible { get; set; }
        public bool UserControl { get; set; }
        public bool DisplayAlerts { get; set; }
        public string Name { get { return "Excel"; } }
        public Workbooks Workbooks { get { return m_workbooks; } }
        /// <summary>The range selected last.</summary>
        public object Selection { get; internal set; }
        public void Quit() { m_workbooks.Close(); }
    }

    public class ExcelWorkbooks : Workbooks
    {
        readonly ExcelApplication m_app;

        public ExcelWorkbooks(ExcelApplication app) { m_app = app; }

        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter,
            object Editable, object Notify, object Converter, object AddToMru)
        {
            using (FileStream file = File.OpenRead(Filename))
                return new ExcelWorkbook(m_app, new HSSFWorkbook(file), Filename);
        }
        public Workbook Add(object Template)
        {
            HSSFWorkbook book = new HSSFWorkbook();
            book.CreateSheet("Sheet1");
            return new ExcelWorkbook(m_app, book, null);
        }
        /// <summary>
        /// Closes every workbook without saving: each is held in memory only by its callers, so
        /// there is nothing to release.
        /// </summary>
        public void Close() { }
    }

    public class ExcelWorkbook : Workbook
    {
        internal readonly ExcelApplication m_app;
        internal readonly HSSFWorkbook m_book;
        string m_path;

        public ExcelWorkbook(ExcelApplication app, HSSFWorkbook book, string path)
        {
            m_app = app;
            m_book = book;
            m_path = path;
        }

        public string Name { get { return m_path == null ? "Book1" : Path.GetFileName(m_path); } }
        public Sheets Sheets { get { return new ExcelSheets(this); } }
        public void Save()
        {
            using (FileStream file = File.Create(m_path))
                m_book.Write(file);
        }
        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode,
            object ConflictResolution, object AddToMru, object TextCodepage, object TextVisualLayout)
        {
            m_path = (string)xItem(Filename);
            Save();
        }
        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            string path = xItem(Filename) as string;
            if (path != null)
                m_path = path;
            if (true.Equals(xItem(SaveChanges)))
                Save();
        }

        /// <summary>cWorkBook hands its arguments in one-item arrays.</summary>
        static object xItem(object arg)
        {
            object[] items = arg as object[];
            return items != null ? items[0] : arg;
        }
    }

    public class ExcelSheets : Sheets
    {
        readonly ExcelWorkbook m_workbook;

        public ExcelSheets(ExcelWorkbook workbook) { m_workbook = workbook; }

        public int Count { get { return m_workbook.m_book.NumberOfSheets; } }
        /// <summary>1-based, as in Excel.</summary>
        public object this[object Index]
        {
            get { return new ExcelWorksheet(m_workbook, m_workbook.m_book.GetSheetAt(Convert.ToInt32(Index) - 1)); }
        }
        /// <summary>Adds a sheet after After, or else before Before or the first sheet.</summary>
        public object Add(object Before, object After, object Count, object Type)
        {
            HSSFWorkbook book = m_workbook.m_book;
            ExcelWorksheet after = After as ExcelWorksheet, before = Before as ExcelWorksheet;
            int position = after != null ? book.GetSheetIndex(after.m_sheet) + 1 : before != null ? book.GetSheetIndex(before.m_sheet) : 0;
            int n = book.NumberOfSheets + 1;
            while (book.GetSheet("Sheet" + n) != null)
                n++;
            ISheet sheet = book.CreateSheet("Sheet" + n);
            book.SetSheetOrder(sheet.SheetName, position);
            return new ExcelWorksheet(m_workbook, sheet);
        }
    }

    public class ExcelWorksheet : Worksheet
    {
        internal readonly ExcelWorkbook m_workbook;
        internal readonly ISheet m_sheet;

        public ExcelWorksheet(ExcelWorkbook workbook, ISheet sheet)
        {
            m_workbook = workbook;
            m_sheet = sheet;
        }

        int xIndex { get { return m_workbook.m_book.GetSheetIndex(m_sheet); } }

        public string Name
        {
            get { return m_sheet.SheetName; }
            set { m_workbook.m_book.SetSheetName(xIndex, value); }
        }
        public Application Application { get { return m_workbook.m_app; } }
        public Range Rows { get { return Cells.Rows; } }
        public Range Columns { get { return Cells.Columns; } }
        /// <summary>The whole sheet.</summary>
        public Range Cells { get { return new ExcelRange(this, 0, 0, ExcelRange.LAST_ROW, ExcelRange.LAST_COLUMN, 0); } }
        /// <summary>From A1 to the last row and the last column that hold a cell.</summary>
        public Range UsedRange
        {
            get
            {
                int lastColumn = 0;
                foreach (IRow row in m_sheet)
                    lastColumn = Math.Max(lastColumn, row.LastCellNum - 1);
                return new ExcelRange(this, 0, 0, m_sheet.LastRowNum, lastColumn, 0);
            }
        }
        public Hyperlinks Hyperlinks { get { return null; } }
        public Range get_Range(object Cell1, object Cell2)
        {
            ExcelRange from = (ExcelRange)Cell1, to = (ExcelRange)Cell2;
            return new ExcelRange(this, from.m_row1, from.m_column1, to.m_row2, to.m_column2, 0);
        }
        /// <summary>Makes the sheet the active one.</summary>
        public void Select(object Replace) { m_workbook.m_book.SetActiveSheet(xIndex); }
        /// <summary>Puts what was copied last at the destination, or else at the selection.</summary>
        public void Paste(object Destination, object Link)
        {
            m_workbook.m_app.m_copied.xPasteOn((Destination as ExcelRange) ?? (ExcelRange)m_workbook.m_app.Selection);
        }
        public void Delete() { m_workbook.m_book.RemoveSheetAt(xIndex); }
    }

    /// <summary>
    /// A block of cells, rows and columns 0-based and inclusive here, 1-based through the
    /// interface as in Excel.
    /// </summary>
    public class ExcelRange : Range
    {
        internal const int LAST_ROW = 65535;
        internal const int LAST_COLUMN = 255;

        internal readonly ExcelWorksheet m_sheet;
        internal readonly int m_row1, m_column1, m_row2, m_column2;
        /// <summary>What Count counts: 0 cells, 1 rows, 2 columns.</summary>
        readonly int m_countBy;

        public ExcelRange(ExcelWorksheet sheet, int row1, int column1, int row2, int column2, int countBy)
        {
            m_sheet = sheet;
            m_row1 = row1;
            m_column1 = column1;
            m_row2 = row2;
            m_column2 = column2;
            m_countBy = countBy;
        }

        ISheet xSheet { get { return m_sheet.m_sheet; } }

        public object this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int row = m_row1 + Convert.ToInt32(RowIndex) - 1, column = m_column1 + Convert.ToInt32(ColumnIndex) - 1;
                return new ExcelRange(m_sheet, row, column, row, column, 0);
            }
        }
        /// <summary>
        /// The first cell's value: text, a number or nothing. Text that reads as a number is stored
        /// as one, as Excel does with what is typed in.
        /// </summary>
        public object Value2
        {
            get { return xValue(xCell(false)); }
            set
            {
                double number;
                if (value is string && double.TryParse((string)value, out number) && !double.IsNaN(number) && !double.IsInfinity(number))
                    value = number;
                for (int row = m_row1; row <= m_row2; row++)
                    for (int column = m_column1; column <= m_column2; column++)
                        xSetValue(xCell(xSheet, row, column, true), value);
            }
        }
        public int Row { get { return m_row1 + 1; } }
        public int Column { get { return m_column1 + 1; } }
        public int Count
        {
            get
            {
                int rows = m_row2 - m_row1 + 1, columns = m_column2 - m_column1 + 1;
                return m_countBy == 1 ? rows : m_countBy == 2 ? columns : rows * columns;
            }
        }
        public Range Rows { get { return new ExcelRange(m_sheet, m_row1, m_column1, m_row2, m_column2, 1); } }
        public Range Columns { get { return new ExcelRange(m_sheet, m_row1, m_column1, m_row2, m_column2, 2); } }
        public Range EntireRow { get { return new ExcelRange(m_sheet, m_row1, 0, m_row2, LAST_COLUMN, 0); } }
        public Range EntireColumn { get { return new ExcelRange(m_sheet, 0, m_column1, LAST_ROW, m_column2, 0); } }
        public object Hidden { get { return null; } set { } }
        /// <summary>In characters, as in Excel; NPOI counts 1/256 of a character.</summary>
        public object ColumnWidth
        {
            get { return xSheet.GetColumnWidth(m_column1) / 256.0; }
            set
            {
                for (int column = m_column1; column <= m_column2; column++)
                    xSheet.SetColumnWidth(column, (int)(Convert.ToDouble(value) * 256));
            }
        }
        /// <summary>In points.</summary>
        public object RowHeight
        {
            get
            {
                IRow row = xSheet.GetRow(m_row1);
                return (double)(row != null ? row.HeightInPoints : xSheet.DefaultRowHeightInPoints);
            }
            set
            {
                for (int row = m_row1; row <= m_row2; row++)
                    (xSheet.GetRow(row) ?? xSheet.CreateRow(row)).HeightInPoints = (float)Convert.ToDouble(value);
            }
        }
        public object HorizontalAlignment { get { return null; } set { } }
        public Interior Interior { get { return new ExcelInterior(this); } }
        public Font Font { get { return new ExcelFont(this); } }
        public Range get_Range(object Cell1, object Cell2) { return m_sheet.get_Range(Cell1, Cell2); }
        public object Select()
        {
            m_sheet.m_workbook.m_app.Selection = this;
            return true;
        }
        /// <summary>Makes a cell of the selection the active one, which changes nothing here.</summary>
        public object Activate() { return true; }
        /// <summary>Copies to the destination, or else keeps the range for Worksheet.Paste.</summary>
        public object Copy(object Destination)
        {
            ExcelRange to = Destination as ExcelRange;
            if (to != null)
                xPasteOn(to);
            else
                m_sheet.m_workbook.m_app.m_copied = this;
            return true;
        }
        public object AutoFit() { return null; }

        /// <summary>Values and styles, with the top left cell at the first cell of at.</summary>
        internal void xPasteOn(ExcelRange at)
        {
            for (int r = m_row1; r <= m_row2; r++)
                for (int c = m_column1; c <= m_column2; c++)
                {
                    ICell from = xCell(xSheet, r, c, false);
                    ICell to = xCell(at.xSheet, at.m_row1 + r - m_row1, at.m_column1 + c - m_column1, from != null);
                    if (to == null)
                        continue;
                    if (from == null)
                    {
                        to.Row.RemoveCell(to);
                        continue;
                    }
                    to.CellStyle = from.CellStyle;
                    xSetValue(to, xValue(from));
                }
        }
        /// <summary>The first cell, or null where it doesn't exist and isn't to be made.</summary>
        internal ICell xCell(bool create) { return xCell(xSheet, m_row1, m_column1, create); }
        /// <summary>Excel's colour number (red in the low byte) of a palette colour.</summary>
        internal int xOleColor(short index)
        {
            HSSFColor color = m_sheet.m_workbook.m_book.GetCustomPalette().GetColor(index);
            byte[] rgb = color != null ? color.RGB : new byte[3];
            return rgb[0] | rgb[1] << 8 | rgb[2] << 16;
        }

        static ICell xCell(ISheet sheet, int row, int column, bool create)
        {
            IRow r = sheet.GetRow(row);
            if (r == null && create)
                r = sheet.CreateRow(row);
            if (r == null)
                return null;
            return r.GetCell(column) ?? (create ? r.CreateCell(column) : null);
        }
        static object xValue(ICell cell)
        {
            if (cell == null)
                return null;
            switch (cell.CellType)
            {
                case CellType.String: return cell.StringCellValue;
                case CellType.Numeric: return cell.NumericCellValue;
                case CellType.Boolean: return cell.BooleanCellValue;
                default: return null;
            }
        }
        static void xSetValue(ICell cell, object value)
        {
            if (value is double)
                cell.SetCellValue((double)value);
            else if (value is bool)
                cell.SetCellValue((bool)value);
            else if (value == null || "".Equals(value))
                cell.SetCellType(CellType.Blank);
            else
                cell.SetCellValue(value.ToString());
        }
    }

    public class ExcelInterior : Interior
    {
        readonly ExcelRange m_range;

        public ExcelInterior(ExcelRange range) { m_range = range; }

        /// <summary>The fill of the first cell; white where it has none.</summary>
        public object Color
        {
            get
            {
                ICell cell = m_range.xCell(false);
                if (cell == null || cell.CellStyle.FillPattern == FillPattern.NoFill)
                    return 0xFFFFFF;
                return m_range.xOleColor(cell.CellStyle.FillForegroundColor);
            }
            set { }
        }
    }

    public class ExcelFont : Font
    {
        readonly ExcelRange m_range;

        public ExcelFont(ExcelRange range) { m_range = range; }

        /// <summary>The font colour of the first cell; black where it has none.</summary>
        public object Color
        {
            get
            {
                ICell cell = m_range.xCell(false);
                if (cell == null)
                    return 0;
                return m_range.xOleColor(cell.CellStyle.GetFont(m_range.m_sheet.m_workbook.m_book).Color);
            }
            set { }
        }
        public object Bold { get { return null; } set { } }
    }
}
