/*
 * Root holding one registered type's XML attribute nodes together with its tag name. The tag
 * starts as the type's full name and is then overwritten by the type loader.
 */
using System;
using Sys;
using Sys.SQL;

namespace A {
	public class cNodeTagXml : AAttrRoot {


		public static cNodeTagXml FindByType(Type zType){
			cType xInfoEx = cType.FindType(zType);
			if (xInfoEx == null) return null;
			AAttrRoot oAttrRoot = xInfoEx.FindAttrRoot(typeof(cNodeTagXml));
			return (cNodeTagXml)oAttrRoot;
		}
		/// <summary>
		/// Unlike FindByType, this registers an unknown type first, and every new cType builds its
		/// own cNodeTagXml.
		/// </summary>
		public static cNodeTagXml FindOrCreateNew(Type zType) {
			cType xInfoEx = cType.FindOrCreateNew(zType);
			if (xInfoEx == null) return null;
			AAttrRoot oAttrRoot = xInfoEx.FindAttrRoot(typeof(cNodeTagXml));
			return (cNodeTagXml)oAttrRoot;
		}

		string m_sTagName;
		internal cNodeTagXml(cType zoParentType)
			: base(zoParentType) {
			m_sTagName = zoParentType.oObjType.FullName;
		}



		#region Properties
		
		[GUIAttribute("Tag Name")]
		public string sTagName { get { return gU.ObjToStr(m_sTagName); } set { this.m_sTagName = value; } }


		/// <summary>
		/// Goes false when the loader stores a null tag, which it does for types without
		/// XmlTagAttribute.
		/// </summary>
		[GUIAttribute("Is Persistable In Xml")]
		public bool bIsPersistableInXml { get { return m_sTagName != null; } }

		#endregion



	}
}
