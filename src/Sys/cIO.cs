using System;
using System.Windows.Forms;
using System.IO;

namespace Sys
{
  public class cIO
  {
    public cIO( string zsPath, int ziMaxLineCountInFile )
    {
      m_sPath = zsPath;
      m_iMaxLineCountInFile = ziMaxLineCountInFile;
      m_iLineCountInFile = 0;
    }


    /// <summary>
    /// Setting the path closes the current file and opens a new one at once; the name is the path
    /// plus a timestamp, e.g. "C:\\log2024-..." with no separator added.
    /// </summary>
    public string sPath
    { get { return m_sPath; } set
      { 
        m_sPath = value;
        m_sFileName = m_sPath + DateTime.Now.ToString("yyyy-MMMM-dd HH.mm.ss") + ".txt";   
        if (m_oCurStream != null) m_oCurStream.Close();
        m_oCurStream = File.AppendText(m_sFileName);
        m_iLineCountInFile = 0;
      }
    }
    public string sFileName
    { get { return m_sFileName; } }

    public int iMaxLineCountInFile { get { return m_iMaxLineCountInFile; } set { m_iMaxLineCountInFile = value; } }

    /// <summary>
    /// Each call counts as one entry; after the maximum count a new timestamped file is started.
    /// </summary>
    public void SaveStrInFile(string zsText)
    {
      try
      {
        if (m_oCurStream == null)
        {
          m_sFileName = m_sPath + DateTime.Now.ToString("yyyy-MMMM-dd HH.mm.ss") + ".txt";
          m_oCurStream = File.AppendText(m_sFileName);
          m_iLineCountInFile = 0;
        }
        m_iLineCountInFile++;
        if( m_iLineCountInFile > m_iMaxLineCountInFile )
        { m_oCurStream.Flush();
          m_oCurStream.Close();
          // Two rollovers within the same second produce the same name, so the file is appended to.
          m_sFileName = m_sPath + DateTime.Now.ToString("yyyy-MMMM-dd HH.mm.ss") + ".txt";
          m_oCurStream = File.AppendText(m_sFileName);
          m_iLineCountInFile = 0;
        }
        m_oCurStream.WriteLine( "" );
        m_oCurStream.WriteLine("<ERROR>");
        m_oCurStream.WriteLine( zsText );
        m_oCurStream.WriteLine("</ERROR>");
        m_oCurStream.Flush();
        m_oCurStream.AutoFlush = true;
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Closes the current file; later writes fail silently until the path is set again.
    /// </summary>
    public void SaveAll()
    {
      try
      {
        if (m_oCurStream != null)
        {
          m_oCurStream.Flush();
          m_oCurStream.Close();
        }
      }
      catch (Exception) { }
    }

    private int m_iMaxLineCountInFile = 20;
    private int m_iLineCountInFile = 0;

    StreamWriter m_oCurStream = null;
    string m_sPath = "C:\\.";
    string m_sFileName = "<null>";
  }
}
