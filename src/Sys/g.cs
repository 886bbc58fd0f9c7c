/*
 * Gathers process-wide helpers as static members: flags and settings, a thread-synchronized value
 * queue, type assignability checks, string and console helpers, per-user registry reads and
 * writes, the gConst constants, and error reporting. RaiseError, ThrowError and InternalError
 * build a cError and throw a plain Exception carrying its text, while AddError, Error and Warning
 * only return a new cError; the EErrRule overloads pick one of these paths or do nothing.
 * GetCallStack formats the current stack for AError and for the throwing path.
 */
using System;
using System.Collections;
using System.Diagnostics;

namespace Sys {
public class g
{
	/// <summary>
	/// Read by every AError constructor; when true, each new error's text is also written through
	/// AError.oCurIO.
	/// </summary>
	static public bool bNeedToLogErrorInFile = false;
	static public bool bIsAutoStart = false;
    static public int m_iNewValueQueueMaxSize = 10000;
    /// <summary>
    /// The synchronized wrapper serializes access across threads; the size is only the starting
    /// capacity of a growable Queue, read once at type load, so setting iNewValueQueueMaxSize later
    /// leaves this queue unchanged.
    /// </summary>
    static public Queue m_oNewValueQueue = Queue.Synchronized(new Queue(m_iNewValueQueueMaxSize));
    static public string[] asCommandLineArgs;
    static private int m_UniqeIndex = 0;
    static private int m_iTotalNodesCount = 0;
	static public DateTime tmLastModified
	{
		get { return m_tmLastModified; }
		set { m_tmLastModified = value; }
	}
	/// <summary>
	/// Starts as the local time at which g's static fields are initialized.
	/// </summary>
	static private DateTime m_tmLastModified = g.tmNow();
	static public System.TimeSpan tmspTick = new TimeSpan(0, 0, 0, 30, 0);
	static public bool bIsDebug = false;
	static public string sWorkingFolder;
	static public int iTotalNodesCount
	{
		get { return m_iTotalNodesCount; }
		set { m_iTotalNodesCount = value; }
	}

	static public int iNewValueQueueMaxSize
	{
		get { return m_iNewValueQueueMaxSize; }
		set { m_iNewValueQueueMaxSize = value; }
	}
	static public Queue oRawNewValueQueue
	{
		get { return m_oNewValueQueue; }
	}

	/// <summary>
	/// Only forces a garbage collection; no static field here is reset.
	/// </summary>
	static public void ClearAll()
	{
		GC.Collect();
	}
	/// <summary>
	/// True when a zoTypeFrom value fits a zoTypeTo variable: (ArrayList, IList) gives true,
	/// (IList, ArrayList) gives false.
	/// </summary>
	static public bool bHasInterface(Type zoTypeFrom, Type zoTypeTo)
	{
		return zoTypeTo.IsAssignableFrom(zoTypeFrom);

	}

    static public bool CanConvert(object zoFrom, Type zoTypeTo)
    {
        // A null object has no runtime type to test, so it never converts.
        if (zoFrom == null) return false;
        Type oTypeFrom = zoFrom.GetType();
        return zoTypeTo.IsAssignableFrom(oTypeFrom);
    }
    static public bool CanConvert(Type zoTypeFrom, Type zoTypeTo)
    {
        return zoTypeTo.IsAssignableFrom(zoTypeFrom);
    }
    static System.Boolean xFunFilter(System.Type zoType, object zoTypeTo)
    {
	    return zoType == (Type)zoTypeTo;
    }
	/// <summary>
	/// A string of spaces counts as non-empty.
	/// </summary>
	static public bool bIsStrEmpty(string s)
	{
		if (s == null) return true;
		if (s == "") return true;
		return false;
	}

	static public DateTime tmNow()
	{
		return System.DateTime.Now;
	}
    static public int iCurUniqueIndex
    {
        get { return m_UniqeIndex; }
    }
    /// <summary>
    /// Pre-increment: starting from 0 the reads give 1, 2, 3, so 0 is never handed out;
    /// iCurUniqueIndex reads without advancing.
    /// </summary>
    static public int iNextUniqueIndex
    {
        get { return ++m_UniqeIndex; }
    }
    /// <summary>
    /// ("X", typeof(string)) gives "X.System.String".
    /// </summary>
    static public string sGenIdByType(string sPRFX,Type oType)
    {
        return sPRFX+"."+oType.FullName;
    }

    static public bool bIsEqual(object o1, object o2,bool bRaiseError)
    {
        // The loop runs once; break jumps to the not-equal exit below. Matching is by reference,
        // so two separately boxed 5s count as unequal.
        while (true)
        {
            if (o1 == null && o2 == null)
                return true; // are equal 

            if (o1 == null && o2 != null)
                break;          // are not equal 

            if (o1 != null && o2 == null)
                break;          // are not equal 

            if (o1 == o2)
                return true;
            
            break;
        } // break means they are not equal
        // With bRaiseError true, a mismatch throws through RaiseError instead of returning.
        if (bRaiseError == false)
           return false;
        RaiseError("objects are not equal");

        return false;
    }
    static public bool bIsEqual(object o1, object o2)
    {
        return bIsEqual(o1,o2,false);
    }

   
    static public void Print(string s)
    {
        Console.WriteLine(s);

    }
    static public void PrintF(string format, params object[] args)
    {
        Console.WriteLine(string.Format(format, args));
    }
    static public string ToStr(object o)
    {
        // Null maps to an empty string, not gConst.sNULL.
        if (o==null)
            return "";
        return o.ToString();
        
    }

    /// <summary>
    /// Writes a string value under HKEY_CURRENT_USER, with folderKey a path below that root; the
    /// key handle is closed after the write.
    /// </summary>
    static public void ToWindowsRegistry(string folderKey, string valueKey, string valueText)
    {
        Microsoft.Win32.RegistryKey subKey;
        // The user's own registry key is opened for writing, and created when it does not exist.
        subKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(folderKey, true);
        if (subKey == null)
        {
            subKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(folderKey);
        }
        subKey.SetValue(valueKey, valueText);
        subKey.Close();
    }
    /// <summary>
    /// Falls back to valueTextDefault when the key or the value is missing; any stored type is
    /// turned into text, so a DWORD 5 comes back as "5".
    /// </summary>
    static public string FromWindowsRegistry(string folderKey, string valueKey, string valueTextDefault)
    {
        string sRes = valueTextDefault;
        Microsoft.Win32.RegistryKey subKey;
        subKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(folderKey, false);
        if (subKey != null)
        {
            object oValue = subKey.GetValue(valueKey);
            if (oValue != null)
                sRes = oValue.ToString();
            subKey.Close();
        }
        return sRes;
    }
    public struct gConst
	{
		public const string sERROR = "<!!!error>";
		public const string sUNDEFINED_VALUE = "<Undefined Value>";
		public const string sNULL = "<null>";


		public const int LOWEST_PERSIST_PRIOR = 100;
		public const int NO_PERSISTING = 101;
		/// <summary>
		/// January 1 of year 1, a date no real record has.
		/// </summary>
		public static DateTime tmNULL = new System.DateTime(1, 1, 1);

		public const string sGUI_IFORM_DETAILS = "GUI_IFORM_DETAILS";	// ключик в value() свойства сериализации класса для формы, нужной для отображения объекта в виде таблицы 
		public const string sANY_COMP_IS_ACCEPTED = "*";

		/// <summary>
		/// Number every AError constructor assigns.
		/// </summary>
		public const int iUNKNOWN_ERROR = 0;
		public const int iKEY_ANY_COMP = -1;
		public const int NO_INDEX = -1;
		public const int NO_KEY = 0;	// when you do not need to specify db manager

		public const string sDIR_BOTH = "B";
		public const string sDIR_FORWARD = "F";

		public const int iDFLT_CHANNEL_SLEEP_MSEC = 200;
		public const int iDFLT_COMP_TIME_SLEEP_MSEC = 200;
		public const int iDFLT_CACHE_TIME_SLEEP_MSEC = 10000;

		public const int iCOUNT_SEC_IN_MIN = 60;
		public const int iCOUNT_MIN_IN_HOUR = 60;
		public const int iCOUNT_HOUR_IN_DAY = 24;
		public const int iCOUNT_DAY_IN_WEEK = 7;
		/// <summary>
		/// Derived counts: 60*60 = 3600 seconds per hour, 86400 per day, 604800 per week; 1440
		/// minutes per day, 10080 per week; 168 hours per week.
		/// </summary>
		public const int iCOUNT_SEC_IN_HOUR = iCOUNT_SEC_IN_MIN* iCOUNT_MIN_IN_HOUR;
		public const int iCOUNT_SEC_IN_DAY = iCOUNT_SEC_IN_HOUR * iCOUNT_HOUR_IN_DAY;
		public const int iCOUNT_SEC_IN_WEEK = iCOUNT_SEC_IN_DAY * iCOUNT_DAY_IN_WEEK;
		public const int iCOUNT_MIN_IN_DAY = iCOUNT_MIN_IN_HOUR * iCOUNT_HOUR_IN_DAY;
		public const int iCOUNT_MIN_IN_WEEK = iCOUNT_MIN_IN_DAY * iCOUNT_DAY_IN_WEEK;
		public const int iCOUNT_HOUR_IN_WEEK = iCOUNT_HOUR_IN_DAY * iCOUNT_DAY_IN_WEEK;

		public const bool bRAISE_ERROR_IS_TRUE	= ( 1 == 1);
		public const bool bRAISE_ERROR_IS_FALSE = ( 1 == 0);

		public const string sGUI_NEED_USE_TAGRET = "NdUsTrg";

        public const string sMENU_NAME_NEW = "Create New";
	}	//gConst

	#region raise error

    public const string sERR_MARK_BEGIN = "<<";
    public const string sERR_MARK_END = ">>";

	
	
	/// <summary>
	/// Wraps the text in &lt;&lt; &gt;&gt; unless it already holds a &lt;&lt; followed later by
	/// &gt;&gt;. "disk full" becomes "&lt;&lt;disk full&gt;&gt;"; "a &lt;&lt;b&gt;&gt; c" is kept;
	/// "x&gt;&gt; &lt;&lt;y" is wrapped because no &gt;&gt; follows the &lt;&lt;; text under four
	/// characters is always wrapped. The loop runs once and exists only for its break; null text
	/// throws.
	/// </summary>
	static string xxAddErrorMarkers(string sErrDesc)
	{
		int iPos = -1;
		bool bDone = false;

		while (true)
		{
			if (sErrDesc.Length < sERR_MARK_BEGIN.Length + sERR_MARK_END.Length)
				break;
			iPos = sErrDesc.IndexOf(sERR_MARK_BEGIN, 0);
			if (iPos >= 0)
				iPos = sErrDesc.IndexOf(sERR_MARK_END, iPos + sERR_MARK_BEGIN.Length);
			bDone = (iPos >= 0);
			break;
		}//while

		if (bDone)
		{
			return sErrDesc;
		}
		return sERR_MARK_BEGIN + sErrDesc + sERR_MARK_END;
	}
	/// <summary>
	/// Fills the stack only when cError left it empty, skipping GetCallStack and this method. It
	/// then throws a new Exception whose message is sErrInfo(false), so the stack stays on the
	/// cError and out of the message; no inner exception is attached.
	/// </summary>
	static void xxRaiseError(cError oErr)
    {
		if (gU.bIsStrEmpty(oErr.sStack))
	    {
		    oErr.sStack = GetCallStack(2);
	    }
	    string sErrInfo = oErr.sErrInfo(false);
	    throw new Exception(sErrInfo);
    }
	/// <summary>
	/// Every RaiseError and ThrowError overload ends in xxRaiseError and so never returns normally.
	/// </summary>
	static public void RaiseError(string zsErrDesc, Exception zoE)
	{
		cError oErr = new cError(zoE, xxAddErrorMarkers(zsErrDesc));
		xxRaiseError(oErr);
	}

	static public void RaiseError(string sErrDesc)
	{
		cError oErr = new cError(xxAddErrorMarkers(sErrDesc));
		xxRaiseError(oErr);
	}

	static public void RaiseError(Exception oE)
	{
		// Uses the exception's Source property as the source.
		cError oErr = new cError(xxAddErrorMarkers(oE.Message), oE.Source);
		xxRaiseError(oErr);
	}

	/// <summary>
	/// Same as the RaiseError overload with these arguments.
	/// </summary>
	static public void ThrowError(string zsErrDesc, Exception zoE)
	{
		cError oErr = new cError(zoE, xxAddErrorMarkers(zsErrDesc));
		xxRaiseError(oErr);
	}

	static public void ThrowError(string sErrDesc)
	{
		cError oErr = new cError(xxAddErrorMarkers(sErrDesc));
		xxRaiseError(oErr);
	}

	static public void ThrowError(Exception oE)
	{
		cError oErr = new cError(xxAddErrorMarkers(oE.Message), oE.Source);
		xxRaiseError(oErr);
	}

	/// <summary>
	/// Title and message are joined with no separator: "Load: " and "bad file" give "Load: bad
	/// file"; nothing is thrown.
	/// </summary>
	static public cError AddError(string zsTitle, Exception oE)
	{
		return new cError(zsTitle + oE.Message, oE.Source);
	}


	static public cError AddError(string sErrDesc)
	{
		return new cError(sErrDesc);
	}

	static public cError AddError(Exception oE)
	{
		return new cError(oE);
	}
    static public cError AddErrorF(string format, Exception e,params object[] args)
    {
        return new cError(string.Format(format + e.Message,args) , e.Source);
    }
    static public cError AddErrorF(string format, params object[] args)
    {
        return new cError(string.Format(format,args));
    }
   
	static public cError Error(string sErrDesc)
	{
		return new cError(sErrDesc);
	}

	static public cError Error(Exception oE)
	{
		return new cError(oE);
	}

	/// <summary>
	/// Builds the same cError as Error(string); no severity marks it as a warning here.
	/// </summary>
	static public cError Warning(string sErrDesc)
	{
		return new cError(sErrDesc);
	}
	static public cError Warning(string sErrDesc, string sSource)
	{
		return new cError(sErrDesc, sSource);
	}
	static public void InternalError(string sErrDesc)
	{
		// Unlike RaiseError, the text is thrown without the << >> markers being added.
		cError oErr = new cError(sErrDesc);
		xxRaiseError(oErr);
	}
	static public void InternalError(Exception e,string sErrDesc)
	{
		
		// Embeds e's message and stack trace in the description itself.
		cError oErr = new cError(" *** INTERNAL ERROR ***** "+"\r\n"+sErrDesc+"\n\tReason:"+e.Message+"\tCall Stack : \n"+e.StackTrace);
		xxRaiseError(oErr);
	}

    /// <summary>
    /// Formats only in the chosen branch, so eIgnore and unknown values never touch args; only
    /// eAddError returns a cError, since eRaiseError throws.
    /// </summary>
    static public cError ErrorF(Sys.Enums.EErrRule errRule, string format,params object[] args)
    {
	    switch (errRule)
	    {
	        case Sys.Enums.EErrRule.eAddError:
                return AddError(string.Format(format, args));
	        case Sys.Enums.EErrRule.eRaiseError:
                RaiseError(string.Format(format, args));
                return null;
	        case Sys.Enums.EErrRule.eIgnore:
                return null;
	        default:
                return null;
	    }
    }

	/// <summary>
	/// Same dispatch for a description plus an exception, through the matching AddError and
	/// RaiseError overloads.
	/// </summary>
	static public cError Error(Sys.Enums.EErrRule errRule, string desc, Exception e)
	{
		switch (errRule)
		{
		case Sys.Enums.EErrRule.eAddError:
			return AddError(desc, e);
		case Sys.Enums.EErrRule.eRaiseError:
			RaiseError(desc, e);
			return null;
		case Sys.Enums.EErrRule.eIgnore:
		default:
			return null;
		}
	}
	static public cError Error(Sys.Enums.EErrRule zeErrRule, string zsDesc)
	{
		switch (zeErrRule)
		{
		case Sys.Enums.EErrRule.eAddError:
			return AddError(zsDesc);
		case Sys.Enums.EErrRule.eRaiseError:
			RaiseError(zsDesc);
			return null;
		case Sys.Enums.EErrRule.eIgnore:
		default:
			return null;
		}
	}
	static public cError Error(Sys.Enums.EErrRule zeErrRule, Exception zoE)
	{
		switch (zeErrRule)
		{
		case Sys.Enums.EErrRule.eAddError:
			return AddError(zoE);
		case Sys.Enums.EErrRule.eRaiseError:
			RaiseError(zoE);
			return null;
		case Sys.Enums.EErrRule.eIgnore:
		default:
			return null;
		}
	}
    static public void ProcessErrorF(Sys.Enums.EErrRule errRule, string format, params object[] args)
    {
        // Formatting happens before the switch, so a bad format string throws even under eIgnore;
        // the cError from eAddError is discarded.
        string sDesc = string.Format(format, args);
        switch (errRule)
	    {
	        case Sys.Enums.EErrRule.eAddError:
                AddError(sDesc);
                break;
	        case Sys.Enums.EErrRule.eRaiseError:
                RaiseError(sDesc);
                break;
	        case Sys.Enums.EErrRule.eIgnore:
                break;
	    }
    }
	public const string CR = "\n";

	/// <summary>
	/// Walks frames from the outermost down to izLowestLevel; frame 0 is GetCallStack itself, so
	/// passing 2 also drops its caller. With 5 frames and level 2, frames 4, 3 and 2 are listed,
	/// indented 2, 4 and 6 spaces, so deeper calls sit further right.
	/// </summary>
	static public string GetCallStack(int izLowestLevel)
	{
		try
		{
			string sInfo = "\n";
			StackTrace oST = new StackTrace();
			int iS = 0;
			for ( int i = oST.FrameCount -1; i>= izLowestLevel; i--)
			{
				iS++;
				StackFrame oSF = oST.GetFrame(i);
				System.Reflection.MethodBase oMethodBase = oSF.GetMethod();
				Type oType = oMethodBase.DeclaringType;
				int iLineNumber = oSF.GetFileLineNumber();
				string sMethodName = oMethodBase.Name;
				string sClassName = (oType != null) ? oType.Name : "<class null>";
				// The line number is shown only when the frame reports one above zero.
				if (iLineNumber > 0)
				{
                    sInfo += "\t " + new string(' ', 2 * iS) + " Line#" + iLineNumber + " Method:" + sClassName + "." + sMethodName + "\n";
				}
				else
				{
                    sInfo += "\t " + new string(' ', 2 * iS) +  sClassName + "." + sMethodName + "\n";
				}
			}

			return sInfo;
		}
		catch (Exception e)
		{
			// Returns text instead of throwing, so collecting a stack never makes error
			// construction fail.
			return "Error in processs of Getting call stack... Reason" + e.Message;
		}
	}
	#endregion raise error

}

}
