using System;

namespace Sys
{
	#region braneRel

	/// <summary>
	/// braneRel represents an Exception
	/// </summary>
	public class braneRel : AError, IError
	{
		#region braneRel()

		/// <summary>
		/// Each constructor only forwards its arguments to AError, which holds all the recording
		/// logic.
		/// </summary>
		public braneRel(string sDesc) : base(sDesc) {}
		public braneRel(string sDesc, string sSource) : base(sDesc, sSource) {}
		public braneRel(Exception oE) : base(oE) {}
		public braneRel(Exception oE, string sDesc) : base(oE, sDesc) {}

		#endregion
	}
	#endregion
}
