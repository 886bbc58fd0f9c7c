/*
 * Base for per-type attribute roots. Each root is built under a cType, named after its own runtime
 * class, and registers itself in that cType so FindAttrRoot can return it by class.
 */
using System;
using System.Collections;
using Sys.Enums;

namespace A {

	public abstract class AAttrRoot : ANodeCnfg {

		internal AAttribute m_oAttr = null;
		internal AAttrRoot(cType zoParent)
			: base(zoParent) {
			sName = GetType().FullName;
			// Registration is keyed by runtime class, so a second root of the same class under one
			// cType reaches g.RaiseError.
			oTypeInfoExtension.xxAddAttrRoot(this);
		}
		#region Properties
		
		[GUIAttribute("Name")]
		public override string sName { get { return base.sName;} set {base.sName = value;} }
		public virtual AAttribute oAttr { get { return m_oAttr; } set { m_oAttr = value; } }

		public ArrayList aAttrArr { get { return m_oChildren; } }

		public cType oTypeInfoExtension { get { return (cType)oParent; } }
		public Type oObjType { get { return oTypeInfoExtension.oObjType; } }
		
		#endregion
	}

}
