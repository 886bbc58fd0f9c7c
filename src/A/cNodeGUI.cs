/*
 * Tree node for one GUIAttribute found on a field or property of a registered type; it links
 * itself back onto the attribute when built.
 */
using System;

namespace A {
	public class cNodeGUI : AAttrNode {

		internal cNodeGUI(cNodeRootGUI zoParent, GUIAttribute zoAttr)
			: base(zoParent, zoAttr) {
			zoAttr.oAttrNodeGUI = this;
		}


		public GUIAttribute oAttrGUI { get { return (GUIAttribute)m_oAttr; } }
		/// <summary>
		/// The caption reads and writes the attribute's own name, so renaming the node renames the
		/// attribute.
		/// </summary>
		[GUIAttribute("Caption", EControl.eTextBox)]
		public override string sName { get { return oAttr.sName; } set { oAttr.sName = value; } }


		[GUIAttribute("Back Color",EControl.eTextBoxWithDetails)]
		public string oControlBackColor { get { return oAttrGUI.oControlBackColor.ToString(); } }

		[GUIAttribute("Value Type")]
		public string sValueType { get { return oAttrGUI.oValueType.ToString(); } }
	}
}
