/*
 * Declares read-only pipe results for display. It adds the friction value f and the Reynolds
 * number rRe to the pressures, velocity, velocity heads, flow rate and energy figures shared with
 * the other calculation interfaces.
 */
using A;
namespace Prj
{
    public interface ICalculation_Pipe
    {
        [GUIAttribute("Friction (ft)")]
        double f { get; }

        [GUIAttribute("Pressure In (ft)")]
        double rPressure_GUI { get; }

        [GUIAttribute("Pressure Out (ft)")]
        double rPressure_Out_GUI { get; }

        [GUIAttribute("Velocity In (ft/s)")]
        double rV_In_GUI { get; }

        [GUIAttribute("Friction Energy Lost (ft)")]
        double rEnergyLost { get; }

        [GUIAttribute("Flow Rate (cfs)")]
        double rQ_GUI { get; }

        [GUIAttribute("Total Energy In (ft)")]
        string rTotalEnergyLost_In_GUI { get; }

        [GUIAttribute("Total Energy Out (ft)")]
        string rTotalEnergyLost_Out_GUI { get; }

        /// <summary>
        /// The label reads Total Friction Lost, while the same-named member in ICalculation is
        /// labelled Total Energy Lost, so a class implementing both shows one value under two
        /// captions.
        /// </summary>
        [GUIAttribute("Total Friction Lost (ft)")]
        string rTotalEnergyLost_GUI { get; }

        [GUIAttribute("Velocity Head Out (ft)")]
        double rVelocityHead_Out_GUI { get; }

        [GUIAttribute("Velocity Head In (ft)")]
        double rVelocityHead_In_GUI { get; }

        [GUIAttribute("Energy Lost At Roof (ft)")]
        double rRoofEnergyLost_GUI { get; }

        /// <summary>
        /// The label gives no unit. gEngine.Calculate_Re computes this kind of value as velocity
        /// times diameter over viscosity.
        /// </summary>
        [GUIAttribute("Reynolds Number")]
        double rRe { get; }
    }
}
