/*
 * Turns the GUIAttribute tags on a type's members into WinForms editing rows and list-view
 * columns. The per-type attribute list comes from cType (xGetHelperArr). AdjustSizes lays each
 * attribute's caption, value control and optional "..." button onto a parent. The populate and
 * refresh methods fill those controls from an object's GetValueStr strings and store the object in
 * each value control's Tag. Handlers on the controls later write edits back through
 * SetValueFromStr and raise the shared static events. A static flag, set under a lock on the type,
 * keeps writes from firing while controls are being filled.
 */
using System;
using System.Collections;
using System.Reflection;

using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using Sys;
using Sys.Base;
using Sys.Except;

using Sys.GUI;

namespace A {
    public class GUIAttribute : AAttribute {

        /// <summary>
        /// These events are static, so every subscriber hears every attribute's controls. Each is
        /// raised with the attribute itself and the object taken from its value control's Tag.
        /// </summary>
        public static event OnEvent m_OnValueLeave;
        public static event OnEvent m_OnValueClick;
        public static event OnEvent m_OnDetailsClick;
        public static event OnEvent m_OnCaptionClick;
        public static event OnEvent m_OnNeedRefreshDetails;
        public static event OnEvent m_OnNeedRefreshNode;
        public static event OnEvent m_OnPopulateComboBox;

        /// <summary>
        /// Delegates to cType to find the attribute root registered for this object type under
        /// GUIAttribute.
        /// </summary>
        static public AAttrRoot FindByTypeRoot(Type zoObjType) {
            return cType.FindAttrRootByType(zoObjType, typeof(GUIAttribute));
        }
        /// <summary>
        /// Returns null when cType cannot find or create an entry for the type. Otherwise returns
        /// the attribute array of the type's GUI root node, whose items the callers cast to
        /// cNodeGUI.
        /// </summary>
        static ArrayList xGetHelperArr(Type zoObjType) {
            cType zType = cType.FindOrCreateNew(zoObjType);
            if (zType == null)
                return null;
            return zType.oNodeRootGUI.aAttrArr;
        }
        /// <summary>
        /// Lays out one row per attribute on zoParent, starting at x 8, y 10. Every caption gets
        /// the same width, so the value controls line up in a single column.
        /// </summary>
        static void AdjustSizes(ArrayList zArr, Control zoParent) {
            Font zFont = zoParent.Font;
            Label zTempLabel = new Label();
            zTempLabel.Font = zFont;
            zTempLabel.AutoSize = true;

            // Holds the whole preferred size of the widest caption, so the row height below also
            // comes from that caption's label.
            Size zosMaxName = new Size(0, 0);

            // First pass: measures each name with a throwaway auto-sized label in the parent's
            // font. It also records each attribute's own size, which the second pass later
            // overwrites with the common size.
            foreach(cNodeGUI zNode in zArr) {
                GUIAttribute zAttr = (GUIAttribute)zNode.oAttr;
                zTempLabel.Text = zAttr.sName;
                zTempLabel.Size = zTempLabel.PreferredSize;
                zAttr.m_osNameSize = zTempLabel.Size;
                if (zosMaxName.Width < zAttr.m_osNameSize.Width)
                    zosMaxName = zTempLabel.Size;
            }

            // Example: a widest preferred size of 80x20 becomes 120x14, so rows are 14 high and
            // captions 120 wide.
            zosMaxName.Height = (int) ( zosMaxName.Height * 0.7 );
            zosMaxName.Width = (int) ( zosMaxName.Width * 1.5 );
            const int m = 10; // margin between 2 columns
            const int ROW_MARGIN = 8; // margin between 2 rows
            // Each row's y moves down by the row height plus 8. With the 14-high example, the rows
            // sit at y 10, 32, 54 and so on.
            int iY = m; // top
            int iX = ROW_MARGIN;
            foreach(cNodeGUI zNode in zArr) {
                GUIAttribute zAttr = (GUIAttribute)zNode.oAttr;
                if (zAttr.oControlsName == null)
                    continue;
                // Rows without a caption control are skipped entirely, value control included, so
                // they get no size or place.
                zAttr.m_osNameSize = zosMaxName; 
                zAttr.oControlsName.Size = zosMaxName;

                zAttr.oControlsName.Location = new Point(iX, iY);

                // Example: on a parent 400 wide with a 120x14 caption, the value control is
                // 400-120-30-14+2 = 238 wide when a details button follows. It is 400-120-30+5 =
                // 255 wide when there is none.
                if (zAttr.m_oControlCmdDetails != null) {
                    zAttr.m_oControlValue.Size = new Size(zoParent.Width - zosMaxName.Width - 3 * m - zosMaxName.Height + 2, zosMaxName.Height);
                }
                else {
                    zAttr.m_oControlValue.Size = new Size(zoParent.Width - zosMaxName.Width - 3 * m + 5, zosMaxName.Height);
                }
                // The value control starts 10 pixels right of the caption's end.
                zAttr.m_oControlValue.Location = new Point(zAttr.oControlsName.Location.X + zosMaxName.Width + m, iY);
                // Only a text box that is still editable is touched here. One that is read-only by
                // its kind stays so, and an unwritable attribute is made read-only. That
                // attribute's stored background becomes the control colour, and populate later
                // applies that colour.
                if (zAttr.m_oControlValue is TextBox) {
                    if (!((TextBox)zAttr.m_oControlValue).ReadOnly) {
                        ((TextBox)zAttr.m_oControlValue).ReadOnly = !zAttr.bCanWrite;
                        if (!zAttr.bCanWrite)
                            zAttr.oControlBackColor = SystemColors.Control;
                    }
                }
                // The square button is row height plus 4 on a side, for example 18x18. It sits at
                // x 400-10-14 = 376 on a 400-wide parent.
                if (zAttr.m_oControlCmdDetails != null) {
                    int w = zosMaxName.Height + 4;
                    zAttr.m_oControlCmdDetails.Size = new Size(w, w);
                    zAttr.m_oControlCmdDetails.Location = new Point(zoParent.Width - m - zosMaxName.Height, iY);
                }

                iY = iY + zosMaxName.Height + ROW_MARGIN;
            }
        }

        /// <summary>
        /// Refills every non-dynamic combo box in the list from its attribute's static enumeration,
        /// using each item's ToString. Combo boxes with no enumeration are left empty.
        /// </summary>
        static void xxRebuildComboBox(ArrayList guiHelper) {
            foreach(cNodeGUI zNode in guiHelper) {
                GUIAttribute zAttr = (GUIAttribute)zNode.oAttr;
                if (!(zAttr.m_oControlValue is ComboBox))
                    continue;
                ComboBox cb = (ComboBox) zAttr.m_oControlValue;
                cb.Items.Clear();
                if (zAttr.m_oEnumItems == null)
                    continue;
                foreach(object o in zAttr.m_oEnumItems) {
                    cb.Items.Add(o.ToString());
                }
            }
        }
        /// <summary>
        /// Public entry to the same lookup as xGetHelperArr, including its null result.
        /// </summary>
        static public ArrayList GetHelperArr(Type zoObjType) {
            return xGetHelperArr(zoObjType);
        }
        /// <summary>
        /// Builds a plain ListView from scratch on every call: columns first, then one numbered row
        /// per object. Exceptions from GetValueStr propagate out of this overload.
        /// </summary>
        static public void PopulateListViewColumnWide(ListView lv, IEnumerable objArr, Type zoObjType) {
            ArrayList guiHelper = xGetHelperArr(zoObjType);
            lv.Clear();
            // The "#" column is 10 wide and every attribute column is 60 wide, in the order of the
            // attribute list.
            lv.Columns.Add("#", 10, HorizontalAlignment.Center);
            foreach(cNodeGUI zNode in guiHelper) {
                lv.Columns.Add(zNode.oAttr.sName, 60, HorizontalAlignment.Center);
            }
            int i = 0;
            // Rows are numbered from 1 in enumeration order. Each row has one sub-item per
            // attribute, in column order.
            foreach(object o in objArr) {
                i++;
                ListViewItem item = lv.Items.Add(i.ToString());
                foreach(cNodeGUI zNode in guiHelper) {
                    string s = zNode.oAttr.GetValueStr(o);
                    item.SubItems.Add(s);
                }
            }
        }
        /// <summary>
        /// Same as the four-argument form, but keeps existing columns.
        /// </summary>
        static public void PopulateListViewColumnWide(ListViewX lv, IEnumerable objArr, Type zoObjType) {
            PopulateListViewColumnWide(lv, objArr, zoObjType, false);
        }
        /// <summary>
        /// Fills a ListViewX. Columns and embedded editors are rebuilt only when asked or when the
        /// view has no columns yet. Row text and combo box items are reloaded on every call.
        /// </summary>
        static public void PopulateListViewColumnWide(ListViewX lv, IEnumerable objArr, Type zoObjType, bool zbNeedRebuildColumns) {
            // Hands the objects and type to the view before any column or row work is done here.
            lv.LoadAll(objArr, zoObjType);

            ArrayList guiHelper = xGetHelperArr(zoObjType);
            // Example: with three attributes and no columns, the view gets "#" plus three 60-wide
            // columns. The first object then appears as row "1" with three sub-items.
            if (zbNeedRebuildColumns || lv.Columns.Count == 0) {
                lv.Clear();
                lv.Columns.Add("#", 10, HorizontalAlignment.Center);
                foreach(cNodeGUI zNode in guiHelper) {
                    GUIAttribute zAttr = (GUIAttribute) zNode.oAttr;
                    lv.Columns.Add(zAttr.sName, 60, HorizontalAlignment.Left);
                    // Only writable attributes get their value control embedded. Its index is the
                    // column just added, so the editor sits over that attribute's column.
                    if (zAttr.m_oControlValue != null) {
                        if (zAttr.bCanWrite) {
                            lv.AddEmbeddedControl(zAttr.m_oControlValue, lv.Columns.Count - 1);
                        }
                    }
                }
            }

            // Reloads the static combo box items each call, so embedded combo boxes reflect the
            // current enumeration.
            xxRebuildComboBox(guiHelper);

            int i = 0;
            foreach(object o in objArr) {
                i++;
                ListViewItem item = lv.Items.Add(i.ToString());
                foreach(cNodeGUI zNode in guiHelper) {
                    GUIAttribute zAttr = (GUIAttribute) zNode.oAttr;
                    string s;
                    // A value the getter refuses shows as the text its cExceptionColor carries,
                    // as in the Configuration rows, so one bad row leaves the others listed.
                    try {
                        s = zAttr.GetValueStr(o);
                    }
                    catch(Exception ex) {
                        s = (ex.InnerException is cExceptionColor) ? ((cExceptionColor) ex.InnerException).sValue : "<ERROR>";
                    }
                    item.SubItems.Add(s);
                    // A non-empty value in the column named "Min/Max" colours the whole row aqua.
                    if (zAttr.m_sName=="Min/Max" && s != "") {
                        item.BackColor = Color.Aqua;
                    }
                }
            }
        }
        /// <summary>
        /// Clears a combo box's text and items and reloads them from the attribute's static
        /// enumeration. Value controls that are not combo boxes are left untouched.
        /// </summary>
        static public void xxOnPopulateComboBox(GUIAttribute zAttr, object zoObj) {
            if (zAttr.m_oControlValue == null)
                return;
            if (!(zAttr.m_oControlValue is ComboBox))
                return;
            ComboBox zoComboBox = (ComboBox) zAttr.m_oControlValue;
            // Clearing first means the caller must set Text after this call, as
            // PopulateControlRowDeep does.
            zoComboBox.Text = "";
            zoComboBox.Items.Clear();
            if (zAttr.oEnumItems != null) {
                foreach(object o in zAttr.oEnumItems) {
                    zoComboBox.Items.Add(o.ToString());
                }
            }
        }
        /// <summary>
        /// True only while a populate or refresh is running. ValueControl_Leave checks it, so text
        /// and selection changes made by code are not written back to the object.
        /// </summary>
        static private bool s_bIsPopulatingInProcess = false;

        /// <summary>
        /// Resolves the display type through the object's own GetGUIType; a null object does
        /// nothing.
        /// </summary>
        static public void PopulateControlRowDeep(Control zoParent, AObj zoObj) {
            if (zoObj == null)
                return;
            // The GUI type can differ from the object's runtime type, and it picks which attribute
            // list is shown.
            Type zoObjType = zoObj.GetGUIType();
            PopulateControlRowDeep(zoParent, zoObj, zoObjType);
        }
        /// <summary>
        /// Lays out and fills one row per attribute of zoObjType on zoParent, adding each control
        /// to the parent. The value controls' Tag is set to zoObj, which the event handlers later
        /// read.
        /// </summary>
        static public void PopulateControlRowDeep(Control zoParent, object zoObj, Type zoObjType) {
            // The lock makes concurrent populates and refreshes wait for each other, since they
            // share the static flag and the attribute controls. The finally block clears the flag
            // even on the early returns.
            lock(typeof(GUIAttribute)) {
                s_bIsPopulatingInProcess = true;
                try {
                    if (zoObj == null)
                        return;

                    Type oType = zoObjType;

                    ArrayList guiHelper = xGetHelperArr(oType);
                    if (guiHelper == null)
                        return;

                    // Sizes and places the controls before any are filled or added to the parent.
                    AdjustSizes(guiHelper, zoParent);
                    foreach(cNodeGUI zNode in guiHelper) {
                        GUIAttribute zAttr = (GUIAttribute) zNode.oAttr;
                        // Starts from the attribute's normal background, so a row that failed
                        // earlier gets its colour back on a successful read.
                        Color zColor = zAttr.oControlBackColor;
                        string v = null;
                        try {
                            v = zAttr.GetValueStr(zoObj);
                        }
                        catch(Exception ex) {
                            if (ex.InnerException is cExceptionColor) {
                                cExceptionColor ce = (cExceptionColor) ex.InnerException;
                                zColor = ce.oColor;
                                v = ce.sValue;
                            }
                            else {
                                zColor = gColor.LightRed;
                                v = "<ERROR>";
                            }
                        }
                        if (zAttr.oControlsName != null) {
                            zAttr.oControlsName.Text = zAttr.sName;
                            zoParent.Controls.Add(zAttr.oControlsName);
                        }
                        if (zAttr.m_oControlCmdDetails != null)
                            zoParent.Controls.Add(zAttr.m_oControlCmdDetails);
                        if (zAttr.m_oControlValue != null) {
                            // With no subscriber to this event, no combo box is reloaded, static
                            // ones included. Dynamic boxes are filled by the subscriber; others
                            // are refilled from their enumeration.
                            if (m_OnPopulateComboBox != null) {
                                if (zAttr.bIsDynamicComboBox) {
                                    m_OnPopulateComboBox(zAttr, zoObj);
                                }
                                else {
                                    xxOnPopulateComboBox(zAttr, zoObj);
                                }
                            }
                            // Text is set after the items are reloaded, because the reload clears
                            // it.
                            zAttr.m_oControlValue.Text = v;
                            // Tag binds the control to the object, so the Leave, Enter and click
                            // handlers know which object to write or report.
                            zAttr.m_oControlValue.Tag = zoObj;
                            zAttr.m_oControlValue.BackColor = zColor;
                            zoParent.Controls.Add(zAttr.m_oControlValue);
                            // For this one type, the "K" row's value is replaced by a fixed marker
                            // after the real text has been written.
                            if (oType.FullName == "Lib.cRoofDrain") {
                                if (zAttr.sName == "K") {
                                    zAttr.m_oControlValue.Text = "**PROPRIETARY**";
                                }
                            }
                        }
                    }
                }
                finally {
                    s_bIsPopulatingInProcess = false;
                }
            }
        }
        /// <summary>
        /// Like PopulateControlRowDeep but for controls already on the parent. It only resets
        /// caption text and value text, Tag and colour, without laying out, adding controls or
        /// reloading combo box items.
        /// </summary>
        static public void RefreshControlRowDeep(Control zoParent, AObj zoObj) {
            lock(typeof(GUIAttribute)) {
                s_bIsPopulatingInProcess = true;
                try {
                    if (zoObj == null)
                        return;

                    // Uses the object's GUI type, so it must match the type the row was populated
                    // with for the same controls to be found.
                    Type oType = zoObj.GetGUIType();

                    ArrayList guiHelper = xGetHelperArr(oType);
                    if (guiHelper == null)
                        return;

                    // Errors are shown the same way as in populate: the cExceptionColor text and
                    // colour, else "<ERROR>" on light red.
                    foreach(cNodeGUI zNode in guiHelper) {
                        GUIAttribute zAttr = (GUIAttribute) zNode.oAttr;
                        Color zColor = zAttr.oControlBackColor;
                        string v = null;
                        try {
                            v = zAttr.GetValueStr(zoObj);
                        }
                        catch(Exception ex) {
                            if (ex.InnerException is cExceptionColor) {
                                cExceptionColor ce = (cExceptionColor) ex.InnerException;
                                zColor = ce.oColor;
                                v = ce.sValue;
                            }
                            else {
                                zColor = gColor.LightRed;
                                v = "<ERROR>";
                            }
                        }
                        if (zAttr.oControlsName != null) {
                            zAttr.oControlsName.Text = zAttr.sName;
                        }
                        /* since we refresh only details, the controls must already exist and are not added */
                        if (zAttr.m_oControlValue != null) {
                            zAttr.m_oControlValue.Text = v;
                            zAttr.m_oControlValue.Tag = zoObj;
                            zAttr.m_oControlValue.BackColor = zColor;
                        }
                    }
                }
                finally {
                    s_bIsPopulatingInProcess = false;
                }
            }
        }
        /// <summary>
        /// Reads only attributes declared directly on the type, not inherited ones. It returns the
        /// first found, or null when there is none.
        /// </summary>
        static public GUIAttribute FindAttrByType(Type zRawType) {
            Object[] att = zRawType.GetCustomAttributes(typeof(GUIAttribute), false);
            if (att.Length == 0)
                return null;
            return (GUIAttribute) att[0];
        }

        /// <summary>
        /// Adds to the static multicast event, so registering the same handler twice makes it run
        /// twice per click.
        /// </summary>
        static public void SetEventHandler_OnDetailsClick(OnEvent zFEventHandler) {
            m_OnDetailsClick += zFEventHandler;
        }

        /// <summary>
        /// For dynamic combo boxes, holds the enumerator type given at construction instead of
        /// loading its items. It can be replaced through oBaseType.
        /// </summary>
        Type m_oBaseType;

        /// <summary>
        /// True for dynamic combo box kinds, and for plain combo box kinds whose enumeration could
        /// not be loaded. Populate then asks the m_OnPopulateComboBox subscribers to fill the box.
        /// </summary>
        bool m_bIsDynamicComboBox = false;

        // GUI info
        cNodeGUI m_oAttrNodeGUI;

        /// <summary>
        /// Items loaded from the enumerator type's static oRoot property; null when there is no
        /// type, no such property, or the kind is dynamic.
        /// </summary>
        IEnumerable m_oEnumItems;
        /// <summary>
        /// Each caption's measured size, which AdjustSizes sets to the shared width and height.
        /// </summary>
        Size m_osNameSize;

        Control m_oCaption;
        /// <summary>
        /// The editing control; its Tag holds the object currently shown, and every handler reads
        /// it from there.
        /// </summary>
        Control m_oControlValue;
        Button m_oControlCmdDetails;

        /// <summary>
        /// Background restored on each populate or refresh; read-only kinds set it to the control
        /// colour.
        /// </summary>
        Color m_oControlBackColor = SystemColors.Window;

        /// <summary>
        /// Unit whose name sName appends in parentheses unless it is eNone.
        /// </summary>
        Sys.U.EUnit m_eUnit;

        string m_sLabBeg = ""; // label beginning
        string m_sLabEnd = ""; // label ending

        /// <summary>
        /// The control kind this attribute was built with.
        /// </summary>
        EControl m_eControl;

        /// <summary>
        /// Creates this attribute's caption, value control and optional "..." button for the given
        /// kind, and wires their handlers. Fields it reads, such as the unit used by sName, must
        /// already be set.
        /// </summary>
        public void xxCreateControls(EControl zeControl, System.Type zoEnumeratorType) {
            m_oEnumItems = null;
            // Dynamic kinds skip loading the enumeration here; they keep the type in m_oBaseType
            // further down instead.
            if (zeControl != EControl.eDynamicComboBox && zeControl != EControl.eDynamicComboBoxWithDetails) {
                if (zoEnumeratorType != null) {
                    PropertyInfo zPropertyInfo = zoEnumeratorType.GetProperty("oRoot");
                    // A missing oRoot property is logged and leaves the items null. If building
                    // that message throws, the exception itself is logged instead.
                    if (zPropertyInfo == null) {
                        try {
                            g.AddError("Cannot find static property oRoot for Type: " + sName);
                        }
                        catch(Exception ex) {
                            g.AddError(ex);
                        }
                    }
                    else {
                        m_oEnumItems = (IEnumerable) zPropertyInfo.GetValue(null, null);
                    }
                }
            }
            m_eControl = zeControl;
            TextBox zTextBox = null;
            ComboBox zoComboBox = null;

            // The caption is always a Label, so the drag handlers can cast the sender and the
            // dragged data to Label.
            m_oCaption = new Label();
            // Sized to its text, so the caption shows in full on rows lower than the font.
            ((Label)m_oCaption).AutoSize = true;
            // Command rows show no caption text, since the button itself is the value control.
            m_oCaption.Text = (zeControl == EControl.eCmd) ? "" : sName;
            m_oCaption.Click += new EventHandler(Caption_Click);
            m_oCaption.Tag = this;

            // Captions can be dragged onto each other; the drop moves the dragged attribute's node
            // to the target's index.
            m_oCaption.MouseDown += new MouseEventHandler(Caption_MouseDown);
            m_oCaption.DragEnter += new DragEventHandler(Caption_DragEnter);
            m_oCaption.DragDrop += new DragEventHandler(Caption_DragDrop);
            m_oCaption.AllowDrop = true;
            // Kinds not handled by the cases below leave the value control and button unset.
            switch(zeControl) {
                // The value control itself is a "..." button raising the details event.
                // AdjustSizes later overrides its 32x100 size when the row has a caption.
                case EControl.eCmd:
                    m_oControlValue = new Button();
                    m_oControlValue.Click += new EventHandler(Details_Click);
                    m_oControlValue.Text = "...";
                    m_oControlValue.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                    m_oControlValue.Width = 32;
                    m_oControlValue.Height = 100;
                    break;
                case EControl.eTextBoxWithDetails:
                    zTextBox = new TextBox();
                    zTextBox.Text = "";
                    zTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    zTextBox.Leave += new EventHandler(ValueControl_Leave);
                    zTextBox.Click += new EventHandler(ValueControl_Click);
                    zTextBox.KeyDown += new KeyEventHandler(ValueControl_KeyDown);
                    m_oControlValue = zTextBox;
                    m_oControlCmdDetails = new Button();
                    m_oControlCmdDetails.Click += new EventHandler(Details_Click);
                    m_oControlCmdDetails.Text = "...";
                    m_oControlCmdDetails.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                    break;
                // A read-only text box with the control colour and no Leave or KeyDown handler, so
                // it never writes back; the button raises the details event.
                case EControl.eLabelWithDetails:
                    zTextBox = new TextBox();
                    zTextBox.Text = "";
                    zTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    zTextBox.Click += new EventHandler(ValueControl_Click);
                    m_oControlValue = zTextBox;
                    zTextBox.ReadOnly = true;
                    zTextBox.BackColor = System.Drawing.SystemColors.Control;
                    m_oControlBackColor = System.Drawing.SystemColors.Control;
                    m_oControlCmdDetails = new Button();
                    m_oControlCmdDetails.Click += new EventHandler(Details_Click);
                    m_oControlCmdDetails.Text = "...";
                    m_oControlCmdDetails.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                    break;
                // Read-only display only; clicks are still reported through the value click event.
                case EControl.eTextBoxReadOnly:
                    zTextBox = new TextBox();
                    zTextBox.Text = "";
                    zTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    zTextBox.ReadOnly = true;
                    m_oControlBackColor = System.Drawing.SystemColors.Control;
                    zTextBox.Click += new EventHandler(ValueControl_Click);
                    m_oControlValue = zTextBox;
                    m_oControlCmdDetails = null;
                    break;
                case EControl.eTextBox:
                    zTextBox = new TextBox();
                    zTextBox.Text = "";
                    zTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    zTextBox.Leave += new EventHandler(ValueControl_Leave);
                    zTextBox.Click += new EventHandler(ValueControl_Click);
                    zTextBox.KeyDown += new KeyEventHandler(ValueControl_KeyDown);
                    m_oControlValue = zTextBox;
                    m_oControlCmdDetails = null;
                    break;
                // Items come from an m_OnPopulateComboBox subscriber at populate time, with the
                // enumerator type kept as the base type.
                case EControl.eDynamicComboBox:
                    zoComboBox = new ComboBox();
                    zoComboBox.Text = "";
                    zoComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    zoComboBox.Leave += new EventHandler(ValueControl_Leave);
                    zoComboBox.Click += new EventHandler(ValueControl_Click);
                    zoComboBox.KeyDown += new KeyEventHandler(ValueControl_KeyDown);
                    // Choosing an item runs the same write-back as leaving the box, so a selection
                    // is saved at once.
                    zoComboBox.SelectedIndexChanged += new EventHandler(ValueControl_Leave);
                    m_bIsDynamicComboBox = true;
                    m_oBaseType = zoEnumeratorType;
                    m_oControlValue = zoComboBox;
                    m_oControlCmdDetails = null;
                    break;
                case EControl.eDynamicComboBoxWithDetails:
                    zoComboBox = new ComboBox();
                    zoComboBox.Text = "";
                    zoComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    zoComboBox.Leave += new EventHandler(ValueControl_Leave);
                    zoComboBox.Click += new EventHandler(ValueControl_Click);
                    zoComboBox.KeyDown += new KeyEventHandler(ValueControl_KeyDown);
                    zoComboBox.SelectedIndexChanged += new EventHandler(ValueControl_Leave);
                    m_bIsDynamicComboBox = true;
                    m_oBaseType = zoEnumeratorType;
                    m_oControlValue = zoComboBox;
                    m_oControlCmdDetails = new Button();
                    m_oControlCmdDetails.Click += new EventHandler(Details_Click);
                    m_oControlCmdDetails.Text = "...";
                    m_oControlCmdDetails.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                    break;
                // Loads the static items once here. If there are none, the box is marked dynamic
                // so a subscriber fills it instead.
                case EControl.eComboBox:
                    zoComboBox = new ComboBox();
                    zoComboBox.Text = "";
                    zoComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    zoComboBox.Leave += new EventHandler(ValueControl_Leave);
                    zoComboBox.Click += new EventHandler(ValueControl_Click);
                    zoComboBox.KeyDown += new KeyEventHandler(ValueControl_KeyDown);
                    zoComboBox.SelectedIndexChanged += new EventHandler(ValueControl_Leave);
                    if (m_oEnumItems != null) {
                        foreach(object o in m_oEnumItems) {
                            zoComboBox.Items.Add(o.ToString());
                        }
                    }
                    else {
                        m_bIsDynamicComboBox = true;
                    }
                    m_oControlValue = zoComboBox;
                    m_oControlCmdDetails = null;
                    break;
                case EControl.eComboBoxWithDetails:
                    zoComboBox = new ComboBox();
                    zoComboBox.Text = "";
                    zoComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    zoComboBox.Leave += new EventHandler(ValueControl_Leave);
                    zoComboBox.Click += new EventHandler(ValueControl_Click);
                    zoComboBox.KeyDown += new KeyEventHandler(ValueControl_KeyDown);
                    zoComboBox.SelectedIndexChanged += new EventHandler(ValueControl_Leave);
                    if (m_oEnumItems != null) {
                        foreach(object o in m_oEnumItems) {
                            zoComboBox.Items.Add(o.ToString());
                        }
                    }
                    else {
                        m_bIsDynamicComboBox = true;
                    }
                    m_oControlValue = zoComboBox;
                    m_oControlCmdDetails = new Button();
                    m_oControlCmdDetails.Click += new EventHandler(Details_Click);
                    m_oControlCmdDetails.Text = "...";
                    m_oControlCmdDetails.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                    break;
                // Same as eLabelWithDetails without the details button.
                case EControl.eLabel:
                    zTextBox = new TextBox();
                    zTextBox.Text = "";
                    zTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    zTextBox.Click += new EventHandler(ValueControl_Click);
                    m_oControlValue = zTextBox;
                    zTextBox.ReadOnly = true;
                    zTextBox.BackColor = System.Drawing.SystemColors.Control;
                    m_oControlBackColor = System.Drawing.SystemColors.Control;
                    m_oControlCmdDetails = null;
                    break;
            }
        }
        /// <summary>
        /// Every constructor builds its controls straight away; the default kind is an editable
        /// text box.
        /// </summary>
        public GUIAttribute() {
            xxCreateControls(EControl.eTextBox, null);
        }
        public GUIAttribute(string zsName)
            : base(zsName) {
            xxCreateControls(EControl.eTextBox, null);
        }
        public GUIAttribute(string zsName, string zsDesc)
            : base(zsName, zsDesc) {
            xxCreateControls(EControl.eTextBox, null);
        }
        public GUIAttribute(string zsName, string zsDesc, EControl zeControl)
            : base(zsName, zsDesc) {
            xxCreateControls(zeControl, null);
        }
        public GUIAttribute(string zsName, EControl zeControl)
            : base(zsName) {
            xxCreateControls(zeControl, null);
        }
        public GUIAttribute(string zsName, string zsDesc, EControl zeControl, System.Type zoEnumeratorType)
            : base(zsName, zsDesc) {
            xxCreateControls(zeControl, zoEnumeratorType);
        }

        public GUIAttribute(string zsName, EControl zeControl, System.Type zoEnumeratorType)
            : base(zsName) {
            xxCreateControls(zeControl, zoEnumeratorType);
        }
        public GUIAttribute(string zsName, EControl zeControl, System.Type zoEnumeratorType, Sys.U.EUnit zeUnit)
            : base(zsName) {
            // The unit is stored before the controls are built, because the caption text is read
            // from sName, which appends the unit.
            m_eUnit = zeUnit;
            xxCreateControls(zeControl, zoEnumeratorType);
        }

        public GUIAttribute(string zsName, EControl zeControl, Sys.U.EUnit zeUnit)
            : base(zsName) {
            m_eUnit = zeUnit;
            xxCreateControls(zeControl, null);
        }

        /// <summary>
        /// Private view of the loaded static enumeration.
        /// </summary>
        IEnumerable oEnumItems {
            get {
                return m_oEnumItems;
            }
        }

        public Type oBaseType {
            get {
                return m_oBaseType;
            }
            set {
                m_oBaseType = value;
            }
        }
        public bool bIsDynamicComboBox {
            get {
                return m_bIsDynamicComboBox;
            }
        }
        public cNodeGUI oAttrNodeGUI {
            get {
                return m_oAttrNodeGUI;
            }
            set {
                m_oAttrNodeGUI = value;
            }
        }

        /// <summary>
        /// Builds the shown name from the base name, the begin and end labels, and the unit.
        /// Example: base "Length" with no labels, and a unit whose name is "m", gives "Length(m)";
        /// with eNone it stays "Length".
        /// </summary>
        override public string sName {
            get {
                string zsName = base.sName;
                if (m_sLabBeg != null)
                    zsName = m_sLabBeg + zsName;
                if (m_sLabEnd != null)
                    zsName = zsName + m_sLabEnd;
                if (m_eUnit != Sys.U.EUnit.eNone) {
                    zsName = zsName + "(" + Sys.U.gCulture.sUnitName(m_eUnit) + ")";
                }
                return zsName;
            }
            set {
                base.sName = value;
            }
        }
        public Size osNameSize {
            get {
                return m_osNameSize;
            }
            set {
                m_osNameSize = value;
            }
        }
        public Control oControlsName {
            get {
                return m_oCaption;
            }
            set {
                m_oCaption = value;
            }
        }
        public Color oControlBackColor {
            get {
                return m_oControlBackColor;
            }
            set {
                m_oControlBackColor = value;
            }
        }
        public Control oControlValue {
            get {
                return m_oControlValue;
            }
            set {
                m_oControlValue = value;
            }
        }
        public Button oControlCmdDetails {
            get {
                return m_oControlCmdDetails;
            }
            set {
                m_oControlCmdDetails = value;
            }
        }

        public string sLabBeg {
            get {
                return m_sLabBeg;
            }
            set {
                m_sLabBeg = value;
            }
        }
        /// <summary>
        /// Returns the unit name in parentheses, the same suffix sName appends.
        /// </summary>
        public string GetLabEnd(object o) {
            return "(" + Sys.U.gCulture.sUnitName(m_eUnit) + ")";
        }

        public EControl eControl {
            get {
                return m_eControl;
            }
            set {
                m_eControl = value;
            }
        }

        /// <summary>
        /// Writes the control's text back to the object taken from its Tag. It also runs on combo
        /// box selection changes.
        /// </summary>
        void ValueControl_Leave(object sender, EventArgs e) {
            try {
                // Skips while the populate or refresh code is changing the controls. It also skips
                // with no bound object or a read-only attribute.
                if (s_bIsPopulatingInProcess)
                    return;
                object zoObj = m_oControlValue.Tag;
                if (zoObj == null)
                    return;
                if (!bCanWrite)
                    return;

                // A successful write turns the control light green.
                try {
                    SetValueFromStr(zoObj, m_oControlValue.Text);
                    m_oControlValue.BackColor = Sys.GUI.gColor.LightGreen;
                }
                catch(Exception ex) {
                    // Every failure is logged. An inner cExceptionColor leaves the colour as it is
                    // and still raises the events below; any other failure turns the control light
                    // red and stops here.
                    g.AddError(ex);
                    if (!(ex.InnerException is cExceptionColor)) {
                        m_oControlValue.BackColor = Sys.GUI.gColor.LightRed;
                        return;
                    }
                }
                // The leave event runs before the node refresh event, each with this attribute and
                // the bound object.
                if (m_OnValueLeave != null)
                    m_OnValueLeave(this, zoObj);
                if (m_OnNeedRefreshNode != null)
                    m_OnNeedRefreshNode(this, zoObj);
            }
            catch(Exception ex) {
                m_oControlValue.BackColor = Sys.GUI.gColor.LightRed;
                g.AddError("Unexpected Error in handler \"Leave Control\"", ex);
            }
        }
        /// <summary>
        /// Return commits the text the same way as leaving, but without the populating or null-Tag
        /// checks.
        /// </summary>
        void ValueControl_KeyDown(object sender, KeyEventArgs e) {
            try {
                if (e.KeyCode != Keys.Return)
                    return;

                object zoObj = m_oControlValue.Tag;
                if (!bCanWrite)
                    return;

                try {
                    SetValueFromStr(zoObj, m_oControlValue.Text);
                    m_oControlValue.BackColor = Sys.GUI.gColor.LightGreen;
                }
                catch(cExceptionColor ec) {
                    m_oControlValue.BackColor = ec.oColor;
                    g.AddError(ec);
                }
                catch(Exception ex) {
                    m_oControlValue.BackColor = Sys.GUI.gColor.LightRed;
                    g.AddError(ex);
                }
                if (m_OnValueLeave != null)
                    m_OnValueLeave(this, zoObj);
                if (m_OnNeedRefreshNode != null)
                    m_OnNeedRefreshNode(this, zoObj);
            }
            catch(Exception ex) {
                m_oControlValue.BackColor = Sys.GUI.gColor.LightRed;
                g.AddError("Unexpected Error in handler \"Leave Control\"", ex);
            }
        }
        /// <summary>
        /// Reports a click with the bound object. A failing subscriber turns the value control
        /// light red and is logged.
        /// </summary>
        void ValueControl_Click(object sender, EventArgs e) {
            try {
                object zoObj = m_oControlValue.Tag;
                if (m_OnValueClick != null)
                    m_OnValueClick(this, zoObj);
            }
            catch(cException_BadValue eb) {
                m_oControlValue.BackColor = Sys.GUI.gColor.LightRed;
                g.AddError(eb);
            }
            catch(Exception ex) {
                m_oControlValue.BackColor = Sys.GUI.gColor.LightRed;
                g.AddError(ex);
            }
        }
        /// <summary>
        /// Raises the details event with the bound object; the "..." button and the command button
        /// both come here.
        /// </summary>
        void Details_Click(object sender, EventArgs e) {
            try {
                object zoObj = m_oControlValue.Tag;
                if (m_OnDetailsClick != null)
                    m_OnDetailsClick(this, zoObj);
            }
            catch(cException_BadValue eb) {
                m_oControlValue.BackColor = Sys.GUI.gColor.LightRed;
                g.AddError(eb);
            }
            catch(Exception ex) {
                m_oControlValue.BackColor = Sys.GUI.gColor.LightRed;
                g.AddError(ex);
            }
        }
        /// <summary>
        /// Only cException_BadValue from a subscriber is caught and logged here; other exceptions
        /// leave the handler.
        /// </summary>
        void Caption_Click(object sender, EventArgs e) {
            try {
                object zoObj = m_oControlValue.Tag;
                if (m_OnCaptionClick != null)
                    m_OnCaptionClick(this, zoObj);
            }
            catch(cException_BadValue eb) {
                g.AddError(eb);
            }
        }
        /// <summary>
        /// Every mouse press on a caption starts a drag carrying that caption label as the data.
        /// </summary>
        void Caption_MouseDown(object sender, MouseEventArgs e) {
            Label zCaption = (Label) sender;
            zCaption.DoDragDrop(zCaption, DragDropEffects.All);
        }
        /// <summary>
        /// Accepts the drop, shown as a move, only when the dragged data holds a Label.
        /// </summary>
        void Caption_DragEnter(object sender, DragEventArgs e) {
            e.Effect = e.Data.GetDataPresent(typeof(Label)) ? DragDropEffects.Move : DragDropEffects.None;
        }
        /// <summary>
        /// Each caption's Tag is its attribute. The dragged attribute's node takes the target
        /// node's index, and then the details refresh event asks listeners to rebuild.
        /// </summary>
        void Caption_DragDrop(object sender, DragEventArgs e) {
            object zoObj = m_oControlValue.Tag;
            Label zCaption1 = (Label) e.Data.GetData(typeof(Label));
            Label zCaption2 = (Label) sender;
            GUIAttribute zAttr1 = (GUIAttribute) zCaption1.Tag;
            GUIAttribute zAttr2 = (GUIAttribute) zCaption2.Tag;
            cNodeGUI zNode1 = zAttr1.oAttrNodeGUI;
            cNodeGUI zNode2 = zAttr2.oAttrNodeGUI;
            // Dropping a caption on its own row changes nothing and raises no event.
            if (zNode1 != zNode2) {
                zNode1.iIndex = zNode2.iIndex;
                if (m_OnNeedRefreshDetails != null)
                    m_OnNeedRefreshDetails(this, zoObj);
            }
        }
    }
}
