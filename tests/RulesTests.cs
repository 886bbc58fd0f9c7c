/*
 * Checks the value rules and the hydraulic formulas directly with known numbers, then checks how a
 * calculated Model project keeps its heights, flows, labels and imbalance in step. Library lookups
 * are checked too: entries found by diameter within a tolerance, or created once by name and then
 * found again. The last group checks the library tables' handling of duplicate keys and the errors
 * that are logged for inconsistent or missing data. Each project test calls Model.Project, so
 * edits do not carry from one test to another, while library entries made here stay in the shared
 * library.
 */
using System;
using System.Collections;
using MathEngine;
using Sys;
using Sys.Enums;
using Sys.U;
using Xunit;

namespace Tests
{
    public class RulesTests
    {
        [Fact]
        public void RangeChecksRejectOutOfRangeValuesAndRaiseOnRequest()
        {
            // 32 is accepted and 31.99 just below it is not. A value at the upper end of 215, or
            // NaN, is also rejected.
            Assert.False(U.CheckTemperature(EErrRule.eIgnore, 31.99));
            Assert.True(U.CheckTemperature(EErrRule.eIgnore, 32));
            Assert.False(U.CheckTemperature(EErrRule.eIgnore, 215));
            Assert.False(U.CheckTemperature(EErrRule.eIgnore, double.NaN));
            Assert.False(U.CheckDiameter(0.000001));
            Assert.False(U.CheckDiameter(double.PositiveInfinity));
            Assert.True(U.CheckDiameter(0.5));
            Assert.False(U.CheckQ(0));
            Assert.False(U.CheckQ(double.NaN));
            Assert.False(U.CheckLength(-1));
            Assert.False(U.CheckSpeed(double.PositiveInfinity));
            Assert.False(U.CheckMaterial(Lib.cMaterial.oNull));
            // With eRaiseError, a failed check throws, and the rule's text is in the message,
            // where the other overloads only return false.
            Exception e = Assert.Throws<Exception>(() => U.CheckDiameter(EErrRule.eRaiseError, -1));
            Assert.Contains("diameter is too small", e.Message);
        }

        [Fact]
        public void UnitsConvertAndVelocityFollowsTheArea()
        {
            Assert.Equal(6, gMathEngine.FeetToInches(0.5));
            Assert.Equal(0.25, gMathEngine.InchesToFeet(3));
            // With both arguments 1 the velocity is 1 / (π × 1² / 4) = 4 / π.
            Assert.Equal(4 / Math.PI, gMathEngine.CalculateVelocity(1, 1), 12);
            // A height drop of 7 − 3 = 4 over a run of 3 gives a length of √(3² + 4²) = 5. A
            // negative run fails the check.
            var r = new cRange { rHeight_In = 7, rHeight_Out = 3, rDX = 3 };
            Assert.Equal(4, r.rHeight_Diff);
            Assert.Equal(5, r.rLength);
            Assert.True(r.CheckAll(EErrRule.eIgnore));
            r.rDX = -1;
            Assert.False(r.CheckAll(EErrRule.eIgnore));
        }

        [Fact]
        public void FrictionFactorIsLaminarThenColebrookThenRoughOnly()
        {
            // At a Reynolds number of 1000 the flow is laminar, so f = 64 / 1000 = 0.064.
            Assert.Equal(64.0 / 1000, gEngine.Calculate_FrictionFactor(1000, 0.5, 0.0001));
            double f = gEngine.Calculate_FrictionFactor(100000, 0.5, 0.0001);
            // At a Reynolds number of 100000, the f that comes back must satisfy the Colebrook
            // equation to within 1e-5 for a roughness of 0.0001 and a diameter of 0.5.
            Assert.True(Math.Abs(1 / Math.Sqrt(f) + 2 * Math.Log10(0.0001 / (3.71 * 0.5) + 2.51 / (100000 * Math.Sqrt(f)))) <= 1e-5);
            Assert.InRange(f, 0.015, 0.025);
            // At a Reynolds number of 2e8 only the roughness counts. With a diameter of 1 and a
            // roughness of 0.001, f = (1.14 − 0.869 ln 0.001)^-2.
            Assert.Equal(Math.Pow(1.14 - 0.869 * Math.Log(0.001), -2), gEngine.Calculate_FrictionFactor(2e8, 1, 0.001), 12);
            // A relative roughness as large as 0.1 makes the calculation throw.
            Assert.Throws<Exception>(() => gEngine.Calculate_FrictionFactor(1e5, 1, 0.1));
            // The area of a diameter of 2 is π × 2² / 4 = π. The Reynolds number 2 × 0.5 / 0.25 =
            // 4.
            Assert.Equal(Math.PI, gEngine.Calculate_Square(2), 12);
            Assert.Equal(2 * 0.5 / 0.25, gEngine.Calculate_Re(2, 0.5, 0.25));
        }

        [Fact]
        public void JunctionMergesFlowsAndPutsTheBranchSecond()
        {
            Prj.cProject p = Model.Project();
            p.CalculateAll();
            var j = (Prj.cJunction)p.BuildArrOfAllElements()[4];
            Assert.IsType<Prj.cReducer>(j.oBranch);
            Assert.IsType<Prj.cPipe>(j.oElem_In);
            // The junction's outflow is the sum of the leg and branch inflows.
            Assert.Equal(j.rQleg_In + j.rQbranch_In, j.rQleg_Out, 12);
            Assert.True(j.rKleg > 0 && j.rKbranch > 0);
            // equal leg and branch: a branch share above 0.4 takes the neighbourhood factor 0.55
            double r = j.rQbranch_In / j.rQleg_Out, t1 = r * r;
            Assert.Equal(0.55 * (1 + t1 - 2 * (1 - r) * (1 - r) - 2 * Math.Cos(Math.PI / 4) * r * r) / t1, j.rKbranch, 9);
            // A junction made under a junction starts with an empty placeholder as its branch.
            var jNew = (Prj.cJunction)j.CreateChild("Junction");
            Assert.Equal("(Branch) Empty", jNew.oBranch.sName);
        }

        [Fact]
        public void BranchHeightMovesTheLegOutletAndKeepsItsInlet()
        {
            ArrayList all = Model.Project().BuildArrOfAllElements();
            var leg = (Prj.cPipe)all[5];
            ((Prj.cRoofDrain)all[8]).rHeight_In_GUI = 11;
            Assert.Equal(11, ((Prj.cJunction)all[4]).rHeight_Out);
            Assert.Equal(12, leg.rHeight_In);
            Assert.Equal(11, leg.rHeight_Out);
        }

        [Fact]
        public void HorizontalPipeTurnedVerticalDropsByItsRun()
        {
            ArrayList all = Model.Project().BuildArrOfAllElements();
            var pipe = (Prj.cPipe)all[3];
            // raising a horizontal pipe raises the elements at both its ends
            pipe.rHeight_Diff_GUI = 5;
            Assert.Equal(15, ((Prj.cJunction)all[4]).rHeight_Out);
            Assert.Equal(15, ((Prj.cElbow)all[2]).rHeight_In);
            pipe.rHeight_Diff_GUI = -5;
            pipe.eOrientation = EOrientation.eVertical;
            // After the height change is undone and the pipe is turned vertical, its 20 run
            // becomes the drop from an inlet of 30 to an outlet of 10, and the run becomes 0.
            Assert.Equal(30, pipe.rHeight_In);
            Assert.Equal(10, pipe.rHeight_Out);
            Assert.Equal(0, pipe.rDX);
        }

        [Fact]
        public void TreeLabelsShowHeightAndSizeByTheirOwnSettings()
        {
            ArrayList all = Model.Project().BuildArrOfAllElements();
            var el = (Prj.cElbow)all[2]; var red = (Prj.cReducer)all[7];
            Prj.cRoot root = Prj.cProject.oRoot;
            try
            {
                // The flags live on the shared project root, and finally turns both back on so
                // that other tests see full labels.
                root.bIsDisplayHeightPrfx = true; root.bIsDisplayDiameterPrfx = false;
                Assert.Equal("(H=10) " + el.sName, el.sDisplayName);
                Assert.Equal("(H=10) " + red.sName, red.sDisplayName);
                root.bIsDisplayHeightPrfx = false; root.bIsDisplayDiameterPrfx = true;
                Assert.Equal("(6) " + el.sName, el.sDisplayName);
                // A 0.5 diameter is shown as 6 inches. A reducer shows its inlet and outlet sizes
                // as "6x6".
                Assert.Equal("6x6 " + red.sName, red.sDisplayName);
            }
            finally { root.bIsDisplayHeightPrfx = true; root.bIsDisplayDiameterPrfx = true; }
        }

        [Fact]
        public void ImbalanceIsTheSpreadOfResidualHeadsAndMarksMinAndMax()
        {
            Prj.cProject p = Model.Project();
            p.CalculateAll();
            ArrayList all = p.BuildArrOfAllElements();
            var d = (Prj.cDischarge)all[0]; var rd1 = (Prj.cRoofDrain)all[6]; var rd2 = (Prj.cRoofDrain)all[8];
            Assert.Equal(Math.Abs(rd1.rResidualHead - rd2.rResidualHead), d.rImbalance, 9);
            Assert.Equal(rd1.rResidualHead > rd2.rResidualHead ? "max" : "min", rd1.sMinMaxMarker);
            Assert.Equal(rd1.rResidualHead > rd2.rResidualHead ? "min" : "max", rd2.sMinMaxMarker);
            // the plain list view lists them as well, a column a field
            var lv = new System.Windows.Forms.ListView();
            // Builds one item per drain with a column for each field of the interface. Every item
            // must fill every column.
            A.GUIAttribute.PopulateListViewColumnWide(lv, new[] { rd1, rd2 }, typeof(Prj.IImbalaceGUI));
            Assert.Equal(2, lv.Items.Count);
            Assert.Equal(lv.Columns.Count, lv.Items[0].SubItems.Count);
        }

        [Fact]
        public void LibraryLookupsFindByDiameterOrCreateByName()
        {
            // 0.5004 is close enough to the 0.5 drain to find it, and 0.51 is not, which returns
            // oNull.
            Assert.Same(Model.oDrain, Lib.cRoofDrain.FindLibElByDiameter(0.5004));
            Assert.Same(Lib.cRoofDrain.oNull, Lib.cRoofDrain.FindLibElByDiameter(0.51));
            Assert.Same(Model.oPipe, Lib.cPipe.FindLibElByInnerDiameter(0.48));
            Assert.Same(Model.oPipe, Lib.cPipe.FindOrCreateNewByDisplName(Model.oPipe.sDisplayName));
            Lib.cNominalSize s = Lib.cNominalSize.FindOrCreateNew(0.5);
            // 0.500001 is counted as the existing 0.5 size. 0.71 adds exactly one new size to the
            // root.
            Assert.Same(s, Lib.cNominalSize.FindOrCreateNew(0.500001));
            int n = Lib.cNominalSize.oRoot.iChildCount;
            Lib.cNominalSize s2 = Lib.cNominalSize.FindOrCreateNew(0.71);
            Assert.Equal(n + 1, Lib.cNominalSize.oRoot.iChildCount);
            Assert.Same(Lib.cMaterial.FindOrCreateNew("PVC"), Lib.cMaterial.FindOrCreateNew("PVC"));
            // a name the library lacks is created once, then found again
            Assert.Same(Lib.cReducer.FindOrCreateNewByDisplName("R9"), Lib.cReducer.FindOrCreateNewByDisplName("R9"));
            Assert.Same(Lib.cJunction.FindOrCreateNewByDisplName("J9"), Lib.cJunction.FindOrCreateNewByDisplName("J9"));
            Assert.Same(Lib.cPipe.FindOrCreateNewByDisplName("P9"), Lib.cPipe.FindOrCreateNewByDisplName("P9"));
        }

        [Fact]
        public void LibraryTablesTakeRepeatedAndFreedValues()
        {
            // an angle already held is logged once and replaced by a placeholder; a changed angle frees its old value
            var a1 = new Lib.cNominalAngle(12.5);
            AError.oErrList.ClearAll();
            var a2 = new Lib.cNominalAngle(12.5);
            var a3 = new Lib.cNominalAngle(12.5, EDBPersistance.eFalse);
            // Exactly the two duplicates are logged, whether or not they are stored. Each
            // duplicate takes a distinct negative angle as its placeholder.
            Assert.Equal(2, AError.oErrList.iErrorCount);
            Assert.True(a2.rAngle < 0 && a3.rAngle < 0 && a2.rAngle != a3.rAngle);
            a1.rAngle = 13.5;
            // Once a1 has moved to 13.5, 12.5 is free again and is taken without a new error.
            Assert.Equal(12.5, new Lib.cNominalAngle(12.5).rAngle);
            Assert.Equal(2, AError.oErrList.iErrorCount);

            // New Zip Code twice; the root with no zip code chosen refuses its PK in colour
            var zips = (Sys.GUI.ICreateChild)Lib.cZipCode.oRoot;
            Assert.NotSame(zips.CreateChild(null), zips.CreateChild(null));
            // Reading the key while the root has no zip code chosen throws cExceptionColor.
            Assert.Throws<A.cExceptionColor>(() => Lib.cZipCode.oRoot.iItemPK);

            // a junction's wall thickness is its own; missing inner diameters are reported by name
            var j = new Lib.cJunction("J0") { rDiam_Leg = 0.5, rDiam_Branch = 0.5, rAngle = 45 };
            j.rWallThickness_Branch = 0.01;
            // Setting the branch wall thickness leaves the leg's at 0, and also leaves the
            // thickness of the other library junction at 0.
            Assert.Equal(0, j.rWallThickness_Leg);
            Assert.Equal(0, Model.oJunction.rWallThickness_Branch);
            // J0 has no inner diameters, so the check fails and names both fields in the log.
            Assert.False(j.CheckAll(EErrRule.eIgnore));
            Assert.Contains("Leg Inner Diameter", j.sErrorLog);
            Assert.Contains("Branch Inner Diameter", j.sErrorLog);
        }

        [Fact]
        public void BranchMustMatchTheJunctionsBranchAndMissingLibraryElementsAreReported()
        {
            ArrayList all = Model.Project().BuildArrOfAllElements();
            var j = (Prj.cJunction)all[4]; var red = (Prj.cReducer)all[7]; var rd = (Prj.cRoofDrain)all[8];
            // The new junction's branch inner diameter is 0.4, which does not match the 0.48 of
            // the reducer, so the reducer's check names the downstream junction branch.
            j.sLibElemName = new Lib.cJunction("J64") { rDiam_Leg = 0.5, rDiam_Branch = 0.5, rDiam_Leg_Inner = 0.48, rDiam_Branch_Inner = 0.4, rAngle = 45 }.sDisplayName;
            Assert.False(red.CheckAll(EErrRule.eAddError));
            Assert.Contains("Downstream Junction Branch", red.sErrorLog);

            // Without a library element, the drain shows a diameter of 0 and fails its check with
            // the condition written in the log.
            rd.oLibElem = null;
            Assert.Equal(0, rd.rDiameterGUI);
            Assert.False(rd.CheckAll(EErrRule.eAddError));
            Assert.Contains("m_oLibElem == null", rd.sErrorLog);
        }
    }
}
