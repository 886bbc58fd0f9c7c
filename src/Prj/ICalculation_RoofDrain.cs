/*
 * Declares read-only roof drain results for display, including residual head and a numeric total
 * energy lost alongside the pressures, velocities and flow rate.
 */
using A;
namespace Prj
{
    public interface ICalculation_RoofDrain
    {
        [GUIAttribute("Pressure In (ft)")]
        double rPressure_GUI { get; }

        [GUIAttribute("Pressure Out (ft)")]
        double rPressure_Out_GUI { get; }

        [GUIAttribute("Velocity In (ft/s)")]
        double rV_In_GUI { get; }

        [GUIAttribute("Friction Energy Lost (ft)")]
        double rEnergyLost { get; }

        [GUIAttribute("Flow rate (cfs)")]
        double rQ_GUI { get; }

        [GUIAttribute("Total Energy In (ft)")]
        string rTotalEnergyLost_In_GUI { get; }

        [GUIAttribute("Total Energy Out (ft)")]
        string rTotalEnergyLost_Out_GUI { get; }

        /// <summary>
        /// This total is a double, while the inlet and outlet totals above are strings, so each
        /// needs its own formatting.
        /// </summary>
        [GUIAttribute("Total Energy Lost (ft)")]
        double rTotalEnergyLost { get; }

        [GUIAttribute("ResidualHead (ft)")]
        double rResidualHead { get; }

        [GUIAttribute("Velocity Head Out (ft)")]
        double rVelocityHead_Out_GUI { get; }
    }
}
