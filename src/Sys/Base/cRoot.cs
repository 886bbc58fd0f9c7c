using System;
using System.Windows.Forms;
using Sys.Enums;
using SWin = System.Windows.Forms;

namespace Sys.Base
{
    /// <summary>
    /// System Root object.
    /// </summary>
    public class cRoot : ARoot
    {
        ///<summary>
        /// Constructor
        /// </summary>  
        ///<param name="zsName">Root Object Name</param>  
        public cRoot(string zsName) : base(zsName)
        {
        }


        ///<summary>
        /// Constructor
        /// </summary>  
        ///<param name="zsName">Root Object Name</param>  
        ///<param name="zeDBPersistance">Database persistence option.</param>  
        public cRoot(string zsName, EDBPersistance zeDBPersistance) : base(zsName, zeDBPersistance)
        {
        }

    }
}
