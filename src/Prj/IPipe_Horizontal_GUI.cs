/*
 * Declares editable fields for a horizontal pipe: name, library element, material, height and
 * horizontal length. Unlike the slope and vertical variants, it has no outlet height.
 */
using A;
using Lib;

namespace Prj
{
    public interface IPipe_Horizontal_GUI
    {
        [GUIAttribute("Name")]
        string sName { get; set; }

        [GUIAttribute("Library Element", EControl.eDynamicComboBoxWithDetails, typeof(ALibElem))]
        string sLibElemName { get; set; }

        [GUIAttribute("Material", EControl.eComboBox, typeof(cMaterial))]
        string sMaterial { get; set; }

        [GUIAttribute("Height (ft)")]
        double rHeight_In_GUI { get; set; }

        [GUIAttribute("Length Diff (ft)")]
        double rLength_X_GUI { get; set; }

        /// <summary>
        /// This member has only a getter, so orientation cannot be set through this interface.
        /// </summary>
        [GUIAttribute("Orientation")]
        Sys.Enums.EOrientation eOrientation { get; }
    }
}
