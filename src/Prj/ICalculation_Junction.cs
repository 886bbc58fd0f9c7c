/*
 * Declares read-only junction results: flow rates, velocities, pressures and energy losses for a
 * leg and a branch, plus the two K values. The leg has inlet and outlet values, while the branch
 * has only inlet values.
 */
using A;

namespace Prj
{
    public interface ICalculation_Junction
    {
        [GUIAttribute("Branch Flow Rate In (cfs)")]
        double rQbranch_In_GUI { get; }

        [GUIAttribute("Leg Flow Rate Out (cfs)")]
        double rQleg_Out_GUI { get; }

        /// <summary>
        /// This shares its name and type with rQ_GUI in the other calculation interfaces, so one
        /// implementing property satisfies them all, though here the label reads as leg inflow.
        /// </summary>
        [GUIAttribute("Leg Flow Rate In (cfs)")]
        double rQ_GUI { get; }

        [GUIAttribute("Leg: Velocity In (ft/s)")]
        double rV_In_GUI { get; }

        [GUIAttribute("Leg: Velocity Out (ft/s)")]
        double rV_Out_GUI { get; }

        [GUIAttribute("Branch: Velocity In (ft/s)")]
        double rVbranch_In_GUI { get; }

        [GUIAttribute("Leg Energy Lost (ft)")]
        double rEnergyLost_Leg { get; }

        [GUIAttribute("Branch Energy Lost (ft)")]
        double rEnergyLost_Branch { get; }

        [GUIAttribute("Leg Pressure In (ft)")]
        double rPleg_In { get; }

        [GUIAttribute("Leg Pressure Out (ft)")]
        double rPleg_Out { get; }

        [GUIAttribute("Branch Pressure In (ft)")]
        double rPbranch_In { get; }

        /// <summary>
        /// The K Leg and K Branch labels carry no unit in parentheses, unlike every other member of
        /// this interface.
        /// </summary>
        [GUIAttribute("K Leg")]
        double rKleg { get; }

        [GUIAttribute("K Branch")]
        double rKbranch { get; }
    }
}
