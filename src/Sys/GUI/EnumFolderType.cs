/*
 * Lists kinds of folder, with eUnknown as the default value 0.
 */
namespace Sys.GUI
{
    public
    enum EnumFolderType
    {
        eUnknown,
        eRoot,
        eParameters,
        eEventCnfgs,
        eCompCnfgs,
        eMethods
    }
}
