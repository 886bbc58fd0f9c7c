/*
 * Root of every tree object: each instance gets an integer primary key and is registered through a
 * weak reference in a global PK cache, so objects can be found by key without being kept alive.
 * Positive keys come from an ascending counter and mark objects stored in the database, negative
 * keys from a descending counter mark objects kept only in memory, and 0 means null. Objects are
 * built from a database row through FindOrCreateNew or from XML through the XML constructor and
 * FromXml, and are written out by ToXml and ToDB, all driven by per-type metadata. Constructors
 * and the finalizer maintain instance counts for leak tracking, per type in debug mode.
 */
using System;
using System.Collections;
using System.Data;
using System.Xml;
using A;
using Sys.Xml;
using Sys.SQL;
using System.Runtime;
using Sys.Enums;


namespace Sys.Base
{
    /// <summary>
    /// 
    /// Summary description for A.
    /// This class is Root for all elements in Tree structure.
    /// all elemnt inherit from this class.
    /// 
    /// </summary>
    /// 
    [A.XmlTag("O")]
	public abstract class AObj : IObj, IDisplay
	{
        /// <summary>
        /// Overall count of AObj instances: each constructor adds one and the finalizer removes
        /// one.
        /// </summary>
        public static cMemLeakTracker oMemLeakTracker = new cMemLeakTracker();
        /// <summary>
        /// Per-type counters keyed by runtime Type, used only when g.bIsDebug is set.
        /// </summary>
        public static System.Collections.Hashtable ohtMemoryLeakTracker = System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable(100));
        /// <summary>
        /// Maps a boxed int PK to a WeakReference to its object. Hashtable compares keys with
        /// Equals, so lookups must pass an int; a long or a string of the same number finds
        /// nothing. The table is wrapped with Hashtable.Synchronized and is also edited by the
        /// finalizer.
        /// </summary>
        private static Hashtable s_gCache = Hashtable.Synchronized(new Hashtable(10000));
        /// <summary>
        /// Next negative key to hand out; counts down from -1, so the counters never issue 0.
        /// </summary>
        internal static int s_iLast_NEGATIVE_PK = -1;
        /// <summary>
        /// Next positive key to hand out; counts up from 1.
        /// </summary>
        internal static int s_iLast_POSITIVE_PK = 1;
        [A.Xml("PK")]
            private int m_iPK;


        public static int iNext_NEGATIVE_PK
        {
            get
            {
                // Post-decrement returns the current value and then lowers the counter, so
                // successive calls give -1, -2 and so on; nothing is registered in the cache here.
                return s_iLast_NEGATIVE_PK--;
            }
        }

        public static int iLastPK
        {
            // The value the next positive assignment will take.
            get { return s_iLast_POSITIVE_PK; }

        }

        public static IEnumerable oAllObj
        {
            // Yields the WeakReference entries, not the objects themselves; their targets may
            // already have been collected.
            get { return s_gCache.Values; }
        }


        public static AObj FindObjByPK(object zPK)
        {
            // Null when the key is unknown or when its object has been collected but not yet
            // finalized.
            if (!s_gCache.Contains(zPK)) return null;
            object x = s_gCache[zPK];
            WeakReference y = (WeakReference)x;
            if (!y.IsAlive) return null;
            return (AObj)y.Target;
        }


        public static bool HasObjByPK(object zPK)
        {
            if (!s_gCache.Contains(zPK)) return false;
            WeakReference y = (WeakReference)(s_gCache[zPK]);
            
            // False when the entry exists but its target has been collected.
            return y.IsAlive;

        }

        public static AObj FindOrCreateNew(DataTable zDataTable, DataRow zDataRow, cType zTypeX,ANode zoParent ,EErrRule eErrRule)
		{

            
            // The PK column name comes from the type's DB metadata; Convert.ToInt32 turns the
            // value into the int key the cache uses.
            string s1 = zTypeX.oNodeTableDB.sDbColumn_PK;
            int i1 = Convert.ToInt32(zDataRow[s1]);
            AObj oObj = FindObjByPK(i1);

            Type oTypeOfObj = zTypeX.oObjType;

            if (oObj != null)
            {
                // An object already cached under this key must be exactly the requested type; a
                // subclass does not match.
                if (oObj.GetType() != oTypeOfObj)
                {
                    Sys.g.RaiseError("woObj.GetType != wRawType\r\n"
                        + "woObj.GetType : " + oObj.GetType().FullName + "\r\n"
                        + "wRawType: " + oTypeOfObj.FullName + "\r\n"
                        );
                }
            }

            // A new object starts with a counter-issued positive PK, and the row's values reach it
            // only through the column loop below. The parent constructor is tried first, which
            // attaches the object to zoParent; the empty constructor leaves it detached.
            if (oObj == null)
            {
                // create a new one.
                if (zTypeX.bHasParentConstructor)
                {
                    try
                    {
                        oObj = (AObj)Activator.CreateInstance(oTypeOfObj, new object[] { zoParent });
                    }
                    catch (Exception eX1)
                    {
                        Sys.g.RaiseError("Type :\""
                            + oTypeOfObj.FullName + "\" must have Constructor : \""
                            + oTypeOfObj.Name + "(ANode zoParent)\"" + "\r\nRaw reson :" + eX1.Message);

                    }
                }
                else if (zTypeX.bHasEmptyConstructor)
                {
                    try
                    {
                        oObj = (AObj)Activator.CreateInstance(oTypeOfObj);
                    }
                    catch (Exception eX2)
                    {
                        Sys.g.RaiseError("Type :\""
                            + oTypeOfObj.FullName + "\" must have empty Constructor"
                            + "\r\nRaw reson :" + eX2.Message);
                    }
                }
                else
                {
                    Sys.g.RaiseError("Type :\""
                        + oTypeOfObj.FullName + "\" must have \"Empty\" Constructor\r\n\" or \"Parent\" Constructor\r\n");
                }
            }

            // After creating a new obj , Update is requered.


            cNodeTableDB oNodeColumnDB1 = zTypeX.oNodeTableDB;
            // Runs for found and new objects alike, so a cached object is overwritten with the
            // row's values. Unmapped columns and read-only attributes are skipped, and eErrRule
            // decides how an unknown column is reported.
            foreach (DataColumn dbCol in zDataTable.Columns)
            {
                object oValue = zDataRow[dbCol];
                cNodeColumnDB oNodeColumnDB2 = oNodeColumnDB1.FindChildByColumnName(dbCol.ColumnName, eErrRule);
                if (oNodeColumnDB2 == null) continue;

                if (!oNodeColumnDB2.oAttr.bCanWrite) continue;

                oNodeColumnDB2.oAttr.SetValue(oObj, oValue);

            }

            // Setting values may flag the object as modified; clearing the flag leaves a
            // just-loaded object with no pending changes.
            if (oObj is IIsModified)
            {
                IIsModified oObjM = (IIsModified)oObj;
                oObjM.bIsModified = false;
            }

            return oObj;

		}



        #region CTOR

        ~AObj()
        {
            // Runs on the runtime's finalizer thread and removes this key's entry from the shared
            // cache.
            if (s_gCache.Contains(this.m_iPK))
                s_gCache.Remove(this.m_iPK);

            // Memory Leak Track
            AObj.oMemLeakTracker.RemoveObj();

            if (g.bIsDebug)
            {
                Type oType = GetType();
                cMemLeakTracker oMem = null;
                if (!AObj.ohtMemoryLeakTracker.ContainsKey(oType))
                {
                    oMem = new cMemLeakTracker();
                    AObj.ohtMemoryLeakTracker.Add(oType, oMem);

                }
                else
                {
                    oMem = (cMemLeakTracker)AObj.ohtMemoryLeakTracker[oType];
                    oMem.RemoveObj();
                }
            }
        }


        private void xxMemoryLeakTracerAddObj()
        {
            // Counts every construction; in debug mode it also counts per runtime type, creating
            // that type's counter on its first instance.
            AObj.oMemLeakTracker.AddObj();

            // add obj need to clear
            Type oType = GetType();
            if (g.bIsDebug)
            {
                cMemLeakTracker oMem = null;
                if (!AObj.ohtMemoryLeakTracker.ContainsKey(oType))
                {
                    oMem = new cMemLeakTracker();
                    oMem.AddObj();
                    AObj.ohtMemoryLeakTracker.Add(oType, oMem);

                }
                else
                {
                    oMem = (cMemLeakTracker)AObj.ohtMemoryLeakTracker[oType];
                    oMem.AddObj();
                }
            }// end of if debug

        }


        #region Constructor
        // Constructors 

        protected internal AObj()
        {
            // Called first in each constructor, so every instance is counted.
            xxMemoryLeakTracerAddObj();
            // Goes through the iPK setter, which registers the key in the cache. Example: a
            // counter of 5 gives PK 5 and leaves the counter at 6.
            iPK = s_iLast_POSITIVE_PK++;

        }

        protected internal AObj(Sys.Enums.EDBPersistance zeDBPersistance)
        {
            xxMemoryLeakTracerAddObj();

            // eTrue takes the next positive key and eFalse the next negative one; any other value
            // leaves m_iPK at 0, so the object is null and is not cached.
            switch(zeDBPersistance)
            {
                case EDBPersistance.eTrue:
                    iPK = s_iLast_POSITIVE_PK++;
                    break;
                case EDBPersistance.eFalse:
                    iPK = s_iLast_NEGATIVE_PK--;
                    break;
            }

        }


        protected internal AObj(int ziPK)
        {
            xxMemoryLeakTracerAddObj();
            // Moves both counters past an explicit key so that later automatic keys avoid it.
            // Example: ziPK 10 with positive counter 4 sets that counter to 11; ziPK -7 with
            // negative counter -1 sets it to -8. A ziPK of 0 changes neither counter, and the
            // setter then returns early, leaving the object uncached.
            if (s_iLast_POSITIVE_PK <= ziPK)
                s_iLast_POSITIVE_PK = ziPK + 1;
            if (s_iLast_NEGATIVE_PK >= ziPK)
                s_iLast_NEGATIVE_PK = ziPK - 1;

            iPK = ziPK;

        }

        protected internal AObj(XmlElement zXmlEl)
        {
            xxMemoryLeakTracerAddObj();
            // Sets the field directly instead of using the iPK setter and adds the cache entry
            // itself, before FromXml reads attributes and builds children.
            m_iPK = s_iLast_POSITIVE_PK++;

            WeakReference oLink = new WeakReference(this); 
            s_gCache.Add(m_iPK, oLink);

            FromXml(zXmlEl);
        }

        #endregion

        #endregion





        #region Properties
        [A.GUI("PK")]
        [A.DB("PK", A.EDBColumn.ePK)]
        public virtual int iPK
        {
            get
            {
                return m_iPK;
            }
            set
            {
                // An unchanged key does nothing, so assigning 0 while m_iPK is still 0 registers
                // nothing.
                if (m_iPK == value) return;

                // remove old
                if (s_gCache.Contains(m_iPK))
                {
                    // The old key's entry is dropped; if it points to another object, the mismatch
                    // is recorded and the entry is still removed.
                    AObj wObj = AObj.FindObjByPK(m_iPK);

                    if (wObj != this)
                    {
                        Sys.g.AddError(
                            "*** INTERNAL ERROR **** wObj != this "
                            + "Old object will remove from global Cache PK = "
                            + m_iPK
                            + "\r\n PK(new)" + value
                            + "\r\n Object from cache:" + gU.GetInfo(wObj)
                            + "\r\n this: " + gU.GetInfo(this)
                            + "\r\n"
                            );
                    }
                    s_gCache.Remove(m_iPK);
                }

                // A key already in use is replaced by the next counter value of the same sign,
                // repeating until a free key is found, and each clash is recorded. Example: with 7
                // in use and positive counter 12, the object gets 12, so the stored key can differ
                // from the assigned one.
                if (value != 0)
                {
                    // add new
                    while (s_gCache.Contains(value))
                    {
                        AObj cx = AObj.FindObjByPK(value);
                        Sys.g.AddError("PK : " + value + " is already in used in object :" + gU.GetInfo(cx) + "\r\n This Object Info :" + this.GetInfo() + "\r\n");
                        if (value >= 0) value = s_iLast_POSITIVE_PK++;
                        else value = s_iLast_NEGATIVE_PK--;
                    }

                    if (s_gCache.Contains(m_iPK))
                    {
                        s_gCache.Remove(m_iPK);
                    }
                }


                WeakReference oLink = new WeakReference(this);
                m_iPK = value;
                
                // Key 0 is never cached: an object set to 0 counts as null and cannot be found by
                // key.
                if (m_iPK != 0)s_gCache.Add(this.iPK,oLink);

                // zvetsit pocitadlo pokud zadavam v potu cislo ktery uz bylo pouzito.
                if (s_iLast_POSITIVE_PK <= m_iPK)
                    s_iLast_POSITIVE_PK = m_iPK + 1;
                // Keeps both counters past any key assigned by hand. Example: setting 50 while the
                // positive counter is 12 moves that counter to 51.
                if (s_iLast_NEGATIVE_PK >= m_iPK)
                    s_iLast_NEGATIVE_PK = m_iPK - 1;

            }

        }

        [A.GUI("Name")]
        [A.DB("Name")]
        public virtual string sName
        {
            get
            {
                // The default name is the runtime type's full name, and the setter only records an
                // error, so types that need a stored name override both accessors, as AChild does.
                return this.GetType().ToString();
            }
            set
            {
                g.AddError("Type must to override property \"set Name\"... Type Info:" + GetType().ToString());
            }
        }

        public virtual string sDisplayName
        {
            get
            {
                return sName;
            }
        }

        public virtual bool bCanBeDeleted
        {
            get
            {
                return true;
            }
            set
            {
                g.AddError("Property set \"bCanBeDeleted\" must to overriddenType Info:" + GetType().ToString());
            }
        }



        /// <summary>
        /// True only for positive keys; null (0) and negative in-memory keys count as not
        /// persisted.
        /// </summary>
        public virtual bool bIsPersistInDB
        {
            get
            {
                return m_iPK > 0;
            }
            set
            {
                // Changes the object's identity: a fresh counter key replaces the current one and
                // the cache entry moves with it. Example: an object with PK -3 set to true takes
                // the next positive key, such as 12.
                if(value)
                    iPK = s_iLast_POSITIVE_PK++;
                else
                    iPK = s_iLast_NEGATIVE_PK--;
        
            }

        }




        /// <summary>
        /// bIsVisible and bIsHidden are two views of the same m_bIsHidden flag.
        /// </summary>
        public virtual bool bIsVisible
        {
            get
            {
                return !m_bIsHidden;
            }
            set
            {
                m_bIsHidden = !value;
            }
        }

        public virtual bool bIsHidden
        {
            get
            {
                return m_bIsHidden;
            }
            set
            {
                m_bIsHidden = value;
            }
        }

        private bool m_bIsHidden = false;

        #endregion

        #region === IObj ===



        /// <summary>
        /// Null means PK 0; the setter sets the key to 0, which drops the cache entry.
        /// </summary>
        public virtual bool bIsNull
        {
            get
            {
                // 0 is reserved for * Null *
                return m_iPK == 0;
            }
            set
            {
                iPK = 0;
            }
        }

        public virtual Type GetGUIType()
        {
            return GetType();
        }


        public override string ToString()
        {
            return sName;
        }

        public virtual string GetInfo()
        {
            return sName;
        }

        public virtual int iGetIcon()
        {
            return 2;
        }

        #endregion


        #region === Check ===

        public virtual cType GetTypeX()
        {
            Type wType = GetType();
            return cType.FindOrCreateNew(wType);
        }

        /// <summary>
        /// The base check and link always succeed; ANode applies these methods to its children as
        /// well.
        /// </summary>
        public virtual bool CheckAll(EErrRule eErrRule)
		{

			return true;
		}

        public virtual bool LinkAll()
        {
            
            return true;
        }

        #endregion


        public virtual XmlElement ToXml(ref XmlDocument zoDoc)
        {
            // The tag name and attribute list come from the type's XML metadata; a type not
            // persistable in XML yields null, and its parent then leaves it out.
            Type oType = GetType();
            cNodeTagXml oTagType = cNodeTagXml.FindOrCreateNew(oType);

            if (!oTagType.bIsPersistableInXml)
                return null;

            string wsElName = oTagType.sTagName;
            XmlElement wXmlEl = gXML.CreateEl(ref zoDoc, wsElName);

            // Each attribute descriptor writes its value from this object onto the element.
            foreach (cNodeAttrXml oxmlChild in oTagType.oChildren)
            {
               
                // AttrType : in this cas is not necesery to serch the element.
                // It is used for confiruration compatybilety.
                A.XmlAttribute proArrIn = oxmlChild.oAttrXml;
                proArrIn.SetXmlAttr(wXmlEl, this);
            }

            // children
            if (this is ANode)
            {
                // Nodes write their children recursively in list order, so the XML keeps the child
                // order; children that return null are skipped.
                ANode oChildAssinable = (ANode)this;

                // Write Children info
                foreach (AChild oChild in oChildAssinable.oChildren)
                {
                    XmlElement xmlOb = oChild.ToXml(ref zoDoc);
                    if (xmlOb == null) continue;
                    wXmlEl.AppendChild(xmlOb);
                }
            }

            return wXmlEl;


        }
		

		public virtual void FromXml(XmlElement zXmlEl)
		{
            Type oType = GetType();
            cNodeTagXml oTagType = cNodeTagXml.FindOrCreateNew(oType);
            
            foreach (cNodeAttrXml oNodeAttrXml in oTagType.oChildren)
            {
                A.XmlAttribute oAttr = oNodeAttrXml.oAttrXml;
                // Read-only attributes are skipped; a missing XML attribute falls back to its
                // declared default when it has one.
                if (!oAttr.bCanWrite)
                    continue;
                string wsAttrValue = (oAttr.bHasDefValue) ?
                    gXML.getAttrByNameAsString(zXmlEl, oAttr.sName, oAttr.sDefValue) :
                    gXML.getAttrByNameAsString(zXmlEl, oAttr.sName);


                // A value that fails to convert is recorded as an error, and the remaining
                // attributes are still read.
                try
                {
                    oAttr.SetValueFromStr(this, wsAttrValue);
                }
                catch
                {
                    Sys.g.AddError("Cannot set value of object + " + sName + " from Xml Attribute :" + "Xml Attr Value :\"" + wsAttrValue + "\"");
                }
            }

         

            if (this is ANode)
            {
                ANode wNode = (ANode)this;
                // Read Children info
                foreach (XmlElement oXmlContent in zXmlEl.ChildNodes)
                {
                    // The loop casts each child node to XmlElement, so the element must contain
                    // only element children; the tag selects the child type, and an unknown tag is
                    // raised as an error.
                    String sTag = oXmlContent.Name;
                    Type oTypeChild = cType.GetTypeByTag(sTag, EErrRule.eRaiseError);

                    AObj wChild = null;
                    if (typeof(AChild).IsAssignableFrom(oTypeChild))
                    {
                        try
                        {
                            // The AChild constructor attaches the new child to wNode, so no
                            // separate add is needed; non-AChild types receive only the element.
                            wChild = (AChild)System.Activator.CreateInstance(oTypeChild, new object[] { wNode, oXmlContent });

                        }
                        catch (Exception eX1)
                        {
                            Sys.g.RaiseError(
                                "Bad Class implementation...\r\n"
                                + "  Type : \":" + oTypeChild.FullName + "\" must to have Constructor <Constructor>(ANode zoParent, XmlElement zXmlEl)\r\n"
                                + " Please fix the code and rebuild the project\r\n"
                                , eX1);
                        }

                    }
                    else
                    {
                        try
                        {
                            wChild = (AObj)System.Activator.CreateInstance(oTypeChild, new object[] { oXmlContent });
                        }
                        catch (Exception eX1)
                        {
                            Sys.g.RaiseError(
                                "Bad Class implementation...\r\n"
                                + "  Type : \":" + oTypeChild.FullName + "\" must to have Constructor <Constructor>(XmlElement zXmlEl)\r\n"
                                + " Please fix the code and rebuild the project\r\n"
                                , eX1);
                        }

                    }
                    
                }
            }

		}

        public virtual void FromDB(DataTable zDataTable, DataRow zDataRow, EErrRule zeErrRule)
		{

            try
            {
                Type oType = GetType();
                cType oTypeX = cType.FindOrCreateNew(oType);

                cNodeTableDB oNodeColumnDB1 = oTypeX.oNodeTableDB;

                // Types without DB metadata are refused before any column is read.
                if (!oNodeColumnDB1.bIsPersistableInDB)
                {
                    g.RaiseError(
                        "Type :\"" + oType.FullName + "\" doesn't have db inforamtion..\r\n"
                        + "  Please review the code of this class \r\n"
                        );

                    return;
                }

                foreach (DataColumn dbCol in zDataTable.Columns)
                {
                    object oValue = zDataRow[dbCol];

                    // Unmapped columns are raised as errors here, which the catch below then
                    // handles per zeErrRule; unlike FindOrCreateNew, writability is not checked
                    // and bIsModified is not reset.
                    cNodeColumnDB oNodeColumnDB2 = oNodeColumnDB1.FindChildByColumnName(dbCol.ColumnName, EErrRule.eRaiseError);
                    if (oNodeColumnDB2 == null) continue;

                    oNodeColumnDB2.oAttr.SetValue(this, oValue);


                }
            }
            catch (Exception eX1)
            {
                // Failures are reported according to zeErrRule, together with this object's info.
                g.Error(zeErrRule, "Method \"FromDB\" failed... Obj Info: " + GetInfo(), eX1);

            }
		}

        public virtual void ToDB(SqlDb zoSqlDb, EErrRule zeErrRule)
        {

            try
            {

                // Objects whose PK is 0 or negative are recorded as an error and nothing is
                // written.
                if (!bIsPersistInDB)
                {
                    g.AddError("Cannot not save null obj in DB :" + GetInfo());
                    return;
                }

                Type oType = GetType();
                cType oTypeX = cType.FindOrCreateNew(oType);


                cNodeTableDB oNodeColumnDB = oTypeX.oNodeTableDB;



                if (!oNodeColumnDB.bIsPersistableInDB)
                {
                    g.RaiseError(
                        "Type :\"" + oType.FullName + "\" doesn't have db inforamtion..\r\n"
                        + "  Please Review the code of this class \r\n"
                        );
                    return;
                }


                // The table metadata decides whether the row is inserted or updated.
                oNodeColumnDB.InsertOrUpdate(zoSqlDb, this);
            }
            catch (Exception eX1)
            {
                g.Error(zeErrRule, "Method \"ToDB\" failed... Obj Info: " + GetInfo(), eX1);

            }

        }

	}
}
