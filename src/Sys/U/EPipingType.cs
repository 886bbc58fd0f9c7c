/*
 * Lists kinds of piping element, with eNone as the default value 0.
 */
using System.Windows.Forms;

namespace Sys.U 
{
    public 
    enum EPipingType
    {
        eNone,    ePipe,    eDischarge,
        eElbow,   eReducer, eRoofDrain,
        eJunction, eEmptyElem,
        eProject
        
    }
}
