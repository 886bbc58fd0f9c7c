/*
 * Wraps a database column attribute under a table node and exposes its key flags, name and value
 * type through properties marked with GUIAttribute.
 */
#region USING_DIRECTIVES

using System;
using System.Windows.Forms;

using A;
#endregion

namespace A
{
    public class cNodeColumnDB : AAttrNode
    {
        #region CONSTRUCTOR

        public cNodeColumnDB (cNodeTableDB zoParent, AAttribute zoAttr) : base (zoParent, zoAttr)
        {
        }
        #endregion CONSTRUCTOR

        /// <summary>
        /// Both key flags are read-only here and only pass through the DBAttribute values.
        /// </summary>
        [GUIAttribute ("Is PK")] public bool       bIsPK    { get { return oAttrDB.bIsPK; } }
        [GUIAttribute ("Is FK")] public bool       bIsFK    { get { return oAttrDB.bIsFK; } }

        public DBAttribute oAttrDB { get { return (DBAttribute) m_oAttr; } }

        [GUIAttribute ("Caption", EControl.eTextBox)]
        public override string sName
        {
            get { return oAttr.sName; }
            set { oAttr.sName = value; }
        }

        /// <summary>
        /// Shares the underlying name with sName, so editing either one changes both.
        /// </summary>
        [GUIAttribute ("Column Name")]
        public string   sDbColumn   { get { return oAttr.sName; } set { oAttr.sName = value; } }

        [GUIAttribute ("Value Type")]
        public string    sValueType    { get { return oAttrDB.oValueType.ToString(); } }
    }
}
