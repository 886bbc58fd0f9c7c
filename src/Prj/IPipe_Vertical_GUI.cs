/*
 * Declares editable fields for a vertical pipe: name, library element, material, inlet and outlet
 * heights and height difference, with no horizontal length and a read-only orientation.
 */
using A;
using Lib;

namespace Prj
{
    public interface IPipe_Vertical_GUI
    {
        [GUIAttribute("Name")]
        string sName { get; set; }

        [GUIAttribute("Library Element", EControl.eDynamicComboBoxWithDetails, typeof(ALibElem))]
        string sLibElemName { get; set; }

        [GUIAttribute("Material", EControl.eComboBox, typeof(cMaterial))]
        string sMaterial { get; set; }

        [GUIAttribute("Height In (ft)")]
        double rHeight_In_GUI { get; set; }

        [GUIAttribute("Height Out (ft)")]
        double rHeight_Out_GUI { get; set; }

        /// <summary>
        /// Keeping this value consistent with Height In and Out is left to the implementing class.
        /// </summary>
        [GUIAttribute("Height Diff (ft)")]
        double rHeight_Diff_GUI { get; set; }

        [GUIAttribute("Orientation")]
        Sys.Enums.EOrientation eOrientation { get; }
    }
}
