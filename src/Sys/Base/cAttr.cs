/*
 * Holds named attributes, each with an optional description and an untyped value, and an ordered
 * list of them. cAttrList keeps its items in insertion order in an ArrayList. Its Add overloads
 * build the cAttr themselves and return it, so the caller can set it up further. Items are looked
 * up by position or by name.
 */
using System.Collections;

using System.Xml ;
using System.Xml.Serialization;


namespace Sys.Base
{
    #region Attrib

    [A.XmlTag("A")]
    public class cAttr : AObj
    {
        #region Data

        [A.Xml("Name")]
        string m_sName;

        [A.Xml("Desc")]
        string m_sDesc;

        [A.Xml("V")]
        object m_oValue;

        #endregion

        #region ctor / dtor

        public cAttr(string zsName, string zsDesc, object zoValue)
        {
            m_sName = zsName;
            m_sDesc = zsDesc;
            m_oValue = zoValue;
        }

        /// <summary>
        /// In this short form the description becomes an empty string, not null.
        /// </summary>
        public cAttr(string zsName, object zoValue)
        {
            m_sName = zsName;
            m_sDesc = "";
            m_oValue = zoValue;
        }


        #endregion

        #region IObj

        public override string sName { get { return m_sName; } set { m_sName = value;} }

        public string sDesc { get { return m_sDesc; } set { m_sDesc = value;} }

        public object oValue { get { return m_oValue; } set { m_oValue = value;} }
           

        #endregion



    }

    public class cAttrList : AObj, IEnumerable
    {
		#region Data
		ArrayList m_oItems = new ArrayList();
		#endregion

		#region cTor

		public cAttrList():base(Sys.Enums.EDBPersistance.eFalse)
		{
		}

		#endregion

		#region IEnumerable

		public IEnumerator GetEnumerator(){return m_oItems.GetEnumerator();}

		#endregion

		#region props

		public IEnumerable oItems
		{
			get{return m_oItems;}
		}

		/// <summary>
		/// Casts the stored item; an index outside 0..Count-1 makes ArrayList throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		public cAttr this[int i] 
		{
			get{return (cAttr)m_oItems[i];}
		}

		/// <summary>
		/// Linear, case-sensitive scan. Add never rejects duplicate names, so with two items named
		/// "x" the one added first is returned; no match gives null.
		/// </summary>
		public cAttr this[string zsName] 
		{
			get
			{
				foreach(cAttr zoItem in m_oItems)
				{
					if(zoItem.sName == zsName)
						return zoItem;
				}
				return null;
			}
		}

		#endregion

		#region Add

		public cAttr Add(string zsName, object zoValue)
		{
            cAttr oAttr = new cAttr(zsName, zoValue);
			m_oItems.Add(oAttr);
            return oAttr;
		}

        public cAttr Add(string zsName, string zsDesc, object zoValue)
		{
            cAttr oAttr = new cAttr(zsName, zsDesc, zoValue);
			m_oItems.Add(oAttr);
            return oAttr;
		}

		#endregion
	}
    #endregion
}
