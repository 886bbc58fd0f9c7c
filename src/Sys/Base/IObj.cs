/*
 * Extends IDisplay with a settable name, a read-only integer iPK, a GetInfo text and a LinkAll
 * call that returns a bool.
 */
using System.Windows.Forms;
using Sys.Enums;

namespace Sys.Base 

{
    public 
    interface IObj : IDisplay
    {
        string sName
        {
            get; set;
        }
        
        int iPK 
        {
            get;
        }
        
        string GetInfo();

        bool LinkAll();
    }
}
