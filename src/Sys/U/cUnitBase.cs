/*
 * Declares IUnitName, a read-only unit name, and OnCultureChange, a callback that gets the sender
 * with the new and the old ECulture.
 */
namespace Sys.U 
{
    public interface IUnitName
    {
        string sUnitName
        {
            get;
        }
    }

    public delegate void OnCultureChange ( object oSender, ECulture zeNewECulture, ECulture zeOldECulture );
  
}
