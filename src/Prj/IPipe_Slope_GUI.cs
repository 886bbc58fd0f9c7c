/*
 * Declares editable fields for a sloped pipe: name, library element, material, inlet and outlet
 * heights, height difference and horizontal length, plus a read-only orientation.
 */
using A;
using Lib;

namespace Prj
{
    public interface IPipe_Slope_GUI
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
        /// The interface does not link Height Diff to Height In and Out, so any relation between
        /// the three setters lives in the implementing class.
        /// </summary>
        [GUIAttribute("Height Diff (ft)")]
        double rHeight_Diff_GUI { get; set; }

        [GUIAttribute("Length Horizontal (ft)")]
        double rLength_X_GUI { get; set; }

        [GUIAttribute("Orientation")]
        Sys.Enums.EOrientation eOrientation { get; }
    }
}
