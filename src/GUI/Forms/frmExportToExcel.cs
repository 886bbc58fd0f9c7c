/*
 * Lets the user pick an Excel template and an output workbook, stores both paths on the current
 * project, and starts a report build through the project's asynchronous build method. While the
 * build runs, a timer polls the static cExcelReport for its status text, colour and building flag,
 * and mirrors them onto the status label. The same flag decides whether the path and export
 * controls are enabled, whether Cancel requests a stop or closes the form, and whether closing is
 * refused. CurProject must be assigned before the form loads, because the path properties read and
 * write straight through to it.
 */
using System; using Sys; using Prj;
using Sys.GUI;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Report;

namespace GUI.Forms
{
	/// <summary>
	/// Summary description for frmExportToExcel.
	/// </summary>
	public class frmExportToExcel : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtExcelFrom;
        private System.Windows.Forms.Button cmdExcelFrom;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtExcelTo;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.Button cmdExportNow;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdExcelTo;
        private System.Windows.Forms.Label labCurStatus;
        /// <summary>
        /// Enabled only after a build has started; no Interval is set, so it ticks at the Windows
        /// Forms default of 100 ms until a tick sees that the build has finished and disables it.
        /// </summary>
        private System.Windows.Forms.Timer timRun;
        /// <summary>
        /// Checked by default; its value is passed as the third argument of BuildExcelReportAsyn
        /// when the export starts.
        /// </summary>
        private CheckBox chkVisualizeTheProcessOfBuidingReport;
        private IContainer components;

        //***************************************************************************
        //  ***                                                       Members      ***
        //***************************************************************************
        private cProject m_curProject;
        private Color m_statusColor = Color.LightBlue;
        //***************************************************************************
        //  ***                                                     Methods        ***
        //***************************************************************************
        public frmExportToExcel()
        {
            InitializeComponent();
        }

        //***************************************************************************
        //  ***                                                    Overrides       ***
        //***************************************************************************
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Always call the base method.
            base.Dispose(disposing);
        }
        //***************************************************************************
        //  ***                                            Windows Form Designer   ***
        //***************************************************************************
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExportToExcel));
            this.cmdExportNow = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtExcelFrom = new System.Windows.Forms.TextBox();
            this.cmdExcelFrom = new System.Windows.Forms.Button();
            this.cmdExcelTo = new System.Windows.Forms.Button();
            this.txtExcelTo = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.labCurStatus = new System.Windows.Forms.Label();
            this.timRun = new System.Windows.Forms.Timer(this.components);
            this.chkVisualizeTheProcessOfBuidingReport = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // cmdExportNow
            // 
            this.cmdExportNow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdExportNow.Image = ((System.Drawing.Image)(resources.GetObject("cmdExportNow.Image")));
            this.cmdExportNow.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdExportNow.Location = new System.Drawing.Point(386, 183);
            this.cmdExportNow.Name = "cmdExportNow";
            this.cmdExportNow.Size = new System.Drawing.Size(93, 27);
            this.cmdExportNow.TabIndex = 0;
            this.cmdExportNow.Text = "Export Now";
            this.cmdExportNow.Click += new System.EventHandler(this.cmdExportNow_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.Image = ((System.Drawing.Image)(resources.GetObject("cmdCancel.Image")));
            this.cmdCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdCancel.Location = new System.Drawing.Point(492, 183);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(94, 27);
            this.cmdCancel.TabIndex = 1;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(13, 42);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 20);
            this.label1.TabIndex = 2;
            this.label1.Text = "Excel Template";
            // 
            // txtExcelFrom
            // 
            this.txtExcelFrom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExcelFrom.Location = new System.Drawing.Point(107, 42);
            this.txtExcelFrom.Name = "txtExcelFrom";
            this.txtExcelFrom.Size = new System.Drawing.Size(459, 20);
            this.txtExcelFrom.TabIndex = 3;
            this.txtExcelFrom.Text = "textBox1";
            this.txtExcelFrom.Leave += new System.EventHandler(this.txtExcelFrom_Leave);
            this.txtExcelFrom.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtExcelFrom_KeyPress);
            // 
            // cmdExcelFrom
            // 
            this.cmdExcelFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdExcelFrom.Location = new System.Drawing.Point(566, 42);
            this.cmdExcelFrom.Name = "cmdExcelFrom";
            this.cmdExcelFrom.Size = new System.Drawing.Size(20, 20);
            this.cmdExcelFrom.TabIndex = 4;
            this.cmdExcelFrom.Text = "...";
            this.cmdExcelFrom.Click += new System.EventHandler(this.cmdExcelFrom_Click);
            // 
            // cmdExcelTo
            // 
            this.cmdExcelTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdExcelTo.Location = new System.Drawing.Point(566, 76);
            this.cmdExcelTo.Name = "cmdExcelTo";
            this.cmdExcelTo.Size = new System.Drawing.Size(20, 21);
            this.cmdExcelTo.TabIndex = 7;
            this.cmdExcelTo.Text = "...";
            this.cmdExcelTo.Click += new System.EventHandler(this.cmdExcelTo_Click);
            // 
            // txtExcelTo
            // 
            this.txtExcelTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExcelTo.Location = new System.Drawing.Point(107, 76);
            this.txtExcelTo.Name = "txtExcelTo";
            this.txtExcelTo.Size = new System.Drawing.Size(459, 20);
            this.txtExcelTo.TabIndex = 6;
            this.txtExcelTo.Text = "textBox1";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(13, 76);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(87, 21);
            this.label2.TabIndex = 5;
            this.label2.Text = "Excel To";
            // 
            // labCurStatus
            // 
            this.labCurStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labCurStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labCurStatus.Location = new System.Drawing.Point(0, 0);
            this.labCurStatus.Name = "labCurStatus";
            this.labCurStatus.Size = new System.Drawing.Size(592, 21);
            this.labCurStatus.TabIndex = 8;
            this.labCurStatus.Text = "label3";
            this.labCurStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timRun
            // 
            this.timRun.Tick += new System.EventHandler(this.timRun_Tick);
            // 
            // chkVisualizeTheProcessOfBuidingReport
            // 
            this.chkVisualizeTheProcessOfBuidingReport.Checked = true;
            this.chkVisualizeTheProcessOfBuidingReport.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkVisualizeTheProcessOfBuidingReport.Location = new System.Drawing.Point(7, 111);
            this.chkVisualizeTheProcessOfBuidingReport.Name = "chkVisualizeTheProcessOfBuidingReport";
            this.chkVisualizeTheProcessOfBuidingReport.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkVisualizeTheProcessOfBuidingReport.Size = new System.Drawing.Size(260, 21);
            this.chkVisualizeTheProcessOfBuidingReport.TabIndex = 10;
            this.chkVisualizeTheProcessOfBuidingReport.Text = "Visualize The Process Of Buiding Excel Report";
            this.chkVisualizeTheProcessOfBuidingReport.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // frmExportToExcel
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(592, 224);
            this.Controls.Add(this.chkVisualizeTheProcessOfBuidingReport);
            this.Controls.Add(this.labCurStatus);
            this.Controls.Add(this.cmdExcelTo);
            this.Controls.Add(this.txtExcelTo);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmdExcelFrom);
            this.Controls.Add(this.txtExcelFrom);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdExportNow);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmExportToExcel";
            this.Text = "Report To Excel";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmExportToExcel_Closing);
            this.Load += new System.EventHandler(this.frmExportToExcel_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        //***************************************************************************
        //  ***                                                 Public Methods      ***
        //***************************************************************************
        public Prj.cProject CurProject
        {
            get { return m_curProject; }
            set { m_curProject = value; }
        }
        /// <summary>
        /// Pass-through to the project, so the text boxes and the project agree only after a
        /// handler copies one into the other.
        /// </summary>
        public string PathExcelFrom
        {
            get { return m_curProject.PathExcelFrom; }
            set { m_curProject.PathExcelFrom = value; }
        }
        public string PathExcelTo
        {
            get { return m_curProject.PathExcelTo; }
            set { m_curProject.PathExcelTo = value; }
        }
        /// <summary>
        /// Toggles the five path and export controls together; Cancel is left enabled so it can
        /// still request a stop during a build.
        /// </summary>
        private void xxPopulateEnableStatus(bool isReportBuilding)
        {
            cmdExcelFrom.Enabled = !isReportBuilding;
            cmdExcelTo.Enabled = !isReportBuilding;
            cmdExportNow.Enabled = !isReportBuilding;
            txtExcelFrom.Enabled = !isReportBuilding;
            txtExcelTo.Enabled = !isReportBuilding;
        }
        //***************************************************************************
        //  ***                                                     Event Handlers  ***
        //***************************************************************************
        private void frmExportToExcel_Load(object sender, System.EventArgs e)
        {
            try
            {
                // The text boxes are filled from the project, and the inputs start disabled if a
                // build is already running when the form opens.
                labCurStatus.Text = "Waiting for user to enter the data...";
                labCurStatus.BackColor = gColor.LightYellow;
                
                txtExcelFrom.Text = PathExcelFrom;
                txtExcelTo.Text = PathExcelTo;
                bool isBuilding = cExcelReport.IsReportBuilding;
                xxPopulateEnableStatus(isBuilding);
            }
            catch (Exception ex)
            {
                gGUI.DoHandleErr(ex.Message);
            }
            finally
            {
                gGUI.DoEnd();
            }
        }
        private void cmdExcelFrom_Click(object sender, System.EventArgs eventArgs)
        {
            try
            {
                gGUI.DoBeg();
                // Saving the typed text first means the dialog opens on it, and a cancelled dialog
                // still keeps it, because the text box is rewritten from the project on both
                // branches.
                PathExcelFrom = txtExcelFrom.Text;

                openFileDialog.FileName = PathExcelFrom;
                openFileDialog.InitialDirectory = PathExcelTo;
                openFileDialog.Filter = "(*.xls)|*.xls";
                openFileDialog.FilterIndex = 1;
                DialogResult userAnswer = openFileDialog.ShowDialog();
                if ( userAnswer == DialogResult.OK)
                {
                    PathExcelFrom = openFileDialog.FileName;
                    txtExcelFrom.Text = PathExcelFrom;
                }
                txtExcelFrom.Text = PathExcelFrom;
            }
            catch (Exception ex)
            {
                gGUI.DoHandleErr(ex.Message);
            }
            finally
            {
                gGUI.DoEnd();
            }
        }
        private void cmdExcelTo_Click(object sender, System.EventArgs e)
        {
            try
            {
                gGUI.DoBeg();
                // Same pattern as the template picker: the typed path seeds the save dialog and is
                // kept if the user cancels.
                PathExcelTo = txtExcelTo.Text;

                saveFileDialog.FileName = PathExcelTo;
                saveFileDialog.InitialDirectory = PathExcelTo;
                saveFileDialog.Filter = "(*.xls)|*.xls";
                saveFileDialog.FilterIndex = 1;
                DialogResult userAnswer = saveFileDialog.ShowDialog();
                if ( userAnswer == DialogResult.OK)
                {
                    PathExcelTo = saveFileDialog.FileName;
                    txtExcelTo.Text = PathExcelTo;
                }
                txtExcelTo.Text = PathExcelTo;
                
            }
            catch (Exception ex)
            {
                gGUI.DoHandleErr(ex.Message);
            }
            finally
            {
                gGUI.DoEnd();
            }
        }
        private void cmdCancel_Click(object sender, System.EventArgs eventArgs)
        {
            try
            {
                // During a build Cancel only requests a stop and leaves the form open; the timer
                // notices when building ends and re-enables the inputs. Otherwise the form closes.
                if (cExcelReport.IsReportBuilding == true)
                {
                    cExcelReport.SignalToStop();
                }
                else
                {
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                gGUI.DoHandleErr(ex.Message);
            }
            finally
            {
                gGUI.DoEnd();
            }

        }
        private void cmdExportNow_Click(object sender, System.EventArgs eventArgs)
        {
            try
            {
                gGUI.DoBeg();
                // Only the template has to exist; the output path is not checked here. A missing
                // template turns its box pink and returns before any project state changes, and
                // the next passing check clears the tint.
                bool boolIsFileOk = System.IO.File.Exists(txtExcelFrom.Text);
                if (boolIsFileOk == false)
                {
                    txtExcelFrom.BackColor = Color.LightPink;
                    return ;
                }
                txtExcelFrom.BackColor = SystemColors.Window;

                string sPathExcelFrom = txtExcelFrom.Text;
                string sPathExcelTo = txtExcelTo.Text;

                // Both paths are written to the project before the build starts, so they are kept
                // even if the start fails.
                PathExcelFrom = sPathExcelFrom;
                PathExcelTo = sPathExcelTo;

                bool isReportBuidingVisible = chkVisualizeTheProcessOfBuidingReport.Checked;

                // Inputs are locked before the start so the paths cannot be edited while the build
                // is being set up.
                xxPopulateEnableStatus(true);

                cExcelReport.SetStatus(Color.LightGreen, "Starting Excel Application...");
                labCurStatus.BackColor = cExcelReport.StatusColor;
                // Refresh forces the label to repaint now, because the UI thread stays busy until
                // this handler returns.
                labCurStatus.Text = cExcelReport.CurStatus; labCurStatus.Refresh();

                // The build is started asynchronously and this call returns at once. A false
                // result means it never started, and the inputs are enabled again at once.
                boolIsFileOk = CurProject.BuildExcelReportAsyn(sPathExcelFrom, sPathExcelTo, isReportBuidingVisible);
                if (boolIsFileOk == false)
                {
                    xxPopulateEnableStatus(false);
                    labCurStatus.BackColor = gColor.LightRed;
                    labCurStatus.Text = cExcelReport.CurStatus; 
                    return ;
                }
                labCurStatus.BackColor = cExcelReport.StatusColor;
                labCurStatus.Text = cExcelReport.CurStatus ;

                this.Refresh();

                // The timer is started only after a successful start; from here on the timer, not
                // this handler, re-enables the inputs.
                timRun.Enabled = true;
            }
            catch (Exception ex)
            {
                // Inputs come back at once unless a build did start; then the timer brings them.
                bool isBuilding = cExcelReport.IsReportBuilding;
                xxPopulateEnableStatus(isBuilding);
                timRun.Enabled = isBuilding;
                labCurStatus.BackColor = gColor.LightRed;
                labCurStatus.Text = "Error...";
                gGUI.DoHandleErr(ex.Message);
            }
            finally
            {
                gGUI.DoEnd();
            }
        }

        private void txtExcelFrom_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
        }

        private void txtExcelFrom_Leave(object sender, System.EventArgs e)
        {
        }

        private void timRun_Tick(object sender, System.EventArgs eventArgs)
        {
            try
            {
                labCurStatus.BackColor = Color.LightGreen;
                labCurStatus.Text = cExcelReport.CurStatus;
                labCurStatus.BackColor = cExcelReport.StatusColor;

                // Each tick reapplies the enable state from the building flag, so the controls
                // come back as soon as the build stops, whether it finished or Cancel stopped it.
                bool isReportBuilding = cExcelReport.IsReportBuilding;
                xxPopulateEnableStatus(isReportBuilding);

                // Once building has stopped, the timer disables itself, so polling ends without
                // any outside call.
                if (isReportBuilding == false)
                {
                    labCurStatus.BackColor = SystemColors.Window;
                     timRun.Enabled = false;
                }
            }
            catch (Exception)
            {
              // do nothing
            }
        }

        private void frmExportToExcel_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing is refused while a build runs, which covers the title-bar close button,
            // since Cancel closes the form only when idle. The label update below runs on every
            // close attempt, including ones that go ahead.
            e.Cancel = cExcelReport.IsReportBuilding;
            labCurStatus.Text = "Cannot cancel";
            labCurStatus.BackColor = Color.LightPink;
            labCurStatus.Refresh();
        }
    }
}
