/*
 * Records an error: every constructor stamps the time, captures description, source and call
 * stack, marks itself as the last error, optionally writes its text to a file, and adds itself to
 * a shared static cErrList, which logs the text and fires s_OnError. sErrInfo builds the text for
 * both the file and the log.
 */
using System;

namespace Sys {

public class AError : IError
{
	/// <summary>
	/// Invoked by AErrList.AddError with the error and its new log item; when left null, no
	/// callback runs.
	/// </summary>
	static public Delegates.OnError s_OnError;

	System.DateTime m_tmEvent = System.DateTime.MinValue;
	int m_iNum = 0;
	string m_sSource;
	string m_sStack;
	string m_sDesc; 


	#region constr& destr

	/// <summary>
	/// Set first in each constructor, so it names the newest error even while that error is still
	/// being filled in.
	/// </summary>
	static AError s_oLastError = null;
	static cErrList s_oErrList = new cErrList();
	static cIO m_oCurIO = new cIO(".\\", 100);
	static public System.Diagnostics.EventLogTraceListener m_oEventLogTraceListener = InitWindowsEvenLog();
	static public System.Diagnostics.EventLogTraceListener InitWindowsEvenLog()
	{
		return m_oEventLogTraceListener;
	}

	public static AError oLastError {
		get { return s_oLastError; }
	}
	public static cErrList oErrList {
		get { return s_oErrList; }
	}
	public static cIO oCurIO
	{
		get { return m_oCurIO; }
	}

	public void AddMsgToWindowsEventLog()
	{
	}
	/// <summary>
	/// These steps run in the same order in every constructor; adding to the list last means
	/// s_OnError sees all fields set.
	/// </summary>
	public AError(string sDesc)
	{
		s_oLastError = this;
		m_tmEvent = g.tmNow();
		m_iNum = g.gConst.iUNKNOWN_ERROR;
		m_sDesc = sDesc;
		m_sSource = "";
		// Level 2 leaves out GetCallStack and this constructor.
		m_sStack = g.GetCallStack(2);
		if (g.bNeedToLogErrorInFile)
		{
			SaveInFile();
		}
		this.AddMsgToWindowsEventLog();
		s_oErrList.AddError(this);
	}

	public AError(string sDesc, string sSource)
	{
		s_oLastError = this;
		m_tmEvent = g.tmNow();
		m_iNum = g.gConst.iUNKNOWN_ERROR;
		m_sDesc = sDesc;
		m_sSource = sSource;
		m_sStack = g.GetCallStack(2);
		if (g.bNeedToLogErrorInFile)
		{
			SaveInFile();
		}
		this.AddMsgToWindowsEventLog();
		s_oErrList.AddError(this);
	}

	public AError(Exception oE)
	{
		s_oLastError = this;
		m_tmEvent = g.tmNow();
		m_iNum = g.gConst.iUNKNOWN_ERROR;
		m_sDesc = oE.Message;
		// Holds the exception's stack trace rather than its Source property.
		m_sSource = oE.StackTrace;
		m_sStack = g.GetCallStack(2);
		if (g.bNeedToLogErrorInFile)
		{
			SaveInFile();
		}
		this.AddMsgToWindowsEventLog();
		s_oErrList.AddError(this);
	}
	public AError(Exception oE, string sDesc)
	{
		s_oLastError = this;
		m_tmEvent = g.tmNow();
		m_iNum = g.gConst.iUNKNOWN_ERROR;
		if (sDesc == "")
			m_sDesc = "Custom Description:" + sDesc +"\n\t"+ oE.Message;
		else
			m_sDesc = "Custom Description:" + sDesc +"\n\t"+ oE.Message;

		m_sSource = oE.StackTrace;
		m_sStack = g.GetCallStack(2);
		if (g.bNeedToLogErrorInFile)
		{
			SaveInFile();
		}
		this.AddMsgToWindowsEventLog();
		s_oErrList.AddError(this);
	}

	#endregion constr& destr

	public virtual System.DateTime tmEvent
	{
		get { return m_tmEvent; }
		set { m_tmEvent = value; }
	}

	public virtual int iNum
	{
		get { return m_iNum; }
		set { m_iNum = value; }
	}

	public virtual string sSource
	{
		get { return m_sSource; }
		set { m_sSource = value; }
	}

	public virtual string sStack
	{
		get { return m_sStack; }
		set { m_sStack = value; }
	}

	public virtual string sDesc
	{
		get { return m_sDesc; }
		set { m_sDesc = value; }
	}

	/// <summary>
	/// With desc "disk", empty source and no stack wanted, this yields the time, a blank line,
	/// "Error Num  :0" and "Error Desc :disk"; empty parts are left out.
	/// </summary>
	public virtual string sErrInfo(bool bNeedStack)
	{
		string s = m_tmEvent.ToString() + "\n"
			+ "\nError Num  :" + m_iNum.ToString() + "\n";

		if (m_sDesc != "")
			s = s + "Error Desc :" + m_sDesc + "\n\n";
		if (m_sSource != "")
			s = s + "Error sSource: " + m_sSource + "\n\n";
		if (bNeedStack && m_sStack != "")
		{
			s = s + "Calling Stack: " + m_sStack + "\n";
		}
		return s;
	}
	public void SaveInFile()
	{
		// Failures while writing are swallowed, so logging never makes an error constructor throw.
		try
		{
			string sErrInfo = this.sErrInfo(false);
			m_oCurIO.SaveStrInFile(sErrInfo);
		}
		catch (Exception)
		{
		}
	}

}//AError

}//Sys
