/*
 * Wraps an attribute under an XML tag node and exposes it through properties marked with
 * GUIAttribute. Caption and attribute name both read and write the same underlying name.
 */
#region USING_DIRECTIVES

using System;
using System.Xml;
using System.Windows.Forms;

using A;
#endregion

namespace A
{
    public class cNodeAttrXml : AAttrNode
    {
        #region CONSTRUCTOR

        internal cNodeAttrXml (cNodeTagXml zoParent, AAttribute zoAttr) : base (zoParent, zoAttr)
        {
        }
        #endregion CONSTRUCTOR

        /// <summary>
        /// The cast throws InvalidCastException when the wrapped attribute is not an XmlAttribute.
        /// </summary>
        public XmlAttribute oAttrXml { get { return (XmlAttribute) m_oAttr; } }

        [GUIAttribute ("Caption", EControl.eTextBox)]
        public override string sName
        {
            get { return oAttr.sName; }
            set { oAttr.sName = value; }
        }

        [GUIAttribute ("Attribute Name")]
        public string    sXmlAtrrName    { get { return oAttr.sName; } set { oAttr.sName = value; } }

        [GUIAttribute ("Value Type")]
        public string    sValueType    { get { return oAttrXml.oValueType.ToString(); } }
    }
}
