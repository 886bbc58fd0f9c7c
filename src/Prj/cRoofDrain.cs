/*
 * Models a roof drain, the start of a piping path: it may have no upstream element, and its parent
 * chain leads downstream toward a discharge. Its diameter and rated maximum flow come from a
 * Lib.cRoofDrain library element, and its drained area comes from XML or the GUI. rTotalEnergyLost
 * walks the parent chain summing losses and, as a side effect, fills the values that
 * rTotalFrictionHead and rDischargeVelocityHead return, so it must be read before them;
 * rResidualHead builds on it. CheckAll validates flow, diameter, area and connections.
 */
using System;
using System.Collections;
using System.Xml;
using XmlAttribute = A.XmlAttribute;
using A;
using Sys;
using Sys.U;
using Sys.Enums;
using Sys.GUI;

namespace Prj
{
    [XmlTag("cRoofDrain")]
	public class cRoofDrain : ABasicPiping , IImbalaceGUI , ICalculation_RoofDrain
	{
        /// <summary>
        /// Drained area; it stays zero until set, and the checks treat zero as invalid.
        /// </summary>
        protected double m_rArea = 0;
        /// <summary>
        /// Both are filled only when rTotalEnergyLost is read.
        /// </summary>
        private double m_rDischargeVelocityHead = 0;
        private double m_rTotalFrictionEnergyLost = 0;
        /// <summary>
        /// Set by callers and returned unchanged; nothing in this class writes it.
        /// </summary>
        private string m_sMinMaxMarker = "";

		/// <summary>
		/// A new drain picks the library element that matches the parent's inlet diameter, or
		/// diameter 0 without a piping parent.
		/// </summary>
		public cRoofDrain ( Sys.Base.ANode zoParent ) : base ( zoParent )
        {
            double rDiam = ( oParent is ABasicPiping) ? ((ABasicPiping) oParent ).rDiam_In : 0;
            m_oLibElem = Lib.cRoofDrain.FindLibElByDiameter ( rDiam );
            m_ePipingType = EPipingType.eRoofDrain;
            sName = "RoofDrain";
        }
        public cRoofDrain ( Sys.Base.ANode zoParent , XmlElement zoXmlElem ) : base ( zoParent , zoXmlElem ){}
    

        private Lib.cRoofDrain oLibRoofDrain
        {
            get{ return (Lib.cRoofDrain) m_oLibElem;} set { m_oLibElem = value;}
        }
        [XmlAttribute("Lib")]
        [GUI("Library Element" , EControl.eDynamicComboBoxWithDetails , typeof(Lib.ALibElem ))]
        public string sLibElemName
        {
            get
            {
                xxCheckLibraryElem( EColorExceptioRule.eRaise );
                return U.DisplayNameOf ( m_oLibElem );
            }
            set
            {
                m_oLibElem = Lib.cRoofDrain.FindOrCreateNewByDisplName ( value );
            }
        }
        [XmlAttribute("Area")]
        [GUI("Area (sq.f)" , EControl.eTextBox)]
        public double rArea
        {
            // A non-positive area makes the getter throw a light-red cExceptionColor that carries
            // the value, and xxCheckArea also sets eCnfgStatus to eError.
            get
            {
                if ( ! xxCheckArea(EErrRule.eIgnore) )throw new cExceptionColor ( this , gColor.LightRed , m_rArea.ToString("N") );
                return m_rArea;
            }
            set
            {
                m_rArea = value;
            }
        }
        /// <summary>
        /// includes sum of energy lost for discharge 
        /// </summary>
        public virtual double rTotalEnergyLost
        {
            get
            {
                // Starts from this drain's own loss and climbs parent by parent until a non-piping
                // node ends the chain. A discharge adds to the total, but its loss goes to the
                // discharge velocity head instead of the friction total. For example, drain 0.3,
                // pipe 0.5 and discharge 0.2 give a total of 1.0, friction of 0.8 and a discharge
                // head of 0.2.
                double energyLost = rEnergyLost;
                m_rTotalFrictionEnergyLost = rEnergyLost;
               
                for ( Sys.Base.ANode zoParent = this ; zoParent != null ; )
                {
                    zoParent = zoParent.oParent;
                    if ( !(zoParent is ABasicPiping) ) break;
                    ABasicPiping zoPP = (ABasicPiping) zoParent;
            
                    if(! (zoParent is cDischarge) )
                    {
                        energyLost += zoPP.rEnergyLost;
                        m_rTotalFrictionEnergyLost += zoPP.rEnergyLost;
                    }
                    else
                    {
                        energyLost += zoPP.rEnergyLost;
                        m_rDischargeVelocityHead = zoPP .rEnergyLost;
                    }
                }
                return energyLost;
            }
        }
        /// <summary>
        /// Returns the value cached by the last rTotalEnergyLost read, or 0 before any read.
        /// </summary>
        public virtual double rTotalFrictionHead
		{
			get	{
                    return m_rTotalFrictionEnergyLost;
				}
		}
		public virtual double rDischargeVelocityHead
		{
			get	{
                    return m_rDischargeVelocityHead;
				}
		}
		/// <summary>
		/// NaN without a discharge. Otherwise the drain inlet height minus the discharge inlet
		/// height and outlet pressure gives the available water height, and all losses are
		/// subtracted from it; for example, 30 - 5 - 0 - 1.0 = 24. Reading this also refreshes the
		/// cached friction and discharge heads.
		/// </summary>
		public virtual double rResidualHead
		{
			get
			{
				cDischarge	zoDis = oDischarge;
				if ( zoDis==null ) return double.NaN;
                 double rTotalEnergyLost = this.rTotalEnergyLost;
				double rHeightOfWaterAtDischarge = ( rHeight_In - zoDis.rHeight_In - zoDis.rPressure_Out );
				return rHeightOfWaterAtDischarge - rTotalEnergyLost;
			}
		}
        

        /// <summary>
        /// Library diameter in inches with no validation, or 0 without a library element; 0.25
        /// gives 3. CheckAll validates this value.
        /// </summary>
        public double m_rDiameter
        {
            get
            {
                return oLibRoofDrain == null? 0 :  oLibRoofDrain.rDiameter * 12; // LibPiece is in Feat * 12 = Inches
            }
        }
        /// <summary>
        /// Same inches value, but it throws a light-red cExceptionColor when the value fails
        /// CheckDiameter.
        /// </summary>
        [XmlAttribute("Diam")]
        public double rDiameter
        {
            get	
            {
                double rDiam = oLibRoofDrain == null? 0 :  oLibRoofDrain.rDiameter * 12;  // LibPiece is in Feat * 12 = Inches
                if ( ! U.CheckDiameter ( EErrRule.eIgnore , rDiam ) ) throw new cExceptionColor ( this , gColor.LightRed , rDiam.ToString("G4") );
                return rDiam;
            }
        }
        /// <summary>
        /// Uses the library's own GUI diameter rather than the converted value, and returns 0
        /// without a library element.
        /// </summary>
        [GUI("Diameter (inches)")]
        public double rDiameterGUI
        {
            get
            {
                if ( oLibRoofDrain == null) return 0;
                if( !  U.CheckDiameter ( EErrRule.eIgnore , oLibRoofDrain.rDiameterGUI ) )
                    throw new cExceptionColor ( this , gColor.LightRed , oLibRoofDrain.rDiameterGUI.ToString("G4") );

                return oLibRoofDrain.rDiameterGUI;
            }
        }
        public override string sMaterial
        {
            get{ return base.sMaterial;}
            set{ base.sMaterial=value;}
        }
        /// <summary>
        /// Inlet velocity is 0 because a valid drain has no upstream element; the GUI inlet column
        /// shows the outlet velocity instead.
        /// </summary>
        public override double rV_In
        {
            get
            {
                return 0;
            }
        }
        public override double rV_In_GUI
        {
            get
            {
                return rV_Out;
            }
        }
        public override double rVelocityHead_Out_GUI
        {
            get
            {
                return base.rVelocityHead_Out_GUI;
            }
        }
        public override double rVelocityHead_In_GUI
        {
            get
            {
                return base.rVelocityHead_In_GUI;
            }
        }
        public virtual string sMinMaxMarker
                {
                        get
                        {
                                return m_sMinMaxMarker;
                        }
                        set
                        {
                                m_sMinMaxMarker = value;
                        }
        }

        /// <summary>
        /// Collects this drain and each piping parent up to the first non-piping one, then reverses
        /// the list so it runs from the farthest downstream element to this drain.
        /// </summary>
        public ArrayList GetAllElementsFromDichargeToRoof()
        {
            ArrayList zoList = new ArrayList();
            for ( ABasicPiping zo = this ; zo != null ; zo = zo.oParent as ABasicPiping )
            {
                zoList.Add(zo);                
            }
            zoList.Reverse();

            return zoList;

        }
        

        //====================================================================
        private bool xxCheckArea ( EErrRule zeErrRule )
        {
            if ( m_rArea <= 0 )
            {
                eCnfgStatus = EStatus.eError;
                return false;
            }
            return true;
        }
        private bool xxCheckMaxFlowRate ( EErrRule zeErrRule )
        {
            // Compares the displayed flow in cfs with the library element's rated maximum. A
            // missing library element is reported by the base check.
            if ( oLibRoofDrain != null && rQ_GUI > oLibRoofDrain.rMaxflowRate ) return false;
            return true;
        }
        /// <summary>
        /// Every failed check logs through g.Error, adds the error to the element's log and sets
        /// eCnfgStatus to eError, and every check runs even after an earlier one fails. The
        /// max-flow message reads oLibRoofDrain only when that check failed, and that can happen
        /// only when a library element exists.
        /// </summary>
        public override bool CheckAll ( EErrRule zeErrRule )
        {
            bool bIsGood = base.CheckAll ( zeErrRule );

            
            bool bMaxFlowRateOK = xxCheckMaxFlowRate ( zeErrRule );
            if ( ! bMaxFlowRateOK )
            {
                cError		zoErr = g.Error ( zeErrRule , " MaxFlowrate : " +  oLibRoofDrain.rMaxflowRate + 
                    " was exceeded:" + rQ_GUI.ToString("G4") + " (cfs).  \r\n cRoofDrain :" +
                    GetInfo()   );
                xxAdddErrorToLog ( zoErr );
                eCnfgStatus = EStatus.eError;
                bIsGood = false;
            }
            // Validates the unchecked inches value, so a missing library element shows up here as
            // diameter 0.
            if ( ! U.CheckDiameter ( zeErrRule , m_rDiameter ) )
            {
                cError		zoErr = g.Error ( zeErrRule , " Bad Diameter: " + m_rDiameter.ToString() +"\r\n cRoofDrain :" +
                    GetInfo() );
                xxAdddErrorToLog ( zoErr );
                eCnfgStatus = EStatus.eError;
                bIsGood = false;
            }
            // A roof drain must start its path, so any upstream element is an error.
            if ( oElem_In != null )
            {
                cError		zoErr = g.Error ( zeErrRule , " No Up Stream Element excpected for Roof Drain " +
                    GetInfo() );
                bIsGood = false;
                xxAdddErrorToLog ( zoErr );
                eCnfgStatus = EStatus.eError;
            }
            if ( oElem_Out == null )
            {
                cError		zoErr = g.Error ( zeErrRule , " No Down Stream Element for Roof Drain : " +
                    GetInfo()   );
                bIsGood = false;
                xxAdddErrorToLog ( zoErr );
                eCnfgStatus = EStatus.eError;
            }
            if( ! xxCheckArea ( zeErrRule ) )
            {
                cError		zoErr = g.Error ( zeErrRule , " Bad Area value :" + m_rArea.ToString() + "\r\n Info: " + 
                                            GetInfo() );
                bIsGood = false;
                xxAdddErrorToLog ( zoErr );
                eCnfgStatus = EStatus.eError;
            }
             return bIsGood;
        }
   }
}
