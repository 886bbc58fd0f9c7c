/*
 * Registry of reflected metadata for loaded types. Building a cType reads the type's GUI, XML and
 * database attributes into three attribute roots, then records the cType in the static root's
 * htItemsByType table. Lookups go by Type, or by XML tag through a separate static table. InitAll
 * scans this assembly and every process module that loads as an assembly for concrete AChild
 * types, and registers each one. The roots must exist before the loaders fill them. The type is
 * added to the table only after loading, so a load that throws leaves it unregistered.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using Sys;
using Sys.Base;
using Sys.Enums;
using Sys.SQL;

namespace A {
	
	public class cType : ANodeCnfg {

		/// <summary>
		/// Shared parent of every cType; its htItemsByType maps each Type to its cType and backs
		/// all static lookups.
		/// </summary>
		private static cTypeRoot s_oRoot = new cTypeRoot();
		/// <summary>
		/// Maps an XML tag name to the cType that claimed it; filled by xLoadType_Xml.
		/// </summary>
		private static Hashtable s_htTypeByTag = new Hashtable();
		private static Hashtable s_htTypeByTableName = new Hashtable();
		public static cTypeRoot oRoot { get { return s_oRoot; } }
		/// <summary>
		/// Returns null for an unregistered type; otherwise defers to FindAttrRoot, which rejects a
		/// zoAttrType not derived from AAttrRoot.
		/// </summary>
		public static AAttrRoot FindAttrRootByType(Type zoType, Type zoAttrType) {
			if (!s_oRoot.htItemsByType.Contains(zoType)) return null;
			cType xInfoEx = (cType)s_oRoot.htItemsByType[zoType];
			return xInfoEx.FindAttrRoot(zoAttrType);
		}


		/// <summary>
		/// Repeated calls for one Type return the same instance; a new cType adds itself to
		/// htItemsByType in its constructor.
		/// </summary>
		public static cType FindOrCreateNew(Type zoType) {
			if (s_oRoot.htItemsByType.Contains(zoType)) {
				return (cType)s_oRoot.htItemsByType[zoType];
			}
			return new cType(zoType);
		}

		public static cType FindType(Type zoType) {
			if (s_oRoot.htItemsByType.Contains(zoType)) {
				return (cType)s_oRoot.htItemsByType[zoType];
			}
			return null;
		}
		/// <summary>
		/// Unlike FindType, an unknown type goes to g.RaiseError, and null is returned if that call
		/// returns.
		/// </summary>
		public static cType GetType(Type zoType) {
			if (s_oRoot.htItemsByType.Contains(zoType)) {
				return (cType)s_oRoot.htItemsByType[zoType];
			}
			g.RaiseError("Cannot Find Type Extension By Type : \"" + zoType.FullName + "\"");
			return null;
		}


		/// <summary>
		/// Registers the type if needed and discards the cType.
		/// </summary>
		public static void LoadType(Type zoType) {
			FindOrCreateNew(zoType);
		}

		public static void InitAll() {
			// Mono lists no managed assembly among the process's modules, so this assembly, which
			// holds the element classes, is taken first.
			ArrayList xAssemblies = new ArrayList();
			xAssemblies.Add(typeof(cType).Assembly);
			// Each module file is tried as an assembly; files that LoadFrom cannot load throw and
			// are skipped.
			Process xCurProc = Process.GetCurrentProcess();
			foreach (System.Diagnostics.ProcessModule xProcModule in xCurProc.Modules) {
				string xsFileName = xProcModule.FileName;

				try {
					xAssemblies.Add(Assembly.LoadFrom(xsFileName));
				} catch(Exception) {
					continue;
				}
			}
			foreach (Assembly xAssembly in xAssemblies) {
				Type[] xTypes = xAssembly.GetTypes();
				foreach (Type xType in xTypes) {
					// Only concrete AChild types are registered, and abstract ones are passed
					// over.
					if (!typeof(Sys.Base.AChild).IsAssignableFrom(xType))
						continue;
					if (xType.IsAbstract)
						continue;
					LoadType(xType);
				}
			}
		}

		/// <summary>
		/// Returns the Type behind a tag stored by xLoadType_Xml. An unknown tag goes to g.Error
		/// under zeErrRule, and null is returned if that call returns.
		/// </summary>
		public static Type GetTypeByTag(string zsTag, EErrRule zeErrRule) {
			if (!s_htTypeByTag.Contains(zsTag)) {
				g.Error(zeErrRule, "Cannot find Type By Tag :\"" + zsTag + "\"");
				return null;
			}
			cType xcType = (cType) s_htTypeByTag[zsTag];
			return xcType.oObjType;
		}

		/// <summary>
		/// Does the same lookup as GetTypeByTag but returns the cType itself.
		/// </summary>
		public static cType GetTypeXByTag(string zsTag, EErrRule zeErrRule) {
			if (!s_htTypeByTag.Contains(zsTag)) {
				g.Error(zeErrRule, "Cannot find Type By Tag :\"" + zsTag + "\"");
				return null;
			}
			return (cType) s_htTypeByTag[zsTag];
		}


		/// <summary>
		/// Holds this type's attribute roots keyed by their runtime class; each root's constructor
		/// adds itself through xxAddAttrRoot.
		/// </summary>
		Hashtable m_htAttrRoots = new Hashtable();

		/// <summary>
		/// The three roots are built before the loaders that fill them. The type goes into
		/// htItemsByType last, and Hashtable.Add throws if that Type is already present.
		/// </summary>
		internal cType(Type zoObjType)
			: base(oRoot) {
			sName = zoObjType.FullName;
			m_oObjType = zoObjType;
			m_oNodeRootGUI = new cNodeRootGUI(this);
			m_oNodeTagXml = new cNodeTagXml(this);
			m_oNodeTableDB = new cNodeTableDB(this);

			xLoadType_GUI();
			xLoadType_Xml();
			xLoadType_DB();

			Hashtable ht = oRoot.htItemsByType;
			ht.Add(m_oObjType, this);
		}

		Type m_oObjType;
		public Type oObjType { get { return m_oObjType; } }

		cNodeRootGUI m_oNodeRootGUI;
		public cNodeRootGUI oNodeRootGUI { get { return m_oNodeRootGUI; } }

		cNodeTagXml m_oNodeTagXml;
		public cNodeTagXml oNodeTagXml { get { return m_oNodeTagXml; } }

		cNodeTableDB m_oNodeTableDB;
		public cNodeTableDB oNodeTableDB { get { return m_oNodeTableDB; } }

		/// <summary>
		/// Set by xLoadType_Xml while scanning the public constructors; stays false unless one of
		/// them takes no parameters.
		/// </summary>
		bool m_bHasEmptyConstructor;
		[GUIAttribute("Has Empty Constructor")]
		public bool bHasEmptyConstructor { get { return m_bHasEmptyConstructor; } }

		/// <summary>
		/// True when some public constructor takes exactly one parameter whose type derives from
		/// ANode.
		/// </summary>
		bool m_bHasParentConstructor;
		[GUIAttribute("Has Parent Constructor")]
		public bool bHasParentConstructor { get { return m_bHasParentConstructor; } }



		/// <summary>
		/// Constructors are scanned before the tag check, so both flags are set even for types
		/// without XmlTagAttribute. Those types get a null tag and no XML attribute nodes.
		/// </summary>
		void xLoadType_Xml() {
			Type xType = this.oObjType;
			cNodeTagXml xnTagXml = this.oNodeTagXml;

			ConstructorInfo[] xConstructors = xType.GetConstructors();
			foreach (ConstructorInfo xConstructorInfo in xConstructors) {
				ParameterInfo[] xParamInfos = xConstructorInfo.GetParameters();
				if ( xParamInfos.Length == 0 ) {
					m_bHasEmptyConstructor = true;
				}
				if ( xParamInfos.Length == 1 ) {
					ParameterInfo xParamInfo = (ParameterInfo)xParamInfos.GetValue(0);
					Type xParentType = xParamInfo.ParameterType;
					if (typeof(ANode).IsAssignableFrom(xParentType)) {
						m_bHasParentConstructor = true;
					}
				}
			}

			string xsTagName = null;
			object[] xTagAttrs = xType.GetCustomAttributes(typeof(XmlTagAttribute), false);
			if (xTagAttrs.Length == 0) {
				xnTagXml.sTagName = xsTagName;
				return;
			}
			XmlTagAttribute oAttrTag = ((XmlTagAttribute)xTagAttrs[0]);
			xsTagName = oAttrTag.sName;

			//проверка на наличие такого типа с таким же TAG_ом в типе
			if (s_htTypeByTag.Contains(xsTagName)) {
				// When another class holds the tag, the error is recorded and this class falls
				// back to its full name plus g.iNextUniqueIndex.
				cType xcType = (cType)s_htTypeByTag[xsTagName];
				Type xTypeExisting = xcType.oObjType;
				if (xTypeExisting != xType) {
					g.AddError(
						"Bad Configuration Two Classes have the same tag :\"" + xsTagName + "\"" +
						"\r\nClass #1: " + xTypeExisting.FullName + "\"" +
						"\r\nClass #2: " + xType.FullName + "\"" +
						"\r\n The Full Name of Class #2 with Uniqe number will be used as Tag Name for this class \"" + xType.FullName + "\"");
					xsTagName = xType.FullName + g.iNextUniqueIndex;
				}
			}


			// The tag maps to this cType in the shared table and is also stored on the XML root.
			s_htTypeByTag.Add(xsTagName, this);
			xnTagXml.sTagName = xsTagName;

			// Only the first XmlAttribute on each field, then each property, is used; the member
			// is linked onto the attribute after its node is built.
			FieldInfo[] xFieldInfos = xType.GetFields();
			ArrayList xAttrArr = xnTagXml.aAttrArr;
			foreach (FieldInfo xFieldInfo in xFieldInfos) {
				Object[] xLoopAttrNames = xFieldInfo.GetCustomAttributes(typeof(XmlAttribute), false);
				if (xLoopAttrNames.Length == 0) continue;

				XmlAttribute xAttrXml = (XmlAttribute) xLoopAttrNames[0];
				new cNodeAttrXml(xnTagXml, xAttrXml);
				xAttrXml.m_oFieldInfo = xFieldInfo;
			}


			PropertyInfo[] xPropInfos = xType.GetProperties();
			foreach (PropertyInfo xPropInfo in xPropInfos) {
				Object[] xParamNamesAttr = xPropInfo.GetCustomAttributes(typeof(XmlAttribute), false);
				if (xParamNamesAttr.Length == 0) continue;

				XmlAttribute xAttrXml = (XmlAttribute) xParamNamesAttr[0];
				new cNodeAttrXml(xnTagXml, xAttrXml);
				xAttrXml.m_oPropInfo = xPropInfo;
			}
			// Only the attribute of the last child node gets bIsLast; with no children nothing is
			// flagged.
			if (xAttrArr.Count > 0) {
				cNodeAttrXml xn = (cNodeAttrXml)xAttrArr[xAttrArr.Count - 1];
				AAttribute xAttrLast = xn.oAttr;
				xAttrLast.bIsLast = true;
			}
		}
		/// <summary>
		/// Types without DBTableAttribute keep a table root with a null oAttr and no column nodes.
		/// Unlike the other loaders, this one marks no attribute as last.
		/// </summary>
		void xLoadType_DB() {
			Type xType = oObjType;
			object[] xTagAttrs = xType.GetCustomAttributes(typeof(DBTableAttribute), false);
			if (xTagAttrs.Length == 0) {
				return;
			}
			DBTableAttribute xAttrTable = (DBTableAttribute)xTagAttrs[0];
			oNodeTableDB.oAttr = xAttrTable;

			FieldInfo[] xFieldInfos = xType.GetFields();
			cNodeTableDB xnTableDB = this.oNodeTableDB;

			foreach (FieldInfo xFieldInfo in xFieldInfos) {
				Object[] xLoopAttrNames = xFieldInfo.GetCustomAttributes(typeof(DBAttribute), false);
				if (xLoopAttrNames.Length == 0) continue;

				DBAttribute xAttrDB = (DBAttribute)xLoopAttrNames[0];
				new cNodeColumnDB(xnTableDB, xAttrDB);
				xAttrDB.m_oFieldInfo = xFieldInfo;
			}


			PropertyInfo[] xPropInfos = xType.GetProperties();
			foreach (PropertyInfo xPropInfo in xPropInfos) {
				Object[] xParamNamesAttr = xPropInfo.GetCustomAttributes(typeof(DBAttribute), false);
				if (xParamNamesAttr.Length == 0) continue;

				DBAttribute xAttrDB = (DBAttribute)xParamNamesAttr[0];
				new cNodeColumnDB(xnTableDB, xAttrDB);
				xAttrDB.m_oPropInfo = xPropInfo;
			}
		}
		/// <summary>
		/// Builds one cNodeGUI per field or property carrying GUIAttribute, fields first; each
		/// node's constructor also points the attribute back at the node.
		/// </summary>
		void xLoadType_GUI() {
			Type xType = this.oObjType;
			FieldInfo[] xFieldInfos = xType.GetFields();
			cNodeRootGUI xnRootGUI = this.oNodeRootGUI;
			ArrayList alAttrs = xnRootGUI.aAttrArr;
			foreach (FieldInfo xFieldInfo in xFieldInfos) {
				Object[] xLoopAttrNames = xFieldInfo.GetCustomAttributes(typeof(GUIAttribute), false);
				if (xLoopAttrNames.Length == 0) continue;

				GUIAttribute xAttrGui = (GUIAttribute)xLoopAttrNames[0];
				new cNodeGUI(xnRootGUI, xAttrGui);
				xAttrGui.m_oFieldInfo = xFieldInfo;
			}

			PropertyInfo[] xPropInfos = xType.GetProperties();
			foreach (PropertyInfo xPropInfo in xPropInfos) {
				Object[] xParamNamesAttr = xPropInfo.GetCustomAttributes(typeof(GUIAttribute), false);
				if (xParamNamesAttr.Length == 0) continue;

				GUIAttribute xAttrGui = (GUIAttribute)xParamNamesAttr[0];
				new cNodeGUI(xnRootGUI, xAttrGui);
				xAttrGui.m_oPropInfo = xPropInfo;
			}
			if (alAttrs.Count > 0) {
				cNodeGUI xn = (cNodeGUI)alAttrs[alAttrs.Count - 1];
				AAttribute xAttrLast = xn.oAttr;
				xAttrLast.bIsLast = true;
			}

		}




		/// <summary>
		/// zoType must derive from AAttrRoot, else g.RaiseError is called. A valid type with no
		/// root registered in this cType gives null.
		/// </summary>
		public AAttrRoot FindAttrRoot(Type zoType) {
			if (!typeof(AAttrRoot).IsAssignableFrom(zoType)) {
				g.RaiseError("Wrong Type of item for \"TypeInfoExtension\" type must be derived from class \"AAttrRoot\"");
				return null;
			}

			if (m_htAttrRoots.Contains(zoType)) {
				return (AAttrRoot)m_htAttrRoots[zoType];
			}
			return null;
		}
		/// <summary>
		/// Keyed by exact runtime class, so each cType holds at most one root of each class; a
		/// second one goes to g.RaiseError.
		/// </summary>
		internal void xxAddAttrRoot(AAttrRoot oAttrRoot) {
			Type oType = oAttrRoot.GetType();
			if (m_htAttrRoots.Contains(oType)) {
				g.RaiseError("Type Attribute already added");
			} else m_htAttrRoots.Add(oType, oAttrRoot);
		}

		public void ToXml() {
		}




	}

}
