/*
 * Holds a settable start and end time, with their difference as the duration and a membership
 * test.
 */
using System;

namespace Sys {
public class ATimeRange : ITimeRange
{
	System.DateTime m_tmFrom;
	System.DateTime m_tmTo;

	public ATimeRange(System.DateTime ztmFrom, System.DateTime ztmTo)
	{
		m_tmFrom = ztmFrom;
		m_tmTo = ztmTo;
	}
	public System.DateTime tmFrom
	{
		get { return m_tmFrom; }
		set { m_tmFrom = value; }
	}
	public System.DateTime tmTo
	{
		get { return m_tmTo; }
		set { m_tmTo = value; }
	}
	public TimeSpan tmDur
	{
		get { return tmTo - tmFrom; }
	}
	/// <summary>
	/// Half-open: 10:00 to 11:00 contains 10:00 but not 11:00.
	/// </summary>
	public bool bIsTimeInRange(System.DateTime ztmValue)
	{
		if (ztmValue < m_tmFrom) return false;
		if (ztmValue >= m_tmTo) return false;
		return true;
	}
}

}
