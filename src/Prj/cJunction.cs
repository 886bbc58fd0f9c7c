/*
 * Models a junction where an upstream leg and a side branch join into one downstream leg, with
 * sizes and loss coefficients from a Lib.cJunction library element. BuildSectionListUpStream takes
 * the outlet section from downstream and gives the leg inlet and the branch their own sections;
 * once both are calculated, Calculate_Flow_Merge sums them into the outlet. Calculate_Energy_Lost
 * derives separate leg and branch losses. Calculate_Pressure then works upstream from the
 * downstream element's inlet pressure before recursing into the leg and branch. The _GUI getters
 * return the plain values after running checks that flag or raise.
 */
using System;
using A;
using Sys;
using Sys.U;
using Sys.GUI;
using Sys.Enums;


namespace Prj
{
    [XmlTag("cJunction")]
	public class cJunction : ABasicPiping , ICalculation_Junction 
	{
		/// <summary>
		/// Created by BuildSectionListUpStream and cleared by SetSectionToNull; while they are
		/// null, the flow getters that read them return NaN.
		/// </summary>
		private cSection m_oSectionBranch = null;
        private cSection m_oSectionIn = null;
        /// <summary>
        /// Branch-side loss set by Calculate_Energy_Lost; the leg-side loss lives in the base
        /// class's m_rEnergyLost.
        /// </summary>
        private double m_rEnergyLost_Branch;
        /// <summary>
        /// Branch inlet pressure, set only by Calculate_Pressure.
        /// </summary>
        private double m_rPbranch_In;
        /// <summary>
        /// The branch is the second child; it is null until the junction has at least two children.
        /// </summary>
        private ABasicPiping m_oBranch
		{
			get
			{
                if( iChildCount > 1 ) return (ABasicPiping) oChild(1);
                else return null;
			}
		}

        /// <summary>
        /// A new junction picks the library element that matches the parent's inlet diameter, or
        /// diameter 0 when the parent is not piping.
        /// </summary>
        public cJunction ( Sys.Base.ANode zoParent ) : base ( zoParent )
        {
            double rDiam = ( oParent is ABasicPiping) ? ((ABasicPiping) oParent ).rDiam_In : 0;
            m_oLibElem = Lib.cJunction.FindLibElByDiameter ( rDiam );
            m_ePipingType = EPipingType.eJunction;

            sName = "Junction";
            // The next line dereferences m_oBranch, so this empty element must occupy child slot 1
            // for the constructor to complete.
            new cEmptyElem ( this );
            m_oBranch.sName = "(Branch) Empty";
        }
        public cJunction ( Sys.Base.ANode zoParent , System.Xml.XmlElement zoXmlElem ) : base ( zoParent , zoXmlElem ){}
    

        public override string 	sDisplayName
        {
            get
            {
                // Leg and branch diameters are scaled by 12, the feet-to-inches factor also used
                // for roof drain diameters; for example, 0.5 and 0.25 with angle 45 give "6x3 (45)
                // (H=...) Junction".
                string  sX = ( oLibJunction.rDiam_Leg * 12 ).ToString("G4")+ "x" + ( oLibJunction.rDiam_Branch * 12 ).ToString("G4")+
                    " (" + oLibJunction.rAngle .ToString("G4")+")  "+"(H="+rHeight_In.ToString("G4")+") "+ sName;
                return sX;
            }
        }
        public cSection   oSectionIn
		{
			get
			{
                return m_oSectionIn;
			}
		}
        public cSection   oSectionBranch
		{
			get
			{	
                return m_oSectionBranch;
			}
		}
        /// <summary>
        /// The outlet uses the base section handed in from downstream, not a section the junction
        /// creates.
        /// </summary>
        public cSection   oSectionOut
		{
			get
			{	
                return oSection;
			}
		}
 		/// <summary>
 		/// NaN before the sections are built; otherwise the branch section's flow.
 		/// </summary>
 		public double 	rQbranch_In
		{
			get
			{
				if( oSectionBranch == null    ) return double.NaN;
				return oSectionBranch.rQ;
			}
		}
        /// <summary>
        /// Unlike the leg flow getters, this one checks with eRaise, so a bad branch flow is raised
        /// rather than only flagged.
        /// </summary>
        public double   rQbranch_In_GUI
        {
            get
            {
                xxCheckQ_Branch_In ( EColorExceptioRule.eRaise );
                return rQbranch_In;

            }
        }

		public  double 	rQleg_Out
		{
			get
			{
				if( oSectionBranch == null   )  return double.NaN;
                return oSectionOut.rQ;
			}
		}
        public  double 	rQleg_Out_GUI
		{
			get
			{
                xxCheckQ_Leg_Out ( EColorExceptioRule.eIgnore );
                return rQleg_Out;
			}
		}
        public  double 	rQleg_In
		{
			get
			{
                if ( m_oSectionIn == null    ) return double.NaN;
                return oSectionIn.rQ;
			}
		}
		/// <summary>
		/// The main flow column shows the upstream leg flow.
		/// </summary>
		public override double 	rQ_GUI
		{
			get
			{
                xxCheckQ_Leg_In ( EColorExceptioRule.eIgnore );
				return rQleg_In;
			}
		}
		/// <summary>
		/// The leg inlet and outlet velocities both use the library's leg inner diameter; only the
		/// branch uses the branch inner diameter.
		/// </summary>
		public override double rV_In
		{
			get
			{
				return gMathEngine.CalculateVelocity ( rQleg_In , oLibJunction.rDiam_Leg_Inner );

			}
		}
		public override double rV_In_GUI
		{
			get
			{
				double rV = rV_In;
                this.xxxCheckVelocity ( "Up Stream Leg Velocity" , rV , EColorExceptioRule.eRaise );
				return rV;   
			}
		}
        /// <summary>
        /// Same value as rV_In without the GUI check; Calculate_Energy_Lost uses this one.
        /// </summary>
        public double rVleg_In
        {
            get
            {
                return gMathEngine.CalculateVelocity ( rQleg_In , oLibJunction.rDiam_Leg_Inner );
            }
        }
        public override double rV_Out
		{
			get
			{
				return gMathEngine.CalculateVelocity ( rQleg_Out ,  oLibJunction.rDiam_Leg_Inner );

			}
		}
		public override double rV_Out_GUI
		{
			get
			{
                double rV = rV_Out;
                this.xxxCheckVelocity ( "Down Stream Leg Velocity" , rV , EColorExceptioRule.eRaise );
                return rV;   
			}
		}

		public double rVbranch_In
		{
			get
			{
                return gMathEngine.CalculateVelocity ( rQbranch_In , oLibJunction.rDiam_Branch_Inner );

			}
		}
		public virtual double rVbranch_In_GUI
		{
			get
			{
				double rV = rVbranch_In;
                this.xxxCheckVelocity ( "Up Stream Branch Velocity" , rV , EColorExceptioRule.eRaise );
				return rV;   

			}
		}

        /// <summary>
        /// The leg loss is the base class's rEnergyLost, which Calculate_Energy_Lost fills.
        /// </summary>
        public double   rEnergyLost_Leg
		{
			get
			{
				return rEnergyLost;
			}
		}
        public  double 	rEnergyLost_Branch
		{
			get
			{
                return m_rEnergyLost_Branch;
			}
		}

        /// <summary>
        /// rPleg_In and rPleg_Out expose the base inlet and outlet pressures that
        /// Calculate_Pressure sets.
        /// </summary>
        public double rPleg_In
		{
			get
			{
                return rPressure_In;
			}
		}
        public double rPleg_Out
		{
			get
			{
                return rPressure_Out;
			}
		}
        public double rPbranch_In
        {
            get
            {
                return m_rPbranch_In;
            }
        }




		/// <summary>
		/// This casts the shared base field, so a non-junction element stored through the setter
		/// makes the getter throw.
		/// </summary>
		public Lib.cJunction oLibJunction
		{
			get
			{	return (Lib.cJunction)m_oLibElem;}
			set
			{	m_oLibElem=value;}
		}

        /// <summary>
        /// Persisted as the "Lib" XML attribute and shown as a combo box. The getter first checks
        /// the element with eRaise and shows "&lt;null&gt;" when none is set; the setter resolves
        /// the name through FindOrCreateNewByDisplName.
        /// </summary>
        [GUI("Library Element" , EControl.eDynamicComboBoxWithDetails , typeof(Lib.ALibElem ))]
        [XmlAttribute("Lib")]
        public string sLibElemName
		{
			get
			{	
                xxCheckLibraryElem ( EColorExceptioRule.eRaise );
                return U.DisplayNameOf ( m_oLibElem );
			}
			set
			{	
                m_oLibElem = Lib.cJunction.FindOrCreateNewByDisplName ( value );
			}
		}

        public ABasicPiping oBranch
        {
            get { return m_oBranch; }
        }
        /// <summary>
        /// Branch inlet velocity squared over 64.348, the same divisor used for the losses; a
        /// velocity of 8 gives about 0.995.
        /// </summary>
        public virtual double rVelocityHead_Breanch_In
        {
            get
            {
                double rV = rVbranch_In;
                return rV * rV / 64.348;
            }
        }

        /// <summary>
        /// Both coefficients are computed by the library element with this junction passed in, so
        /// they follow its current flows and sizes.
        /// </summary>
        public double rKleg
        {
            get
            {
                return oLibJunction.Calculate_FrictionFactor_K_ForLeg(this);
            }

        }
        public double rKbranch
        {
            get
            {
                return oLibJunction.Calculate_FrictionFactor_K_ForBranch(this);
            }
        }

        /// <summary>
        /// Only the leg inlet and branch sections are cleared; the outlet section in m_oSection
        /// stays assigned.
        /// </summary>
        public override void SetSectionToNull()
        {
            m_oSectionBranch = null;
            m_oSectionIn = null;

        }

        /// <summary>
        /// Called from downstream with the section this junction feeds. Fresh sections for the leg
        /// inlet and the branch let each upstream path compute its own flow, which
        /// Calculate_Flow_Merge later adds together. Either upstream call is skipped when that
        /// element is missing.
        /// </summary>
        public override void BuildSectionListUpStream ( cSection zoSection )
        {
            m_oSection = zoSection;
            m_oSectionBranch = new cSection();

            m_oSectionIn = new cSection();


            if ( oElem_In != null ) oElem_In .BuildSectionListUpStream ( m_oSectionIn );
            if ( m_oBranch != null ) m_oBranch.BuildSectionListUpStream ( m_oSectionBranch );

        }

        /// <summary>
        /// Each of these helpers validates one flow through the base xxxCheckQ with its own label
        /// and sets eCalStatus to eError on failure; a pass never resets the status to OK.
        /// </summary>
        private bool xxCheckQ_Branch_In  ( EColorExceptioRule zeRule )
        {
            bool bzQ = true;
            if( ! xxxCheckQ ("Branch Flow Rate (cbs)" , rQbranch_In , zeRule ) )
            {
                bzQ = false;
            }
            if ( ! bzQ ) eCalStatus = EStatus.eError;
            return bzQ;
        }
        private bool xxCheckQ_Leg_In ( EColorExceptioRule zeRule )
        {
            bool bzQ = true;
            if( ! xxxCheckQ ("Leg Flow Rate (cbs) up-stream " , rQleg_In , zeRule ) )
            {
                bzQ = false;

            }
            if ( ! bzQ ) eCalStatus = EStatus.eError;
            return bzQ;
        }
        private bool xxCheckQ_Leg_Out  ( EColorExceptioRule zeRule)
        {
            bool bzQ = true;
            if( ! xxxCheckQ ("Leg Flow Rate (cbs) down stream" , rQleg_Out , zeRule ) )
            {
                bzQ = false;
            }
            if ( ! bzQ ) eCalStatus = EStatus.eError;
            return bzQ;
        }

        /// <summary>
        /// The structural checks decide the return value and eCnfgStatus. The three flow checks run
        /// with eIgnore and affect only eCalStatus, never the result.
        /// </summary>
        public override bool CheckAll ( EErrRule zeErrRule )
        {
            bool	bzOK   = base.CheckAll ( zeErrRule);
            if ( oElem_In == null )
            {
                g.Error ( zeErrRule , " No Up Stream Element for Junction " + GetInfo()  );
                bzOK = false;
            }
            if ( oElem_Out == null )
            {
                g.Error ( zeErrRule , " No Down Stream Element for Junction " + GetInfo() );
                bzOK = false;
            }
            if ( oElem_Out == null )
            {
                g.Error ( zeErrRule , " No Down Stream Element for Junction " + GetInfo() );
                bzOK = false;
            }

            xxCheckQ_Branch_In ( EColorExceptioRule.eIgnore );
            xxCheckQ_Leg_In ( EColorExceptioRule.eIgnore );
            xxCheckQ_Leg_Out ( EColorExceptioRule.eIgnore );
      
            eCnfgStatus = bzOK ? EStatus.eOK : EStatus.eError;
            return bzOK;

        }

        /// <summary>
        /// Returns false and leaves the outlet untouched until both inlet sections report
        /// bIsCalDone; after that the outlet flow is their sum, so a leg flow of 1.2 plus a branch
        /// flow of 0.8 gives 2.0.
        /// </summary>
        public bool Calculate_Flow_Merge()
        {
            if ( !m_oSectionIn.bIsCalDone ) return false;
            if ( !m_oSectionBranch.bIsCalDone) return false;

            oSectionOut.rQ = m_oSectionIn.rQ + m_oSectionBranch.rQ;
            return true;
        }
        /// <summary>
        /// Each loss is its coefficient times that path's inlet velocity squared over 64.348; K =
        /// 0.5 with velocity 8 gives about 0.497. A NaN coefficient is logged but still used, so
        /// that loss becomes NaN.
        /// </summary>
        public override void Calculate_Energy_Lost()
        {
            base.Calculate_Energy_Lost();
            double rK1 = oLibJunction.Calculate_FrictionFactor_K_ForLeg(this);
            double rK2 = oLibJunction.Calculate_FrictionFactor_K_ForBranch(this);
            if ( double.IsNaN(rK1)) 
            {
                g.AddError ( "Cannot Calculate Energy lost for Leg K of Junction \"" + sName + "\"\r\n Junction Info :" + GetInfo() );
            }
            double rV1 = rVleg_In;
            m_rEnergyLost = rK1 * ( rV1 * rV1 ) / 64.348;
            if ( double.IsNaN(rK2)) 
            {
                g.AddError ( "Cannot Calculate Energy lost K for branch of Junction " );
            }
            double rV2 = rVbranch_In;
            m_rEnergyLost_Branch = rK2 * ( rV2 * rV2 ) / 64.348;

        }

        /// <summary>
        /// Works upstream. The downstream element's inlet pressure becomes this junction's outlet
        /// pressure, the leg and branch inlet pressures are derived from it, and only then are the
        /// leg inlet element and the branch asked to compute theirs. Any exception is logged with
        /// the element info and sets the outlet pressure to NaN.
        /// </summary>
        public override void Calculate_Pressure()
        {
            try
            {
                double rLength = rHeight_In - rHeight_Out;
                cProject zoProject = oProject;
                double rWaterDensity = zoProject.rWaterDensity;
                double rEnergyLost_Branch = this.rEnergyLost_Branch;
                double rEnergyLost_Leg = this.rEnergyLost_Leg;

                if ( oElem_Out == null) 
                { 
                    g.ThrowError ( "Only Discharge doesn't have output Element");
                    rPressure_In = double.NaN;
                    return;
                }
                double rVelocityHead_Breanch_In = this.rVelocityHead_Breanch_In;
                double rVelocityHead_Out = base.rVelocityHead_Out;
                double rVelocityHead_In = base.rVelocityHead_In;
                double rP_LegOut = oElem_Out.rPressure_In;
            
                // Each inlet pressure adds that path's loss and the outlet velocity head, then
                // subtracts the path's own inlet velocity head. For example, an outlet pressure of
                // 10, a leg loss of 0.5, an outlet head of 1.0 and an inlet head of 0.4 give a leg
                // inlet pressure of 11.1.
                double rP_BranchIn = rP_LegOut + rEnergyLost_Branch 
                    + rVelocityHead_Out - 	rVelocityHead_Breanch_In;
                double rP_LegIn = rP_LegOut + rEnergyLost_Leg 
                    + rVelocityHead_Out - rVelocityHead_In;

                rPressure_Out = rP_LegOut;
                rPressure_In = rP_LegIn;
                m_rPbranch_In = rP_BranchIn;
                // The running total follows the leg only; the branch loss is not added.
                m_rTotalEnergyLost = oElem_Out.m_rTotalEnergyLost + rEnergyLost_Leg;
                // A missing upstream element sets the leg inlet pressure to NaN before reporting,
                // and the branch is never visited when the leg inlet is missing.
                if ( oElem_In == null)
                {
                    rPressure_In = double.NaN;
                    g.ThrowError ( "Only Roof Drain doesn't have input Element"); return;
                }
                oElem_In.Calculate_Pressure();
                if ( m_oBranch == null)
                {
                    rPressure_In = double.NaN;
                    g.ThrowError ( "No Input Element for Leg Only Roof Drain doesn't have input Element" ); return;
                }
                m_oBranch.Calculate_Pressure();
            }
            catch(Exception zo ) 
            {
                g.AddError ( "Cannot Calculte Pressure for Element:" + GetInfo() , zo );
                rPressure_Out = double.NaN;

            }
        }
    }		
	
}
