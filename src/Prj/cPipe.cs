/*
 * Models a pipe segment that may be vertical, horizontal or sloped. Its diameter comes from a
 * catalog pipe entry, and its end heights live in m_oRange. Orientation decides how heights
 * spread: a horizontal pipe keeps both ends level and passes a new height to its neighbours on
 * both sides, while a vertical or sloped pipe changes only the end that was set and passes it to
 * that side. AAttribute.bIsSetInProgress halts propagation, so values set while it is on do not
 * ripple. Orientation also picks the icon and the GUI interface the editor shows.
 */
using System;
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
	/// Pipe class. Both vertical ans Horizontal Pipes
	/// </summary>
	[XmlTag("Pipe")]
	public class cPipe : ABasicPiping, ICalculation_Pipe, IPipe_Vertical_GUI, IPipe_Horizontal_GUI, IPipe_Slope_GUI
	{
		#region 
		public double	m_rf;	// temp 
		#endregion

		#region create/init subroutines
		public cPipe(ANode zoParent) : base (zoParent)
		{
			// Find a default lib element
			double rDiam=oParent is ABasicPiping ? ((ABasicPiping) oParent).rDiam_In_Inner:0;
			// The catalog pipe is matched to the parent's inner diameter, or to 0 when the parent
			// is not piping.
			m_oLibElem = Lib.cPipe.FindLibElByInnerDiameter(rDiam);
			sName = "Pipe";
			// Set values
			m_ePipingType = EPipingType.ePipe;
			// Starts the new pipe at its neighbours' heights.
			xxInitHeight();
		}

		public cPipe(ANode zoParent, XmlElement zoXmlElem) : base (zoParent, zoXmlElem)
		{
		}

		/// <summary>
		/// The inlet takes the upstream neighbour's outlet height and the outlet takes the
		/// downstream neighbour's inlet height; a missing neighbour leaves that end unchanged.
		/// </summary>
		void xxInitHeight()
		{
			if (oElem_In != null)
			{
				oRange.rHeight_In = oElem_In.oRange.rHeight_Out;
			}
			if (oElem_Out != null)
			{
				oRange.rHeight_Out = oElem_Out.oRange.rHeight_In;
			}
		}

		#endregion

		#region member variables

		EOrientation					m_eOrientation = EOrientation.eSlope;
		#endregion member variables	

		#region Properties

		[GUI("Orientation")]
		public EOrientation eOrientation
		{
			get	{ return m_eOrientation;	}
			// Only a switch between vertical and horizontal swaps drop and run; for example, a
			// vertical drop of 10 becomes a horizontal run of 10, and the reverse also holds.
			// Switches to or from slope keep both values.
			set	{ 
				// check for the change of orientation
				if (m_eOrientation == EOrientation.eVertical && value == EOrientation.eHorizontal)
				{
					// The orientation is still vertical here, so setting the drop to 0 moves only
					// the inlet down to the outlet height.
					rDX = rHeight_Diff;
					rHeight_Diff = 0;
				}
				if (m_eOrientation == EOrientation.eHorizontal && value == EOrientation.eVertical)
				{
					// Going from horizontal to vertical turns the horizontal run into the vertical
					// drop, and the run becomes 0.
					m_eOrientation = value;
					rHeight_Diff = rDX;
					rDX = 0;
				}

				m_eOrientation = value;
				// Uses the same icon mapping as xxInitIcon.
				switch (m_eOrientation)
				{
					case EOrientation.eVertical:
						m_iGreenIcon = 95;
						break;
					case EOrientation.eHorizontal:
						m_iGreenIcon = 122;
						break;
					case EOrientation.eSlope:
						m_iGreenIcon = 125;
						break;
					default:
						m_iGreenIcon = 125;
						break;
				} 
			}
		}

		[XmlAttribute("Orientation", 1)]
		public int eOrientation_XML
		{
			// Loading goes through the eOrientation setter. A pipe starts as eSlope, so that first
			// set swaps nothing.
			get	{ return (int) eOrientation;	}
			set	{ eOrientation = (EOrientation) value;	}
		}

		#region bIsVertical; bIsHorizontal
		public bool bIsVertical
		{
			get	{ return m_eOrientation == EOrientation.eVertical;	}
		}

		public bool bIsHorizontal
		{
			get	{ return m_eOrientation == EOrientation.eHorizontal;	}
		}
		#endregion
		#endregion

		public double f
		{
			// Example: rK 0.02, diameter 0.5 and length 10 give 0.001.
			get	{ return rK * rDiameter / rLength;}
		}

		#region Heights 
		#region internal methods

		internal override void xxPropagate_Height_UpStream(double zrHeight)
		{
			// A horizontal pipe takes the height at both ends and passes it on, so a run of
			// horizontal pipes levels together. A vertical or sloped pipe absorbs the height at
			// its outlet and stops the chain.
			if (AAttribute.bIsSetInProgress)	return;
			if (bIsHorizontal)
			{
				m_oRange.rHeight_In = zrHeight;
				m_oRange.rHeight_Out = zrHeight;
				base.xxPropagate_Height_UpStream(zrHeight);
			}
			else
			{
				m_oRange.rHeight_Out = zrHeight;
			}
		}
		internal override void xxPropagate_Height_DownStream(double zrHeight)
		{
			// Mirror of the upstream case: a non-horizontal pipe takes the height only at its
			// inlet.
			if (AAttribute.bIsSetInProgress)	return;
			if (bIsHorizontal)
			{
				m_oRange.rHeight_In = zrHeight;
				m_oRange.rHeight_Out = zrHeight;
				base.xxPropagate_Height_DownStream(zrHeight);
			}
			else
			{
				m_oRange.rHeight_In = zrHeight;
			}
		}
		#endregion

		#region build-in methods
		/// <summary>
		/// Plain accessors that store the height without checks or propagation.
		/// </summary>
		[XmlAttribute("H.In")]
		public override double rHeight_In
		{
			get	{ return m_oRange.rHeight_In;	}
			set	{ m_oRange.rHeight_In = value;	}
		}
		[XmlAttribute("H.Out")]
		public override double rHeight_Out
		{
			get	{ return m_oRange.rHeight_Out;	}
			set	{ m_oRange.rHeight_Out = value;	}
		}
		#endregion

		#region GUI Methods
		public override double rHeight_In_GUI
		{
			get	{ 
				xxCheckRange("Height", m_oRange.rHeight_In, EColorExceptioRule.eRaise);
				return m_oRange.rHeight_In;
			}
			set		
			{ 
				if (eOrientation == EOrientation.eHorizontal)
				{
					m_oRange.rHeight_In = value;
					m_oRange.rHeight_Out = value;
					// The flag is checked after storing, so during an attribute set the value is
					// kept but not spread.
					if (AAttribute.bIsSetInProgress)	return;
					if (oElem_In != null) oElem_In.xxPropagate_Height_UpStream(value);
					if (oElem_Out != null)oElem_Out.xxPropagate_Height_DownStream(value);
				}
				else
				{
					m_oRange.rHeight_In = value;
					if (AAttribute.bIsSetInProgress)	return;
					if (oElem_In != null) base.oElem_In.xxPropagate_Height_UpStream(value);
				}
			}
		}
		public double rHeight_Out_GUI
		{
			get	{ 
				xxCheckRange("Height Out", m_oRange.rHeight_Out, EColorExceptioRule.eRaise);
				return m_oRange.rHeight_Out;
			}
			set		
			{ 
				if (eOrientation == EOrientation.eHorizontal)
				{
					m_oRange.rHeight_In = value;
					m_oRange.rHeight_Out = value;
					if (AAttribute.bIsSetInProgress)	return;
					if (oElem_In != null) oElem_In.xxPropagate_Height_UpStream(value);
					if (oElem_Out != null)oElem_Out.xxPropagate_Height_DownStream(value);
				}
				else
				{
					m_oRange.rHeight_Out = value;
					if (AAttribute.bIsSetInProgress)	return;
					if (oElem_Out != null)oElem_Out.xxPropagate_Height_DownStream(value);
				}
			}
		}
		public override double rHeight_Diff
		{
			get	{ return m_oRange.rHeight_Diff; }
			set	
			{ 
				// The inlet becomes outlet plus value. Example: outlet 100 and value 5 give inlet
				// 105 when vertical or sloped, and both ends 105 when horizontal.
				double rValue = m_oRange.rHeight_Out + value;
				if (eOrientation == EOrientation.eHorizontal)
				{
					m_oRange.rHeight_In = rValue;
					m_oRange.rHeight_Out = rValue;
				}
				else
				{
					if (m_oRange.rHeight_In == rValue)	return;
					m_oRange.rHeight_In = rValue;
				}
			}
		}
		public double rHeight_Diff_GUI
		{
			get	{ 
				xxCheckRange("Height Diff", m_oRange.rHeight_Diff, EColorExceptioRule.eRaise);
				return m_oRange.rHeight_Diff; }
			set	
			{ 
				// Unlike rHeight_Diff, this returns early when the inlet is unchanged, and it
				// propagates unless an attribute set is in progress.
				double rValue = m_oRange.rHeight_Out + value;
				if (eOrientation == EOrientation.eHorizontal)
				{
					if (m_oRange.rHeight_In == rValue)	return;
					m_oRange.rHeight_In = rValue;
					m_oRange.rHeight_Out = rValue;
					if (AAttribute.bIsSetInProgress)	return;
					base.xxPropagate_Height_UpStream(rValue);
					base.xxPropagate_Height_DownStream(rValue);
				}
				else
				{
					if (m_oRange.rHeight_In == rValue)	return;
					m_oRange.rHeight_In = rValue;
					if (AAttribute.bIsSetInProgress)	return;
					base.xxPropagate_Height_UpStream(rValue);
				}
			}
		}
		#endregion

		[XmlAttribute("Len.DX")]
		public override double rDX
		{
			get	{ return base.rDX;}
			set	{ 
				base.rDX = value;}
		}

		#region I Pipe_Vertical_GUI
		[GUI("Length (ft)")]
		public double rLength_GUI
		{
			get	
			{ 
				// Length is checked before it is returned.
				xxCheckLength();
				return m_oRange.rLength;	}
		}
		[GUI("Length Horizontal(ft)")]
		public double rLength_X_GUI
		{
			get	{ return m_oRange.rDX;	}
			set	{ m_oRange.rDX = value;	}
		}
		#endregion

		#region Diameter
		public double rDiameter
		{
			// Returns 0 when there is no catalog entry.
			get	
			{
				if(oLibPipe==null)
					return 0;
				else
					return oLibPipe.rDiameter; 
			}
		}

		[GUI("Diameter (inches)")]
		[XmlAttribute("Diam.Inc")]
		public double rDiameterGUI
		{
			get	
			{ 
				// With no catalog entry this is 0, which still goes through the diameter check.
				double rValue = oLibPipe==null? 0 : oLibPipe.rDiameter * 12;
				if (!Sys.U.U.CheckDiameter(EErrRule.eIgnore, rValue))
				{
					cExceptionColor oExc = new cExceptionColor(this, gColor.LightRed, rValue.ToString("G4")); 
					throw oExc;
				}
				return rValue; 
			}
		}
		#endregion

		#region Velocity
		public double rRe
		{
			get
			{
				// A NaN velocity or diameter, or no catalog part, gives a NaN Reynolds number.
				if (Double.IsNaN(rV_In))
				{ return Double.NaN; }
				if (oLibPipe == null || Double.IsNaN(oLibPipe.rDiameter))
				{ return Double.NaN; }
				cProject oProject = this.oProject;
				if (oProject == null)
				{
					Sys.g.RaiseError(" ** Internal Error woProject == null");
					return Double.NaN;
				}
				// Computed from inlet velocity, catalog diameter and the project viscosity.
				return MathEngine.gEngine.Calculate_Re(rV_In, oLibPipe.rDiameter, oProject.rViscosity);
			}
		}
		#endregion

		#endregion

		#region library
		Lib.cPipe oLibPipe
		{
			get	{ return (Lib.cPipe) m_oLibElem;	}
			set
			{ 
				m_oLibElem = value;
			}
		}

		[XmlAttribute("Lib")]
		[GUI("Library Element", EControl.eDynamicComboBoxWithDetails, typeof(Lib.ALibElem))]
		public string sLibElemName
		{
			get	
			{
				xxCheckLibraryElem(EColorExceptioRule.eRaise);
				return Sys.U.U.DisplayNameOf(m_oLibElem);
			}
			set
			{
				m_oLibElem = Lib.cPipe.FindOrCreateNewByDisplName(value);
			}
		}
		#endregion

		#region pressure
		public override double rPressure_GUI
		{
			get	
			{
				return base.rPressure_GUI;
			}
		}

		public virtual double rPressure_In_GUI
		{
			get	
			{
				double rNewPressure=m_rPressure_In;
				// The same inlet value is passed as both pressure and pressure energy to the
				// check.
				double rNewPresEnergy=m_rPressure_In;
				xxCheckPressure(EColorExceptioRule.eRaise, rNewPressure, rNewPresEnergy);
				return rNewPressure;
			}
		}

		public override double rPressure_Out_GUI
		{
			get	
			{
				double rNewPressure=m_rPressure_Out;
				double rNewPresEnergy=m_rPressure_Out;
				xxCheckPressure(EColorExceptioRule.eRaise, rNewPressure, rNewPresEnergy);
				return rNewPressure;
			}
		}
		#endregion

		#region hide veloc = ASection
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
		#endregion

		#region GUI Type
		public override System.Type GetGUIType()
		{
			// An orientation outside the three handled cases logs an error and returns the pipe's
			// own type.
			switch (eOrientation) 
			{
				case EOrientation.eHorizontal:
					return typeof(IPipe_Horizontal_GUI);
				case EOrientation.eVertical:
					return typeof(IPipe_Vertical_GUI);
				case EOrientation.eSlope:
				{
					return typeof(IPipe_Slope_GUI);
				}
				default:
				{
					Sys.g.AddError("Unexpected Pipe configuration: " + eOrientation.ToString() + "\r\nInfo : " + GetInfo());
					return GetType();
				}
			}
		}
		#endregion

		#region GUI
		protected override void xxInitIcon()
		{
			switch (m_eOrientation) 
			{
				case EOrientation.eVertical:
					m_iGreenIcon = 95;
					break;
				case EOrientation.eHorizontal:
					m_iGreenIcon = 122;
					break;
				case EOrientation.eSlope:
					m_iGreenIcon = 125;
					break;
				default:
					m_iGreenIcon = 125;
					break;
			}
		}
		#endregion

		public override bool CheckAll(EErrRule zeErrRule)
		{
			return base.CheckAll(zeErrRule);
		}
	}
}
