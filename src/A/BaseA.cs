/*
 * Binds a named attribute to one field or property, found through stored reflection handles, and
 * uses it to read and write that member on any object. When both handles are set, the property
 * handle is used; when neither is set, g.RaiseError is called. Writes substitute a default for
 * null or database-null values and convert the value to the member's type. Each write is followed
 * by a read-back while a shared static flag is raised. Subclasses add mappings to a database table
 * or column, and to an XML element's attribute, including string formatting and coloured errors
 * for bad input.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Data;
using System.Xml;

using System.Drawing;

using Sys;
using Sys.GUI;
using Sys.Xml;


namespace A
{
    #region Attribute Abstract
    /// <summary>
    /// Base for all mapping attributes; m_oPropInfo or m_oFieldInfo must be set on an instance
    /// before any value access.
    /// </summary>
    public abstract class AAttribute : Attribute, Sys.Base.IDisplay
    {
        /// <summary>
        /// Static, so one flag is shared by every attribute instance; it is true only during the
        /// read-back that ends SetValue, so a getter can detect that it runs right after a set.
        /// </summary>
        public static bool bIsSetInProgress { get { return AAttribute.s_bIsSetInProgress; } }
        private static bool s_bIsSetInProgress = false;

        public AAttribute() { }
        public AAttribute(string zsName)
        {
            m_sName = zsName;
        }
        public AAttribute(string zsName, object zoDefValue)
        {
            m_sName = zsName;
            m_oDefValue = zoDefValue;
        }

        internal bool m_bIsActive = true;
        public bool bIsActive { get { return m_bIsActive; } set { m_bIsActive = value; } }

        /// <summary>
        /// Replaces a null or database-null value in SetValue, and a missing XML attribute in
        /// XmlAttribute.GetMember when bHasDefValue is set.
        /// </summary>
        internal object m_oDefValue = null;

        internal string m_sName;

        internal bool m_bIsLast;
        public bool bIsLast { get { return m_bIsLast; } set { m_bIsLast = value; } }

        /// <summary>
        /// When both handles are set, every accessor below uses m_oPropInfo and ignores
        /// m_oFieldInfo.
        /// </summary>
        internal FieldInfo m_oFieldInfo;
        internal PropertyInfo m_oPropInfo;

        #region Member

        /// <summary>
        /// A field is always readable; a property follows its own CanRead; with no handle nothing
        /// is readable.
        /// </summary>
        public bool bCanRead { get { if (m_oPropInfo != null) return (m_oPropInfo.CanRead); else if (m_oFieldInfo != null) return true; else return false; } }
        /// <summary>
        /// A readonly field counts as not writable, so GetMember skips it and SetValueFromStr
        /// colours its errors GrayRed instead of LightRed.
        /// </summary>
        public virtual bool bCanWrite
        {
            get
            {
                if (m_oPropInfo != null) return m_oPropInfo.CanWrite;
                else if (m_oFieldInfo != null) return !m_oFieldInfo.IsInitOnly;
                else return false;
            }
        }
        /// <summary>
        /// An explicit name wins over the member's own name, so the column or XML name can differ
        /// from the code name; setting it to null falls back to the member name.
        /// </summary>
        public virtual string sName
        {
            get
            {
                if (m_sName != null) return m_sName;
                else if (m_oPropInfo != null) return m_oPropInfo.Name;
                else if (m_oFieldInfo != null) return m_oFieldInfo.Name;
                else return "<null>";
            }
            set
            {
                m_sName = value;
            }
        }
        public String sDisplayName { get { return sName; } }
        /// <summary>
        /// With no handle this calls g.RaiseError and then returns null.
        /// </summary>
        public Type oValueType
        {
            get
            {
                if (m_oPropInfo != null) return m_oPropInfo.PropertyType;
                else if (m_oFieldInfo != null) return m_oFieldInfo.FieldType;
                else g.RaiseError("Attribute is not defined correctly");
                return null;
            }
        }

        public Object GetValue(Object o)
        {
            Object WorkObj = null;
            if (m_oPropInfo != null)
                WorkObj = m_oPropInfo.GetValue(o, null);
            else if (m_oFieldInfo != null)
                WorkObj = m_oFieldInfo.GetValue(o);
            else
                g.RaiseError("Attribute is not defined correctly");
            return WorkObj;
        }
        /// <summary>
        /// Example: passing the int 5 for a double property makes Type_Instance Int32, which
        /// differs from Double, so Convert.ChangeType turns it into 5.0 before the set.
        /// </summary>
        public void SetValue(Object o, Object zoValue)
        {
            try
            {
                Object WorkObjOrDefVal;
                // Both a database null and a plain null end up as oDefValue, which may itself be
                // null.
                WorkObjOrDefVal = Convert.IsDBNull(zoValue) ? oDefValue : zoValue;
                if (WorkObjOrDefVal == null) WorkObjOrDefVal = oDefValue;
                if (m_oPropInfo != null)
                {
                    Type Type_ValObj = m_oPropInfo.PropertyType;
                    // For a null value the instance type is taken as the member type, so the check
                    // below is false and no conversion of null is tried.
                    Type Type_Instance = WorkObjOrDefVal == null ? Type_ValObj : WorkObjOrDefVal.GetType();
                    if ((WorkObjOrDefVal != null) && (Type_ValObj != Type_Instance))
                    {
                        WorkObjOrDefVal = Convert.ChangeType(WorkObjOrDefVal, Type_ValObj);
                    }
                    m_oPropInfo.SetValue(o, WorkObjOrDefVal, null);
                }
                else if (m_oFieldInfo != null)
                {
                    Type Type_ValObj = m_oFieldInfo.FieldType;
                    Type Type_Instance = WorkObjOrDefVal == null ? Type_ValObj : WorkObjOrDefVal.GetType();
                    if ((WorkObjOrDefVal != null) && (Type_ValObj != Type_Instance))
                    {
                        WorkObjOrDefVal = Convert.ChangeType(WorkObjOrDefVal, Type_ValObj);
                    }
                    m_oFieldInfo.SetValue(o, WorkObjOrDefVal);
                }
                else
                    g.RaiseError("Attribute is not defined correctly");
            }
            finally
            {
                // The read-back runs even when the set threw, and the flag is cleared by the inner
                // finally even if the getter throws.
                try
                {
                    s_bIsSetInProgress = true;
                    GetValue(o);
                }
                finally
                {
                    s_bIsSetInProgress = false;
                }
            }
        }
        /// <summary>
        /// The string is converted to the member type first; for example "12" for an Int32 member
        /// becomes 12 and is then passed to SetValue.
        /// </summary>
        public void SetValueFromStr(Object o, String zsValue)
        {
            Object oNewVal;
            try
            {
                oNewVal = Convert.ChangeType(zsValue, oValueType);
                SetValue(o, oNewVal);
            }
            catch (cExceptionColor e) { throw e; }
            catch (FormatException e)
            {
                // A string that cannot be parsed is logged and turned into a cExceptionColor
                // carrying the raw text, which SetXmlAttr later writes back unchanged.
                g.AddError("Cannot Load value from string :\"" + gU.ObjToStr(zsValue) + "\"\r\n Raw Reason :" + e.ToString());
                Color Color_Err = bCanWrite ? gColor.LightRed : gColor.GrayRed;
                cExceptionColor oExceptionColor = new cExceptionColor(o, Color_Err, gU.ObjToStr(zsValue));
                throw oExceptionColor;
            }
            catch (Exception e)
            {
                // Reflection wraps an exception thrown inside a setter in a
                // TargetInvocationException, so a cExceptionColor from the setter arrives as the
                // inner exception.
                if ((e.InnerException != null) && (e.InnerException is cExceptionColor))
                {
                    g.AddError("Cannot Load value from string :\"" + gU.ObjToStr(zsValue) + "\"\r\n" + e.InnerException.ToString());
                    Color Color_Err = bCanWrite ? gColor.LightRed : gColor.GrayRed;
                    cExceptionColor oExceptionColor = new cExceptionColor(o, Color_Err, zsValue);
                    throw oExceptionColor;
                }
                else
                {
                    // Any other failure is also turned into a cExceptionColor, but without
                    // logging.
                    Color Color_Err = bCanWrite ? gColor.LightRed : gColor.GrayRed;
                    cExceptionColor oExceptionColor = new cExceptionColor(o, Color_Err, zsValue);
                    throw oExceptionColor;
                }
            }
        }
        public string GetValueStr(Object o)
        {
            return ValueToStr(GetValue(o));
        }
        /// <summary>
        /// The display text of a member's value, as GetValueStr gives it.
        /// </summary>
        public static string ValueToStr(Object oVal)
        {
            if (oVal is System.DateTime) { return gU.DateTimeToStr((System.DateTime)oVal); }
            if (oVal is System.TimeSpan) { return gU.TimeSpanToStr((System.TimeSpan)oVal); }
            if (oVal is System.Double)
            {
                double dVal = (Double)oVal;
                // Whole numbers lose their decimals: 3.0 gives "3" and 2.5 gives "2.500"; N
                // formats follow the current culture, so 1234.0 gives "1,234" under en-US.
                if (dVal == (int)dVal)
                    return dVal.ToString("N0");
                else
                    return dVal.ToString("N3");
            }
            return gU.ObjToStr(oVal);
        }
        /// <summary>
        /// Formats for a database statement through gU.ObjToDbStr, not for display.
        /// </summary>
        public string GetValueDbStr(Object o)
        {
            Object oVal = GetValue(o);
            return gU.ObjToDbStr(oVal);

        }
        #endregion Member
        public object oDefValue { get { return m_oDefValue; } set { m_oDefValue = value; } }
    }
    #endregion Attribute Abstract

    #region DBTableAttribute
    [AttributeUsage(AttributeTargets.Class)]
    public class DBTableAttribute : AAttribute
    {
        /// <summary>
        /// Only attributes declared directly on the type are searched (inherit is false), and null
        /// means the type has none.
        /// </summary>
        public static DBTableAttribute FindAttrByType(Type zRawType)
        {
            Object[] Arr_Attr = zRawType.GetCustomAttributes(typeof(DBTableAttribute), false);
            if (Arr_Attr.Length == 0) return null;
            return (DBTableAttribute)Arr_Attr[0];
        }
        public DBTableAttribute(string zsTableName): base(zsTableName)
        {
        }
        /// <summary>
        /// The table name is stored as the attribute's sName.
        /// </summary>
        public string sTableName { get { return sName; } set { sName = value; } }
    }
	#endregion DBTableAttribute

    #region DBAttribute
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class DBAttribute : AAttribute
    {
        private EDBColumn m_eDBColumn = EDBColumn.eRegular;

		public static DBAttribute FindAttrByType( Type zRawType)
		{
			Object[] Arr_Attr = zRawType.GetCustomAttributes( typeof(DBAttribute),false);
			if( Arr_Attr.Length == 0 ) return null;
            return (DBAttribute)Arr_Attr[0];
		}
        public DBAttribute(string zsName): base(zsName)
        {
        }
        public DBAttribute(string zsName, EDBColumn zeDBColumn) : base(zsName)
        {
            m_eDBColumn = zeDBColumn;
        }
        public DBAttribute(string zsName, EDBColumn zeDBColumn, object zDefValue) : base(zsName,zDefValue)
        {
            m_eDBColumn = zeDBColumn;
        }
        /// <summary>
        /// A column marked eFK_PK counts both as a primary key and as a foreign key.
        /// </summary>
        public bool bIsPK { get { if (m_eDBColumn == EDBColumn.ePK) return true; if (m_eDBColumn == EDBColumn.eFK_PK) return true; return false; } }
        public bool bIsFK { get { if (m_eDBColumn == EDBColumn.eFK) return true; if (m_eDBColumn == EDBColumn.eFK_PK) return true; return false; } }
        public string sDbColumn { get { return sName; } set { sName = value; } }

		public object SetValue_From_DBRow(Object zoObj, DataRow woDataRow, Sys.Enums.EErrRule zeErrRule)
		{
			// The column is looked up by this attribute's name, so the name must match a column in
			// the row's table. A database null is left for SetValue to replace by the default.
			Object oWorkObj = woDataRow[sDbColumn];
			// The column value is converted to the member type; a long 7 for an int member becomes
			// 7. The returned value is this converted value or DBNull, not the default SetValue
			// may put in its place.
			Object oRetObj = Convert.IsDBNull(oWorkObj) ? oWorkObj : Convert.ChangeType(oWorkObj, oValueType);
			SetValue(zoObj,oRetObj);
			return oRetObj;
		}
    }
	#endregion DBAttribute
	
    #region XmlAttribute
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class XmlAttribute : AAttribute
    {
        public static XmlAttribute FindAttrByType(Type zRawType)
        {
            Object[] Arr_Attr = zRawType.GetCustomAttributes(typeof(XmlAttribute), false);
            if (Arr_Attr.Length == 0) return null;
            return (XmlAttribute)Arr_Attr[0];
        }
        public XmlAttribute(string zsName) : base(zsName)
        {
        }
        /// <summary>
        /// m_bHasDefValue is set only by this constructor or by bHasDefValue, even when the given
        /// default is null.
        /// </summary>
        public XmlAttribute(string zsName, object zDefValue) : base(zsName,zDefValue)
        {
            m_bHasDefValue = true;
        }
        public XmlAttribute()
        {
        }
        /// <summary>
        /// A null default shows as the text "&lt;null&gt;".
        /// </summary>
        public string sDefValue { get { if (m_oDefValue == null) return "<null>"; else return m_oDefValue.ToString(); } }

        private bool m_bHasDefValue;
        public bool bHasDefValue { get { return m_bHasDefValue; } set { m_bHasDefValue = value; } }
        private bool m_bIsAttrBased;
        public bool bIsAttrBased { get { return m_bIsAttrBased; } set { m_bIsAttrBased = value; } }

        /// <summary>
        /// Writes the member straight through reflection, bypassing SetValue, so there is no
        /// null-to-default substitution, no Convert.ChangeType step and no read-back flag. Members
        /// that cannot be written are silently skipped.
        /// </summary>
        public void GetMember(XmlElement zoXmlEl, Object o)
        {
            if (!bCanWrite) return;
            String sValue;
            Object oValue;
            if (m_bHasDefValue)
            {
                // With a default, a missing attribute (null string) falls back to m_oDefValue
                // instead of being parsed.
                sValue = gXML.getAttrByNameAsString(zoXmlEl, sName, null);
                if (sValue == null)
                    oValue = m_oDefValue;
                else
                {
                    oValue = gU.getValueFromStr(sValue, oValueType);
                }
            }
            else
            {
                // Without a default, the attribute is read through the two-argument overload, and
                // its result is always parsed.
                sValue = gXML.getAttrByNameAsString(zoXmlEl, sName);
                oValue = gU.getValueFromStr(sValue, oValueType);
            }
            if (m_oPropInfo != null)
                m_oPropInfo.SetValue(o, oValue, null);
            else if (m_oFieldInfo != null)
                m_oFieldInfo.SetValue(o, oValue);
            else
                g.RaiseError("Attribute not defined correctly");
        }

        /// <summary>
        /// Nothing is written for an unreadable member, so such members leave no attribute on the
        /// element.
        /// </summary>
        public void SetXmlAttr(XmlElement zoXmlEl, Object o)
        {
            if (!bCanRead) return;
            string sValue = " ";
            try
            {
                // A double is written in full, so it reads back as the same number.
                Object oVal = GetValue(o);
                // The "R" format keeps every digit a double needs, unlike ValueToStr's N3, which
                // would lose precision on reload.
                sValue = (oVal is System.Double) ? ((double)oVal).ToString("R") : ValueToStr(oVal);
            }
            catch (cExceptionColor e)
            {
                sValue = e.sValue;
            }
            catch (Exception e)
            {
                // A getter's cExceptionColor comes wrapped by reflection; its raw text is kept so
                // bad input survives a save. Any other failure writes a single space.
                if ((e.InnerException != null) && (e.InnerException is cExceptionColor))
                {
                    cExceptionColor oErr = (cExceptionColor)e.InnerException;
                    sValue = oErr.sValue;
                }
                else
                    sValue = " ";
            }
            zoXmlEl.SetAttribute(sName, sValue);
        }
    }
    /// <summary>
    /// Only for Class types
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class XmlTagAttribute : AAttribute
    {
        /// <summary>
        /// Looks only at attributes declared on the type itself and returns null when there are
        /// none.
        /// </summary>
        public static XmlTagAttribute FindAttrByType(Type zRawType)
        {
            Object[] Arr_Attr = zRawType.GetCustomAttributes(typeof(XmlTagAttribute), false);
            if (Arr_Attr.Length == 0) return null;
            return (XmlTagAttribute)Arr_Attr[0];
        }
        public XmlTagAttribute(string zsName) : base(zsName)
        {
        }
    }
	#endregion XmlAttribute
}
