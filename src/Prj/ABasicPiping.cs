/*
 * Models one element of a drainage piping tree and supplies its shared geometry, flow, pressure
 * and validation logic. In the tree, the parent is the downstream element and the first child is
 * the upstream one, so a roof drain sits at the upstream leaves and a discharge at the downstream
 * end. Each element gets its diameters and loss coefficient from a library element, and its flow
 * rate from a shared section. Calculate_Energy_Lost fills the friction loss, and then
 * Calculate_Pressure walks from downstream to upstream, filling pressures and cumulative loss
 * until a roof drain stores the total on its discharge. CheckAll resets the status flags and error
 * log, runs the configuration and range checks, and then runs the pressure, velocity and flow
 * checks.
 */
using System;
using System.Xml;
using XmlAttribute = A.XmlAttribute;
using A;

using Sys;
using Sys.Enums;
using Sys.GUI;
using Sys.Base;
using Sys.U;

using Prj;
using Lib;

namespace Prj
{
	public abstract class ABasicPiping : ABase, Sys.GUI.ICreateChild, ICalculation
	{
	    /// <summary>
	    /// Backing store for the m_oLibElem property below; assigning through that property also
	    /// copies the element's K.
	    /// </summary>
	    protected ALibElem m_xLibElem ;
	    /// <summary>
	    /// Starts at the "no material" marker; the constructors that take a parent replace it with
	    /// cMaterial.oAny or with the project material.
	    /// </summary>
	    protected cMaterial m_oMaterial = cMaterial.oNull;
		protected cRange m_oRange = new cRange();
	    /// <summary>
	    /// Set only by BuildSectionListUpStream and cleared by SetSectionToNull; while it is null,
	    /// rQ reads NaN and writing rQ logs an error.
	    /// </summary>
	    protected cSection  m_oSection = null;
		protected double m_rEnergyLost ;
		/// <summary>
		/// Friction loss summed from the discharge up to and including this element, written by
		/// Calculate_Pressure.
		/// </summary>
		internal double m_rTotalEnergyLost ;
		protected double m_rV_In ;
		protected double m_rV_Out ;
		protected double m_rPressure_In ;
		protected double m_rPressure_Out ;
		protected double m_rK ;
		/// <summary>
		/// Setting a non-null library element overwrites m_rK with its rK, so a K entered by hand
		/// is lost when the library element changes; setting null leaves m_rK as it was.
		/// </summary>
		protected ALibElem m_oLibElem
		{
			get { return m_xLibElem ; }
			set 
			{
				m_xLibElem = value ;
				if ( m_xLibElem != null )
				  m_rK = m_xLibElem.rK ;
			}	
		}
		
		
		/// <summary>
		/// Seeds both heights from the parent's inlet height, so a new element starts level with
		/// its downstream neighbour; with no piping parent, both heights start at 0.
		/// </summary>
		private void xxInitHeight()
		{
			oRange.rHeight_In = this.oParent is ABasicPiping ? ((ABasicPiping)this.oParent).oRange.rHeight_In : 0;
			oRange.rHeight_Out = oRange.rHeight_In ;
		}
		
		/// <summary>
		/// Roof drains and discharges must carry cMaterial.oAny (xxCheckMaterial enforces this);
		/// every other element inherits the project material.
		/// </summary>
		private void xxInitMaterial()
		{
			if (this is cRoofDrain || this is cDischarge  )
			{
				m_oMaterial = cMaterial.oAny ;
			}
			else
				this.m_oMaterial = this.oProject.oMaterial;

		}
		
		/// <summary>
		/// Every new element except an empty element or a roof drain gets a cEmptyElem as its first
		/// child, which becomes its upstream element (oElem_In). A roof drain is the upstream end,
		/// so it gets none. The empty-element guard stops the cEmptyElem constructor from creating
		/// children without end.
		/// </summary>
		private void xxInit(ANode zoParent)
		{
			if ( !(this is cEmptyElem ) )
			{
				if ( !(this is cRoofDrain) )
				{
					new cEmptyElem(this) ;
				}
			}
			
		}

        #region Constructors
        /// <summary>
        /// Init order matters: xxInit creates the empty upstream child first, and xxInitHeight
        /// reads the parent's range, which the parent's own constructor has already seeded.
        /// </summary>
        public ABasicPiping(ANode zoParent)
		:
		 base(zoParent)
		 {
			xxInit(zoParent) ;
			xxInitMaterial() ;
			xxInitHeight() ;
		 }

		public ABasicPiping(ANode zoParent,string zsName)
		:
		base(zoParent,zsName)
		 {
			xxInit(zoParent) ;
			xxInitMaterial() ;
			xxInitHeight() ;
		}

		/// <summary>
		/// Loading from XML skips all three xxInit steps, so the child elements, material and
		/// heights come only from what the XML and the base constructor load.
		/// </summary>
		public ABasicPiping(ANode zoParent,System.Xml.XmlElement zoXmlElem)
		: 
		base(zoParent,zoXmlElem) 
		{}
        #endregion Constructors

        # region Properties
        #region General
        public override int iPK { get => base.iPK; set => base.iPK = value; }

		/// <summary>
		/// Walks the parent chain, starting with this element itself, and returns the first
		/// discharge found, or null. The energy-lost members below dereference the result without a
		/// null check, so they need a discharge downstream.
		/// </summary>
		public cDischarge oDischarge 
		{
			get 
			{
				ANode loPrnt = this ;
				while ( loPrnt != null )
				{
					if (loPrnt is cDischarge )
						return loPrnt as cDischarge ;
					loPrnt = loPrnt.oParent ;
				}
				return null ;
			}
		}
		

	    /// <summary>  may be undefined  </summary>
		public cSection oSection 
		{
		    get { return m_oSection ; }
		}
		

		public EPipingType ePipingType 
		{
			get { return m_ePipingType ; }
		}
		

		/// <summary>
		/// Upstream neighbour: child 0 by convention; further children (such as a junction branch)
		/// are not returned here.
		/// </summary>
		public virtual ABasicPiping oElem_In
		{
			get
			{
				if ( this.iChildCount >  0 )
					return (ABasicPiping)this.oChild(0) ;			
				else 
					return null ;
			}
		}
		

		/// <summary>
		/// Downstream neighbour: the parent when it is a piping element, otherwise null, which is
		/// what marks a discharge as the downstream end.
		/// </summary>
		public virtual ABasicPiping oElem_Out 
		{
			get
			{
				if ( (this.oParent as ABasicPiping) == null )
					return null ;
				else
					return (ABasicPiping)this.oParent ;
			}
		}
		

		[GUIAttribute("Loss Coefficient (K)",EControl.eTextBox)]
		[XmlAttribute("K")]
		public virtual double rK
		{
			get {return m_rK;}
			set 
			{
				m_rK= value ;
			}
		}
		

		[GUIAttribute("Name")]
		[XmlAttribute("Name")]
		public override string sName
		{
			get { return base.sName; }
			set	{ base.sName = value ;}
		}
		

		/// <summary>
		/// Builds the tree label from optional prefixes: diameter first, then height, then the
		/// name. For example, a horizontal pipe 12.5 high with rDiam_Out 0.5 shows "(6) (H=12.5)
		/// name", and a reducer with out 0.5 and in 0.25 shows "(6x3) ".
		/// </summary>
		public override string sDisplayName
		{
			get 
			{
				string lsPH4="";
				string lsPrfxD="";
				string lsPfx="";
				// Sloped or vertical pipes show both ends as "out-in"; every other element shows
				// only its inlet height.
				if (cProject.oRoot.bIsDisplayHeightPrfx)
				{
					if ( this is cPipe ) 
					{
						cPipe loEP=(cPipe)this;
						if ( loEP.bIsHorizontal )
						{
							lsPH4="(H="+ this.rHeight_In.ToString("G4")+") ";
						}
						else
						{
							lsPH4="(H="+ this.rHeight_Out.ToString("G4")+ "-"+ this.rHeight_In.ToString("G4")+ ") ";
						}
					}
					else
					{
						lsPH4="(H="+ this.rHeight_In.ToString("G4")+") ";
					}
				}
				if (cProject.oRoot.bIsDisplayDiameterPrfx)
				{
					if ( this is cDischarge ) 
					{
						var loD = (cDischarge)this ;
						// Discharge uses its own rDiameter scaled by 12, not the library-based GUI
						// diameters.
						lsPrfxD = "(" + (loD.rDiameter * 12).ToString("G4") + ") " ;
					}
					else 
                    {
						if ( this.rDiam_In != this.rDiam_Out)
						{
                            lsPrfxD = "(" + this.rDiam_Out_GUI.ToString("G4") + "x" + this.rDiam_In_GUI.ToString("G4") + ") ";
                        }
						else
						{
							lsPrfxD = "(" + this.rDiam_Out_GUI.ToString("G4") + ") ";
						}
					}
				}
				// A child of a junction is tagged as the junction's branch or as its leg (main
				// line). It also uses sName instead of the base display name.
				if ( this.oParent as cJunction != null )
				{
					var loJunct = this.oParent as cJunction ;
					if (loJunct.oBranch  == this)
					{            
						lsPfx = "[Branch] "+ lsPrfxD+lsPH4 + this.sName ;
					}
					else
					{
						lsPfx = "[Leg] "+ lsPrfxD+lsPH4 + this.sName ;
					}					
				}
				else
				{
					lsPfx = lsPrfxD + lsPH4 + base.sDisplayName ;
				}

				
				return lsPfx ;
			}
		}
		

		public cRange oRange 
		{
			get { return m_oRange;}
			set {m_oRange= value ;}
		}

		/// <summary>
		/// Propagates from that elem up stream elements  height .
		/// during the specified height's range validation. 
		/// </summary>
		/// <param name="zrHeight">Input/Output pipe's height </param>
		internal virtual void xxPropagate_Height_UpStream(double zrHeight)
		{
			// While an attribute set is in progress, this returns at once and changes no height.
			// Otherwise it sets this inlet height through rHeight_In, which also moves the outlet
			// unless the element is a sloped or vertical pipe. It then pushes the same height onto
			// the outlet of the upstream neighbour and of a junction's branch, and recurses up
			// each one.
			if(AAttribute.bIsSetInProgress )
				return;
			rHeight_In = zrHeight ;

			if (oElem_In != null)
			{
				oElem_In.oRange.rHeight_Out = zrHeight ;
				oElem_In.xxPropagate_Height_UpStream(zrHeight);
			}
			if (this is cJunction)
			{				
				cJunction loJCT = (cJunction) this ;
				var loBr = loJCT.oBranch ;
				if (loBr != null)
				{
					loBr.oRange.rHeight_Out = zrHeight ;
					loBr.xxPropagate_Height_UpStream(zrHeight);
				}
			}
		}
		

		/// <summary>
		/// Propagates from that elem down stream elements  height .
		/// during the specified height's range validation. 
		/// </summary>
		/// <param name="zrHeight">Input/Output pipe's height </param>
		internal virtual void xxPropagate_Height_DownStream(double zrHeight)
		{
			// Sets this outlet height, pushes it onto the downstream neighbour's inlet and
			// recurses downstream. At a junction it also pushes the height up the branch and the
			// leg. The inequality tests stop the upstream walk when a neighbour already has the
			// height.
			if(AAttribute.bIsSetInProgress )
				return;
			
		
			rHeight_Out = zrHeight ;
			if (this.oElem_Out != null)
			{
				oElem_Out.m_oRange.rHeight_In = zrHeight ;
				oElem_Out.xxPropagate_Height_DownStream(zrHeight);
			}
			if (this is cJunction)
			{				
				cJunction loJCT = (cJunction) this ;
                // set branch across input  to height of junction  and propagate
				var loBr = loJCT.oBranch ;
				if (loBr != null)
				{
					if (loBr.oRange.rHeight_Out != zrHeight)
					{
						loBr.oRange.rHeight_Out = zrHeight ;
						loBr.xxPropagate_Height_UpStream(zrHeight);
					}
				}
                // set leg across output to height of branch across input and propagate
				if (oElem_In != null)
				{
					if (oElem_In.oRange.rHeight_Out != zrHeight)
					{
						oElem_In.m_oRange.rHeight_Out = zrHeight ;
						oElem_In.xxPropagate_Height_UpStream(zrHeight);
					}
				}
			}
			
		}
		

		/// <summary>
		/// Reads NaN when there is no range. The setter creates a range on demand. It also copies
		/// the value to the outlet for all elements except sloped or vertical pipes, which keep
		/// separate end heights.
		/// </summary>
		[XmlAttribute("H")]
		public virtual double rHeight_In
		{
			get 
			{
				if (this.m_oRange == null )
					return double.NaN ;
				else
					return m_oRange.rHeight_In;
			}
			set 
			{
				if (m_oRange==null)
					m_oRange = new cRange();

				m_oRange.rHeight_In = value ;
				if ( this is cPipe )
				{
					cPipe loPipe = (cPipe)this ;
					if ( loPipe.bIsHorizontal)
						m_oRange.rHeight_Out = value ;
				}
				else
					m_oRange.rHeight_Out = value ;
			}
		}
		/// <summary>
		/// Mirror of rHeight_In: writing the outlet also moves the inlet unless the element is a
		/// sloped or vertical pipe.
		/// </summary>
		public virtual double rHeight_Out
		{
			get 
			{
				if (this.m_oRange == null )
					return double.NaN ;
				else
					return m_oRange.rHeight_Out;
			}
			set 
			{
				if (m_oRange==null)
					m_oRange = new cRange();

				m_oRange.rHeight_Out = value ;
				if ( this is cPipe )
				{
					cPipe loPipe = (cPipe)this ;
					if ( loPipe.bIsHorizontal)
						m_oRange.rHeight_In = value ;
				}
				else
					m_oRange.rHeight_In = value ;
			}
		}

		/// <summary>
		/// The getter validates the whole range first and throws a colour exception when the check
		/// fails. The setter fans the value out upstream, then sets the outlet, then fans it out
		/// downstream, so the neighbours on both sides end up level with this element.
		/// </summary>
		[GUIAttribute("Height (ft)")]
		public virtual double rHeight_In_GUI
		{
			get 
			{
				xxCheckHeight_In();
				return m_oRange.rHeight_In;
			}
			set 
			{
				xxPropagate_Height_UpStream(value);
				rHeight_Out = value;
				xxPropagate_Height_DownStream(value);
			
			}
		}
		
		/// <summary>
		/// Placeholder for subclasses: the base value is always 0 and setting it only logs an
		/// error.
		/// </summary>
		public virtual double rHeight_Diff 
		{
			get	{ return 0;}
			set 
			{
				g.AddErrorF("Property SET :rHeight_Diff must be overriden ... type element: \"{0}" + this.GetType().Name, new object[0]);
			}
		}
		

		[GUIAttribute("Total Height (ft)")]
		public virtual double rHieghtDiff_GUI
		{
			get 
			{
				return this.rHeight_Diff;
			}
		}
		

		public virtual double rLength
		{ 
			get	{ return m_oRange.rLength;}
		}
		

		public virtual double rDX 
		{
			get {return m_oRange.rDX;}
			set	{ m_oRange.rDX = value; }
		}

        #endregion General

        #region Material

        public cMaterial oMaterial 
		{
			get { return m_oMaterial;}
			set	{ m_oMaterial = value;}
		}

		[GUIAttribute("Material",EControl.eComboBox,typeof( cMaterial))]
		[XmlAttribute("Mat")]
		public virtual string sMaterial 
		{
			get 
			{
				if (!Sys.U.U.CheckMaterial(EErrRule.eIgnore,this.m_oMaterial))
				{
					cExceptionColor loE = new cExceptionColor(	this,gColor.LightRed, Sys.U.U.DisplayNameOf(m_oMaterial)) ;
					throw loE ;
				}

				return  m_oMaterial.sName ;
				
				

			}
			set	{ m_oMaterial =  cMaterial.FindOrCreateNew(value);}
		}
		
		#endregion Material

		#region LibraryElement

		public ALibElem oLibElem 
		{
			get {return m_oLibElem;}
			set {m_oLibElem = value;}
		}
		

		#endregion Library Element

		#region Pressure

		public virtual double rPressure_In		
		{

			get { return m_rPressure_In;	}
			set { m_rPressure_In = value;	}
		}		
		

		/// <summary>
		/// Displays the inlet static pressure and checks it against the project limits, with
		/// dynamic pressure taken as static minus velocity head. For example, P_in 5 with velocity
		/// head 1.2 checks 5 and 3.8, and a failure throws instead of returning.
		/// </summary>
		public virtual double rPressure_GUI	   
		{
			get 
			{ 
				var lrStPrs = m_rPressure_In ;
				var lrDyn = m_rPressure_In - rVelocityHead_In ;
				xxCheckPressure(EColorExceptioRule.eRaise,lrStPrs,lrDyn);				
				return lrStPrs;
			}
		}
		

		public virtual double rPressure_Out	   
		{
			get { return m_rPressure_Out;}
			set	{ m_rPressure_Out = value;}
		}
		

		/// <summary>
		/// Same check as rPressure_GUI, applied at the outlet.
		/// </summary>
		public virtual double rPressure_Out_GUI 
		{
			get 
			{ 
				var loPA = m_rPressure_Out;
				var loPD = m_rPressure_Out  -  rVelocityHead_Out;
				xxCheckPressure(EColorExceptioRule.eRaise,loPA,loPD);
				return loPA;
			}
		}

        #endregion Pressure

        #region Velocity

        /// <summary>
        /// Derived on every read from the section flow and the library inner diameter, so it is NaN
        /// whenever either of those is missing. m_rV_In and m_rV_Out are not used here.
        /// </summary>
        public virtual double rV_In 
		{
			get { return  gMathEngine.CalculateVelocity(rQ,rDiam_In_Inner); }
		}
		
		public virtual double rV_In_GUI 
		{
			get 
			{
				xxCheckVelocity_In(EColorExceptioRule.eRaise);
				return gMathEngine.CalculateVelocity(rQ,rDiam_In_Inner); 
			}
		}

        public virtual double rV_Out 
		{
			get { return  gMathEngine.CalculateVelocity(rQ,rDiam_Out_Inner); }
		}
		

		public virtual double rV_Out_GUI 
		{
			get 
			{
				xxCheckVelocity_Out(EColorExceptioRule.eRaise);
				return gMathEngine.CalculateVelocity(rQ,rDiam_Out_Inner); 
			}
		}
        #endregion Velocity

        #region Diameters

        /// <summary>
        /// Gets and Sets inside  diameter at the entrance of the pipe  .
        /// The spec is based HPR-195 . Table 4 
        /// </summary>
        public virtual double rDiam_In_Inner
		{
			get 
			{ 
				if (m_oLibElem == null )
					return double.NaN ;
				else			
					return m_oLibElem.rDiamIn_Inner; 
			}
		}

		public virtual double rDiam_In
		{
			get 
			{ 
				if (m_oLibElem == null )
					return double.NaN ;
				else			
					return m_oLibElem.rDiam_In; 
			}
		}

		public virtual double rDiam_In_GUI
		{
			get 
			{ 
				if (m_oLibElem == null )
					return double.NaN ;
				else			
					return m_oLibElem.rDiam_In*12; 
			}
		}

		public virtual double rDiam_Out_Inner
		{
			get 
			{ 
				if (m_oLibElem == null )
					return double.NaN ;
				else			
					return m_oLibElem.rDiamOut_Inner; 
			}
		}

		public virtual double rDiam_Out
		{
			get 
			{ 
				if (m_oLibElem == null )
					return double.NaN ;
				else			
					return m_oLibElem.rDiam_Out; 
			}
		}


		public virtual double rDiam_Out_GUI
		{
			get 
			{ 
				if (m_oLibElem == null )
					return double.NaN ;
				else			
					return m_oLibElem.rDiam_Out*12; 
			}
		}

		
		#endregion Diameter

		#region Flow Rate
		/// <summary>
		/// Flow comes from the shared section, so every element in the same section reports the
		/// same value.
		/// </summary>
		public virtual double rQ		
		{
			get	
			{
			    if ( m_oSection == null )
			        return double.NaN ;
                else
				    return m_oSection.rQ ; 
			}
			set
			{
                if (m_oSection == null)
                    g.AddError("m_oSection == null" + this.GetInfo()) ;
                else
				    this.m_oSection.rQ = value ;
			}
		}
		
		public virtual double rQ_GUI		    
		{
			get 
			{
                xxCheckQ(EColorExceptioRule.eRaise);
				return rQ ;
			}
		}

		#endregion Flow Rate

		#region Energy Lost
		public virtual double rEnergyLost
		{
			get 
			{
				return m_rEnergyLost ;
			}
			set
			{
				m_rEnergyLost = value ;
			}
		}

		/// <summary>
		/// Formats the inlet total head as P + V + Fr + H. Fr is the friction still to be lost
		/// between here and the roof drain: the discharge's roof total minus the loss summed from
		/// the discharge up to this element. For example, with a roof total of 8 and 3 summed here,
		/// Fr is 5.
		/// </summary>
		public virtual string rTotalEnergyLost_In_GUI			
		{
			get 
			{
				double	lrFrEnrg  =    oDischarge.m_rRoofEnergyLost - m_rTotalEnergyLost ;
				double lrE = (rPressure_In + rVelocityHead_In + lrFrEnrg + rHeight_In);
				string lsMsg = lrE.ToString("G4") + " = " 
					+ this.rPressure_In.ToString("G4") + "(P) + " 
					+ this.rVelocityHead_In.ToString("G4") + "(V) +" 
					+ lrFrEnrg.ToString("G4") 
					+ "(Fr) +" + this.rHeight_In.ToString("G4") + "(H)";

				return lsMsg;
			}
		}
		

		/// <summary>
		/// The outlet is downstream of this element's own loss, so m_rEnergyLost is added back into
		/// Fr.
		/// </summary>
		public virtual string rTotalEnergyLost_Out_GUI			
		{
			get 
			{
				double	lrFrEnrg  =    oDischarge.m_rRoofEnergyLost - m_rTotalEnergyLost + m_rEnergyLost;

				double llrE = (rPressure_Out + rVelocityHead_Out + lrFrEnrg + rHeight_Out);
				string lsMsg = llrE.ToString("G4")
					+ " = " + this.rPressure_Out.ToString("G4") + "(P) + "
					+ this.rVelocityHead_Out.ToString("G4") + "(V) +" 
					+ lrFrEnrg.ToString("G4") + "(Fr) + " 
					+ this.rHeight_Out.ToString("G4") + "(H) ";

				return lsMsg;
			}
		}
		

		public virtual string rTotalEnergyLost_GUI			
		{
			get 
			{
				return rTotalEnergyFr_GUI;
			}
		}
		

		/// <summary>
		/// Valid only after Calculate_Pressure has reached a roof drain, since that is what writes
		/// m_rRoofEnergyLost on the discharge.
		/// </summary>
		public virtual string rTotalEnergyFr_GUI
		{
			get 
			{
				double	lrFrEnrg  =    oDischarge.m_rRoofEnergyLost - m_rTotalEnergyLost ;

				string lsMsg = lrFrEnrg.ToString("G4") + "(Friction) = " 
					+ oDischarge.m_rRoofEnergyLost.ToString("G4") + "(Total Friction lost) - "
					+ this.m_rTotalEnergyLost.ToString("G4")  + "(Friction Lost From Discharge)";

				return lsMsg;
			}
		}
		

		public virtual double rRoofEnergyLost_GUI			
		{
			get 
			{
				return   oDischarge.m_rRoofEnergyLost  ;
			}
		}
		

		[GUIAttribute("Total Friction Lost (ft)")]
		public double rFrEnergyLost_GUI
		{
			get 
			{
				return   oDischarge.m_rRoofEnergyLost - m_rTotalEnergyLost ;
			}
		}
		

		#endregion Energy Lost
		

		/// <summary>
		/// Velocity head v²/2g. For example, v = 8 gives 64/(2g) in the units of
		/// MathEngine.gConst.g.
		/// </summary>
		public virtual double rVelocityHead_Out			  
		{
			get 
			{
				var v = this.rV_Out ;
				return v*v/2/MathEngine.gConst.g ;
			}
		}
		

		public virtual double rVelocityHead_In			 
		{
			get 
			{
				var v = this.rV_In ;
				return v*v/2/MathEngine.gConst.g ;
			}
		}
		

		public virtual double rVelocityHead_Out_GUI 
		{
			get 
			{ 
				var v = this.rV_Out  ;
				var lrVelHead = v*v/2/MathEngine.gConst.g ;
				xCheckDoubleReadOnly("Velocity Head Out",EColorExceptioRule.eRaise,lrVelHead);
				return lrVelHead;
			}
		}

		public virtual double rVelocityHead_In_GUI						  
		{
			get 
			{ 
				var v = this.rV_In  ;
				var lrVelHead = v*v/2/MathEngine.gConst.g ;
				xCheckDoubleReadOnly("Velocity Head In",EColorExceptioRule.eRaise,lrVelHead);
				return lrVelHead;
			}
		}
		
		#region Calculate_Section
		/// <summary>
		/// Assigns the section to this element and, recursively, to every element reached through
		/// oElem_In. The walk follows child 0 only, so a junction branch does not get the section
		/// through this method.
		/// </summary>
		public virtual void BuildSectionListUpStream(cSection zoSection)
		{
			m_oSection = zoSection ;
			if (this.oElem_In != null)
				this.oElem_In.BuildSectionListUpStream(zoSection);

		}
		#endregion

		public virtual void SetSectionToNull()
		{
			m_oSection = null ;
		}
		/// <summary>
		/// Logs and flags errors for an invalid or non-positive flow. For example, a flow of 0 or
		/// -0.2 sets eCalStatus to error, and under eRaise it throws a light-red colour exception.
		/// Under eIgnore the method returns false instead.
		/// </summary>
		protected bool xxxCheckQ( string zsTitle ,double zrQ, EColorExceptioRule zeRule )
		{
			var lbRes = true ;
			double lrQ = zrQ ;

			if ( ! xCheckDoubleReadOnly(zsTitle,zeRule,lrQ))
			{
				lbRes= false ;
			}
			
			if ( lrQ <= 0.0 )
			{
                var lsMsg = zsTitle + " flow rate is too small\r\n : " + lrQ.ToString("G4") + "\r\n";
				eCalStatus = EStatus.eError ;
				xxAdddErrorToLog(lsMsg);
				if ( zeRule == EColorExceptioRule.eRaise )
				{

					cExceptionColor loE = new cExceptionColor(this,gColor.LightRed, lrQ.ToString("G4")) ;
					throw loE ;
				}
				lbRes= false ;
			}

			if (lbRes == false)
				eCalStatus = EStatus.eError ;

			return lbRes ;
		}

		protected bool xxCheckQ(EColorExceptioRule zeRule)
		{
			return this.xxxCheckQ( "Flow Rate (cbs)",this.rQ, zeRule ) ;
		}
		
		#region AdditionalCheckSection
		/// <summary>
		/// Fails when the library element is missing or its own configuration status is an error,
		/// and marks this element's configuration status as an error.
		/// </summary>
		protected bool xxCheckLibraryElem(EColorExceptioRule zeRule)
		{
			if ( m_oLibElem == null  || m_oLibElem.eCnfgStatus == EStatus.eError  )
			{
				this.xxAdddErrorToLog("Bad Configuration of Library Element : \"" + Sys.U.U.DisplayNameOf(m_oLibElem ) + "\"");
				eCnfgStatus = EStatus.eError ;

				if (zeRule == EColorExceptioRule.eRaise)
				{
					cExceptionColor loE = new cExceptionColor(this,gColor.LightRed,  Sys.U.U.DisplayNameOf(m_oLibElem) ) ;
					throw loE ;
				}

				return false ;
			}
			else
				return true ;
		}

		/// <summary>
		/// Checks pressure against the project limits in a fixed order, so that the hard limit wins
		/// over the 80% warning. NaN is caught first because comparisons with NaN are always false.
		/// Every failure sets eCalStatus to error and returns false, or throws under eRaise.
		/// </summary>
		protected bool xxCheckPressure (EColorExceptioRule zeRule, double rPst, double rPdyn)
		{
			var loPrj = this.oProject ;	
			if ( double.IsNaN(rPst) || double.IsNegativeInfinity(rPst) || double.IsPositiveInfinity(rPst) )
			{
				this.xxAdddErrorToLog("Pressure has bad value");
				eCalStatus = EStatus.eError ;
			
				if ( zeRule == EColorExceptioRule.eRaise )
				{
					cExceptionColor loE = new cExceptionColor(this,gColor.GrayRed,rPst.ToString("G4")) ;
					throw loE ;
				}
				return false ;
			}
					
			// With rMaxNegativePressure at -10, a pressure of -12 fails here (grey-red), while -9
			// passes here but fails the 80% test below (-9 < -8, grey-yellow).
			if (rPst < loPrj.rMaxNegativePressure)
			{
				var lsMsg  = "Static pressure exceeds the limit ... \r\n Static pressure : " + rPst.ToString()
					+ "\r\n Max negative pressure : " + loPrj.rMaxNegativePressure.ToString()
					+ "\r\n Element : "  +	this.GetInfo();
				this.xxAdddErrorToLog(lsMsg);					
				
				eCalStatus = EStatus.eError ;			
				if ( zeRule == EColorExceptioRule.eRaise )
				{
					cExceptionColor loE = new cExceptionColor(this,gColor.GrayRed,rPst.ToString("G4")) ;
					throw loE ;
				}
				

				return false ;
			}
 
			 if (rPst < 0.8 * loPrj.rMaxNegativePressure)
			{
				var lsMsg  = "Static pressure exceeds the 80% limit... \r\n Static pressure : " + rPst.ToString()
					+ "\r\n Max negative pressure : " + loPrj.rMaxNegativePressure.ToString()
					+ "\r\n Element : "  +	this.GetInfo();
				xxAdddErrorToLog(lsMsg);
			    eCalStatus = EStatus.eError ;			
				if ( zeRule == EColorExceptioRule.eRaise )
				{
					cExceptionColor loE = new cExceptionColor(this,gColor.GrayYellow,rPst.ToString("G4")) ;
					throw loE ;
				}
				return false ;
			 
			}

			// Both positive tests compare the static value but report and colour using the dynamic
			// value. For example, with a maximum of 20, a static 25 fails the hard limit and a
			// static 17 fails the 80% limit (17 > 16).
			if (rPst > loPrj.rMaxPositivePressure)
			{
				var lsMsg  = "Dynamic Pressure exceeds the limit... \r\n Dynamic Pressure : " + rPdyn.ToString()
					+ "\r\n Max Positive Pressure : " + loPrj.rMaxPositivePressure.ToString("G4")
					+ "\r\n Element : "  +	this.GetInfo();
				this.xxAdddErrorToLog(lsMsg) ;
				this.eCalStatus = EStatus.eError ;			

				if (zeRule == EColorExceptioRule.eRaise)
				{
					cExceptionColor loE = new cExceptionColor(this,gColor.GrayRed,rPdyn.ToString("G4")) ;
					throw loE ;	
				}
				return false ;
			}


		  if ( rPst > 0.8 * loPrj.rMaxPositivePressure)
		  {
				var lsMsg  = "Dynamic pressure exceeds the 80% limit... \r\n Dynamic Pressure : " + rPdyn.ToString()
					+ "\r\n Max Positive Pressure : " + loPrj.rMaxPositivePressure.ToString("G4")
					+ "\r\n Element : "  +	this.GetInfo();
				xxAdddErrorToLog(lsMsg);
				eCalStatus = EStatus.eError ;			
  
				if (zeRule == EColorExceptioRule.eRaise)
				{
					cExceptionColor loE = new cExceptionColor(this,gColor.GrayYellow,rPdyn.ToString("G4")) ;
					throw loE ;
				}

				return false ;

		  }
			return true ;
		}

		/// <summary>
		/// Uses the full range check, so any range fault (not only the height) throws, with the
		/// inlet height as the shown value.
		/// </summary>
		protected bool xxCheckHeight_In()
		{
			if ( ! xxCheckRange(EErrRule.eRaiseError) )
			{
				eCnfgStatus = EStatus.eError ;
				cExceptionColor loE = new cExceptionColor(this,gColor.LightRed,rHeight_In.ToString("G4")) ;
				throw loE ;
			}
			return true ; 
		}
		protected bool xxCheckHeight_Out()
		{
			if ( ! xxCheckRange(EErrRule.eRaiseError) )
			{
				eCnfgStatus = EStatus.eError ;
				cExceptionColor loE = new cExceptionColor(this,gColor.LightRed,rHeight_Out.ToString("G4")) ;
				throw loE ;
			}
			return true ; 
		}
		protected bool xxCheckLength( )
		{
			if ( ! xxCheckRange(EErrRule.eRaiseError) )
			{
				eCnfgStatus = EStatus.eError ;
				cExceptionColor loE = new cExceptionColor(this,gColor. GrayRed,rLength.ToString("G4")) ;
				throw loE ;
			}
			return true ; 
		}
		/// <summary>
		/// Roof drains and discharges must hold exactly cMaterial.oAny. Every other element needs a
		/// real material, so null, oNull and oAny all fail.
		/// </summary>
		protected bool xxCheckMaterial(EColorExceptioRule zeRule)
		{
			if (( this is cDischarge ) || ( this is cRoofDrain ) )
			{
				if ( m_oMaterial == null  || m_oMaterial != cMaterial.oAny)
				{
					eCnfgStatus = EStatus.eError ;
					this.xxAdddErrorToLog("Material must be \"<Any>\" for element " + this.GetInfo());
					if (zeRule == EColorExceptioRule.eRaise)
					{
						cExceptionColor loE = new cExceptionColor(this,gColor.LightRed,Sys.U.U.DisplayNameOf(m_oMaterial)) ;
						throw loE ;
					}
					return false ;

				}
			}
			else
			{
				if ( m_oMaterial == null || m_oMaterial == cMaterial.oNull ||  m_oMaterial == cMaterial.oAny )
				{	
					eCnfgStatus = EStatus.eError ;
					this.xxAdddErrorToLog("Bad Material for element :" + this.GetInfo() );
					if (zeRule == EColorExceptioRule.eRaise)
					{
						cExceptionColor loE = new cExceptionColor(this,gColor.LightRed,Sys.U.U.DisplayNameOf(m_oMaterial)) ;
						throw loE ;
					}
					return false ;

				}
			}
			
			return true ; 
		}

		/// <summary>
		/// Chks the  velocity in range of [0; 100]  . This is not design limit
		/// </summary>
		/// <param name="zsTitle"></param>
		/// <param name="zrV"></param>
		/// <param name="zeRule"></param>
		/// <returns></returns>
		protected bool xxxCheckVelocity(string zsTitle, double zrV,EColorExceptioRule zeRule)
		{
			// NaN and infinite values fail along with anything outside [0, 100].
			var lrV = zrV  ;

			if (lrV <0.0 ||  lrV > 100.0 || double.IsNaN(lrV) || double.IsPositiveInfinity(lrV) || double.IsNegativeInfinity(lrV) )
			{
				this.eCalStatus = EStatus.eError ;
				this. xxAdddErrorToLog( zsTitle + " is out of range [0..100]" + this.GetInfo());
				if (zeRule == EColorExceptioRule.eRaise)
				{
					cExceptionColor loE = new cExceptionColor(this,gColor.GrayRed,lrV.ToString("G4")) ;
					throw loE ;
				}

				return false ;

			}
			return true ;
		}

		/// <summary>
		/// A roof drain is the upstream end, so its inlet velocity must be zero within 0.1. Other
		/// elements use the general [0, 100] window.
		/// </summary>
		protected bool xxCheckVelocity_In(EColorExceptioRule zeRule)
		{

			var lrV = this.rV_In  ;	

			if (this is cRoofDrain)
			{
				if (Math.Abs(lrV) > 0.1 || double.IsNaN(lrV) || double.IsPositiveInfinity(lrV) || double.IsNegativeInfinity(lrV) )
				{
					eCalStatus = EStatus.eError ;
					this. xxAdddErrorToLog("Up stream Velocity for Roof drain must be 0" + this.GetInfo());
					if (zeRule == EColorExceptioRule.eRaise)
					{
						cExceptionColor loE = new cExceptionColor(this,gColor.GrayRed,lrV.ToString("G4")) ;
						throw loE ;
					}
					return false ;

				}
				else
					return true ;
			}
			else if (lrV <0.0 ||  lrV > 100.0 || double.IsNaN(lrV) || double.IsPositiveInfinity(lrV) || double.IsNegativeInfinity(lrV) )
			{
				this.eCalStatus = EStatus.eError ;
				this. xxAdddErrorToLog("Up stream Velocity is out of range [0..100]" + this.GetInfo());
				if (zeRule == EColorExceptioRule.eRaise)
				{
					cExceptionColor loE = new cExceptionColor(this,gColor.GrayRed,lrV.ToString("G4")) ;
					throw loE ;
				}

				return false ;

			}
			return true ;
		}

		/// <summary>
		/// A discharge is the downstream end, so its outlet velocity must be zero within 0.1. Other
		/// elements use the general [0, 100] window.
		/// </summary>
		protected bool xxCheckVelocity_Out(EColorExceptioRule zeRule)
		{

			var lrV = this.rV_Out  ;	
			if (this is cDischarge)
			{
				if (Math.Abs(lrV) > 0.1 || double.IsNaN(lrV) || double.IsPositiveInfinity(lrV) || double.IsNegativeInfinity(lrV) )
				{
					eCalStatus = EStatus.eError ;
					this. xxAdddErrorToLog("Down stream Velocity for Discharge must be 0" + this.GetInfo());
					if (zeRule == EColorExceptioRule.eRaise)
					{
						cExceptionColor loE = new cExceptionColor(this,gColor.GrayRed,lrV.ToString("G4")) ;
						throw loE ;
					}
					return false ;

				}
				else
					return true ;
			}
			else if (lrV <0.0 ||  lrV > 100.0 || double.IsNaN(lrV) || double.IsPositiveInfinity(lrV) || double.IsNegativeInfinity(lrV) )
			{
				this.eCalStatus = EStatus.eError ;
				this. xxAdddErrorToLog("Down stream Velocity is out of range [0..100]" + this.GetInfo());
				if (zeRule == EColorExceptioRule.eRaise)
				{
					cExceptionColor loE = new cExceptionColor(this,gColor.GrayRed,lrV.ToString("G4")) ;
					throw loE ;
				}

				return false ;

			}
			return true ;
		}
		/// <summary>
		/// Validates the geometry and logs each fault, setting m_eCnfgStatus to error for each one.
		/// It keeps checking after the first fault, so one call can log several messages. A missing
		/// range is the only early return.
		/// </summary>
		protected bool xxCheckRange(EErrRule zeErrRule)
		{
			var lbRes = true ;
			string lsMsg ;

			if ( m_oRange == null )
			{
				lsMsg = "Element \"" + this.sName + "\" doesn't range(length, height) setup" ;
				xxAdddErrorToLog(lsMsg) ;
				m_eCnfgStatus = EStatus.eError ;
				
				return false ;				
			}

			// A drop larger than the length cannot be built. For example, a height difference of
			// 12 over a length of 10 fails.
			if ( Math.Abs( m_oRange.rHeight_Diff) > m_oRange.rLength   )
			{
				lsMsg = "Element \"" + this.sName + "\" height difference is bigger than length\r\n height difference : " 
						+  m_oRange.rHeight_Diff.ToString ("G4") + "\r\n length : " + m_oRange.rLength.ToString ("G4")	;
				xxAdddErrorToLog(lsMsg ) ;
				
				m_eCnfgStatus = EStatus.eError ;
				lbRes = false ;

			}

			if (this is cPipe)
			{
				var loPipe = (cPipe)this ;

				// A length of 0.001 or less counts as zero.
				if ( this.oRange.rLength <= 0.001 )
				{
					lsMsg = "Pipe \"" + this.sName + "\" has too small a length\r\n length : " + m_oRange.rLength.ToString("G4");
					xxAdddErrorToLog(lsMsg) ;
				
					m_eCnfgStatus = EStatus.eError ;
					lbRes = false ;
				}
				// A sloped or vertical pipe must actually change height. A horizontal pipe must
				// keep exactly the same height at both ends, and the heights are compared with
				// exact floating-point equality.
				if ( ! loPipe.bIsHorizontal  )
				{
					if ( m_oRange.rHeight_In == m_oRange.rHeight_Out )
					{
						var lsErr = "Non-Horizontal Pipe has the same Input and Output\r\nHeight_In:" + m_oRange.rHeight_In.ToString("G4") 
										+ "Height_Out:" + m_oRange.rHeight_Out.ToString("G4")	;
						xxAdddErrorToLog(lsErr) ;
						
						m_eCnfgStatus = EStatus.eError ;
						lbRes = false ;
					}
				}
				else
				{
					if ( m_oRange.rHeight_In  != m_oRange.rHeight_Out )
					{
						var lsErr = "Input and Output Height are diferent: \r\nHeight_In:" + m_oRange.rHeight_In.ToString("G4") 
										+ "Height_Out:" + m_oRange.rHeight_Out.ToString("G4")	;
						xxAdddErrorToLog(lsErr) ;
						
						m_eCnfgStatus = EStatus.eError ;
						lbRes = false ;
					}
				}
			}
			else
			{		
				// Non-pipe fittings are treated as point elements, so their inlet and outlet
				// heights must match exactly.
				if ( m_oRange.rHeight_In  != m_oRange.rHeight_Out )
				{
					var lsErr = "Input and Output Height are diferent: \r\nHeight_In:" + m_oRange.rHeight_In.ToString("G4") 
						+ "Height_Out:" + m_oRange.rHeight_Out.ToString("G4")	;
					xxAdddErrorToLog(lsErr) ;
						
					m_eCnfgStatus = EStatus.eError ;
					lbRes = false ;
				}
			}
				


			return lbRes ;
		}
		
		/// <summary>
		/// Wraps the geometry check for a GUI field. It logs the field title and value, and under
		/// eRaise throws a light-red exception showing that value.
		/// </summary>
		protected bool xxCheckRange(  string zsTitle ,double zrV, EColorExceptioRule zeRule )
		{			
			if ( ! xxCheckRange(EErrRule.eIgnore) )
			{

				eCnfgStatus = EStatus.eError ;

				this.xxAdddErrorToLog(
										zsTitle + " has bad value :" + 
										zrV.ToString("G4") + " Element :" +
										this.GetInfo()
									) ; 
				
				if (zeRule == EColorExceptioRule.eRaise)
				{
					cExceptionColor loE = new cExceptionColor(this,gColor.LightRed, zrV.ToString("G4")) ;
					throw loE ;	
				}
				return false ;
			}
			return true ;
		}

		/// <summary>
		/// Checks that each end of the element connects where it should and that the inner
		/// diameters match across every joint. Diameters are compared exactly and multiplied by 12
		/// only for the messages. Empty elements are exempt. Every fault is logged and the method
		/// goes on, so all mismatches show up together.
		/// </summary>
		private bool xxCheck_In_Out_ElemCnfg(EErrRule zeErrRule)
		{			
			try
			{
			    
				var lbRes = true;

                // empty element is allowed
                if (this is cEmptyElem)
					return true;
				// check if  has  range element exist
				cError loErr;
				// Only a roof drain may lack an upstream element, and a roof drain must not have
				// one. The same rule holds downstream for a discharge.
				if (this.oElem_In == null)
				{
					if (!(this is cRoofDrain))
					{
						loErr = g.Error(zeErrRule, "Element \"" + this.sName + "\" doesn't have up-stream element");
						xxAdddErrorToLog(loErr);
						lbRes = false;
					}
				}
				else
				{
					if (this is cRoofDrain)
					{
						loErr = g.Error(zeErrRule, "Roof Drain has up-stream Element \"" + this.oElem_In.sName + "\"");
						xxAdddErrorToLog(loErr);
						lbRes = false;
					}
				}
                // check if  has  down stream element  exist
                if ( this.oElem_Out == null )
				{
					if (!(this is cDischarge))
					{
						loErr = g.Error(zeErrRule, "Element \"" + this.sName + "\" doesn't have down-stream element");
						this.xxAdddErrorToLog(loErr);
						lbRes = false;
					}
				}
				else
				{
					if (this is cDischarge)
					{
						loErr = g.Error(zeErrRule, "Discharge has down-stream Element \"" + this.oElem_Out.sName + "\"");
						this.xxAdddErrorToLog(loErr);
						lbRes = false;					
					}
				}
			
				// Diameter checks run only when both neighbours exist, because the comparisons
				// below dereference them.
				if (this.oElem_Out != null && this.oElem_In != null)
				{
                    // if current is junction check up-stream element  and  check branch across input and down stream output
                    if ( this is cJunction )
					{
						var loJuctn = (cJunction)this ;
						// The junction's side inlet must match the outlet diameter of the element
						// feeding its branch.
						if ( loJuctn.oBranch.rDiam_Out_Inner != loJuctn.oLibJunction.rDiam_Branch_Inner) 
						{
							loErr = g.Error( zeErrRule,
											 "Branch diameter problem: \r\n"
											 +"\t Up-stream branch element \"" + loJuctn.oBranch.sName + "\"   has diameter : "
											 +  (loJuctn.oBranch.rDiam_Out_Inner * 12).ToString("G4") + "\r\n"
											 + "\t Branch of junction \"" + this.sName + "\"  has diameter: "
											 +   (loJuctn.oLibJunction.rDiam_Branch_Inner * 12 ).ToString("G4") + "\r\n"
											 
											);
						    xxAdddErrorToLog(loErr);
							lbRes = false;					

						}
					}
                    // for non roof drain   element check  up-stream element
					if (!(this is cRoofDrain))
					{
						if ( oElem_In.rDiam_Out_Inner !=  rDiam_In_Inner ) 
						{
							loErr = g.Error( zeErrRule,
								"Up stream diameter problem : \r\n"
								+"\tUp stream element \"" + oElem_In.sName + "\"  has out-diameter : "
								+  (oElem_In.rDiam_Out_Inner * 12).ToString("G4") + "\r\n"
								+ "\tUpstream Element  \"" + this.sName + "\"  has In-diameter: "
								+   ( rDiam_In_Inner * 12 ).ToString() + "\r\n"
								);
							this.xxAdddErrorToLog(loErr);
							lbRes = false;					

						}
					}
                    // for noon discharge element check down stream element
					if ( ! (this is cDischarge))
					{
						// Going into a junction, the element that is its branch is compared with
						// the junction's branch inner diameter, and the element that is its leg
						// with the junction's main inlet diameter.
						if (this.oElem_Out is cJunction)
						{
							var oJunct = (cJunction)oElem_Out;
							if ( oJunct.oBranch == this)
							{

								if ( oJunct.oLibJunction.rDiam_Branch_Inner != rDiam_Out_Inner ) 
								{
									loErr = g.Error(zeErrRule, 
										"Down stream diameter problem : \r\n"
										+"\t Downstream Junction Branch \"" + oJunct.sName + "\"  has In-diameter : "
										+  (oJunct.oLibJunction.rDiam_Branch_Inner * 12).ToString("G4") + "\r\n"
										+ "\t Upstream Element  \"" + this.sName + "\"  has out-diameter: "
										+   (rDiam_Out_Inner * 12  ).ToString("G4") + "\r\n"
										 );									
									xxAdddErrorToLog(loErr);
									lbRes = false;					
								}						
							}
							else
							{
								if ( oJunct.rDiam_In_Inner != rDiam_Out_Inner ) 
								{
									loErr = g.Error(zeErrRule, 
										"Down stream diameter problem : \r\n"
										+"\t Downstream Junction Leg \"" + oJunct.sName + "\"  has In-diameter : "
										+  (oJunct.rDiam_In_Inner * 12).ToString("G4") + "\r\n"
										+ "\t Upstream Element  \"" + this.sName + "\"  has out-diameter: "
										+   (rDiam_Out_Inner * 12  ).ToString("G4") + "\r\n"
										);
									
									this.xxAdddErrorToLog(loErr);
									lbRes = false;					
								}						
							}

						}
						else
						{
							if (oElem_Out.rDiam_In_Inner != rDiam_Out_Inner)
							{

								loErr = g.Error(zeErrRule, 
									"Down stream diameter problem : \r\n"
									+"\t Down stream element \"" + oElem_Out.sName + "\"  has In-diameter : "
									+  (oElem_Out.rDiam_In_Inner * 12).ToString("G4") + "\r\n"
									+ "\t Upstream Element  \"" + this.sName + "\"  has out-diameter: "
									+   (rDiam_Out_Inner * 12  ).ToString("G4") + "\r\n"
									);
							
								this.xxAdddErrorToLog(loErr);
								lbRes = false;					
							}
						}
					}
				}
				
			
				return lbRes ;
			}
			catch (Exception loX)
			{
				// Logs the most recent cError if there is one, otherwise the exception message,
				// and then hands the exception to g.ThrowError.
				if (loX is cExceptionColor)
				{
					g.AddError("*** INTERNAL ERROR ***");
				}
				if ( cError.oLastError != null )
				{
					xxAdddErrorToLog(cError.oLastError);
				}
				else
				{
					xxAdddErrorToLog(loX.Message);
				}
				
				g.ThrowError(loX);
				return false ;
			}
		}

		/// <summary>
		/// Runs the base checks and then clears both status flags and the error log, so that only
		/// this pass's findings remain. Material, library element, range, connections and geometry
		/// all feed the returned result. The pressure, velocity and flow checks that follow use
		/// eIgnore and affect only the log and eCalStatus. Any exception marks both statuses as
		/// errors and returns false.
		/// </summary>
		public  override bool CheckAll(EErrRule zeErrRule)
		{
			try
			{
                var lbRes = base.CheckAll(zeErrRule);

                this.m_eCnfgStatus = EStatus.eOK ;
                this.m_eCalStatus = EStatus.eOK ;
                this.m_sErrorLog ="";

                if (this.m_oMaterial == null )
                {
                    lbRes = false;
                    this.m_eCnfgStatus = EStatus.eError;
                    var loErr = g.Error(zeErrRule, "m_oMaterial == null + Element : " + this.GetInfo() ) ;
                    this.xxAdddErrorToLog(loErr);
                }
                else
                if (!m_oMaterial.CheckAll(zeErrRule))
                {
                    lbRes = false;
                    this.m_eCnfgStatus = EStatus.eError;
                    this.xxAdddErrorToLog("Bad Material");
                }

                // A discharge may have no library element; all other element types require one.
                if (this.m_oLibElem == null )
                {
                    if ( !(this is cDischarge) )
                    { 
                        lbRes = false;
                        this.m_eCnfgStatus = EStatus.eError;
                        var loErr = g.Error(zeErrRule, "m_oLibElem == null + Element : " + this.GetInfo() ) ;
                        this.xxAdddErrorToLog(loErr);
                    }
                }
                else
                if (!m_oLibElem.CheckAll(zeErrRule))
                {
                    lbRes = false;
                    this.m_eCnfgStatus = EStatus.eError;
                    this.xxAdddErrorToLog("Bad Library Element");
                }

                if (this.m_oRange == null )
                {
                    lbRes = false;
                    this.m_eCnfgStatus = EStatus.eError;
                    var loErr = g.Error(zeErrRule, "m_oRange == null + Element : " + this.GetInfo()  );
                    this.xxAdddErrorToLog(loErr);
                }
                else
                    if (!this.m_oRange.CheckAll(zeErrRule))
                    {
                        lbRes = false;
                        this.xxAdddErrorToLog("Bad Library Element");
                    }

                if ( ! xxCheck_In_Out_ElemCnfg(zeErrRule) ) lbRes =false;
                if ( ! xxCheckRange(zeErrRule) ) lbRes =false;


                // gets light  warnings
                this.xxCheckPressure(EColorExceptioRule.eIgnore, m_rPressure_In + this.rVelocityHead_In, m_rPressure_In);
                // The first call checks inlet pressure, passing inlet pressure plus velocity head
                // and then the bare inlet pressure. Only pipes also check the outlet end.
                if (this is cPipe)
                {
                    this.xxCheckPressure(EColorExceptioRule.eIgnore, m_rPressure_Out + this.rVelocityHead_Out, m_rPressure_Out);
                }

                this.xxCheckVelocity_In(EColorExceptioRule.eIgnore);

                this.xxCheckVelocity_Out( EColorExceptioRule.eIgnore );

                this.xxCheckQ( EColorExceptioRule.eIgnore );

                // Overwrites any configuration status the checks above set, leaving it to reflect
                // lbRes alone.
                this.eCnfgStatus   = lbRes ? EStatus.eOK:EStatus.eError;
                return lbRes;
			}
			catch (Exception loX)
			{
                this.m_eCnfgStatus = EStatus.eError;
                this.m_eCalStatus =  EStatus.eError;

                if ( cError.oLastError != null )
				{
					xxAdddErrorToLog(cError.oLastError);
				}
				else
				{
					xxAdddErrorToLog(loX.Message);
				}
				
				return false ;
			}
		}



		#endregion
		#endregion   Check ALL
		
		#region Energy Lost
		
		/// <summary>
		/// Computes K from the library element and then the friction loss K·v²/2g at the outlet
		/// velocity. For example, K = 0.5 and v = 8 give 16/g. When K is NaN, the loss keeps its
		/// earlier value and an error is logged. m_oLibElem must be non-null.
		/// </summary>
		public  virtual void Calculate_Energy_Lost()
		{
			m_rK = m_oLibElem.Calculate_FrictionFactor_K(this) ;
			
			if (double.IsNaN(m_rK))
			{
				g.AddError("Cannot Calculate Energy lost for Basic Pipe Elelment :" + this.GetInfo() );
			}
			else
			{
				var v = this.rV_Out;
				m_rEnergyLost = m_rK *  v * v / 2 / MathEngine.gConst.g ;
				

			}
		}

		#endregion
		#region Pressure
		/// <summary>
		/// Works upstream from a solved downstream neighbour, so rEnergyLost must be computed first
		/// and the downstream element's pressure must already be set. Each call solves this element
		/// and then recurses into oElem_In.
		/// </summary>
		public virtual void Calculate_Pressure()
		{
			try
			{
				var lrFr = rEnergyLost ;
				// This base version needs a downstream element; reaching the downstream end here
				// is reported as an error.
				if (oElem_Out == null)
				{
					rPressure_In = double.NaN ;
					g.ThrowError("Only Discharge doesn't have output Element");
					return ;
				}
				var lrHeightDiff = this.rHeight_In - this.rHeight_Out ;
				var lrPr = oElem_Out.rPressure_In;
				// Energy balance across the element: P_in = P_out + friction − (H_in − H_out) +
				// Vh_out − Vh_in. For example, 10 + 2 − (5 − 3) + 1 − 0.5 gives 10.5.
				var lrPrIn = lrPr + lrFr - lrHeightDiff + this.rVelocityHead_Out - this.rVelocityHead_In ;
				this.rPressure_Out = lrPr ;
				this.rPressure_In  = lrPrIn ;
				// The running loss grows by this element's friction at each step upstream, so at a
				// roof drain it holds the whole path's friction.
				this.m_rTotalEnergyLost = oElem_Out.m_rTotalEnergyLost + lrFr ;
	
				if (  ! (this is cRoofDrain) )
				{
					if (this.oElem_In == null )
					{
						rPressure_In = double.NaN ;
						g.ThrowError("Only Roof Drain doesn't have input Element");
						return ;
					}
					oElem_In.Calculate_Pressure();
				}
				else
				{
					// The roof drain ends the walk and publishes the full-path loss on its
					// discharge. The friction display members subtract the per-element totals from
					// this value.
					this.oDischarge.m_rRoofEnergyLost= this.m_rTotalEnergyLost ;
				}
			}
			catch (Exception loX)
			{
				// Any failure, including the errors raised above, is logged with this element's
				// info and leaves the outlet pressure as NaN. The upstream elements are not
				// calculated.
				g.AddError("Cannot Calculte Pressure for Element:" + this.GetInfo(),loX);
				this.rPressure_Out = double.NaN ;
			}
		}
		#endregion

		#region Properties
		public bool bHasMultiplyChildType
		{
			get {return true ;}
		}
		

		public bool bCanCreateChild
		{
			get 
			{
				return true ; 
			}
		}
		
		
		public string sMenuName
		{
			get { return "New" ;}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Maps the GUI menu label to a new child element attached under this one, so the new
		/// element becomes upstream of this element. The labels "Vertical", "Horizontal" and
		/// "Slope" create a pipe and then set its orientation; "Pipe" keeps the pipe's own default
		/// orientation.
		/// </summary>
		public AChild CreateChild(string zsMenuName)
		{
			AChild loRes = null  ;

			if ( zsMenuName == "Pipe" )
			{
				loRes = new cPipe(this);
				return loRes ;
			}
			if ( zsMenuName == "Vertical" )
			{
				loRes = new cPipe(this);
				((cPipe)loRes).eOrientation = EOrientation.eVertical ;
				return loRes ;
			}
			if ( zsMenuName == "Horizontal" )
			{
				loRes = new cPipe(this);
				((cPipe)loRes).eOrientation = EOrientation.eHorizontal ;
				return loRes ;
			}
			if ( zsMenuName == "Slope" )
			{
				loRes = new cPipe(this);
				((cPipe)loRes).eOrientation = EOrientation.eSlope ;
				return loRes ;
			}
			if ( zsMenuName == "Discharge" )
			{
				loRes = new cDischarge(this);
				return loRes ;
			}
			if ( zsMenuName == "Elbow" )
			{
				loRes = new cElbow(this);
				return loRes ;
			}
			if ( zsMenuName == "Roof Drain" )
			{
				loRes = new cRoofDrain(this);
				return loRes ;
			}
			if ( zsMenuName == "Reducer" )
			{
				loRes = new cReducer(this);
				return loRes ;
			}
			if ( zsMenuName == "Junction" )
			{
				loRes = new cJunction(this);
				return loRes ;
			}

			// An unknown label logs an error and returns null, so callers must handle a null
			// child.
			g.AddError("Wrong Menu Name : \"" + zsMenuName + "\"" );
			return loRes ;
		}

        #endregion Methods

    }
}
