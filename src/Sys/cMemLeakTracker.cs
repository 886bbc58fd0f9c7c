/*
 * Counts object creations and removals through AddObj and RemoveObj and compares them with a
 * snapshot taken by MakeSnapShot. The live count is created minus removed, and each Diff property
 * subtracts the snapshot value from the current one, so it covers only changes since the last
 * snapshot.
 */
using Sys.Enums;


namespace Sys
{
    public
    class cMemLeakTracker
    {
        /// <summary>
        /// These are public fields, so callers can read or write them directly as well as through
        /// the properties.
        /// </summary>
        public long m_iPrevCountCreatedObj = 0 , m_iPrevCountRemovedObj = 0;
        public long m_iCountCreatedObj = 0 , m_iCountRemovedObj = 0;

        public cMemLeakTracker()
        {
        }

        public long iCountCreatedObj
        {
            get 
            {
                return m_iCountCreatedObj;
            }
        }

        public long iCountRemovedObj
        {
            get 
            {
                return m_iCountRemovedObj;
            }
        }

        public long iPrevCountCreatedObj
        {
            get 
            {
                return m_iPrevCountCreatedObj;
            }
        }

        public long iPrevCountRemovedObj
        {
            get 
            {
                return m_iPrevCountRemovedObj;
            }
        }

        public long iDiffCountCreatedObj
        {
            get
            {
                return m_iCountCreatedObj - m_iPrevCountCreatedObj;
            }
        }


        public long iDiffCountRemovedObj
        {
            get
            {
                return m_iCountRemovedObj - m_iPrevCountRemovedObj;
            }
        }

        /// <summary>
        /// For example, 10 created and 4 removed give iCountObj 6; after MakeSnapShot, 3 more
        /// created and 1 more removed give iCountObj 8 and iDiffCountObj 2.
        /// </summary>
        public long iDiffCountObj
        {
            get
            {
                return iCountObj - iPrevCountObj ;
            }
        }



        public long iCountObj
        {
            get
            {
                return m_iCountCreatedObj  - m_iCountRemovedObj;
            }
        }

        public long iPrevCountObj
        {
            get
            {
                return m_iPrevCountCreatedObj  - m_iPrevCountRemovedObj;
            }
        }

        public  void AddObj() 
        {
            m_iCountCreatedObj++;
        }

        public  void RemoveObj() 
        {
            m_iCountRemovedObj++;
        }

        /// <summary>
        /// Before the first call the previous counters are 0, so each Diff value equals the total.
        /// </summary>
        public void MakeSnapShot ()
        {
            m_iPrevCountCreatedObj = m_iCountCreatedObj;
            m_iPrevCountRemovedObj = m_iCountRemovedObj;
        }

    }

    

}
