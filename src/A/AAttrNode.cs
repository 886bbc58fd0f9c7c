
/*
 * Base for a node that wraps a single attribute object under an attribute root; the node takes its
 * name from that attribute when built.
 */
namespace A {
	public abstract class AAttrNode  : ANodeCnfg{
		internal AAttribute m_oAttr = null;
		public AAttrNode(AAttrRoot zoParent, AAttribute zoAttr)
			: base(zoParent) {
			this.m_oAttr = zoAttr;
			this.sName = zoAttr.sName;
		}

		#region Properties

		public virtual AAttribute oAttr { get { return m_oAttr; } set { m_oAttr = value; } }




		[GUIAttribute("Name")]
		public override string sName { get { return base.sName; } set { base.sName = value; } }

		#endregion
	}
}
