/*
 * Defines the root entry below cLibrary.oRoot that groups cNominalSize items and supplies the menu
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

	public class cNominalSizeRoot : AEnum, ICreateChild
	{
		public const string S_ROOT_NAME  = "Nominal Sizes";
		public const string S_NEW_ITEM_NAME = "New Nominal Size";

		public cNominalSizeRoot(): base (cLibrary.oRoot, typeof(cNominalSize), S_ROOT_NAME, EDBPersistance.eFalse)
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
			// The menu name is ignored, and the new size is built from the constant -1 passed to
			// its constructor instead of from a name.
			return new cNominalSize(-1);
		}
		#endregion
	}
}
