/*
 * Shows a modal box that cannot be closed by the user and polls a worker thread every 100 ms,
 * closing itself once that thread is no longer alive. The caller must set m_Thread and start it
 * before the form loads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GUI.Forms
{
	/// <summary>
	/// Modal dialog shown while the calculation thread runs; it closes itself once that thread has
	/// ended.
	/// </summary>
	public class frmWaitCalculation : System.Windows.Forms.Form
	{
		/// <summary>
		/// If this is left null, the first tick closes the form after about 100 ms.
		/// </summary>
		public System.Threading.Thread m_Thread;
		private System.Windows.Forms.Label labWait;
		private System.Windows.Forms.Timer tmrCheck;

		public frmWaitCalculation()
		{
			this.labWait = new System.Windows.Forms.Label();
			this.tmrCheck = new System.Windows.Forms.Timer();
			this.labWait.Dock = DockStyle.Fill;
			this.labWait.TextAlign = ContentAlignment.MiddleCenter;
			this.labWait.Text = "Calculating, please wait...";
			this.tmrCheck.Interval = 100;
			this.tmrCheck.Tick += new EventHandler(this.tmrCheck_Tick);
			this.ClientSize = new Size(280, 80);
			this.Controls.Add(this.labWait);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			// With no control box, the timer is the only way the form closes.
			this.ControlBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ShowInTaskbar = false;
			this.Text = "Calculation";
			this.Load += new EventHandler(this.frmWaitCalculation_Load);
		}

		private void frmWaitCalculation_Load(object sender, EventArgs e)
		{
			// Polling begins only after the form is loaded, so Close is never called before the
			// form exists.
			tmrCheck.Start();
		}

		private void tmrCheck_Tick(object sender, EventArgs e)
		{
			// IsAlive is also false for a thread that has not been started yet, so a thread
			// started after showing makes the form close at once.
			if (m_Thread != null && m_Thread.IsAlive) return;
			tmrCheck.Stop();
			Close();
		}
	}
}
