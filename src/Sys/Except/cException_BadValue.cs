/*
 * Exception type adding no message, data or members of its own.
 */
using System;

namespace Sys.Except
{
	public class cException_BadValue:System.Exception
	{
		#region cTor / dTor

		public cException_BadValue()
		{

		}

		#endregion
	}
}
