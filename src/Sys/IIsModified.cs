/*
 * Contract for an object carrying a flag that can be read and set, named bIsModified.
 */
namespace Sys
{
    public 

    interface   IIsModified
    {
        bool bIsModified
        {
            set; get;
        }
    }
}
