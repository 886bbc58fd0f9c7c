/*
 * Starts a hidden Excel automation instance, records the operating-system process it spawned so
 * that process can be killed later, caches opened workbooks by path, and keeps a static log of
 * errors. Each constructor runs xInit, which compares the process list before and after creating
 * the COM object to find the new EXCEL process, and then hides the window and turns off user
 * control and alerts. OpenWorkBook hands out cWorkBook objects from m_htWorkbooks, and
 * cWorkBook.Close and CloseAs remove entries from it. Quit closes the workbooks and the
 * application, then kills the recorded process even if the COM shutdown failed; the finalizer
 * kills it too.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Resources;
using System.Windows.Forms;

using BRASATEC.Excel2000.Interop;
using Sys.Enums;

using Excel = BRASATEC.Excel2000.Interop;

using Sys;

namespace BRASATEC.ExcelHelper
{
  public class cExcel
  {
    /// <summary>
    /// Pairs a cell (null where no cell applies) with a message; instances accumulate in m_errLog.
    /// </summary>
    public class cExcelError
    {
      internal cCell m_cell;
      internal string m_errMsg;

      public cExcelError(cCell cell, string errMsg)
      {
        m_cell   = cell;
        m_errMsg = errMsg;          
      }
    }

    public static string PathToExcelTemplate = "";

    BRASATEC.Excel2000.Interop.Application m_com;
    Process m_MainProcess;
    /// <summary>
    /// Static, so it holds the Excel process started by the most recent cExcel across instances;
    /// xInit kills it if it is still running before starting another.
    /// </summary>
    static Process m_prevProcess = null;

    /// <summary>
    /// Shared by every cExcel instance and by the static helpers that cWorkBook and cWorkSheet
    /// call; each reported error adds one cExcelError.
    /// </summary>
    public static ArrayList m_errLog = new ArrayList();

    /// <summary>
    /// Logs the error and then throws ApplicationException with the same message, so the caller
    /// gets both a log entry and an exception.
    /// </summary>
    public static void ExcelRaiseError(cCell cell, string s)
    {
      cExcelError oErr = new cExcelError(cell, s);
      m_errLog.Add(oErr);
      throw new ApplicationException(s);
    }
    public static void ExcelRaiseError(cCell cell, string s, Exception e)
    {
      cExcelError oErr = new cExcelError(cell, s);
      m_errLog.Add(oErr);
      throw new ApplicationException(s, e);
    }
    /// <summary>
    /// Unlike ExcelRaiseError this only logs and writes to the console, so execution continues
    /// after the call.
    /// </summary>
    public static void ExcelAddError(cCell cell, string s)
    {
      cExcelError oErr = new cExcelError(cell, s);
      m_errLog.Add(oErr);
      Console.WriteLine("*** ERRROR ****" +  DateTime.Now.ToString() + "\r\n" + s + "\r\n");   
    }
    public static void ExcelAddError(cCell cell, string s, Exception e)
    {
      cExcelError oErr = new cExcelError(cell, s);
      m_errLog.Add(oErr);
      Console.WriteLine("*** ERRROR ****"
        + DateTime.Now.ToString()
        + "\r\n"
        + s
        + "\r\n"
        + e.ToString());
    }

    private void xInit()
    {
      Type   oComType;
      // Where the ProgID can't be activated (Mono), Excel's stand-in over NPOI takes its place.
      try { oComType = Type.GetTypeFromProgID("Excel.Application"); } catch (NotImplementedException) { oComType = typeof(ExcelApplication); }
      Process[] procListBefore, procListAfter;
      Hashtable htBefore;
      ArrayList alAfter;

      // Any failure to check or kill the old process is swallowed, so a stale process never stops
      // a new instance from starting.
      if (m_prevProcess != null)
      {
        try
        {
          if (m_prevProcess.HasExited == false)
            m_prevProcess.Kill();
        }
        catch
        {

        }
      }

      // Any EXCEL process whose id is missing from the before snapshot is taken as the one
      // CreateInstance started; if another Excel starts in between or none appears, the count is
      // not 1.
      procListBefore = Process.GetProcesses();
      m_com = (Excel.Application)(Activator.CreateInstance(oComType));
      procListAfter = Process.GetProcesses();
      
       htBefore = new Hashtable();
      foreach (Process p in procListBefore)
        htBefore.Add(p.Id, p);

       alAfter = new ArrayList();
       foreach (Process p in procListAfter)
       {
         if (htBefore.Contains(p.Id))
           continue;
         if (p.ProcessName == "EXCEL")
           alAfter.Add(p);
       }

       // With zero or several candidates m_MainProcess stays null, so Quit and the finalizer skip
       // the kill and Excel has to be closed by hand.
       if (alAfter.Count == 1)
       {
         m_MainProcess = (Process)alAfter[0];
         m_prevProcess = m_MainProcess; 
       }
       else
       {
         g.AddError("Cannot  find EXCEL process application will not be capable to close Excel automatically please close application manually by using 'TaskManager'");
       }

    }

    public cExcel(string zsPath)
    {
      try
      {
        xInit();

        // With alerts off and no user control, Excel does not stop automation calls with prompts.
        m_com.Visible = false;
        m_com.UserControl = false;
        m_com.DisplayAlerts = false;
      }
      catch (Exception oException) { ExcelRaiseError(null, "xExcelEnd(\" + zsPath + \")... Method \"ExcelAppl.Quit()\" failed\r\n Reason:" + oException.Message); }
    }
    public cExcel()
    {
      try
      {
        xInit();

        m_com.Visible = false;
        m_com.UserControl = false;
        m_com.DisplayAlerts = false;
      }
      catch (Exception oException) { ExcelRaiseError(null, "xExcelEnd(\" + zsPath + \")... Method \"ExcelAppl.Quit()\" failed\r\n Reason:" + oException.Message, oException); }
    }

    /// <summary>
    /// Same setup as the other constructors, except that window visibility comes from isVisible.
    /// </summary>
    public cExcel(bool isVisible)
    {
      try
      {
        xInit();

        m_com.Visible = isVisible;
        m_com.UserControl = false;
        m_com.DisplayAlerts = false;
      }
      catch (Exception oException) { ExcelRaiseError(null, "xExcelEnd(\" + zsPath + \")... Method \"ExcelAppl.Quit()\" failed\r\n Reason:" + oException.Message, oException); }
    }

    /// <summary>
    /// Kills the recorded process when the object is collected without Quit having already cleared
    /// m_MainProcess.
    /// </summary>
    ~cExcel()
    {
      try
      {
        if (m_MainProcess != null)
        {
          if (m_MainProcess.HasExited == false)
          {
            try { m_MainProcess.Kill(); } catch{}
          }
          m_MainProcess = null;
        }
      }
      catch (Exception oException) { ExcelRaiseError(null, "Method \"Marshal.ReleaseComObject(woExcelAppl)\" failed\r\n Reason:" + oException.Message); }
    }

    #region Public Ports:
    public string Name
    {
      get { return m_com.Name; }
    }
    public BRASATEC.Excel2000.Interop.Application Com
    {
      get { return m_com; }
    }
    public Process MainProcess
    {
      get { return m_MainProcess; }
      set  {  m_MainProcess = value;  }
    }
    public Hashtable HtWorkbooks { get { return m_htWorkbooks; } }
    
    #endregion

    Hashtable m_htWorkbooks = new Hashtable();

    public bool IsVisible
    {
      get { return m_com.Visible; }
      set { m_com.Visible = value; }
    }

    /// <summary>
    /// Keys are the exact path strings, compared case-sensitively, so the same path returns the
    /// same cWorkBook until Close or CloseAs removes it, while a differently spelled path to the
    /// same file opens a second wrapper.
    /// </summary>
    public cWorkBook OpenWorkBook(string path)
    {
      if (m_htWorkbooks.Contains(path))
        return (cWorkBook)m_htWorkbooks[path];

      cWorkBook wk = new cWorkBook(this, path);
      m_htWorkbooks.Add(path, wk);
      return wk;
    }
    public void Quit()
    {
      try
      {
        try
        {
          // close all cWorkbooks opened inside this work book
          m_htWorkbooks.Clear();
          // Closes every workbook in this Excel instance, including ones not opened through
          // OpenWorkBook.
          m_com.Workbooks.Close();
          m_com.DisplayAlerts = false;
          m_com.Quit();
          // Gives unreachable cWorkSheet wrappers the chance to run their finalizers, which
          // release their COM references, before the process is killed below.
          GC.Collect();
          GC.WaitForPendingFinalizers();
        }
        catch (Exception oException) { ExcelAddError(null, "Method \"ExcelAppl.Quit()\" failed\r\n Reason:" + oException.Message); }
      }
      finally
      {
        // Runs even when the COM shutdown threw; the field is cleared afterwards so the finalizer
        // does not try again.
        if (m_MainProcess != null && m_MainProcess.HasExited == false)
        {
          try
          {
            m_MainProcess.Kill();
          }
          catch { }
          m_MainProcess = null;
        }
      }
    }
  }
}
