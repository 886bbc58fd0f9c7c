/*
 * Defines the root entry below cLibrary.oRoot that groups cMaterial items and supplies the menu
 * command that adds one.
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

	public class cMaterialRoot : AEnum, ICreateChild
	{
		public const string S_ROOT_NAME  = "Materials";
		public const string S_NEW_ITEM_NAME = "New Material";

		public cMaterialRoot(): base (cLibrary.oRoot, typeof(cMaterial), S_ROOT_NAME, EDBPersistance.eFalse)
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
			// Every new material gets the fixed name S_NEW_ITEM_NAME, whatever menu name is passed
			// in, so several can share it until renamed.
			return new cMaterial(S_NEW_ITEM_NAME);
		}
		#endregion
	}
}
