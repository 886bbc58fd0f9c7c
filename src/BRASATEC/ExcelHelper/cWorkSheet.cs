/*
 * Wraps one Excel worksheet and maps zero-based row and column indexes onto Excel's one-based
 * cells: Cell(r, c) addresses Excel row r+1 and column c+1, and Row, Column, the formatting
 * helpers and the reads and writes all go through it. Hiding rows and copying work by selecting a
 * sheet and a range and then acting on Application.Selection, so they depend on the order of those
 * Select calls. Read and write failures go to cExcel's static error helpers, which throw. The
 * finalizer releases the wrapped COM sheet, so each wrapper accounts for one release of the sheet
 * it was given.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Resources;
using System.Text;
using System.Windows.Forms;

using BRASATEC.Excel2000.Interop;
using Sys.Enums;

using Excel = BRASATEC.Excel2000.Interop;

using Sys;

namespace BRASATEC.ExcelHelper
{
  public class cWorkSheet
  {
    #region Public Ports

    public BRASATEC.Excel2000.Interop.Worksheet Com
    {
      get  { return m_com; }
    }
    public string Name
    {
      get { return m_com.Name; }
      set { m_com.Name = value; }
    }
    public int RowCount
    {
      get { return m_com.Rows.Count+ 1; }
    }
    public int UsedRowCount
    {
      // Adds 1 to Excel's count: a used range of 10 rows gives 11, which as a zero-based loop
      // bound covers Cell rows 0 to 10, that is Excel rows 1 to 11.
      get { return m_com.UsedRange.Rows.Count + 1; }
    }
    public int ColumnCount
    {
      get { return m_com.Columns.Count + 1; }
    }
    public int UsedColumCount
    {
      get { return m_com.UsedRange.Columns.Count + 1; }
    }
    #endregion

    #region Main Export Methods
    private Worksheet m_com;

    public cWorkSheet(BRASATEC.Excel2000.Interop.Worksheet zoWorksheet)
    {
      m_com = zoWorksheet;
    }

    ~cWorkSheet()
    {
      try
      {
        // Each wrapper does this when finalized, including the wrappers cWorkBook creates for
        // every lookup.
        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_com);
      }
      catch (Exception oException) {cExcel.ExcelAddError(null, "Cannot delete WorkSheet COM(m_com) object from memory... Reason" + oException.Message, oException); }
    }

    /// <summary>
    /// On failure the exception is passed to ErrorF with errRule, and the method returns false if
    /// ErrorF returns.
    /// </summary>
    public bool DeleteMe(EErrRule errRule)
    {
      try
      {
        m_com.Delete();
        return true;
      }
      catch (Exception e)
      { Sys.g.ErrorF(errRule, "Cannot delete sheet... Raw Reason: {0}", e); return false;}
    }

    /// <summary>
    /// rowFrom and rowTo are zero-based, so rowFrom 2 and rowTo 4 hide or show Excel rows 3 to 5.
    /// </summary>
    public void SetRowsHiddenStatus(bool isHidden, int rowFrom, int rowTo)
    {
      m_com.Select(Type.Missing);

      Excel.Range cellFrom, cellTo, rowRange;
      cellFrom = Cell(rowFrom, 1);
      cellTo = Cell(rowTo, 1);
      rowRange = m_com.Rows.get_Range( cellFrom, cellTo );
      rowRange.Select();

      // Application.Selection refers to the active sheet, which is why the sheet and then the row
      // range are selected before this line.
      Excel.Range r = (Range)this.m_com.Application.Selection;

      r.EntireRow.Hidden = isHidden;
    }

    public void ClearAllCells()
    {
	    int rowCount = UsedRowCount;
	    int colCount = UsedColumCount;

	    // With a used range of 3 rows by 2 columns the bounds are 4 and 3, so Excel rows 1 to 4
	    // and columns 1 to 3 are set to an empty string, counting from A1 and not from where the
	    // used range begins.
	    for (int row = 0; row < rowCount; row++)
	    {
		    for (int col = 0; col < colCount; col++)
		    {
          Excel.Range r = Cell(row, col);
          r.Value2 = "";
		    }
	    }
    }

    public void CopyTo(cWorkSheet workSheetTo)
    {
	    int rowCount = UsedRowCount;
	    int colCount = UsedColumCount;

      
      m_com.Select(Type.Missing);
      // Selecting all cells and then copying the selection puts the whole sheet on the clipboard;
      // Activate only moves the active cell within that selection.
      m_com.Cells.Select();
      Cell(rowCount, colCount).Activate();

      Excel.Range r = (Range)this.m_com.Application.Selection;
      r.Copy(Type.Missing);

	    workSheetTo.Com.Select(Type.Missing);
      // Cell takes zero-based indexes, so this paste anchor is Excel row 2, column 2 (B2).
      Excel.Range rr = workSheetTo.Cell(1, 1);

      workSheetTo.Com.Select(Type.Missing);
      rr.Select();
      // Paste targets the destination sheet's current selection, which is why rr is selected
      // first.
      workSheetTo.Com.Paste(Type.Missing, Type.Missing);
    }

    public void CopyTo(cWorkSheet workSheetTo, int rowFrom, int colFrom, int rowTo, int colTo)
    {
	    int rowCount = UsedRowCount;
	    int colCount = UsedColumCount;

      m_com.Select(Type.Missing);
      // Copies from the given zero-based start cell to GetLastCell; rowTo and colTo are the
      // zero-based anchor of the paste, not the end of the range.
      Excel.Range r = m_com.get_Range(Cell(rowFrom, colFrom), GetLastCell());
      r.Select();

      Excel.Range r2 = (Range)this.m_com.Application.Selection;
      r2.Copy(Type.Missing);


	    workSheetTo.Com.Select(Type.Missing);
      Excel.Range rr = workSheetTo.Cell(rowTo, colTo);

      workSheetTo.Com.Select(Type.Missing);
      rr.Select();
      workSheetTo.Com.Paste(Type.Missing, Type.Missing);


      // Copy Column WIndows as well
      for (int col = colFrom; col <= colCount; col++)
      {
        // Each width goes to the same column index on the destination, not shifted by colTo, and
        // the loop runs from colFrom through the used column count plus one.
        Excel.Range r3 = this.Column(col);      
        Excel.Range r4 = workSheetTo.Column(col);
        // Going through ToString handles a Variant that may come back boxed.
        double w = Convert.ToDouble(r3.ColumnWidth.ToString() );
        r4.ColumnWidth = w; 
      }
      // Copy Height Rows as well
      for (int row = rowFrom; row <= rowCount; row++)
      {
        // Heights follow the same rule: the same row index on the destination, for rows rowFrom
        // through the used row count plus one.
        Excel.Range r5 = this.Row(row);      
        Excel.Range r6 = workSheetTo.Row(row);
        double h = Convert.ToDouble(r5.RowHeight.ToString() );
        r6.RowHeight = h; 
      }
  
    }

    public void WriteCell(int row, int col, string text)
    {
      try
      {
        // Any failure, an out-of-range index included, is rethrown as ApplicationException with
        // the coordinates, sheet name and value.
        Excel.Range oCell = Cell(row, col);
        oCell.Value2 = text;
      }
      catch (Exception oException) { cExcel.ExcelRaiseError(null, "\tCannot Write Excel Cell: (" + row + "," + col + ")\r\n\t\tWorksheet: \"" + Name + "\t\r\n\t\tValue: \"" + text + "\"\r\n" + oException.Message); }
    }
    public void WriteCell(cCell cell, string text)
    {
      try
      {
        Excel.Range oCell = Cell(cell.Row, cell.Column);
        oCell.Value2 = text;
      }
      catch (Exception oException) { cExcel.ExcelRaiseError(null, "\tCannot Write Excel Cell:" + cell.GetInfo() + "\r\n\t\tWorksheet: \"" + Name + "\t\r\n" + oException.Message); }
    }

    public string ReadCell(int row, int col)
    {
      try
      {
        Excel.Range oCell = Cell(row, col);
        Object o = oCell.Value2;
        // An empty cell yields null from Value2 and comes back as an empty string; other values
        // use ToString, so a numeric 3 comes back as "3".
        return o == null ? "" : o.ToString();
      }
      catch (Exception oException) 
      { 
        cExcel.ExcelRaiseError(null, "\tCannot Read Excel Cell: (" + row + "," + col + ")\r\n \tWorksheet: \"" + Name + "\t\r\n",oException); return null;
      }
    }

    public int WriteCells(cCell[,] cellArr)
    {
      int c = 0;
      cCell cell;
      // Uses the array's own lower bounds, so arrays that do not start at 0 are still walked in
      // full; the result counts only cells whose Write returned true.
      for (Int32 i = cellArr.GetLowerBound(0); i <= cellArr.GetUpperBound(0); i++)
        for (Int32 j = cellArr.GetLowerBound(1); j <= cellArr.GetUpperBound(1); j++)
        {
          cell = cellArr[i, j];
          if (cell.Write(this) == true) 
            c++;
        }
      return c;
    }

    #endregion
    #region Main Internal Properties And Methods

    public Excel.Range Row(int iRow)
    {
      // Column 1 only picks some cell in the row; EntireRow widens it to the whole Excel row
      // iRow+1.
      return Cell(iRow, 1).EntireRow;
    }
    public Excel.Range Column(int iColumn)
    {
      return Cell(1, iColumn).EntireColumn;
    }
    public Excel.Range Cell(int iRow, int iColumn)
    {
      // The +1 on both indexes makes this API zero-based: Cell(0, 0) is A1 and Cell(2, 3) is D3.
      return (Excel.Range)m_com.Cells[iRow + 1, iColumn+1];
    }
    public Excel.Range GetLastCell()
    {
      // Uses the used counts as they are, and they already include +1, so a used range of 3 rows
      // by 2 columns gives Cells[4, 3], that is C4.
      return (Excel.Range)m_com.Cells[UsedRowCount, UsedColumCount];
    }
    public void BoldCell(int iRow, int iColumn)
    {
      Cell(iRow, iColumn).Font.Bold = true;
    }
    public void BoldRow(int iRow)
    {
      Row(iRow).Font.Bold = true;
    }
    public void SetColumnWidth(int iColumn, int iWidth)
    {
      Column(iColumn).ColumnWidth = iWidth;
    }
    public void AutofitColumn(int iColumn)
    {
      Column(iColumn).AutoFit();
    }
    public void AlignCellLeft(int iRow, int iColumn)
    {
      Cell(iRow, iColumn).HorizontalAlignment = XlHAlign.xlHAlignLeft;
    }
    public void AlignColumnLeft(int iColumn)
    {
      Column(iColumn).HorizontalAlignment = XlHAlign.xlHAlignLeft;
    }
    public void AlignCellRight(int iRow, int iColumn)
    {
      Cell(iRow, iColumn).HorizontalAlignment = XlHAlign.xlHAlignRight;
    }
    public void AlignCellCenter(int iRow, int iColumn)
    {
      Cell(iRow, iColumn).HorizontalAlignment = XlHAlign.xlHAlignCenter;
    }
    public void SetCellBackColor(int iRow, int iColumn, System.Drawing.Color oColor)
    {
      // ColorTranslator.ToOle turns the color into the OLE integer form that Interior.Color takes.
      Cell(iRow, iColumn).Interior.Color = ColorTranslator.ToOle(oColor);
    }

    public void SetHyperlinks(BRASATEC.Excel2000.Interop.Range cell, cWorkSheet workSheet, int rowRef, int colRef)
    {
      byte[] bArr;                    
      string col;
      String reference;
      string text;

      // Builds a one-letter column name from the 1-based colRef: 65 + colRef - 1 is its ASCII
      // code, so colRef 3 gives C, and with rowRef 5 the reference reads SheetName!C5, with rowRef
      // used as an Excel row number.
      bArr = new Byte[]  {(byte)(65 + colRef - 1), };
      col = new String(Encoding.ASCII.GetChars(bArr));
      reference = workSheet.Name  + "!" + col + rowRef;
      // An empty cell is given a space so that the hyperlink has display text.
      if (cell.Value2 == null)
        cell.Value2 = " ";
      text = g.ToStr(cell.Value2);
      if (text.Trim() == "Errors!C4")
        text = " ";
      // An empty Address with the sheet reference as SubAddress makes the link jump to a place
      // inside the workbook.
      m_com.Hyperlinks.Add(cell, "", reference, Type.Missing, text);

    }

    public void SetRowBackColor(int iRow, System.Drawing.Color oColor)
    {
      Row(iRow).Interior.Color = ColorTranslator.ToOle(oColor);
    }
    public void SetCellForeColor(int iRow, int iColumn, System.Drawing.Color oColor)
    {
      Cell(iRow, iColumn).Font.Color = ColorTranslator.ToOle(oColor);
    }
    public void SetRowForeColor(int iRow, System.Drawing.Color oColor)
    {
      Row(iRow).Font.Color = ColorTranslator.ToOle(oColor);
    }

    public string CellName(int row, int col)
    {

      byte[] bArr;
      string alpha;
      
      // Same letter rule as SetHyperlinks: col 2 and row 7 give "B7", with both taken as Excel
      // coordinates, unlike Cell.
      bArr = new Byte[]  {(byte)(65 + col - 1), };
      alpha = new String(Encoding.ASCII.GetChars(bArr));
      return alpha + row;
    }
    public string CellNameValue(int row, int col)
    {
      byte[] bArr;
      string alpha;
      
      bArr = new Byte[]  {(byte)(65 + col - 1), };
      alpha = new String(Encoding.ASCII.GetChars(bArr));
      // The name comes from the raw arguments while the value is read through Cell, so for row 4
      // and col 2 the text starts with B4 but the value comes from Excel cell C5.
      Excel.Range c = Cell(row, col);
      return alpha + row.ToString() + " \"" + c.Value2 + "\"";
    }
    #endregion
  }
}
