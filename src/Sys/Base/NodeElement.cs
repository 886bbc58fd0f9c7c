/*
 * Contracts for a tree. INode exposes its children as an enumerable, a count, indexed access and a
 * flag for hidden children. IChild holds a settable parent of type ANode. ICreateChild, in
 * Sys.GUI, tells whether a child can be created and under which menu name, and CreateChild builds
 * an AChild from a menu name.
 */
using System.Collections;
using System.Windows.Forms;

namespace Sys.Base
{
    //
    //
    //
    public
    interface INode
    {

        System.Collections.IEnumerable oChildren { get; }
        bool                           bIsChildrenHidden { get; }   
        int                            iChildCount { get; }

        IChild oChild(int iIndex);
    }

    public
    interface IChild
    {
        ANode oParent { get; set; }
    }

}

namespace Sys.GUI
{

    public
    interface ICreateChild
    {
        bool    bHasMultiplyChildType   { get;}          

        bool    bCanCreateChild         { get;}          
            
        string  sMenuName               { get;}                  

        Sys.Base.AChild  CreateChild(string sMenuName);
    }

}
