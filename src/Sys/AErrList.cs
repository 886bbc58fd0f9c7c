/*
 * Keeps a log of error texts and fires AError's shared callback for each one added; enumeration,
 * counts and XML saving all read the same cLog.
 */
using System.Collections;

namespace Sys {
public abstract class AErrList : IErrorList, IEnumerable
{
	public const int iMAX_COUNT = 100;

	cLog m_oLog;
	int m_iMaxCount;

	public AErrList() 
	{
		m_iMaxCount = iMAX_COUNT;
		m_oLog = new cLog("Error Log", iMAX_COUNT, true, true);
	}
	public AErrList(int ziMaxCount) 
	{
		m_iMaxCount = ziMaxCount;
		m_oLog = new cLog("Error Log", iMAX_COUNT, true, true);
	}

	public int iVersion
	{
		get { return m_oLog.iVersion; }
	}

	public IEnumerator GetEnumerator()
	{
		return m_oLog.GetEnumerator();
	}

	public int iErrorMaxCount
	{
		get { return m_oLog.iMaxLogSize; }
	}
	public int iErrorCount
	{
		get { return m_oLog.iCount; }
	}

	/// <summary>
	/// The stored text includes the call stack; the callback runs after enqueueing so it receives
	/// the new log item.
	/// </summary>
	public void AddError(IError zoError) 
	{
		cLogItem oItem = m_oLog.Enqueue(zoError.sErrInfo(true));
		if (AError.s_OnError != null)
			AError.s_OnError(zoError, oItem);
	}

	virtual public void ClearAll() 
	{
		m_oLog.Clear();
	}

	public void SaveErrorInLogXmlFile(string zsPath)
	{
		m_oLog.SaveAsXmlFile(zsPath, false);
	}
	public static string sERROR_FILE_PATH = @".\";
}

}
