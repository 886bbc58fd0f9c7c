/*
 * Models an elbow fitting whose size comes from a catalog entry held in m_oLibElem. That entry is
 * picked at creation from the parent piping's inlet diameter, and it is exposed by display name
 * for XML and the GUI. The display name gains diameter and height prefixes when the project root
 * enables them. Bad values are reported by throwing cExceptionColor, and CheckAll adds the
 * requirement that both neighbours exist.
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
	/// Summary description for Elbow.
	/// </summary>
	[XmlTag("Elbow")]
	public class cElbow : ABasicPiping
	{
		#region create/init subroutines
		public cElbow(ANode zoParent) : base (zoParent)
		{
			// A parent that is not piping gives a diameter of 0 for the lookup.
			double rDiam=oParent is ABasicPiping ? ((ABasicPiping) oParent).rDiam_In:0;
			m_oLibElem = Lib.cElbow.FindLibElByDiameter(rDiam);
			m_ePipingType = EPipingType.eElbow;	
			sName = "Elbow";
		}

		/// <summary>
		/// Only the base loads state here; piping type and name are not set in this constructor.
		/// </summary>
		public cElbow(ANode zoParent, XmlElement zoXmlElem) : base(zoParent, zoXmlElem)
		{
		}
		#endregion

		#region redefine methods
		public override string sDisplayName
		{
			get
			{
				// Example: an inlet of 0.5 gives the prefix "(6) ".
				string sDiameter = (cProject.oRoot.bIsDisplayDiameterPrfx ? "(" + (rDiam_In*12).ToString("G4") + ") " : "");
				string sElevation = (cProject.oRoot.bIsDisplayHeightPrfx ? "(H=" + rHeight_In.ToString("G4") + ") " : "");
				return sDiameter + sElevation + base.sName;
			}																																																															 
		}
		#endregion

		#region library
		Lib.cElbow oLibElbow
		{
			get	{ return (Lib.cElbow) m_oLibElem;	}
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
				// Finds or creates the catalog elbow that matches the display name.
				m_oLibElem = Lib.cElbow.FindOrCreateNewByDisplName(value);
			}
		}
		#endregion

		#region GUI
		[GUI("Diameter (inches)")]
		public double rDiameterGUI
		{
			get	
			{ 
				// With no catalog entry, NaN is returned instead of an exception.
				if (oLibElbow == null)
				{	return double.NaN;}
				if (!Sys.U.U.CheckDiameter(EErrRule.eIgnore, oLibElbow.rDiameter))
				{
					cExceptionColor oExc = new cExceptionColor(this, gColor.LightRed, (oLibElbow.rDiameter * 12).ToString("G4")); 
					throw oExc;
				}
				return oLibElbow.rDiameter * 12;
			}

		}
		#endregion

		public override bool CheckAll(EErrRule zeErrRule)
		{
			bool bRes = base.CheckAll(zeErrRule);
			// Missing neighbours are reported through Sys.g.Error under the given rule, and no
			// status field changes here.
			if (oElem_In == null)
			{
				Sys.g.Error(zeErrRule, " No Up Stream Element for Elbow\t " + GetInfo());
				bRes = false;
			}
			if (oElem_Out == null)
			{
				Sys.g.Error(zeErrRule, " No Down Stream Element for Elbow " + GetInfo());
				bRes = false;
			}
			return bRes;
		}
	}
}
