/*
 * Declares ESql in Sys.SQL and EDbRule in Sys.Enums; the two namespaces share this one file.
 */
using Sys.Enums;

namespace Sys.SQL 
{
    public 
    enum ESql   
    {   
        eOleDb,
        eSql            
    }
}

namespace Sys.Enums 
{
    public 
    enum EDbRule    
    {   
        eUnknown,
        eTheSame,
        eDelete,
        eInsert,
        eUpdate
    }



}
