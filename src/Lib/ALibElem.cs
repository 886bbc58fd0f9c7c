/*
 * Provides the shared base for library piping elements: a loss coefficient K that defaults to 0.2,
 * status text derived from the configuration status, protected range checks, and abstract diameter
 * properties that concrete elements supply. A failing check appends to the error log and marks the
 * configuration as error, then throws a cExceptionColor or returns false depending on the rule.
 * CheckAll clears that state first, so a run reflects only its own findings. Two enum roots for
 * elbows and junctions sit under the library root and create new items through ICreateChild.
 */
#region NameSpaces
using System;

using Sys.Base;
using Sys.Enums;
using Sys.U;
using Sys.GUI;

using A;
using Prj;
#endregion

namespace Lib
{
    #region class ALibElem
    public abstract class ALibElem :
        Prj.ABase
    {
        #region Constructor
        public const string sNULL_NAME = "<Null>";
        /// <summary>
        /// Tests the runtime type, so it picks the subclass's icon even though it runs from the
        /// base constructor. A type not listed keeps m_iGreenIcon as the base class set it.
        /// </summary>
        protected void xxInitIcon()
        {
            if (this is cPipe)
            {
                m_iGreenIcon = 95;
            }
            else if (this is cElbow)
            {
                m_iGreenIcon = 92;
            }
            else if (this is cJunction)
            {
                m_iGreenIcon = 107;
            }
            else if (this is cReducer)
            {
                m_iGreenIcon = 98;
            }
            else if (this is cRoofDrain)
            {
                m_iGreenIcon = 101;
            }
        }

        /// <summary>
        /// Default loss coefficient. rK and the checks read this field, and nothing here validates
        /// it on write.
        /// </summary>
        public double m_rK = 0.2;
        public ALibElem(Sys.Base.ANode zoParent) :
            base(zoParent)
        {
            xxInitIcon();
        }
        public ALibElem(Sys.Base.ANode zoParent, string zsName) :
            base(zoParent, zsName)
        {
            xxInitIcon();
        }
        public ALibElem(Sys.Base.ANode zoParent,Sys.Enums.EDBPersistance zeDBPersistance) :
            base(zoParent, zeDBPersistance)
        {
            xxInitIcon();
        }
        #endregion

        #region Properties
        public override Sys.Enums.EStatus eCnfgStatus
        {
            get
            {
                return m_eCnfgStatus;
            }
            set
            {
                m_eCnfgStatus = value;
            }
        }
        public override Sys.Enums.EStatus eCalStatus
        {
            get
            {
                return m_eCalStatus;
            }
            set
            {
                m_eCalStatus = value;
            }
        }
        /// <summary>
        /// Reflects only the configuration status, so a calculation error alone still reads as
        /// valid.
        /// </summary>
        public override string sStatusText
        {
            get
            {
                if (eCnfgStatus == EStatus.eError)
                    return "Configuration is Invalid";
                else
                    return "Configuration is Valid";
            }
        }

        [A.DBAttribute("Name")]
        [A.GUIAttribute("Name")]
        public override string sName
        {
            get
            {
                return base.sName;
            }
            set
            {
                base.sName = value;
            }
        }

        [A.DBAttribute("K")]
        public virtual double rK
        {
            get
            {
                return this.m_rK;
            }
            set
            {
                this.m_rK = value;
            }
        }
        /// <summary>
        /// Reading validates K against 0 to 100 and throws in the grid when it is out of range;
        /// writing stores any number.
        /// </summary>
        [A.GUIAttribute("K", A.EControl.eTextBox)]
        public virtual double rK_GUI
        {
            get
            {
                xxCheck_K(EColorExceptioRule.eRaise);
                return this.rK;
            }
            set
            {
                this.rK = value;
            }
        }
        #endregion

        /// <summary>
        /// The result is the stored K on both paths. The piping element is used only to build the
        /// error message, whose details are appended to this element's error log.
        /// </summary>
        public virtual double Calculate_FrictionFactor_K(Prj.ABasicPiping zoBasicEl)
        {
            double rRet;
            try
            {
                rRet = this.m_rK;
                return rRet;
            }
            catch (System.Exception ex)
            {
                Sys.cError oErr = Sys.g.AddError("Cannot calculate Friction for Pipe : "
                    + zoBasicEl.GetInfo() + "\r\n Raw Reason:", ex);
                this.m_sErrorLog += oErr.sErrInfo(false);
                rRet = this.m_rK;
                return rRet;
            }
        }

        #region Changes
        #region Check Properties

        /// <summary>
        /// Both ends fail: 0 and 360 are rejected, while 359.9 passes. zsTitile names the checked
        /// quantity in the log entry.
        /// </summary>
        protected bool xxCheckAngle(string zsTitile, EColorExceptioRule zeRule, double rVal)
        {
            if (rVal <= 0 || rVal >= 360)
            {
                xxAdddErrorToLog(zsTitile + " is out of range [0..360] : " +  rVal.ToString());
                m_eCnfgStatus = Sys.Enums.EStatus.eError;
                if (zeRule == EColorExceptioRule.eRaise)
                {
                    A.cExceptionColor oEx = new A.cExceptionColor(this, gColor.LightRed, rVal.ToString());
                    throw oEx;
                }
                else
                    return false;
            }
            return true;
        }
        protected bool xxCheckAngle(EColorExceptioRule zeRule, double rVal)
        {
            return xxCheckAngle("Angle", zeRule, rVal);
        }
        /// <summary>
        /// Excludes 0 but allows 100: 100 passes, 100.01 fails, and the value is shown with four
        /// significant digits.
        /// </summary>
        protected bool xxCheckDiameter(string zsTitile, EColorExceptioRule zeRule, double rVal)
        {
            if (rVal <= 0 || rVal >100)
            {
                xxAdddErrorToLog(zsTitile + " is out of range [0..100] : " + rVal.ToString("G4"));
                m_eCnfgStatus = Sys.Enums.EStatus.eError;
                if (zeRule == EColorExceptioRule.eRaise)
                {
                    A.cExceptionColor oEx = new A.cExceptionColor(this, gColor.LightRed, rVal.ToString("G4"));
                    throw oEx;
                }
                else
                    return false;
            }
            return true;
        }

        protected bool xxCheckDiameter(EColorExceptioRule zeRule, double rVal)
        {
            return xxCheckDiameter("Diameter", zeRule, rVal);
        }

        /// <summary>
        /// Fails only when the outer value is smaller than the inner one; equal values pass.
        /// Example: inner 4 and outer 3.5 log 'Wall Thickness is negative: 3.5 is less than 4.',
        /// and the exception carries the inner value.
        /// </summary>
        protected bool xxCheckWallThickness(string zsTitile, EColorExceptioRule zeRule, double rInner, double rOuter)
        {
            if (rOuter < rInner)
            {
                xxAdddErrorToLog(zsTitile + " is negative: " + rOuter.ToString("G4") + " is less than "
                       + rInner.ToString("G4") + ".");
                m_eCnfgStatus = Sys.Enums.EStatus.eError;
                if (zeRule == EColorExceptioRule.eRaise)
                {
                    A.cExceptionColor oEx = new A.cExceptionColor(this, gColor.LightRed, rInner.ToString("G4"));
                    throw oEx;
                }
                else
                    return false;
            }
            return true;
        }
        protected bool xxCheckWallThickness(EColorExceptioRule zeRule, double rInner, double rOuter)
        {
            return xxCheckWallThickness("Wall Thickness", zeRule, rInner,rOuter);
        }
        /// <summary>
        /// K is valid from 0 to 100 inclusive; a failure logs and marks the configuration as error
        /// before throwing or returning false.
        /// </summary>
        protected bool xxCheck_K(EColorExceptioRule zeRule)
        {
            double rVal = this.m_rK;
            if (rVal > 100 || rVal < 0)
            {
                xxAdddErrorToLog("Default Coefficient of Energy lost(K) is out of range [0..100] : " 
                    + rVal.ToString("G4"));
                m_eCnfgStatus = Sys.Enums.EStatus.eError;
                if (zeRule == EColorExceptioRule.eRaise)
                {
                    A.cExceptionColor oEx = new A.cExceptionColor(this, gColor.LightRed, rVal.ToString("G4"));
                    throw oEx;
                }
                else
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Same test as the one-argument form, except the log shows the unformatted value while the
        /// exception shows four significant digits. CheckAll calls this overload with 0.2.
        /// </summary>
        protected bool xxCheck_K(EColorExceptioRule zeRule, double zrKdefault)
        {
            double rVal = this.m_rK;
            if (rVal > 100 || rVal < 0)
            {
                string sVal = rVal.ToString();
                xxAdddErrorToLog("Default Coefficient of Energy lost(K) is out of range [0..100] : "
                    + sVal);
                m_eCnfgStatus = Sys.Enums.EStatus.eError;
                if (zeRule == EColorExceptioRule.eRaise)
                {
                    A.cExceptionColor oEx = new A.cExceptionColor(this, gColor.LightRed, rVal.ToString("G4"));
                    throw oEx;
                }
                else
                    return false;
            }
            return true;
        }
        #endregion
        #region abstract
        /// <summary>
        /// Each concrete element defines these: two settable diameters and two read-only inner
        /// ones.
        /// </summary>
        public abstract double rDiam_In
        {
            get;
            set;
        }
        
        public abstract double rDiam_Out
        {
            get;
            set;
        }

        public abstract double rDiamIn_Inner
        {
            get;
        }
        public abstract double rDiamOut_Inner
        {
            get;
        }
        #endregion

        /// <summary>
        /// Resets the log and both statuses before the base checks, then writes the result through
        /// eCnfgStatus, so a K failure leaves the configuration marked as error even when the base
        /// passed.
        /// </summary>
        public override bool CheckAll(Sys.Enums.EErrRule zeErrRule)
        {
            m_sErrorLog = "";
            m_eCnfgStatus = Sys.Enums.EStatus.eOK;
            m_eCalStatus = Sys.Enums.EStatus.eOK;
            bool oRet = base.CheckAll(zeErrRule);
            if (!xxCheck_K(Sys.Enums.EColorExceptioRule.eIgnore, 0.2))
                oRet = false;
            eCnfgStatus = oRet ? Sys.Enums.EStatus.eOK : Sys.Enums.EStatus.eError;
            return oRet;
        }

        #endregion
    }
    #endregion

    /// <summary>
    /// Non-persisted enum root under cLibrary.oRoot whose items are cElbow. CreateChild returns a
    /// new elbow named 'New Elbow' whatever menu name it receives.
    /// </summary>
    public class cElbowRoot : Sys.U.AEnum, Sys.GUI.ICreateChild
    {
        public const string S_ROOT_NAME = "Elbows";
        public const string S_NEW_ITEM_NAME = "New Elbow";
        public cElbowRoot() :
            base(cLibrary.oRoot, typeof(cElbow), S_ROOT_NAME, EDBPersistance.eFalse)
        {
        }
        public bool bHasMultiplyChildType { get { return true; } }
        public bool bCanCreateChild { get { return true; } }
        public string sMenuName { get { return S_NEW_ITEM_NAME; } }
        public Sys.Base.AChild CreateChild(string zsMenuName)
        {
            return new Lib.cElbow(S_NEW_ITEM_NAME);
        }

    }
    /// <summary>
    /// Same pattern for junctions: each created item is named 'New Junction' whatever menu name is
    /// passed.
    /// </summary>
    public class cJunctionRoot : Sys.U.AEnum, Sys.GUI.ICreateChild
    {
        public const string S_ROOT_NAME = "Junctions";
        public const string S_NEW_ITEM_NAME = "New Junction";
        public cJunctionRoot() :
            base(cLibrary.oRoot, typeof(cJunction), S_ROOT_NAME, EDBPersistance.eFalse)
        {
        }
        public bool bHasMultiplyChildType { get { return true; } }
        public bool bCanCreateChild { get { return true; } }
        public string sMenuName { get { return S_NEW_ITEM_NAME; } }
        public Sys.Base.AChild CreateChild(string zsMenuName)
        {
            return new cJunction(S_NEW_ITEM_NAME);
        }

    }

}
