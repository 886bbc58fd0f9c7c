/*
 * Root holding one registered type's GUI attribute nodes; FindByType gives null for types not yet
 * registered.
 */
using System;
using Sys.SQL;

namespace A {
	public class cNodeRootGUI : AAttrRoot {


		public static cNodeRootGUI FindByType(Type zType) {
			cType xInfoEx = cType.FindType(zType);
			if (xInfoEx == null) return null;
			AAttrRoot oAttrRoot = xInfoEx.FindAttrRoot(typeof(cNodeRootGUI));
			return (cNodeRootGUI)oAttrRoot;
		}

		internal cNodeRootGUI(cType zoParentType)
			: base(zoParentType) {
		}


	}
}
