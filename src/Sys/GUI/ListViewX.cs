/*
 * Keeps a list of objects that is matched to the rows by index, and a map from column index to an
 * editing control. A mouse-up on a cell of a mapped column places that control over the cell, tags
 * it with the row's object, copies in the cell text and focuses it. When the control loses focus,
 * its text is written back to the cell and the control is hidden. LoadAll and AddEmbeddedControl
 * must be called before the user clicks.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Sys.GUI
{
    /// <summary>
    /// A ListView that keeps the object behind each row and edits a cell of a writable column in
    /// the embedded control of that column, whose Tag is set to the row's object.
    /// </summary>
    public class ListViewX : ListView
    {
        /// <summary>
        /// Row i belongs to m_aObjects[i], so rows must be added in the same order as the objects.
        /// </summary>
        ArrayList m_aObjects = new ArrayList();
        Hashtable m_htControls = new Hashtable();
        /// <summary>
        /// The cell that receives the control's text on Leave; null when no edit is open.
        /// </summary>
        ListViewItem.ListViewSubItem m_oEditedCell;

        /// <summary>
        /// Fills only the object list; it creates no rows.
        /// </summary>
        public void LoadAll(IEnumerable zoObjects, Type zoObjType)
        {
            m_aObjects.Clear();
            foreach (object o in zoObjects) m_aObjects.Add(o);
        }

        public void AddEmbeddedControl(Control zoControl, int ziColumn)
        {
            // Registering the same control again returns early, so the Leave handler is never
            // attached twice.
            if (m_htControls[ziColumn] == zoControl) return;
            m_htControls[ziColumn] = zoControl;
            zoControl.Leave += new EventHandler(EmbeddedControl_Leave);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            ListViewHitTestInfo oHit = HitTest(e.X, e.Y);
            if (oHit.Item == null || oHit.SubItem == null) return;
            // Index 0 is the item's own first column, so column keys match the ListView column
            // order.
            int iColumn = oHit.Item.SubItems.IndexOf(oHit.SubItem);
            Control oControl = (Control)m_htControls[iColumn];
            // Rows that have no loaded object at their index cannot be edited.
            if (oControl == null || oHit.Item.Index >= m_aObjects.Count) return;
            m_oEditedCell = oHit.SubItem;
            // Making the list the control's parent is what EmbeddedControl_Leave checks before it
            // writes back.
            Controls.Add(oControl);
            oControl.Bounds = oHit.SubItem.Bounds;
            oControl.Tag = m_aObjects[oHit.Item.Index];
            oControl.Text = oHit.SubItem.Text;
            oControl.Visible = true;
            oControl.Focus();
        }

        void EmbeddedControl_Leave(object sender, EventArgs e)
        {
            Control oControl = (Control)sender;
            if (oControl.Parent != this) return;
            // Only the cell text is updated; the object in Tag is left unchanged here.
            if (m_oEditedCell != null) m_oEditedCell.Text = oControl.Text;
            m_oEditedCell = null;
            oControl.Visible = false;
        }
    }
}
