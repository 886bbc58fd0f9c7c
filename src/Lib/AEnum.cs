/*
 * Defines four lookup-list item types: nominal sizes, nominal angles, states and materials. Each
 * is created under a static root that is built lazily. The root and null getters call InitAll when
 * needed, and InitAll assigns the root before creating the null item, because that item's
 * constructor reaches the root through the same getter. FindOrCreateNew scans the root's items and
 * builds a new one only when none matches. Grid property getters validate and can throw a
 * cExceptionColor, while CheckAll adds the size, short-name and roughness checks without throwing.
 */
#region NameSpaces
using System;
using System.Collections;
using System.Windows.Forms;

using A;
using Sys.Enums;
using Sys.GUI;
using Sys.Base;
#endregion

namespace Lib
{
    #region cNominalSize
    /// <summary>
    /// Holds a size in a Sys.U.cSize whose stored number is a twelfth of the number shown in the
    /// grid and written to the database; ToString and the grid multiply by 12. Example: a grid
    /// entry of 6 stores 0.5, and ToString returns 6.
    /// </summary>
    [A.DBTableAttribute("Dim_Diameter_Nominal")]
    public class cNominalSize : Sys.U.AEnumItem
    {
        #region Constants
        public const double rSIZE_NULL = 0.0;
        public const double rSIZE_025 = 0.25;
        public const double rSIZE_05 = 0.5;
        public const double rSIZE_075 = 0.75;
        public const double rSIZE_1 = 1;
        public const double rSIZE_2 = 2;
        public const double rSIZE_3 = 3;
        #endregion

        #region Static
        private static cNominalSize s_oNull;
        private static cNominalSizeRoot s_oRoot;

        public static cNominalSizeRoot oRoot
        {
            get
            {
                if (s_oRoot == null)
                    InitAll();
                return s_oRoot;
            }
        }
        /// <summary>
        /// Reads s_oNull directly, without the InitAll guard used by oNull, so oRoot or oNull must
        /// have been read first.
        /// </summary>
        public static Sys.U.cSize oNullSize { get { return s_oNull.oSize; } }
        public static cNominalSize oNull
        {
            get
            {
                if (s_oRoot == null)
                    InitAll();
                return s_oNull;
            }
        }
        /// <summary>
        /// Matches within 0.00001 of the stored value, not the grid value, so FindOrCreateNew(0.5)
        /// finds the item shown as 6. With no match it constructs an item with that stored value,
        /// named from the unscaled number, e.g. '0.5 (Inches)'.
        /// </summary>
        public static cNominalSize FindOrCreateNew(double zsSize)
        {
            foreach (cNominalSize oBox in oRoot)
                if (Math.Abs(oBox.rValue - zsSize) < 0.00001)
                    return oBox;
            return new cNominalSize(zsSize);
        }
        /// <summary>
        /// The root is assigned before FindOrCreateNew runs because both the search and the base
        /// constructor read oRoot; with the field still null that getter would call InitAll again
        /// and recurse.
        /// </summary>
        public static void InitAll()
        {
            if (s_oRoot == null)
            {
                s_oRoot = new cNominalSizeRoot();
                s_oNull = FindOrCreateNew(0);
                // The setters below refuse edits to the null item by comparing the reference with
                // s_oNull.
                s_oNull.iPK = 0;
                s_oNull.bIsHidden = true;
            }
        }
        #endregion
        
        #region Constructor
        public cNominalSize() :
            base(oRoot)
        {
            this.sName = "0 (Inches)";
            this.oValue = new Sys.U.cSize(0.0);
        }
        public cNominalSize(double zrValue) :
            base(oRoot)
        {
            this.sName = zrValue.ToString() + " (Inches)";
            this.oValue = new Sys.U.cSize(zrValue);
        }
        public cNominalSize(double zrValue, EDBPersistance zeDBPersistance) :
            base(oRoot, zeDBPersistance)
        {
            this.sName = zrValue.ToString() + " (Inches)";
            this.oValue = new Sys.U.cSize(zrValue);
        }

        #endregion

        #region Properties
        [A.GUIAttribute("Name" )]
        public virtual string sCaption
        {
            get
            {
                return base.sName;
            }
        }

        [A.DBAttribute("Name" )]
        public override string sName
        {
            get
            {
                return base.sName;
            }
            set
            {
                base.sName = value;
            }
        }
        /// <summary>
        /// On the null item the setter only logs an error. For other items the name follows the new
        /// stored number, so setters that work in grid units (rValueGUI, rValue_DB) overwrite the
        /// name after calling this.
        /// </summary>
        public Sys.U.cSize oSize
        {
            get
            {
                return (Sys.U.cSize)this.oValue;
            }
            set
            {
                if (this == cNominalSize.s_oNull)
                    Sys.g.AddError("Cannot Edit Null Element");
                else
                {
                    this.oValue = value;
                    if (value != null)
                    {
                        // A null size keeps the previous name.
                        this.sName = value.rValue.ToString() + " (Inches)";
                    }
                }
            }
        }
        /// <summary>
        /// Reading validates first, so the getter throws a cExceptionColor for out-of-range items,
        /// including the null item whose value is 0. Setting divides by 12 and then names the item
        /// with the grid number: entering 6 stores 0.5, the oSize setter names it '0.5 (Inches)',
        /// and the next line renames it '6 (Inches)'.
        /// </summary>
        [A.GUIAttribute("Diameter (inches)" )]
        public double rValueGUI
        {
            get
            {
                xxCheckDiameter(EColorExceptioRule.eRaise);
                return this.oSize.rValue * 12;
            }
            set
            {
                if (this == cNominalSize.s_oNull)
                    Sys.g.AddError("Cannot Edit Null Element");
                else
                {
                    this.oSize = new Sys.U.cSize(value / 12);
                    this.sName = value.ToString() + " (Inches)";
                }
            }
        }
        /// <summary>
        /// Works in stored units with no scaling, so setting 0.5 names the item '0.5 (Inches)'
        /// while the grid shows 6.
        /// </summary>
        public double rValue
        {
            get
            {
                return this.oSize.rValue;
            }
            set
            {
                if (this == cNominalSize.s_oNull)
                    Sys.g.AddError("Cannot Edit Null Element");
                else
                {
                    this.oSize = new Sys.U.cSize(value);
                    this.sName = value.ToString() + " (Inches)";
                }
            }
        }
        /// <summary>
        /// Uses the same scale as the grid: reading gives stored times 12 and writing divides by
        /// 12, without the range check that rValueGUI's getter applies.
        /// </summary>
        [A.DBAttribute("Diameter")]
        public double rValue_DB
        {
            get
            {
                return this.oSize.rValue * 12;
            }
            set
            {
                if (this == cNominalSize.s_oNull)
                    Sys.g.AddError("Cannot Edit Null Element");
                else
                {
                    this.oSize = new Sys.U.cSize(value/12);
                    this.sName = value.ToString() + " (Inches)";
                }
            }
        }
        public string sUnitName
        {
            get { return oSize.sUnitName; }
        }

        /// <summary>
        /// Read-only: every size reports the English culture's key.
        /// </summary>
        [A.DBAttribute("Culture_FK")]
        public int iCulture_FK
        {
            get { return Lib.cCulture.oEnglish.iPK; }
        }
        [A.GUIAttribute("Culture" )]
        public string sCulture
        {
            get { return Lib.cCulture.oEnglish.sName; }
        }
        #endregion

        public override string ToString()
        {
            double rDiam_Inch = rValue * 12.0;
            return rDiam_Inch.ToString();
        }
        /// <summary>
        /// Valid stored values run from 0.0001 to 100 inclusive, which is 0.0012 to 1200 in grid
        /// units. With eRaise, an out-of-range value throws a cExceptionColor carrying the grid
        /// value at four significant digits; with any other rule it returns false. Example: stored
        /// 150 fails and shows '1800'.
        /// </summary>
        public bool xxCheckDiameter(EColorExceptioRule zeRule)
        {
            if (rValue < 0.0001)
            {
                if (zeRule == EColorExceptioRule.eRaise)
                {
                    A.cExceptionColor oEx = new A.cExceptionColor(this, gColor.LightRed, (rValue * 12.0).ToString("G4"));
                    throw oEx;
                }
                else
                    return false;
            }
            else if (rValue > 100)
            {
                if (zeRule == EColorExceptioRule.eRaise)
                {
                    A.cExceptionColor oEx = new A.cExceptionColor(this, gColor.LightRed, (rValue * 12.0).ToString("G4"));
                    throw oEx;
                }
                else
                    return false;
            }
            return true;
        }
        /// <summary>
        /// A failed diameter makes the result false, but the base checks have already run.
        /// </summary>
        public override bool CheckAll(Sys.Enums.EErrRule zeErrRule)
        {
            bool oRet = base.CheckAll(zeErrRule);
            if (!xxCheckDiameter(Sys.Enums.EColorExceptioRule.eIgnore))
                oRet = false;
            return oRet;
        }
        /// <summary>
        /// Steps through the root's items in sibling order and casts the result back to
        /// cNominalSize.
        /// </summary>
        public cNominalSize oNextSize()
        {
            return (cNominalSize)this.oNextSibling();
        }
        public cNominalSize oPrevSize()
        {
            return (cNominalSize)this.oPrevSibling();
        }

    }
    #endregion 
    /// <summary>
    /// Keeps each angle value unique across items through s_htAngle, which maps an angle to the
    /// item holding it. Items whose requested angle is taken, and items created by name alone,
    /// receive placeholder angles counting down from -1.
    /// </summary>
    [A.DBTableAttribute("Dim_Angle_Nominal")]
    public class cNominalAngle : Sys.U.AEnumItem
    {
        #region Static
        /// <summary>
        /// Next placeholder. getUniqueAngle returns it and then decrements, giving -1, -2, -3 on
        /// successive calls, without consulting s_htAngle.
        /// </summary>
        public static double s_UniqueAngle = -1;
        /// <summary>
        /// Keys are boxed doubles, so Contains needs an exact match, unlike the 0.00001 tolerance
        /// in FindOrCreateNew.
        /// </summary>
        public static System.Collections.Hashtable s_htAngle = new System.Collections.Hashtable();
        private static cNominalAngle s_oNull;
        private static cNominalAngleRoot s_oRoot;

        public static cNominalAngleRoot oRoot
        {
            get
            {
                if (s_oRoot == null)
                    InitAll();
                return s_oRoot;
            }
        }
        public static cNominalAngle oNull
        {
            get
            {
                if (s_oRoot == null)
                    InitAll();
                return s_oNull;
            }
        }
        public static cNominalAngle FindOrCreateNew(double zrAngle)
        {
            foreach (cNominalAngle oBox in oRoot)
                if (Math.Abs(oBox.rAngle - zrAngle) < 0.00001)
                    return oBox;
            return new cNominalAngle(zrAngle);
        }
        /// <summary>
        /// Unlike the size type, the null item is constructed directly rather than looked up. Its
        /// constructor registers 0 in s_htAngle, so later one-argument constructions with exactly 0
        /// are moved to a placeholder.
        /// </summary>
        public static void InitAll()
        {
            if (s_oRoot == null)
            {
                s_oRoot = new cNominalAngleRoot();
                s_oNull = new cNominalAngle(0);
                s_oNull.iPK = 0;
                s_oNull.bIsHidden = true;
            }
        }
        public static double getUniqueAngle()
        {
            double r = s_UniqueAngle;
            s_UniqueAngle--; return r;
        }
        #endregion
        #region Constructor
        public cNominalAngle() :
            base(oRoot) {}
        /// <summary>
        /// The name is taken from the requested value before the loop, so an item whose value is
        /// already taken keeps that name but gets a placeholder angle. Example: with 90 registered,
        /// new cNominalAngle(90) logs an error and tries -1; if -1 is free, it stores -1 under the
        /// name '90'. After 1000 attempts the loop stops and uses the last value tried.
        /// </summary>
        public cNominalAngle(double zrValue) :
            base(oRoot)
        {
            this.sName = zrValue.ToString();
            for (int i = 0; i < 1000; i++)
            {
                if (!s_htAngle.Contains(zrValue))
                {
                    break;
                }
                else
                {
                    Sys.g.AddError("Angle '" + zrValue.ToString() + "' not unique... Please verify code... Searching the new unique value");
                    zrValue = getUniqueAngle();
                }
            }
            this.oAngle = new Sys.U.cAngle(zrValue);
        }
        public cNominalAngle(double zrValue, EDBPersistance zeDBPersistance) :
            base(oRoot, zeDBPersistance)
        {
            this.sName = zrValue.ToString();
            for (int i = 0; i < 1000; i++)
            {
                if (!s_htAngle.Contains(zrValue))
                {
                    break;
                }
                else
                {
                    Sys.g.AddError("Angle '" + zrValue.ToString() + "' not unique... Please verify code... Searching the new unique value");
                    zrValue = getUniqueAngle();
                }
            }
            this.oAngle = new Sys.U.cAngle(zrValue);
        }
        /// <summary>
        /// Skips the uniqueness loop. If the angle is already registered, the oValue setter drops
        /// the other item's table entry, and the table then points to this item.
        /// </summary>
        public cNominalAngle(string zsName, double zrValue) :
            base(oRoot)
        {
            this.sName = zsName;
            this.oAngle = new Sys.U.cAngle(zrValue);
        }
        /// <summary>
        /// Gives a named item a fresh placeholder angle straight from getUniqueAngle.
        /// </summary>
        public cNominalAngle(string zsName) :
            base(oRoot)
        {
            this.sName = zsName;
            this.oAngle = new Sys.U.cAngle(getUniqueAngle());
        }

        #endregion
        #region Properties
        [A.GUIAttribute("Name" )]
        public virtual string sCaption
        {
            get
            {
                return base.sName;
            }
        }
        [A.DBAttribute("Name" )]
        public override string sName
        {
            get
            {
                return base.sName;
            }
            set
            {
                base.sName = value;
            }
        }
        /// <summary>
        /// Keeps s_htAngle in step with the stored angle. A reference-equal value returns early;
        /// otherwise any entry for the new angle is dropped first, so the final Add cannot fail on
        /// a duplicate key. Example: moving an item from 30 to 45 removes 45 if another item held
        /// it, removes this item's 30, stores 45 and maps 45 to this item. The other item still
        /// holds 45 but is no longer in the table.
        /// </summary>
        public override object oValue
        {
            get
            {
                return base.oValue;
            }
            set
            {
                if (this.oValue == value)
                    return;
                Sys.U.cAngle oValue2= (Sys.U.cAngle)value;
                if (s_htAngle.Contains(oValue2.rValue))
                    s_htAngle.Remove(oValue2.rValue);
                // The angle this item held before is freed for new items.
                if (base.oValue != null && s_htAngle[rAngle] == this)
                    s_htAngle.Remove(rAngle);
                base.oValue = value;
                s_htAngle.Add(oValue2.rValue, this);
            }
        }
        public Sys.U.cAngle oAngle
        {
            get
            {
                return (Sys.U.cAngle)this.oValue;
            }
            set
            {
                this.oValue = value;
            }
        }
        /// <summary>
        /// Setting goes through oAngle, so the table is updated, and renames the item to the plain
        /// number; on the null item it only logs an error.
        /// </summary>
        [A.DBAttribute("Angle")]
        public double rAngle
        {
            get
            {
                return this.oAngle.rValue;
            }
            set
            {
                if (this == cNominalAngle.s_oNull)
                    Sys.g.AddError("Cannot Edit Null Element");
                else
                {
                    this.oAngle = new Sys.U.cAngle(value);
                    this.sName = value.ToString();
                }
            }
        }
        /// <summary>
        /// Reading throws a cExceptionColor unless the angle is strictly between 0 and 360, so the
        /// null item (0) and placeholder items (negative) raise in the grid. Writing behaves like
        /// rAngle.
        /// </summary>
        [A.GUIAttribute("Angle (grad)" )]
        public double rAngle_GUI
        {
            get
            {
                xxCheckAngle(EColorExceptioRule.eRaise);
                return this.oAngle.rValue;
            }
            set
            {
                this.rAngle = value;
            }
        }


        [A.DBAttribute("Culture_FK")]
        public int iCulture_FK
        {
            get { return Lib.cCulture.oEnglish.iPK; }
        }
        [A.GUIAttribute("Culture" )]
        public string sCulture
        {
            get { return Lib.cCulture.oEnglish.sName; }
        }
        #endregion
        /// <summary>
        /// Puts the raw value in the exception, without the four-digit formatting used by the size
        /// and material checks, and writes nothing to the error log.
        /// </summary>
        protected bool xxCheckAngle(Sys.Enums.EColorExceptioRule zeRule)
        {
            double rVal = this.rAngle;
            if (rVal <= 0 || rVal >= 360)
            {
                if (zeRule == EColorExceptioRule.eRaise)
                {
                    A.cExceptionColor oEx = new A.cExceptionColor(this, gColor.LightRed, rVal.ToString());
                    throw oEx;
                }
                else
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Adds no angle check of its own; the range is tested only when rAngle_GUI is read.
        /// </summary>
        public override bool CheckAll(Sys.Enums.EErrRule zeErrRule)
        {
            return base.CheckAll(zeErrRule);
        }
    }
    #region cStateUSA
    /// <summary>
    /// A state entry with a name, a two-letter short name and a capital. An empty name or capital
    /// reads back as STATE_NULL, and so does an empty short name through sShortName.
    /// </summary>
    [A.DBTableAttribute("Dim_State")]
    public class cStateUSA : Prj.ABase
    {
        #region Constants
        public const string S_NAME = "USA States";
        public const string STATE_NULL = "<null>";
        public const string STATE_VA = "(VA)  Virginia";
        public const string STATE_ARZ = "(ARZ) Arizona";
        public const string STATE_NY = "(NY)  NewYork";
        #endregion
        
        #region Static
        private static cStateUSA s_oNull;
        private static cStateUSARoot s_oRoot;

        public static cStateUSARoot oRoot
        {
            get
            {
                if (s_oRoot == null)
                    InitAll();
                return s_oRoot;
            }
        }
        public static cStateUSA oNull
        {
            get
            {
                if (s_oRoot == null)
                    InitAll();
                return s_oNull;
            }
        }
        /// <summary>
        /// Compares the sName getter's result, which substitutes STATE_NULL, so a lookup for
        /// STATE_NULL also matches any item whose stored name bIsStrEmpty treats as empty.
        /// </summary>
        public static cStateUSA FindOrCreateNew(string zsName)
        {
            foreach (cStateUSA oBox in oRoot)
                if (oBox.sName == zsName)
                    return oBox;
            return new cStateUSA(zsName);
        }

        /// <summary>
        /// A new item gets the short name as its full name too, so 'VA' becomes both name and short
        /// name until renamed.
        /// </summary>
        public static cStateUSA FindOrCreateNew_ByShortName(string zsShortName)
        {
            foreach (cStateUSA oBox in oRoot)
                if (oBox.sShortName == zsShortName)
                    return oBox;
            cStateUSA oNew = new cStateUSA( zsShortName );
            oNew.sShortName = zsShortName;
            return oNew;
        }
        /// <summary>
        /// The root is assigned first for the same reason as in the size type. The null state is
        /// the item named STATE_NULL, found or created, pinned to key 0 and hidden.
        /// </summary>
        public static void InitAll()
        {
            if (s_oRoot == null)
            {
                s_oRoot = new cStateUSARoot();
                s_oNull = FindOrCreateNew(STATE_NULL);
                s_oNull.iPK = 0;
                s_oNull.bIsHidden = true;
            }
        }
        #endregion
        #region Constructor
        public cStateUSA() :
            base(oRoot) {}
        public cStateUSA(string zsName) :
            base(oRoot)
        {
            this.sName = zsName;
        }
        public cStateUSA(string zsName, EDBPersistance zeDBPersistance) :
            base(oRoot, zeDBPersistance)
        {
            this.sName = zsName;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Raw short name. The database getter replaces an empty value with STATE_NULL, while the
        /// grid getter validates and then returns it as stored. Both setters store '??' for null,
        /// which then fails the two-letter check.
        /// </summary>
        public string m_sShortName;
        [A.DBAttribute("ShortName")]
        public string sShortName
        {
            get
            {
                if (Sys.gU.bIsStrEmpty(this.m_sShortName))
                    return cStateUSA.STATE_NULL;
                else
                    return this.m_sShortName;
            }
            set
            {
                if (value == null)
                    this.m_sShortName = "??";
                else
                    this.m_sShortName = value;
            }
        }        
        /// <summary>
        /// Each read of an invalid value also appends to the error log and marks the configuration
        /// as error before throwing.
        /// </summary>
        [A.GUIAttribute("ShortName"  )]
        public string sShortName_GUI
        {
            get {
                xxCheckShortName(Sys.Enums.EColorExceptioRule.eRaise);
                return m_sShortName; }
            set {
                if (value == null)
                    this.m_sShortName = "??";
                else
                    this.m_sShortName = value; }
        }   
        /// <summary>
        /// A null assignment is stored as STATE_NULL.
        /// </summary>
        [A.DBAttribute("Name")]
        [A.GUIAttribute("Name")]
        public override string sName
        {
            get
            {
                if (Sys.gU.bIsStrEmpty(base.sName))
                    return cStateUSA.STATE_NULL;
                else
                    return base.sName;
            }
            set
            {
                if (value == null)
                    base.sName = cStateUSA.STATE_NULL;
                else
                    base.sName = value;
            }
        }
        /// <summary>
        /// sCapital stores STATE_NULL for null and returns STATE_NULL for an empty value, so an
        /// unset capital shows as '&lt;null&gt;'.
        /// </summary>
        public string m_sCapitalCity;
        [A.GUIAttribute("Capital City"  )]
        [A.DBAttribute("CapitalCity")]
        public virtual string sCapital
        {
            get
            {
                if (Sys.gU.bIsStrEmpty(m_sCapitalCity))
                    return cStateUSA.STATE_NULL;
                else
                    return this.m_sCapitalCity;
            }
            set
            {
                if (value == null)
                    this.m_sCapitalCity = cStateUSA.STATE_NULL;
                else
                    this.m_sCapitalCity = value;
            }
        }
        #endregion

        #region Changes
        /// <summary>
        /// Accepts exactly two characters that Char.IsLetter accepts, so 'VA' passes while 'ARZ',
        /// 'V1' and '??' fail. A failure always logs and sets m_eCnfgStatus to eError, then throws
        /// with eRaise or returns false otherwise.
        /// </summary>
        protected bool xxCheckShortName(Sys.Enums.EColorExceptioRule zeRule)
        {
            if (this.m_sShortName == null || this.m_sShortName.Length!=2
                    || !Char.IsLetter(this.m_sShortName[0])
                    || !Char.IsLetter(this.m_sShortName[1])
                )
            {
                xxAdddErrorToLog("ShortName must have 2 letter : \"" + Sys.gU.ObjToStr(this.m_sShortName) + "\"");
                m_eCnfgStatus = EStatus.eError;
                if (zeRule == Sys.Enums.EColorExceptioRule.eRaise)
                {
                    A.cExceptionColor oEx = new A.cExceptionColor(this, gColor.LightRed, Sys.gU.ObjToStr(m_sShortName));
                    throw oEx;
                }
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Clears the log and both statuses before the base checks so each run reports only current
        /// problems. It then sets the configuration status from the combined result, replacing
        /// whatever the base or the short-name check set.
        /// </summary>
        public override bool CheckAll(Sys.Enums.EErrRule zeErrRule)
        {
            m_sErrorLog = "";
            m_eCnfgStatus = Sys.Enums.EStatus.eOK;
            m_eCalStatus = Sys.Enums.EStatus.eOK;
            bool oRet = base.CheckAll(zeErrRule);
            if (!xxCheckShortName(Sys.Enums.EColorExceptioRule.eIgnore))
                oRet = false;
            m_eCnfgStatus = oRet ? Sys.Enums.EStatus.eOK : Sys.Enums.EStatus.eError;
            return oRet;
        }
 
        #endregion
    }
    #endregion
    #region cMaterial
    /// <summary>
    /// A named material with a roughness value, plus two non-persisted built-in entries, the null
    /// and 'any' materials, whose roughness is NaN.
    /// </summary>
    [A.DBTableAttribute("Dim_Material")]
    public class cMaterial : Prj.ABase
    {
        #region Constrants
        public const string S_NAME = "Materials";
        public const string S_NULL_MATERIAL = "<null>";
        public const string S_ANY_MATERIAL = "<Any>";
        public const string s_WOOD = "Wood";
        public const string s_STEEL = "Steel";
        public const string s_PVC = "PVC";
        public const string s_IRON_NEW = "Iron New";
        public const string s_IRON_CAST = "Cast Iron";
        public const string s_IRON_10yo = "Iron 10 y.o";
        public const string s_IRON_20yo = "Iron 20 y.o";
        public const string s_IRON_40yo = "Iron 40 y.o";
        public const string s_IRON_60yo = "Iron 60 y.o";
        #endregion

        #region Satic
        private static cMaterialRoot s_oRoot;
        private static cMaterial s_oNull;
        private static cMaterial s_oAny;

        public static cMaterialRoot oRoot
        {
            get
            {
                if (s_oRoot == null)
                    InitAll();
                return s_oRoot;
            }
        }
        public static cMaterial FindOrCreateNew(string zsName)
        {
            foreach(cMaterial oBox in oRoot)
                if (oBox.sName == zsName)
                    return oBox;
            return new cMaterial(zsName);
        }
        /// <summary>
        /// Lookup without creation: an unknown name yields oNull instead of a null reference.
        /// </summary>
        public static cMaterial FindByName(string zsName)
        {
            foreach (cMaterial oBox in oRoot)
                if (oBox.sName == zsName)
                    return oBox;
            return oNull;
        }

        /// <summary>
        /// Checks s_oNull rather than the root; InitAll fills both in the same step.
        /// </summary>
        public static cMaterial oNull
        {
            get
            {
                if (s_oNull == null)
                    InitAll();
                return s_oNull;
            }
        }
        public static cMaterial oAny
        {
            get
            {
                if (s_oAny == null)
                    InitAll();
                return s_oAny;
            }
        }
        /// <summary>
        /// Creates the root first, then the two built-ins with eFalse persistence. Unlike the other
        /// types, they are constructed directly rather than looked up by name.
        /// </summary>
        public static void InitAll()
        {
            if (s_oRoot == null)
            {
                s_oRoot = new cMaterialRoot();
                s_oNull = new cMaterial(S_NULL_MATERIAL, double.NaN, EDBPersistance.eFalse);
                s_oAny = new cMaterial(S_ANY_MATERIAL, double.NaN, EDBPersistance.eFalse);
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Defaults to 0, which xxCheckRoughness rejects, so a material created by name alone fails
        /// CheckAll until a roughness is set.
        /// </summary>
        private double m_rRoughness = 0;
        public cMaterial() :
            base(oRoot, EDBPersistance.eFalse) {}   
        public cMaterial(string zsName) :
            base(oRoot, zsName) {}
        public cMaterial(string zsName, double zrRoughness) :
            base(oRoot, zsName)
        {
            this.m_rRoughness = zrRoughness;
        }
        public cMaterial(string zsName, double zrRoughness, EDBPersistance zeDBPersistance) :
            base(oRoot, zsName, zeDBPersistance)
        {
            this.m_rRoughness = zrRoughness;
        }
        #endregion
        #region Properties

        public override string ToString()
        {
            return sName;
        }
       /// <summary>
       ///  is used to display this object in grid.
       /// DO not redefine/overload to avoid function-(member ib grid) selection problem.
       /// Inside only one line, When dispalying in gid or Tree, DO NOT change skeleton. 
       /// </summary>
        public override string sDisplayName
        {
            get
            {
                // Steel with roughness 0.05 shows 'Steel (0.05)'; the built-ins show NaN in the
                // brackets.
                return sName + " (" + m_rRoughness.ToString() + ")";
            }
        }

        [A.GUIAttribute("Name" )]
        [A.DBAttribute("Name")]
        public override string sName
        {
            get
            {
                return base.sName;
            }
            set
            {
                base.sName = value;
            }
        }
        public double rRoughness
        {
            get
            {
                return this.m_rRoughness;
            }
            set
            {
                this.m_rRoughness = value;
            }
        }
        /// <summary>
        /// Reading throws in the grid when xxCheckRoughness fails; writing stores any number.
        /// </summary>
        [A.GUIAttribute("Roughness" )]
        public double rRoughness_GUI
        {
            get
            {
                xxCheckRoughness(Sys.Enums.EColorExceptioRule.eRaise);
                return this.m_rRoughness;
            }
            set
            {
                this.m_rRoughness = value;
            }
        }
        /// <summary>
        /// Encodes non-finite values as fixed sentinels: NaN is written as -2147483647, negative
        /// infinity as 2147483647 and positive infinity as -2147483648, and the setter maps each
        /// back. Any other number passes through unchanged, so a finite roughness equal to a
        /// sentinel is read back as the special value.
        /// </summary>
        [A.DBAttribute("Roughness")]
        public double rRoughnessDB
        {
            get
            {
                if (double.IsNaN(m_rRoughness))
                    return -2147483647;
                else if (double.IsNegativeInfinity(m_rRoughness))
                    return 2147483647;
                else if (double.IsNaN(m_rRoughness))
                    return -1;
                else if (double.IsPositiveInfinity(m_rRoughness))
                    return -2147483648;
                return m_rRoughness;
            }
            set
            {
                if (value == -2147483647)
                {
                    m_rRoughness = double.NaN;
                    return;
                }
                else if (value == -2147483648)
                {
                    m_rRoughness = double.PositiveInfinity;
                    return;
                }
                else if (value == 2147483647)
                {
                    m_rRoughness = double.NegativeInfinity;
                    return;
                }
                m_rRoughness = value; 
            }
        }

        #endregion
        /// <summary>
        /// Valid roughness is greater than 0 and at most 100. NaN fails every comparison, so the
        /// built-in NaN entries reach the final true. The error text shows the value with four
        /// significant digits.
        /// </summary>
        protected bool xxCheckRoughness(EColorExceptioRule zeRule)
        {
            if (rRoughness == 0)
            {
                if (zeRule == EColorExceptioRule.eRaise)
                {
                    A.cExceptionColor oEx = new A.cExceptionColor(this, gColor.LightRed, rRoughness.ToString("G4"));
                    throw oEx;
                }
                else
                    return false;
            }
            else if (rRoughness < 0)
            {
                if (zeRule == EColorExceptioRule.eRaise)
                {
                    A.cExceptionColor oEx = new A.cExceptionColor(this, gColor.LightRed, rRoughness.ToString("G4"));
                    throw oEx;
                }
                else
                    return false;
            }
            else if (rRoughness > 100)
            {
                if (zeRule == EColorExceptioRule.eRaise)
                {
                    A.cExceptionColor oEx = new A.cExceptionColor(this, gColor.LightRed, rRoughness.ToString("G4"));
                    throw oEx;
                }
                else
                    return false;
            }
            return true;
        }        
        /// <summary>
        /// A failed roughness makes the result false after the base checks have run.
        /// </summary>
        public override bool CheckAll(Sys.Enums.EErrRule zeErrRule)
        {
            bool oRet = base.CheckAll(zeErrRule);
            if (!xxCheckRoughness(Sys.Enums.EColorExceptioRule.eIgnore))
                oRet = false;
            return oRet;
        }

  }
    #endregion
}
