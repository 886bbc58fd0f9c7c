using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using Sys.Base;

namespace GUI.Forms
{
	/// <summary>
	/// Main window of the application.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		#region  Windows Form Designer generated code

		/// <summary>
		/// Bottom-docked strip that holds the Output and Errors tabs; splitter1, also docked to the
		/// bottom, is the draggable border between it and panTop.
		/// </summary>
		private System.Windows.Forms.Panel panBottom;
		/// <summary>
		/// One image list shared by the trees, the error list, the tab pages and the toolbar; every
		/// ImageIndex in this form, such as the 0/1 pair swapped on the Errors tab, is a position
		/// in this list, so reordering its images changes those icons.
		/// </summary>
		private System.Windows.Forms.ImageList imglstMain;
		private System.Windows.Forms.TabControl tabOutErr;
		private System.Windows.Forms.TabPage tabOutput;
		private System.Windows.Forms.ListView lvOutputs;
		private System.Windows.Forms.TabPage tabErrors;
		/// <summary>
		/// Each row is one error log entry, and its Tag keeps the Sys.cLogItem that the
		/// show-details handlers read back; MultiSelect is off, so at most one row is selected.
		/// </summary>
		private System.Windows.Forms.ListView lvErrors;
		private System.Windows.Forms.ColumnHeader clmnNum;
		private System.Windows.Forms.ColumnHeader clmnOutput_Time;
		private System.Windows.Forms.ColumnHeader clmnOutput_Message;
		private System.Windows.Forms.ColumnHeader lv_clmn_SeqNum;
		private System.Windows.Forms.ColumnHeader lv_clmn_Time;
		private System.Windows.Forms.ColumnHeader lv_clmn_Desc;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panTop;
		private System.Windows.Forms.Panel panMain;
		private System.Windows.Forms.Panel panLeft;
		private System.Windows.Forms.Splitter spltLeftRight;
		private System.Windows.Forms.Panel panRight;
		private System.Windows.Forms.ToolBar toolBarMain;
		private System.Windows.Forms.Label labTop;
		private System.Windows.Forms.TabPage tabProjects;
		private System.Windows.Forms.TabPage tabLibrary;
		private System.Windows.Forms.MainMenu mnuMain;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem mnitm_File_Open;
		private System.Windows.Forms.MenuItem mnuitm_File_SaveAll;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem mnuitm_File_LoadAll;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem mnuitm_File_RefreshAll;
		private System.Windows.Forms.MenuItem mnuitm_File_CheckAll;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem mnuitm_File_Exit;
		private System.Windows.Forms.MenuItem menuItem36;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem mnu_Options_Default_XML_Folder;
		private System.Windows.Forms.MenuItem menuItem2;
		/// <summary>
		/// Raw library TreeView; m_oTrvLibrary wraps it after Load, and handlers cast its Tag to
		/// that Sys.GUI.cTreeView wrapper.
		/// </summary>
		private System.Windows.Forms.TreeView trvLibrary;
		/// <summary>
		/// Raw project TreeView; its MouseDown handler also serves trvLibrary, and the rename, new,
		/// replace and insert handlers all read their target from its SelectedNode.
		/// </summary>
		private System.Windows.Forms.TreeView trvProjects;
		private System.Windows.Forms.ContextMenu mnuLibrary;
		/// <summary>
		/// Context menu of the project tree; xPopulatePopupMenu shows or hides its items on each
		/// mouse down, according to the type of node under the pointer.
		/// </summary>
		private System.Windows.Forms.ContextMenu mnuPrjElem;
		private System.Windows.Forms.MenuItem mmnuLibNew;
		private System.Windows.Forms.MenuItem mnuLib_Check;
		private System.Windows.Forms.MenuItem mmnuPrjElemNew;
		private System.Windows.Forms.MenuItem mmnuPrjElemProperties;
		private System.Windows.Forms.MenuItem mitm_New_Pipe;
		private System.Windows.Forms.MenuItem mitm_New_RoofDrain;
		private System.Windows.Forms.MenuItem mitm_New_Reducer;
		private System.Windows.Forms.MenuItem mitm_New_Junction;
		private System.Windows.Forms.MenuItem mmnuPrjElem_Add_Root;
		private System.Windows.Forms.MenuItem mitm_New_Elbow;
		private System.Windows.Forms.ToolBarButton toolBar_Exit;
		private System.Windows.Forms.ToolBarButton toolBar_Refresh;
		private System.Windows.Forms.MenuItem mmnu_Prj_Delete_MoveChildrenUp;
		private System.Windows.Forms.MenuItem mmnu_Prj_Delete_AllChildren;
		private System.Windows.Forms.ToolBarButton toolBar_Calculate;
		private System.Windows.Forms.MenuItem mitm_Replace_Pipe;
		private System.Windows.Forms.MenuItem mitm_Replace_Roof_Drain;
		private System.Windows.Forms.MenuItem mitm_Replace_Reducer;
		private System.Windows.Forms.MenuItem mitm_Replace_Junction;
		private System.Windows.Forms.MenuItem mitm_Replace_Elbow;
		private System.Windows.Forms.MenuItem mmnuPrjElem_InsertBefore_Root;
		private System.Windows.Forms.MenuItem mitm_Insert_Pipe;
		private System.Windows.Forms.MenuItem mitm_Insert_Reducer;
		private System.Windows.Forms.MenuItem mitm_Insert_Junction;
		private System.Windows.Forms.MenuItem mitm_Insert_Elbow;
		private System.Windows.Forms.MenuItem mmnuPrjElemDeleteRoot;
		private System.Windows.Forms.MenuItem mmnuPrjElemDelete;
		private System.Windows.Forms.MenuItem mmnuPrjElemReplaceRoot;
		private System.Windows.Forms.MenuItem mmnuPrjElem_Rename;
		/// <summary>
		/// One-shot repaint: its Tick turns the timer off and then repaints both trees, so each
		/// Enabled = true produces a single repaint after the default 100 ms interval.
		/// </summary>
		private System.Windows.Forms.Timer tmrSingleRefresh;
		private System.Windows.Forms.ContextMenu mnuTest;
		private System.Windows.Forms.MenuItem mnu_Test_Roof_Drain;
		private System.Windows.Forms.MenuItem mnu_Test_Pipe_Roof_Drain;
		private System.Windows.Forms.MenuItem mnu_Test_Pipe_Reducer_Roof_Drain;
		private System.Windows.Forms.MenuItem mnu_Test_Junction_2Pipes_2Roof_Drain;
		private System.Windows.Forms.ToolBarButton toolBar_Separator1;
		private System.Windows.Forms.ToolBarButton toolBar_Test;
		private System.Windows.Forms.MenuItem mmni_Test_John;
		private System.Windows.Forms.ToolBarButton toolBar_MoveUp;
		private System.Windows.Forms.ToolBarButton toolBar_MoveDown;
		private System.Windows.Forms.ToolBarButton toolBar_IncreaseSize;
		private System.Windows.Forms.ToolBarButton toolBar_ReduceSize;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.TabPage tabImbalance;
		/// <summary>
		/// Right-hand tabs; changing the selected page reruns xxShowDetails, which rebuilds the
		/// Imbalance list only while that page is the one shown.
		/// </summary>
		private System.Windows.Forms.TabControl tabs_Right;
		/// <summary>
		/// Left-hand tabs; each page's Tag remembers the last object selected on that page, so
		/// switching back restores it.
		/// </summary>
		private System.Windows.Forms.TabControl tabs_Left;
		private System.Windows.Forms.TextBox txtTotalImbalanced;
		private System.Windows.Forms.ContextMenu mnuPrj;
		/// <summary>
		/// Project save dialog, limited to *.xml and opened in the current project's folder.
		/// </summary>
		private System.Windows.Forms.SaveFileDialog dlg_SaveFile;
		private System.Windows.Forms.OpenFileDialog dlg_LoadFile;
		private System.Windows.Forms.MenuItem mnuSavInDb;
		private System.Windows.Forms.MenuItem mnuLoadFromDb;
		private System.Windows.Forms.MenuItem mmnuPrjElem_Check;
		private System.Windows.Forms.ContextMenu mnuErrorList;
		private System.Windows.Forms.MenuItem mnuitmErrList_RefreshAll;
		private System.Windows.Forms.MenuItem mnuitmErrList_ClearAll;
		private System.Windows.Forms.MenuItem mnuitmErrList_Delete;
		private System.Windows.Forms.MenuItem mnuitmErrList_ShowDetails;
		private System.Windows.Forms.ToolBarButton toolBar_Check;
		private System.Windows.Forms.Panel panProperties;
		private System.Windows.Forms.TabPage tabProperties;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.Label labPropertyStatus;
		private System.Windows.Forms.Button cmdStatusDetails;
		private System.Windows.Forms.Button cmdProjectStatus;
		private System.Windows.Forms.MenuItem mnuTrv_Refresh;
		private System.Windows.Forms.MenuItem mnu_spliterAfterRefresh;
		private System.Windows.Forms.MenuItem mnu_spliterAfterDelete;
		private System.Windows.Forms.MenuItem mnu_spliterAfterRename;
		private System.Windows.Forms.MenuItem mnu_spliterAfterProperties;
		private System.Windows.Forms.MenuItem mmnuLib_Refresh;
		private System.Windows.Forms.MenuItem mnuLib_SlitterAfterRefresh;
		private System.Windows.Forms.MenuItem mnuLib_Rename;
		private System.Windows.Forms.MenuItem mnuLib_Slit_After_Rename;
		private System.Windows.Forms.ContextMenu mnuCnfg;
		private System.Windows.Forms.MenuItem mnu_Cnfg_Refresh;
		private System.Windows.Forms.MenuItem mnu_Cnfg_Check;
		private System.Windows.Forms.MenuItem mnuPipeOrientation;
		private System.Windows.Forms.MenuItem mnuPipeOrientation_Y;
		private System.Windows.Forms.MenuItem mnuPipeOrientation_X;
		private System.Windows.Forms.MenuItem mnuPipeOrientation_XY;
		private System.Windows.Forms.MenuItem mnuSplitter_After_PipeOrientation;
		private System.Windows.Forms.MenuItem mitm_Add_Pipe_Vertical;
		private System.Windows.Forms.MenuItem mitm_Add_Pipe_Horizontal;
		private System.Windows.Forms.MenuItem mitm_Add_Pipe_Slope;
		private System.Windows.Forms.MenuItem mitm_Insert_Pipe_Vertical;
		private System.Windows.Forms.MenuItem mitm_Insert_Pipe_Horizontal;
		private System.Windows.Forms.MenuItem mitm_Insert_Pipe_Slope;
		private System.Windows.Forms.MenuItem mitm_Replace_Pipe_Vertical;
		private System.Windows.Forms.MenuItem mitm_Replace_Pipe_Horizontal;
		private System.Windows.Forms.MenuItem mitm_Replace_Pipe_Slope;
		private System.Windows.Forms.MenuItem mnuSplitter_After_SwapLegAndBranch;
		private System.Windows.Forms.MenuItem mnuSwapLegAndBranch;
		private System.Windows.Forms.TabPage tabCalculation;
		/// <summary>
		/// Wrapper around trvLibrary, built in frmMain_Load over Lib.cLibrary.oRoot; until then it
		/// is null, which Dispose checks for.
		/// </summary>
		private Sys.GUI.cTreeView m_oTrvLibrary;
		/// <summary>
		/// Wrapper around trvProjects, built in frmMain_Load over Prj.cProject.oRoot and used to
		/// map tree nodes to model objects and back.
		/// </summary>
		private Sys.GUI.cTreeView m_oTrvProjects;
		private MenuItem menuItem5;
				private MenuItem menuItem7;
				private MenuItem mnitmPortState;
				private MenuItem mnitmzipCodes;
				private MenuItem mnitmPortWaterData;
				private OpenFileDialog dlg_OpenAssessDb;
				/// <summary>
				/// Enabled once at the end of frmMain_Load, so the library is loaded from the
				/// database only after the window has appeared; its Tick disables it before doing
				/// the work, and loading a recent project disables it as well.
				/// </summary>
				private System.Windows.Forms.Timer tmrDbLoad;
				private MenuItem menuItem9;
				private MenuItem menuItem11;
				private MenuItem mitm_ClearDB_States;
				private MenuItem m_ClearDB_ZipCodes;
				private MenuItem m_ClearDB_WaterData;
				private ToolBarButton toolBar_ReportToExcel;
				private MenuItem mnuitm_LoadRecentProject;
				/// <summary>
				/// Imbalance list; xxRefreshImbalanced fills it with one row per roof drain, with
				/// columns taken from Prj.IImbalaceGUI.
				/// </summary>
				private Sys.GUI.ListViewX lvImbalance;
		private MenuItem mnitm_About;
				private MenuItem mnu_Help_UsersGuide;
				private MenuItem mnu_Help_SOLRITRAWebsite;
				private MenuItem mnu_Help_GetLatestComponents;
		/// <summary>
		/// Owns the image list, the main menu and both timers; Dispose releases them after the tree
		/// wrappers have been cleaned.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The constructor only builds the controls; the tree wrappers, the event subscriptions and
		/// the database load timer are set up later in frmMain_Load, once the window exists.
		/// </summary>
		public frmMain()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Designer-built layout and event wiring. The Text of each Pipe/Roof
		/// Drain/Reducer/Junction/Elbow menu item is passed to CreateChild by the new, replace and
		/// insert handlers as the kind of element to create, so renaming a caption here changes
		/// what gets built. The order of the Controls.Add calls decides how the docked panels
		/// stack.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.panBottom = new System.Windows.Forms.Panel();
			this.tabOutErr = new System.Windows.Forms.TabControl();
			this.tabOutput = new System.Windows.Forms.TabPage();
			this.lvOutputs = new System.Windows.Forms.ListView();
			this.clmnNum = new System.Windows.Forms.ColumnHeader();
			this.clmnOutput_Time = new System.Windows.Forms.ColumnHeader();
			this.clmnOutput_Message = new System.Windows.Forms.ColumnHeader();
			this.tabErrors = new System.Windows.Forms.TabPage();
			this.lvErrors = new System.Windows.Forms.ListView();
			this.lv_clmn_SeqNum = new System.Windows.Forms.ColumnHeader();
			this.lv_clmn_Time = new System.Windows.Forms.ColumnHeader();
			this.lv_clmn_Desc = new System.Windows.Forms.ColumnHeader();
			this.mnuErrorList = new System.Windows.Forms.ContextMenu();
			this.mnuitmErrList_RefreshAll = new System.Windows.Forms.MenuItem();
			this.mnuitmErrList_ClearAll = new System.Windows.Forms.MenuItem();
			this.mnuitmErrList_Delete = new System.Windows.Forms.MenuItem();
			this.mnuitmErrList_ShowDetails = new System.Windows.Forms.MenuItem();
			this.imglstMain = new System.Windows.Forms.ImageList(this.components);
			this.panTop = new System.Windows.Forms.Panel();
			this.cmdStatusDetails = new System.Windows.Forms.Button();
			this.labPropertyStatus = new System.Windows.Forms.Label();
			this.toolBarMain = new System.Windows.Forms.ToolBar();
			this.toolBar_Exit = new System.Windows.Forms.ToolBarButton();
			this.toolBar_Refresh = new System.Windows.Forms.ToolBarButton();
			this.toolBar_Check = new System.Windows.Forms.ToolBarButton();
			this.toolBar_Calculate = new System.Windows.Forms.ToolBarButton();
			this.toolBar_Separator1 = new System.Windows.Forms.ToolBarButton();
			this.toolBar_Test = new System.Windows.Forms.ToolBarButton();
			this.mnuTest = new System.Windows.Forms.ContextMenu();
			this.mnu_Test_Roof_Drain = new System.Windows.Forms.MenuItem();
			this.mnu_Test_Pipe_Roof_Drain = new System.Windows.Forms.MenuItem();
			this.mnu_Test_Pipe_Reducer_Roof_Drain = new System.Windows.Forms.MenuItem();
			this.mnu_Test_Junction_2Pipes_2Roof_Drain = new System.Windows.Forms.MenuItem();
			this.mmni_Test_John = new System.Windows.Forms.MenuItem();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.toolBar_MoveUp = new System.Windows.Forms.ToolBarButton();
			this.toolBar_MoveDown = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.toolBar_IncreaseSize = new System.Windows.Forms.ToolBarButton();
			this.toolBar_ReduceSize = new System.Windows.Forms.ToolBarButton();
			this.toolBar_ReportToExcel = new System.Windows.Forms.ToolBarButton();
			this.panMain = new System.Windows.Forms.Panel();
			this.panRight = new System.Windows.Forms.Panel();
			this.tabs_Right = new System.Windows.Forms.TabControl();
			this.tabProperties = new System.Windows.Forms.TabPage();
			this.panProperties = new System.Windows.Forms.Panel();
			this.tabCalculation = new System.Windows.Forms.TabPage();
			this.tabImbalance = new System.Windows.Forms.TabPage();
			this.cmdProjectStatus = new System.Windows.Forms.Button();
			this.txtTotalImbalanced = new System.Windows.Forms.TextBox();
			this.labTop = new System.Windows.Forms.Label();
			this.spltLeftRight = new System.Windows.Forms.Splitter();
			this.panLeft = new System.Windows.Forms.Panel();
			this.tabs_Left = new System.Windows.Forms.TabControl();
			this.tabProjects = new System.Windows.Forms.TabPage();
			this.trvProjects = new System.Windows.Forms.TreeView();
			this.mnuPrjElem = new System.Windows.Forms.ContextMenu();
			this.mnuTrv_Refresh = new System.Windows.Forms.MenuItem();
			this.mnu_spliterAfterRefresh = new System.Windows.Forms.MenuItem();
			this.mmnuPrjElemNew = new System.Windows.Forms.MenuItem();
			this.mmnuPrjElemReplaceRoot = new System.Windows.Forms.MenuItem();
			this.mitm_Replace_Pipe = new System.Windows.Forms.MenuItem();
			this.mitm_Replace_Pipe_Vertical = new System.Windows.Forms.MenuItem();
			this.mitm_Replace_Pipe_Horizontal = new System.Windows.Forms.MenuItem();
			this.mitm_Replace_Pipe_Slope = new System.Windows.Forms.MenuItem();
			this.mitm_Replace_Roof_Drain = new System.Windows.Forms.MenuItem();
			this.mitm_Replace_Reducer = new System.Windows.Forms.MenuItem();
			this.mitm_Replace_Junction = new System.Windows.Forms.MenuItem();
			this.mitm_Replace_Elbow = new System.Windows.Forms.MenuItem();
			this.mmnuPrjElem_Add_Root = new System.Windows.Forms.MenuItem();
			this.mitm_New_Pipe = new System.Windows.Forms.MenuItem();
			this.mitm_Add_Pipe_Vertical = new System.Windows.Forms.MenuItem();
			this.mitm_Add_Pipe_Horizontal = new System.Windows.Forms.MenuItem();
			this.mitm_Add_Pipe_Slope = new System.Windows.Forms.MenuItem();
			this.mitm_New_RoofDrain = new System.Windows.Forms.MenuItem();
			this.mitm_New_Reducer = new System.Windows.Forms.MenuItem();
			this.mitm_New_Junction = new System.Windows.Forms.MenuItem();
			this.mitm_New_Elbow = new System.Windows.Forms.MenuItem();
			this.mmnuPrjElem_InsertBefore_Root = new System.Windows.Forms.MenuItem();
			this.mitm_Insert_Pipe = new System.Windows.Forms.MenuItem();
			this.mitm_Insert_Pipe_Vertical = new System.Windows.Forms.MenuItem();
			this.mitm_Insert_Pipe_Horizontal = new System.Windows.Forms.MenuItem();
			this.mitm_Insert_Pipe_Slope = new System.Windows.Forms.MenuItem();
			this.mitm_Insert_Reducer = new System.Windows.Forms.MenuItem();
			this.mitm_Insert_Junction = new System.Windows.Forms.MenuItem();
			this.mitm_Insert_Elbow = new System.Windows.Forms.MenuItem();
			this.mmnuPrjElemDeleteRoot = new System.Windows.Forms.MenuItem();
			this.mmnu_Prj_Delete_MoveChildrenUp = new System.Windows.Forms.MenuItem();
			this.mmnu_Prj_Delete_AllChildren = new System.Windows.Forms.MenuItem();
			this.mmnuPrjElemDelete = new System.Windows.Forms.MenuItem();
			this.mnu_spliterAfterDelete = new System.Windows.Forms.MenuItem();
			this.mnuPipeOrientation = new System.Windows.Forms.MenuItem();
			this.mnuPipeOrientation_Y = new System.Windows.Forms.MenuItem();
			this.mnuPipeOrientation_X = new System.Windows.Forms.MenuItem();
			this.mnuPipeOrientation_XY = new System.Windows.Forms.MenuItem();
			this.mnuSplitter_After_PipeOrientation = new System.Windows.Forms.MenuItem();
			this.mnuSwapLegAndBranch = new System.Windows.Forms.MenuItem();
			this.mnuSplitter_After_SwapLegAndBranch = new System.Windows.Forms.MenuItem();
			this.mmnuPrjElem_Rename = new System.Windows.Forms.MenuItem();
			this.mnu_spliterAfterRename = new System.Windows.Forms.MenuItem();
			this.mmnuPrjElemProperties = new System.Windows.Forms.MenuItem();
			this.mnu_spliterAfterProperties = new System.Windows.Forms.MenuItem();
			this.mmnuPrjElem_Check = new System.Windows.Forms.MenuItem();
			this.tabLibrary = new System.Windows.Forms.TabPage();
			this.trvLibrary = new System.Windows.Forms.TreeView();
			this.mnuLibrary = new System.Windows.Forms.ContextMenu();
			this.mmnuLib_Refresh = new System.Windows.Forms.MenuItem();
			this.mnuLib_SlitterAfterRefresh = new System.Windows.Forms.MenuItem();
			this.mmnuLibNew = new System.Windows.Forms.MenuItem();
			this.mnuLib_Rename = new System.Windows.Forms.MenuItem();
			this.mnuLib_Slit_After_Rename = new System.Windows.Forms.MenuItem();
			this.mnuLib_Check = new System.Windows.Forms.MenuItem();
			this.mnuCnfg = new System.Windows.Forms.ContextMenu();
			this.mnu_Cnfg_Refresh = new System.Windows.Forms.MenuItem();
			this.mnu_Cnfg_Check = new System.Windows.Forms.MenuItem();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.mnuMain = new System.Windows.Forms.MainMenu(this.components);
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnitm_File_Open = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.mnuitm_LoadRecentProject = new System.Windows.Forms.MenuItem();
			this.mnuitm_File_LoadAll = new System.Windows.Forms.MenuItem();
			this.mnuitm_File_SaveAll = new System.Windows.Forms.MenuItem();
			this.menuItem36 = new System.Windows.Forms.MenuItem();
			this.mnuLoadFromDb = new System.Windows.Forms.MenuItem();
			this.mnuSavInDb = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.mnuitm_File_RefreshAll = new System.Windows.Forms.MenuItem();
			this.mnuitm_File_CheckAll = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.mnuitm_File_Exit = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.mnitmPortState = new System.Windows.Forms.MenuItem();
			this.mnitmzipCodes = new System.Windows.Forms.MenuItem();
			this.mnitmPortWaterData = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.mitm_ClearDB_States = new System.Windows.Forms.MenuItem();
			this.m_ClearDB_ZipCodes = new System.Windows.Forms.MenuItem();
			this.m_ClearDB_WaterData = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mnu_Options_Default_XML_Folder = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mnu_Help_SOLRITRAWebsite = new System.Windows.Forms.MenuItem();
			this.mnu_Help_UsersGuide = new System.Windows.Forms.MenuItem();
			this.mnu_Help_GetLatestComponents = new System.Windows.Forms.MenuItem();
			this.mnitm_About = new System.Windows.Forms.MenuItem();
			this.tmrSingleRefresh = new System.Windows.Forms.Timer(this.components);
			this.mnuPrj = new System.Windows.Forms.ContextMenu();
			this.dlg_SaveFile = new System.Windows.Forms.SaveFileDialog();
			this.dlg_LoadFile = new System.Windows.Forms.OpenFileDialog();
			this.dlg_OpenAssessDb = new System.Windows.Forms.OpenFileDialog();
			this.tmrDbLoad = new System.Windows.Forms.Timer(this.components);
			this.lvImbalance = new Sys.GUI.ListViewX();
			this.panBottom.SuspendLayout();
			this.tabOutErr.SuspendLayout();
			this.tabOutput.SuspendLayout();
			this.tabErrors.SuspendLayout();
			this.panTop.SuspendLayout();
			this.panMain.SuspendLayout();
			this.panRight.SuspendLayout();
			this.tabs_Right.SuspendLayout();
			this.tabProperties.SuspendLayout();
			this.tabImbalance.SuspendLayout();
			this.panLeft.SuspendLayout();
			this.tabs_Left.SuspendLayout();
			this.tabProjects.SuspendLayout();
			this.tabLibrary.SuspendLayout();
			this.SuspendLayout();
			// 
			// panBottom
			// 
			this.panBottom.Controls.Add(this.tabOutErr);
			this.panBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panBottom.Location = new System.Drawing.Point(0, 310);
			this.panBottom.Name = "panBottom";
			this.panBottom.Size = new System.Drawing.Size(1040, 111);
			this.panBottom.TabIndex = 0;
			// 
			// tabOutErr
			// 
			this.tabOutErr.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tabOutErr.Controls.Add(this.tabOutput);
			this.tabOutErr.Controls.Add(this.tabErrors);
			this.tabOutErr.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tabOutErr.ImageList = this.imglstMain;
			this.tabOutErr.ItemSize = new System.Drawing.Size(50, 21);
			this.tabOutErr.Location = new System.Drawing.Point(0, 0);
			this.tabOutErr.Name = "tabOutErr";
			this.tabOutErr.SelectedIndex = 0;
			this.tabOutErr.Size = new System.Drawing.Size(1040, 111);
			this.tabOutErr.TabIndex = 2;
			// 
			// tabOutput
			// 
			this.tabOutput.BackColor = System.Drawing.SystemColors.Menu;
			this.tabOutput.Controls.Add(this.lvOutputs);
			this.tabOutput.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tabOutput.ForeColor = System.Drawing.SystemColors.ControlText;
			this.tabOutput.ImageIndex = 19;
			this.tabOutput.Location = new System.Drawing.Point(4, 25);
			this.tabOutput.Name = "tabOutput";
			this.tabOutput.Size = new System.Drawing.Size(1032, 82);
			this.tabOutput.TabIndex = 0;
			this.tabOutput.Text = "Output";
			// 
			// lvOutputs
			// 
			this.lvOutputs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.clmnNum,
				this.clmnOutput_Time,
				this.clmnOutput_Message});
			this.lvOutputs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvOutputs.GridLines = true;
			this.lvOutputs.Location = new System.Drawing.Point(0, 0);
			this.lvOutputs.Name = "lvOutputs";
			this.lvOutputs.Size = new System.Drawing.Size(1032, 82);
			this.lvOutputs.TabIndex = 0;
			this.lvOutputs.UseCompatibleStateImageBehavior = false;
			this.lvOutputs.View = System.Windows.Forms.View.Details;
			// 
			// clmnNum
			// 
			this.clmnNum.Text = "#";
			this.clmnNum.Width = 30;
			// 
			// clmnOutput_Time
			// 
			this.clmnOutput_Time.Text = "Time";
			this.clmnOutput_Time.Width = 81;
			// 
			// clmnOutput_Message
			// 
			this.clmnOutput_Message.Text = "Message";
			this.clmnOutput_Message.Width = 626;
			// 
			// tabErrors
			// 
			this.tabErrors.BackColor = System.Drawing.SystemColors.Menu;
			this.tabErrors.Controls.Add(this.lvErrors);
			this.tabErrors.ImageIndex = 0;
			this.tabErrors.Location = new System.Drawing.Point(4, 25);
			this.tabErrors.Name = "tabErrors";
			this.tabErrors.Size = new System.Drawing.Size(1032, 82);
			this.tabErrors.TabIndex = 1;
			this.tabErrors.Text = "Errors";
			this.tabErrors.Visible = false;
			// 
			// lvErrors
			// 
			this.lvErrors.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.lv_clmn_SeqNum,
				this.lv_clmn_Time,
				this.lv_clmn_Desc});
			this.lvErrors.ContextMenu = this.mnuErrorList;
			this.lvErrors.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvErrors.FullRowSelect = true;
			this.lvErrors.GridLines = true;
			this.lvErrors.HideSelection = false;
			this.lvErrors.LargeImageList = this.imglstMain;
			this.lvErrors.Location = new System.Drawing.Point(0, 0);
			this.lvErrors.MultiSelect = false;
			this.lvErrors.Name = "lvErrors";
			this.lvErrors.Size = new System.Drawing.Size(1032, 82);
			this.lvErrors.SmallImageList = this.imglstMain;
			this.lvErrors.StateImageList = this.imglstMain;
			this.lvErrors.TabIndex = 0;
			this.lvErrors.UseCompatibleStateImageBehavior = false;
			this.lvErrors.View = System.Windows.Forms.View.Details;
			this.lvErrors.DoubleClick += new System.EventHandler(this.lvErrors_DoubleClick);
			// 
			// lv_clmn_SeqNum
			// 
			this.lv_clmn_SeqNum.Text = "#";
			this.lv_clmn_SeqNum.Width = 30;
			// 
			// lv_clmn_Time
			// 
			this.lv_clmn_Time.Text = "Time";
			this.lv_clmn_Time.Width = 100;
			// 
			// lv_clmn_Desc
			// 
			this.lv_clmn_Desc.Text = "Desc";
			this.lv_clmn_Desc.Width = 500;
			// 
			// mnuErrorList
			// 
			this.mnuErrorList.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuitmErrList_RefreshAll,
				this.mnuitmErrList_ClearAll,
				this.mnuitmErrList_Delete,
				this.mnuitmErrList_ShowDetails});
			// 
			// mnuitmErrList_RefreshAll
			// 
			this.mnuitmErrList_RefreshAll.Index = 0;
			this.mnuitmErrList_RefreshAll.Text = "Refresh All";
			this.mnuitmErrList_RefreshAll.Click += new System.EventHandler(this.mnuitmErrList_RefreshAll_Click);
			// 
			// mnuitmErrList_ClearAll
			// 
			this.mnuitmErrList_ClearAll.Index = 1;
			this.mnuitmErrList_ClearAll.Text = "ClearAll";
			this.mnuitmErrList_ClearAll.Click += new System.EventHandler(this.mnuitmErrList_ClearAll_Click);
			// 
			// mnuitmErrList_Delete
			// 
			this.mnuitmErrList_Delete.Index = 2;
			this.mnuitmErrList_Delete.Text = "Delete";
			// 
			// mnuitmErrList_ShowDetails
			// 
			this.mnuitmErrList_ShowDetails.Index = 3;
			this.mnuitmErrList_ShowDetails.Text = "Show Details";
			this.mnuitmErrList_ShowDetails.Click += new System.EventHandler(this.mnuitmErrList_ShowDetails_Click);
			// 
			// imglstMain
			// 
			this.imglstMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglstMain.ImageStream")));
			this.imglstMain.TransparentColor = System.Drawing.Color.Transparent;
			this.imglstMain.Images.SetKeyName(0, "");
			this.imglstMain.Images.SetKeyName(1, "");
			this.imglstMain.Images.SetKeyName(2, "");
			this.imglstMain.Images.SetKeyName(3, "");
			this.imglstMain.Images.SetKeyName(4, "");
			this.imglstMain.Images.SetKeyName(5, "");
			this.imglstMain.Images.SetKeyName(6, "");
			this.imglstMain.Images.SetKeyName(7, "");
			this.imglstMain.Images.SetKeyName(8, "");
			this.imglstMain.Images.SetKeyName(9, "");
			this.imglstMain.Images.SetKeyName(10, "");
			this.imglstMain.Images.SetKeyName(11, "");
			this.imglstMain.Images.SetKeyName(12, "");
			this.imglstMain.Images.SetKeyName(13, "");
			this.imglstMain.Images.SetKeyName(14, "");
			this.imglstMain.Images.SetKeyName(15, "");
			this.imglstMain.Images.SetKeyName(16, "");
			this.imglstMain.Images.SetKeyName(17, "");
			this.imglstMain.Images.SetKeyName(18, "");
			this.imglstMain.Images.SetKeyName(19, "");
			this.imglstMain.Images.SetKeyName(20, "");
			this.imglstMain.Images.SetKeyName(21, "");
			this.imglstMain.Images.SetKeyName(22, "");
			this.imglstMain.Images.SetKeyName(23, "");
			this.imglstMain.Images.SetKeyName(24, "");
			this.imglstMain.Images.SetKeyName(25, "");
			this.imglstMain.Images.SetKeyName(26, "");
			this.imglstMain.Images.SetKeyName(27, "");
			this.imglstMain.Images.SetKeyName(28, "");
			this.imglstMain.Images.SetKeyName(29, "");
			this.imglstMain.Images.SetKeyName(30, "");
			this.imglstMain.Images.SetKeyName(31, "");
			this.imglstMain.Images.SetKeyName(32, "");
			this.imglstMain.Images.SetKeyName(33, "");
			this.imglstMain.Images.SetKeyName(34, "");
			this.imglstMain.Images.SetKeyName(35, "");
			this.imglstMain.Images.SetKeyName(36, "");
			this.imglstMain.Images.SetKeyName(37, "");
			this.imglstMain.Images.SetKeyName(38, "");
			this.imglstMain.Images.SetKeyName(39, "");
			this.imglstMain.Images.SetKeyName(40, "");
			this.imglstMain.Images.SetKeyName(41, "");
			this.imglstMain.Images.SetKeyName(42, "");
			this.imglstMain.Images.SetKeyName(43, "");
			this.imglstMain.Images.SetKeyName(44, "");
			this.imglstMain.Images.SetKeyName(45, "");
			this.imglstMain.Images.SetKeyName(46, "");
			this.imglstMain.Images.SetKeyName(47, "");
			this.imglstMain.Images.SetKeyName(48, "");
			this.imglstMain.Images.SetKeyName(49, "");
			this.imglstMain.Images.SetKeyName(50, "");
			this.imglstMain.Images.SetKeyName(51, "");
			this.imglstMain.Images.SetKeyName(52, "");
			this.imglstMain.Images.SetKeyName(53, "");
			this.imglstMain.Images.SetKeyName(54, "");
			this.imglstMain.Images.SetKeyName(55, "");
			this.imglstMain.Images.SetKeyName(56, "");
			this.imglstMain.Images.SetKeyName(57, "");
			this.imglstMain.Images.SetKeyName(58, "");
			this.imglstMain.Images.SetKeyName(59, "");
			this.imglstMain.Images.SetKeyName(60, "");
			this.imglstMain.Images.SetKeyName(61, "");
			this.imglstMain.Images.SetKeyName(62, "");
			this.imglstMain.Images.SetKeyName(63, "");
			this.imglstMain.Images.SetKeyName(64, "");
			this.imglstMain.Images.SetKeyName(65, "");
			this.imglstMain.Images.SetKeyName(66, "");
			this.imglstMain.Images.SetKeyName(67, "");
			this.imglstMain.Images.SetKeyName(68, "");
			this.imglstMain.Images.SetKeyName(69, "");
			this.imglstMain.Images.SetKeyName(70, "");
			this.imglstMain.Images.SetKeyName(71, "");
			this.imglstMain.Images.SetKeyName(72, "");
			this.imglstMain.Images.SetKeyName(73, "");
			this.imglstMain.Images.SetKeyName(74, "");
			this.imglstMain.Images.SetKeyName(75, "");
			this.imglstMain.Images.SetKeyName(76, "");
			this.imglstMain.Images.SetKeyName(77, "");
			this.imglstMain.Images.SetKeyName(78, "");
			this.imglstMain.Images.SetKeyName(79, "");
			this.imglstMain.Images.SetKeyName(80, "");
			this.imglstMain.Images.SetKeyName(81, "");
			this.imglstMain.Images.SetKeyName(82, "");
			this.imglstMain.Images.SetKeyName(83, "");
			this.imglstMain.Images.SetKeyName(84, "");
			this.imglstMain.Images.SetKeyName(85, "");
			this.imglstMain.Images.SetKeyName(86, "");
			this.imglstMain.Images.SetKeyName(87, "");
			this.imglstMain.Images.SetKeyName(88, "");
			this.imglstMain.Images.SetKeyName(89, "");
			this.imglstMain.Images.SetKeyName(90, "");
			this.imglstMain.Images.SetKeyName(91, "");
			this.imglstMain.Images.SetKeyName(92, "");
			this.imglstMain.Images.SetKeyName(93, "");
			this.imglstMain.Images.SetKeyName(94, "");
			this.imglstMain.Images.SetKeyName(95, "");
			this.imglstMain.Images.SetKeyName(96, "");
			this.imglstMain.Images.SetKeyName(97, "");
			this.imglstMain.Images.SetKeyName(98, "");
			this.imglstMain.Images.SetKeyName(99, "");
			this.imglstMain.Images.SetKeyName(100, "");
			this.imglstMain.Images.SetKeyName(101, "");
			this.imglstMain.Images.SetKeyName(102, "");
			this.imglstMain.Images.SetKeyName(103, "");
			this.imglstMain.Images.SetKeyName(104, "");
			this.imglstMain.Images.SetKeyName(105, "");
			this.imglstMain.Images.SetKeyName(106, "");
			this.imglstMain.Images.SetKeyName(107, "");
			this.imglstMain.Images.SetKeyName(108, "");
			this.imglstMain.Images.SetKeyName(109, "");
			this.imglstMain.Images.SetKeyName(110, "");
			this.imglstMain.Images.SetKeyName(111, "");
			this.imglstMain.Images.SetKeyName(112, "");
			this.imglstMain.Images.SetKeyName(113, "");
			this.imglstMain.Images.SetKeyName(114, "");
			this.imglstMain.Images.SetKeyName(115, "");
			this.imglstMain.Images.SetKeyName(116, "");
			this.imglstMain.Images.SetKeyName(117, "");
			this.imglstMain.Images.SetKeyName(118, "");
			this.imglstMain.Images.SetKeyName(119, "");
			this.imglstMain.Images.SetKeyName(120, "");
			this.imglstMain.Images.SetKeyName(121, "");
			this.imglstMain.Images.SetKeyName(122, "");
			this.imglstMain.Images.SetKeyName(123, "");
			this.imglstMain.Images.SetKeyName(124, "");
			this.imglstMain.Images.SetKeyName(125, "");
			this.imglstMain.Images.SetKeyName(126, "");
			this.imglstMain.Images.SetKeyName(127, "");
			this.imglstMain.Images.SetKeyName(128, "");
			this.imglstMain.Images.SetKeyName(129, "");
			this.imglstMain.Images.SetKeyName(130, "");
			this.imglstMain.Images.SetKeyName(131, "");
			// 
			// panTop
			// 
			this.panTop.Controls.Add(this.cmdStatusDetails);
			this.panTop.Controls.Add(this.labPropertyStatus);
			this.panTop.Controls.Add(this.toolBarMain);
			this.panTop.Controls.Add(this.panMain);
			this.panTop.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panTop.Location = new System.Drawing.Point(0, 0);
			this.panTop.Name = "panTop";
			this.panTop.Size = new System.Drawing.Size(1040, 310);
			this.panTop.TabIndex = 1;
			// 
			// cmdStatusDetails
			// 
			this.cmdStatusDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdStatusDetails.Location = new System.Drawing.Point(1020, 3);
			this.cmdStatusDetails.Name = "cmdStatusDetails";
			this.cmdStatusDetails.Size = new System.Drawing.Size(20, 22);
			this.cmdStatusDetails.TabIndex = 9;
			this.cmdStatusDetails.Text = "...";
			this.cmdStatusDetails.Click += new System.EventHandler(this.cmdStatusDetails_Click);
			// 
			// labPropertyStatus
			// 
			this.labPropertyStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labPropertyStatus.BackColor = System.Drawing.Color.FromArgb(220, 255, 220);
			this.labPropertyStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labPropertyStatus.Location = new System.Drawing.Point(151, 2);
			this.labPropertyStatus.Name = "labPropertyStatus";
			this.labPropertyStatus.Size = new System.Drawing.Size(869, 23);
			this.labPropertyStatus.TabIndex = 8;
			this.labPropertyStatus.Text = "label1";
			this.labPropertyStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// toolBarMain
			// 
			this.toolBarMain.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
				this.toolBar_Exit,
				this.toolBar_Refresh,
				this.toolBar_Check,
				this.toolBar_Calculate,
				this.toolBar_Separator1,
				this.toolBar_Test,
				this.toolBarButton1,
				this.toolBar_MoveUp,
				this.toolBar_MoveDown,
				this.toolBarButton2,
				this.toolBar_IncreaseSize,
				this.toolBar_ReduceSize,
				this.toolBar_ReportToExcel});
			this.toolBarMain.DropDownArrows = true;
			this.toolBarMain.ImageList = this.imglstMain;
			this.toolBarMain.Location = new System.Drawing.Point(0, 0);
			this.toolBarMain.Name = "toolBarMain";
			this.toolBarMain.ShowToolTips = true;
			this.toolBarMain.Size = new System.Drawing.Size(1040, 28);
			this.toolBarMain.TabIndex = 5;
			this.toolBarMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarMain_ButtonClick);
			// 
			// toolBar_Exit
			// 
			this.toolBar_Exit.ImageIndex = 3;
			this.toolBar_Exit.Name = "toolBar_Exit";
			this.toolBar_Exit.ToolTipText = "Exit";
			// 
			// toolBar_Refresh
			// 
			this.toolBar_Refresh.ImageIndex = 18;
			this.toolBar_Refresh.Name = "toolBar_Refresh";
			this.toolBar_Refresh.ToolTipText = "Refresh";
			// 
			// toolBar_Check
			// 
			this.toolBar_Check.ImageIndex = 30;
			this.toolBar_Check.Name = "toolBar_Check";
			this.toolBar_Check.ToolTipText = "Check Project";
			// 
			// toolBar_Calculate
			// 
			this.toolBar_Calculate.ImageIndex = 72;
			this.toolBar_Calculate.Name = "toolBar_Calculate";
			this.toolBar_Calculate.ToolTipText = "Calculate";
			// 
			// toolBar_Separator1
			// 
			this.toolBar_Separator1.Name = "toolBar_Separator1";
			this.toolBar_Separator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBar_Test
			// 
			this.toolBar_Test.DropDownMenu = this.mnuTest;
			this.toolBar_Test.ImageIndex = 91;
			this.toolBar_Test.Name = "toolBar_Test";
			this.toolBar_Test.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.toolBar_Test.ToolTipText = "Test";
			this.toolBar_Test.Visible = false;
			// 
			// mnuTest
			// 
			this.mnuTest.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnu_Test_Roof_Drain,
				this.mnu_Test_Pipe_Roof_Drain,
				this.mnu_Test_Pipe_Reducer_Roof_Drain,
				this.mnu_Test_Junction_2Pipes_2Roof_Drain,
				this.mmni_Test_John});
			// 
			// mnu_Test_Roof_Drain
			// 
			this.mnu_Test_Roof_Drain.Index = 0;
			this.mnu_Test_Roof_Drain.Text = "Test (Roof Drain)";
			// 
			// mnu_Test_Pipe_Roof_Drain
			// 
			this.mnu_Test_Pipe_Roof_Drain.Index = 1;
			this.mnu_Test_Pipe_Roof_Drain.Text = "Test (Pipe + Roof Drain)";
			// 
			// mnu_Test_Pipe_Reducer_Roof_Drain
			// 
			this.mnu_Test_Pipe_Reducer_Roof_Drain.Index = 2;
			this.mnu_Test_Pipe_Reducer_Roof_Drain.Text = "Test (Pipe + Reducer + Roof Drain)";
			// 
			// mnu_Test_Junction_2Pipes_2Roof_Drain
			// 
			this.mnu_Test_Junction_2Pipes_2Roof_Drain.Index = 3;
			this.mnu_Test_Junction_2Pipes_2Roof_Drain.Text = "Test (Junction + 2Pipes + 2 Roof Drains)";
			// 
			// mmni_Test_John
			// 
			this.mmni_Test_John.Index = 4;
			this.mmni_Test_John.Text = "Test (Sam)";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Name = "toolBarButton1";
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBar_MoveUp
			// 
			this.toolBar_MoveUp.ImageIndex = 23;
			this.toolBar_MoveUp.Name = "toolBar_MoveUp";
			this.toolBar_MoveUp.ToolTipText = "Move Up Stream";
			this.toolBar_MoveUp.Visible = false;
			// 
			// toolBar_MoveDown
			// 
			this.toolBar_MoveDown.ImageIndex = 24;
			this.toolBar_MoveDown.Name = "toolBar_MoveDown";
			this.toolBar_MoveDown.ToolTipText = "Move Down Stream";
			this.toolBar_MoveDown.Visible = false;
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Name = "toolBarButton2";
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBar_IncreaseSize
			// 
			this.toolBar_IncreaseSize.ImageIndex = 120;
			this.toolBar_IncreaseSize.Name = "toolBar_IncreaseSize";
			this.toolBar_IncreaseSize.ToolTipText = "Increase Size";
			this.toolBar_IncreaseSize.Visible = false;
			// 
			// toolBar_ReduceSize
			// 
			this.toolBar_ReduceSize.ImageIndex = 117;
			this.toolBar_ReduceSize.Name = "toolBar_ReduceSize";
			this.toolBar_ReduceSize.ToolTipText = "Reduce size";
			this.toolBar_ReduceSize.Visible = false;
			// 
			// toolBar_ReportToExcel
			// 
			this.toolBar_ReportToExcel.ImageIndex = 131;
			this.toolBar_ReportToExcel.Name = "toolBar_ReportToExcel";
			this.toolBar_ReportToExcel.ToolTipText = "Report To Excel";
			// 
			// panMain
			// 
			this.panMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panMain.Controls.Add(this.panRight);
			this.panMain.Controls.Add(this.spltLeftRight);
			this.panMain.Controls.Add(this.panLeft);
			this.panMain.Location = new System.Drawing.Point(0, 28);
			this.panMain.Name = "panMain";
			this.panMain.Size = new System.Drawing.Size(1040, 271);
			this.panMain.TabIndex = 0;
			// 
			// panRight
			// 
			this.panRight.Controls.Add(this.tabs_Right);
			this.panRight.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panRight.Location = new System.Drawing.Point(267, 0);
			this.panRight.Name = "panRight";
			this.panRight.Size = new System.Drawing.Size(773, 271);
			this.panRight.TabIndex = 2;
			// 
			// tabs_Right
			// 
			this.tabs_Right.Controls.Add(this.tabProperties);
			this.tabs_Right.Controls.Add(this.tabCalculation);
			this.tabs_Right.Controls.Add(this.tabImbalance);
			this.tabs_Right.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabs_Right.Location = new System.Drawing.Point(0, 0);
			this.tabs_Right.Name = "tabs_Right";
			this.tabs_Right.SelectedIndex = 0;
			this.tabs_Right.Size = new System.Drawing.Size(773, 271);
			this.tabs_Right.TabIndex = 0;
			this.tabs_Right.SelectedIndexChanged += new System.EventHandler(this.tabs_Right_SelectedIndexChanged);
			// 
			// tabProperties
			// 
			this.tabProperties.Controls.Add(this.panProperties);
			this.tabProperties.Location = new System.Drawing.Point(4, 22);
			this.tabProperties.Name = "tabProperties";
			this.tabProperties.Size = new System.Drawing.Size(765, 245);
			this.tabProperties.TabIndex = 4;
			this.tabProperties.Text = "Configuration";
			// 
			// panProperties
			// 
			this.panProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panProperties.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panProperties.Location = new System.Drawing.Point(0, 7);
			this.panProperties.Name = "panProperties";
			this.panProperties.Size = new System.Drawing.Size(766, 237);
			this.panProperties.TabIndex = 5;
			// 
			// tabCalculation
			// 
			this.tabCalculation.Location = new System.Drawing.Point(4, 22);
			this.tabCalculation.Name = "tabCalculation";
			this.tabCalculation.Size = new System.Drawing.Size(765, 266);
			this.tabCalculation.TabIndex = 5;
			this.tabCalculation.Text = "Calculation";
			// 
			// tabImbalance
			// 
			this.tabImbalance.Controls.Add(this.lvImbalance);
			this.tabImbalance.Controls.Add(this.cmdProjectStatus);
			this.tabImbalance.Controls.Add(this.txtTotalImbalanced);
			this.tabImbalance.Controls.Add(this.labTop);
			this.tabImbalance.Location = new System.Drawing.Point(4, 22);
			this.tabImbalance.Name = "tabImbalance";
			this.tabImbalance.Size = new System.Drawing.Size(765, 266);
			this.tabImbalance.TabIndex = 3;
			this.tabImbalance.Text = "Imbalance";
			// 
			// cmdProjectStatus
			// 
			this.cmdProjectStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdProjectStatus.Location = new System.Drawing.Point(740, 7);
			this.cmdProjectStatus.Name = "cmdProjectStatus";
			this.cmdProjectStatus.Size = new System.Drawing.Size(20, 21);
			this.cmdProjectStatus.TabIndex = 10;
			this.cmdProjectStatus.Text = "...";
			this.cmdProjectStatus.Click += new System.EventHandler(this.cmdProjectStatus_Click);
			// 
			// txtTotalImbalanced
			// 
			this.txtTotalImbalanced.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtTotalImbalanced.Location = new System.Drawing.Point(7, 35);
			this.txtTotalImbalanced.Name = "txtTotalImbalanced";
			this.txtTotalImbalanced.ReadOnly = true;
			this.txtTotalImbalanced.Size = new System.Drawing.Size(753, 20);
			this.txtTotalImbalanced.TabIndex = 2;
			this.txtTotalImbalanced.Text = "0";
			// 
			// labTop
			// 
			this.labTop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labTop.BackColor = System.Drawing.Color.LightGreen;
			this.labTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labTop.Location = new System.Drawing.Point(0, 7);
			this.labTop.Name = "labTop";
			this.labTop.Size = new System.Drawing.Size(740, 21);
			this.labTop.TabIndex = 6;
			this.labTop.Text = "Design:  Status OK";
			this.labTop.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// spltLeftRight
			// 
			this.spltLeftRight.BackColor = System.Drawing.Color.DarkGray;
			this.spltLeftRight.Location = new System.Drawing.Point(260, 0);
			this.spltLeftRight.Name = "spltLeftRight";
			this.spltLeftRight.Size = new System.Drawing.Size(7, 271);
			this.spltLeftRight.TabIndex = 1;
			this.spltLeftRight.TabStop = false;
			// 
			// panLeft
			// 
			this.panLeft.Controls.Add(this.tabs_Left);
			this.panLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.panLeft.Location = new System.Drawing.Point(0, 0);
			this.panLeft.Name = "panLeft";
			this.panLeft.Size = new System.Drawing.Size(260, 271);
			this.panLeft.TabIndex = 0;
			// 
			// tabs_Left
			// 
			this.tabs_Left.Controls.Add(this.tabProjects);
			this.tabs_Left.Controls.Add(this.tabLibrary);
			this.tabs_Left.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabs_Left.Location = new System.Drawing.Point(0, 0);
			this.tabs_Left.Name = "tabs_Left";
			this.tabs_Left.SelectedIndex = 0;
			this.tabs_Left.Size = new System.Drawing.Size(260, 271);
			this.tabs_Left.TabIndex = 1;
			this.tabs_Left.SelectedIndexChanged += new System.EventHandler(this.tabs_Left_SelectedIndexChanged);
			// 
			// tabProjects
			// 
			this.tabProjects.Controls.Add(this.trvProjects);
			this.tabProjects.Location = new System.Drawing.Point(4, 22);
			this.tabProjects.Name = "tabProjects";
			this.tabProjects.Size = new System.Drawing.Size(252, 245);
			this.tabProjects.TabIndex = 0;
			this.tabProjects.Text = "Projects";
			// 
			// trvProjects
			// 
			this.trvProjects.ContextMenu = this.mnuPrjElem;
			this.trvProjects.Dock = System.Windows.Forms.DockStyle.Fill;
			this.trvProjects.HideSelection = false;
			this.trvProjects.ImageIndex = 0;
			this.trvProjects.ImageList = this.imglstMain;
			this.trvProjects.Location = new System.Drawing.Point(0, 0);
			this.trvProjects.Name = "trvProjects";
			this.trvProjects.SelectedImageIndex = 0;
			this.trvProjects.Size = new System.Drawing.Size(252, 245);
			this.trvProjects.TabIndex = 1;
			this.trvProjects.DoubleClick += new System.EventHandler(this.trv_DoubleClick);
			this.trvProjects.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.trvProjects_AfterLabelEdit);
			this.trvProjects.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trvProjects_MouseDown);
			// 
			// mnuPrjElem
			// 
			this.mnuPrjElem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuTrv_Refresh,
				this.mnu_spliterAfterRefresh,
				this.mmnuPrjElemNew,
				this.mmnuPrjElemReplaceRoot,
				this.mmnuPrjElem_Add_Root,
				this.mmnuPrjElem_InsertBefore_Root,
				this.mmnuPrjElemDeleteRoot,
				this.mmnuPrjElemDelete,
				this.mnu_spliterAfterDelete,
				this.mnuPipeOrientation,
				this.mnuSplitter_After_PipeOrientation,
				this.mnuSwapLegAndBranch,
				this.mnuSplitter_After_SwapLegAndBranch,
				this.mmnuPrjElem_Rename,
				this.mnu_spliterAfterRename,
				this.mmnuPrjElemProperties,
				this.mnu_spliterAfterProperties,
				this.mmnuPrjElem_Check});
			// 
			// mnuTrv_Refresh
			// 
			this.mnuTrv_Refresh.Index = 0;
			this.mnuTrv_Refresh.Text = "Refresh";
			// 
			// mnu_spliterAfterRefresh
			// 
			this.mnu_spliterAfterRefresh.Index = 1;
			this.mnu_spliterAfterRefresh.Text = "-";
			// 
			// mmnuPrjElemNew
			// 
			this.mmnuPrjElemNew.Index = 2;
			this.mmnuPrjElemNew.Text = "New";
			this.mmnuPrjElemNew.Click += new System.EventHandler(this.mmnuPrjElemNew_Click);
			// 
			// mmnuPrjElemReplaceRoot
			// 
			this.mmnuPrjElemReplaceRoot.Index = 3;
			this.mmnuPrjElemReplaceRoot.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mitm_Replace_Pipe,
				this.mitm_Replace_Roof_Drain,
				this.mitm_Replace_Reducer,
				this.mitm_Replace_Junction,
				this.mitm_Replace_Elbow});
			this.mmnuPrjElemReplaceRoot.Text = "Replace";
			// 
			// mitm_Replace_Pipe
			// 
			this.mitm_Replace_Pipe.Index = 0;
			this.mitm_Replace_Pipe.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mitm_Replace_Pipe_Vertical,
				this.mitm_Replace_Pipe_Horizontal,
				this.mitm_Replace_Pipe_Slope});
			this.mitm_Replace_Pipe.Text = "Pipe";
			// 
			// mitm_Replace_Pipe_Vertical
			// 
			this.mitm_Replace_Pipe_Vertical.Index = 0;
			this.mitm_Replace_Pipe_Vertical.Text = "Vertical";
			this.mitm_Replace_Pipe_Vertical.Click += new System.EventHandler(this.mitm_Replace_Item_Click);
			// 
			// mitm_Replace_Pipe_Horizontal
			// 
			this.mitm_Replace_Pipe_Horizontal.Index = 1;
			this.mitm_Replace_Pipe_Horizontal.Text = "Horizontal";
			this.mitm_Replace_Pipe_Horizontal.Click += new System.EventHandler(this.mitm_Replace_Item_Click);
			// 
			// mitm_Replace_Pipe_Slope
			// 
			this.mitm_Replace_Pipe_Slope.Index = 2;
			this.mitm_Replace_Pipe_Slope.Text = "Slope";
			this.mitm_Replace_Pipe_Slope.Click += new System.EventHandler(this.mitm_Replace_Item_Click);
			// 
			// mitm_Replace_Roof_Drain
			// 
			this.mitm_Replace_Roof_Drain.Index = 1;
			this.mitm_Replace_Roof_Drain.Text = "Roof Drain";
			this.mitm_Replace_Roof_Drain.Click += new System.EventHandler(this.mitm_Replace_Item_Click);
			// 
			// mitm_Replace_Reducer
			// 
			this.mitm_Replace_Reducer.Index = 2;
			this.mitm_Replace_Reducer.Text = "Reducer";
			this.mitm_Replace_Reducer.Click += new System.EventHandler(this.mitm_Replace_Item_Click);
			// 
			// mitm_Replace_Junction
			// 
			this.mitm_Replace_Junction.Index = 3;
			this.mitm_Replace_Junction.Text = "Junction";
			this.mitm_Replace_Junction.Click += new System.EventHandler(this.mitm_Replace_Item_Click);
			// 
			// mitm_Replace_Elbow
			// 
			this.mitm_Replace_Elbow.Index = 4;
			this.mitm_Replace_Elbow.Text = "Elbow";
			this.mitm_Replace_Elbow.Click += new System.EventHandler(this.mitm_Replace_Item_Click);
			// 
			// mmnuPrjElem_Add_Root
			// 
			this.mmnuPrjElem_Add_Root.Index = 4;
			this.mmnuPrjElem_Add_Root.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mitm_New_Pipe,
				this.mitm_New_RoofDrain,
				this.mitm_New_Reducer,
				this.mitm_New_Junction,
				this.mitm_New_Elbow});
			this.mmnuPrjElem_Add_Root.Text = "Add ";
			// 
			// mitm_New_Pipe
			// 
			this.mitm_New_Pipe.Index = 0;
			this.mitm_New_Pipe.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mitm_Add_Pipe_Vertical,
				this.mitm_Add_Pipe_Horizontal,
				this.mitm_Add_Pipe_Slope});
			this.mitm_New_Pipe.Text = "Pipe";
			// 
			// mitm_Add_Pipe_Vertical
			// 
			this.mitm_Add_Pipe_Vertical.Index = 0;
			this.mitm_Add_Pipe_Vertical.Text = "Vertical";
			this.mitm_Add_Pipe_Vertical.Click += new System.EventHandler(this.mitm_New_Item_Click);
			// 
			// mitm_Add_Pipe_Horizontal
			// 
			this.mitm_Add_Pipe_Horizontal.Index = 1;
			this.mitm_Add_Pipe_Horizontal.Text = "Horizontal";
			this.mitm_Add_Pipe_Horizontal.Click += new System.EventHandler(this.mitm_New_Item_Click);
			// 
			// mitm_Add_Pipe_Slope
			// 
			this.mitm_Add_Pipe_Slope.Index = 2;
			this.mitm_Add_Pipe_Slope.Text = "Slope";
			this.mitm_Add_Pipe_Slope.Click += new System.EventHandler(this.mitm_New_Item_Click);
			// 
			// mitm_New_RoofDrain
			// 
			this.mitm_New_RoofDrain.Index = 1;
			this.mitm_New_RoofDrain.Text = "Roof Drain";
			this.mitm_New_RoofDrain.Click += new System.EventHandler(this.mitm_New_Item_Click);
			// 
			// mitm_New_Reducer
			// 
			this.mitm_New_Reducer.Index = 2;
			this.mitm_New_Reducer.Text = "Reducer";
			this.mitm_New_Reducer.Click += new System.EventHandler(this.mitm_New_Item_Click);
			// 
			// mitm_New_Junction
			// 
			this.mitm_New_Junction.Index = 3;
			this.mitm_New_Junction.Text = "Junction";
			this.mitm_New_Junction.Click += new System.EventHandler(this.mitm_New_Item_Click);
			// 
			// mitm_New_Elbow
			// 
			this.mitm_New_Elbow.Index = 4;
			this.mitm_New_Elbow.Text = "Elbow";
			this.mitm_New_Elbow.Click += new System.EventHandler(this.mitm_New_Item_Click);
			// 
			// mmnuPrjElem_InsertBefore_Root
			// 
			this.mmnuPrjElem_InsertBefore_Root.Index = 5;
			this.mmnuPrjElem_InsertBefore_Root.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mitm_Insert_Pipe,
				this.mitm_Insert_Reducer,
				this.mitm_Insert_Junction,
				this.mitm_Insert_Elbow});
			this.mmnuPrjElem_InsertBefore_Root.Text = "Insert (Before)";
			// 
			// mitm_Insert_Pipe
			// 
			this.mitm_Insert_Pipe.Index = 0;
			this.mitm_Insert_Pipe.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mitm_Insert_Pipe_Vertical,
				this.mitm_Insert_Pipe_Horizontal,
				this.mitm_Insert_Pipe_Slope});
			this.mitm_Insert_Pipe.Text = "Pipe";
			// 
			// mitm_Insert_Pipe_Vertical
			// 
			this.mitm_Insert_Pipe_Vertical.Index = 0;
			this.mitm_Insert_Pipe_Vertical.Text = "Vertical";
			this.mitm_Insert_Pipe_Vertical.Click += new System.EventHandler(this.mitm_InsertBefore_Item_Click);
			// 
			// mitm_Insert_Pipe_Horizontal
			// 
			this.mitm_Insert_Pipe_Horizontal.Index = 1;
			this.mitm_Insert_Pipe_Horizontal.Text = "Horizontal";
			this.mitm_Insert_Pipe_Horizontal.Click += new System.EventHandler(this.mitm_InsertBefore_Item_Click);
			// 
			// mitm_Insert_Pipe_Slope
			// 
			this.mitm_Insert_Pipe_Slope.Index = 2;
			this.mitm_Insert_Pipe_Slope.Text = "Slope";
			this.mitm_Insert_Pipe_Slope.Click += new System.EventHandler(this.mitm_InsertBefore_Item_Click);
			// 
			// mitm_Insert_Reducer
			// 
			this.mitm_Insert_Reducer.Index = 1;
			this.mitm_Insert_Reducer.Text = "Reducer";
			this.mitm_Insert_Reducer.Click += new System.EventHandler(this.mitm_InsertBefore_Item_Click);
			// 
			// mitm_Insert_Junction
			// 
			this.mitm_Insert_Junction.Index = 2;
			this.mitm_Insert_Junction.Text = "Junction";
			this.mitm_Insert_Junction.Click += new System.EventHandler(this.mitm_InsertBefore_Item_Click);
			// 
			// mitm_Insert_Elbow
			// 
			this.mitm_Insert_Elbow.Index = 3;
			this.mitm_Insert_Elbow.Text = "Elbow";
			this.mitm_Insert_Elbow.Click += new System.EventHandler(this.mitm_InsertBefore_Item_Click);
			// 
			// mmnuPrjElemDeleteRoot
			// 
			this.mmnuPrjElemDeleteRoot.Index = 6;
			this.mmnuPrjElemDeleteRoot.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mmnu_Prj_Delete_MoveChildrenUp,
				this.mmnu_Prj_Delete_AllChildren});
			this.mmnuPrjElemDeleteRoot.Text = "Delete";
			// 
			// mmnu_Prj_Delete_MoveChildrenUp
			// 
			this.mmnu_Prj_Delete_MoveChildrenUp.Index = 0;
			this.mmnu_Prj_Delete_MoveChildrenUp.Text = "Move children Up";
			this.mmnu_Prj_Delete_MoveChildrenUp.Click += new System.EventHandler(this.mmnu_Prj_Delete_Node_Click);
			// 
			// mmnu_Prj_Delete_AllChildren
			// 
			this.mmnu_Prj_Delete_AllChildren.Index = 1;
			this.mmnu_Prj_Delete_AllChildren.Text = "Delete All Children";
			this.mmnu_Prj_Delete_AllChildren.Click += new System.EventHandler(this.mmnu_Prj_Delete_Node_Click);
			// 
			// mmnuPrjElemDelete
			// 
			this.mmnuPrjElemDelete.Index = 7;
			this.mmnuPrjElemDelete.Text = "Delete";
			this.mmnuPrjElemDelete.Click += new System.EventHandler(this.mmnuPrjElemDelete_Click);
			// 
			// mnu_spliterAfterDelete
			// 
			this.mnu_spliterAfterDelete.Index = 8;
			this.mnu_spliterAfterDelete.Text = "-";
			// 
			// mnuPipeOrientation
			// 
			this.mnuPipeOrientation.Index = 9;
			this.mnuPipeOrientation.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuPipeOrientation_Y,
				this.mnuPipeOrientation_X,
				this.mnuPipeOrientation_XY});
			this.mnuPipeOrientation.Text = "Pipe Orientation";
			// 
			// mnuPipeOrientation_Y
			// 
			this.mnuPipeOrientation_Y.Index = 0;
			this.mnuPipeOrientation_Y.Text = "Vertical";
			this.mnuPipeOrientation_Y.Click += new System.EventHandler(this.mnuPipeOrientation_Y_Click);
			// 
			// mnuPipeOrientation_X
			// 
			this.mnuPipeOrientation_X.Index = 1;
			this.mnuPipeOrientation_X.Text = "Horizontal";
			this.mnuPipeOrientation_X.Click += new System.EventHandler(this.mnuPipeOrientation_X_Click);
			// 
			// mnuPipeOrientation_XY
			// 
			this.mnuPipeOrientation_XY.Index = 2;
			this.mnuPipeOrientation_XY.Text = "Slope";
			this.mnuPipeOrientation_XY.Click += new System.EventHandler(this.mnuPipeOrientation_XY_Click);
			// 
			// mnuSplitter_After_PipeOrientation
			// 
			this.mnuSplitter_After_PipeOrientation.Index = 10;
			this.mnuSplitter_After_PipeOrientation.Text = "-";
			// 
			// mnuSwapLegAndBranch
			// 
			this.mnuSwapLegAndBranch.Index = 11;
			this.mnuSwapLegAndBranch.Text = "Swap Leg And Branch";
			this.mnuSwapLegAndBranch.Click += new System.EventHandler(this.mnuSwapLegAndBranch_Click);
			// 
			// mnuSplitter_After_SwapLegAndBranch
			// 
			this.mnuSplitter_After_SwapLegAndBranch.Index = 12;
			this.mnuSplitter_After_SwapLegAndBranch.Text = "-";
			// 
			// mmnuPrjElem_Rename
			// 
			this.mmnuPrjElem_Rename.Index = 13;
			this.mmnuPrjElem_Rename.Text = "Rename";
			this.mmnuPrjElem_Rename.Click += new System.EventHandler(this.mmnuPrjElem_Rename_Click);
			// 
			// mnu_spliterAfterRename
			// 
			this.mnu_spliterAfterRename.Index = 14;
			this.mnu_spliterAfterRename.Text = "-";
			this.mnu_spliterAfterRename.Visible = false;
			// 
			// mmnuPrjElemProperties
			// 
			this.mmnuPrjElemProperties.Index = 15;
			this.mmnuPrjElemProperties.Text = "Properties";
			this.mmnuPrjElemProperties.Visible = false;
			// 
			// mnu_spliterAfterProperties
			// 
			this.mnu_spliterAfterProperties.Index = 16;
			this.mnu_spliterAfterProperties.Text = "-";
			// 
			// mmnuPrjElem_Check
			// 
			this.mmnuPrjElem_Check.Index = 17;
			this.mmnuPrjElem_Check.Text = "Check";
			this.mmnuPrjElem_Check.Click += new System.EventHandler(this.mmnuPrjElem_Check_Click);
			// 
			// tabLibrary
			// 
			this.tabLibrary.Controls.Add(this.trvLibrary);
			this.tabLibrary.Location = new System.Drawing.Point(4, 22);
			this.tabLibrary.Name = "tabLibrary";
			this.tabLibrary.Size = new System.Drawing.Size(252, 266);
			this.tabLibrary.TabIndex = 1;
			this.tabLibrary.Text = "Library";
			this.tabLibrary.Visible = false;
			// 
			// trvLibrary
			// 
			this.trvLibrary.ContextMenu = this.mnuLibrary;
			this.trvLibrary.Dock = System.Windows.Forms.DockStyle.Fill;
			this.trvLibrary.HideSelection = false;
			this.trvLibrary.Location = new System.Drawing.Point(0, 0);
			this.trvLibrary.Name = "trvLibrary";
			this.trvLibrary.Size = new System.Drawing.Size(252, 266);
			this.trvLibrary.Sorted = true;
			this.trvLibrary.TabIndex = 0;
			this.trvLibrary.DoubleClick += new System.EventHandler(this.trv_DoubleClick);
			this.trvLibrary.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trvProjects_MouseDown);
			// 
			// mnuLibrary
			// 
			this.mnuLibrary.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mmnuLib_Refresh,
				this.mnuLib_SlitterAfterRefresh,
				this.mmnuLibNew,
				this.mnuLib_Rename,
				this.mnuLib_Slit_After_Rename,
				this.mnuLib_Check});
			// 
			// mmnuLib_Refresh
			// 
			this.mmnuLib_Refresh.Index = 0;
			this.mmnuLib_Refresh.Text = "Refresh";
			// 
			// mnuLib_SlitterAfterRefresh
			// 
			this.mnuLib_SlitterAfterRefresh.Index = 1;
			this.mnuLib_SlitterAfterRefresh.Text = "-";
			// 
			// mmnuLibNew
			// 
			this.mmnuLibNew.Index = 2;
			this.mmnuLibNew.Text = "New";
			this.mmnuLibNew.Click += new System.EventHandler(this.mmnuLibNew_Click);
			// 
			// mnuLib_Rename
			// 
			this.mnuLib_Rename.Index = 3;
			this.mnuLib_Rename.Text = "Rename";
			// 
			// mnuLib_Slit_After_Rename
			// 
			this.mnuLib_Slit_After_Rename.Index = 4;
			this.mnuLib_Slit_After_Rename.Text = "-";
			// 
			// mnuLib_Check
			// 
			this.mnuLib_Check.Index = 5;
			this.mnuLib_Check.Text = "Check";
			// 
			// mnuCnfg
			// 
			this.mnuCnfg.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnu_Cnfg_Refresh,
				this.mnu_Cnfg_Check});
			// 
			// mnu_Cnfg_Refresh
			// 
			this.mnu_Cnfg_Refresh.Index = 0;
			this.mnu_Cnfg_Refresh.Text = "Refresh";
			// 
			// mnu_Cnfg_Check
			// 
			this.mnu_Cnfg_Check.Index = 1;
			this.mnu_Cnfg_Check.Text = "Check";
			// 
			// splitter1
			// 
			this.splitter1.BackColor = System.Drawing.Color.DarkGray;
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter1.Location = new System.Drawing.Point(0, 303);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(1040, 7);
			this.splitter1.TabIndex = 5;
			this.splitter1.TabStop = false;
			// 
			// mnuMain
			// 
			this.mnuMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItem1,
				this.menuItem3,
				this.menuItem2,
				this.mnitm_About});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnitm_File_Open,
				this.menuItem12,
				this.menuItem6,
				this.mnuitm_LoadRecentProject,
				this.mnuitm_File_LoadAll,
				this.mnuitm_File_SaveAll,
				this.menuItem36,
				this.mnuLoadFromDb,
				this.mnuSavInDb,
				this.menuItem10,
				this.mnuitm_File_RefreshAll,
				this.mnuitm_File_CheckAll,
				this.menuItem8,
				this.mnuitm_File_Exit,
				this.menuItem5,
				this.menuItem7});
			this.menuItem1.Text = "File";
			// 
			// mnitm_File_Open
			// 
			this.mnitm_File_Open.Index = 0;
			this.mnitm_File_Open.Text = "Load Configuration";
			this.mnitm_File_Open.Visible = false;
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 1;
			this.menuItem12.Text = "Save Configuration";
			this.menuItem12.Visible = false;
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 2;
			this.menuItem6.Text = "-";
			this.menuItem6.Visible = false;
			// 
			// mnuitm_LoadRecentProject
			// 
			this.mnuitm_LoadRecentProject.Index = 3;
			this.mnuitm_LoadRecentProject.Text = "Load Recent Project";
			this.mnuitm_LoadRecentProject.Click += new System.EventHandler(this.mnuitm_LoadRecentProject_Click);
			// 
			// mnuitm_File_LoadAll
			// 
			this.mnuitm_File_LoadAll.Index = 4;
			this.mnuitm_File_LoadAll.Text = "Load Project";
			this.mnuitm_File_LoadAll.Click += new System.EventHandler(this.mnuitm_File_LoadAll_Click);
			// 
			// mnuitm_File_SaveAll
			// 
			this.mnuitm_File_SaveAll.Index = 5;
			this.mnuitm_File_SaveAll.Text = "Save Project";
			this.mnuitm_File_SaveAll.Click += new System.EventHandler(this.mnuitm_File_SaveAll_Click);
			// 
			// menuItem36
			// 
			this.menuItem36.Index = 6;
			this.menuItem36.Text = "-";
			// 
			// mnuLoadFromDb
			// 
			this.mnuLoadFromDb.Index = 7;
			this.mnuLoadFromDb.Text = "Load Library";
			this.mnuLoadFromDb.Click += new System.EventHandler(this.mnuLoadFromDb_Click);
			// 
			// mnuSavInDb
			// 
			this.mnuSavInDb.Index = 8;
			this.mnuSavInDb.Text = "Save Library";
			this.mnuSavInDb.Click += new System.EventHandler(this.mnuSavInDb_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 9;
			this.menuItem10.Text = "-";
			// 
			// mnuitm_File_RefreshAll
			// 
			this.mnuitm_File_RefreshAll.Index = 10;
			this.mnuitm_File_RefreshAll.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.mnuitm_File_RefreshAll.Text = "Refresh All";
			// 
			// mnuitm_File_CheckAll
			// 
			this.mnuitm_File_CheckAll.Index = 11;
			this.mnuitm_File_CheckAll.Text = "Check All";
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 12;
			this.menuItem8.Text = "-";
			// 
			// mnuitm_File_Exit
			// 
			this.mnuitm_File_Exit.Index = 13;
			this.mnuitm_File_Exit.Text = "Exit";
			this.mnuitm_File_Exit.Click += new System.EventHandler(this.mnuitm_File_Exit_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 14;
			this.menuItem5.Text = "-";
			this.menuItem5.Visible = false;
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 15;
			this.menuItem7.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnitmPortState,
				this.mnitmzipCodes,
				this.mnitmPortWaterData,
				this.menuItem9,
				this.menuItem11});
			this.menuItem7.Text = "Port";
			this.menuItem7.Visible = false;
			// 
			// mnitmPortState
			// 
			this.mnitmPortState.Index = 0;
			this.mnitmPortState.Text = "States";
			this.mnitmPortState.Click += new System.EventHandler(this.mnitmPortState_Click);
			// 
			// mnitmzipCodes
			// 
			this.mnitmzipCodes.Index = 1;
			this.mnitmzipCodes.Text = "ZipCodes";
			this.mnitmzipCodes.Click += new System.EventHandler(this.mnitmPortZip_Click);
			// 
			// mnitmPortWaterData
			// 
			this.mnitmPortWaterData.Index = 2;
			this.mnitmPortWaterData.Text = "Port Water Data";
			this.mnitmPortWaterData.Click += new System.EventHandler(this.mnitmPortWaterData_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 3;
			this.menuItem9.Text = "-";
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 4;
			this.menuItem11.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mitm_ClearDB_States,
				this.m_ClearDB_ZipCodes,
				this.m_ClearDB_WaterData});
			this.menuItem11.Text = "Clear DB";
			// 
			// mitm_ClearDB_States
			// 
			this.mitm_ClearDB_States.Index = 0;
			this.mitm_ClearDB_States.Text = "States";
			this.mitm_ClearDB_States.Click += new System.EventHandler(this.mitm_ClearDB_States_Click);
			// 
			// m_ClearDB_ZipCodes
			// 
			this.m_ClearDB_ZipCodes.Index = 1;
			this.m_ClearDB_ZipCodes.Text = "Zip Code";
			this.m_ClearDB_ZipCodes.Click += new System.EventHandler(this.m_ClearDB_ZipCodes_Click);
			// 
			// m_ClearDB_WaterData
			// 
			this.m_ClearDB_WaterData.Index = 2;
			this.m_ClearDB_WaterData.Text = "Water Data";
			this.m_ClearDB_WaterData.Click += new System.EventHandler(this.m_ClearDB_WaterData_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 1;
			this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnu_Options_Default_XML_Folder});
			this.menuItem3.Text = "Options";
			this.menuItem3.Visible = false;
			// 
			// mnu_Options_Default_XML_Folder
			// 
			this.mnu_Options_Default_XML_Folder.Index = 0;
			this.mnu_Options_Default_XML_Folder.Text = "Data Base Connection";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 2;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnu_Help_SOLRITRAWebsite,
				this.mnu_Help_UsersGuide,
				this.mnu_Help_GetLatestComponents});
			this.menuItem2.Text = "Help";
			// 
			// mnu_Help_SOLRITRAWebsite
			// 
			this.mnu_Help_SOLRITRAWebsite.Index = 0;
			this.mnu_Help_SOLRITRAWebsite.Text = "SOLRITRA Website";
			this.mnu_Help_SOLRITRAWebsite.Click += new System.EventHandler(this.mnu_Help_SOLRITRAWebsite_Click);
			// 
			// mnu_Help_UsersGuide
			// 
			this.mnu_Help_UsersGuide.Index = 1;
			this.mnu_Help_UsersGuide.Text = "Users Guide";
			this.mnu_Help_UsersGuide.Click += new System.EventHandler(this.mnu_Help_UsersGuide_Click);
			// 
			// mnu_Help_GetLatestComponents
			// 
			this.mnu_Help_GetLatestComponents.Index = 2;
			this.mnu_Help_GetLatestComponents.Text = "Get Latest Components";
			this.mnu_Help_GetLatestComponents.Click += new System.EventHandler(this.mnu_Help_GetLatestComponents_Click);
			// 
			// mnitm_About
			// 
			this.mnitm_About.Index = 3;
			this.mnitm_About.Text = "About";
			this.mnitm_About.Click += new System.EventHandler(this.mnitm_About_Click);
			// 
			// tmrSingleRefresh
			// 
			this.tmrSingleRefresh.Tick += new System.EventHandler(this.tmrSingleRefresh_Tick);
			// 
			// tmrDbLoad
			// 
			this.tmrDbLoad.Tick += new System.EventHandler(this.tmrDbLoad_Tick);
			// 
			// lvImbalance
			// 
			this.lvImbalance.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lvImbalance.GridLines = true;
			this.lvImbalance.Location = new System.Drawing.Point(7, 55);
			this.lvImbalance.Name = "lvImbalance";
			this.lvImbalance.Size = new System.Drawing.Size(753, 210);
			this.lvImbalance.TabIndex = 11;
			this.lvImbalance.UseCompatibleStateImageBehavior = false;
			this.lvImbalance.View = System.Windows.Forms.View.Details;
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(1040, 421);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panTop);
			this.Controls.Add(this.panBottom);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mnuMain;
			this.Name = "frmMain";
			this.Text = "Main";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.panBottom.ResumeLayout(false);
			this.tabOutErr.ResumeLayout(false);
			this.tabOutput.ResumeLayout(false);
			this.tabErrors.ResumeLayout(false);
			this.panTop.ResumeLayout(false);
			this.panTop.PerformLayout();
			this.panMain.ResumeLayout(false);
			this.panRight.ResumeLayout(false);
			this.tabs_Right.ResumeLayout(false);
			this.tabProperties.ResumeLayout(false);
			this.tabImbalance.ResumeLayout(false);
			this.tabImbalance.PerformLayout();
			this.panLeft.ResumeLayout(false);
			this.tabs_Left.ResumeLayout(false);
			this.tabProjects.ResumeLayout(false);
			this.tabLibrary.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

#region "Private property"
		/// <summary>
		/// Backing field of the current selection; it is normally written through m_oBaseObj, and
		/// written directly only where the setter's redraw is not wanted before a full rebuild.
		/// </summary>
		private Sys.Base.AObj x_oBaseObj = null;
		/// <summary>
		/// Holds the two tree wrappers, library first and projects second; frmMain_Load replaces
		/// this list with a new one.
		/// </summary>
		private ArrayList m_trvArr = new ArrayList(3);
		/// <summary>
		/// Keeps the last Excel export dialog created from the toolbar; a new one is created on
		/// each click.
		/// </summary>
		private frmExportToExcel m_frmExportToExcel = null;

		/// <summary>
		/// Current selection. The setter acts only when the reference changes: it stores the
		/// object, redraws the detail tabs, records the object in the selected left tab's Tag and
		/// focuses that tab. Assigning the same object again does nothing, so code that changed the
		/// object in place must call xxShowDetails itself.
		/// </summary>
		private Sys.Base.AObj m_oBaseObj
		{
			get
			{
				return x_oBaseObj;
			}
			set
			{
				if (!object.ReferenceEquals(x_oBaseObj, value))
				{
					x_oBaseObj = value;
					xxShowDetails();
					// tabs_Left_SelectedIndexChanged reads this Tag back, so each left tab returns
					// to its own last selection.
					tabs_Left.SelectedTab.Tag = x_oBaseObj;
					tabs_Left.SelectedTab.Select();
				}
			}
		}

		/// <summary>
		/// The selection as a piping element, or null when nothing is selected or the selection is
		/// of another kind, such as a project, a root or a library item.
		/// </summary>
		private Prj.ABasicPiping oBasicPiping
		{
			get
			{
				if (m_oBaseObj == null) return null;
				if (!(m_oBaseObj is Prj.ABasicPiping)) return null;
				return (Prj.ABasicPiping)m_oBaseObj;
			}
			set
			{
				m_oBaseObj = value;
			}

		}
		/// <summary>
		/// The selected project when a project is selected, otherwise the project that owns the
		/// selected piping element, otherwise null. Setting it only changes the selection, which is
		/// how a loaded project becomes selected.
		/// </summary>
		private Prj.cProject oCurProject
		{
			get
			{
				if (m_oBaseObj is Prj.cProject) return (Prj.cProject)m_oBaseObj;
				Prj.ABasicPiping oBasicPiping;
				oBasicPiping = this.oBasicPiping;
				if (oBasicPiping == null) return null;
				return oBasicPiping.oProject;
			}
			set
			{
				m_oBaseObj = value;
			}
		}

		/// <summary>
		/// Discharge of the selected piping element, or null when the selection is not a piping
		/// element.
		/// </summary>
		private Prj.cDischarge oCurDischarge
		{
			get
			{
				Prj.ABasicPiping oBasicPiping = this.oBasicPiping;
				if (oBasicPiping == null) return null;
				return oBasicPiping.oDischarge;
			}
		}
#endregion
#region "PRIVATE METHODS"

		//-------------------------
		// PRIVATE METHODS
		//-------------------------
		private void xxShowDetails()
		{
			// Rebuilds everything on the right for the current selection, in this order: the
			// imbalance list (only when its tab is showing), the visible tree, the Calculation
			// tab, the Configuration panel, and then the project and element status labels.
			if (tabs_Right.SelectedTab == tabImbalance)
			{
				this.xxRefreshImbalanced();
			}
			this.xxxRefreshActiveTree();
			// Cleared each time, so a selection that is not a piping element leaves the
			// Calculation tab empty.
			tabCalculation.Controls.Clear();

			// The most specific types are tested first; a piping element that is neither a pipe, a
			// junction nor a roof drain gets the general Prj.ICalculation view.
			if (m_oBaseObj is Prj.ABasicPiping)
			{
				if (m_oBaseObj is Prj.cPipe)
				{
					A.GUIAttribute.PopulateControlRowDeep(tabCalculation, m_oBaseObj, typeof(Prj.ICalculation_Pipe));
				}
				else
				{
					if (m_oBaseObj is Prj.cJunction)
					{
						A.GUIAttribute.PopulateControlRowDeep(tabCalculation, m_oBaseObj, typeof(Prj.ICalculation_Junction));
					}
					else
					{
						if (m_oBaseObj is Prj.cRoofDrain)
						{
							A.GUIAttribute.PopulateControlRowDeep(tabCalculation, m_oBaseObj, typeof(Prj.ICalculation_RoofDrain));
						}
						else
						{
							A.GUIAttribute.PopulateControlRowDeep(tabCalculation, m_oBaseObj, typeof(Prj.ICalculation));
						}
					}

				}
			}

			panProperties.Controls.Clear();

			// For a pipe, the Configuration rows depend on its orientation; the orientation menu
			// handlers set eOrientation and call this method again to swap the view.
			if (m_oBaseObj is Prj.cPipe)
			{
				Prj.cPipe oPipe;
				oPipe = (Prj.cPipe)m_oBaseObj;
				switch (oPipe.eOrientation)
				{
					case Sys.Enums.EOrientation.eVertical:
						A.GUIAttribute.PopulateControlRowDeep(panProperties, m_oBaseObj, typeof(Prj.IPipe_Vertical_GUI));
						break;
					case Sys.Enums.EOrientation.eHorizontal:
						A.GUIAttribute.PopulateControlRowDeep(panProperties, m_oBaseObj, typeof(Prj.IPipe_Horizontal_GUI));
						break;
					case Sys.Enums.EOrientation.eSlope:
						A.GUIAttribute.PopulateControlRowDeep(panProperties, m_oBaseObj, typeof(Prj.IPipe_Slope_GUI));
						break;
					default:
						// An orientation value not covered above falls back to the untyped
						// overload, the same call used for non-pipe objects.
						A.GUIAttribute.PopulateControlRowDeep(panProperties, m_oBaseObj);
						break;
				}
			}
			else
			{
				A.GUIAttribute.PopulateControlRowDeep(panProperties, m_oBaseObj);
			}
			this.xxRefreshProjectLabel();
			this.xxRefreshElementStatus();	

		}
		/// <summary>
		/// Re-checks and redraws only the tree on the selected left tab; the hidden tree is redrawn
		/// on the next full rebuild. On the project tab only the current project is checked, and on
		/// the library tab only the selection, when it is a Prj.ABase.
		/// </summary>
		private void xxxRefreshActiveTree()
		{
			if (tabs_Left.SelectedTab == tabProjects)
			{
				if (oCurProject != null)
				{
					oCurProject.CheckAll(Sys.Enums.EErrRule.eAddError);
				}
				m_oTrvProjects.Refresh_Tree();
			}
			else if (tabs_Left.SelectedTab == tabLibrary)
			{
				if (x_oBaseObj is Prj.ABase)
				{
					Prj.ABase oPrjABase = (Prj.ABase)x_oBaseObj;
					oPrjABase.CheckAll(Sys.Enums.EErrRule.eAddError);
				}
				m_oTrvLibrary.Refresh_Tree();
			}
		}

		/// <summary>
		/// Fills the total-imbalance box from the current discharge. Reading rImbalace_GUI reports
		/// its display state by throwing A.cExceptionColor, whose colour and text go into the box;
		/// any other exception shows its message on a gray-red background.
		/// </summary>
		private void xxxRefreshImbalancedTextBox()
		{
			double rFinalImbalance;
			if (oCurProject == null) return;

			// Without a discharge, for instance when the project itself is selected, the box keeps
			// whatever it last showed.
			if (oCurDischarge == null)
			{
			}
			else
			{
				try
				{
					rFinalImbalance = oCurDischarge.rImbalace_GUI;
				}
				catch (A.cExceptionColor cx)
				{
					txtTotalImbalanced.BackColor = cx.oColor;
					txtTotalImbalanced.Text = cx.sValue;
				}
				catch (Exception ex)
				{
					txtTotalImbalanced.BackColor = Sys.GUI.gColor.GrayRed;
					txtTotalImbalanced.Text = ex.Message;							
				}
			}
		}
						

		/// <summary>
		/// Rebuilds the roof-drain imbalance rows for the selection. It needs a current project and
		/// a selected piping element whose discharge can be found; each missing step empties the
		/// list and returns, and a missing discharge is also logged.
		/// </summary>
		private void xxRefreshImbalanced()
		{
			lvImbalance.Visible = true;
			lvImbalance.Items.Clear();

			if (oCurProject == null)
			{
				lvImbalance.Items.Clear();
				return;
			}
			this.xxxRefreshImbalancedTextBox();
			lvImbalance.Items.Clear();
			if (oCurProject == null)
			{
				lvImbalance.Items.Clear();
				return;
			}
			this.xxxRefreshImbalancedTextBox();

			// A project alone is enough for the total box above, but the rows need a piping
			// element in order to reach its discharge.
			if (!(m_oBaseObj is Prj.ABasicPiping))
			{
				lvImbalance.Items.Clear();
				return;
			}

			Prj.ABasicPiping oPrj;

			oPrj = (Prj.ABasicPiping)m_oBaseObj;
			Prj.cDischarge oDis;
			oDis = oPrj.oDischarge;
			if (oDis == null)
			{
				Sys.g.AddErrorF("Cannot find discharge for element{0}", oPrj.sName);
				return;
			}

			ArrayList oRoofDrain;
			oRoofDrain = null;

			if (System.Windows.Forms.Application.ProductVersion.IndexOf("43") > 0)
			{
				oRoofDrain = oCurProject.FindAllRoofDrains();
			}
			else
			{
				oRoofDrain = oDis.GetAllRoofDrains();
			}
			A.GUIAttribute.PopulateListViewColumnWide(lvImbalance, oRoofDrain, typeof(Prj.IImbalaceGUI));
		}

		/// <summary>
		/// Reads the last saved or loaded project path from the registry. An empty path disables
		/// the menu item; the caption is set either way, so an empty path shows as Load Recent
		/// Project "".
		/// </summary>
		private void xxRefreshMenuLoadRecentProject()
		{
			string sPath = Sys.g.FromWindowsRegistry(Prj.cProject.WINDOWS_REGISTRY_FOLDER, Prj.cProject.WINDOWS_REGISTRY_KEY_RECENT_PROJECT_PATH, "");
			mnuitm_LoadRecentProject.Enabled = Sys.gU.bIsStrEmpty(sPath) ? false : true;
			mnuitm_LoadRecentProject.Text = String.Format("Load Recent Project \"{0}\"", sPath);
		}


		/// <summary>
		/// Shared body of xRebuildAll (true) and xRefreshAll (false). A rebuild re-checks the
		/// current project, or every project when none is selected, and redraws both trees from
		/// scratch; a refresh redraws only the visible tree. Both then select and expand the
		/// current object in whichever tree holds it, and refresh the details, the imbalance list,
		/// the error list and the recent-project menu.
		/// </summary>
		private void xxxRefresh_Or_Rebuild_All(bool zbNeedRebuild)
		{
			if (zbNeedRebuild)
			{
				if (oCurProject != null)
				{
                    oCurProject.CheckAll(Sys.Enums.EErrRule.eAddError);
				}
				else
				{
					foreach (Prj.cProject oPrj in Prj.cProject.oAllProjects)
					{
                        oPrj.CheckAll(Sys.Enums.EErrRule.eAddError);
					}
				}
				m_oTrvLibrary.DrawAll();
				m_oTrvProjects.DrawAll();
			}
			else
			{
				this.xxxRefreshActiveTree();
			}

			// The object is looked up in both trees, so a library item or a project element stays
			// highlighted after the trees are redrawn and their old TreeNodes are gone.
			if (m_oBaseObj != null)
			{
				TreeNode oNode;
				oNode = m_oTrvLibrary.FindTreeNodeByObj(m_oBaseObj);
				if (oNode != null)
				{
					m_oTrvLibrary.oTrv.SelectedNode = oNode;
					m_oTrvLibrary.oTrv.SelectedNode.EnsureVisible();
					oNode.Expand();
				}

				oNode = m_oTrvProjects.FindTreeNodeByObj(m_oBaseObj);
				if (oNode != null)
				{
					m_oTrvProjects.oTrv.SelectedNode = oNode;
					oNode.EnsureVisible();
					oNode.Expand();
				}
			}
			// xxShowDetails also refreshes the active tree again, so a rebuild re-checks and
			// redraws that tree one more time.
			this.xxShowDetails();
			this.xxRefreshImbalanced();
			xxRefreshAllErrorList();
			xxRefreshMenuLoadRecentProject();
		}

		/// <summary>
		/// Moves the selected child one position toward the start of its parent's list; a child at
		/// index 0 stays where it is, and objects that are not Sys.Base.AChild are ignored. The
		/// toolbar handler rebuilds afterwards.
		/// </summary>
		private void xxMoveNodeUp()
		{
			if (!(m_oBaseObj is Sys.Base.AChild)) return;
			Sys.Base.AChild oChild = (Sys.Base.AChild)m_oBaseObj;
			if (oChild.iIndex > 0)
				oChild.iIndex--;
		}

		/// <summary>
		/// Moves the selected child one position toward the end, stopping at the last slot: with 3
		/// children, index 2 stays at 2 while index 1 becomes 2.
		/// </summary>
		private void xxMoveNodeDown()
		{
			if (!(m_oBaseObj is Sys.Base.AChild)) return;
			Sys.Base.AChild oChild = (Sys.Base.AChild)m_oBaseObj;

			if (oChild.iIndex < (oChild.oParent.iChildCount - 1))
				oChild.iIndex++;
		}

		/// <summary>
		/// Shows the current project's name and status text, in the project's status colour, on the
		/// Imbalance tab header; with no project it shows a white "No Active project".
		/// </summary>
		private void xxRefreshProjectLabel()
		{
			Prj.cProject oPrj = oCurProject;
			if (oCurProject == null)
			{
				labTop.Text = "No Active project";
				labTop.BackColor = Color.White;
			}
			else
			{
				labTop.Text = "*** " + oPrj.sName + " ***" + oPrj.sStatusText;
				labTop.BackColor = oPrj.oStatusColor;	
			}
		}
#region "ERRORS"


		/// <summary>
		/// Appends one row to the Errors list with the sequence number, the time and the message,
		/// and keeps the log item in Tag so that the show-details handlers can list its full
		/// message.
		/// </summary>
		private void xxxAddErrorToLv(Sys.cLogItem zoLogItem)
		{
			ListViewItem oItem;

			oItem = lvErrors.Items.Add(zoLogItem.iSeqNum.ToString());
			oItem.ImageIndex = 1;


			// 12-hour clock with no AM/PM marker, so an event at 14:05:09.123 on 3 March 2024
			// prints as 03/03/24 02:05:09.123.
			oItem.SubItems.Add(zoLogItem.tmEvent.ToString("MM/dd/yy hh:mm:ss.fff"));
			oItem.SubItems.Add(zoLogItem.sMsg);
			oItem.Tag = zoLogItem;
		}

		/// <summary>
		/// Rebuilds the Errors list from the global Sys.AError.oErrList and sets the tab icon to 1
		/// when any row exists and 0 when the list is empty. Exceptions are swallowed, so a failure
		/// partway through leaves a partial list without interrupting the caller.
		/// </summary>
		private void xxRefreshAllErrorList()
		{
			try
			{
				lvErrors.Items.Clear();

				foreach (Sys.cLogItem oLogItem in Sys.AError.oErrList)
				{
					this.xxxAddErrorToLv(oLogItem);
				}
				tabErrors.ImageIndex = lvErrors.Items.Count > 0 ? 1 : 0;
			}
			catch { }
		}
#endregion

		/// <summary>
		/// Fills the top status label for the selection. It resets to white "Unknown Status" first,
		/// so a null selection or an object that is not a Prj.ABase, such as many library items,
		/// shows that text.
		/// </summary>
		private void xxRefreshElementStatus()
		{
			labPropertyStatus.BackColor = Color.White;
			labPropertyStatus.Text = "Unknown Status";

			if (m_oBaseObj == null) return;

			if (m_oBaseObj is Prj.ABase)
			{
				Prj.ABase oPrj;
				oPrj = (Prj.ABase)m_oBaseObj;
				labPropertyStatus.BackColor = oPrj.oStatusColor;
				labPropertyStatus.Text = "*** " + oPrj.sName + " ***  " + oPrj.sStatusText;
			}

		}
#endregion

        /// <summary>
        /// Startup library load used by tmrDbLoad_Tick. The result of the connection test is not
        /// consulted and LoadFromDB runs either way; any exception is logged through Sys.g.AddError
        /// instead of being thrown.
        /// </summary>
        private void xxLoadFromDB()
        {
            try
            {
                Sys.SQL.SqlDb oDb;
                oDb = Lib.cLibrary.oSqlDb;

                Exception oEx;
                oDb.TestConnection(oDb.sConnectString, out oEx);
                Lib.cLibrary.LoadFromDB(oDb, Sys.Enums.EErrRule.eAddError);

            }
            catch (Exception oEx)
            {
                Sys.g.AddError("Cannot Load data from DB... Reason:", oEx);
            }
        }


		/// <summary>
		/// Full redraw of both trees after structural changes such as adding, deleting, moving or
		/// replacing nodes.
		/// </summary>
		private void xRebuildAll()
		{
			xxxRefresh_Or_Rebuild_All(true);
		}

		/// <summary>
		/// Lighter redraw of the visible tree only, used after calculation and after the About
		/// dialog.
		/// </summary>
		private void xRefreshAll()
		{
			xxxRefresh_Or_Rebuild_All(false);
		}




		// EVENTS
#region "Events"

		private void OnError_Handler(Sys.IError zoError, Sys.cLogItem zLogItem)
		{
			// Called for every error raised anywhere. It flags the Errors tab and appends the one
			// new entry, without rebuilding the whole list; an error from another thread, such as
			// the calculation's, is handed to the window's thread first.
			if (InvokeRequired)
			{
				// BeginInvoke posts this same handler to the window's thread and returns at once,
				// so the calculation thread is not blocked; on the second call InvokeRequired is
				// false.
				BeginInvoke(new Sys.Delegates.OnError(OnError_Handler), zoError, zLogItem);
				return;
			}
			tabErrors.ImageIndex = 1;
			xxxAddErrorToLv(zLogItem);
		}

		#region DELEGATE OnValueChange_Handler
		/// <summary>
		/// Runs when an edited property value is committed. It re-checks the current project and
		/// updates its label, redraws the visible tree only when the edited object is a
		/// Sys.Base.AChild, then updates the status label and refreshes panProperties through
		/// RefreshControlRowDeep instead of the full xxShowDetails.
		/// </summary>
		private void OnValueChange_Handler(A.GUIAttribute attr, object o)
		{

			if (oCurProject != null)
			{
				oCurProject.CheckAll(Sys.Enums.EErrRule.eAddError);
				xxRefreshProjectLabel();
			}
			if (o is Sys.Base.AChild)
			{
				xxxRefreshActiveTree();
			}
			xxRefreshElementStatus();
			A.GUIAttribute.RefreshControlRowDeep(panProperties, (Sys.Base.AObj)o);

		}
		#endregion

		#region DELEGATE OnRefreshDetails_Handler
		/// <summary>
		/// Lets a property row ask for the whole detail area to be rebuilt, for instance when an
		/// edit changes which rows should appear.
		/// </summary>
		private void OnRefreshDetails_Handler(A.GUIAttribute attr, object o)
		{
			xxShowDetails();
		}
		#endregion


		#region DELEGATE OnPopulateComboBox_Handler
		/// <summary>
		/// Fills a dynamic combo box with the display names of every library item that shares a
		/// parent with the element's current library item, so with 3 siblings under that parent the
		/// box gets 3 entries. It assumes that o is a Prj.ABasicPiping with a library item set; any
		/// other attribute type only logs an error.
		/// </summary>
		private void OnPopulateComboBox_Handler(A.GUIAttribute attr, object o)
		{
			if (typeof(Lib.ALibElem).IsAssignableFrom(attr.oBaseType))
			{
				Prj.ABasicPiping oItem;
				oItem = (Prj.ABasicPiping)o;
				Lib.ALibElem oSelectedLibElem;
				oSelectedLibElem = oItem.oLibElem;


				ComboBox cb;
				cb = (ComboBox)attr.oControlValue;
				cb.Items.Clear();
				ANode oRoot;
				oRoot = oSelectedLibElem.oParent;
				foreach (ANode oChild in oRoot.oChildren)
				{
					cb.Items.Add(oChild.sDisplayName);
				}
			}
			else
			{
				Sys.g.AddError("Cannot Populate ComboBox");
			}
		}
		#endregion

		#region DELEGATE OnDetailsClick_Handler

		/// <summary>
		/// Handles the details button beside a property row. For a library-type combo it jumps to
		/// the chosen library item in the Library tab; for a command row named "K" on a
		/// Lib.cReducer it recalculates the friction factor K and refreshes the status and the
		/// rows.
		/// </summary>
		void OnDetailsClick_Handler(A.GUIAttribute attr, object o)
		{

			if (attr.bIsDynamicComboBox)
			{
				if (typeof(Lib.ALibElem).IsAssignableFrom(attr.oBaseType))
				{
                    
					Prj.ABasicPiping oItem;
					oItem = (Prj.ABasicPiping)o;
					Lib.ALibElem oSelectedLibElem;
					oSelectedLibElem = oItem.oLibElem;
					// A piping element without a library item has nothing to jump to, so the tab
					// is left unchanged.
					if (oSelectedLibElem == null) return;
					// Switching tabs first fires tabs_Left_SelectedIndexChanged, which may restore
					// the Library tab's stored selection; the assignment below then replaces it
					// with the chosen library item.
					tabs_Left.SelectedTab = tabLibrary;
					m_oBaseObj = oSelectedLibElem;
					TreeNode oNode;
					oNode = m_oTrvLibrary.FindTreeNodeByObj(m_oBaseObj);
					if (oNode != null) m_oTrvLibrary.oTrv.SelectedNode = oNode;
					m_oTrvLibrary.oTrv.SelectedNode.EnsureVisible();
					return;
				}
			}
			if (attr.eControl == A.EControl.eCmd)
			{
				if (attr.sName == "K")
				{
					if (o is Lib.cReducer)
					{
						Lib.cReducer oFit;
						oFit = (Lib.cReducer)o;
						// The recalculation changes the reducer in place, so the setter would not
						// redraw anything; the status label and the rows are refreshed by hand.
						oFit.xCalculate_FrictionFactor_K(null);
						xxRefreshElementStatus();
						A.GUIAttribute.RefreshControlRowDeep(panProperties, (Sys.Base.AObj)o);

					}
				}
			}
		}

		#endregion



#endregion

#region "Form Events"

#region " FORM LOAD"
		/// <summary>
		/// Finishes setup once the window exists: the title, the imbalance list options, the tree
		/// wrappers and their first draw, the static event subscriptions, the recent-project
		/// caption, and finally the timer that loads the database. Any failure is logged and the
		/// window still opens.
		/// </summary>
		private void frmMain_Load(object sender, System.EventArgs e)
		{
			try
			{
				// The title combines the product name and version from the assembly attributes.
				this.Text = System.Windows.Forms.Application.ProductName + " (Release " + System.Windows.Forms.Application.ProductVersion + ")";

				lvImbalance.Visible = true;
				lvImbalance.HeaderStyle = ColumnHeaderStyle.Clickable;
				lvImbalance.AllowColumnReorder = true;

				// The wrappers draw from Lib.cLibrary.oRoot and Prj.cProject.oRoot, which Main's
				// InitAll calls prepared before the form was created.
				m_oTrvLibrary = new Sys.GUI.cTreeView(trvLibrary, Lib.cLibrary.oRoot, imglstMain);
				m_oTrvProjects = new Sys.GUI.cTreeView(trvProjects, Prj.cProject.oRoot, imglstMain);
				m_oTrvLibrary.DrawAll();
				m_oTrvProjects.DrawAll();

				// These events are static members of A.GUIAttribute, so this form's handlers
				// receive them from every property control that raises them.
				A.GUIAttribute.m_OnValueLeave += new A.OnEvent(OnValueChange_Handler);

				A.GUIAttribute.m_OnNeedRefreshDetails += new A.OnEvent(OnRefreshDetails_Handler);
				A.GUIAttribute.m_OnDetailsClick += new A.OnEvent(OnDetailsClick_Handler);
				A.GUIAttribute.m_OnPopulateComboBox += new A.OnEvent(OnPopulateComboBox_Handler);

				// From here on every error raised through Sys.AError also reaches OnError_Handler,
				// including errors raised on the calculation thread.
				Sys.AError.s_OnError += new Sys.Delegates.OnError(this.OnError_Handler);
				// ======================================
				m_trvArr = new ArrayList(3);
				m_trvArr.Add(m_oTrvLibrary);
				m_trvArr.Add(m_oTrvProjects);
				// ======================================

				string sPath = Sys.g.FromWindowsRegistry(Prj.cProject.WINDOWS_REGISTRY_FOLDER, Prj.cProject.WINDOWS_REGISTRY_KEY_RECENT_PROJECT_PATH, "");
				// Only the caption is set here; the item's Enabled state follows the path once the
				// first rebuild calls xxRefreshMenuLoadRecentProject.
				mnuitm_LoadRecentProject.Text = String.Format("Load Recent Project \"{0}\"", sPath);
				// Deferring the database load to the first tick lets the window paint before the
				// blocking load starts.
				tmrDbLoad.Enabled = true;

			}


			catch (Exception oEx)
			{
				Sys.g.AddError(oEx.ToString());
			}


		}

		/// <summary>
		/// Each xxPopulatePopupMenu_* method sets Visible on a fixed set of context-menu items for
		/// one kind of node; items a method does not set keep the state left by the previous
		/// right-click. Here, with no node under the pointer, only Refresh and Check remain.
		/// </summary>
		private void xxPopulatePopupMenu_Prj_NoObj()
		{
			mnuTrv_Refresh.Visible = true;
			mnu_spliterAfterRefresh.Visible = true;
			mmnuPrjElemNew.Visible = false;
			mmnuPrjElemReplaceRoot.Visible = false;
			mmnuPrjElem_Add_Root.Visible = false;
			mmnuPrjElem_InsertBefore_Root.Visible = false;
			mmnuPrjElemDeleteRoot.Visible = false;
			mmnuPrjElemDelete.Visible = false;
			mnu_spliterAfterDelete.Visible = false;
			mmnuPrjElem_Rename.Visible = false;
			mnu_spliterAfterRename.Visible = false;
			mmnuPrjElemProperties.Visible = false;
			mnu_spliterAfterProperties.Visible = false;
			mmnuPrjElem_Check.Visible = true;
		}

		/// <summary>
		/// The projects root offers New, which creates a project through its CreateChild, plus
		/// Refresh and Check.
		/// </summary>
		private void xxPopulatePopupMenu_Root(Sys.Base.AObj zoObj)
		{
			Prj.cRoot oRoot;
			oRoot = (Prj.cRoot)zoObj;
			mnuTrv_Refresh.Visible = true;
			mnu_spliterAfterRefresh.Visible = true;
			mmnuPrjElemNew.Visible = true;
			mmnuPrjElemReplaceRoot.Visible = false;
			mmnuPrjElem_Add_Root.Visible = false;
			mmnuPrjElem_InsertBefore_Root.Visible = false;
			mmnuPrjElemDeleteRoot.Visible = false;
			mmnuPrjElemDelete.Visible = false;
			mnu_spliterAfterDelete.Visible = true;
			mmnuPrjElem_Rename.Visible = false;
			mnu_spliterAfterRename.Visible = false;
			mmnuPrjElemProperties.Visible = false;
			mnu_spliterAfterProperties.Visible = false;
			mmnuPrjElem_Check.Visible = true;
			mnuPipeOrientation.Visible = false;
			mnuSplitter_After_PipeOrientation.Visible = false;
			mnuSplitter_After_SwapLegAndBranch.Visible = false;
			mnuSwapLegAndBranch.Visible = false;
		}
		/// <summary>
		/// A project can get new children, be deleted through mmnuPrjElemDelete, renamed and
		/// checked.
		/// </summary>
		private void xxPopulatePopupMenu_Project(Sys.Base.AObj zoObj)
		{
			Prj.cProject oProject;
			oProject = (Prj.cProject)zoObj;
			mnuTrv_Refresh.Visible = true;
			mnu_spliterAfterRefresh.Visible = true;
			mmnuPrjElemNew.Visible = true;
			mmnuPrjElemReplaceRoot.Visible = false;
			mmnuPrjElem_Add_Root.Visible = false;
			mmnuPrjElem_InsertBefore_Root.Visible = false;
			mmnuPrjElemDeleteRoot.Visible = false;
			mmnuPrjElemDelete.Visible = true;
			mnu_spliterAfterDelete.Visible = true;
			mmnuPrjElem_Rename.Visible = true;
			mnu_spliterAfterRename.Visible = true;
			mmnuPrjElemProperties.Visible = false;
			mnu_spliterAfterProperties.Visible = false;
			mmnuPrjElem_Check.Visible = true;
			mnuPipeOrientation.Visible = false;
			mnuSplitter_After_PipeOrientation.Visible = false;
			mnuSplitter_After_SwapLegAndBranch.Visible = false;
			mnuSwapLegAndBranch.Visible = false;
		}

		/// <summary>
		/// The discharges root offers New, which creates a discharge, but it cannot be deleted or
		/// renamed.
		/// </summary>
		private void xxPopulatePopupMenu_DischargeRoot(Sys.Base.AObj zoObj)
		{
			Prj.cDischargeRoot oRoot;
			oRoot = (Prj.cDischargeRoot)zoObj;
			mnuTrv_Refresh.Visible = true;
			mnu_spliterAfterRefresh.Visible = true;
			mmnuPrjElemNew.Visible = true;
			mmnuPrjElemReplaceRoot.Visible = false;
			mmnuPrjElem_Add_Root.Visible = false;
			mmnuPrjElem_InsertBefore_Root.Visible = false;
			mmnuPrjElemDeleteRoot.Visible = false;
			mmnuPrjElemDelete.Visible = false;
			mnu_spliterAfterDelete.Visible = true;
			mmnuPrjElem_Rename.Visible = false;
			mnu_spliterAfterRename.Visible = false;
			mmnuPrjElemProperties.Visible = false;
			mnu_spliterAfterProperties.Visible = false;
			mmnuPrjElem_Check.Visible = true;
			mnuPipeOrientation.Visible = false;
			mnuSplitter_After_PipeOrientation.Visible = false;
			mnuSplitter_After_SwapLegAndBranch.Visible = false;
			mnuSwapLegAndBranch.Visible = false;
		}
		/// <summary>
		/// A discharge offers Add only while it is empty: with 0 children Add is shown, and once an
		/// element hangs below it Add is hidden.
		/// </summary>
		private void xxPopulatePopupMenu_Discharge(Sys.Base.AObj zoObj)
		{
			Prj.cDischarge oDischarge;
			oDischarge = (Prj.cDischarge)zoObj;
			mnuTrv_Refresh.Visible = true;
			mnu_spliterAfterRefresh.Visible = true;
			mmnuPrjElemNew.Visible = false;
			mmnuPrjElemReplaceRoot.Visible = false;
			mmnuPrjElem_Add_Root.Visible = oDischarge.iChildCount == 0;
			mmnuPrjElem_InsertBefore_Root.Visible = false;
			mmnuPrjElemDeleteRoot.Visible = false;
			mmnuPrjElemDelete.Visible = true;
			mnu_spliterAfterDelete.Visible = true;
			mmnuPrjElem_Rename.Visible = true;
			mnu_spliterAfterRename.Visible = true;
			mmnuPrjElemProperties.Visible = false;
			mnu_spliterAfterProperties.Visible = false;
			mmnuPrjElem_Check.Visible = true;
			mnuPipeOrientation.Visible = false;
			mnuSplitter_After_PipeOrientation.Visible = false;
			mnuSplitter_After_SwapLegAndBranch.Visible = false;
			mnuSwapLegAndBranch.Visible = false;
		}
		/// <summary>
		/// A roof drain can be replaced, have an element inserted before it, and be renamed.
		/// "Delete All Children" is hidden when the drain's parent is a junction.
		/// </summary>
		private void xxPopulatePopupMenu_RoofDrain(Sys.Base.AObj zoObj)
		{
			Prj.cRoofDrain oRoofDrain;
			oRoofDrain = (Prj.cRoofDrain)zoObj;
			mnuTrv_Refresh.Visible = true;
			mnu_spliterAfterRefresh.Visible = true;
			mmnuPrjElemNew.Visible = true;
			mmnuPrjElemReplaceRoot.Visible = true;
			mmnuPrjElem_Add_Root.Visible = false;
			mmnuPrjElem_InsertBefore_Root.Visible = true;
			mmnuPrjElemDeleteRoot.Visible = false;
			mmnu_Prj_Delete_AllChildren.Visible = (oRoofDrain.oParent is Prj.cJunction) ? false : true;
			mmnuPrjElemDelete.Visible = false;
			mnu_spliterAfterDelete.Visible = true;
			mmnuPrjElem_Rename.Visible = true;
			mnu_spliterAfterRename.Visible = true;
			mmnuPrjElemProperties.Visible = false;
			mnu_spliterAfterProperties.Visible = false;
			mmnuPrjElem_Check.Visible = true;
			mnuPipeOrientation.Visible = false;
			mnuSplitter_After_PipeOrientation.Visible = false;
			mnuSplitter_After_SwapLegAndBranch.Visible = false;
			mnuSwapLegAndBranch.Visible = false;
		}
		/// <summary>
		/// Any other piping element: Add is offered only when it has no children, "Delete All
		/// Children" is hidden under a junction, pipe orientation is offered, and Swap Leg And
		/// Branch appears only when the element is a junction.
		/// </summary>
		private void xxPopulatePopupMenu_Pipes(Sys.Base.AObj zoObj)
		{
			Prj.ABasicPiping oBasicPiping;
			oBasicPiping = (Prj.ABasicPiping)zoObj;

			mnuTrv_Refresh.Visible = true;
			mnu_spliterAfterRefresh.Visible = true;
			mmnuPrjElemNew.Visible = false;
			mmnuPrjElemReplaceRoot.Visible = true;
			mmnuPrjElem_Add_Root.Visible = oBasicPiping.iChildCount == 0;
			mmnuPrjElem_InsertBefore_Root.Visible = true;
			mmnuPrjElemDeleteRoot.Visible = true;
			mmnu_Prj_Delete_AllChildren.Visible = (oBasicPiping.oParent is Prj.cJunction) ? false : true;
			mmnuPrjElemDelete.Visible = false;
			mnu_spliterAfterDelete.Visible = true;
			mmnuPrjElem_Rename.Visible = true;
			mnu_spliterAfterRename.Visible = true;
			mmnuPrjElemProperties.Visible = false;
			mnu_spliterAfterProperties.Visible = false;
			mmnuPrjElem_Check.Visible = true;
			mnuPipeOrientation.Visible = true;
			mnuSplitter_After_PipeOrientation.Visible = true;

			if (zoObj is Prj.cJunction)
			{
				mnuSplitter_After_SwapLegAndBranch.Visible = true;
				mnuSwapLegAndBranch.Visible = true;
			}
			else
			{
				mnuSplitter_After_SwapLegAndBranch.Visible = false;
				mnuSwapLegAndBranch.Visible = false;
			}
		}
        /// <summary>
        /// An empty placeholder can only be replaced by a real element or have one inserted before
        /// it; checking and renaming are hidden.
        /// </summary>
        private void xxPopulatePopupMenu_EmptyElem(Sys.Base.AObj zoObj)
        {
            Prj.cEmptyElem oEmptyElem;
            oEmptyElem = (Prj.cEmptyElem)zoObj;

            mnuTrv_Refresh.Visible = true;
            mnu_spliterAfterRefresh.Visible = true;
            mmnuPrjElemNew.Visible = false;
            mmnuPrjElemReplaceRoot.Visible = true;
            mmnuPrjElem_Add_Root.Visible = false;
            mmnuPrjElem_InsertBefore_Root.Visible = true;
            mmnuPrjElemDeleteRoot.Visible = false;
            mmnuPrjElemDelete.Visible = false;
            mnu_spliterAfterDelete.Visible = false;
            mmnuPrjElem_Rename.Visible = false;
            mnu_spliterAfterRename.Visible = false;
            mmnuPrjElemProperties.Visible = false;
            mnu_spliterAfterProperties.Visible = false;
            mmnuPrjElem_Check.Visible = false;
            mnuPipeOrientation.Visible = false;
            mnuSplitter_After_PipeOrientation.Visible = false;
            mnuSplitter_After_SwapLegAndBranch.Visible = false;
            mnuSwapLegAndBranch.Visible = false;
        }

		/// <summary>
		/// The library menus show Refresh and Check for every node; New appears only on enumeration
		/// roots and Rename only on library elements.
		/// </summary>
		private void xxPopulatePopupMenu_Lib_NoObj()
		{
			mmnuLib_Refresh.Visible = true;
			mnuLib_SlitterAfterRefresh.Visible = false;
			mmnuLibNew.Visible = false;
			mnuLib_Rename.Visible = false;
			mnuLib_Slit_After_Rename.Visible = false;
			mnuLib_Check.Visible = true;
		}

		private void xxPopulatePopupMenu_Library(Sys.Base.AObj zoObj)
		{
			Lib.cLibrary oPrjRoot;
			oPrjRoot = (Lib.cLibrary)zoObj;
			mmnuLib_Refresh.Visible = true;
			mnuLib_SlitterAfterRefresh.Visible = false;
			mmnuLibNew.Visible = false;
			mnuLib_Rename.Visible = false;
			mnuLib_Slit_After_Rename.Visible = false;
			mnuLib_Check.Visible = true;
		}
		private void xxPopulatePopupMenu_Item(Sys.Base.AObj zoObj)
		{
			mmnuLib_Refresh.Visible = true;
			mnuLib_SlitterAfterRefresh.Visible = false;
			mmnuLibNew.Visible = false;
			mnuLib_Rename.Visible = false;
			mnuLib_Slit_After_Rename.Visible = false;
			mnuLib_Check.Visible = true;
		}

		private void xxPopulatePopupMenu_LibElem(Sys.Base.AObj zoObj)
		{
			mmnuLib_Refresh.Visible = true;
			mnuLib_SlitterAfterRefresh.Visible = true;
			mmnuLibNew.Visible = false;
			mnuLib_Rename.Visible = true;
			mnuLib_Slit_After_Rename.Visible = false;
			mnuLib_Check.Visible = true;
		}
        private void xxPopulatePopupMenu_LibElemRoot(Sys.Base.AObj zoObj)
        {
            mmnuLib_Refresh.Visible = true;
            mnuLib_SlitterAfterRefresh.Visible = true;
            mmnuLibNew.Visible = true;
            mnuLib_Rename.Visible = false;
            mnuLib_Slit_After_Rename.Visible = false;
            mnuLib_Check.Visible = true;
        }

		/// <summary>
		/// Chooses the menu layout for the node under the pointer, according to the selected left
		/// tab. Order matters: cEmptyElem is tested first, and cRoofDrain before Prj.ABasicPiping,
		/// so a roof drain gets its own menu rather than the pipe one. On the project tab an
		/// unmatched type leaves the menu as it was; on the library tab it falls through to the
		/// generic item menu.
		/// </summary>
		private void xPopulatePopupMenu(Sys.Base.AObj zoObj)
		{
			if (tabs_Left.SelectedTab == tabProjects)
			{
				if (zoObj == null)
				{
					xxPopulatePopupMenu_Prj_NoObj();
				}
				else if (zoObj is Prj.cEmptyElem)
                {
                    xxPopulatePopupMenu_EmptyElem(zoObj);
                }
				else if (zoObj is Prj.cRoot)
				{
					xxPopulatePopupMenu_Root(zoObj);
				}
				else if (zoObj is Prj.cProject)
				{
					xxPopulatePopupMenu_Project(zoObj);
				}
				else if (zoObj is Prj.cDischargeRoot)
				{
					xxPopulatePopupMenu_DischargeRoot(zoObj);
				}
				else if (zoObj is Prj.cDischarge)
				{
					xxPopulatePopupMenu_Discharge(zoObj);
				}
				else if (zoObj is Prj.cRoofDrain)
				{
					xxPopulatePopupMenu_RoofDrain(zoObj);
				}
				else if (zoObj is Prj.ABasicPiping)
				{
					xxPopulatePopupMenu_Pipes(zoObj);
				}
			}
			else if (tabs_Left.SelectedTab == tabLibrary)
			{
				if (zoObj == null)
				{
					xxPopulatePopupMenu_Lib_NoObj();
				}
				else if (zoObj is Lib.cLibrary)
				{
					xxPopulatePopupMenu_Library(zoObj);
				}
				else if (zoObj is Lib.ALibElem)
				{
					xxPopulatePopupMenu_LibElem(zoObj);
				}
                else if (zoObj is Sys.U.AEnum)
				{
					xxPopulatePopupMenu_LibElemRoot(zoObj);
				}
				else
                {
                    xxPopulatePopupMenu_Item(zoObj);				
				}
			}
		}
#endregion
		/// <summary>
		/// Shared MouseDown handler for both trees, for either mouse button. It runs before a
		/// right-click context menu opens, so the menu is already set for the node under the
		/// pointer. It then makes that node the selection (null over empty space) and updates the
		/// node's icon when the object's status icon has changed.
		/// </summary>
		private void trvProjects_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                Sys.GUI.gGUI.DoBeg();
                TreeView t = (TreeView)sender;
                Sys.GUI.cTreeView oC = (Sys.GUI.cTreeView)t.Tag;
                Sys.Base.AObj oNode = oC.HitTest(e.X, e.Y,true);
                ANode node;
                node = (oNode is ANode) ? (ANode)oNode : null;

                xPopulatePopupMenu(oNode);

                m_oBaseObj = oNode;

                TreeNode oTrvNode;

                oTrvNode = oC.FindTreeNodeByObj(m_oBaseObj);
                if (oTrvNode != null)
                {
                    int img;
                    img = m_oBaseObj.iGetIcon();
                    if (oTrvNode.ImageIndex != img)
                    {
                        oTrvNode.ImageIndex = img;
                        oTrvNode.SelectedImageIndex = img;
                    }
                }
            }
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.Message);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
		}

		/// <summary>
		/// Commits an in-place rename from the project tree. A null Label means the edit was
		/// cancelled, so nothing changes. Label editing is switched off again, so only the Rename
		/// menu item can start an edit.
		/// </summary>
		private void trvProjects_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
        {
            try
            {
                Sys.GUI.gGUI.DoBeg();
                Sys.Base.AObj oNode;
                oNode = null;

                TreeNode odstNode;
                odstNode = e.Node;
                if (odstNode == null) return;
                if (e.Label == null) return;
                string newValue;
                newValue = e.Label;


                Sys.GUI.cTreeView oCtrv;
                oCtrv = (Sys.GUI.cTreeView)this.trvProjects.Tag;
                oNode = Sys.GUI.cTreeView.GetNodeByTreeNode(odstNode);


                odstNode.TreeView.LabelEdit = false;
                if (oNode == null) return;

                oNode.sName = newValue;

                // The renamed object is usually already selected, which makes this assignment a
                // no-op; the explicit xxShowDetails is what refreshes the labels and the rows with
                // the new name.
                m_oBaseObj = oNode;
                this.xxShowDetails();
            }
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.Message);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }
		/// <summary>
		/// Disabling the timer first keeps each request to a single repaint of both trees.
		/// </summary>
		private void tmrSingleRefresh_Tick(object sender, System.EventArgs e)
        {
            try
            {
                Sys.GUI.gGUI.DoBeg();
                tmrSingleRefresh.Enabled = false;
                this.trvLibrary.Refresh();
                this.trvProjects.Refresh();

            }
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.Message);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
		}

		/// <summary>
		/// Lets the tree wrappers release their node/object mappings before the designer components
		/// are disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.m_oTrvLibrary != null)
				{
					this.m_oTrvLibrary.CleanAll();
				}
				if (this.m_oTrvProjects != null)
				{
					this.m_oTrvProjects.CleanAll();
				}

                if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
		#region ACCESSORY DB CALC

		/// <summary>
		/// Worker-thread body for the Calculate button and for loading a recent project: it
		/// calculates each project under Prj.cProject.oRoot in turn. The first exception stops the
		/// loop, so later projects are not calculated, and it is logged instead of ending the
		/// thread.
		/// </summary>
		private void Asyn_CalculateAll()
        {
            try
            {
                foreach (Prj.cProject oPr in Prj.cProject.oRoot)
                {
                    oPr.CalculateAll();
                }
            }
            catch (Exception oEx)
            {
                Sys.g.AddError(oEx);
            }
        }
        #endregion

        #region "Button Click"

		/// <summary>
		/// Toolbar dispatcher; each button runs its action and returns. Move up, move down and
		/// check rebuild both trees afterwards; the other buttons refresh as they need.
		/// </summary>
		private void toolBarMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            try
            {
                Sys.GUI.gGUI.DoBeg();
                if (e.Button == toolBar_Exit)
                {
                    this.Close();
                    return;
                }

                if (e.Button == toolBar_Refresh)
                {
                    xRebuildAll();
                    return;
                }

                if (e.Button == toolBar_Calculate)
                {
                    System.Threading.Thread oT;
                    // Calculation runs on its own thread while the modal wait dialog keeps this
                    // handler waiting; the dialog is given the thread, and xRefreshAll runs only
                    // after the dialog closes.
                    oT = new System.Threading.Thread(new ThreadStart(this.Asyn_CalculateAll));
                    oT.Start();
                    frmWaitCalculation oFrmCalcuation = new frmWaitCalculation();
                    oFrmCalcuation.m_Thread = oT;
                    oFrmCalcuation.ShowDialog();
                    this.xRefreshAll();
                    return;
                }

                if (e.Button == toolBar_MoveUp)
                {
                    this.xxMoveNodeUp();
                    xRebuildAll();
                    return;
                }
                if (e.Button == toolBar_MoveDown)
                {
                    this.xxMoveNodeDown();
                    xRebuildAll();
                    return;
                }

                if (e.Button == toolBar_Check)
                {
                    if (this.oCurProject != null)
                    {
                        this.oCurProject.CheckAll(Sys.Enums.EErrRule.eAddError);
                        xRebuildAll();
                    }
                    return;
                }

                if (e.Button == toolBar_ReportToExcel)
                {
                    // Export and check both need a current project; with none selected the click
                    // does nothing.
                    if (this.oCurProject != null)
                    {
                        m_frmExportToExcel = new frmExportToExcel();
                        m_frmExportToExcel.CurProject = oCurProject;
                        m_frmExportToExcel.ShowDialog();
                    }
                    return;
                }
            }
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.Message);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }
#endregion

#region "PupUp Menu"

		/// <summary>
		/// Puts the selected junction's branch child at index 0 among its children, swapping which
		/// child serves as leg and which as branch, then rebuilds the trees to show the new order.
		/// </summary>
		private void mnuSwapLegAndBranch_Click(object sender, System.EventArgs e)
        {
            try
            {
                Sys.GUI.gGUI.DoBeg();
                TreeNode oNode;
                oNode = this.trvProjects.SelectedNode;
                if (oNode == null) return;

                Sys.GUI.cTreeView oC;
                Sys.Base.AObj oAnode;

                oC = (Sys.GUI.cTreeView)trvProjects.Tag;
                oAnode = Sys.GUI.cTreeView.GetNodeByTreeNode(oNode);
                if (oAnode == null) return;

                if (!(oAnode is Prj.cJunction)) return;

                Prj.cJunction oJunction;
                oJunction = (Prj.cJunction)oAnode;

                Sys.Base.AChild oChild;
                oChild = oJunction.oBranch;

                oChild.iIndex = 0;

                xRebuildAll();
            }
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.Message);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }

		/// <summary>
		/// Adds a child of the kind named by the clicked menu item's Text (for example "Roof Drain"
		/// or "Vertical") under the selected project element and selects it. Nodes that cannot
		/// create children leave the selection alone, but the trees are rebuilt anyway.
		/// </summary>
		private void mitm_New_Item_Click(object sender, System.EventArgs e)
        {
            try
            {
                Sys.GUI.gGUI.DoBeg();
                MenuItem oMi = (MenuItem)sender;
                TreeNode oNode = this.trvProjects.SelectedNode;
                if (oNode == null) return;
                Sys.GUI.cTreeView oC;
                Sys.Base.AObj oAnode;

                oC = (Sys.GUI.cTreeView)trvProjects.Tag;
                oAnode = Sys.GUI.cTreeView.GetNodeByTreeNode(oNode);
                if (oAnode == null) return;

                if (oAnode is Sys.GUI.ICreateChild)
                {
                    m_oBaseObj = ((Sys.GUI.ICreateChild)oAnode).CreateChild(oMi.Text);

                }
                xRebuildAll();
            }
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.Message);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }

		/// <summary>
		/// Creates a library item only when the selected library node's text is exactly "Roof
		/// Drains", passing no kind so the node creates its default child, then selects it and
		/// rebuilds.
		/// </summary>
		private void mmnuLibNew_Click(object sender, System.EventArgs e)
        {
            try
            {
                Sys.GUI.gGUI.DoBeg();
                TreeNode oNode = this.trvLibrary.SelectedNode;
                if (oNode == null) return;
                if ((oNode.Text == "Roof Drains"))
                {
                    Sys.GUI.cTreeView oC;
                    Sys.Base.AObj oAnode;

                    oC = (Sys.GUI.cTreeView)trvLibrary.Tag;
                    oAnode = Sys.GUI.cTreeView.GetNodeByTreeNode(oNode);
                    if (oAnode == null) return;

                    if (oAnode is Sys.GUI.ICreateChild)
                    {
                        m_oBaseObj = ((Sys.GUI.ICreateChild)oAnode).CreateChild(null);
                        xRebuildAll();
                    }
                }
            }
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.Message);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }
		/// <summary>
		/// Plain New: asks the selected node to create its default child, for example a project
		/// under the projects root, and selects it.
		/// </summary>
		private void mmnuPrjElemNew_Click(object sender, System.EventArgs e)
        {
            try
            {
                Sys.GUI.gGUI.DoBeg();
                TreeNode oNode = this.trvProjects.SelectedNode;
                if (oNode == null) return;
                Sys.GUI.cTreeView oC;
                Sys.Base.AObj oAnode;

                oC = (Sys.GUI.cTreeView)trvProjects.Tag;
                oAnode = Sys.GUI.cTreeView.GetNodeByTreeNode(oNode);
                if (oAnode == null) return;

                if (oAnode is Sys.GUI.ICreateChild)
                {
                    m_oBaseObj = ((Sys.GUI.ICreateChild)oAnode).CreateChild(null);
                }
                xRebuildAll();
            }
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.Message);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }

		/// <summary>
		/// Deletes the selected child in one of two modes chosen by which menu item was clicked:
		/// delete with all children, which asks for confirmation first, or delete and move the
		/// children up to the parent. The selection then moves to the parent and the trees are
		/// rebuilt.
		/// </summary>
		private void mmnu_Prj_Delete_Node_Click(object sender, System.EventArgs e)
        {
            try
            {
                Sys.GUI.gGUI.DoBeg();
                if (this.m_oBaseObj == null) return;
                if (m_oBaseObj is Sys.Base.AChild)
                {

                    DialogResult oDr;
                    Sys.Base.AChild oCon = (Sys.Base.AChild)this.m_oBaseObj;
                    if (sender == this.mmnu_Prj_Delete_AllChildren)
                    {
                        oDr = MessageBox.Show("Are you sure you want to delete ALL the children?",
                            "Delete Children", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (oDr == DialogResult.Yes)
                        {
                            oCon.RemoveMe(Sys.Enums.ENodeDeleteMode.eDelteAllChildren);
                        }
                    }
                    else if (sender == this.mmnu_Prj_Delete_MoveChildrenUp)
                    {
                        oCon.RemoveMe(Sys.Enums.ENodeDeleteMode.eMoveChildrenUp);
                    }
                    else
                    {
                        Sys.g.RaiseError("Wrong way of using Event: \"mmnu_Prj_Delete_Node_Click\"");
                    }

                    m_oBaseObj = oCon.oParent;
                    xRebuildAll();
                }
            }
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.Message);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }
		/// <summary>
		/// Deletes a whole project or discharge with all its children. The backing field is
		/// assigned directly to skip the setter's redraw of an object that has just been removed;
		/// xRebuildAll then redraws with the parent selected.
		/// </summary>
		private void mmnuPrjElemDelete_Click(object sender, System.EventArgs e)
        {
            try
            {
                Sys.GUI.gGUI.DoBeg();
                if (m_oBaseObj == null) return;
                if (m_oBaseObj is Prj.cProject)
                {
                    Prj.cProject oPrj;
                    oPrj = (Prj.cProject)m_oBaseObj;
                    oPrj.RemoveMe(Sys.Enums.ENodeDeleteMode.eDelteAllChildren);
                    x_oBaseObj = oPrj.oParent;
                    xRebuildAll();
                    return;
                }
                if (m_oBaseObj is Prj.cDischarge)
                {
                    Prj.cDischarge oDis;
                    oDis = (Prj.cDischarge)m_oBaseObj;
                    oDis.RemoveMe(Sys.Enums.ENodeDeleteMode.eDelteAllChildren);
                    x_oBaseObj = oDis.oParent;
                    xRebuildAll();
                    return;
                }
                Sys.g.AddError("**** INTERNAL ERROR *** Wrong object to delete....");
            }
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.Message);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }

		/// <summary>
		/// Replaces the selected element with a new one of the clicked kind, created under the same
		/// parent at the same index. If the old node had children, the new element's default input
		/// subtree is discarded and the old children are moved under it; the old node is then
		/// removed with move-children-up. An element that does not have a parent is rejected with
		/// an error.
		/// </summary>
		private void mitm_Replace_Item_Click(object sender, System.EventArgs e)
        {
            try
            {
                Sys.GUI.gGUI.DoBeg();

                MenuItem oMi = (MenuItem)sender;
                Sys.Base.ANode oParent = null;
                Sys.Base.AObj oAnode = null;
                Sys.Base.ANode oRemoveAnode = null;
                bool bHasChildren = false;

                TreeNode oNode = this.trvProjects.SelectedNode;
                if (oNode == null) return;
                Sys.GUI.cTreeView oC;


                oC = (Sys.GUI.cTreeView)trvProjects.Tag;
                oAnode = Sys.GUI.cTreeView.GetNodeByTreeNode(oNode);
                if (oAnode == null) return;

                if (oAnode is Sys.Base.ANode)
                {
                    oRemoveAnode = (Sys.Base.ANode)oAnode;
                    bHasChildren = oRemoveAnode.iChildCount > 0;
                    oParent = oRemoveAnode.oParent;
                }
                else if (oAnode is Sys.Base.AChild)
                {
                    oParent = ((Sys.Base.AChild)oAnode).oParent;
                }
                if (oParent == null)
                {
                    Sys.g.AddError("Replaced object must to have Parent");
                    return;

                }
                if (oParent is Sys.GUI.ICreateChild)
                {
                    Sys.Base.AChild oX;
                    oX = ((Sys.GUI.ICreateChild)oParent).CreateChild(oMi.Text);
                    oX.iIndex = oRemoveAnode.iIndex;

                    m_oBaseObj = oX;

                    if (bHasChildren)
                    {
                        // A replacement that is not a piping element cannot take over the
                        // children, so the method stops: the new node stays added next to the old
                        // one, which is kept.
                        if (!(oX is Prj.ABasicPiping))
                        {
                            Sys.g.AddError("Cannot Move Children to replacement node... New Node will be added not replaced...");
                            return;
                        }

                        Prj.ABasicPiping oNodeChild;
                        oNodeChild = (Prj.ABasicPiping)oX;
                        // The new element may come with its own default input subtree; removing it
                        // first leaves room for the moved children.
                        if (oNodeChild.oElem_In != null)
                            oNodeChild.oElem_In.RemoveMe(Sys.Enums.ENodeDeleteMode.eDelteAllChildren);
                        oRemoveAnode.MoveChildren(oNodeChild);
                    }
                    oRemoveAnode.RemoveMe(Sys.Enums.ENodeDeleteMode.eMoveChildrenUp);

                }
                xRebuildAll();
            }
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.Message);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }

		/// <summary>
		/// Inserts an element of the clicked kind between the selected element and its parent: the
		/// new element takes the selected one's place at the same index, its default input is
		/// removed, and the selected element is then hung under it. After the first rebuild, if the
		/// new selection is a junction, its branch is moved to index 0 so the moved element sits on
		/// the other side.
		/// </summary>
		private void mitm_InsertBefore_Item_Click(object sender, System.EventArgs e)
        {
            try
            {
                Sys.GUI.gGUI.DoBeg();
                MenuItem oMi = (MenuItem)sender;
                Prj.ABasicPiping oParent = null;
                Prj.ABasicPiping oMove = null;
                Prj.ABasicPiping oNewO = null;
                Sys.Base.AObj oAnode = null;

                TreeNode oNode = this.trvProjects.SelectedNode;
                if (oNode == null) return;
                Sys.GUI.cTreeView oC;



                oC = (Sys.GUI.cTreeView)trvProjects.Tag;
                oAnode = Sys.GUI.cTreeView.GetNodeByTreeNode(oNode);
                if (oAnode == null) return;


                if (!(oAnode is Prj.ABasicPiping))
                {
                    Sys.g.AddError("Object must be derived from \"Prj.ABasicPiping\"");
                    return;
                }
                oMove = (Prj.ABasicPiping)oAnode;

                // The parent must be a piping element that can create children; otherwise the
                // casts throw and the catch reports the error.
                oParent = (Prj.ABasicPiping)oMove.oParent;

                oNewO = (Prj.ABasicPiping)((Sys.GUI.ICreateChild)oParent).CreateChild(oMi.Text);
                oNewO.iIndex = oMove.iIndex;

                if (oNewO.oElem_In != null) oNewO.oElem_In.RemoveMe(Sys.Enums.ENodeDeleteMode.eDelteAllChildren);

                // Re-parenting the element under the new one is what places the new element
                // upstream of it.
                oMove.oParent = oNewO;
                m_oBaseObj = oNewO;
                xRebuildAll();


                //------------
                // JUNCTION
                //--------------
                oNode = this.trvProjects.SelectedNode;
                if (oNode == null) return;

                oC = (Sys.GUI.cTreeView)trvProjects.Tag;
                oAnode = Sys.GUI.cTreeView.GetNodeByTreeNode(oNode);
                if (oAnode == null) return;



                if (oAnode is Prj.cJunction)
                {
                    if (!(oAnode is Prj.cJunction)) return;

                    Prj.cJunction oJunction;
                    oJunction = (Prj.cJunction)oAnode;

                    Sys.Base.AChild oChild;
                    oChild = oJunction.oBranch;

                    oChild.iIndex = 0;
                }


                xRebuildAll();
            }
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.Message);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }

		/// <summary>
		/// Turns label editing on only for this edit; trvProjects_AfterLabelEdit turns it off again
		/// once the edit ends.
		/// </summary>
		private void mmnuPrjElem_Rename_Click(object sender, System.EventArgs e)
        {
            try
            {
                TreeView oTv = this.trvProjects;
                oTv.LabelEdit = true;
                if (oTv.SelectedNode == null) return;
                oTv.SelectedNode.BeginEdit();
            }
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.Message);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }

		private void mnuitm_File_Exit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

#endregion
#region "Menu Edit Calcualte"

		/// <summary>
		/// Switching between English and metric units redraws both trees and all details, so values
		/// are displayed again in the new units.
		/// </summary>
		private void mitm_Calture_English_Click(object sender, System.EventArgs e)
        {
            try
            {
                Sys.GUI.gGUI.DoBeg();
                Sys.U.gCulture.eCulture = Sys.U.ECulture.eEnglish;
                this.xRebuildAll();
            }
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.Message);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }

		private void mitm_Calture_Metric_Click(object sender, System.EventArgs e)
        {
            try
            {
                Sys.GUI.gGUI.DoBeg();
                Sys.U.gCulture.eCulture = Sys.U.ECulture.eMetric;
                this.xRebuildAll();
            }
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.Message);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }

        }

#endregion
#region "Menu File"

		/// <summary>
		/// Saves the current project to an XML file chosen by the user, remembers the path in the
		/// registry as the recent project, and refreshes the Load Recent Project caption. Without a
		/// current project nothing happens.
		/// </summary>
		private void mnuitm_File_SaveAll_Click(object sender, System.EventArgs e)
        {
            try
            {
                Sys.GUI.gGUI.DoBeg();
                if (oCurProject == null) return;
                dlg_SaveFile.InitialDirectory = oCurProject.sPath;
                dlg_SaveFile.Filter = "(*.xml)|*.xml";
                dlg_SaveFile.FilterIndex = 1;
                DialogResult oResult = dlg_SaveFile.ShowDialog();
                if (oResult == DialogResult.OK)
                {
                    string sFile;
                    sFile = dlg_SaveFile.FileName;
                    oCurProject.SaveAll(sFile);
                    Sys.g.ToWindowsRegistry(Prj.cProject.WINDOWS_REGISTRY_FOLDER, Prj.cProject.WINDOWS_REGISTRY_KEY_RECENT_PROJECT_PATH, sFile);
                    xxRefreshMenuLoadRecentProject();
                }
            }
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.Message);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }

		/// <summary>
		/// Loads a project from an XML file, starting in the current project's folder when there is
		/// one; assigning the result to oCurProject makes the loaded project the selection. The
		/// trees are rebuilt even if the dialog is cancelled.
		/// </summary>
		private void mnuitm_File_LoadAll_Click(object sender, System.EventArgs e)
        {
            try
            {
                Sys.GUI.gGUI.DoBeg();
                if (oCurProject != null)
                {
                    dlg_LoadFile.InitialDirectory = oCurProject.sPath;
                }
                dlg_LoadFile.Filter = "(*.xml)|*.xml";
                dlg_LoadFile.FilterIndex = 1;
                DialogResult oResult = dlg_LoadFile.ShowDialog();
                if (oResult == DialogResult.OK)
                {
                    string sPath = dlg_LoadFile.FileName;
                    oCurProject = Prj.cProject.LoadAll(sPath);
                }
                xRebuildAll();
            }
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.Message);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }

		/// <summary>
		/// Progress callback hooked onto the zip-code library while it is written to the database;
		/// each Refresh repaints the label at once, because the save blocks the window's thread.
		/// </summary>
		private void FProgressBar_For_ZipCode(object zoSender, int ziCount , Sys.U.EProgressStatus zEProgressStatus)
		{
			switch (zEProgressStatus)
			{
				case Sys.U.EProgressStatus.eStart :
					labPropertyStatus.Text = "Saving Zip Code is Started...";
					labPropertyStatus.Refresh();
					break ; 
				case Sys.U.EProgressStatus.eInProgress :
					labPropertyStatus.Text = ziCount.ToString() + " Zip Code have been saved";
					labPropertyStatus.Refresh();
					break ;
				case Sys.U.EProgressStatus.eFinished :
					labPropertyStatus.Text = "Saving Zip Code is finished...";
					labPropertyStatus.Refresh();
					break ;
				
			}
		}

        /// <summary>
        /// Saves the library into the database.
        /// </summary>
        private void mnuSavInDb_Click(object zoSender, EventArgs e)
        {
            try
            {
                Sys.GUI.gGUI.DoBeg();
                Sys.SQL.SqlDb oDb;
                oDb = Lib.cLibrary.oSqlDb;
                labPropertyStatus.BackColor = Color.White;
                labPropertyStatus.Text = "Checking DB Connection ...";
                // Refresh plus a 500 ms pause lets the "Checking" text appear before the blocking
                // connection test starts.
                this.Refresh();
                System.Threading.Thread.Sleep(500);
                Exception oEx;
                if (oDb.TestConnection(oDb.sConnectString, out oEx) == true)
                {
                    labPropertyStatus.BackColor = Color.White;
                    labPropertyStatus.Text = "Saving Library in DB...";
                    try
                    {
                        // The callback is attached before UpdateDB, so the zip-code part of the
                        // save reports its progress in the status label.
                        Lib.cZipCode.oRoot.m_FProgressBar = new Sys.U.FProgressBar(this.FProgressBar_For_ZipCode);
                        Lib.cLibrary.UpdateDB(oDb, Sys.Enums.EErrRule.eAddError);
                        labPropertyStatus.BackColor = Color.LightGreen;
                        labPropertyStatus.Text = "Library is saved in DB";
                    }
                    catch (Exception errEx)
                    {
                        // The inner catch keeps a failed save visible in red on the status label
                        // and logs it; the outer catch handles failures before the connection
                        // test.
                        labPropertyStatus.BackColor = Color.Red;
                        labPropertyStatus.Text = "Saving Library to DB failed";
                        Sys.g.AddError("Saving Library to DB failed.. Raw Reason" + errEx.ToString());
                    }
                }
                else
                {
                    labPropertyStatus.BackColor = Color.Red;
                    labPropertyStatus.Text = "Connection to DB failed... Raw Reason" + oEx.ToString();
                    Sys.g.AddError("Connection to DB failed... Raw Reason" + oEx.ToString());
                }
            }
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.Message);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }

        /// <summary>
        /// Loads the library from the database.
        /// </summary>
        private void mnuLoadFromDb_Click(object zoSender, EventArgs e)
        {
            try
            {
                Sys.GUI.gGUI.DoBeg();
                Sys.SQL.SqlDb oDb;
                oDb = Lib.cLibrary.oSqlDb;
                labPropertyStatus.BackColor = Color.White;
                labPropertyStatus.Text = "Checking DB Connection ...";
                this.Refresh();
                System.Threading.Thread.Sleep(500);
                Exception oEx;
                if (oDb.TestConnection(oDb.sConnectString, out oEx) == true)
                {
                    labPropertyStatus.BackColor = Color.White;
                    labPropertyStatus.Text = "Loading Library from DB...";
                    try
                    {
                        // After a successful load the status stays green for half a second, and
                        // then both trees are rebuilt from the new library contents.
                        Lib.cLibrary.LoadFromDB(oDb, Sys.Enums.EErrRule.eAddError);
                        labPropertyStatus.BackColor = Color.LightGreen;
                        labPropertyStatus.Text = "Library is loaded from DB";
                        this.Refresh();
                        System.Threading.Thread.Sleep(500);

                        xRebuildAll();
                        labPropertyStatus.BackColor = Color.LightGreen;
                        labPropertyStatus.Text = "Library loaded from DB";
                    }
                    catch (Exception errEx)
                    {
                        labPropertyStatus.BackColor = Color.Red;
                        labPropertyStatus.Text = "Loading Library from DB failed";
                        Sys.g.AddError("Loading Library from DB failed.. Raw Reason" + errEx.ToString());
                    }
                }
                else
                {
                    labPropertyStatus.BackColor = Color.Red;
                    labPropertyStatus.Text = "Connection to DB failed... Raw Reason" + oEx.ToString();
                    Sys.g.AddError("Connection to DB failed... Raw Reason" + oEx.ToString());
                }
            }
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.Message);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }
        #endregion
#region "Menu Error"

		/// <summary>
		/// Checks only the selected piping element. Clearing the global error list first means the
		/// Errors tab then shows just this element's problems.
		/// </summary>
		private void mmnuPrjElem_Check_Click(object sender, System.EventArgs e)
        {
            try
            {
                Sys.GUI.gGUI.DoBeg();
                Prj.ABasicPiping oPipe;
                if (m_oBaseObj == null) return;
                if (m_oBaseObj is Prj.ABasicPiping)
                {
                    oPipe = (Prj.ABasicPiping)m_oBaseObj;
                    Sys.AError.oErrList.ClearAll();
                    oPipe.CheckAll(Sys.Enums.EErrRule.eAddError);
                    this.xxRefreshAllErrorList();
                }
            }
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.Message);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }

		/// <summary>
		/// Empties the global error list, then rebuilds the list view from it, leaving no rows and
		/// the no-error icon.
		/// </summary>
		private void mnuitmErrList_ClearAll_Click(object sender, System.EventArgs e)
        {
            try
            {
                Sys.GUI.gGUI.DoBeg();
                Sys.AError.oErrList.ClearAll();
                this.xxRefreshAllErrorList();
            }
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.Message);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }

		private void mnuitmErrList_RefreshAll_Click(object sender, System.EventArgs e)
        {
            try
            {
                Sys.GUI.gGUI.DoBeg();
                this.xxRefreshAllErrorList();
            }
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.Message);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }

		/// <summary>
		/// Collects the message of each selected error row, one per line, into a details window;
		/// with no selection nothing opens. Exceptions are logged through Sys.g.AddError rather
		/// than shown.
		/// </summary>
		private void mnuitmErrList_ShowDetails_Click(object sender, System.EventArgs e)
        {
            try
            {
                string sErrorMsg = "";
                if (lvErrors.SelectedItems.Count > 0)
                {
                    foreach (ListViewItem oItem in this.lvErrors.SelectedItems)
                    {
                        Sys.cLogItem oLogItem = (Sys.cLogItem)oItem.Tag;
                        sErrorMsg += oLogItem.sMsg + "\n";

                    }
                    Sys.GUI.frmDetails oForm = new Sys.GUI.frmDetails(sErrorMsg);
                    oForm.Show();
                }
            }
            catch (Exception oEx)
            {
                Sys.g.AddError(oEx);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }

        /// <summary>
        /// Double-clicking an error row opens the same details window as Show Details.
        /// </summary>
        private void lvErrors_DoubleClick(object sender, System.EventArgs e)
        {
            try
            {
                string sErrorMsg = "";
                if (lvErrors.SelectedItems.Count > 0)
                {
                    foreach (ListViewItem oItem in this.lvErrors.SelectedItems)
                    {
                        Sys.cLogItem oLogItem = (Sys.cLogItem)oItem.Tag;
                        sErrorMsg += oLogItem.sMsg + "\n";

                    }
                    Sys.GUI.frmDetails oForm = new Sys.GUI.frmDetails(sErrorMsg);
                    oForm.Show();
                }
            }
            catch (Exception oEx)
            {
                Sys.g.AddError(oEx);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }
#endregion

        /// <summary>
        /// Sets the selected pipe to vertical and redraws the details, so the Configuration panel
        /// switches to the vertical pipe properties. Non-pipe selections are ignored; the
        /// horizontal and slope handlers below work the same way.
        /// </summary>
        private void mnuPipeOrientation_Y_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (!(x_oBaseObj is Prj.cPipe)) return;
                Prj.cPipe oPipe = (Prj.cPipe)x_oBaseObj;

                oPipe.eOrientation = Sys.Enums.EOrientation.eVertical;
                this.xxShowDetails();
            }
            catch (Exception oEx)
            {
                Sys.g.AddError(oEx);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }

        private void mnuPipeOrientation_X_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (!(x_oBaseObj is Prj.cPipe)) return;
                Prj.cPipe oPipe = (Prj.cPipe)x_oBaseObj;

                oPipe.eOrientation = Sys.Enums.EOrientation.eHorizontal;
                this.xxShowDetails();
            }
            catch (Exception oEx)
            {
                Sys.g.AddError(oEx);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }

        private void mnuPipeOrientation_XY_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (!(x_oBaseObj is Prj.cPipe)) return;
                Prj.cPipe oPipe = (Prj.cPipe)x_oBaseObj;

                oPipe.eOrientation = Sys.Enums.EOrientation.eSlope;
                this.xxShowDetails();
            }
            catch (Exception oEx)
            {
                Sys.g.AddError(oEx);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }

         
		/// <summary>
		/// Loads the project whose path the registry remembers, selects it, rebuilds the trees,
		/// runs the calculation behind the wait dialog and then refreshes. Failures during the GUI
		/// steps are only logged; a failure to load turns the status label red.
		/// </summary>
		private void mnuitm_LoadRecentProject_Click(object sender, System.EventArgs eventArgs)
		{
			string sLastLoadedProjectPath = "";
			try
			{
				Sys.GUI.gGUI.DoBeg();
				sLastLoadedProjectPath =
					Sys.g.FromWindowsRegistry(Prj.cProject.WINDOWS_REGISTRY_FOLDER, Prj.cProject.WINDOWS_REGISTRY_KEY_RECENT_PROJECT_PATH, "");

				if (sLastLoadedProjectPath == null) return;

				oCurProject = Prj.cProject.LoadAll(sLastLoadedProjectPath);
				try
				{
					xRebuildAll();
					System.Threading.Thread oT;
					oT = new System.Threading.Thread(new ThreadStart(this.Asyn_CalculateAll));
					oT.Start();
					frmWaitCalculation oFrmCalcuation = new frmWaitCalculation();
					oFrmCalcuation.m_Thread = oT;
					oFrmCalcuation.ShowDialog();
					xRefreshAll();
				}
				catch (Exception oEx1)
				{
					Sys.g.AddError("Error during GUI Rebuild" + oEx1.ToString());
				}
			}
			catch (Exception oEx)
			{
				Sys.GUI.gGUI.DoHandleErr(oEx.ToString());
				
				labPropertyStatus.Text = String.Format("Load recent project \"{0}\" failed",
					Sys.gU.ObjToStr(sLastLoadedProjectPath));
				labPropertyStatus.BackColor = Sys.GUI.gColor.LightRed;
				labPropertyStatus.Refresh();
			}
			finally
			{
				Sys.GUI.gGUI.DoEnd();

				// This also cancels the pending startup database load if the timer has not ticked
				// yet.
				tmrDbLoad.Enabled = false;
			}

		}


#region "Double clicked"
		/// <summary>
		/// Double-clicking a node in either tree expands its whole subtree.
		/// </summary>
		private void trv_DoubleClick(object sender, System.EventArgs eventArgs)
		{
			try
			{
				Sys.GUI.gGUI.DoBeg();
				TreeView oTV = (TreeView)sender;
				 TreeNode oNode = oTV.SelectedNode;
                if (oNode == null) return;
                oNode.ExpandAll();
				
			}
			catch (Exception oEx)
			{
				Sys.GUI.gGUI.DoHandleErr(oEx.Message);
			}
			finally
			{
				Sys.GUI.gGUI.DoEnd();
			}
		}

		/// <summary>
		/// Opens the error log of the selected element in a details window; selections that are not
		/// a Prj.ABase are ignored.
		/// </summary>
		private void cmdStatusDetails_Click(object sender, System.EventArgs eventArgs)
		{
			try
			{
				if (!(m_oBaseObj is Prj.ABase))	return;
				
				Prj.ABase oCp = (Prj.ABase)m_oBaseObj;				
				Sys.GUI.frmDetails oForm = new Sys.GUI.frmDetails(oCp.sErrorLog);
				oForm.Show();
			}
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.Message);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
		}

		/// <summary>
		/// Rebuilds the details whenever the user switches right-hand tabs, which is what fills the
		/// Imbalance tab when it becomes visible.
		/// </summary>
		private void tabs_Right_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				xxShowDetails();
			}
			catch (Exception oEx)
			{
				Sys.GUI.gGUI.DoHandleErr(oEx.Message);
			}
			finally
			{
				Sys.GUI.gGUI.DoEnd();
			}
		}
		/// <summary>
		/// Opens the current project's error log in a details window; without a current project
		/// nothing happens.
		/// </summary>
		private void cmdProjectStatus_Click(object sender, System.EventArgs eventArgs)
		{
			try
			{
				if (oCurProject == null)
					return;

				Prj.cProject oCp = oCurProject;
				Sys.GUI.frmDetails oForm = new Sys.GUI.frmDetails(oCp.sErrorLog);
				oForm.Show();
			}
			catch (Exception oEx)
			{
				Sys.GUI.gGUI.DoHandleErr(oEx.Message);
			}
			finally
			{
				Sys.GUI.gGUI.DoEnd();
			}
		}

		/// <summary>
		/// Restores the object remembered in the newly selected tab's Tag through the setter, which
		/// redraws the details. A tab that has never had a selection keeps the current one. Opening
		/// the Library tab also re-checks the whole library.
		/// </summary>
		private void tabs_Left_SelectedIndexChanged(object sender, System.EventArgs eventArgs)
        {
            try
            {
                Sys.Base.AObj oF;
                oF = (Sys.Base.AObj)tabs_Left.SelectedTab.Tag;
                if (oF == null) return;
                m_oBaseObj = oF;
                if (tabs_Left.SelectedTab == tabLibrary)
                {
                    Lib.cLibrary.CheckAll(Sys.Enums.EErrRule.eAddError);
                }
            }
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.Message);
            }
            finally
            {
                Sys.GUI.gGUI.DoEnd();
            }
        }
#endregion

		/// <summary>
		/// Imports US states from an Access .mdb file through OLE DB: each row finds or creates a
		/// state by its full name and sets its short name and capital. The finally block rebuilds
		/// the GUI in any case, with its own catch so that a failed rebuild is only logged.
		/// </summary>
		private void mnitmPortState_Click(object sender, System.EventArgs e)
		{
			try 
			{
				Sys.GUI.gGUI.DoBeg();
				if ( this.dlg_OpenAssessDb.InitialDirectory != null)
				{
              this.dlg_OpenAssessDb.InitialDirectory = Application.ExecutablePath ;
				}
			
				this.dlg_OpenAssessDb.Filter = "(*.mdb)|*.mdb";
                this.dlg_OpenAssessDb.FilterIndex = 1;

				DialogResult odr = this.dlg_OpenAssessDb.ShowDialog();
               if (odr != DialogResult.OK ) return ;

               

				string sPath      = this.dlg_OpenAssessDb.FileName;
				this.labPropertyStatus.BackColor = Color.Green;
				this.labPropertyStatus.Text = "Loading Zips from Access DB...";
				// The OLE DB connection string is built from the chosen file path.
				string connectString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + sPath;

				Sys.SQL.SqlDb oDb = new Sys.SQL.SqlDb(Sys.SQL.ESql.eOleDb, connectString);

				string sSql = "select [StateAbr], State, CapitalCity from TableOfStates";
				System.Data.OleDb.OleDbDataReader oDataReader = oDb.ExecOleDbDataReader(connectString, sSql);

				while (oDataReader.Read())
				{
					 // Concatenating with "" turns each field into a string; a DBNull field
					 // becomes "".
					 string sShortName = oDataReader.GetValue(0) + "";
					 string sFullName  = oDataReader.GetValue(1) + "";
					 string sCapital  =  oDataReader.GetValue(2) + "";

					 Lib.cStateUSA oLibItem = Lib.cStateUSA.FindOrCreateNew(sFullName);
					 oLibItem.sShortName = sShortName ; 
					 oLibItem.sCapital = sCapital ;

				
				}
				   
				labPropertyStatus.BackColor = Color.LightGreen;
				labPropertyStatus.Text = "States are ported from Access DB";
				xRebuildAll();
				
			}
			catch (Exception oEx)
			{
				Sys.GUI.gGUI.DoHandleErr(oEx.ToString());
			}
            finally
            {
                try
                {
                    xRebuildAll();

                }
                catch (System.Exception errEx)
                {
                    Sys.g.AddError("Error during GUI Rebuild" + errEx.ToString() );
                }
                Sys.GUI.gGUI.DoEnd();
            }
		}

		/// <summary>
		/// Imports zip codes from an Access .mdb file: each row finds or creates a zip code, links
		/// it to a state found or created by its short name, and stores the city and coordinates as
		/// text. The status label is updated every 500 rows, so 1250 rows show counts of 500 and
		/// 1000 before the final message.
		/// </summary>
		private void mnitmPortZip_Click(object sender, System.EventArgs e)
		{
			try 
			{
				if ( this.dlg_OpenAssessDb.InitialDirectory != null)
				{
					this.dlg_OpenAssessDb.InitialDirectory = Application.ExecutablePath ;
				}
			
				this.dlg_OpenAssessDb.Filter = "(*.mdb)|*.mdb";
                this.dlg_OpenAssessDb.FilterIndex = 1;

				DialogResult odr = this.dlg_OpenAssessDb.ShowDialog();
               if (odr != DialogResult.OK ) return ;

               

				string sPath      = this.dlg_OpenAssessDb.FileName;
				this.labPropertyStatus.BackColor = Color.Green;
				this.labPropertyStatus.Text = "Loading Zips from Access DB ...";
				string connectString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + sPath;

				Sys.SQL.SqlDb oDb = new Sys.SQL.SqlDb(Sys.SQL.ESql.eOleDb, connectString);

				string sSql = "select [ZIP_CODE], State, City, Latitude, Longitude  from TableOfZips";
				System.Data.OleDb.OleDbDataReader oDataReader = oDb.ExecOleDbDataReader(connectString, sSql);
				int iCount = 0;
				int iMod = 0;
				while (oDataReader.Read())
				{
					iCount++;
					iMod++;
					string sZip = oDataReader.GetValue(0) + "";
					string sState  = oDataReader.GetValue(1) + "";
					string sCity  =  oDataReader.GetValue(2) + "";
					string sLatitude  =  oDataReader.GetValue(3) + "";
					string sLongitude  =  oDataReader.GetValue(4) + "";
 
					Lib.cZipCode oLibItem = Lib.cZipCode.FindOrCreateNew(sZip);
					oLibItem.oStateUSA = Lib.cStateUSA.FindOrCreateNew_ByShortName(sState);
					oLibItem.sCity = sCity  ;
					oLibItem.sLatitude = sLatitude  ;
					oLibItem.sLongitude = sLongitude  ;

					if (iMod == 500)
					{
						
						this.labPropertyStatus.Text = "Loading Zips... Count =" + iCount.ToString();
						this.labPropertyStatus.Refresh();

						iMod = 0 ;
					}
				
				}
				labPropertyStatus.Text = "Zip Codes are ported from Access DB";
				labPropertyStatus.BackColor = Sys.GUI.gColor.LightGreen;

			}
			catch (Exception oEx)
			{
				labPropertyStatus.BackColor = Sys.GUI.gColor.LightRed;
				labPropertyStatus.Text = "Loading Zips from Access DB failed";
				Sys.GUI.gGUI.DoHandleErr(oEx.ToString());
			}
            finally
            {
                try
                {
                    xRebuildAll();

                }
                catch (System.Exception errEx)
                {
                    Sys.g.AddError("Error during GUI Rebuild" + errEx.ToString() );
                }
                Sys.GUI.gGUI.DoEnd();
            }
		}

		/// <summary>
		/// Imports water density and viscosity by temperature from an Access .mdb file. Both
		/// libraries are keyed by the same converted temperature. double.Parse uses the current
		/// culture and throws on an empty or malformed value, which ends the import at that row
		/// through the outer catch.
		/// </summary>
		private void mnitmPortWaterData_Click(object sender, System.EventArgs e)
		{
			try 
			{

				Sys.GUI.gGUI.DoBeg();
				if ( this.dlg_OpenAssessDb.InitialDirectory != null)
				{
					this.dlg_OpenAssessDb.InitialDirectory = Application.ExecutablePath ;
				}
			
				this.dlg_OpenAssessDb.Filter = "(*.mdb)|*.mdb";
                this.dlg_OpenAssessDb.FilterIndex = 1;

				DialogResult odr = this.dlg_OpenAssessDb.ShowDialog();
               if (odr != DialogResult.OK ) return ;

               

				string sPath      = this.dlg_OpenAssessDb.FileName;
				this.labPropertyStatus.BackColor = Color.Green;
				this.labPropertyStatus.Text = "Loading Water Data from Access DB ...";
				string connectString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + sPath;

				Sys.SQL.SqlDb oDb = new Sys.SQL.SqlDb(Sys.SQL.ESql.eOleDb, connectString);

				string sSql = "select [Temp (R)], [Density (lb/cf)], [Viscosity (ft2/s)] from [Water]";
				System.Data.OleDb.OleDbDataReader oDataReader = oDb.ExecOleDbDataReader(connectString, sSql);

				while (oDataReader.Read())
				{
					 string sTemp = oDataReader.GetValue(0) + "" ;
					 string sDensity = oDataReader.GetValue(1) + "" ;
					 string sViscosity = oDataReader.GetValue(2) + "" ;

					 double rTemp = 0.0 ;
					 double rDensity = 0.0 ;
					 double rViscosity = 0.0;

					 // Subtracting 459.69 moves the column's Rankine reading onto the Fahrenheit
					 // scale, so 519.69 becomes 60.0.
					 rTemp = double.Parse(sTemp) -459.69;
					 rDensity = double.Parse(sDensity);
					 rViscosity = double.Parse(sViscosity);

					 Lib.cWaterDensity oDensityLibItem = Lib.cWaterDensity.FindOrCreateNew(rTemp);
					 Lib.cWaterViscosity oViscosityLibItem = Lib.cWaterViscosity.FindOrCreateNew(rTemp)     ;

					 oDensityLibItem.rDensity = rDensity ; 
					 oViscosityLibItem.rViscosity = rViscosity ;
				}
				   
				labPropertyStatus.BackColor = Color.LightGreen;
				labPropertyStatus.Text = "States are ported from Access DB";
				
			}
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.ToString());
            }
            finally
            {
                try
                {
                    xRebuildAll();

                }
                catch (System.Exception errEx)
                {
                    Sys.g.AddError("Error during GUI Rebuild" + errEx.ToString() );
                }
                Sys.GUI.gGUI.DoEnd();
            }           
		}

		/// <summary>
		/// Empties the water density and water viscosity tables in the library database, then
		/// rebuilds the trees.
		/// </summary>
		private void m_ClearDB_WaterData_Click(object sender, System.EventArgs e)
		{
			try 
			{
				Sys.GUI.gGUI.DoBeg();

				Sys.SQL.SqlDb oDb = Lib.cLibrary.oSqlDb;										
				String sSql = "truncate table Enum_Water_Density";
				String sSql1 = "truncate table Enum_Water_Viscosity";
				oDb.ExecNonQuery(sSql, true);
                oDb.ExecNonQuery(sSql1, true);
			}
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.ToString());
            }
            finally
            {
                try
                {
                    xRebuildAll();

                }
                catch (System.Exception errEx)
                {
                    Sys.g.AddError("Error during GUI Rebuild" + errEx.ToString() );
                }
                Sys.GUI.gGUI.DoEnd();
            }           
		}

		/// <summary>
		/// Empties the project location table in the library database, then rebuilds the trees.
		/// </summary>
		private void m_ClearDB_ZipCodes_Click(object sender, System.EventArgs e)
		{
			try 
			{
				Sys.GUI.gGUI.DoBeg();

				Sys.SQL.SqlDb oDb = Lib.cLibrary.oSqlDb;										
				String sSql = "truncate table  Dim_ProjectLocation";
				oDb.ExecNonQuery(sSql, true);
			}
			catch (Exception oEx)
			{
				Sys.GUI.gGUI.DoHandleErr(oEx.ToString());
			}
            finally
            {
                try
                {
                    xRebuildAll();

                }
                catch (System.Exception errEx)
                {
                    Sys.g.AddError("Error during GUI Rebuild" + errEx.ToString() );
                }
                Sys.GUI.gGUI.DoEnd();
            }           
		}

		/// <summary>
		/// Empties the state table in the library database, then rebuilds the trees.
		/// </summary>
		private void mitm_ClearDB_States_Click(object sender, System.EventArgs e)
		{
			try 
			{
				Sys.GUI.gGUI.DoBeg();

				Sys.SQL.SqlDb oDb = Lib.cLibrary.oSqlDb;										
				String sSql = "truncate table  Dim_State";
				oDb.ExecNonQuery(sSql, true);
			}
            catch (Exception oEx)
            {
                Sys.GUI.gGUI.DoHandleErr(oEx.ToString());
            }
            finally
            {
                try
                {
                    xRebuildAll();

                }
                catch (System.Exception errEx)
                {
                    Sys.g.AddError("Error during GUI Rebuild" + errEx.ToString() );
                }
                Sys.GUI.gGUI.DoEnd();
            }
		}

		/// <summary>
		/// One-shot startup load of the library from the database. It turns the timer off first,
		/// shows green status text while loading, then reports the result and rebuilds both trees
		/// in the finally block.
		/// </summary>
		private void tmrDbLoad_Tick(object sender, System.EventArgs e)
		{
			try 
			{
				Sys.GUI.gGUI.DoBeg();
				tmrDbLoad.Enabled = false ;
				
				
				this.labPropertyStatus.Text = "Loading data from DB...";
				this.labPropertyStatus.BackColor = Color.Green;
				this.Refresh () ;
				xxLoadFromDB () ;
				this.labPropertyStatus.Text = "DB is Loaded";
				this.labPropertyStatus.BackColor = Sys.GUI.gColor.LightGreen;
				this.labPropertyStatus.Refresh ();
				this.Refresh () ;
			}
			catch (Exception oEx)
			{
                Sys.GUI.gGUI.DoHandleErr(oEx.ToString());
				this.labPropertyStatus.Text = "Load data from DB failed";
				this.labPropertyStatus.BackColor = Sys.GUI.gColor.LightRed;
				this.labPropertyStatus.Refresh ();
			}
			finally
			{
			try
			{
				xRebuildAll();

			}
			catch (System.Exception errEx)
			{
				Sys.g.AddError("Error during GUI Rebuild" + errEx.ToString() );
			}
			Sys.GUI.gGUI.DoEnd();
			tmrDbLoad.Enabled = false ;
			this.Refresh () ;
			}           
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Entry point. The library, the projects and the types are initialised in that order
			// before the window is created. ErrMsg records the step being run, so a throw from
			// Prj.cProject.InitAll shows a box titled "Prj.cProject.InitAll Error Trap".
			try 
			{
				string ErrMsg = "Main" ;
				try 
				{
					// Turning off the cross-thread check lets the calculation thread touch
					// controls without WinForms raising InvalidOperationException.
					System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;

					try 
					{
						ErrMsg = "Lib.cLibrary.InitAll" ;
						Lib.cLibrary.InitAll();
						ErrMsg = "Prj.cProject.InitAll" ;
						Prj.cProject.InitAll();
						ErrMsg = "A.cType.InitAll" ;
						A.cType.InitAll();

						try
						{
							// An exception that escapes the message loop ends up here: a warning
							// box is shown and the application then exits.
							Application.Run(new frmMain());
						}
						catch (System.Exception)
						{
							MessageBox.Show("Unhandled exception within Main Application after initialization." ,
								"Error Trap", MessageBoxButtons.OKCancel,MessageBoxIcon.Warning);
						}
					}
					catch (System.Exception ex)
					{
						MessageBox.Show("Unhandled exception during initialization. Message = " + ex.Message,
							ErrMsg + " Error Trap", MessageBoxButtons.OKCancel,MessageBoxIcon.Warning);
					}
				}
				catch (System.Exception ex)
				{
					MessageBox.Show("Unhandled exception during initialization. Message = " + ex.Message,
						ErrMsg + " Error Trap", MessageBoxButtons.OKCancel,MessageBoxIcon.Warning);
				}
			}

			catch (System.Exception)
			{
				MessageBox.Show("Unhandled exception. Primary error!" , "Primary Error!",
                                               MessageBoxButtons.OKCancel,MessageBoxIcon.Warning);
			}
		}


        /// <summary>
        /// After the modal About dialog closes, the visible tree and the details are refreshed.
        /// </summary>
        private void mnitm_About_Click(object sender, EventArgs e)
        {
            frmAbout oFrmAbout = new frmAbout();
            oFrmAbout.ShowDialog();
            this.xRefreshAll();
        }

        private void mnu_Help_UsersGuide_Click(object sender, EventArgs e)
        {
            String sPath;
            sPath = "/support/UsersGuide.pdf" ;
			// The shell opens this path with the program associated with PDF files; a path
			// starting with "/" refers to the root of the current drive.
			System.Diagnostics.Process.Start ( sPath );
        }

        private void mnu_Help_SOLRITRAWebsite_Click(object sender, EventArgs e)
        {
            string sPath;
            sPath = "http://www.vendor.example";
            // Opening a web address through the shell launches the default browser.
            System.Diagnostics.Process.Start(sPath);
        }

        private void mnu_Help_GetLatestComponents_Click(object sender, EventArgs e)
        {
            string sPath;
            sPath = "http://www.vendor.example/Products/Latest/latest.php";
            System.Diagnostics.Process.Start(sPath);
        }
    }
}
