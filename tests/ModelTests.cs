/*
 * Builds one shared project tree and checks what the application does with it from start-up to
 * report. Model makes the library entries once in its static constructor, and each call to Project
 * builds a fresh project that uses them. Recent puts the registry entry back after a load, and Log
 * gathers the error list into text. The tests start the main window in a separate AppDomain,
 * calculate and check the project, save it and load it back, and write it into an Excel template
 * that has been cut down to small tables. Parallel runs are turned off because all of these share
 * static state: the library, the error list and the project root.
 */
using System.Linq;
using System;
using System.Collections;
using System.IO;
using Sys;
using Sys.Enums;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // A library and a project as a user would set them up: a discharge, a vertical pipe, an elbow,
    // a horizontal pipe and a junction whose leg (a sloped pipe) and branch (a reducer) each end in
    // a roof drain.
    public static class Model
    {
        public static Lib.cPipe oPipe;
        public static Lib.cRoofDrain oDrain;
        public static Lib.cReducer oReducer;
        public static Lib.cJunction oJunction;
        public static Lib.cElbow oElbow;

        /// <summary>
        /// Runs once, before Model is first used. It sets up the library, project and type tables
        /// and then registers the material and library elements, which projects find later by
        /// display name. The PVC material has to exist before Project sets sMaterial to "PVC".
        /// </summary>
        static Model()
        {
            Lib.cLibrary.InitAll(); Prj.cProject.InitAll(); A.cType.InitAll();
            new Lib.cMaterial("PVC", 0.000005);
            oPipe = new Lib.cPipe("P6") { rDiameter = 0.5, rDiam_Inner = 0.48 };
            oDrain = new Lib.cRoofDrain("RD6") { rDiameter = 0.5, rDiam_Inner = 0.48, rMaxflowRate = 1 };
            oReducer = new Lib.cReducer("R6") { rDiam_In = 0.5, rDiam_Out = 0.5, rInnerDiamIn_GUI = 5.76, rInnerDiamOut_GUI = 5.76, rAngle = 30 };
            oJunction = new Lib.cJunction("J6") { rDiam_Leg = 0.5, rDiam_Branch = 0.5, rDiam_Leg_Inner = 0.48, rDiam_Branch_Inner = 0.48, rAngle = 45 };
            oElbow = new Lib.cElbow("E6") { rDiameter = 0.5, rInnerDiamIn = 0.48, rAngle = 90 };
        }

        // As Replace on the empty placeholder does: the new element takes its place.
        public static Prj.ABasicPiping Add(Prj.ABasicPiping zoParent, string zsKind)
        {
            // The children are copied into a new list first, because RemoveMe changes oChildren
            // while the loop is still going through it.
            foreach (object c in new ArrayList((ICollection)zoParent.oChildren))
                if (c is Prj.cEmptyElem) ((Prj.cEmptyElem)c).RemoveMe(ENodeDeleteMode.eDelteAllChildren);
            return (Prj.ABasicPiping)zoParent.CreateChild(zsKind);
        }

        public static Prj.cProject Project()
        {
            var p = new Prj.cProject();
            p.sZipCode = "22030"; p.rRainIntensity = 0.05; p.sMaterial = "PVC";
            // The project's first child is the discharge root, which makes the discharge. Elements
            // are then hung one under the other, so BuildArrOfAllElements lists them as 0
            // discharge, 1 vertical pipe, 2 elbow, 3 horizontal pipe, 4 junction, 5 slope pipe, 6
            // drain, 7 reducer, 8 drain. The tests index that list by these positions.
            var d = (Prj.cDischarge)((Prj.cDischargeRoot)p.oChild(0)).CreateChild("New Discharge");
            d.rDiameter = 0.5; d.rDiameterInnerGUI = 5.76;
            var pv = (Prj.cPipe)Add(d, "Vertical"); pv.sLibElemName = oPipe.sDisplayName; pv.rHeight_In_GUI = 10;
            var el = (Prj.cElbow)Add(pv, "Elbow"); el.sLibElemName = oElbow.sDisplayName;
            var ph = (Prj.cPipe)Add(el, "Horizontal"); ph.sLibElemName = oPipe.sDisplayName; ph.rLength_X_GUI = 20; ph.rHeight_In_GUI = 10;
            var j = (Prj.cJunction)Add(ph, "Junction"); j.sLibElemName = oJunction.sDisplayName;
            var ps = (Prj.cPipe)Add(j, "Slope"); ps.sLibElemName = oPipe.sDisplayName; ps.rLength_X_GUI = 5; ps.rHeight_In_GUI = 12;
            var rd1 = (Prj.cRoofDrain)Add(ps, "Roof Drain"); rd1.rArea = 1000; rd1.sLibElemName = oDrain.sDisplayName;
            // The junction gets a second child, so it has both a leg and a branch. The reducer's
            // drain has twice the first drain's area, so the two paths carry unequal flows.
            var red = (Prj.cReducer)Add(j, "Reducer"); red.sLibElemName = oReducer.sDisplayName;
            var rd2 = (Prj.cRoofDrain)Add(red, "Roof Drain"); rd2.rArea = 2000; rd2.sLibElemName = oDrain.sDisplayName;
            return p;
        }

    }

    // Loading a project records it as the user's recent project; the entry is put back as it was
    // found.
    public static class Recent
    {
        /// <summary>
        /// Reads the recent-project value before running zfLoad. Afterwards it writes the old value
        /// back, or deletes the value if there was none, and it does this even when the load
        /// throws. A missing key is skipped through ?., and DeleteValue is called with false so
        /// that a missing value does not throw.
        /// </summary>
        public static void Keep(Action zfLoad)
        {
            string sFolder = Prj.cProject.WINDOWS_REGISTRY_FOLDER, sName = Prj.cProject.WINDOWS_REGISTRY_KEY_RECENT_PROJECT_PATH;
            string sRecent = g.FromWindowsRegistry(sFolder, sName, null);
            try { zfLoad(); }
            finally
            {
                if (sRecent != null) g.ToWindowsRegistry(sFolder, sName, sRecent);
                else using (var k = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(sFolder, true)) k?.DeleteValue(sName, false);
            }
        }
    }

    public static class Log
    {
        /// <summary>
        /// Gives one line per logged error message, so an empty string means the error list holds
        /// nothing.
        /// </summary>
        public static string Errors()
        {
            var sb = new System.Text.StringBuilder();
            foreach (cLogItem o in AError.oErrList) sb.AppendLine(o.sMsg);
            return sb.ToString();
        }
    }

    public class ModelTests
    {
        // Main's start, in a domain of its own so that nothing other tests made is around.
        public static AppDomain StartDomain()
        {
            // The new domain uses the test domain's base directory and config file, so it loads
            // the same assemblies but starts with fresh static state.
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            setup.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            return AppDomain.CreateDomain("start", null, setup);
        }

        /// <summary>
        /// Runs inside the new domain. Results come back only as strings through SetData, because
        /// objects from the new domain do not leave it.
        /// </summary>
        static void Start()
        {
            Lib.cLibrary.InitAll();
            Prj.cProject.InitAll();
            A.cType.InitAll();
            // Concatenating the Type gives its full name. The test expects exactly
            // "Prj.cDischargeRoot", which means no error was logged and the "Root" tag resolved to
            // that type.
            AppDomain.CurrentDomain.SetData("errors", Log.Errors() + A.cType.GetTypeByTag("Root", EErrRule.eAddError));
            var f = new GUI.Forms.frmMain();
            f.Show();
            System.Windows.Forms.Application.DoEvents();
            var t = (System.Windows.Forms.TreeView)f.Controls.Find("trvProjects", true)[0];
            var l = (System.Windows.Forms.TreeView)f.Controls.Find("trvLibrary", true)[0];
            // Records whether the form is visible and the text of the first node in the project
            // tree and in the library tree.
            AppDomain.CurrentDomain.SetData("window", f.Visible + " " + t.Nodes[0].Text + " " + l.Nodes[0].Text);
            f.Close();
        }

        [Fact]
        public void StartInitialisesWithoutErrors()
        {
            AppDomain d = StartDomain();
            try
            {
                // Unload in finally drops the domain and the form even when an assertion fails.
                d.DoCallBack(Start);
                Assert.Equal("Prj.cDischargeRoot", (string)d.GetData("errors"));
                Assert.Equal("True All Projects Library", (string)d.GetData("window"));
            }
            finally { AppDomain.Unload(d); }
        }

        [Fact]
        public void ProjectChecksAndCalculatesFromItsInputs()
        {
            Prj.cProject p = Model.Project();
            ArrayList all = p.BuildArrOfAllElements();
            Assert.Equal(new[] { "cDischarge", "cPipe", "cElbow", "cPipe", "cJunction", "cPipe", "cRoofDrain", "cReducer", "cRoofDrain" },
                ((Prj.ABasicPiping[])all.ToArray(typeof(Prj.ABasicPiping))).Select(x => x.GetType().Name));
            // The error list is cleared first, so any errors seen afterwards come from calculating
            // and checking.
            AError.oErrList.ClearAll();
            p.CalculateAll();
            Assert.True(p.CheckAll(EErrRule.eAddError), p.sErrorLog);
            Assert.Equal("", Log.Errors());

            var d = (Prj.cDischarge)all[0]; var rd1 = (Prj.cRoofDrain)all[6]; var rd2 = (Prj.cRoofDrain)all[8];
            // Each drain's flow is intensity times area over 3600. For the first drain that is
            // 0.05 × 1000 / 3600 ≈ 0.01389. The discharge carries the sum of both drains.
            Assert.Equal(0.05 * 1000 / 3600, rd1.rQ, 10);
            Assert.Equal(0.05 * 2000 / 3600, rd2.rQ, 10);
            Assert.Equal(rd1.rQ + rd2.rQ, d.rQ, 10);
            // flow through the 0.48 ft pipe: V = Q / (pi d^2 / 4)
            var pv = (Prj.cPipe)all[1];
            Assert.Equal(d.rQ / (Math.PI * 0.48 * 0.48 / 4), pv.rV_Out, 6);
            foreach (Prj.ABasicPiping x in all)
            {
                // Every element must lose some energy, and none may lose an infinite amount or
                // have a NaN pressure.
                Assert.True(x.rEnergyLost > 0 && !double.IsInfinity(x.rEnergyLost), x.GetType().Name);
                Assert.False(double.IsNaN(x.rPressure_GUI), x.GetType().Name);
            }
            // the drain 2 ft higher sees about 2 ft less pressure
            Assert.InRange(((Prj.cPipe)all[5]).rPressure_GUI - ((Prj.cPipe)all[3]).rPressure_GUI, -2.1, -1.9);
        }

        [Fact]
        public void SavedProjectLoadsBackTheSameTree()
        {
            Prj.cProject p = Model.Project();
            // An intensity with many digits tests that saving keeps full precision, which is
            // checked to 12 places after the load.
            p.rRainIntensity = 0.0123456789;
            string f = Path.GetTempFileName();
            p.SaveAll(f);
            AError.oErrList.ClearAll();
            Prj.cProject p2 = null;
            // LoadAll records the file as the recent project, so it runs inside Recent.Keep to
            // leave the registry as it was.
            Recent.Keep(() => p2 = Prj.cProject.LoadAll(f));
            Assert.Equal("", Log.Errors());
            ArrayList a = p.BuildArrOfAllElements(), b = p2.BuildArrOfAllElements();
            Assert.Equal(a.Count, b.Count);
            for (int i = 0; i < a.Count; i++)
            {
                var x = (Prj.ABasicPiping)a[i]; var y = (Prj.ABasicPiping)b[i];
                Assert.Equal(x.GetType(), y.GetType());
                Assert.Equal(x.sName, y.sName);
                // Assert.Same checks that the loaded elements point to the same library objects,
                // found again by name, and not to copies.
                Assert.Same(x.oLibElem, y.oLibElem);
                Assert.Equal(x.rHeight_In, y.rHeight_In);
                Assert.Equal(x.rLength, y.rLength);
                Assert.Equal(x.iIndex, y.iIndex);
            }
            Assert.Equal(2000, ((Prj.cRoofDrain)b[8]).rArea);
            Assert.Equal(p.rRainIntensity, p2.rRainIntensity, 12);
            Assert.Equal("22030", p2.sZipCode);
            File.Delete(f);
        }

        // A report as NPOI reads it, and the text of one of its cells (null where there is no cell).
        internal static NPOI.HSSF.UserModel.HSSFWorkbook Book(string zsPath) { using (var f = File.OpenRead(zsPath)) return new NPOI.HSSF.UserModel.HSSFWorkbook(f); }
        /// <summary>
        /// The null-conditional calls give null for a missing row or cell instead of throwing.
        /// </summary>
        internal static string Text(NPOI.SS.UserModel.ISheet s, int r, int c) { return s.GetRow(r)?.GetCell(c)?.ToString(); }

        // The shipped template with room for n rows in a sheet's table: the marks past them are cleared.
        static void KeepMarks(NPOI.SS.UserModel.ISheet s, int n)
        {
            // Only the first n "?" marks in column 1 are kept. With n = 1, the first mark tests 1
            // <= 0, which is false, and n drops to 0. The second mark tests 0 <= 0 and is cleared.
            for (int r = 0; r <= s.LastRowNum; r++)
                if (Text(s, r, 1) == "?" && n-- <= 0) s.GetRow(r).GetCell(1).SetCellValue("");
        }

        // A table that is full goes on to the next page of its sheet; the report needs a template.
        [Fact]
        public void ReportContinuesFullTablesOnNextPagesAndNeedsItsTemplate()
        {
            Prj.cProject p = Model.Project();
            ArrayList all = p.BuildArrOfAllElements();
            ((Prj.cRoofDrain)all[6]).sName = "East"; ((Prj.cRoofDrain)all[8]).sName = "West";
            p.CalculateAll();
            var book = Book(Path.Combine(StandIn.s_sRoot, "src/Report/ReportTemplate.xls"));
            // The discharge table keeps room for one row and each drain table for two. The two
            // drains therefore fill two discharge pages, and each seven-element path fills four
            // drain pages.
            KeepMarks(book.GetSheet("Discharge Template"), 1);
            KeepMarks(book.GetSheet("Drain Template"), 2);
            string sFrom = Path.GetTempFileName(), sTo = sFrom + ".xls";
            using (var f = File.Create(sFrom)) book.Write(f);

            // The report is built asynchronously. The loop polls IsReportBuilding every 50 ms
            // before it reads the final status.
            Assert.True(p.BuildExcelReportAsyn(sFrom, sTo, false));
            while (Report.cExcelReport.IsReportBuilding) System.Threading.Thread.Sleep(50);
            Assert.Equal("Excel Report is done...", Report.cExcelReport.CurStatus);
            book = Book(sTo);
            var sheets = Enumerable.Range(0, book.NumberOfSheets).Select(i => book.GetSheetAt(i)).ToArray();
            Assert.Equal(new[] { "Title", "Discharge \"Discharge\"(1)", "Discharge \"Discharge\"(2)", "Drain \"East\"(1)", "Drain \"East\"(2)", "Drain \"East\"(3)",
                "Drain \"East\"(4)", "Drain \"West\"(1)", "Drain \"West\"(2)", "Drain \"West\"(3)", "Drain \"West\"(4)" }, sheets.Select(s => s.SheetName));
            Assert.Equal("East West", Text(sheets[1], 8, 1) + " " + Text(sheets[2], 8, 1));
            // each drain's elements from the discharge up, two a page, the junction named by the side taken
            Assert.Equal("Discharge,Pipe,Elbow,Pipe,(Leg) Junction,Pipe,East,", string.Join(",", sheets.Skip(3).Take(4).SelectMany(s => new[] { Text(s, 11, 1), Text(s, 12, 1) })));
            Assert.Equal("Discharge,Pipe,Elbow,Pipe,(Branch) Junction,Reducer,West,", string.Join(",", sheets.Skip(7).SelectMany(s => new[] { Text(s, 11, 1), Text(s, 12, 1) })));

            // A template that is missing makes the call return false straight away and sets a
            // status message.
            Assert.False(p.BuildExcelReportAsyn("/nonexistent/template.xls", sTo, false));
            Assert.StartsWith("Cannot find template", Report.cExcelReport.CurStatus);
        }
    }
}
