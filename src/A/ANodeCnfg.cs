using Sys.Base;
using Sys.Enums;

namespace A {
	/// <summary>
	/// Base of the configuration nodes (types, their attribute roots and attribute nodes). They
	/// live in a tree of their own and are never saved, so they take negative keys.
	/// </summary>
	public abstract class ANodeCnfg : ANode {
		public ANodeCnfg(ANodeCnfg zoParent)
			: base(zoParent, EDBPersistance.eFalse) {
		}
	}
}
