/*
 * Adds a per-instance attribute list to the node type, plus constructors that name the element
 * when it is created.
 */
using System;
using System.Xml;
using A;
using Sys.Xml;
using Sys.SQL;
using System.Runtime;
using Sys.Enums;

namespace Sys.Base
{
	public abstract class AElem : ANode
	{
        /// <summary>
        /// Created together with the element and exposed read-only through oAttrs, so the same list
        /// lasts as long as the element.
        /// </summary>
        private cAttrList m_oAttrs = new cAttrList();

        #region CTOR
        // when read from file
        public AElem(ANode zoParent, XmlElement zoXmlEl)
            : base(zoParent, zoXmlEl)
        {
        }

        public AElem(ANode zoParent, String zsName)
            : base(zoParent)
        {
            // Assigned after the base constructors have linked the element into its parent; the
            // XML constructor takes the name from the element instead.
            base.sName = zsName;
        }

        public AElem(ANode zoParent, String zsName, Sys.Enums.EDBPersistance zeDBPersistance)
            : base(zoParent,zeDBPersistance)
        {
            base.sName = zsName;
        }


        public AElem(ANode zoParent)
            : base(zoParent)
        {
        }

        public AElem(ANode zoParent, Sys.Enums.EDBPersistance zeDBPersistance)
            : base(zoParent, zeDBPersistance)
        {
        }

        #endregion

        public cAttrList oAttrs
        {
            get
            {
                return m_oAttrs;
            }

        }

	}
}
