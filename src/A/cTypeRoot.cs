using System.Collections;

namespace A {
	/// <summary>
	/// Root of the cType objects, which are also kept here by the Type they describe.
	/// </summary>
	public class cTypeRoot : ANodeCnfg {
		Hashtable m_htItemsByType = new Hashtable();
		public cTypeRoot()
			: base(null) {
			sName = "Types";
		}
		public Hashtable htItemsByType { get { return m_htItemsByType; } }
	}
}
