/*
 * Models the outlet end of a drainage piping network. It holds a nominal diameter, an inner
 * diameter and a static head, and it gathers the roof drains whose oDischarge points back at it.
 * Upstream work starts here: BuildSectionListUpStream gives a fresh section to the input element,
 * and Calculate_Pressure seeds the pressure from the static head before asking the input element
 * to continue. rImbalance finds the spread of residual heads across those drains, marks the
 * extreme drains and caches the highest drain height, which rImbalace_GUI and xxCheckImbalanced
 * then judge. Several GUI getters report their value by throwing cExceptionColor with a color and
 * display text.
 */
using System;
using System.Collections;
using System.Xml;

using A;
using Sys;
using Sys.Base;
using Sys.Enums;
using Sys.GUI;
using Sys.U;
using XmlAttribute = A.XmlAttribute;

namespace Prj
{
	/// <summary>
	/// Summary description for Discharge.
	/// </summary>
	[XmlTag("Discharge")]
	public class cDischarge : ABasicPiping
	{
		// variables
		private Lib.cNominalSize m_oDiameter = Lib.cNominalSize.oNull;
		/// <summary>
		/// Inner diameter in the same unit as the nominal size; the GUI shows it multiplied by 12.
		/// </summary>
		private double m_oDiameter_Inner = 0;
		/// <summary>
		/// Becomes both the inlet and the outlet pressure in Calculate_Pressure.
		/// </summary>
		private double m_rStaticHead = 0;
		internal double m_rRoofEnergyLost;
		/// <summary>
		/// Set by each read of rImbalance, so rImbalace_GUI reads rImbalance first to make this
		/// current.
		/// </summary>
		double m_rMaxHeight;

		#region create/init subroutines
		/// <summary>
		/// A new discharge accepts any material, has no catalog element and fixes K at 1.
		/// </summary>
		public cDischarge(ANode zoParent) : base (zoParent)
		{
			m_oMaterial = Lib.cMaterial.oAny;
			m_oLibElem = null;
			m_ePipingType = EPipingType.eDischarge;
			sName = "Discharge";
			rK = 1;			
		}

		/// <summary>
		/// Base loads the XML attributes, and then material and K are reset as in the other
		/// constructor.
		/// </summary>
		public cDischarge(ANode zoParent, XmlElement zoXmlElem) : base(zoParent, zoXmlElem)
		{
			m_oMaterial = Lib.cMaterial.oAny;
			rK = 1;
		}
		#endregion

		public override double rDiam_In_Inner {get {return m_oDiameter_Inner;}}
		public override double rDiam_In {get {return m_oDiameter.rValue;}}
		public override double rDiam_Out {get {return m_oDiameter.rValue;}}

		#region Diameter
		/// <summary>
		/// The setter stores a shared nominal-size entry found or created for the value, not the
		/// raw double.
		/// </summary>
		public double rDiameter
		{
			set			{ m_oDiameter = Lib.cNominalSize.FindOrCreateNew(value); }
			get			{ return m_oDiameter.rValue;	}
		}

		/// <summary>
		/// The getter multiplies by 12, so a stored 0.5 shows as 6; a value failing CheckDiameter
		/// is thrown as a light-red cExceptionColor instead of being returned.
		/// </summary>
		[XmlAttribute("Diam.Inc", 0)]
		[GUI("Diameter (inches)", EControl.eComboBox, typeof(Lib.cNominalSize))]
		public double rDiameterGUI
		{
			get			
			{ 
				double rValue = m_oDiameter.rValue * 12; 
				if (!Sys.U.U.CheckDiameter(EErrRule.eIgnore, rValue))
				{
					cExceptionColor oExc = new cExceptionColor(this, gColor.LightRed, rValue.ToString("G4")); 
					throw oExc;
				}
				return rValue;
			}
			// The entered value is divided by 12 before the lookup, so entering 6 selects the 0.5
			// entry.
			set	{m_oDiameter = Lib.cNominalSize.FindOrCreateNew(value / 12);	}
		}
		#endregion

		/// <summary>
		/// Uses the same times-12 display and light-red check as rDiameterGUI, but the value is a
		/// plain double with no catalog lookup.
		/// </summary>
		[XmlAttribute("DiamInner.Inc", 0)]
		[GUI("Inner Diameter (inches)", EControl.eTextBox)]
		public double rDiameterInnerGUI
		{
			get			
			{ 
				double rValue = m_oDiameter_Inner * 12;
				if (!Sys.U.U.CheckDiameter(EErrRule.eIgnore, rValue))
				{
					cExceptionColor oExc = new cExceptionColor(this, gColor.LightRed, rValue.ToString("G4")); 
					throw oExc;
				}

				return rValue;
			}
			set	{	m_oDiameter_Inner = value / 12;	}
		}
		#region static head
		[XmlAttribute("StaticHead.Ft", 0)]
		[GUI("Static Head (ft)", EControl.eTextBox)]
		public double rStaticHead
		{
			get {return m_rStaticHead;}
			set {m_rStaticHead = value;}
		}

		#endregion

		#region material
		override public string sMaterial
		{
			get	{return base.sMaterial; }
			set	{base.sMaterial = value;}

		}
		#endregion

		/// <summary>
		/// Outlet velocity is fixed at 0 for the discharge.
		/// </summary>
		public override double rV_Out {get {return 0;}}

		#region roof area
		/// <summary>
		/// List all roofs connected with this discharge and calculate total area
		/// </summary>
		public double rRoofArea
		{
			// Sums rArea over every project roof drain bound to this discharge, and gives 0 when
			// there are none.
			get
			{
				double rArea = 0;
				ArrayList oRoofs = oProject.FindAllRoofDrains();
				foreach(cRoofDrain oRoofDrain in oRoofs)
				{
					if (oRoofDrain.oDischarge == this)
					{
						rArea += oRoofDrain.rArea; 
					}
				}
				return rArea;
			}
		}
		#endregion

		#region imbalance
		public double rImbalance
		{
			get
			{
				// The infinite seeds let the first matching drain set each extreme; with no drains
				// the result is -inf minus +inf, which is negative infinity.
				double rMaxHeight = double.NegativeInfinity;
				double rMaxResidual = double.NegativeInfinity;
				double rMinResidual = double.PositiveInfinity;
				ArrayList oRoofs = oProject.FindAllRoofDrains();
				cRoofDrain oMaxRoof = null;
				cRoofDrain oMinRoof = null;
				foreach(cRoofDrain oRoofDrain in oRoofs)
				{
					if (oRoofDrain.oDischarge != this) continue;
					double rResidual = oRoofDrain.rResidualHead;
					double rH = oRoofDrain.rHeight_In;
					if (rH > rMaxHeight ) rMaxHeight = rH;
					if (rResidual > rMaxResidual )
					{
						rMaxResidual = rResidual; 
						oMaxRoof = oRoofDrain;
					}
					if (rResidual > rMaxResidual )
					{
						rMaxResidual = rResidual; 
						oMaxRoof = oRoofDrain;
					}
					if (rResidual < rMinResidual )
					{
						rMinResidual = rResidual; 
						oMinRoof = oRoofDrain;
					}
					// Clears the marker on each drain of this discharge, so only the current
					// extremes are marked below.
					oRoofDrain.sMinMaxMarker = "";
				}

				// Example: residuals 2.0, 3.5 and 2.6 give 1.5, with the 3.5 drain marked "max"
				// and the 2.0 drain marked "min".
				double rImbalance = rMaxResidual - rMinResidual;
				m_rMaxHeight = rMaxHeight;
				// Comparisons are strict, so with one drain or with all residuals equal the first
				// drain holds both extremes and is marked "min/max".
				if (oMinRoof != null)
					if (oMinRoof == oMaxRoof) 
					{
						oMinRoof.sMinMaxMarker = "min/max";
					}
					else
					{
						oMinRoof.sMinMaxMarker = "min";
						oMaxRoof.sMinMaxMarker = "max";
					}
				return rImbalance; 
			}
		}
		#endregion
		[GUI("Imbalace (ft)")]
		public double rImbalace_GUI
		{
			get
			{
				double rRes = rImbalance;
				string sMaxHeightPercent = m_rMaxHeight == 0 ? "n/a" : (rRes * 100 / m_rMaxHeight).ToString("G3");
				string txtValue = 
					"Imbalance: " + rRes.ToString("G4") + 
					",    Max height: " + m_rMaxHeight.ToString("G3") +
					",   Imbalance as a percent of max height: " + sMaxHeightPercent + "%" +
					",    Max height percent: 10% ";	
				// With eRaise, a failed check throws gray red or gray yellow here; otherwise the
				// gray-green exception below is thrown, so this getter never returns a value.
				xxCheckImbalanced(EColorExceptioRule.eRaise, rRes, m_rMaxHeight, txtValue);
				cExceptionColor oExc = new cExceptionColor(this, gColor.GrayGreen, txtValue); 
				throw oExc;
			}
		}

		/// <summary>
		/// Re-reads rImbalance for the test and uses the argument only in messages. Example with
		/// max height 20: the limits are 2 and 1.6; 2.5 is an error, 1.8 is in the 8% band, and 1.0
		/// returns true.
		/// </summary>
		private bool xxCheckImbalanced(EColorExceptioRule zeRule, double rImbalance, double rMaxHeight, string txtValue)
		{
			double dev10 = 0.1 * rMaxHeight;
			double dev8 = 0.8* dev10;
			double rImb = this.rImbalance;
			if (rMaxHeight > 0 && (rImb < 0 || rImb >= dev10 || Double.IsNaN(rImb) || Double.IsNegativeInfinity(rImb) || Double.IsPositiveInfinity(rImb)))
			{
				Sys.g.AddError("Imbalanced: " + rImbalance.ToString("G4") + " (ft) is more than " + dev10.ToString("G4") + " (10% of " + rMaxHeight + ")");
				eCalStatus = EStatus.eError;
				if (zeRule == EColorExceptioRule.eRaise)
				{
					cExceptionColor oExc = new cExceptionColor(this, gColor.GrayRed, txtValue); 
					throw oExc;
				}
				return false;
			}
			else if (rImb > dev8  && rImb < dev10)
			{
				xxAdddErrorToLog("Imbalanced " + rImbalance.ToString("G4") + " (ft) more than " + dev8.ToString("G4") + " (8% of " + rMaxHeight + ")");
				eCalStatus = EStatus.eError;
				if (zeRule == EColorExceptioRule.eRaise)
				{
					cExceptionColor oExc = new cExceptionColor(this, gColor.GrayYellow, txtValue);
					throw oExc;
				}
				return false;
			}
			return true; 
		}

		#region elevation
		[GUI("Elevation (ft)")]
		public double rElevation
		{
			get
			{
				// With no bound drains, double.MinValue is returned.
				double rMax = double.MinValue;
				ArrayList oList = GetAllRoofDrains();
				foreach (cRoofDrain g in oList)
				{
					if (rMax < g.rHeight_In)	rMax = g.rHeight_In;
				}
				return rMax;
			}
		}
		#endregion
		#region API methods
		/// <summary>
		/// List all Section starting from this discharge and follow all up stream elements
		/// </summary>
		public override void BuildSectionListUpStream(cSection zoSection)
		{
			// The discharge starts the upstream walk, so it expects null; a non-null section is
			// reported as an internal error.
			if (zoSection != null)	Sys.g.RaiseError("*** INTERNAL ERROR**** zoSection != null : " + GetInfo());
			// Each call replaces the stored section list.
			m_oSection =  new cSection();
			if (oElem_In != null) oElem_In.BuildSectionListUpStream(m_oSection);
		}

		public override bool CheckAll(EErrRule zeErrRule)
		{
			bool bRes = base.CheckAll(zeErrRule);
			if (oElem_In == null)
			{
				cError oErr = Sys.g.Error(zeErrRule, " No Up Stream Element for Discharge " + GetInfo());
				xxAdddErrorToLog(oErr);
				eCnfgStatus = EStatus.eError;
				bRes = false;
			}
			if (!Sys.U.U.CheckDiameter(zeErrRule, rDiameter))
			{
				cError oErr = Sys.g.Error(zeErrRule, " Bad Diameter: " + rDiameter.ToString());
				xxAdddErrorToLog(oErr);
				eCnfgStatus = EStatus.eError;
				bRes = false;
			}
			eCnfgStatus =  bRes ? EStatus.eOK : EStatus.eError;
			return bRes;
		}
		#region pressure
		public override void Calculate_Pressure()
		{
			try
			{
				// Energy lost along the pipe
				double rEnLost = rEnergyLost;
				// Stored as this element's total energy lost.
				m_rTotalEnergyLost = rEnLost;

				// Pressure
				rPressure_In = m_rStaticHead;
				rPressure_Out = rPressure_In;

				// Without an input element the inlet pressure becomes NaN and ThrowError is
				// called, which is caught and logged below.
				if ((oElem_In == null))
				{
					rPressure_In = double.NaN;
					g.ThrowError("Discharge must have an input Element");
					return;											
				}
				// Pressure then propagates upstream from this element.
				oElem_In.Calculate_Pressure();
			}
			catch (Exception oErr)
			{
				g.AddError("Cannot Calculte Pressure for Element:" + GetInfo(), oErr);
			}
		}

		public override void Calculate_Energy_Lost()
		{
			// K is forced to 1 on every call, whatever rK holds.
			m_rK = 1;		//mandatory for Discharge 

			double rV =	rV_In;
			// Example: V = 8 gives 64 / 64.348, about 0.995.
			m_rEnergyLost = m_rK * (rV * rV) / 64.348;
		}
		#endregion

		#endregion

		#region GetAllRoofDrains
		public ArrayList GetAllRoofDrains()
		{
			// A new list is built on each call, using the same filter as rRoofArea.
			ArrayList oList = new ArrayList();
			ArrayList oRoofs = oProject.FindAllRoofDrains();
			foreach(cRoofDrain oRoofDrain in oRoofs)
			{
				if (oRoofDrain.oDischarge == this)
				{
					oList.Add(oRoofDrain); 
				}
			}
			return oList; 
		}
		#endregion
	}
}
