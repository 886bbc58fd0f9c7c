/*
 * A two-state flag numbered from 1, so the default value 0 matches neither member.
 */
using Sys.Base;
using Sys;


namespace Sys.Enums 
{
    public 
    enum EDBPersistance   
    {   
         eTrue = 1
        ,eFalse = 2
    }
}
