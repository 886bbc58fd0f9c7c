/*
 * Contract for a check that takes an EErrRule value and reports its outcome as a bool.
 */
using Sys.Enums;

namespace Sys.Base 
{
    //////////////////////////////////////////////////
    //
    //
    public 
    interface ICheckAll
    {
        bool CheckAll(EErrRule eErrRule);

    }
}
