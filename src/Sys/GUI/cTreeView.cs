/*
 * Mirrors a tree of AObj objects, starting from a root ANode, into a Windows Forms TreeView and
 * keeps the two in step. DrawAll clears the control and walks the model: xxDrawNodeCommon adds one
 * TreeNode per object, then recurses through DrawNode for node children and DrawObj for leaves,
 * skipping invisible objects. Each TreeNode's Tag holds the object's primary key, or the object
 * itself when that key is 0. Lookups such as GetNodeByTreeNode, FindTreeNodeByObj and HitTest use
 * the Tag to go from a TreeNode to its object or back. The append, delete, update and refresh
 * calls patch an already drawn tree in place.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Sys.Base;

namespace Sys.GUI {
    public class cTreeView {

        //-------------------------------

        public static AObj GetNodeByTreeNode(TreeNode zoTrvNode) {
            // Reverses the Tag rule of xxSetIconAndTag: a boxed Int32 key is resolved through
            // AObj.FindObjByPK, a stored AObj is returned as is, and any other Tag, null included,
            // gives null.
            object lo = zoTrvNode.Tag;
            AObj lo2 = null;
            if (lo is Int32)
                lo2 = AObj.FindObjByPK(lo);
            else {
                if (lo is AObj)
                    lo2 = (AObj)lo;
            }
            return lo2;
        }
        //-------------------------------
        //
        //  PRIVATE DATA
        //
        //-------------------------------
        bool m_bUseSmartNode;

        TreeView m_oTrv;
        /// <summary>
        /// The root is kept as its primary key, 0 when no root is given, and oRootNode resolves it
        /// again on every read instead of holding a reference.
        /// </summary>
        Object m_oRootKey;

        string m_sDispName;
        //-------------------------------
        //
        //  Constructor
        //
        //-------------------------------

        public cTreeView(System.Windows.Forms.TreeView oTrv, ANode zoRoot, System.Windows.Forms.ImageList oImageList) {


            m_sDispName = zoRoot!=null ? zoRoot.sName : "<null>";
            oTrv.ImageList = oImageList;

            // Only this constructor stores the wrapper in the control's Tag; the other one leaves
            // that Tag as it was.
            oTrv.Tag = this;
            m_bUseSmartNode = true;
            m_oTrv = oTrv;

            // Clears existing nodes but draws nothing; callers must call DrawAll to fill the
            // control.
            oTrv.Nodes.Clear();

            m_oRootKey = zoRoot != null ? zoRoot.iPK : 0;

        }

        public cTreeView(System.Windows.Forms.TreeView oTrv, ANode zoRoot, bool bUseSmartNode, ImageList oImageList) {
            m_sDispName = zoRoot!=null ? zoRoot.sName : "<null>";
            oTrv.ImageList = oImageList;

            m_bUseSmartNode = bUseSmartNode;
            m_oTrv = oTrv;

            oTrv.Nodes.Clear();

            m_oRootKey = zoRoot != null ? zoRoot.iPK : 0;
        }

        ~cTreeView() { }
        //-------------------------------
        //
        //  Property
        //
        //-------------------------------

        public System.Boolean bUseSmartNode {
            get { return m_bUseSmartNode; }
            set { m_bUseSmartNode = value; }
        }

        public TreeView oTrv {
            get { return m_oTrv; }
        }

        public ANode oRootNode {
            get { ANode lo = (ANode)AObj.FindObjByPK(m_oRootKey); return lo; }
            // The display name is read after the key changes, so it follows the new root as
            // FindObjByPK resolves it.
            set { if (value == null) m_oRootKey = 0; else m_oRootKey = value.iPK; m_sDispName = oRootNode != null ? oRootNode.sName : "<null>"; }
        }
        //--------------------------------
        //
        // PRIVATE METHODS
        //
        //--------------------------------

        private string xxGenNodeName(IObj zoObj) {
            if (zoObj == null) return null;
            return zoObj.sDisplayName;
        }
        private void xxSetIconAndTag(System.Windows.Forms.TreeNode oTreeNode, AObj zoObj) {
                int li;
                // The same index is used for the normal and selected image, so the icon does not
                // change when the node is selected.
                li = zoObj.iGetIcon();
                oTreeNode.ImageIndex = li;
                oTreeNode.SelectedImageIndex = li;
                // An object with iPK 42 gets the boxed 42 as Tag and is found again by key; an
                // object with iPK 0 has no usable key, so the instance itself is stored and
                // matched only by reference.
                if (zoObj.iPK == 0)
                    oTreeNode.Tag = zoObj;
                else
                    oTreeNode.Tag = zoObj.iPK;
        }
        private System.Windows.Forms.TreeNode xxDrawNodeCommon(System.Windows.Forms.TreeNode oTreeNode, AObj zoObj) {

            TreeNode loRet = null;
            // A null parent means the new node goes at the top level of the control.
            if (oTreeNode == null)	{
                loRet = m_oTrv.Nodes.Add(xxGenNodeName(zoObj));
                xxSetIconAndTag(loRet, zoObj);
            } else {
                loRet = oTreeNode.Nodes.Add(xxGenNodeName(zoObj));
                this.xxSetIconAndTag(loRet, zoObj);
            }

            if (zoObj is ANode) {
                ANode loNode = (ANode)zoObj;

                // The node itself stays drawn; only its subtree is left out.
                if (loNode.bIsChildrenHidden)
                    return loRet;

                foreach (AObj loChild in loNode.oChildren) {

                    // INode children recurse through DrawNode and so get their own subtrees, while
                    // all other children become single leaves through DrawObj.
                    if (loChild is INode)
                        this.DrawNode(loRet, (ANode)loChild);
                    else
                        this.DrawObj(loRet, loChild);
                }


            }
            return loRet;

        }

        //---------------------------------------
        //--   PUBLIC METHODS
        //---------------------------------------

        public virtual void DrawNode(System.Windows.Forms.TreeNode oTreeNode, AObj zoObj) {
            // An invisible object is skipped, and so is everything under it; so is a missing root.
            if (zoObj == null || !zoObj.bIsVisible) return;
            this.xxDrawNodeCommon(oTreeNode, zoObj);
            return;
        }
        public virtual void DrawObj(System.Windows.Forms.TreeNode oTreeNode, AObj zoObj) {
            TreeNode loRet = null;

            // Unlike DrawNode there is no null guard here, and no children are drawn, so even an
            // ANode passed here shows as one leaf.
            if (!zoObj.bIsVisible) return;

            if (oTreeNode == null) {
                loRet = m_oTrv.Nodes.Add(xxGenNodeName(zoObj));
                xxSetIconAndTag(loRet, zoObj);
            } else {
                loRet = oTreeNode.Nodes.Add(xxGenNodeName(zoObj));
                this.xxSetIconAndTag(loRet, zoObj);
            }
        }
        //---------------------------------------
        private TreeNode xxFindTreeNodeByObj(TreeNode zoTrvNode, IObj zoNodeSmpl) {
            TreeNode loNode;
            TreeNode loRetNode;

            if (zoNodeSmpl == null)
                return null;

            //-- Check If itself
            if (zoTrvNode.Tag is Int32) {
                // A key Tag matches on primary key, while an object Tag matches only the very same
                // instance.
                if ((Int32)zoTrvNode.Tag == zoNodeSmpl.iPK)
                    return zoTrvNode;
            }
            if (zoTrvNode.Tag is AObj) {
                if (zoTrvNode.Tag == zoNodeSmpl)
                    return zoTrvNode;	//-- Only for smart node
            }

            // Depth-first, parent before children; the first match found is returned and the rest
            // of the tree is not searched.
            foreach (TreeNode loChildTreeNode in zoTrvNode.Nodes) {
                loNode = loChildTreeNode;

                loRetNode = this.xxFindTreeNodeByObj(loNode, zoNodeSmpl);
                if (loRetNode != null)
                    return loRetNode;
            }

            return null;

        }

        public virtual TreeNode FindTreeNodeByObj(IObj zoNodeSmpl) {
            if (zoNodeSmpl == null)
                return null;

            if (m_oTrv.Nodes.Count == 0)
                return null;
            // Only the subtree under the first top-level node is searched; DrawAll puts the root
            // there as the single top-level node.
            return this.xxFindTreeNodeByObj(m_oTrv.Nodes[0], zoNodeSmpl);

        }

        //--------------------------
        //
        //--------------------------
        public virtual AObj HitTest(int x, int y, bool bDoMakeNodeSelected) {
            TreeNode loNode = m_oTrv.GetNodeAt(x, y);

            // The selection is set even when the point hits no node, which leaves nothing
            // selected.
            if (bDoMakeNodeSelected)
                m_oTrv.SelectedNode = loNode;

            if (loNode == null)
                return null;
            if (loNode.Tag == null)
                return null;
            if (loNode.Tag != null) {
                return cTreeView.GetNodeByTreeNode(loNode);
            } else
                return null;

        }

        public virtual AObj HitTest(int x, int y) {
            return this.HitTest(x, y, false);
        }
        public virtual void DrawAll(bool bUseSmartNode) {

            m_oTrv.Nodes.Clear();

            // A null or invisible root leaves the control empty because of DrawNode's guard.
            this.DrawNode(null, oRootNode);

        }

        public virtual void DrawAll() {
            m_oTrv.Nodes.Clear();

            this.DrawNode(null, oRootNode);
        }

        public bool AppendNode(IObj zoParent, AObj zoChild) {
            TreeNode loParent = this.FindTreeNodeByObj(zoParent);
            TreeNode loChild = this.FindTreeNodeByObj(zoChild);

            // Both checks run before drawing; the child goes under the found parent through
            // DrawNode, so an invisible child adds nothing yet the method still returns true.
            if (loParent == null)
                g.RaiseError("Cannot find Parent Node");

            if (loChild != null)
                g.RaiseError("Cannot append node: Some TreeNode already contains this object");

            this.DrawNode(loParent, zoChild);
            return true;
        }

        public bool DeleteNode(IObj zoNode, Enums.EErrRule zeRule) {
            if (zoNode == null)
                g.InternalError("zoNode==null");

            TreeNode loTrvNode = this.FindTreeNodeByObj(zoNode);

            // With eIgnore a missing node gives false and a found one is removed with true; with
            // eRaiseError a missing node goes to g.RaiseError; any other rule goes to
            // g.InternalError.
            switch (zeRule) {
                case Enums.EErrRule.eRaiseError:
                    if (loTrvNode == null)
                        g.RaiseError("Cannot find Node\n\t Node Id:" + zoNode.sName);
                    else
                        m_oTrv.Nodes.Remove(loTrvNode);
                    return true;
                case Enums.EErrRule.eIgnore:
                    if (loTrvNode == null) {
                        return false;
                    } else {
                        m_oTrv.Nodes.Remove(loTrvNode);
                        return true;
                    }
                default:
                    g.InternalError("Unreachble code");
                    return false;
            }


        }

        public bool UpdateNode(AObj zoNode) {
            TreeNode loNode = this.FindTreeNodeByObj(zoNode);
            if (loNode != null) {
                // Only the text is rewritten; icon and Tag keep their values until one of the
                // refresh methods runs.
                loNode.Text = this.xxGenNodeName(zoNode);
                return true;
            }
            return false;

        }
        //---------------------------
        public void CleanAll() {

            // The control is emptied, taken off its parent and disposed; afterwards this instance
            // has no control, so drawing and lookups can no longer work on it.
            if (m_oTrv != null) {
                m_oTrv.Nodes.Clear();
                if (m_oTrv.Parent != null)
                    m_oTrv.Parent.Controls.Remove(m_oTrv);

                m_oTrv.Tag = null;
                m_oTrv.Dispose();
            }
            // The name is read while the root key is still set, before the key is cleared below.
            m_sDispName = oRootNode != null ? oRootNode.sName : "<null>";
            m_oTrv = null;
            m_oRootKey = null;

        }

        //-------------------------------

       public virtual void xxRefresh_Node_Recursive(TreeNode zoTreeNode) {
            // Rewriting the Tag also moves a node to the key form once its object gets a key: an
            // object drawn with iPK 0 that later has iPK 57 ends up with Tag 57.
            AObj lo = cTreeView.GetNodeByTreeNode(zoTreeNode);
            if (lo != null)
                this.xxSetIconAndTag(zoTreeNode, lo);
            // When the Tag resolves to no object, xxGenNodeName receives null and the node text
            // becomes null.
            zoTreeNode.Text = this.xxGenNodeName(lo);

            foreach(TreeNode loTreeNode in zoTreeNode.Nodes) {
                this.xxRefresh_Node_Recursive(loTreeNode);
            }

        }

        /// <summary>
        /// Same steps as xxRefresh_Node_Recursive; Refresh_Tree starts here from the top node.
        /// </summary>
        public virtual void xxRefresh_Tree_Recursive(TreeNode zoTreeNode) {
            AObj lo = cTreeView.GetNodeByTreeNode(zoTreeNode);
            if (lo != null)
                this.xxSetIconAndTag(zoTreeNode, lo);
            zoTreeNode.Text = this.xxGenNodeName(lo);

            foreach(TreeNode loTreeNode in zoTreeNode.Nodes) {
                this.xxRefresh_Tree_Recursive(loTreeNode);
            }

        }

        /// <summary>
        /// Updates icon and Tag of this one node only; its text and its children are left as they
        /// are.
        /// </summary>
        public virtual void Refresh_Node_Icon_And_Name(TreeNode zoTreeNode) {
            AObj lo = cTreeView.GetNodeByTreeNode(zoTreeNode);
            if (lo != null)
                this.xxSetIconAndTag(zoTreeNode, lo);
        }

        public void Refresh_Tree() {
            // Expects at least one top-level node; on an empty control the Nodes indexer throws.
            this.xxRefresh_Tree_Recursive(m_oTrv.Nodes[0]);
        }
        //---
    }
}
