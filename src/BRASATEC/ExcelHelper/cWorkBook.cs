/*
 * Wraps one Excel workbook belonging to a cExcel: it opens the file when it exists, and otherwise
 * creates a new workbook and saves it at that path at once. Sheets are reached by 1-based position
 * or by name, and every lookup builds a fresh cWorkSheet wrapper around the COM sheet. Name
 * lookups go through xGetWorkSheetByName, whose error rule decides whether a miss is ignored,
 * logged or thrown; FindOrCreateNew appends a new sheet after the last one when no name matches.
 * Close and CloseAs also remove the path from the owning cExcel's workbook table, so a later
 * OpenWorkBook opens the file again.
 */
using System;
using System.IO;
using System.Drawing.Imaging;
using System.Resources;
using System.Windows.Forms;

using BRASATEC.Excel2000.Interop;
using Sys.Enums;

using Sys;

namespace BRASATEC.ExcelHelper
{
  /// <summary>
  ///   Excel WorkBook... COM-ified was used to open a file via Excel in this class
  /// </summary>
  public class cWorkBook
  {
    #region Public Ports:
    public string Path
    {
      get { return m_path; }
      set { m_path = value; }
    }
    public BRASATEC.Excel2000.Interop.Workbook  Com
    {
      get { return m_com; }
    }
    public string Name
    {
      get  { return m_com.Name; }
    }
    public int   iSheetCount
    {
      get { return m_com.Sheets.Count; }
    }
    public cWorkSheet oWorkSheetFirst
    {
      get
      {
        // Sheets is 1-based, so index 1 is the first sheet; when there are no sheets this returns
        // null instead of indexing.
        if (iSheetCount <= 0)  return null;
        Worksheet oCOM = (Worksheet)m_com.Sheets[1];
        return new cWorkSheet(oCOM);
      }
    }
    public cWorkSheet oWorkSheetLast
    {
      get
      {
        if (iSheetCount <= 0) return null;
        // iSheetCount is both the count and the 1-based index of the last sheet.
        Worksheet oCOM = (Worksheet)m_com.Sheets[iSheetCount];
        return new cWorkSheet(oCOM);
      }
    }   
    #endregion

    private string           m_path;
    private BRASATEC.Excel2000.Interop.Workbook  m_com;
    private cExcel           m_excel;
    

    public cWorkBook(cExcel excel, string path)
    {
      object oMissing = Type.Missing;
      
      m_excel = excel;
      m_path = path;

      // A missing file is not an error: a new workbook is created and saved under path, so the
      // file exists once construction finishes.
      if (File.Exists(path))
      {
        m_com = excel.Com.Workbooks.Open(path, 
                                                   oMissing,
                                                   oMissing,
                                                   oMissing,
                                                   oMissing,
                                                   oMissing,
                                                   oMissing,
                                                   oMissing,
                                                   oMissing,
                                                   oMissing,
                                                   oMissing,
                                                   oMissing,
                                                   oMissing);
      }
      else
      {
        m_com = excel.Com.Workbooks.Add(oMissing);
        SaveAs(path);
      }
    }

    ~cWorkBook() 
    {
      try
      {
        m_com = null;      
      }
      catch (Exception oException) {cExcel.ExcelAddError(null, "Cannot delete WorkSheet COM From memory... Reason" + oException.Message); }
    }

    /// <summary>
    /// Needs at least one existing sheet, because with none oWorkSheetLast is null and reading its
    /// Com throws NullReferenceException.
    /// </summary>
    public cWorkSheet Add(string zsName)
    {
      object oMissing = Type.Missing;

	    // Nominate where to add new WorkSheet to create it as a LAST as explained
      // http://msdn.microsoft.com/library/default.asp?url=/library/en-us/vsto10/html/vsobjWorksheetsObjectAddMethod.asp
      Excel2000.Interop.Worksheet oLastSheetCOM = this.oWorkSheetLast.Com;
	    Excel2000.Interop.Worksheet oSheetCOM = (Excel2000.Interop.Worksheet)(m_com.Sheets.Add(oMissing, oLastSheetCOM, oMissing, oMissing));
	    
      // Create and add a new WorkSheet to WorkSheets
      cWorkSheet oSheet = new cWorkSheet(oSheetCOM);

      oSheet.Name             = zsName;
      
      return oSheet;
    }

    /// <summary>
    /// iIndex is 1-based as in Excel; each call returns a new wrapper, so two calls for the same
    /// index give distinct cWorkSheet objects over the same sheet.
    /// </summary>
    public cWorkSheet oWorkSheetItem(int iIndex)
    {
      Excel2000.Interop.Worksheet oCOM = (Excel2000.Interop.Worksheet)m_com.Sheets[iIndex];      
      return new cWorkSheet(oCOM);
    }

    public void Save() 
    {
      m_com.Save();
    }

    public void SaveAs(string path)
    {
      object oMissing = Type.Missing;

      // The file name goes in a one-element object array; xlNoChange keeps the workbook's current
      // access mode.
      m_com.SaveAs(new object[] {path}, oMissing, oMissing, oMissing, oMissing, oMissing, XlSaveAsAccessMode.xlNoChange, oMissing, oMissing, oMissing, oMissing );
    }

    public void CloseAs(string path)
    {
      object oMissing = Type.Missing;
      // true saves changes, and the second array gives the file name to save under before closing.
      m_com.Close(new object[] { true }, new object[] { path }, oMissing);
      // The entry removed is keyed by the original m_path, not the new path, so OpenWorkBook on
      // the original path opens it afresh.
      if (m_excel.HtWorkbooks.Contains(m_path))
        m_excel.HtWorkbooks.Remove(m_path);
    }
    public void Close()
    {
      object oMissing = Type.Missing;
      // false closes the workbook without saving its changes.
      m_com.Close(new object[] { false }, oMissing, oMissing);
      if (m_excel.HtWorkbooks.Contains(m_path))
        m_excel.HtWorkbooks.Remove(m_path);
    }

    /// <summary>
    /// Returns the first sheet whose name matches exactly; a miss is ignored and a new sheet with
    /// that name is appended at the end.
    /// </summary>
    public cWorkSheet FindOrCreateNew(string name)
    {
      cWorkSheet ws = xGetWorkSheetByName(name, EErrRule.eIgnore);
      if (ws != null)
        return ws;

      return this.Add(name);
    }

    /// Try to find WorkSheet line by line (name to name) in Spreadsheet ...throw exception if cannot find worksheet
    cWorkSheet xGetWorkSheetByName(string name, EErrRule errRule)
    {
      cWorkSheet ws = null;
      int c = iSheetCount;


      // Scans positions 1 to c in order and returns the first match; == is an ordinal,
      // case-sensitive comparison, so "Data" does not match "data".
      for (int i = 1; i <= c; i++)
      {
        ws = this.oWorkSheetItem(i);
        if (ws.Name == name) 
        {          
          return ws;
        }
      }

      // With eIgnore or eAddError this returns null. With eRaiseError it throws before the return
      // is reached.
      g.ProcessErrorF(errRule, "Cannot find the Excel work sheet by name \"{0}\"... Work-book name :\"{1}\"", name, this.Name);  
      return null;
    }
    public cWorkSheet GetByName(string name)
    {
      // Strict lookup: a missing sheet is passed to ProcessErrorF with eRaiseError.
      return xGetWorkSheetByName(name, EErrRule.eRaiseError);
    }
    public cWorkSheet FindByName(string name, EErrRule errRule)
    {
      return xGetWorkSheetByName(name, errRule);
    }
    public cWorkSheet FindByName(string name)
    {
      return xGetWorkSheetByName(name, EErrRule.eIgnore);
    }
  }
}
