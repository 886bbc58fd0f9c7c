/*
 * Builds a fixed-size About dialog entirely in code, showing the product name and version that
 * WinForms reads from the application's assembly attributes, with a single OK button that closes
 * it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GUI.Forms
{
	/// <summary>
	/// About dialog: the product name and version of the program.
	/// </summary>
	public class frmAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labProduct;
		private System.Windows.Forms.Button cmdOK;

		public frmAbout()
		{
			this.labProduct = new System.Windows.Forms.Label();
			this.cmdOK = new System.Windows.Forms.Button();
			this.labProduct.Location = new Point(12, 12);
			this.labProduct.Size = new Size(296, 60);
			this.labProduct.Text = System.Windows.Forms.Application.ProductName + "\r\nVersion " + System.Windows.Forms.Application.ProductVersion;
			this.cmdOK.Location = new Point(118, 80);
			this.cmdOK.Size = new Size(84, 26);
			this.cmdOK.Text = "OK";
			// Shown with ShowDialog, clicking OK sets this result and closes the form, so no Click
			// handler is needed.
			this.cmdOK.DialogResult = DialogResult.OK;
			this.ClientSize = new Size(320, 118);
			this.Controls.Add(this.labProduct);
			this.Controls.Add(this.cmdOK);
			// Pressing Enter clicks OK as well.
			this.AcceptButton = this.cmdOK;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			// CenterParent takes effect when the form is opened with ShowDialog; Show ignores it.
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "About " + System.Windows.Forms.Application.ProductName;
		}
	}
}
