using System.Drawing;
using System.Windows.Forms;

namespace Sys.GUI
{
    /// <summary>
    /// Shows a long text, such as error messages or an element's error log, in a window of its own.
    /// </summary>
    public class frmDetails : Form
    {
        public frmDetails(string zsText)
        {
            TextBox oText = new TextBox();
            oText.Multiline = true;
            oText.ReadOnly = true;
            oText.ScrollBars = ScrollBars.Both;
            oText.Dock = DockStyle.Fill;
            oText.Text = (zsText ?? "").Replace("\r\n", "\n").Replace("\n", "\r\n");
            Controls.Add(oText);
            ClientSize = new Size(560, 360);
            Text = "Details";
        }
    }
}
