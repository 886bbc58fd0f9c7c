/*
 * Contract for any object that offers a read-only display name.
 */
namespace Sys.Base
{
    public interface IDisplay
    {
        string sDisplayName
        {
            get;
        }          
    }
}
