/*
 * Holds the project-location zip codes and a single editing view over them. Every registered
 * cZipCode is indexed in a static Hashtable by its code text, and FindOrCreateNew, the naming
 * constructor and the sZipCode setter keep that index in step with each object's name.
 * cZipCodeRoot hides its children and exposes one current zip code instead: setting its sZipCode
 * validates the text and selects or creates the entry, and its other properties then forward to
 * that entry, so the zip code is set first. Setters flip bIsModified, which ToDB checks so that
 * only changed entries are written.
 */
using System;  using DBTableAttribute = A.DBTableAttribute;  using DBAttribute = A.DBAttribute; 
using System.Collections;
using System.Data;
using Sys;
using Sys.Base; 
using Sys.GUI;
using Sys.Enums;
using Sys.SQL;
using A; 
using Sys.U;

namespace Lib 
{	
	public class cZipCodeRoot : AEnum, ICreateChild
	{
		public const string S_ROOT_NAME  = "Zip Codes";
		public const string S_NEW_ITEM_NAME = "New Zip Code";

		/// <summary>
		/// Stays null until sZipCode is set, and until then every other forwarding property throws
		/// through xxCheckCurZipCodeFoNull.
		/// </summary>
		cZipCode m_oCurZipCode = null ;

		public cZipCodeRoot(): base (cLibrary.oRoot, typeof(cZipCode), S_ROOT_NAME, EDBPersistance.eFalse)
		{	
		}		

		void xxCheckCurZipCodeFoNull ()
		{
			if (m_oCurZipCode == null)
			{
				throw new cExceptionColor (this, gColor.LightRed, cZipCode.sNULL);
			}
		}

		public override bool bIsChildrenHidden
		{
			get {return true;}
		}
		////////////////////////////////////////////////////////////
		#region PROP: Current Zip Code
		[GUIAttribute ("Rain Intensity (inches/hr)")]
		public double rRainIntensity
		{
			get 
			{
				xxCheckCurZipCodeFoNull ();
				// Goes through the GUI form of the value, so it is in inches per hour and an
				// out-of-range stored value throws here.
				return m_oCurZipCode.rRainIntensityGUI ;
			}
			set
			{
				xxCheckCurZipCodeFoNull ();
				m_oCurZipCode.rRainIntensityGUI = value ;
			}
		}

		[GUIAttribute ("State", EControl.eComboBox, typeof(cStateUSA))]
		public string sState
		{
			get 
			{
				xxCheckCurZipCodeFoNull ();
				// Reads the state's name, while writing goes through cZipCode.sState, which looks
				// up or creates the state by that name.
				return m_oCurZipCode.oStateUSA.sName ;
			}
			set
			{
				xxCheckCurZipCodeFoNull ();
				m_oCurZipCode.sState = value ;
			}
		}

		[GUIAttribute ("Zip Code")]
		public string sZipCode
		{
			get 
			{
				xxCheckCurZipCodeFoNull ();
				return m_oCurZipCode.sZipCode_GUI ;
			}
			set
			{
				// Only five-digit text reaches the lookup; anything else, null included, throws
				// with the rejected text and leaves the current selection as it was.
				if (!cZipCode.xCheckZipCode(value))
				{
					throw new cExceptionColor (this, gColor.LightRed, gU.ObjToStr(value));
				}
				// Returns the registered entry for this code or creates and registers one, so
				// entering the same code twice reaches one shared object.
				m_oCurZipCode = cZipCode.FindOrCreateNew(value) ;
			}
		}

		[GUIAttribute ("City")]
		public string sCity
		{
			get 
			{
				xxCheckCurZipCodeFoNull ();
				return m_oCurZipCode.sCity ;
			}
			set
			{
				xxCheckCurZipCodeFoNull ();
				m_oCurZipCode.sCity = value ;
			}
		}

		[GUIAttribute ("Latitude")]
		public string sLatitude
		{
			get 
			{
				xxCheckCurZipCodeFoNull ();
				return m_oCurZipCode.sLatitude ;
			}
			set
			{
				xxCheckCurZipCodeFoNull ();
				m_oCurZipCode.sLatitude = value ;
			}
		}

		[GUIAttribute ("Longitude")]
		public string sLongitude
		{
			get 
			{
				xxCheckCurZipCodeFoNull ();
				return m_oCurZipCode.sLongitude ;
			}
			set
			{
				xxCheckCurZipCodeFoNull ();
				m_oCurZipCode.sLongitude = value ;
			}
		}

		[GUIAttribute ("Elevation (ft)")]
		public double rElevation
		{
			get 
			{
				xxCheckCurZipCodeFoNull ();
				return m_oCurZipCode.rElevation ;
			}
			set
			{
				xxCheckCurZipCodeFoNull ();
				m_oCurZipCode.rElevation = value ;
			}
		}

		[GUIAttribute ("Zip Code PK")]
		public int iItemPK
		{
			get 
			{
				xxCheckCurZipCodeFoNull ();
				return m_oCurZipCode.iPK ;
			}
			set
			{
				xxCheckCurZipCodeFoNull ();
				// Writes the selected entry's key directly; the index is keyed by code text, so it
				// is not touched.
				m_oCurZipCode.iPK = value ;
			}
		}
		#endregion
		////////////////////////////////////////////////////////////
		#region ICreateChild
		public bool bHasMultiplyChildType {get{return true;}} 
		public bool bCanCreateChild {get{return true;}} 
		public string sMenuName
		{
			get {return S_NEW_ITEM_NAME ;}
		}
		public AChild CreateChild(string zsMenuName)
		{
			// The new child takes the fixed name through sZipCode, which leaves the table to the
			// first one holding it, so a second one can be made before the first is renamed.
			return new cZipCode() { sZipCode = S_NEW_ITEM_NAME };
		}
		#endregion
	}

	[DBTable("Dim_ProjectLocation")]
	public class cZipCode : Prj.ABase , IIsModified
	{
		public const string sNULL  = "<null>";
		/// <summary>
		/// Hidden placeholder entry registered under sNULL with key 0, created in InitAll.
		/// </summary>
		static cZipCode s_oNull = null;
		static cZipCodeRoot s_oRoot = null;
		public static cZipCodeRoot oRoot
		{
			get 
			{ 
				if (s_oRoot == null) InitAll(); 
				return s_oRoot; 
			}		
		}
		public static cZipCode oNull 
		{
			get 
			{ 
				if (s_oRoot == null) InitAll(); 
				return s_oNull; 
			}		
		}
		
		public static cZipCode FindOrCreateNew(string zsZicCode)
		{
			// Hashtable.Contains throws on a null key, so a null code fails here instead of
			// creating an entry.
			if (s_htZipCode.Contains(zsZicCode))
			{
				return (cZipCode)s_htZipCode[zsZicCode];
			}
			else
			{
				// The constructor adds the code to the index, and Hashtable.Add throws on a
				// duplicate key, so this works only because Contains just returned false.
				return new cZipCode(zsZicCode);
			}
		}
		
		public static void InitAll()
		{
			// The root is assigned before FindOrCreateNew runs, because the cZipCode constructor
			// reads oRoot and would re-enter InitAll while s_oRoot was still null.
			if (s_oRoot == null) s_oRoot = new cZipCodeRoot () ;
			if (s_oNull == null) s_oNull = FindOrCreateNew (sNULL) ;
			// Runs on every call, so each InitAll puts the placeholder's key back to 0 and hides
			// it again.
			s_oNull.iPK = 0;
			s_oNull.bIsHidden = true;
		}
		
		/// <summary>
		/// Maps each code string to its one cZipCode, starting with room for 100000 entries.
		/// </summary>
		static Hashtable s_htZipCode = new Hashtable(100000) ;
		
		/// <summary>
		/// Checks the raw text without trimming: "12345" passes, " 12345" and "1234a" fail, and
		/// null returns false.
		/// </summary>
		public static bool xCheckZipCode (string zsZicCode)
		{
			if ( zsZicCode == null || zsZicCode.Length != 5 ||
				!char.IsDigit(zsZicCode[0])
				||!char.IsDigit(zsZicCode[1])
				||!char.IsDigit(zsZicCode[2])
				||!char.IsDigit(zsZicCode[3])
				||!char.IsDigit(zsZicCode[4]))
			{
				return false;
			}
			return true;
		}
		
		bool m_bIsModified = false;
		
		public cZipCode  () : base (cZipCode.oRoot)
		{
		}
		
		public cZipCode(string zsName): base (cZipCode.oRoot)
        { 
			// Registers first, then assigns sName rather than sZipCode so that the setter's own
			// add to the index does not run a second time.
			s_htZipCode.Add(zsName, this);
			this.sName = zsName;
        } 
        ////////////////////////////////////////////////////////////
		#region bIsModified
        virtual
        public bool bIsModified
        {
			get 
            {
				return m_bIsModified ;
			}
            set 
            {
				m_bIsModified = value;
			}
		}		
		#endregion
        ////////////////////////////////////////////////////////////
		#region PROP: Rain intensity
		[DBAttribute("RainIntensity")]
		public double rRainIntensity
		{
			get 
			{
				return m_rRainIntensity ;
			}
			set
			{
				// Compares before assigning so that writing the same value leaves bIsModified as
				// it was.
				if (m_rRainIntensity != value) bIsModified = true ;
				m_rRainIntensity = value ;
			}
		}

		[GUIAttribute ("Rain Intensity (inches/hr)")]
		public double rRainIntensityGUI
		{
			get 
			{
				xxCheckRainIntensity (EColorExceptioRule.eRaise); 
				// The stored value is a twelfth of the GUI value: entering 6 stores 0.5, and
				// reading multiplies it back to 6.
				return m_rRainIntensity * 12 ;
			}
			set
			{
				rRainIntensity = value / 12;				
			}
		}

		public double m_rRainIntensity = 0.0 ;
		/// <summary>
		/// Accepts stored values from 0.0001 to 100, which is GUI values from 0.0012 to 1200.
		/// Outside that range it logs an error and marks the configuration status as an error, then
		/// throws or returns false as the rule asks. The default 0.0 fails, so reading
		/// rRainIntensityGUI on an entry that was never given a value throws.
		/// </summary>
		bool xxCheckRainIntensity (EColorExceptioRule zeRule)
		{
			if (m_rRainIntensity < 0.0001)
			{
				xxAdddErrorToLog("Rain intensity is too small : " + m_rRainIntensity.ToString());
				m_eCnfgStatus = EStatus.eError ;
				if (zeRule == EColorExceptioRule.eRaise)
				{
					throw new cExceptionColor (this, gColor.LightRed, (m_rRainIntensity*12).ToString("G4"));
				}
				return false;
			}		
			else if (m_rRainIntensity > 100)
			{
				xxAdddErrorToLog("Rain intensity is too big : " + m_rRainIntensity.ToString());
				m_eCnfgStatus = EStatus.eError ;
				if (zeRule == EColorExceptioRule.eRaise)
				{
					throw new cExceptionColor (this, gColor.LightRed, (m_rRainIntensity*12).ToString("G4"));
				}
				return false;
			}		
			return true;
		}


		#endregion
		#region PROP: StateUSA
		public cStateUSA m_oStateUSA = cStateUSA.oNull ; 
		public cStateUSA oStateUSA
		{
			get 
			{
				return m_oStateUSA ;
			}
			set
			{
				if (m_oStateUSA != value) bIsModified = true ;
				m_oStateUSA = value ;				
				// A null assignment is stored as cStateUSA.oNull and still counts as a
				// modification.
				if (m_oStateUSA == null)  m_oStateUSA = cStateUSA.oNull ;
			}
		}
		
		[GUIAttribute ("State", EControl.eComboBox, typeof(cStateUSA))]
		public string sState
		{
			get 
			{
				return oStateUSA.sName ;
			}
			set
			{
				// Writes the field directly and marks the entry modified every time, even when the
				// same state is chosen again.
				m_oStateUSA = cStateUSA.FindOrCreateNew(value) ;
				bIsModified = true;
			}
		}
		
		[DBAttribute("State_FK")]
		public int iState_FK {
			get {
				return m_oStateUSA.iPK ;
			}
			set {
				// Negative keys map to the placeholder state, and a key that FindObjByPK cannot
				// resolve falls back to it too. This setter does not touch bIsModified.
				if (value < 0)
				{
					m_oStateUSA = cStateUSA.oNull;
				}
				else 
				{
					object o = FindObjByPK (value) ;
					 
					m_oStateUSA = (cStateUSA )o ;
					if (m_oStateUSA == null) m_oStateUSA = cStateUSA.oNull;
				}
			}
		}
		#endregion
		#region PROP: Zip Code
		[DBAttribute("ZipCode")]
		public string sZipCode
		{
			get 
			{
				return sName ;
			}
			set
			{
				// On a rename the old code leaves the index. The new code is added only if no
				// other entry holds it, so the index keeps its first owner and this object stays
				// out of it.
				if (sName != value)
				{
					bIsModified = true;
					if (sName != null)
					{
						if (s_htZipCode.Contains(sZipCode))
						{
							s_htZipCode.Remove(sZipCode);
						}
					}
				}
				sName = value ;
				if (sName != null)
				{
					bIsModified = true;
					if (!s_htZipCode.Contains(sZipCode))
					{
						s_htZipCode.Add(sZipCode, this);
					}
				}
			}
		}
		
		[GUIAttribute ("Zip Code")]
		public string sZipCode_GUI
		{
			get 
			{
				// Validation may throw before the value is returned, and it trims sName as a side
				// effect.
				xCheckZipCode (EColorExceptioRule.eRaise);
				return sZipCode ;
			}
			set
			{
				sZipCode = value ;
			}
		}
		#endregion
		#region PROP: City
		public string m_sCity = "<Null>" ;
		[DBAttribute("City")]
		public string sCity
		{
			get 
			{
				return m_sCity ;
			}
			set
			{
				if (m_sCity != value) bIsModified = true ;
				m_sCity = value ;
			}
		}
		
		[GUIAttribute ("City")]
		public string m_sCity_GUI
		{
			get 
			{
				return m_sCity ;
			}
			set
			{
				// Writes through sCity so that edits from the GUI still set bIsModified.
				sCity = value ;
			}
		}
		#endregion
		#region PROP: Country
		
		public string m_sColuntry = "USA";
		#endregion
		#region PROP: Latitude & Longitude
		public string m_sLatitude ;
		[GUIAttribute ("Latitude")]
		[DBAttribute ("Latitude")]
		public string sLatitude
		{
			get 
			{
				return m_sLatitude ;
			}
			set
			{
				if (m_sLatitude != value) bIsModified = true ;
				m_sLatitude = value ;
			}
		}
		public string m_sLongitude ;
		[GUIAttribute ("Longitude")]
		[DBAttribute ("Longtitude")]
		public string sLongitude
		{
			get 
			{
				return m_sLongitude ;
			}
			set
			{
				if (m_sLongitude != value) bIsModified = true ;
				m_sLongitude = value ;
			}
		}
		#endregion
		#region PROP: Elevation
		public double m_rElevation = 0.0 ;
		[GUIAttribute ("Elevation (ft)")]
		[DBAttribute ("Elevation")]
		public double rElevation
		{
			get 
			{
				return m_rElevation ;
			}
			set
			{
				if (m_rElevation != value) bIsModified = true ;
				m_rElevation = value ;
			}
		}

		#endregion

		public override bool CheckAll (EErrRule zeErrRule)
		{ 
			// Log and statuses are reset first so that each run reports only what it finds now;
			// the final status combines the base checks with the zip code test.
			m_sErrorLog = "" ;
			m_eCnfgStatus = EStatus.eOK ;
			m_eCalStatus = EStatus.eOK ;
			bool bReturn = base.CheckAll (zeErrRule) ;
			if (! xCheckZipCode (EColorExceptioRule.eIgnore)) bReturn = false ;	
			m_eCnfgStatus = (bReturn)?EStatus.eOK : EStatus.eError ;
			return bReturn;
		}
		public bool xCheckZipCode (EColorExceptioRule zeRule)
		{ 
			bool bReturn = true ;
			// The trimmed text is written back to sName, so " 12345 " becomes "12345" and passes,
			// while "1234" fails, logs the message and sets the error status.
			string s = (sName == null) ? null : sName.Trim();
			sName = s ;
			if ( 
				s == null || s.Length != 5 ||
				!char.IsDigit(s[0])
				||!char.IsDigit(s[1])
				||!char.IsDigit(s[2])
				||!char.IsDigit(s[3])
				||!char.IsDigit(s[4]))
			{
				xxAdddErrorToLog("Zip Code must have 5 numbers : \"" + gU.ObjToStr(s) + "\"");
				m_eCnfgStatus = EStatus.eError ;
				if (zeRule == EColorExceptioRule.eRaise)
				{
					throw new cExceptionColor (this, gColor.LightRed, gU.ObjToStr(s));
				}
				return false;
			}	
	
			return bReturn;
		}
		
		public override void FromDB (DataTable zDataTable, DataRow zDataRow, EErrRule zeErrRule)
		{
			base.FromDB(zDataTable,zDataRow, zeErrRule ) ;
			// Property setters that run during loading mark the entry as modified, and clearing
			// the flag afterwards keeps freshly loaded rows from being written back.
			bIsModified =false;
		}
		
		public override void ToDB (SqlDb zoSqlDb, EErrRule zeErrRule)
		{
			// Writes nothing for non-persistent or unchanged entries, and clears the flag only
			// after the base write returns.
			if (!bIsPersistInDB) return;
			if (!bIsModified) return;
			base.ToDB (zoSqlDb, zeErrRule);
			bIsModified =false;
		}
	}
}
