/*
 * Delegate for callbacks that receive an IError together with a cLogItem.
 */
namespace Sys.Delegates 
{
    public 
    delegate void OnError   ( IError zoError, cLogItem  zLogItem );
}
