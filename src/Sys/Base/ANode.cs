/*
 * Adds an ordered child list to a tree object, plus child accessors, recursive checking and
 * linking, and bulk reparenting. AChild's constructors, oParent setter, iIndex setter and RemoveMe
 * edit the list directly, so child order is insertion order unless a child is moved.
 */
using System.Collections;
using System.Xml;
using A;
using Sys;
using Sys.Xml;
using Sys.SQL;
using Sys.Enums;


namespace Sys.Base
{
    // Node is an Obj which can have children
    [A.XmlTag("N")]
    public abstract class ANode : AChild, INode, IEnumerable
    {

        /// <summary>
        /// Holds AChild objects. Field initializers run before the base constructor, so this list
        /// already exists while the AObj XML constructor builds and attaches children.
        /// </summary>
        internal ArrayList m_oChildren = new ArrayList();

        #region CTOR
        public ANode(ANode zoParent)
            : base(zoParent)
        {
        }

        public ANode(ANode zoParent, Sys.Enums.EDBPersistance zeDBPersistance)
            : base(zoParent,zeDBPersistance)
        {
        }


        public ANode(ANode zoParent, XmlElement zoXmlEl)
            : base(zoParent, zoXmlEl)
        {
        }


        #endregion

        public virtual bool bIsChildrenHidden
        {
            get
            {
                return false;
            }

        }

        // Is children

        public IChild oLastChild
        {
            get
            {
                // On an empty node this asks for index -1 and the ArrayList indexer throws
                // ArgumentOutOfRangeException; oFirstChild likewise throws for index 0.
                return oChild(this.iChildCount - 1);
            }
        }

        public IChild oFirstChild
        {
            get
            {
                return oChild(0);
            }
        }
        public int iChildCount
        {
            get
            {
                return m_oChildren.Count;
            }
        }

        public IChild oChild(int ziIndex)
        {
            return (AChild)m_oChildren[ziIndex];
        }

        public IEnumerable oChildren
        {
            get
            {
                // Returns the live list, not a copy; reparenting children while enumerating it
                // breaks the enumeration, so MoveChildren and RemoveMe take a snapshot first.
                return m_oChildren;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_oChildren.GetEnumerator();
        }

        /// <summary>
        /// Called only by AChild's XML constructor, around the append to m_oChildren; other
        /// constructors and the oParent setter skip both hooks.
        /// </summary>
        public virtual void OnChildAdd_Before(AChild zoChild)
        {

        }

        public virtual void OnChildAdd_After(AChild zoChild)
        {

        }

        public override bool CheckAll(EErrRule zeErrRule)
        {
            return base.CheckAll(zeErrRule);
        }

        public virtual bool CheckChildrenAll(EErrRule zeErrRule)
        {
            // Checking continues after a failure, so every error gets reported; node children
            // recurse through their own CheckChildrenAll, which also checks the child itself.
            bool bR = CheckAll(zeErrRule);

            foreach (AChild oChild in oChildren)
            {
                //from ANode
                if (oChild is ANode)
                {
                    ANode woChildBass = (ANode)oChild;
                    if (!woChildBass.CheckChildrenAll(zeErrRule)) bR = false;
                }
                else
                {
                    if (!oChild.CheckAll(zeErrRule)) bR = false;
                }

            }

            return bR;
        }



        public override bool LinkAll()
        {
            bool bR = base.LinkAll();

            foreach (AChild oChild in m_oChildren)
            {
                if (!oChild.LinkAll()) bR = false;

            }
            return bR;
        }

        public void MoveChildren(ANode zoNewParent)
        {

            // A snapshot is needed because each reassignment removes the child from this node's
            // list. Children keep their order and go after zoNewParent's existing children;
            // passing null detaches them.
            ArrayList wList = new ArrayList();

            foreach (AChild oChild in oChildren)
            {
                wList.Add(oChild);

            }

            foreach (AChild oChild in wList)
            {
                oChild.oParent = zoNewParent;

            }

        }



    }
}
