/*
 * Tests how cCell reads cell text as numbers and dates, and how cExcel reads colours and clears a
 * sheet. The parsing tests give cCell a FakeCell, a RealProxy that stands in for an Excel Range:
 * reading Value2 gives the text, reading Color gives 0, and any other member gives a further
 * FakeCell of its return type, so chained reads such as a font's colour still resolve. The colour
 * test writes a real .xls file with NPOI, opens it through cExcel, checks the first cell's colours
 * from both cCell constructors, then clears the sheet.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using BRASATEC.Excel2000.Interop;
using BRASATEC.ExcelHelper;
using Xunit;

namespace Tests
{
    // A cell of a sheet, as Excel would hand it to cCell: its text and colours (OLE 0).
    class FakeCell : RealProxy
    {
        readonly string m_sText;
        FakeCell(Type t, string zsText) : base(t) { m_sText = zsText; }
        public static Range Of(string zsText) { return (Range)new FakeCell(typeof(Range), zsText).GetTransparentProxy(); }
        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            object ret = call.MethodName == "get_Value2" ? (object)m_sText : call.MethodName == "get_Color" ? (object)0 : new FakeCell(((System.Reflection.MethodInfo)call.MethodBase).ReturnType, m_sText).GetTransparentProxy();
            return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
        }
    }

    public class ExcelHelperTests
    {
        [Fact]
        public void CellTextParsesAsNumbersAndSerialDates()
        {
            Assert.Equal(12, new cCell(0, 0, FakeCell.Of(" 12 ")).ToInt());
            Assert.Equal(2.5, new cCell(0, 0, FakeCell.Of("2.5")).ToDouble());
            // Text "3" read as a serial date gives 2 January 1900, the same as
            // DateTime.FromOADate(3), where serial 0 is 30 December 1899.
            Assert.Equal(new DateTime(1900, 1, 2), new cCell(0, 0, FakeCell.Of("3")).ToDateTime());
            DateTime def = new DateTime(2000, 5, 5);
            // Empty text gives back the default passed in rather than failing.
            Assert.Equal(def, new cCell(0, 0, FakeCell.Of("")).ToDateTime(def));
            Assert.True(new cCell(0, 0, FakeCell.Of("  ")).IsEmpty);
        }

        [Fact]
        public void BadCellTextIsLoggedAndGivesTheDefault()
        {
            cCell cell = new cCell(4, 2, FakeCell.Of("abc"));
            // the report's sheets log when their finalizer can't release them as COM objects
            GC.Collect();
            GC.WaitForPendingFinalizers();
            int before = cExcel.m_errLog.Count;
            // Each of the four bad reads logs once and gives its fallback: int.MaxValue, NaN, the
            // default passed in, or DateTime.MinValue.
            Assert.Equal(int.MaxValue, cell.ToInt());
            Assert.True(double.IsNaN(cell.ToDouble()));
            DateTime def = new DateTime(2000, 5, 5);
            Assert.Equal(def, cell.ToDateTime(def));
            Assert.Equal(DateTime.MinValue, cell.ToDateTime());
            Assert.Equal(before + 4, cExcel.m_errLog.Count);
        }

        // A sheet as the Excel stand-in opens it: a cell's font colour is its ForeColor and its
        // fill its BackColor; clearing the sheet empties its first row and column too.
        [Fact]
        public void CellsTakeTheirColoursAndTheSheetClearsFromItsFirstCell()
        {
            var book = new NPOI.HSSF.UserModel.HSSFWorkbook();
            var style = book.CreateCellStyle();
            style.FillForegroundColor = NPOI.SS.UserModel.IndexedColors.Yellow.Index;
            style.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            var font = book.CreateFont(); font.Color = NPOI.SS.UserModel.IndexedColors.Red.Index; style.SetFont(font);
            var sh = book.CreateSheet("S");
            var c = sh.CreateRow(0).CreateCell(0); c.SetCellValue("a"); c.CellStyle = style;
            sh.CreateRow(1).CreateCell(1).SetCellValue("b");
            string f = System.IO.Path.GetTempFileName() + ".xls";
            using (var o = System.IO.File.Create(f)) book.Write(o);

            var excel = new cExcel();
            cWorkSheet sheet = excel.OpenWorkBook(f).oWorkSheetFirst;
            // Both cCell constructors are checked, the one taking only the cell and the one also
            // taking row and column, and they must give the same colours.
            foreach (cCell cell in new[] { new cCell(sheet.Cell(0, 0)), new cCell(0, 0, sheet.Cell(0, 0)) })
            {
                Assert.Equal(System.Drawing.Color.Red.ToArgb(), cell.ForeColor.ToArgb());
                Assert.Equal(System.Drawing.Color.Yellow.ToArgb(), cell.BackColor.ToArgb());
            }
            sheet.ClearAllCells();
            // The first row and column are cleared as well as the cell at (1, 1).
            Assert.Equal("", sheet.ReadCell(0, 0));
            Assert.Equal("", sheet.ReadCell(1, 1));
            excel.Quit();
            System.IO.File.Delete(f);
        }
    }
}
