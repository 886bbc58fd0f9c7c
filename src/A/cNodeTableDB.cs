/*
 * Maps a registered type to a database table. Its children are column nodes built from DB
 * attributes on the type's fields and properties, and it produces SQL text from them.
 * InsertOrUpdate reads the PK column and runs a select on that key. If a row comes back it issues
 * an UPDATE, otherwise an INSERT. Values are placed into the SQL as the strings returned by each
 * column attribute's GetValueDbStr.
 */
using System;
using System.Data;
using System.Text;
using Sys;
using Sys.Base;
using Sys.Enums;
using Sys.SQL;

namespace A {
	public class cNodeTableDB : AAttrRoot {



		public static cNodeTableDB FindByType(Type zType){
			cType xInfoEx = cType.FindType(zType);
			if (xInfoEx == null) return null;
			AAttrRoot oAttrRoot = xInfoEx.FindAttrRoot(typeof(cNodeTableDB));
			return (cNodeTableDB)oAttrRoot;
		}

		public cNodeTableDB(cType zoParentType)
			: base(zoParentType) {
		}


		/// <summary>
		/// Casts the root's attribute, which stays null when the type carries no DBTableAttribute,
		/// because xLoadType_DB then never sets oAttr.
		/// </summary>
		public DBTableAttribute oAttr_DBTable { get{return (DBTableAttribute)oAttr;} } 
		public string sTableName { get {
				DBTableAttribute xAttrTable = oAttr_DBTable;
				if (xAttrTable == null) return null;
				return xAttrTable.sTableName;
		} }
		public bool bIsPersistableInDB { get { return this.sName != null; } }






		/// <summary>
		/// Takes the column of the first child flagged as PK. If there is none, g.RaiseError is
		/// called, and null is returned if that call returns.
		/// </summary>
		public string sDbColumn_PK { get { 
			foreach (cNodeColumnDB xcNodeColumnDB in m_oChildren){
				if (!xcNodeColumnDB.bIsPK) continue;
				return xcNodeColumnDB.sDbColumn;
			}
			g.RaiseError("Type \"" + oTypeInfoExtension.oObjType.FullName + " \" doesn't have PK");
			return null;
		} }


		/// <summary>
		/// Uses the same search as sDbColumn_PK but returns the node itself. InsertOrUpdate reads
		/// this first, before any SQL is built.
		/// </summary>
		public cNodeColumnDB oDbColumn_PK { get {
			foreach (cNodeColumnDB xcNodeColumnDB in m_oChildren){
				if (!xcNodeColumnDB.bIsPK) continue;
				return xcNodeColumnDB;
			} 
			g.RaiseError("Type \"" + oTypeInfoExtension.oObjType.FullName + " \" doesn't have PK");
			return null;
		} }



		/// <summary>
		/// Selects every column. Without a DBTableAttribute, sTableName is null and the text ends
		/// right after "from ".
		/// </summary>
		public string GenSelectSql() {
			return "Select * from " + sTableName;
		}

		public DataTable ExecSelectSQL(SqlDb zoSqlDb) {
			string xsSQL = GenSelectSql();
			return zoSqlDb.ExeSqlDbDataTable(xsSQL,true);
		}
		/// <summary>
		/// Builds " Select &lt;pk&gt; From &lt;table&gt; Where &lt;pk&gt;=&lt;iPK&gt;". For
		/// example, column Id, table T and iPK 7 give " Select Id From T Where Id=7".
		/// </summary>
		private string xxGenSelectSQLToCheckRecByPK(cNodeColumnDB zNodeColumnDB_PK , AObj zObj)
		{
			string xsTableName = this.sTableName;
			string xsDbColumn = this.sDbColumn_PK;
			string xsPK = zObj.iPK.ToString();
			StringBuilder oSQLIns = new System.Text.StringBuilder(9);
			oSQLIns.Append(" Select ");
			oSQLIns.Append(xsDbColumn);
			oSQLIns.Append(" From ");
			oSQLIns.Append(xsTableName);
			oSQLIns.Append(" Where ");
			oSQLIns.Append(xsDbColumn);
			oSQLIns.Append("=");
			oSQLIns.Append(xsPK);
			return oSQLIns.ToString();
		}


		/// <summary>
		/// Lists every child column, PK included, in child order, then their values in the same
		/// order so the two lists line up. For columns Id and Name, with GetValueDbStr yielding 1
		/// and 'x', the result is "INSERT INTO T(Id,Name ) VALUES ( 1,'x')".
		/// </summary>
		private string xxGenInsertSQL(cNodeColumnDB zNodeColumnDB_PK , AObj zObj) {

			string xsTableName = this.sTableName;
			int m_alChildrenCount = this.iChildCount;
			StringBuilder oSQLIns = new System.Text.StringBuilder(m_alChildrenCount*3+5);
			oSQLIns.Append("INSERT INTO ");
			oSQLIns.Append(xsTableName);
			oSQLIns.Append("(");

			for (int ii = 0; ii < m_alChildrenCount; ii++) {
				cNodeColumnDB xcNodeColumnDB = (cNodeColumnDB)  m_oChildren[ii];
				oSQLIns.Append(xcNodeColumnDB.sDbColumn);
				// Puts a comma after every item but the last; with no children both lists are
				// empty.
				if (ii < m_alChildrenCount - 1)	oSQLIns.Append(",");
			}
			oSQLIns.Append(" ) VALUES ( ");

			for (int ii = 0; ii < m_alChildrenCount; ii++) {
				cNodeColumnDB xcNodeColumnDB = (cNodeColumnDB)  m_oChildren[ii];
				string xsValue = xcNodeColumnDB.oAttr.GetValueDbStr(zObj);
				oSQLIns.Append(xsValue);
				if (ii < m_alChildrenCount - 1)	oSQLIns.Append(",");
			}
			oSQLIns.Append(")");

			return oSQLIns.ToString();

		}

		/// <summary>
		/// Assigns every non-PK column. The PK appears only in the WHERE clause, compared with
		/// zObj.iPK.
		/// </summary>
		private string xxGenUpdateSQL(cNodeColumnDB zNodeColumnDB_PK , AObj zObj) {
			string xsTableName = this.sTableName;
			int m_alChildrenCount = this.iChildCount;
			StringBuilder oSQL = new System.Text.StringBuilder(m_alChildrenCount*3+5);
			oSQL.Append("Update ");
			oSQL.Append(xsTableName);
			oSQL.Append(" Set ");

			// Tracks the first assignment so commas fall only between items; if every child is a
			// PK, nothing follows " Set ".
			bool xbIsFirstParam = true;
			for (int ii = 0; ii < m_alChildrenCount; ii++) {
				cNodeColumnDB xcNodeColumnDB = (cNodeColumnDB)  m_oChildren[ii];
				string xsValue = xcNodeColumnDB.oAttr.GetValueDbStr(zObj);
				if (xcNodeColumnDB.bIsPK) {
					continue;
				} else {
					if (xbIsFirstParam)xbIsFirstParam = false ;else	{oSQL.Append(",");}
					oSQL.Append(xcNodeColumnDB.sDbColumn);
					oSQL.Append("=");
					oSQL.Append(xsValue);
					continue;}
			}
			oSQL.Append(" Where ");
			oSQL.Append(zNodeColumnDB_PK.sDbColumn);
			oSQL.Append(" = ");
			oSQL.Append(zObj.iPK.ToString());
			return oSQL.ToString();
		}

		/// <summary>
		/// Works in two statements: a row found by PK means update, no row means insert.
		/// </summary>
		public void InsertOrUpdate(SqlDb zoSqlDb, AObj zObj) {
			cNodeColumnDB xcNodeColumnDB_PK = this.oDbColumn_PK;
			string xsSql = xxGenSelectSQLToCheckRecByPK(xcNodeColumnDB_PK, zObj);
			DataTable dtExist = zoSqlDb.ExeSqlDbDataTable(xsSql,true);
			if (dtExist.Rows.Count > 0) {
				xsSql = xxGenUpdateSQL(xcNodeColumnDB_PK, zObj);
				zoSqlDb.ExecNonQuery(xsSql, true);
			} else {
				xsSql = xxGenInsertSQL(xcNodeColumnDB_PK, zObj);
				zoSqlDb.ExecNonQuery(xsSql, true);
			}
		}




		/// <summary>
		/// Searches the children linearly for an exact column name and returns the first match.
		/// With no match, g.Error is called with zeErrRule, and null is returned if that call
		/// returns.
		/// </summary>
		public cNodeColumnDB FindChildByColumnName(string zsDbColumnName, EErrRule zeErrRule) {
			foreach (cNodeColumnDB n in this.oChildren) {
				if (n.sDbColumn == zsDbColumnName)
					return n;
			}
			g.Error(zeErrRule, "Type \"" + oTypeInfoExtension.oObjType.FullName + "\" doesn't have DB column \"" + zsDbColumnName + "\"");
			return null;
		}


	}
}
