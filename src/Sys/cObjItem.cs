/*
 * A slot holding one value for cFixPosArr, along with its key and a deleted flag.
 */
using System.Windows.Forms;

namespace Sys
{
    public
    class cObjItem
    {
        private bool
        m_bIsDeleted;

        private int
        m_iNextDeleted;

        private int
        m_iKey;

        /// <summary>
        /// While bIsDeleted is true, cFixPosArr stores the next free key here as a boxed int, so
        /// readers must check bIsDeleted before treating oValue as data.
        /// </summary>
        private object 
        m_oValue;


        public cObjItem( object oValue  )
        {        
            m_oValue   = oValue;
            m_bIsDeleted   = false;
            // -1 means no key yet; cFixPosArr sets iKey when it places the item.
            m_iKey      = -1;
        }

        public bool bIsDeleted
        {
            get
            {
                return m_bIsDeleted;
            }
            set
            {
                m_bIsDeleted   = value;
            }
        }
            
        public int iKey
        {
            get
            {
                return m_iKey;
            }
            
            set
            {
                m_iKey = value;
            }
        }
 
        public object oValue
        {
            get 
            {
                return m_oValue;
            }

            set 
            {
                m_oValue = value;
            }
        }


        public int iNextDeleted
        {
            get 
            {
                return m_iNextDeleted;
            }

            set 
            {
                m_iNextDeleted = value;
            }
        }

    }
}
