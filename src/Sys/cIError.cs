/*
 * Contracts for an error record, with time, number, description, source and a read-only stack, and
 * for an enumerable error list with a version, a maximum and a current count, and calls to add
 * errors, clear them all and save them to an XML log file.
 */
using System;
using System.Windows.Forms;
using Sys.Enums;


namespace Sys
{
    public 
    interface IError
    {
        DateTime tmEvent { get; set; }
        int        iNum       { get; set; }
        string     sDesc      { get; set; }
        string     sSource    { get; set; }
        string     sStack     { get;     }

        string     sErrInfo(bool bNeedStack);
    }                

    public 
    interface IErrorList : System.Collections.IEnumerable
    {
        int     iVersion       { get; }
        int     iErrorMaxCount { get; }
        int     iErrorCount    { get; }

        void AddError ( IError oError );

        void ClearAll();

        void SaveErrorInLogXmlFile(string zsPath);
    }                

}
