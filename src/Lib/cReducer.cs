/*
 * Models a pipe reducer or expander as a library element. It keeps one shared root collection,
 * built lazily together with a hidden null element, and looks elements up by name, display text or
 * outer diameters, creating a new one on a name miss. Outer diameters and angle are held as shared
 * nominal objects, found or created by value. Inner diameters are held as sizes. All lengths are
 * kept in feet and converted to inches for the DB and GUI properties. GUI getters run checks that
 * may throw a colour exception, CheckAll recomputes the statuses, and xCalculate_FrictionFactor_K
 * derives K from the inner diameters and angle.
 */
using System;
using Sys.Enums;
using Sys.GUI;
using Sys.U;


using Sys.Base;
using A;
using Sys;
using Prj;


namespace Lib
{
    [DBTable("tbl_Reducer")]
    public class cReducer : ALibElem
    {
  
        /// <summary>
        /// Hidden placeholder element with PK 0. InitAll creates it and the lookups by diameter
        /// return it when nothing matches.
        /// </summary>
        private static cReducer        s_oNull = null;
        private static cReducerRoot    s_oRoot = null;

        // Get The Root Object.
        public static cReducerRoot       oRoot { get { if (s_oRoot == null) InitAll(); return s_oRoot; } }
        public static cReducer           oNull { get { if (s_oRoot == null) InitAll(); return s_oNull; } }



        // Find object In The Root By Name. 
        // If not found - create one.

        public static cReducer FindOrCreateNew(string zsName)
        {
            // Linear scan with an exact, case-sensitive string comparison. The first match wins,
            // so duplicate names resolve to the earliest element in the root.
            foreach (cReducer eEl in oRoot)
            {
                if (eEl.sName == zsName) return eEl;
            }

            // Didn't find the object - will create a new one.

            cReducer oNew = new cReducer(zsName);
            return oNew;
        }

        // Find object In The Root By Display Name. 
        // If not found - create one.

        public static cReducer FindOrCreateNewByDisplName(string zsDisplayName)
        {
            // The display text is computed per element (see sDisplayName), so this compares each
            // element's formatted diameters plus name against the argument.
            foreach (cReducer eEl in oRoot)
            {
                // An element an earlier miss created has the looked-up text as its name.
                if (eEl.sDisplayName == zsDisplayName || eEl.sName == zsDisplayName) return eEl;
            }

            // Didn't find the object - will create a new one.

            return new cReducer(zsDisplayName);
        }  


        // Init the object type.

        public static void InitAll()
        {
            // Guard that makes repeated calls do nothing once the root exists.
            if (s_oRoot == null)
            {
                // The root must be assigned before FindOrCreateNew runs, because that method
                // iterates oRoot. With s_oRoot still null, the oRoot getter would call InitAll
                // again and recurse without end.
                s_oRoot = new cReducerRoot();
                s_oNull = FindOrCreateNew(sNULL_NAME);
                // Forces the placeholder's key to 0, whatever key construction assigned.
                s_oNull. iPK = 0;
                s_oNull.bIsHidden = true;
            }
        }





        // Find a Lib Element By Diameter


        public static cReducer FindLibElByDiameter(double zrDiam)
        {
            // Compares only the outer Out diameter, in feet, with a 0.001 tolerance (about 0.012
            // inch). The first element within tolerance is returned.
            foreach (cReducer oEl in oRoot)
            {
                if (Math.Abs(oEl.rDiam_Out - zrDiam) < 0.001) return oEl;        
            }

            // No match returns the placeholder rather than null, so callers can use the result
            // without a null check.
            return oNull;
         
        }

        // Find a lib element By 2 Diameter


        public static cReducer FindLibElByDiameter(double zrDiam_In, double zrDiam_Out)
        {
            foreach (cReducer oEl in oRoot)
            {
                // Both ends must lie within 0.001 ft. Any element failing either test is skipped,
                // and the first one passing both is returned.
                if (Math.Abs(oEl.rDiam_In - zrDiam_In) > 0.001) continue;        
                if (Math.Abs(oEl.rDiam_Out - zrDiam_Out) > 0.001) continue;
                
                return oEl;

            }

            return oNull;

        }

   


        // Constructors


        public cReducer() : base(oRoot, "New Pipe") { }
        /// <summary>
        /// Both constructors pass oRoot to the base, which forces InitAll before the base
        /// constructor runs.
        /// </summary>
        public cReducer(string zsName) : base(oRoot, zsName) { }



        // Properties - Public functions

        public override int iGetIcon()
        {
            // Icon 98 when the outer In diameter is at least the outer Out diameter, else 128.
            // Example: In 0.5 ft and Out 0.25 ft give 98. This uses outer diameters, while
            // IsItReducer uses inner ones.
            m_iGreenIcon = rDiam_In >= rDiam_Out  ? 98 : 128;
            return base.iGetIcon();    
        }

        /// <summary>
        /// Equal inner diameters count as a reducer, so the friction calculation then takes the
        /// reducer branch.
        /// </summary>
        public bool IsItReducer {get { return rDiam_In_Inner >= rDiam_Out_Inner ; } }


        public override string  sDisplayName
        {
            
            get
            {
                // Outer diameters are multiplied by 12 (feet to inches) and formatted to four
                // significant digits, Out first. Example: Out 0.5 ft, In 0.25 ft and name "R1"
                // give "6x3 R1".
                return (rDiam_Out * 12).ToString("G4") + "x" + (rDiam_In * 12).ToString("G4") + " " + sName;
            }
        }



        // Length


        private cSize  m_rLength = new cSize(0);


        /// <summary>
        /// rLen and rLen_GUI read and write the same cSize with no unit conversion, so the DB and
        /// GUI values are always identical.
        /// </summary>
        [DBAttribute("Length")]
        public double rLen
        {
            get { return m_rLength.rValue ; }
            set { m_rLength.rValue = value; }
        }


        [GUIAttribute("Length (ft)")]
        public double rLen_GUI
        {
            get { return m_rLength.rValue; }
            set { m_rLength.rValue = value; }
        }

        /// <summary>
        /// The setter replaces the backing object, so later rLen writes go to the new instance.
        /// </summary>
        public cSize oLen
        {
            get { return m_rLength; }
            set { m_rLength = value; }
        }



        // Angle




        private cNominalAngle m_oAngle = cNominalAngle.oNull;




        /// <summary>
        /// The setter looks the value up as a nominal angle, so equal angles share one
        /// cNominalAngle object.
        /// </summary>
        [DBAttribute("Angle_FK")]
        public double rAngle
        {
            get { return m_oAngle.rAngle; }
            set { m_oAngle = cNominalAngle.FindOrCreateNew(value); }
        }

        [GUIAttribute("Angle", EControl.eComboBox, typeof(cNominalAngle))]
        public double rAngle_GUI
        {
            get
            {
                double rAngle = m_oAngle.rAngle; 
               
                // With eRaise the check may throw, so the getter returns only when the angle
                // passes.
                xxCheckAngle(EColorExceptioRule.eRaise , rAngle);

                return rAngle;

            }
            set
            {
                // Routes through rAngle so GUI edits also go through the nominal-angle lookup.
                rAngle = value;
            }
        }

        public cAngle  oAngle
        {
            get { return m_oAngle.oAngle; }
            // Only the numeric value of the passed cAngle is used. The object itself is not
            // stored.
            set { m_oAngle = cNominalAngle.FindOrCreateNew(value.rValue); }
        }



        // Diameters
        // Diameter In and Diameter Out are paired,
        // each have own GUI and DB - but same Assessor.
   


        private cNominalSize m_rDiam_In  = cNominalSize.oNull; 
        private cNominalSize m_rDiam_Out = cNominalSize.oNull;




        // Assessor



        public override double  rDiam_In
        {

            get { return m_rDiam_In.rValue; }
            // The value is in feet and is resolved to a shared nominal size, not stored raw.
            set { m_rDiam_In = cNominalSize.FindOrCreateNew(value); }
        }



        [GUIAttribute("External Diameter In (inches)", EControl.eComboBox, typeof(cNominalSize))]
        public double rDiamIn_GUI
        {
            get
            {
                double rResInMm = gMathEngine.FeetToInches(m_rDiam_In.rValue);
                // Besides the In diameter, this also runs wall-thickness checks for both ends,
                // with eIgnore.
                xxCheckDiameterIn(EColorExceptioRule.eRaise);

                return rResInMm;

            }
            set
            {
                double rInchValue = value;
                // GUI input is in inches and is converted to feet first, because nominal sizes are
                // looked up in feet.
                double rFeetValue = gMathEngine.InchesToFeet(rInchValue); // Convert to Feet

          
                cNominalSize oSize = cNominalSize.FindOrCreateNew(rFeetValue);  // Convert to general nominal size.                
                m_rDiam_In = oSize;

            }
        }


        [DBAttribute("Diameter_In_FK")]
        public double  rDiam_In_DB
        {

            // The DB holds inches. Example: 0.5 ft is stored as 6, and reading 6 back sets 0.5 ft
            // through the rDiam_In nominal lookup.
            get { return m_rDiam_In.rValue * 12.0; }   // Convertion to inch.
            set { rDiam_In = value / 12.0; }      // Convertion to feet.
        }



        // Assessor



        public override double rDiam_Out
        {

            get { return m_rDiam_Out.rValue; }
            // Same feet-based nominal lookup as rDiam_In.
            set { m_rDiam_Out = cNominalSize.FindOrCreateNew(value); }
        }



        [GUIAttribute("External Diameter Out (inches)", EControl.eComboBox, typeof(cNominalSize))]
        public double rDiamOut_GUI
        {
            get
            {
                double rResInMm = gMathEngine.FeetToInches(m_rDiam_Out.rValue);

                // With eRaise a failing Out diameter throws here instead of returning the inch
                // value.
                xxCheckDiameterOut(EColorExceptioRule.eRaise);
                
                return rResInMm;

            }
            set
            {
                double rInchValue = value;
                double rFeetValue = gMathEngine.InchesToFeet(rInchValue); // Convert to Feet


                // Inches from the GUI become feet before the nominal lookup, as for the In
                // diameter.
                cNominalSize oSize = cNominalSize.FindOrCreateNew(rFeetValue);  // Convert to general nominal size.                
                m_rDiam_Out = oSize;

            }
        }


        [DBAttribute("Diameter_Out_FK")]
        public double rDiam_Out_DB
        {

            // Feet to inches with a factor of 12, matching rDiam_In_DB.
            get { return m_rDiam_Out.rValue * 12.0; }   // Convertion to inch.
            set { rDiam_Out = value / 12.0; }      // Convertion to feet.
        }





        // Diameter as Object


        public cNominalSize  oDiam_In
        {
            // The setter stores the given object directly, bypassing FindOrCreateNew.
            get { return m_rDiam_In; }
            set { m_rDiam_In = value ; }
        }

        public cNominalSize oDiam_Out
        {
            get { return m_rDiam_Out ; }
            set { m_rDiam_Out = value; }
        }


        // Inner Diameters.

        // Assessors


        public override double rDiamIn_Inner { get { return rDiam_In_Inner; } }

        /// <summary>
        /// Exposes the private inner Out diameter, in feet, through the base class's override.
        /// </summary>
        public override double rDiamOut_Inner { get { return rDiam_Out_Inner; } }
            

        private double rDiam_In_Inner
        {
            get { return m_rDiam_In_Inner.rValue; }
            // Each write creates a new cSize rather than changing the old one, so references taken
            // earlier keep the previous value.
            set { m_rDiam_In_Inner = new cSize(value); }
        }

        private cSize        m_rDiam_In_Inner  = new cSize(0);
        private cSize        m_rDiam_Out_Inner = new cSize(0);


        // Inner Diameter DB and GUI

        // Diameter In



        [DBAttribute("Diameter_In_Inner")]
        public double rInnerDiamIn_DB
        {
            get
            {
                // DB inner diameters are in inches, converted from the stored feet.
                return gMathEngine.FeetToInches(m_rDiam_In_Inner.rValue);
            }
            set
            {
                double rValueInInch = value;
                double rValueInFeet = gMathEngine.InchesToFeet(rValueInInch);
                rDiam_In_Inner = rValueInFeet;
            }
        }

        [GUIAttribute("Inner Diameter In (inches)"   , EControl.eTextBox)]
        public double rInnerDiamIn_GUI
        {
            get
            {
                double rResInMm = gMathEngine.FeetToInches(m_rDiam_In_Inner.rValue);   // Convert to inch for GUI.
                // Despite its name, rWallInchness holds the outer In diameter in inches. It is
                // passed to the wall-thickness check alongside the inner value.
                double rWallInchness = gMathEngine.FeetToInches(m_rDiam_In.rValue);

                xxCheckInnerDiameterIn(EColorExceptioRule.eRaise);
                xxCheckWallThickness("Wall Thickness" , EColorExceptioRule.eRaise , rResInMm , rWallInchness);


                // Two equal, non-zero inner diameters are rejected. A zero value skips the test,
                // so unset diameters do not trip it. Example: 0.25 ft on both ends sets the config
                // status to error, logs the message and throws with the displayed value.
                if ((m_rDiam_In_Inner.rValue > 0) && (m_rDiam_In_Inner.rValue == m_rDiam_Out_Inner.rValue) )
                {
                    m_eCnfgStatus = EStatus.eError;
                    xxAdddErrorToLog("Inner diameters should be different.");
                    cExceptionColor oException = new cExceptionColor(this, gColor.LightRed, rResInMm.ToString("G4"));
                    throw oException;
                }

                return rResInMm;

            }
            set
            {
                double rValueInch = value;
                double rValueInFeet = gMathEngine.InchesToFeet(rValueInch); // Convert to Feet


                rDiam_In_Inner = rValueInFeet ;

            }
        }


        // Diameter Out

        private double rDiam_Out_Inner
        {
            get { return m_rDiam_Out_Inner.rValue; }
            set { m_rDiam_Out_Inner = new cSize(value); }
        }


        [DBAttribute("Diameter_Out_Inner")]
        public double rInnerDiamOut_DB
        {
            get
            {
                return gMathEngine.FeetToInches(m_rDiam_Out_Inner.rValue);
            }
            set
            {

                double rValueInch = value;
                double rValueInFeet = gMathEngine.InchesToFeet(rValueInch); // Convert to Feet
                rDiam_Out_Inner = rValueInFeet ;
            }
        }

        /// <summary>
        /// A text box, so any inch value may be typed. No nominal lookup applies to inner
        /// diameters.
        /// </summary>
        [GUIAttribute("Inner Diameter Out (inches)" , EControl.eTextBox)]
        public double rInnerDiamOut_GUI
        {
            get
            {
                double rResInMm = gMathEngine.FeetToInches(m_rDiam_Out_Inner.rValue);  // Convert to inch for GUI.
                double rWallInchness = gMathEngine.FeetToInches(m_rDiam_Out.rValue);

                xxCheckInnerDiameterOut(EColorExceptioRule.eRaise);
                // Outer Out diameter in inches is compared with the inner Out value. This overload
                // takes no label, unlike the In-side call.
                xxCheckWallThickness(EColorExceptioRule.eRaise, rResInMm, rWallInchness);



                // Same equal-inner-diameters rule as the In side, so whichever GUI field is read
                // first raises the error.
                if ((m_rDiam_Out_Inner.rValue > 0) && (m_rDiam_In_Inner.rValue == m_rDiam_Out_Inner.rValue))
                {
                    m_eCnfgStatus = EStatus.eError;
                    xxAdddErrorToLog("Inner diameters should be different.");
                    cExceptionColor oException = new cExceptionColor(this, gColor.LightRed, rResInMm.ToString("G4"));
                    throw oException;
                }


                return rResInMm;

            }
            set
            {
                double rValueInch = value;
                double rValueInFeet = gMathEngine.InchesToFeet(rValueInch); // Convert to Feet


                rDiam_Out_Inner = rValueInFeet ;

            }
        }



        /// <summary>
        /// The getter reads base.rK_GUI, but the setter writes base.rK directly.
        /// </summary>
        [GUIAttribute("K", EControl.eCmd)]
        public override double rK_GUI
        {
            get { return base.rK_GUI; }
            set { base.rK = value; }
        }

        // Calculate Friction - Fitting from API 14F
        //
        // Reducer (inner diameter in >= inner diameter out):
        //     Beta = Diameter Out / Diameter In
        //     If half the angle is less than or equal to 45:
        //         K = 0.8 * sin(angle/2) * (1 - Beta^2)
        //     Otherwise:
        //         K = 0.5 * sqrt(sin(angle/2)) * (1 - Beta^2)
        //
        // Expander:
        //     Beta = Diameter In / Diameter Out
        //     If half the angle is less than or equal to 45:
        //         K = 2.6 * sin(angle/2) * (1 - Beta^2)
        //     Otherwise:
        //         K = (1 - Beta^2)^2

        public double xCalculate_FrictionFactor_K(ABasicPiping zoBasicEl)  // throws Exception
        {
            try
            {
                // Half the included angle, in degrees. The Sin calls convert it to radians.
                // Example: 60 gives 30, so sin is 0.5.
                double rAngleInDegree = m_oAngle.rAngle  / 2.0;

                double rBeta; double rBetaPow;


                if (IsItReducer) // Reducer
                {
                    // Inner diameters are used. Example: In 0.5 ft, Out 0.25 ft and angle 60 give
                    // Beta 0.5, Beta² 0.25 and K = 0.8 × 0.5 × 0.75 = 0.3. With both inner
                    // diameters zero, the double division yields NaN rather than throwing.
                    rBeta = rDiam_Out_Inner / rDiam_In_Inner;

                    rBetaPow = rBeta * rBeta;
            
                    if (rAngleInDegree <= 45)
                    {
                        m_rK = 0.8 * Math.Sin(Math.PI * rAngleInDegree / 180.0) * (1.0 - rBetaPow);
                    }
                    else
                    {
                        m_rK = 0.5 * Math.Sqrt(Math.Sin(Math.PI * rAngleInDegree / 180.0)) * (1 - rBetaPow);
                    }
                }
                else
                // Expander 
                {
                    // Example: In 0.25 ft, Out 0.5 ft and angle 120 give a half angle of 60, so K
                    // = (1 − 0.25)² = 0.5625.
                    rBeta = rDiam_In_Inner / rDiam_Out_Inner;

                    rBetaPow = rBeta * rBeta;

                    if (rAngleInDegree <= 45)
                    {
                        m_rK = 2.6 * Math.Sin(Math.PI * rAngleInDegree / 180.0) * (1.0 - rBetaPow);
                    }
                    else
                    {
                        m_rK =  (1.0 - rBetaPow) * (1.0 - rBetaPow) ;
                    }

            

                }

                // K is stored in m_rK as well as returned, so it stays available after the call.
                return m_rK ;
            }
            catch (Exception e)
            {
                // On an exception the error is logged with the piping element's info, and the
                // previously stored m_rK is returned, since each branch assigns it only at its
                // end.
                Sys.g.AddError("Cannot calculate Friction for Reducer/Expander : " + zoBasicEl.GetInfo() + "\r\n Raw Reason:", e);
                return m_rK;
            }
         }


     


        public bool xxCheckDiameterIn(EColorExceptioRule zeRule)
        {
            bool bRes = true;

                // Outer diameters are passed in inches (feet × 12).
                if (!xxCheckDiameter("Diameter In", zeRule , rDiam_In * 12.0)) bRes = false;
                // Both wall-thickness checks use eIgnore, so only the first check can raise. They
                // are passed feet values.
                if (!xxCheckWallThickness(EColorExceptioRule.eIgnore, rDiam_In_Inner, rDiam_In)) bRes = false;
                if (!xxCheckWallThickness(EColorExceptioRule.eIgnore, rDiam_Out_Inner, rDiam_Out)) bRes = false;

                return bRes;
         }

        public bool xxCheckDiameterOut(EColorExceptioRule zeRule)
        {
            bool bRes = true;

            if (!xxCheckDiameter("Diameter Out", zeRule , rDiam_Out * 12.0)) bRes = false;
            return bRes;
        }


        public bool xxCheckInnerDiameterIn(EColorExceptioRule zeRule)
        {
            bool bRes = true;

            if (!xxCheckDiameter("Inner Diameter In", zeRule, rDiam_In_Inner  * 12.0)) bRes = false;
            return bRes;
        }

        public bool xxCheckInnerDiameterOut(EColorExceptioRule zeRule)
        {
            bool bRes = true;

            if (!xxCheckDiameter("Inner Diameter Out" , zeRule , rDiam_Out_Inner * 12.0)) bRes = false;
            return bRes;
        }



     

/// <summary>
/// Check All Diameters Without Changing Status 
/// </summary>
/// <returns></returns>

        public bool xCheckDiameters()
        {
            bool bRes = true;

            // Every check uses eIgnore, and bRes accumulates, so all checks run and report through
            // the return value rather than stopping at the first failure.
            if (!xxCheckDiameter("Diameter In" , EColorExceptioRule.eIgnore  , rDiam_In * 12.0)) bRes = false;
            if (!xxCheckDiameter("Diameter Out", EColorExceptioRule.eIgnore , rDiam_Out * 12.0)) bRes = false;
            if (!xxCheckInnerDiameterIn(EColorExceptioRule.eIgnore )) bRes = false;
            if (!xxCheckInnerDiameterOut(EColorExceptioRule.eIgnore)) bRes = false;
            return bRes;
        }
        /// <summary>
        /// Checks the element parameters , 
        /// And update the error colors.
        /// And calculation status.
        /// </summary>
        /// <returns></returns>

        public override bool CheckAll( EErrRule zeErrRule)    // After retrival   
        {
            try
            {

                // Clean Old Errors :

                m_sErrorLog       = "";
                // Statuses are reset before checking so that stale errors from an earlier run do
                // not persist.
                m_eCnfgStatus = EStatus.eOK;
                m_eCalStatus = EStatus.eOK;

                // Base-class checks run first, and their result seeds bRes.
                bool bRes         = base.CheckAll(zeErrRule);



                // Deal With your stuff

                if (!xCheckDiameters())    bRes = false;
                if (!xxCheckAngle("Angle ", EColorExceptioRule.eIgnore , rAngle))              bRes = false;


                // The config status is derived solely from the combined result of all checks.
                eCnfgStatus = bRes ?  EStatus.eOK : EStatus.eError ;


                return bRes;
            }
            catch (Exception oConformationException)
            {
                // Any unexpected exception marks both statuses as errors, logs the message locally
                // and globally, and returns false instead of propagating.
                eCnfgStatus = EStatus.eError;
                eCalStatus = EStatus.eError;
                string sError = "**** INTERNAL ERROR ****\r\n Non Handle exception in Check All of object :" + this.GetInfo() + " Raw Reason: " + oConformationException.Message;
                xxAdddErrorToLog(sError);
                g.AddError(sError, oConformationException);
                return false;
            }
        }

    }
}
