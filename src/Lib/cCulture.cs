/*
 * Keeps the unit cultures as named entries under a root that is created below cLibrary.oRoot on
 * first use. InitAll reuses an existing English entry as the oNull default or creates a hidden one
 * with key 0. eCulture maps an entry's name onto ECulture, where only English and Metric are
 * recognized.
 */
using System;  using DBTableAttribute = A.DBTableAttribute;  using DBAttribute = A.DBAttribute; 
using Sys;
using Sys.Base; 
using Sys.GUI;
using Sys.Enums;
using Sys.SQL;
using A; 
using Sys.U;

namespace Lib 
{	
	[DBTable("Enum_Culture")]
	public class cCulture : AElem
	{
		public const string S_NAME = "Unit Culture";

		public const string sENGLISH = "English";
		public const string sMETRIC = "Metric";
		
		static cEnum s_oRoot ;
		public static cEnum oRoot
		{
			get 
			{
				if (s_oRoot == null) InitAll();
				return s_oRoot ;
			}
			
		}
		
		/// <summary>
		/// Exact, case-sensitive name match; on a miss it reports through g.RaiseError and then
		/// returns the oNull default if that call returns.
		/// </summary>
		public static cCulture GetByName (string zsName)
		{
			foreach (cCulture  o in oRoot)
			{
				if (o.sName == zsName) return o;
			}			
			g.RaiseError("Cannot Find Culture by Name:"  + zsName);
			return s_oNull ;
		}
		
		/// <summary>
		/// Same search without reporting, for callers that test the result for null.
		/// </summary>
		public static cCulture xFindByName (string zsName)
		{
			foreach (cCulture  o in oRoot)
			{
				if (o.sName == zsName) return o;
			}			
			return null ;
		}
		
		static cCulture s_oNull ;
		public static cCulture oNull 
		{
			get
			{
				if (s_oRoot == null) InitAll();
				return s_oNull ;				
			}
		}
		
		public static cCulture oEnglish
		{
			get
			{				
				// Returns the same object as oNull but skips the lazy InitAll call.
				return s_oNull ;				
			}
		}
		
		public static void InitAll()
		{
			// The root is set first because xFindByName and the constructor both go through oRoot.
			if (s_oRoot == null) s_oRoot = new cEnum (cLibrary.oRoot, typeof(cCulture), S_NAME, EDBPersistance.eFalse) ;
			if (s_oNull == null) 
			{
				s_oNull = xFindByName (sENGLISH);
				if (s_oNull == null)
				{
					s_oNull = new cCulture(sENGLISH);
					s_oNull.iPK = 0 ;
					s_oNull.bIsHidden = true;
				}
			}

		}
		
		public cCulture  () : base (oRoot)
		{
		}
		
		public cCulture(string zsName): base (oRoot, zsName)
        { 
        }
		public override string ToString()
		{
			return this.sName ;
		}
		
		
		public ECulture eCulture
		{
			get 
			{ 
				// Any name other than the two constants raises an error and falls back to English.
				if (this.sName ==  sENGLISH) return ECulture.eEnglish ;
				else if (this.sName == sMETRIC) return ECulture.eMetric ; 
				else 
				{
					g.RaiseError("Bad Culture Name must be English or Metric");
					return ECulture.eEnglish ;
				}
			}
		}
		
		#region PROP: sName 
		[DBAttribute("Name")]
		[GUIAttribute ("Name")]
		public override string  sName
		{
			get 
			{
				return base.sName ;
			}
			set
			{
				// Trims before storing, so " Metric " matches sMETRIC; a null value throws on
				// Trim.
				base.sName = value.Trim() ;
			}
		}
		#endregion
		#region  CheckAll
		public override bool CheckAll (EErrRule zeErrRule)
		{ 
			return base.CheckAll (zeErrRule) ;
		}
		#endregion
	
	}
}
