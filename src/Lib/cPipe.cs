/*
 * Holds the library catalogue of pipe, roof drain and elbow types, plus tree nodes that group
 * pipes, roof drains and reducers under the library root. Each element class keeps a static root
 * and a hidden placeholder element with key 0. InitAll builds both together on the first read of
 * oRoot or oNull, and every constructor passes that root to its base. Diameters are held in feet
 * as nominal-size objects and shown or stored in inches. Lookups by name, display name or diameter
 * scan the root. CheckAll and the GUI getters run diameter, wall-thickness and angle checks, and
 * cPipe turns a project pipe's flow into a loss coefficient.
 */
using System;
using System.Collections.Generic;
using A;
using Sys;
using Sys.Enums;
using Sys.GUI;
using Sys.Base;
using Sys.U;
using Prj;

namespace Lib {
  /// <summary>
  /// Tree node for pipe library elements. The base receives the library root as parent, cPipe as
  /// child type, the node name and EDBPersistance.eFalse, and CreateChild backs the menu action
  /// that adds a pipe.
  /// </summary>
  public class cPipeRoot : AEnum, ICreateChild {
    public const string S_ROOT_NAME = "Pipes";
    public const string S_NEW_ITEM_NAME = "New Pipe";

    //-------------------------------------------------------------------------------------------
    public cPipeRoot()
      : base(cLibrary.oRoot, typeof(cPipe), S_ROOT_NAME, EDBPersistance.eFalse) {
    }
    //-------------------------------------------------------------------------------------------

    #region ICreateChild Members

    public bool bHasMultiplyChildType { get { return true; } }
    public bool bCanCreateChild { get { return true; } }

    /// <summary>
    /// Text of the add-child menu entry, which is also the name every new pipe starts with.
    /// </summary>
    public string sMenuName { get { return S_NEW_ITEM_NAME; } }
    public AChild CreateChild(string zsMenuName) {
      // Each call builds a new pipe named S_NEW_ITEM_NAME, so repeated calls give several pipes
      // with the same name. A by-name lookup then returns whichever of them it meets first in the
      // root.
      return new cPipe(S_NEW_ITEM_NAME);
    }
    #endregion
  }//cPipeRoot


  /// <summary>
  /// Same pattern as cPipeRoot, with cRoofDrain as the child type and its own node and menu names.
  /// </summary>
  public class cRoofDrainRoot : AEnum, ICreateChild {
    public const string S_ROOT_NAME = "Roof Drains";
    public const string S_NEW_ITEM_NAME = "New RoofDrain";

    //-------------------------------------------------------------------------------------------
    public cRoofDrainRoot()
      : base(cLibrary.oRoot, typeof(cRoofDrain), S_ROOT_NAME, EDBPersistance.eFalse) {
    }
    //-------------------------------------------------------------------------------------------

    #region ICreateChild Members

    public bool bHasMultiplyChildType { get { return true; } }
    public bool bCanCreateChild { get { return true; } }

    public string sMenuName { get { return S_NEW_ITEM_NAME; } }
    public AChild CreateChild(string zsMenuName) {
      // Every new drain starts with the menu text as its name, and no diameter is chosen yet.
      return new cRoofDrain(S_NEW_ITEM_NAME);
    }
    #endregion
  }//cRoofDrainRoot


  /// <summary>
  /// Same pattern again, for reducers. Only the child type and the texts differ.
  /// </summary>
  public class cReducerRoot : AEnum, ICreateChild {
    public const string S_ROOT_NAME = "Reducers";
    public const string S_NEW_ITEM_NAME = "New Reducer";

    //-------------------------------------------------------------------------------------------
    public cReducerRoot()
      : base(cLibrary.oRoot, typeof(cReducer), S_ROOT_NAME, EDBPersistance.eFalse) {
    }
    //-------------------------------------------------------------------------------------------

    #region ICreateChild Members

    public bool bHasMultiplyChildType { get { return true; } }
    public bool bCanCreateChild { get { return true; } }

    public string sMenuName { get { return S_NEW_ITEM_NAME; } }
    public AChild CreateChild(string zsMenuName) {
      return new cReducer(S_NEW_ITEM_NAME);
    }
    #endregion
  }//cReducerRoot

  /// <summary>
  /// Supplies the two strings true and false, in that order, through a static enumerable that all
  /// callers share.
  /// </summary>
  public class cBool {
    private static string[] s_oRoot = new string[] { "true", "false" };

    //------------------------------------------------------------------------------------------------------------
    public static System.Collections.IEnumerable oRoot { get { return s_oRoot; } }
    //------------------------------------------------------------------------------------------------------------

  }



  //---------------------------------------------------------------------------------------------------
  //---------------------------------------------------------------------------------------------------
  [A.DBTableAttribute("tbl_RoofDrain")]
  public class cRoofDrain : ALibElem {
    /// <summary>
    /// Built on first access by InitAll together with s_oNull. The oRoot and oNull getters both
    /// test only this field.
    /// </summary>
    private static cRoofDrainRoot s_oRoot;
    private static cRoofDrain s_oNull;

    //--------------------------------------------------------------------------------------------
    public static cRoofDrainRoot oRoot { get { if(s_oRoot == null) InitAll(); return s_oRoot; } }
    /// <summary>
    /// Tests s_oRoot rather than s_oNull, so a single InitAll run fills both fields before either
    /// getter returns.
    /// </summary>
    public static cRoofDrain oNull { get { if(s_oRoot == null) InitAll(); return s_oNull; } }
    //--------------------------------------------------------------------------------------------
    public static cRoofDrain FindOrCreateNew(string zsName) {
      // Linear scan with exact, case-sensitive name equality. The first match is returned, and if
      // nothing matches a new drain with that name is built.
      foreach(cRoofDrain oEl in oRoot) {
        if(oEl.sName == zsName) return oEl;
      }//foreach
      //Not Found create new
      return new cRoofDrain(zsName);
    }
    //--------------------------------------------------------------------------------------------
    public static cRoofDrain FindOrCreateNewByDisplName(string zsDisplayName) {
      foreach(cRoofDrain oEl in oRoot) {
        // An element an earlier miss created has the looked-up text as its name.
        if(oEl.sDisplayName == zsDisplayName || oEl.sName == zsDisplayName) return oEl;
      }//foreach
      //Not Found create new
      return new cRoofDrain(zsDisplayName);
    }
    //--------------------------------------------------------------------------------------------
    public static void InitAll() {
      // The root must be assigned before the placeholder is built. The lookup and the constructor
      // both read oRoot, and while s_oRoot is still null that getter would re-enter InitAll
      // without end.
      if(s_oRoot == null) {
        s_oRoot = new cRoofDrainRoot();
        // Creates the placeholder named sNULL_NAME when no existing element has that display name
        // or name.
        s_oNull = cRoofDrain.FindOrCreateNewByDisplName(ALibElem.sNULL_NAME);
        s_oNull.iPK = 0;// hardcoded for now in DB as well
        // Hidden flag set on the placeholder. FindLibElByDiameter still hands it back whenever no
        // diameter matches.
        s_oNull.bIsHidden = true;
      }
    }
    //--------------------------------------------------------------------------------------------
    public static cRoofDrain FindLibElByDiameter(double zrDiam) {
      // Matches the nominal diameter in feet within 0.001 ft, about 0.012 inch. For example, 0.25
      // matches a stored 0.2505 but not 0.252. The first match wins, and a miss yields oNull
      // instead of null.
      foreach(cRoofDrain oEl in oRoot) {
        if(Math.Abs(oEl.rDiameter - zrDiam) < 0.001) return oEl;
      }//foreach
      return cRoofDrain.oNull;
    }

    //--------------------------------------------------------------------------------------------

    private cNominalSize m_rDiameter = cNominalSize.oNull;
    /// <summary>
    /// Length is a cSize whose value rLength overwrites in place, whereas the inner-diameter setter
    /// swaps in a new cSize each time.
    /// </summary>
    private cSize m_rLength = new cSize(0);
    private cSize m_rDiam_Inner = new cSize(0);
    /// <summary>
    /// Maximum flow rate kept as a plain number with no size object and no check in this class.
    /// </summary>
    private double m_rMaxFlowRate = 0;

    //---------------------------------------------------------------------------------------------
    public cRoofDrain() : base(oRoot, "New RoofDrain") { }
    /// <summary>
    /// Passing oRoot to the base triggers InitAll on the first construction of any roof drain.
    /// </summary>
    public cRoofDrain(string zsName) : base(oRoot, zsName) { }
    //---------------------------------------------------------------------------------------------
    public override string sDisplayName {
      get {
        // Diameter in inches to at most four significant digits, followed directly by the name
        // with no separator. A 0.25 ft drain named Std shows as 3Std, and
        // FindOrCreateNewByDisplName must be given exactly that text.
        return (rDiameter * 12.0).ToString("G4") + base.sName;
      }
    }
    //---------------------------------------------------------------------------------------------
    public double rDiam_Inner { get { return m_rDiam_Inner.rValue; } set { m_rDiam_Inner = new cSize(value); } }

    /// <summary>
    /// Database column in inches. The setter converts to feet and stores through rDiam_Inner, which
    /// replaces the cSize.
    /// </summary>
    [A.DBAttribute("Diameter_Inner")]
    public double rInnerDiam_DB {
      get {
        return gMathEngine.FeetToInches(m_rDiam_Inner.rValue);
      }
      set {
        double rDiamInch = value;
        double rDiamFeet = gMathEngine.InchesToFeet(rDiamInch);
        this.rDiam_Inner = rDiamFeet;
      }
    }
    /// <summary>
    /// Read-only GUI field in inches. Before returning, the getter runs the inner-diameter check
    /// and the wall-thickness check with eRaise, passing both diameters converted to inches.
    /// </summary>
    [A.GUIAttribute("Inner Diameter (inches)", A.EControl.eTextBoxReadOnly)]
    public double rInnerDiam_GUI {
      get {
        double rBack = gMathEngine.FeetToInches(m_rDiam_Inner.rValue);
        double rDiameter = gMathEngine.FeetToInches(m_rDiameter.rValue);
        //check for errors
        xxCheckDiameter("Inner Diameter In", EColorExceptioRule.eRaise, rBack);
        xxCheckWallThickness("Wall Thickness", EColorExceptioRule.eRaise, rBack, rDiameter);
        return rBack;
      }
      set {
        double rDiamInch = value;
        double rDiamFeet = gMathEngine.InchesToFeet(rDiamInch);
        this.rDiam_Inner = rDiamFeet;
      }
    }
    //---------------------------------------------------------------------------------------------
    public cNominalSize oDiam_In { get { return m_rDiameter; } set { m_rDiameter = value; } }
    /// <summary>
    /// oDiam_In and oDiam_Out share one nominal-size field, so a drain has one diameter at both
    /// ends. Setting either one changes both.
    /// </summary>
    public cNominalSize oDiam_Out { get { return m_rDiameter; } set { m_rDiameter = value; } }
    /// <summary>
    /// Setters taking a number store the object that cNominalSize.FindOrCreateNew returns for it,
    /// not the raw value.
    /// </summary>
    public override double rDiam_In { get { return m_rDiameter.rValue; } set { m_rDiameter = cNominalSize.FindOrCreateNew(value); } }
    public override double rDiam_Out { get { return m_rDiameter.rValue; } set { m_rDiameter = cNominalSize.FindOrCreateNew(value); } }

    public override double rDiamIn_Inner {
      get {
        return rDiam_Inner;
      }
    }
    /// <summary>
    /// Inlet and outlet inner diameters both report the single stored inner diameter.
    /// </summary>
    public override double rDiamOut_Inner {
      get {
        return rDiam_Inner;
      }
    }

    //---------------------------------------------------------------------------------------------
    //the diameter does not have to be the nominal size according to design standards but in most
    //cases it is best to use it. Better still select a pipe where the inner radius is the correct
    //size
    public double rDiameter {
      get {
        return m_rDiameter.rValue;
      }
      set {
        m_rDiameter = cNominalSize.FindOrCreateNew(value);
      }
    }
    /// <summary>
    /// Stored in inches (feet × 12) and divided by 12 on load, so 6 in the column becomes a 0.5 ft
    /// nominal size.
    /// </summary>
    [A.DBAttribute("Diameter_FK")]
    public double rDiameter_DB {
      get {
        return (m_rDiameter.rValue * 12.0);
      }
      set {
        m_rDiameter = cNominalSize.FindOrCreateNew(value / 12.0);
      }
    }
    /// <summary>
    /// Combo box over cNominalSize values shown in inches. The getter runs the diameter check in
    /// inches with eRaise before returning.
    /// </summary>
    [A.GUIAttribute("Diameter (inches)", A.EControl.eComboBox, typeof(cNominalSize))]
    public double rDiameterGUI {
      get {
        xxCheckDiameter(EColorExceptioRule.eRaise, rDiameter * 12.0);
        return m_rDiameter.rValue * 12.0;
      }
      set {
        m_rDiameter = cNominalSize.FindOrCreateNew(value / 12.0);
      }
    }

    //---------------------------------------------------------------------------------------------
    [A.DBAttribute("MaxFlowRate")]
    [A.GUIAttribute("Max Flowrate (cfs)")]
    public double rMaxflowRate {
      get {
        return m_rMaxFlowRate;
      }
      set {
        m_rMaxFlowRate = value;
      }
    }
    //---------------------------------------------------------------------------------------------
    [A.GUIAttribute("Length (ft)")]
    [A.DBAttribute("Length")]
    public double rLength {
      get {
        return m_rLength.rValue;
      }
      set {
        m_rLength.rValue = value;
      }
    }
    //---------------------------------------------------------------------------------------------
    public cSize oLength {
      get {
        return m_rLength;
      }
      set {
        m_rLength = value;
      }
    }

    //---------------------------------------------------------------------------------------------
    public override bool CheckAll(EErrRule zeErrRule) {
      // Clears the log and resets both status fields first, so a failure from an earlier run does
      // not carry into this one.
      try {
        m_sErrorLog = "";
        m_eCnfgStatus = EStatus.eOK;
        m_eCalStatus = EStatus.eOK;

        // Base checks run first. The checks below use eIgnore and can only turn the combined
        // result false.
        bool bCnfgOK = base.CheckAll(zeErrRule);
        //check diameter to see if exists
        if(!xxCheckDiameter(EColorExceptioRule.eIgnore, rDiameter * 12.0)) bCnfgOK = false;
        if(!xxCheckWallThickness(EColorExceptioRule.eIgnore, rDiam_Inner, rDiameter)) bCnfgOK = false;

        // Only the configuration status follows the result. The calculation status keeps the eOK
        // set above.
        this.eCnfgStatus = bCnfgOK ? EStatus.eOK : EStatus.eError;
        return bCnfgOK;
      } catch(Exception oExc) {
        this.eCnfgStatus = EStatus.eError; // I assume internal errors are due to configuration
        this.eCalStatus = EStatus.eError;
        string sLog = "**** INTERNAL ERROR ****\r\n Non Handle exception in Check All of object :"
          + this.GetInfo() + " Raw Reason: " + oExc.Message;
        xxAdddErrorToLog(sLog);
        Sys.g.AddError(sLog, oExc);
        return false;
      }
    }

  }//cRoofDrain

  //--------------------------------------------------------------------------------------------
  //---------------------------------------------------------------------------------------------------
  //---------------------------------------------------------------------------------------------------
  [A.DBTableAttribute("tbl_Pipe")]
  public class cPipe : ALibElem {
    private static cPipe s_oNull;
    private static cPipeRoot s_oRoot;

    //--------------------------------------------------------------------------------------------
    public static cPipeRoot oRoot { get { if(s_oRoot == null) InitAll(); return s_oRoot; } }
    /// <summary>
    /// Same lazy pattern as the roof drain: testing the root alone means one InitAll call supplies
    /// both.
    /// </summary>
    public static cPipe oNull { get { if(s_oRoot == null) InitAll(); return s_oNull; } }
    //--------------------------------------------------------------------------------------------
    public static cPipe FindOrCreateNew(string zsName) {
      // Exact-name linear scan that returns the first hit, or builds a new pipe with that name.
      foreach(cPipe oEl in oRoot) {
        if(oEl.sName == zsName) return oEl;
      }//foreach
      //Not Found create new
      return new cPipe(zsName);
    }
    //--------------------------------------------------------------------------------------------
    public static cPipe FindOrCreateNewByDisplName(string zsDisplayName) {
      foreach(cPipe oEl in oRoot) {
        // An element an earlier miss created has the looked-up text as its name.
        if(oEl.sDisplayName == zsDisplayName || oEl.sName == zsDisplayName) return oEl;
      }//foreach
      //Not Found create new
      return new cPipe(zsDisplayName);
    }
    //--------------------------------------------------------------------------------------------
    public static void InitAll() {
      // s_oRoot is set before the lookup below because the cPipe constructor and the scan both go
      // through oRoot. If the field were still null, that getter would loop back into InitAll.
      if(s_oRoot == null) {
        s_oRoot = new cPipeRoot();
        // Creates the placeholder named sNULL_NAME when neither a display name nor a name matches.
        s_oNull = cPipe.FindOrCreateNewByDisplName(ALibElem.sNULL_NAME);
        //Hardcode the PK. This has to be matches in the DB - neat trick
        s_oNull.iPK = 0;
        s_oNull.bIsHidden = true;
      }
    }
    //--------------------------------------------------------------------------------------------
    public static cPipe FindLibElByNominalDiameter(double zrDiam) {
      // Nominal diameter match in feet within 0.001. The first match wins, and a miss returns
      // oNull.
      foreach(cPipe oEl in oRoot) {
        if(Math.Abs(oEl.rDiameter - zrDiam) < 0.001) return oEl;
      }//foreach
      return cPipe.oNull;
    }
    //--------------------------------------------------------------------------------------------
    public static cPipe FindLibElByInnerDiameter(double zrInnerDiam) {
      // Same scan on the inner diameter, which is not tied to a nominal size. This lets two pipes
      // with equal nominal diameters but different walls be told apart.
      foreach(cPipe oEl in oRoot) {
        if(Math.Abs(oEl.rDiam_Inner - zrInnerDiam) < 0.001) return oEl;
      }//foreach
      return cPipe.oNull;
    }

    //--------------------------------------------------------------------------------------------

    private cNominalSize m_rDiameter = cNominalSize.oNull;
    private cSize m_rDiam_Inner = new cSize(0);//no nominal size!

    //---------------------------------------------------------------------------------------------
    public cPipe() : base(oRoot, "New Pipe") { }
    public cPipe(string zsName) : base(oRoot, zsName) { }
    //---------------------------------------------------------------------------------------------
    public override string sDisplayName {
      get {
        // Diameter in inches in parentheses, two spaces, then the name. A 0.5 ft pipe named PVC
        // reads (6)  PVC, the exact text FindOrCreateNewByDisplName compares against.
        return "(" + (rDiameter * 12.0).ToString("G4") + ")  " + base.sName;
      }
    }

    //---------------------------------------------------------------------------------------------
    //the diameter does not have to be the nominal size according to design standards but in most
    //cases it is best to use it. Better still select a pipe where the inner radius is the correct
    //size
    [A.GUIAttribute("Diameter (inches)", A.EControl.eComboBox, typeof(cNominalSize))]
    public double rDiameterGUI {
      get {
        double rDiameterInch = gMathEngine.FeetToInches(rDiameter);
        xxCheckDiameter(EColorExceptioRule.eRaise, rDiameterInch); //check it exist
        return rDiameterInch;
      }
      // Inches from the combo are converted to feet and mapped to a nominal-size object. What
      // reads back is that object's value.
      set {
        double rDiamInch = value;
        double rDiamFeet = gMathEngine.InchesToFeet(rDiamInch);
        cNominalSize oNewDiameter = cNominalSize.FindOrCreateNew(rDiamFeet);
        m_rDiameter = oNewDiameter;
      }
    }
    public double rDiameter {
      get {
        return m_rDiameter.rValue;
      }
      set {
        cNominalSize oNewDiameter = cNominalSize.FindOrCreateNew(value);
        m_rDiameter = oNewDiameter;
      }
    }
    /// <summary>
    /// Column in inches. On load, 4 becomes 4 / 12 ≈ 0.333 ft before the nominal-size lookup.
    /// </summary>
    [A.DBAttribute("Diameter_FK")]
    public double rDiameter_DB {
      get {
        return (m_rDiameter.rValue * 12.0);
      }
      set {
        cNominalSize oNewDiameter = cNominalSize.FindOrCreateNew(value / 12.0);
        m_rDiameter = oNewDiameter;
      }
    }
    /// <summary>
    /// Inlet and outlet both map to the one nominal diameter, so setting either sets both.
    /// </summary>
    public override double rDiam_In {
      get { return rDiameter; }
      set { rDiameter = value; }
    }
    public override double rDiam_Out {
      get { return rDiameter; }
      set { rDiameter = value; }
    }
    /// <summary>
    /// Both inner diameters read the single inner-diameter field, which has no nominal object.
    /// </summary>
    public override double rDiamIn_Inner { get { return rDiam_Inner; } }
    public override double rDiamOut_Inner { get { return rDiam_Inner; } }
    public double rDiam_Inner { get { return m_rDiam_Inner.rValue; } set { m_rDiam_Inner = new cSize(value); } }

    [A.DBAttribute("Diameter_Inner")]
    public double rInnerDiam_DB {
      get {
        return gMathEngine.FeetToInches(m_rDiam_Inner.rValue);
      }
      set {
        double rDiamInch = value;
        double rDiamFeet = gMathEngine.InchesToFeet(rDiamInch);
        this.rDiam_Inner = rDiamFeet;
      }
    }
    /// <summary>
    /// Read-only inch value. The getter checks the inner diameter and the wall thickness against
    /// the nominal diameter, both in inches, with eRaise.
    /// </summary>
    [A.GUIAttribute("Inner Diameter (inches)", A.EControl.eTextBoxReadOnly)]
    public double rInnerDiam_GUI {
      get {
        double rBack = gMathEngine.FeetToInches(m_rDiam_Inner.rValue);
        double rDiameter = gMathEngine.FeetToInches(m_rDiameter.rValue);
        //check for errors
        xxCheckDiameter("Inner Diameter In", EColorExceptioRule.eRaise, rBack);
        xxCheckWallThickness("Wall Thickness", EColorExceptioRule.eRaise, rBack, rDiameter);
        return rBack;
      }
      set {
        double rDiamInch = value;
        double rDiamFeet = gMathEngine.InchesToFeet(rDiamInch);
        this.rDiam_Inner = rDiamFeet;
      }
    }
    //---------------------------------------------------------------------------------------------
    public override double rK {
      get {
        return base.rK;
      }
      set {
        base.rK = value;
      }
    }
    /// <summary>
    /// The GUI getter runs the K check with eRaise, then returns the same value that rK holds.
    /// </summary>
    public override double rK_GUI {
      get {
        xxCheck_K(EColorExceptioRule.eRaise);
        return this.rK;
      }
      set {
        this.rK = value;
      }
    }

    //---------------------------------------------------------------------------------------------
    public override double Calculate_FrictionFactor_K(ABasicPiping zoBasicEl) {
      // The element must be a Prj.cPipe. Any other type fails the cast, is logged in the catch,
      // and yields NaN.
      try {
        Prj.cPipe oMeBasic = (Prj.cPipe)zoBasicEl;
        // The configuration status is reset to eOK and then lowered by any failing check. The
        // calculation status is never reset here and is only set to error.
        oMeBasic.eCnfgStatus = EStatus.eOK;

        // Library diameters plus the element's length and material decide the configuration
        // status. The flow check below decides the calculation status.
        if(!U.CheckLibElem(oMeBasic, this)) oMeBasic.eCnfgStatus = EStatus.eError;
        if(!U.CheckDiameter(rDiam_In)) oMeBasic.eCnfgStatus = EStatus.eError;
        if(!U.CheckDiameter(rDiam_Out)) oMeBasic.eCnfgStatus = EStatus.eError;
        if(!U.CheckDiameter(rDiam_Inner)) oMeBasic.eCnfgStatus = EStatus.eError;
        if(!U.CheckLength(oMeBasic.rLength)) oMeBasic.eCnfgStatus = EStatus.eError;
        if(!U.CheckMaterial(oMeBasic.oMaterial)) oMeBasic.eCnfgStatus = EStatus.eError;
        // A bad flow returns NaN whatever the configuration status. A good flow with a
        // configuration error also returns NaN but leaves the calculation status untouched.
        if(!U.CheckQ(oMeBasic.rQ)) oMeBasic.eCalStatus = EStatus.eError;
        else if(oMeBasic.eCnfgStatus == EStatus.eOK) {
          double rSpeed = oMeBasic.rV_In;
          // Uses the project element's inlet inner diameter, not this library pipe's, for both the
          // Reynolds number and the L/D ratio.
          double rPipeDiameter = oMeBasic.rDiam_In_Inner;
          double rLength = oMeBasic.rLength;
          double rVis = oMeBasic.oProject.rViscosity;
          double rRoughness = oMeBasic.oMaterial.rRoughness;
          // Reynolds number from velocity, diameter and project viscosity, then a friction factor
          // from that number, the diameter and the material roughness.
          double rRe = MathEngine.gEngine.Calculate_Re(rSpeed, rPipeDiameter, rVis);
          double rFactor = MathEngine.gEngine.Calculate_FrictionFactor(rRe, rPipeDiameter, rRoughness);
          // Loss coefficient K = f L / D. With f = 0.02, a 100 ft run and a 0.5 ft bore, K = 0.02
          // × 100 / 0.5 = 4.
          return rFactor * rLength / rPipeDiameter;
        }
        return double.NaN;
      } catch(Exception e) {
        // The catch logs to the global error list and sets no status, unlike CheckAll.
        Sys.g.AddError("Cannot calculate Friction for Pipe : " + zoBasicEl.GetInfo() + "\r\n Raw Reason:", e);
        return double.NaN;
      }
    }
    //----------------------------------------------------------------------------------------------
    public cPipe oNextSize() {
      // Next pipe in the root's child order, as given by the base sibling call and cast to cPipe.
      return (cPipe)base.oNextSibling();
    }
    //----------------------------------------------------------------------------------------------
    public cPipe oPrevSize() {
      // Previous pipe, counterpart of oNextSize.
      return (cPipe)base.oPrevSibling();
    }

    //---------------------------------------------------------------------------------------------
    public override bool CheckAll(EErrRule zeErrRule) {
      // Same sequence as the roof drain's CheckAll: reset, base checks, then the diameter and
      // wall-thickness checks.
      try {
        m_sErrorLog = "";
        m_eCnfgStatus = EStatus.eOK;
        m_eCalStatus = EStatus.eOK;

        bool bCnfgOK = base.CheckAll(zeErrRule);
        //check diameter to see if exists
        if(!xxCheckDiameter(EColorExceptioRule.eIgnore, rDiameter * 12.0)) bCnfgOK = false;
        // Wall thickness is judged from the inner and nominal diameters, both passed in feet.
        if(!xxCheckWallThickness(EColorExceptioRule.eIgnore, rDiam_Inner, rDiameter)) bCnfgOK = false;

        this.eCnfgStatus = bCnfgOK ? EStatus.eOK : EStatus.eError;
        return bCnfgOK;
      } catch(Exception oExc) {
        this.eCnfgStatus = EStatus.eError; // I assume internal errors are due to configuration
        this.eCalStatus = EStatus.eError;
        string sLog = "**** INTERNAL ERROR ****\r\n Non Handle exception in Check All of object :"
          + this.GetInfo() + " Raw Reason: " + oExc.Message;
        xxAdddErrorToLog(sLog);
        Sys.g.AddError(sLog, oExc);
        return false;
      }
    }

  }//cPipe


  //---------------------------------------------------------------------------------------------------
  //---------------------------------------------------------------------------------------------------
  [A.DBTableAttribute("tbl_Elbow")]
  public class cElbow : ALibElem {
    /// <summary>
    /// Elbow library element. It keeps its own lazy root and placeholder, a nominal diameter, an
    /// inner diameter, in and out leg lengths and a nominal angle.
    /// </summary>
    private static cElbow s_oNull;
    private static cElbowRoot s_oRoot;

    //--------------------------------------------------------------------------------------------
    public static cElbowRoot oRoot { get { if(s_oRoot == null) InitAll(); return s_oRoot; } }
    public static cElbow oNull { get { if(s_oRoot == null) InitAll(); return s_oNull; } }
    //--------------------------------------------------------------------------------------------
    public static cElbow FindOrCreateNew(string zsName) {
      foreach(cElbow oEl in oRoot) {
        if(oEl.sName == zsName) return oEl;
      }//foreach
      //Not Found create new
      return new cElbow(zsName);
    }
    //--------------------------------------------------------------------------------------------
    public static cElbow FindOrCreateNewByDisplName(string zsDisplayName) {
      foreach(cElbow oEl in oRoot) {
        // An element an earlier miss created has the looked-up text as its name.
        if(oEl.sDisplayName == zsDisplayName || oEl.sName == zsDisplayName) return oEl;
      }//foreach
      //Not Found create new
      return new cElbow(zsDisplayName);
    }
    //--------------------------------------------------------------------------------------------
    public static void InitAll() {
      if(s_oRoot == null) {
        s_oRoot = new cElbowRoot();
        // Unlike for pipes and roof drains, the placeholder is found by name only. Besides key 0
        // and the hidden flag, it also gets angle 0 and K 0.
        s_oNull = cElbow.FindOrCreateNew(ALibElem.sNULL_NAME);
        //Hardcode the PK. This has to be matches in the DB - neat trick
        s_oNull.iPK = 0;
        s_oNull.bIsHidden = true;
        s_oNull.rAngle = 0;
        s_oNull.rK = 0;
      }
    }
    //--------------------------------------------------------------------------------------------
    public static cElbow FindLibElByDiameter(double zrDiam) {
      // Nominal diameter match in feet within 0.001. The first hit is returned, and a miss returns
      // oNull.
      foreach(cElbow oEl in oRoot) {
        if(Math.Abs(oEl.rDiameter - zrDiam) < 0.001) return oEl;
      }//foreach
      return cElbow.oNull;
    }

    //--------------------------------------------------------------------------------------------
    private cSize m_rLen_In = new cSize(0);
    private cSize m_rLen_Out = new cSize(0);
    /// <summary>
    /// Angle is held as the nominal-angle object found by value, starting as cNominalAngle.oNull.
    /// </summary>
    private cNominalAngle m_oAngle = cNominalAngle.oNull;
    private cNominalSize m_rDiameter = cNominalSize.oNull;
    private cSize m_rDiam_Inner = new cSize(0);//no nominal size!

    /******************************************************************************/
    public cElbow() : base(oRoot, "New Elbow") { }
    public cElbow(string zsName) : base(oRoot, zsName) { }
    //-----------------------------------------------------------------------------
    public override string sDisplayName {
      get {
        // Diameter in inches, then the angle in parentheses, two spaces and the name. A 0.5 ft
        // elbow at angle 90 named LR reads 6 (90)  LR.
        return (rDiameter * 12.0).ToString("G4") + " (" + this.rAngle.ToString("G4") + ")  " + base.sName;
      }
    }

    //---------------------------------------------------------------------------------------------
    //the diameter does not have to be the nominal size according to design standards but in most
    //cases it is best to use it. Better still select a pipe where the inner radius is the correct
    //size
    public double rDiameter {
      get {
        return m_rDiameter.rValue;
      }
      set {
        m_rDiameter = cNominalSize.FindOrCreateNew(value);
      }
    }
    [A.DBAttribute("Diameter_FK")]
    public double rDiameter_DB {
      get {
        return (m_rDiameter.rValue * 12.0);
      }
      set {
        m_rDiameter = cNominalSize.FindOrCreateNew(value / 12.0);
      }
    }
    /// <summary>
    /// Combo over nominal sizes in inches. The getter checks that the inch value exists, with
    /// eRaise, before returning it.
    /// </summary>
    [A.GUIAttribute("Diameter (inches)", A.EControl.eComboBox, typeof(cNominalSize))]
    public double rDiameterGUI {
      get {
        double rDiameterInch = gMathEngine.FeetToInches(m_rDiameter.rValue);
        xxCheckDiameter(EColorExceptioRule.eRaise, rDiameterInch); //check it exist
        return rDiameterInch;
      }
      set {
        double rDiamInch = value;
        double rDiamFeet = gMathEngine.InchesToFeet(rDiamInch);
        cNominalSize oNewDiameter = cNominalSize.FindOrCreateNew(rDiamFeet);
        m_rDiameter = oNewDiameter;
      }
    }
    //---------------------------------------------------------------------------------------------
    public override double rDiam_In {
      get { return rDiameter; }
      // Setters write the field directly, so inlet and outlet share one diameter.
      set { m_rDiameter = cNominalSize.FindOrCreateNew(value); }
    }
    public override double rDiam_Out {
      get { return rDiameter; }
      set { m_rDiameter = cNominalSize.FindOrCreateNew(value); }
    }
    public override double rDiamIn_Inner { get { return rDiam_Inner; } }
    public override double rDiamOut_Inner { get { return rDiam_Inner; } }

    //---------------------------------------------------------------------------------------------
    private double rDiam_Inner { get { return m_rDiam_Inner.rValue; } set { m_rDiam_Inner = new cSize(value); } }
    public double rInnerDiamIn { get { return m_rDiam_Inner.rValue; } set { m_rDiam_Inner = new cSize(value); } }

    /// <summary>
    /// Column in inches. The setter converts to feet and replaces the cSize.
    /// </summary>
    [A.DBAttribute("Diameter_Inner")]
    public double rInnerDiamIn_DB {
      get {
        return gMathEngine.FeetToInches(m_rDiam_Inner.rValue);
      }
      set {
        double rDiamInch = value;
        double rDiamFeet = gMathEngine.InchesToFeet(rDiamInch);
        this.rDiam_Inner = rDiamFeet;
      }
    }
    /// <summary>
    /// Read-only inch value. The getter checks the inner diameter and the wall thickness against
    /// the nominal diameter in inches, with eRaise.
    /// </summary>
    [A.GUIAttribute("Inner Diameter (inches)", A.EControl.eTextBoxReadOnly)]
    public double rInnerDiamIn_GUI {
      get {
        double rBack = gMathEngine.FeetToInches(m_rDiam_Inner.rValue);
        double rDiameter = gMathEngine.FeetToInches(m_rDiameter.rValue);
        //check for errors
        xxCheckDiameter("Inner Diameter In", EColorExceptioRule.eRaise, rBack);
        xxCheckWallThickness("Wall Thickness", EColorExceptioRule.eRaise, rBack, rDiameter);
        return rBack;
      }
      set {
        double rDiamInch = value;
        double rDiamFeet = gMathEngine.InchesToFeet(rDiamInch);
        this.rDiam_Inner = rDiamFeet;
      }
    }

    //---------------------------------------------------------------------------------------------
    [A.GUIAttribute("Length In (ft)")]
    [A.DBAttribute("Length_In")]
    public double rLenIn {
      get {
        return m_rLen_In.rValue;
      }
      set {
        m_rLen_In.rValue = value;
      }
    }
    [A.GUIAttribute("Length Out (ft)")]
    [A.DBAttribute("Length_Out")]
    public double rLenOut {
      get {
        return m_rLen_Out.rValue;
      }
      set {
        m_rLen_Out.rValue = value;
      }
    }
    //---------------------------------------------------------------------------------------------
    public cSize oLenIn {
      get {
        return m_rLen_In;
      }
      set {
        m_rLen_In = value;
      }
    }
    //---------------------------------------------------------------------------------------------
    public cSize oLenOut {
      get {
        return m_rLen_Out;
      }
      set {
        m_rLen_Out = value;
      }
    }
    //---------------------------------------------------------------------------------------------
    [A.DBAttribute("Angle_FK")]
    public double rAngle {
      get {
        return m_oAngle.rAngle;
      }
      set {
        m_oAngle = cNominalAngle.FindOrCreateNew(value);
      }
    }
    /// <summary>
    /// The GUI getter runs the angle check with eRaise on the current value before returning it.
    /// </summary>
    [A.GUIAttribute("Angle", A.EControl.eComboBox, typeof(cNominalAngle))]
    public double rAngle_GUI {
      get {
        double rValue = m_oAngle.rAngle;
        xxCheckAngle(EColorExceptioRule.eRaise, rValue);
        return rValue;
      }
      set {
        rAngle = value;
      }
    }
    /// <summary>
    /// Exposes the nominal angle's cAngle. Setting it looks up a nominal angle by the given rValue,
    /// so the stored object may not be the one passed in.
    /// </summary>
    public cAngle oAngle {
      get {
        return m_oAngle.oAngle;
      }
      set {
        m_oAngle = cNominalAngle.FindOrCreateNew(value.rValue);
      }
    }

    //---------------------------------------------------------------------------------------------
    public override bool CheckAll(EErrRule zeErrRule) {
      // Same reset and check sequence as the pipe's CheckAll, with an angle check added at the
      // end.
      try {
        m_sErrorLog = "";
        m_eCnfgStatus = EStatus.eOK;
        m_eCalStatus = EStatus.eOK;

        bool bCnfgOK = base.CheckAll(zeErrRule);
        //check diameter to see if exists
        if(!xxCheckDiameter(EColorExceptioRule.eIgnore, rDiameter * 12.0)) bCnfgOK = false;
        if(!xxCheckWallThickness(EColorExceptioRule.eIgnore, rDiam_Inner, rDiameter)) bCnfgOK = false;
        // A failing angle check also fails the configuration.
        if(!xxCheckAngle(EColorExceptioRule.eIgnore, rAngle)) bCnfgOK = false;

        this.eCnfgStatus = bCnfgOK ? EStatus.eOK : EStatus.eError;
        return bCnfgOK;
      } catch(Exception oExc) {
        this.eCnfgStatus = EStatus.eError; // I assume internal errors are due to configuration
        this.eCalStatus = EStatus.eError;
        string sLog = "**** INTERNAL ERROR ****\r\n Non Handle exception in Check All of object :"
          + this.GetInfo() + " Raw Reason: " + oExc.Message;
        xxAdddErrorToLog(sLog);
        Sys.g.AddError(sLog, oExc);
        return false;
      }
    }
  }


}//namespace
