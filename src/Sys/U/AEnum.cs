using System;
using System.Data;
using A;
using Sys.Base;
using Sys.Enums;
using Sys.SQL;

namespace Sys.U
{
    /// <summary>
    /// Root of one library table: its children are the table's rows, all of one item type, loaded
    /// from and saved to the database.
    /// </summary>
    public abstract class AEnum : ANode
    {
        Type m_oItemType;
        /// <summary>
        /// Told when saving starts, after each saved item, and when it ends.
        /// </summary>
        public FProgressBar m_FProgressBar;

        public AEnum(ANode zoParent, Type zoItemType, string zsName, EDBPersistance zeDBPersistance)
            : base(zoParent, zeDBPersistance)
        {
            m_oItemType = zoItemType;
            sName = zsName;
        }

        /// <summary>
        /// Reads every row of the item type's table; a row whose key is already loaded updates that
        /// item, any other row makes a new child.
        /// </summary>
        public virtual void FromDB(SqlDb zoSqlDb, EErrRule zeErrRule)
        {
            try
            {
                cType oTypeX = cType.FindOrCreateNew(m_oItemType);
                DataTable oTable = oTypeX.oNodeTableDB.ExecSelectSQL(zoSqlDb);
                foreach (DataRow oRow in oTable.Rows)
                    AObj.FindOrCreateNew(oTable, oRow, oTypeX, this, zeErrRule);
            }
            catch (Exception eX)
            {
                g.Error(zeErrRule, "Cannot load \"" + sName + "\" from DB", eX);
            }
        }

        /// <summary>
        /// Writes the children that are kept in the database; the others (null entries) are left
        /// out.
        /// </summary>
        public override void ToDB(SqlDb zoSqlDb, EErrRule zeErrRule)
        {
            int iCount = 0;
            if (m_FProgressBar != null) m_FProgressBar(this, iCount, EProgressStatus.eStart);
            foreach (AObj oItem in oChildren)
            {
                if (!oItem.bIsPersistInDB) continue;
                oItem.ToDB(zoSqlDb, zeErrRule);
                iCount++;
                if (m_FProgressBar != null) m_FProgressBar(this, iCount, EProgressStatus.eInProgress);
            }
            if (m_FProgressBar != null) m_FProgressBar(this, iCount, EProgressStatus.eFinished);
        }
    }

    public class cEnum : AEnum
    {
        public cEnum(ANode zoParent, Type zoItemType, string zsName, EDBPersistance zeDBPersistance)
            : base(zoParent, zoItemType, zsName, zeDBPersistance)
        {
        }
    }

    /// <summary>
    /// An item of a library table that stands for one value (a size, an angle).
    /// </summary>
    public abstract class AEnumItem : AElem
    {
        object m_oValue;

        public AEnumItem(ANode zoParent)
            : base(zoParent)
        {
        }

        public AEnumItem(ANode zoParent, EDBPersistance zeDBPersistance)
            : base(zoParent, zeDBPersistance)
        {
        }

        public virtual object oValue { get { return m_oValue; } set { m_oValue = value; } }
    }
}
