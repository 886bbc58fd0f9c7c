using System;

namespace Sys
{
	#region cError

	/// <summary>
	/// cError is the error record that the helpers of g create; building one logs it.
	/// </summary>
	public class cError : AError, IError
	{
		#region cError()

		/// <summary>
		/// Each constructor only forwards its arguments to AError, which holds all the recording
		/// logic.
		/// </summary>
		public cError(string sDesc) : base(sDesc) {}
		public cError(string sDesc, string sSource) : base(sDesc, sSource) {}
		public cError(Exception oE) : base(oE) {}
		public cError(Exception oE, string sDesc) : base(oE, sDesc) {}

		#endregion
	}
	#endregion
}
