/*
 * Gives tree objects a parent link and a name, and keeps that link in step with the parent node's
 * child list, which is edited directly through the internal m_oChildren field. Each constructor
 * passes its extra argument to the matching AObj constructor, which assigns the primary key, and
 * then appends the new object to the parent's list. Only the XML constructor wraps that append
 * with the parent's OnChildAdd_Before and OnChildAdd_After hooks. Reparenting, index moves,
 * removal and sibling lookups all work from the child's position in that one list.
 */
using System;
using System.Collections;
using System.Xml;
using A;
using Sys;
using Sys.Xml;
using Sys.SQL;
using Sys.Enums;


namespace Sys.Base
{
    // Obj is normal Class
    // Child can have a parent. parent must have node Assignability
    // Child may or may not have sibling
    [A.XmlTag("N")]
    public abstract class AChild : AObj, IChild
    {
        /// <summary>
        /// Parent node; null means the object is detached. The oParent setter keeps this field
        /// matching the list the object sits in.
        /// </summary>
        private Sys.Base.ANode m_oParent;

        /// <summary>
        /// Backing store for sName, read from and written to the Name XML attribute.
        /// </summary>
        [A.Xml("Name")]
        private String m_sName;

        public AChild(ANode zoParent)
            : base()
        {
            m_oParent = zoParent;
            if (zoParent != null)
            {
                // New children go to the end of the list, so creation order becomes child order.
                m_oParent.m_oChildren.Add(this);
                
            }
        }

        public AChild(ANode zoParent, Sys.Enums.EDBPersistance zeDBPersistance)
            : base(zeDBPersistance)
        {
            m_oParent = zoParent;
            if (zoParent != null)
            {
                m_oParent.m_oChildren.Add(this);

            }
        }


        public AChild(ANode zoParent, int ziPK)
            : base(ziPK)
        {
            m_oParent = zoParent;
            if (zoParent != null)
            {
                m_oParent.m_oChildren.Add(this);

            }
        }


        // FromXml
        public AChild(ANode zoParent, XmlElement zXmlEl)
            : base(zXmlEl)
        {
            // The AObj constructor has already run FromXml by this point, so a node built from XML
            // has its own children attached before it is itself added to its parent.
            m_oParent = zoParent;
            if (zoParent != null)
            {
                // Add to children used for ordering
                m_oParent.OnChildAdd_Before(this);

                m_oParent.m_oChildren.Add(this);
                
                m_oParent.OnChildAdd_After(this);
            }
        }


        public bool bIsLast
        {
            get
            {

                // Needs a parent; compares this object with the parent's final list entry.
                return oParent.oLastChild == this;
            }
        }



        public ANode oParent
        {
            get
            {
                return m_oParent;
            }
            set
            {
                // Assigning the current parent returns here, so the child keeps its position
                // instead of being removed and appended at the end.
                if (m_oParent == value) return;
                if (m_oParent != null)
                {
                    // The child leaves the old list first and is then appended to the new parent's
                    // list; no add hooks run on this path.
                    m_oParent.m_oChildren.Remove(this);
                }
                m_oParent = value;

                if (m_oParent != null)
                {
                    m_oParent.m_oChildren.Add(this);
                }
            }
        }

        public override string sName
        {
            get
            {
                return m_sName;
            }
            set
            {
                m_sName = value;
            }
        }


        public int iIndex
        {
            get
            {
              
                // -1 when detached; otherwise the position in the parent's list.
                if (m_oParent == null) return -1;
                return m_oParent.m_oChildren.IndexOf(this);
            }
            set
            {
                if (m_oParent == null) g.RaiseError("Cannot Move Child because m_oParent == null");

                ArrayList wcChildren = m_oParent.m_oChildren;
                int oldIndex = iIndex;
               
                // The new index applies to the list after removal. Example: children [A,B,C],
                // setting C.iIndex = 0 removes index 2 giving [A,B], then inserts at 0 giving
                // [C,A,B]; valid values run from 0 to the child count minus one.
                wcChildren.RemoveAt(oldIndex);
                wcChildren.Insert(value, this);
                
            }
        }

        // Remove this child from parent node
        
        public virtual void RemoveMe(ENodeDeleteMode zeNodeDeleteMode)
        {
            // eDelteAllChildren detaches only this object, and its subtree goes with it;
            // eMoveChildrenUp first hands this node's children to its own parent. In both cases
            // only the parent's list changes and m_oParent keeps its value.
            switch (zeNodeDeleteMode)
            {
                case ENodeDeleteMode.eDelteAllChildren:
                    {
                        if (m_oParent == null)
                        {
                            Sys.g.RaiseError("Cannot remove child there is parent : Info" + GetInfo());
                        }
                        m_oParent.m_oChildren.Remove(this);

                    } break;
                case ENodeDeleteMode.eMoveChildrenUp:
                    {
                        if (m_oParent == null)
                        {
                            Sys.g.RaiseError("Cannot remove child there is parent : Info" + GetInfo());
                        }


                        // potom je to vymazete odsud
                        if (this is ANode)
                        {
                            ANode oN = (ANode)this;
                            // Children are copied first because each oParent assignment removes an
                            // entry from oN's list, which would break enumeration over that same
                            // list.
                            ArrayList oList = new ArrayList();

                            foreach (AChild oChild in oN.oChildren)
                            {
                                oList.Add(oChild);

                            }

                            foreach (AChild oChild in oList)
                            {
                                // Moved children are appended after the parent's existing
                                // children, and this node is removed afterwards. Example: parent
                                // [X,N,Y] with N holding [a,b] becomes [X,N,Y,a,b], then
                                // [X,Y,a,b].
                                oChild.oParent = m_oParent;

                            }

                        }



                        m_oParent.m_oChildren.Remove(this);
                    } break;
                default:
                    Sys.g.RaiseError("Bad Enum \"ENodeDeleteMode\" Value :  " + zeNodeDeleteMode.ToString());
                    break;
            }

        }

        public AChild oNextSibling()
        {
            ANode wPar = this.m_oParent;
            int wCurentIndexInParent = this.iIndex;
            // A detached child has index -1 and so has no siblings.
            if (wCurentIndexInParent < 0) return null;
            // The last child has no next sibling.
            if (wCurentIndexInParent == wPar.iChildCount - 1) return null;
            return (AChild)wPar.m_oChildren[wCurentIndexInParent + 1];

        }
        public AChild oPrevSibling()
        {
            ANode wPar = this.m_oParent;
            int wCurentIndexInParent = this.iIndex;
            if (wCurentIndexInParent < 0) return null;
            // The first child has no previous sibling.
            if (wCurentIndexInParent == 0) return null;
            return (AChild)wPar.m_oChildren[wCurentIndexInParent - 1];
        }





    }
}
