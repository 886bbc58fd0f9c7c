/*
 * Keeps a library table of water viscosity against temperature in °F, with each row a
 * cWaterViscosity under a single cWaterViscosityRoot below cLibrary.oRoot. The root is created on
 * first use of oRoot, and both row constructors register the row with it through the base class.
 * Lookups by temperature tolerate a 0.01 degree difference and create a row when none matches,
 * while the root supplies the menu command for adding rows.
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
	public class cWaterViscosityRoot : AEnum, ICreateChild
	{
		public const string S_ROOT_NAME  = "Water Viscosity table";
		public const string S_NEW_ITEM_NAME = "new Water Viscosity";

		public cWaterViscosityRoot(): base (cLibrary.oRoot, typeof(cWaterViscosity), S_ROOT_NAME, EDBPersistance.eFalse)
		{	
		}		
		////////////////////////////////////////////////////////////
		#region ICreateChild
		public bool bHasMultiplyChildType {get{return true;}} 
		public bool bCanCreateChild {get{return true;}} 
		public string sMenuName
		{
			get {return S_NEW_ITEM_NAME ;}
		}
		/// <summary>
		/// The menu name is not used, so the new row has temperature 0 and viscosity 0.
		/// </summary>
		public AChild CreateChild(string zsMenuName)
		{
			return new cWaterViscosity();
		}
		#endregion
	}
	[DBTable("Enum_Water_Viscosity")]
	public class cWaterViscosity : AElem
	{
		
		public const string S_NAME = "Water Viscosity table";

		static cWaterViscosityRoot s_oRoot ;
		public static cWaterViscosityRoot oRoot
		{
			get 
			{
				// The lazy call lets the row constructors use oRoot before anything has run
				// InitAll.
				if (s_oRoot == null) InitAll();
				return s_oRoot ;
			}
			
		}
		
		public static void InitAll()
		{
			if (s_oRoot == null) s_oRoot = new cWaterViscosityRoot();
		}



		/// <summary>
		/// Linear search with a 0.01 degree tolerance: asking for 68.005 returns an existing 68.0
		/// row, and asking for 68.05 adds a new row to the table.
		/// </summary>
		public static cWaterViscosity FindOrCreateNew (double zrTemperature)
		{	
			foreach (cWaterViscosity o in oRoot)
			{
				if (Math.Abs(o.rTemperature - zrTemperature) < 0.01 ) return o ;
			}
			return new cWaterViscosity(zrTemperature);
		}

		public cWaterViscosity () : base (oRoot)  
		{
		}
		
		public cWaterViscosity (double zrTemperature) : base (oRoot)  
		{
			this.rTemperature = zrTemperature ;
		}
		public override string ToString ()
		{
			return this.rTemperature.ToString() + " (F)" ;
		}
		
		public override string sName
		{
			get 
			{
				// Fixed two decimals padded with leading zeros to width six: 9.25 becomes "009.25
				// (F)", while ToString above gives "9.25 (F)".
				string s = rTemperature.ToString("F2");
				s = s.PadLeft(6, '0');
				return s + " (F)" ;
			}
		}
		
		#region PROP: Temperature
		double m_rTemperature ;
		[DBAttribute ("Temperature")]
		[GUIAttribute ("Temperature (F)")]
		public double rTemperature
		{
			get 
			{
				return m_rTemperature  ;
			}
			set
			{
				m_rTemperature = value ;
			}
		}
		#endregion
		#region PROP: Viscosity
		double m_rViscosity ;
		[GUIAttribute ("Viscosity")]
		[DBAttribute ("Viscosity")]
		public double rViscosity
		{
			get 
			{
				return m_rViscosity  ;
			}
			set
			{
				m_rViscosity = value ;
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
