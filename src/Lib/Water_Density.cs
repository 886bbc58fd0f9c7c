/*
 * Keeps a library table of water density against temperature in °F, with each row a cWaterDensity
 * under one shared cWaterDensityRoot that sits below cLibrary.oRoot. The root is created on first
 * access, and every row constructor attaches the new row to it, so oRoot resolves before any row
 * exists. FindOrCreateNew returns the row within 0.01 degrees of a temperature or makes a new one,
 * and the root supplies the menu command for adding a row by hand.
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
	public class cWaterDensityRoot : AEnum, ICreateChild
	{
		public const string S_ROOT_NAME  = "Water Density table";
		public const string S_NEW_ITEM_NAME = "New Water Density";

		public cWaterDensityRoot(): base (cLibrary.oRoot, typeof(cWaterDensity), S_ROOT_NAME, EDBPersistance.eFalse)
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
		/// Ignores the menu name, so a new row starts at temperature 0 and density 0 until edited.
		/// </summary>
		public AChild CreateChild(string zsMenuName)
		{
			return new cWaterDensity();
		}
		#endregion
	}
	[DBTable("Enum_Water_Density")]
	public class cWaterDensity : AElem 
	{

		public const string S_NAME = "Water Density table";

		static cWaterDensityRoot s_oRoot ;
		public static cWaterDensityRoot oRoot
		{
			get 
			{
				// Creating the root lazily lets the constructors pass oRoot to the base class
				// without an earlier InitAll call.
				if (s_oRoot == null) InitAll();
				return s_oRoot ;
			}
			
		}
		
		public static void InitAll()
		{
			if (s_oRoot == null) s_oRoot = new cWaterDensityRoot();
		}



		/// <summary>
		/// Scans the root's children in order and returns the first within 0.01 degrees, so 60.004
		/// finds the 60.0 row while 60.02 creates and registers a new one.
		/// </summary>
		public static cWaterDensity FindOrCreateNew (double zrTemperature)
		{	
			foreach (cWaterDensity o in oRoot)
			{
				if (Math.Abs(o.rTemperature - zrTemperature) < 0.01 ) return o ;
			}
			return new cWaterDensity(zrTemperature);
		}

		public cWaterDensity () : base (oRoot)  
		{
		}
		
		public cWaterDensity (double zrTemperature) : base (oRoot)  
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
				// Two decimals, then zero-padded to six characters: 5.5 gives "005.50 (F)", while
				// 100 gives "100.00 (F)" with no padding added.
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
		#region PROP: Density
		double m_rDensity ;
		[GUIAttribute ("Density (lb/cub.f)")]
		[DBAttribute ("Density")]
		public double rDensity
		{
			get 
			{
				return m_rDensity  ;
			}
			set
			{
				m_rDensity = value ;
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
