/*
 * Defines the root entry below cLibrary.oRoot that groups cNominalAngle items and offers the menu
 * command for adding one.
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

	public class cNominalAngleRoot : AEnum, ICreateChild
	{
		public const string S_ROOT_NAME  = "Nominal Angles";
		public const string S_NEW_ITEM_NAME = "New Nominal Angle";

		public cNominalAngleRoot(): base (cLibrary.oRoot, typeof(cNominalAngle), S_ROOT_NAME, EDBPersistance.eFalse)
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
		public AChild CreateChild(string zsMenuName)
		{
			// The menu name is ignored; each new angle is constructed with the fixed
			// S_NEW_ITEM_NAME, so repeated adds share that name until edited.
			return new cNominalAngle(S_NEW_ITEM_NAME);
		}
		#endregion
	}
}
