/*
 * Declares the fields for a roof drain row. The name, library element, area and Min/Max marker
 * have setters, while height, losses, diameter and exit velocity head are read-only and come from
 * the implementing class.
 */
using A;
using Lib;

namespace Prj
{
    public interface IImbalaceGUI
    {
        [GUIAttribute("Name")]
        string sName { get; set; }

        /// <summary>
        /// Besides the caption, the attribute names a combo-box control and the cRoofDrain type.
        /// </summary>
        [GUIAttribute("Library Element", EControl.eComboBox, typeof(cRoofDrain))]
        string sLibElemName { get; set; }

        [GUIAttribute("Area (sq.f)")]
        double rArea { get; set; }

        [GUIAttribute("Height (ft)")]
        double rHeight_In { get; }

        [GUIAttribute("Total Energy Lost (ft)")]
        double rTotalEnergyLost { get; }

        [GUIAttribute("Residual Head (ft)")]
        double rResidualHead { get; }

        /// <summary>
        /// The diameter is labelled in inches while heights and heads here are in feet, so convert
        /// it before using it with the gEngine formulas.
        /// </summary>
        [GUIAttribute("Diameter (inches)")]
        double rDiameterGUI { get; }

        [GUIAttribute("Friction Head (ft)")]
        double rTotalFrictionHead { get; }

        [GUIAttribute("Exit Velocity Head (ft)")]
        double rDischargeVelocityHead { get; }

        [GUIAttribute("Min/Max")]
        string sMinMaxMarker { get; set; }
    }
}
