/*
 * Declares read-only result properties that a calculated element exposes for display. Each
 * property is tagged with a GUIAttribute whose text holds a caption and a unit in parentheses.
 * Members cover inlet and outlet pressure, velocity and velocity head, flow rate, friction loss at
 * the roof and in total, and total energy figures.
 */
using A;
namespace Prj
{
    public interface ICalculation
    {
        [GUIAttribute("Pressure In (ft)")]
        double rPressure_GUI { get; }

        [GUIAttribute("Pressure Out (ft)")]
        double rPressure_Out_GUI { get; }

        [GUIAttribute("Velocity In (ft/s)")]
        double rV_In_GUI { get; }

        [GUIAttribute("Velocity Out (ft/s)")]
        double rV_Out_GUI { get; }

        [GUIAttribute("Friction Energy Lost (ft)")]
        double rEnergyLost { get; }

        [GUIAttribute("Flow rate (cfs)")]
        double rQ_GUI { get; }

        /// <summary>
        /// These three total-energy members are strings, unlike the rest, so the implementer
        /// decides their formatting and content.
        /// </summary>
        [GUIAttribute("Total Energy In (ft)")]
        string rTotalEnergyLost_In_GUI { get; }

        [GUIAttribute("Total Energy Out (ft)")]
        string rTotalEnergyLost_Out_GUI { get; }

        [GUIAttribute("Total Energy Lost (ft)")]
        string rTotalEnergyLost_GUI { get; }

        [GUIAttribute("Velocity Head Out (ft)")]
        double rVelocityHead_Out_GUI { get; }

        [GUIAttribute("Velocity Head In (ft)")]
        double rVelocityHead_In_GUI { get; }

        /// <summary>
        /// The roof friction loss is reported separately from the overall friction loss below, so
        /// an implementer fills both.
        /// </summary>
        [GUIAttribute("Total Friction Lost Roof (ft)")]
        double rRoofEnergyLost_GUI { get; }

        [GUIAttribute("Total Friction Lost (ft)")]
        double rFrEnergyLost_GUI { get; }
    }
}
