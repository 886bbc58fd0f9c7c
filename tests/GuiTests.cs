/*
 * Drives the main window through its own non-public handlers, called by reflection, in a fresh
 * application domain for each test. F holds the window. Select imitates a click by setting a
 * tree's selected node and the window's m_oBaseObj. Call invokes a handler by name with a sender
 * and event args. Check throws with the error log attached. Jobs covers editing: building a
 * project tree, replacing, inserting, swapping, moving and deleting nodes, renaming, Configuration
 * rows, the library links and the Errors tab. CalcJobs covers calculation, the imbalance tab,
 * loading a recent project, and the Excel report built from the shipped template.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using GUI.Forms;
using Sys;
using Sys.Base;
using Xunit;

namespace Tests
{
    // The editing jobs, through the main window's own handlers, in a domain of their own.
    public class GuiTests
    {
        /// <summary>
        /// The handlers, fields and m_oBaseObj used below are all non-public instance members of
        /// frmMain.
        /// </summary>
        const BindingFlags NP = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// Static fields belong to each domain, so each test run gets its own window here.
        /// </summary>
        static frmMain F;
        static object Field(string n) { return typeof(frmMain).GetField(n, NP).GetValue(F); }
        static void Call(string n, object zoSender, EventArgs e = null) { typeof(frmMain).GetMethod(n, NP).Invoke(F, new object[] { zoSender, e ?? EventArgs.Empty }); }
        static AObj Cur { get { return (AObj)typeof(frmMain).GetProperty("m_oBaseObj", NP).GetValue(F); } }

        // As a click on the node does: it becomes the selected node and the current object.
        static void Select(AObj o, string zsTree = "Projects")
        {
            var t = (Sys.GUI.cTreeView)Field("m_oTrv" + zsTree);
            t.oTrv.SelectedNode = t.FindTreeNodeByObj(o);
            typeof(frmMain).GetProperty("m_oBaseObj", NP).SetValue(F, o);
        }

        /// <summary>
        /// The error log is added to the message so a failed step shows what the program logged
        /// along the way.
        /// </summary>
        static void Check(bool zbOk, string zsWhat) { if (!zbOk) throw new Exception(zsWhat + "\n" + Log.Errors()); }

        static A.GUIAttribute RowOf(Type zoType, string zsCaption)
        {
            // Gives the first attribute row of the type whose caption starts with the text, or
            // null if none does.
            foreach (A.cNodeGUI n in A.cType.FindType(zoType).oNodeRootGUI.aAttrArr)
                if (n.oAttrGUI.sName.StartsWith(zsCaption)) return n.oAttrGUI;
            return null;
        }

        static void Jobs()
        {
            // Kept to check later that the replaced pipe and the library details link both lead to
            // this library pipe.
            Lib.cPipe oLibPipe = Model.oPipe;
            F = new frmMain();
            F.Show();
            // Errors from setting up are dropped, so a Check message shows only what these jobs
            // logged.
            AError.oErrList.ClearAll();

            // A new project is made under the project root, then a new discharge under the
            // project's first child.
            Select(Prj.cProject.oRoot); Call("mmnuPrjElemNew_Click", null);
            var p = (Prj.cProject)Cur;
            Select((AObj)p.oChild(0)); Call("mmnuPrjElemNew_Click", null);
            var d = (Prj.cDischarge)Cur;
            d.rDiameter = 0.5; d.rDiameterInnerGUI = 5.76;
            // The menu item's text is what the handler reads to choose the kind of the new
            // element.
            Select((AObj)d.oFirstChild); Call("mitm_Replace_Item_Click", new MenuItem("Vertical"));
            var pipe = (Prj.cPipe)Cur;
            Check(d.oFirstChild == pipe && pipe.eOrientation == Sys.Enums.EOrientation.eVertical && pipe.oLibElem == oLibPipe, "replace");

            Select(pipe); Call("mitm_New_Item_Click", new MenuItem("Roof Drain"));
            // The pipe has two children after the add, so the new drain joins a child it already
            // had.
            Check(Cur is Prj.cRoofDrain && pipe.iChildCount == 2, "add");
            var drain = (Prj.cRoofDrain)Cur;
            Select(pipe); Call("mitm_InsertBefore_Item_Click", new MenuItem("Junction"));
            // Inserting before the pipe puts the new junction between the pipe and its parent, so
            // the pipe's parent is now the junction.
            var j = (Prj.cJunction)pipe.oParent;
            Check(d.oFirstChild == j && j.oFirstChild == pipe, "insert");
            AChild branch = j.oBranch;
            Select(pipe); Call("mitm_InsertBefore_Item_Click", new MenuItem("Elbow"));
            var elbow = (Prj.cElbow)pipe.oParent;
            // An elbow inserted before a pipe that is the junction's leg takes that leg's place
            // and leaves the branch as it was.
            Check(j.oFirstChild == elbow && j.oBranch == branch, "insert before a leg");
            Select(j); Call("mnuSwapLegAndBranch_Click", null);
            Check(j.oFirstChild == branch && j.oBranch == elbow, "swap");

            Select(pipe); Call("mnuPipeOrientation_X_Click", null);
            Check(pipe.eOrientation == Sys.Enums.EOrientation.eHorizontal, "orientation");
            Select(drain); ToolBar("toolBar_MoveUp");
            Check(drain.iIndex == 0, "move up");
            // The drain is already first, so a second move up leaves its index at 0.
            ToolBar("toolBar_MoveUp");
            Check(drain.iIndex == 0, "move up on the first child");
            // The sender is the "move children up" menu item, which chooses that kind of delete:
            // the pipe is gone (index -1), its drain moves up to the elbow, and the elbow becomes
            // current.
            Select(pipe); Call("mmnu_Prj_Delete_Node_Click", Field("mmnu_Prj_Delete_MoveChildrenUp"));
            Check(drain.oParent == elbow && pipe.iIndex == -1 && Cur == elbow, "delete, children up");

            var tree = (Sys.GUI.cTreeView)Field("m_oTrvProjects");
            // Passing the node's new label imitates the user finishing an edit of the tree label.
            Call("trvProjects_AfterLabelEdit", tree.oTrv, new NodeLabelEditEventArgs(tree.FindTreeNodeByObj(j), "Main tee"));
            Check(j.sName == "Main tee", "rename");

            // a row of the Configuration tab takes a typed value when the field is left
            Select(drain);
            var row = RowOf(typeof(Prj.cRoofDrain), "Area");
            row.oControlValue.Text = "1500";
            // OnLeave is invoked as if focus had left the field, which is when the row takes its
            // typed text.
            typeof(Control).GetMethod("OnLeave", NP).Invoke(row.oControlValue, new object[] { EventArgs.Empty });
            Check(drain.rArea == 1500, "row edit");
            row.oControlValue.Text = "lots";
            // Text that is not a number leaves the area at 1500 and logs the text it could not
            // use.
            typeof(Control).GetMethod("OnLeave", NP).Invoke(row.oControlValue, new object[] { EventArgs.Empty });
            Check(drain.rArea == 1500 && Log.Errors().Contains("lots"), "bad value reported");

            // the library element row's "..." selects that element in the Library tab
            Select(pipe);
            RowOf(typeof(Prj.IPipe_Horizontal_GUI), "Library Element").oControlCmdDetails.PerformClick();
            Check(Cur == oLibPipe && ((TabControl)Field("tabs_Left")).SelectedTab == Field("tabLibrary"), "library element details");
            // the library reducer's K button recalculates K (0 for equal diameters)
            var red = Model.oReducer;
            // K is set to -1 first, so reading 0 afterwards shows the button really recalculated
            // it.
            red.m_rK = -1;
            Select(red, "Library");
            ((Button)RowOf(typeof(Lib.cReducer), "K").oControlValue).PerformClick();
            Check(red.rK == 0, "reducer K");
            ((TabControl)Field("tabs_Left")).SelectedTab = (TabPage)Field("tabProjects");

            Select(d); Call("mmnuPrjElemDelete_Click", null);
            // With its only discharge deleted, the project's first child shows just "Discharges".
            Check(d.iIndex == -1 && p.oChild(0).ToString() == "Discharges", "delete discharge");

            // Errors tab: Clear All empties the list, a new error is listed at once, Refresh All lists it again
            var lv = (ListView)Field("lvErrors");
            Call("mnuitmErrList_ClearAll_Click", null);
            Check(AError.oErrList.iErrorCount == 0 && lv.Items.Count == 0, "errors cleared");
            g.AddError("one more problem");
            Call("mnuitmErrList_RefreshAll_Click", null);
            Check(lv.Items.Count == 1 && ((cLogItem)lv.Items[0].Tag).sMsg.Contains("one more problem"), "errors listed");
            // an error raised on another thread, as the calculation's are, is listed by the window's thread
            Func<bool> fListed = () => { foreach (ListViewItem it in lv.Items) if (((cLogItem)it.Tag).sMsg.Contains("from the calculation")) return true; return false; };
            // The error is added on a thread of its own and joined, so it is in the list before
            // the window is asked to show it.
            var th = new System.Threading.Thread(() => g.AddError("from the calculation"));
            th.Start(); th.Join();
            // Until messages are pumped the list view has not been updated, so the error must not
            // be there yet.
            Check(!fListed(), "error not listed by the other thread");
            // DoEvents lets the window's thread process the pending update, after which the error
            // must be listed.
            Application.DoEvents();
            Check(fListed(), "error listed by the window's thread");

            int n0 = Lib.cRoofDrain.oRoot.iChildCount;
            Select(Lib.cRoofDrain.oRoot, "Library"); Call("mmnuLibNew_Click", null);
            Check(Lib.cRoofDrain.oRoot.iChildCount == n0 + 1 && Cur is Lib.cRoofDrain, "library new roof drain");
            F.Close();
        }

        static void InDomain(CrossAppDomainDelegate zfJobs)
        {
            AppDomain d = ModelTests.StartDomain();
            try { d.DoCallBack(zfJobs); }
            finally { AppDomain.Unload(d); }
        }

        [Fact]
        public void EditingJobsWorkThroughTheMainWindow() { InDomain(Run); }

        /// <summary>
        /// The failure is rethrown as a plain Exception whose message holds the full text and stack
        /// of the original, so that text reaches the test.
        /// </summary>
        static void Run() { try { Jobs(); } catch (Exception e) { throw new Exception(e.ToString()); } }

        /// <summary>
        /// Clicking a toolbar button goes through the main toolbar's single handler, with the
        /// button taken from the window field of that name.
        /// </summary>
        static void ToolBar(string zsButton) { Call("toolBarMain_ButtonClick", null, new ToolBarButtonClickEventArgs((ToolBarButton)Field(zsButton))); }

        static void CalcJobs()
        {
            Prj.cProject p = Model.Project();
            var all = p.BuildArrOfAllElements();
            var rd1 = (Prj.cRoofDrain)all[6];
            F = new frmMain();
            F.Show();

            // Calculate: the wait dialog closes itself when the thread has ended
            Select(rd1);
            ToolBar("toolBar_Calculate");
            // The drain's flow is expected to be 0.05 * 1000 / 3600, about 0.0138889, to within
            // 1e-12.
            Check(Math.Abs(rd1.rQ - 0.05 * 1000 / 3600) < 1e-12, "calculate");
            ((TabControl)Field("tabs_Right")).SelectedTab = (TabPage)Field("tabCalculation");
            Check(((Control)Field("tabCalculation")).Controls.Count > 0, "calculation tab");

            // Imbalance: the discharge's two roof drains and the total
            ((TabControl)Field("tabs_Right")).SelectedTab = (TabPage)Field("tabImbalance");
            ToolBar("toolBar_Refresh");
            Check(((ListView)Field("lvImbalance")).Items.Count == 2, "imbalance list");
            string sTotal = null;
            // Reading the total can throw a cExceptionColor that carries its text in sValue;
            // either way that text is what the box must show.
            try { sTotal = ((Prj.cDischarge)all[0]).rImbalace_GUI.ToString(); } catch (A.cExceptionColor e) { sTotal = e.sValue; }
            Check(((TextBox)Field("txtTotalImbalanced")).Text == sTotal && sTotal.StartsWith("Imbalance: "), "imbalance total");

            // Load Recent Project: the path Load Project stored is loaded again and calculated
            string f = System.IO.Path.GetTempFileName();
            // The project is saved so LoadAll can load it; the recent-project handler then loads
            // the stored path again, so the root gains one more project beyond the count n read
            // after LoadAll.
            p.SaveAll(f);
            int n = 0;
            Recent.Keep(() =>
            {
                Prj.cProject.LoadAll(f);
                n = Prj.cProject.oRoot.iChildCount;
                typeof(frmMain).GetMethod("mnuitm_LoadRecentProject_Click", NP).Invoke(F, new object[] { null, EventArgs.Empty });
            });
            Check(Prj.cProject.oRoot.iChildCount == n + 1, "load recent");
            var q = ((Prj.cProject)Prj.cProject.oRoot.oLastChild).BuildArrOfAllElements();
            // The check expects the flow of element 8 in the reloaded project to be twice that of
            // rd1.
            Check(Math.Abs(((Prj.cRoofDrain)q[8]).rQ - rd1.rQ * 2) < 1e-12, "recent project calculated");

            // Report to Excel, with a second discharge: the dialog refuses a missing template, then
            // builds the report from the shipped one into a new file
            var d2 = (Prj.cDischarge)((Prj.cDischargeRoot)p.oChild(0)).CreateChild("New Discharge");
            d2.sName = "Outfall"; d2.rDiameter = 0.5; d2.rDiameterInnerGUI = 5.76;
            var pv2 = (Prj.cPipe)Model.Add(d2, "Vertical"); pv2.sLibElemName = Model.oPipe.sDisplayName; pv2.rHeight_In_GUI = 10;
            var rd3 = (Prj.cRoofDrain)Model.Add(pv2, "Roof Drain"); rd3.rArea = 500; rd3.sLibElemName = Model.oDrain.sDisplayName;
            rd1.sName = "East"; ((Prj.cRoofDrain)all[8]).sName = "West"; rd3.sName = "North";
            Select(rd3);
            ToolBar("toolBar_Calculate");
            var x = new frmExportToExcel { CurProject = p };
            x.Show();
            var from = (TextBox)typeof(frmExportToExcel).GetField("txtExcelFrom", NP).GetValue(x);
            Action fExportNow = () => typeof(frmExportToExcel).GetMethod("cmdExportNow_Click", NP).Invoke(x, new object[] { null, EventArgs.Empty });
            // This path does not exist, so the dialog marks the field light pink and does not
            // start.
            from.Text = f + ".none";
            fExportNow();
            Check(from.BackColor == System.Drawing.Color.LightPink, "missing template refused");
            // a template that can't be opened: the build doesn't start and the inputs come back
            from.Text = f;
            fExportNow();
            Check(from.Enabled && ((Button)typeof(frmExportToExcel).GetField("cmdExportNow", NP).GetValue(x)).Enabled, "inputs back after a failed start");
            from.Text = System.IO.Path.Combine(StandIn.s_sRoot, "src/Report/ReportTemplate.xls");
            ((TextBox)typeof(frmExportToExcel).GetField("txtExcelTo", NP).GetValue(x)).Text = f + ".xls";
            fExportNow();
            Check(p.PathExcelFrom == from.Text && p.PathExcelTo == f + ".xls", "paths stored");
            var timer = (Timer)typeof(frmExportToExcel).GetField("timRun", NP).GetValue(x);
            // The report builds while timRun runs; messages are pumped every 50 ms for at most one
            // minute until the timer stops.
            for (DateTime t = DateTime.Now; timer.Enabled && DateTime.Now < t.AddMinutes(1); System.Threading.Thread.Sleep(50)) Application.DoEvents();
            Check(((Label)typeof(frmExportToExcel).GetField("labCurStatus", NP).GetValue(x)).Text == "Excel Report is done...", "report built");
            // The workbook must have six sheets; the title page lists both discharges and then an
            // empty cell.
            var book = ModelTests.Book(f + ".xls");
            Func<string, int, string> B = (zsSheet, zRow) => ModelTests.Text(book.GetSheet(zsSheet), zRow, 1);
            Check(book.NumberOfSheets == 6 && B("Title", 1) == p.sName && B("Title", 12) == "Discharge" && B("Title", 13) == "Outfall" && B("Title", 14) == "", "title page");
            Check(B("Discharge \"Discharge\"(1)", 8) == "East" && B("Discharge \"Discharge\"(1)", 9) == "West" && B("Discharge \"Outfall\"(1)", 8) == "North", "discharge pages");
            // North's drain page lists its path (Outfall, Pipe, North) and then an empty cell, and
            // each of the other drain pages names its own drain.
            Check(B("Drain \"North\"(1)", 11) == "Outfall" && B("Drain \"North\"(1)", 12) == "Pipe" && B("Drain \"North\"(1)", 13) == "North" && B("Drain \"North\"(1)", 14) == ""
                && B("Drain \"East\"(1)", 17) == "East" && B("Drain \"West\"(1)", 17) == "West", "drain pages");
            // Cancel must hide the dialog.
            typeof(frmExportToExcel).GetMethod("cmdCancel_Click", NP).Invoke(x, new object[] { null, EventArgs.Empty });
            Check(!x.Visible, "cancel closes");
            F.Close();
        }

        [Fact]
        public void CalculationImbalanceRecentProjectAndExportWork() { InDomain(CalcJobs); }
    }
}
