/*
 * Groups piping elements with their total flow; assigning rQ marks the calculation done, and
 * CheckAll confirms each listed element points back to this section.
 */
using System.Collections;
using Lib;
using Sys;
using A;
using Sys.Base;
using Sys.Enums;
using U = Sys.U;
using Sys.Xml;

namespace Prj
{
    public class cSection
    {
        protected ArrayList m_Elems; 
        protected double m_rQ = -1;// Sum All Q

        private bool m_bIsCalDone = false;
        //------------------------------------------
        public cSection()
        {
            m_rQ = -1;
            m_bIsCalDone = false;
        }
        //------------------------------------------
        public double rQ
        {
            get
            {
                return m_rQ;
            }
            set
            {
                m_rQ = value;
                // Any assignment, even -1, counts as a finished calculation.
                m_bIsCalDone = true;
            }
        }
        //------------------------------------------
        public bool bIsCalDone
        {
            get
            {
                return m_bIsCalDone;
            }
        }
        //------------------------------------------
        public virtual bool CheckAll( EErrRule zeErrRule )
        {
            // m_Elems is never assigned here, so a subclass must fill it before CheckAll runs.
            foreach ( ABasicPiping woElem in m_Elems )
            {
                // The check stops at the first element whose section is another one.
                if ( woElem.oSection != this )
                {
                    Sys.g.Error( zeErrRule, "woElem.oSection != this" );
                    return false;
                }
            }

            return true;
        }
        //------------------------------------------
    }
    //------------------------------------------
}
