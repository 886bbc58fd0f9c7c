/*
 * Contract for a collection addressed by stable integer keys, with live and raw counts, access to
 * items by key, and Add, Remove and SetItem; cFixPosArr implements it.
 */
using System.Collections;

namespace Sys
{
    public
    interface IFixPosArr : IEnumerable
    {
        int iCount    { get; }
        int iRawCount { get; }

        object   oItem    ( int iIndex );
        cObjItem oRawItem ( int iIndex );

        object this [ int ziIndex ] { get; }

        bool     Remove   ( int iKey );
        cObjItem Add      ( object oValue );
        bool     SetItem  ( int iKey, object oValue );
        bool     bHasItem ( int ziKey );
    }
}
