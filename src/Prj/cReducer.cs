/*
 * Models a reducer fitting that joins two diameters, with its sizes taken from a catalog reducer
 * entry picked at creation from the parent's inlet diameter. Its display name shows the
 * outlet-by-inlet size and the height when the project root enables them. Outlet velocity comes
 * from the flow rQ and an outlet inner diameter. The icon depends on which end is wider, and
 * CheckAll requires both neighbours.
 */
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
	/// Summary description for Reducer.
	/// </summary>
	[XmlTag("Reducer")]
	public class cReducer : ABasicPiping
	{
		#region init

		#region create/init 
		public cReducer(ANode zoParent) : base (zoParent)
		{
			// A parent that is not piping gives a diameter of 0 for the lookup.
			double rDiam=oParent is ABasicPiping ? ((ABasicPiping) oParent).rDiam_In:0;
			m_oLibElem = Lib.cReducer.FindLibElByDiameter(rDiam);
			m_ePipingType = EPipingType.eReducer;
			sName = "Reducer";
		}

		public cReducer(ANode zoParent, XmlElement zoXmlElem) : base(zoParent, zoXmlElem)
		{
		}
		#endregion

		#endregion

		#region redefine methods
		public override string sDisplayName
		{
			get
			{
				// The size is shown as out x in, in inches.
				string sElevation = (cProject.oRoot.bIsDisplayHeightPrfx ? "(H=" + rHeight_In.ToString("G4") + ") " : "");
				// Example: outlet 0.25 and inlet 0.5 give "3x6 ".
				string sDiameter = (cProject.oRoot.bIsDisplayDiameterPrfx ? (rDiam_Out * 12).ToString("G4") + "x" + (rDiam_In * 12).ToString("G4") + " " : "");
				return sDiameter + sElevation + base.sName;
			}																																																															 
		}
		#endregion

		#region library
		Lib.cReducer oLibReducer
		{
			get	{ return (Lib.cReducer) m_oLibElem;	}
			set	{ m_oLibElem = value;	}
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
				m_oLibElem = Lib.cReducer.FindOrCreateNewByDisplName(value);
			}
		}
		#endregion

		#region GUI
		public override double rV_Out
		{
			get
			{
				// Reads the catalog reducer's outlet inner diameter, so a catalog entry must be
				// set.
				return Sys.U.gMathEngine.CalculateVelocity(rQ, oLibReducer.rDiamOut_Inner);
			}
		}

		public override double rV_Out_GUI
		{
			get	
			{ 
				xxCheckVelocity_Out(EColorExceptioRule.eRaise);
				// The velocity check runs first and may throw; the shown value uses the base
				// rDiam_Out_Inner.
				return Sys.U.gMathEngine.CalculateVelocity(rQ, rDiam_Out_Inner);
			}
		}
		#endregion

		#region GUI Methods
		public override int iGetIcon()
		{
			// Recomputed on each request: an inlet at least as wide as the outlet picks one icon,
			// and a narrower inlet picks the other.
			m_iGreenIcon = rDiam_In >= rDiam_Out ? 98 : 128;
			return base.iGetIcon ();
		}
		#endregion

		#region methods
		public override bool CheckAll(EErrRule zeErrRule)
		{
			bool bRes = base.CheckAll(zeErrRule);
			if (oElem_In == null)
			{
				// Missing neighbours are reported through Sys.g.Error under the given rule and
				// make the result false.
				Sys.g.Error(zeErrRule, " No Up Stream Element for Reducer " + GetInfo());
				bRes = false;
			}
			if (oElem_Out == null)
			{
				Sys.g.Error(zeErrRule, " No Down Stream Element for Reducer " + GetInfo());
				bRes = false;
			}
			return bRes;
		}
		#endregion
	}
}
