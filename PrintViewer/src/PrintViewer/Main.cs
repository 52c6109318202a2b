/*
 * Builds the main window with a printers list and an info list side by side above a jobs list, a
 * toolbar on top and a status bar below, and hands each control event to one of five wrapper
 * objects that hold the actual logic. The constructor creates the wrappers after
 * InitializeComponent, so they receive controls that already exist. Main_Load restores the saved
 * size and splitter positions, then loads each wrapper inside its own try/catch, so one failure is
 * logged without stopping the rest. Closing takes two passes: the first FormClosing cancels, tells
 * every wrapper to stop and starts a 100 ms timer that polls Busy and calls Close again; the
 * second pass saves the window geometry and lets the form close.
 */
using System.Windows.Forms;
using System.Resources;

namespace PrintViewer
{
	/// <summary>
	/// Initial start up form and everything controlled at top level.
	/// </summary>
	public class Main : System.Windows.Forms.Form
	{
		/// <summary>
		/// Owns the two context menus, which are constructed with this container, and is disposed
		/// with the form in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;

		// *** GUI stuff ***
		// Class objects to handle different sections of window
		public StatusbarWrapper statusbar;
		/// <summary>
		/// Constructed in the order toolbar, statusbar, info, printers, jobs, and Main_Load loads
		/// them in that same order; every one is asked for Busy() while the window closes.
		/// </summary>
		public ToolbarWrapper toolbar;
		public PrintersWrapper printers;
		public JobsWrapper jobs;
		public InfoWrapper info;

		// List views (or at least part of the list view)
		private System.Windows.Forms.ListView PrintersList;									// Printers list control
		private System.Windows.Forms.StatusStrip statusStrip;								// Status bar control
		private System.Windows.Forms.ContextMenuStrip jobPopupMenu;							// Job right click menu
		private System.Windows.Forms.ContextMenuStrip printerPopupMenu;						// Printer right click menu
		private System.Windows.Forms.ToolStripMenuItem resumeToolStripMenuItem;				// Printer resume menu item
		private System.Windows.Forms.ToolStripMenuItem pauseToolStripMenuItem;				// Printer pause menu item
		private System.Windows.Forms.ToolStripMenuItem cancelAllDocumentsToolStripMenuItem;	// Printer delete all documents menu item
		private System.Windows.Forms.ToolStripMenuItem refreshToolStripMenuItem;			// Printer refresh menu item
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;				// Separator in printers menu
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;				// Separator in printers menu
		private System.Windows.Forms.ToolStripMenuItem viewJobToolStripMenuItem;  			// View menu item
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;				// Separator in jobs menu
		private System.Windows.Forms.ToolStripMenuItem resumeJobToolStripMenuItem;			// Resume job menu item
		private System.Windows.Forms.ToolStripMenuItem pauseJobToolStripMenuItem;			// Pause job menu item
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;				// Separator in jobs menu
		private System.Windows.Forms.ToolStripMenuItem renameJobToolStripMenuItem;			// Rename job menu item
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;				// Separator in jobs menu
		private System.Windows.Forms.ToolStripMenuItem refreshJobToolStripMenuItem;			// Refresh job menu item
		/// <summary>
		/// Declared as the custom JobsListView type rather than a plain ListView, so designer edits
		/// must keep that type.
		/// </summary>
		private JobsListView JobsList;														// Jobs list control
		private System.Windows.Forms.ListView infoList;										// Info list control
		private System.Windows.Forms.ToolStripStatusLabel StripStatusLabel1;				// Left side of status bar
		private System.Windows.Forms.ToolStripProgressBar StripProgressBar1;				// Right side of status bar

		private System.Windows.Forms.ToolStripMenuItem copyJobToolStripMenuItem;			// Copy job menu item
		private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;				// Copy a printer
		private System.Windows.Forms.ToolStripMenuItem cancelJobToolStripMenuItem;			// Cancel job menu item
		private System.Windows.Forms.SplitContainer splitContainer1;						// Splitter between printer list and info list
		private System.Windows.Forms.SplitContainer splitContainer2;						// Splitter between top and bottom portions of form
		private System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem;				// Rename printer menu item
		private System.Windows.Forms.ToolStripMenuItem toolStripPositionMenuItem;			// Reorder job
		/// <summary>
		/// Filled by jobs.PopulatePositions each time the job popup opens; closing its drop-down
		/// shows a dialog and makes no change to the job.
		/// </summary>
		private System.Windows.Forms.ToolStripComboBox positionToolStripComboBox;			// Reorder job combo box

		// Tool menu items
		private System.Windows.Forms.ToolStripButton toolStripResume;						// Button to resume
		private System.Windows.Forms.ToolStripButton toolStripPause;						// Button to pause
		private System.Windows.Forms.ToolStripButton toolStripView;							// Button to view document
		private System.Windows.Forms.ToolStripButton toolStripCopy;							// Button to copy job
		private System.Windows.Forms.ToolStripButton toolStripCancel;						// Button to cancel job
		private System.Windows.Forms.ToolStripDropDownButton toolStripHelp;					// Help menu for some options
		private System.Windows.Forms.ToolStripMenuItem guideToolStripHelp;					// User guide menu
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;				// Separator in tools
		private System.Windows.Forms.ToolStripMenuItem checkUpdatesToolStripMenuItem;      	// Menu item to check for updates
		private System.Windows.Forms.ToolStripMenuItem supportToolStripMenuItem;      			// Menu item to check for contact support
		private System.Windows.Forms.ToolStripMenuItem visitEldaRaToolStripMenuItem;		// Menu item to visit website
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;				// Separator in tools
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripHelp;					// About menu
		private System.Windows.Forms.ToolStripButton toolStripRefresh;						// Button to refresh screen
		private System.Windows.Forms.ToolStripDropDownButton toolStripJobs;					// Job options to be populated
		private System.Windows.Forms.ToolStripMenuItem jobLargeIconsToolStripMenuItem;		// Option in options menu for large icons
		private System.Windows.Forms.ToolStripMenuItem jobSmallIconsToolStripMenuItem;		// Option in options menu for small icons
		private System.Windows.Forms.ToolStripMenuItem jobListToolStripMenuItem;			// Option in options menu for list view
		private System.Windows.Forms.ToolStripMenuItem jobDetailsToolStripMenuItem;			// Option in options menu for details view
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;				// Separator in tools
		private System.Windows.Forms.ToolStripComboBox toolStripJobsSortItem;				// Item to sort by
		private System.Windows.Forms.ToolStripComboBox toolStripJobsSortOrder;				// Ascending or descending
		private System.Windows.Forms.ToolStripDropDownButton toolStripPrinters;				// Printer options to be populated
		private System.Windows.Forms.ToolStripMenuItem printerLargeIconsToolStripMenuItem;	// Option in options menu for large icons
		private System.Windows.Forms.ToolStripMenuItem printerSmallIconsToolStripMenuItem;	// Option in options menu for small icons
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;				// Separator in tools
		private System.Windows.Forms.ToolStripComboBox toolStripPrinterSortItem;			// Item to sort by
		private System.Windows.Forms.ToolStripComboBox toolStripPrinterSortOrder;			// Ascending or descending
		private System.Windows.Forms.ToolStrip toolStrip;									// Toolstrip control
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;				// Separator in tools

		// Saving main window sizes
		public int windowWidth;					// Initial width of window, and subsequently while it is not maximized
		/// <summary>
		/// Main_Resize updates the width and this height only while the window is Normal, so a
		/// maximized or minimized window keeps the last restored size, and Main_Close saves that
		/// size.
		/// </summary>
		public int windowHeight;				// Initial height of window, and subsequently while it is not maximized
		
		// Check all is closed before application shutdown
		private System.Windows.Forms.Timer mainClosing;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The container is disposed only on an explicit dispose (disposing true) and only if
			// it was created; base.Dispose then releases the form and its child controls.
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - component initialisation.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
			this.PrintersList = new System.Windows.Forms.ListView();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.StripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.StripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
			this.jobPopupMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.viewJobToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.resumeJobToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pauseJobToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.copyJobToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.renameJobToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.cancelJobToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripPositionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.positionToolStripComboBox = new System.Windows.Forms.ToolStripComboBox();
			this.refreshJobToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.printerPopupMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.resumeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pauseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.cancelAllDocumentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.infoList = new System.Windows.Forms.ListView();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.toolStripResume = new System.Windows.Forms.ToolStripButton();
			this.toolStripPause = new System.Windows.Forms.ToolStripButton();
			this.toolStripView = new System.Windows.Forms.ToolStripButton();
			this.toolStripCopy = new System.Windows.Forms.ToolStripButton();
			this.toolStripCancel = new System.Windows.Forms.ToolStripButton();
			this.toolStripHelp = new System.Windows.Forms.ToolStripDropDownButton();
			this.guideToolStripHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.checkUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.supportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.visitEldaRaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.aboutToolStripHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripRefresh = new System.Windows.Forms.ToolStripButton();
			this.toolStripJobs = new System.Windows.Forms.ToolStripDropDownButton();
			this.jobLargeIconsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.jobSmallIconsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.jobListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.jobDetailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripJobsSortItem = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripJobsSortOrder = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripPrinters = new System.Windows.Forms.ToolStripDropDownButton();
			this.printerLargeIconsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.printerSmallIconsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripPrinterSortItem = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripPrinterSortOrder = new System.Windows.Forms.ToolStripComboBox();
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
			this.JobsList = new JobsListView();
			this.statusStrip.SuspendLayout();
			this.jobPopupMenu.SuspendLayout();
			this.printerPopupMenu.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// PrintersList
			// 
			this.PrintersList.AllowDrop = true;
			this.PrintersList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.PrintersList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.PrintersList.HideSelection = false;
			this.PrintersList.LabelEdit = true;
			this.PrintersList.Location = new System.Drawing.Point(0, 0);
			this.PrintersList.MultiSelect = false;
			this.PrintersList.Name = "PrintersList";
			this.PrintersList.Size = new System.Drawing.Size(530, 229);
			this.PrintersList.TabIndex = 1;
			this.PrintersList.UseCompatibleStateImageBehavior = false;
			this.PrintersList.UseWaitCursor = true;
			this.PrintersList.View = System.Windows.Forms.View.List;
			this.PrintersList.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.PrintersList_AfterLabelEdit);
			this.PrintersList.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.PrintersList_ItemDrag);
			this.PrintersList.SelectedIndexChanged += new System.EventHandler(this.PrinterSelectionChanged);
			this.PrintersList.DragDrop += new System.Windows.Forms.DragEventHandler(this.PrintersList_DragDrop);
			this.PrintersList.DragOver += new System.Windows.Forms.DragEventHandler(this.PrintersList_DragOver);
			this.PrintersList.Enter += new System.EventHandler(this.PrintersList_Enter);
			this.PrintersList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PrintersList_KeyDown);
			this.PrintersList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.PrintersList_MouseClick);
			this.PrintersList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PrintersList_MouseDown);
			// 
			// statusStrip
			// 
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StripStatusLabel1,
            this.StripProgressBar1});
			this.statusStrip.Location = new System.Drawing.Point(0, 508);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.Size = new System.Drawing.Size(898, 22);
			this.statusStrip.TabIndex = 3;
			this.statusStrip.Text = "statusStrip1";
			this.statusStrip.UseWaitCursor = true;
			// 
			// StripStatusLabel1
			// 
			this.StripStatusLabel1.Name = "StripStatusLabel1";
			this.StripStatusLabel1.Size = new System.Drawing.Size(97, 17);
			this.StripStatusLabel1.Text = "StripStatusLabel1";
			// 
			// StripProgressBar1
			// 
			this.StripProgressBar1.Name = "StripProgressBar1";
			this.StripProgressBar1.Size = new System.Drawing.Size(100, 16);
			// 
			// jobPopupMenu
			// 
			this.jobPopupMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewJobToolStripMenuItem,
            this.toolStripSeparator3,
            this.resumeJobToolStripMenuItem,
            this.pauseJobToolStripMenuItem,
            this.toolStripSeparator4,
            this.copyJobToolStripMenuItem,
            this.renameJobToolStripMenuItem,
            this.cancelJobToolStripMenuItem,
            this.toolStripSeparator5,
            this.toolStripPositionMenuItem,
            this.refreshJobToolStripMenuItem});
			this.jobPopupMenu.Name = "jobPopupMenu";
			this.jobPopupMenu.Size = new System.Drawing.Size(158, 198);
			this.jobPopupMenu.Opened += new System.EventHandler(this.jobPopupMenu_Opened);
			// 
			// viewJobToolStripMenuItem
			// 
			this.viewJobToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("viewJobToolStripMenuItem.Image")));
			this.viewJobToolStripMenuItem.Name = "viewJobToolStripMenuItem";
			this.viewJobToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
			this.viewJobToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
			this.viewJobToolStripMenuItem.Text = "View";
			this.viewJobToolStripMenuItem.Click += new System.EventHandler(this.toolStripView_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(154, 6);
			// 
			// resumeJobToolStripMenuItem
			// 
			this.resumeJobToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("resumeJobToolStripMenuItem.Image")));
			this.resumeJobToolStripMenuItem.Name = "resumeJobToolStripMenuItem";
			this.resumeJobToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Control)));
			this.resumeJobToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
			this.resumeJobToolStripMenuItem.Text = "Resume";
			this.resumeJobToolStripMenuItem.Click += new System.EventHandler(this.toolStripResume_Click);
			// 
			// pauseJobToolStripMenuItem
			// 
			this.pauseJobToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("pauseJobToolStripMenuItem.Image")));
			this.pauseJobToolStripMenuItem.Name = "pauseJobToolStripMenuItem";
			this.pauseJobToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control)));
			this.pauseJobToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
			this.pauseJobToolStripMenuItem.Text = "Pause";
			this.pauseJobToolStripMenuItem.Click += new System.EventHandler(this.toolStripPause_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(154, 6);
			// 
			// copyJobToolStripMenuItem
			// 
			this.copyJobToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("copyJobToolStripMenuItem.Image")));
			this.copyJobToolStripMenuItem.Name = "copyJobToolStripMenuItem";
			this.copyJobToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
			this.copyJobToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
			this.copyJobToolStripMenuItem.Text = "Copy";
			this.copyJobToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
			// 
			// renameJobToolStripMenuItem
			// 
			this.renameJobToolStripMenuItem.Name = "renameJobToolStripMenuItem";
			this.renameJobToolStripMenuItem.ShortcutKeyDisplayString = "";
			this.renameJobToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
			this.renameJobToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
			this.renameJobToolStripMenuItem.Text = "Rename";
			this.renameJobToolStripMenuItem.Click += new System.EventHandler(this.toolStripRename_Click);
			// 
			// cancelJobToolStripMenuItem
			// 
			this.cancelJobToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("cancelJobToolStripMenuItem.Image")));
			this.cancelJobToolStripMenuItem.Name = "cancelJobToolStripMenuItem";
			this.cancelJobToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Delete));
			this.cancelJobToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
			this.cancelJobToolStripMenuItem.Text = "Delete";
			this.cancelJobToolStripMenuItem.Click += new System.EventHandler(this.toolStripCancel_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(154, 6);
			// 
			// toolStripPositionMenuItem
			// 
			this.toolStripPositionMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.positionToolStripComboBox});
			this.toolStripPositionMenuItem.Name = "toolStripPositionMenuItem";
			this.toolStripPositionMenuItem.Size = new System.Drawing.Size(157, 22);
			this.toolStripPositionMenuItem.Text = "Position";
			// 
			// positionToolStripComboBox
			// 
			this.positionToolStripComboBox.DropDownWidth = 25;
			this.positionToolStripComboBox.Name = "positionToolStripComboBox";
			this.positionToolStripComboBox.Size = new System.Drawing.Size(75, 23);
			this.positionToolStripComboBox.DropDownClosed += new System.EventHandler(this.positionToolStripComboBox_DropDownClosed);
			// 
			// refreshJobToolStripMenuItem
			// 
			this.refreshJobToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("refreshJobToolStripMenuItem.Image")));
			this.refreshJobToolStripMenuItem.Name = "refreshJobToolStripMenuItem";
			this.refreshJobToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.F5));
			this.refreshJobToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
			this.refreshJobToolStripMenuItem.Text = "Refresh";
			this.refreshJobToolStripMenuItem.Click += new System.EventHandler(this.toolStripRefresh_Click);
			// 
			// printerPopupMenu
			// 
			this.printerPopupMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resumeToolStripMenuItem,
            this.pauseToolStripMenuItem,
            this.toolStripSeparator1,
            this.copyToolStripMenuItem,
            this.renameToolStripMenuItem,
            this.cancelAllDocumentsToolStripMenuItem,
            this.toolStripSeparator2,
            this.refreshToolStripMenuItem});
			this.printerPopupMenu.Name = "printerPopupMenu";
			this.printerPopupMenu.Size = new System.Drawing.Size(213, 148);
			// 
			// resumeToolStripMenuItem
			// 
			this.resumeToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("resumeToolStripMenuItem.Image")));
			this.resumeToolStripMenuItem.Name = "resumeToolStripMenuItem";
			this.resumeToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Control)));
			this.resumeToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
			this.resumeToolStripMenuItem.Text = "Resume";
			this.resumeToolStripMenuItem.Click += new System.EventHandler(this.toolStripResume_Click);
			// 
			// pauseToolStripMenuItem
			// 
			this.pauseToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("pauseToolStripMenuItem.Image")));
			this.pauseToolStripMenuItem.Name = "pauseToolStripMenuItem";
			this.pauseToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control)));
			this.pauseToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
			this.pauseToolStripMenuItem.Text = "Pause";
			this.pauseToolStripMenuItem.Click += new System.EventHandler(this.toolStripPause_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(209, 6);
			// 
			// copyToolStripMenuItem
			// 
			this.copyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("copyToolStripMenuItem.Image")));
			this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
			this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
			this.copyToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
			this.copyToolStripMenuItem.Text = "Copy";
			this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
			// 
			// renameToolStripMenuItem
			// 
			this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
			this.renameToolStripMenuItem.ShortcutKeyDisplayString = "F2";
			this.renameToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
			this.renameToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
			this.renameToolStripMenuItem.Text = "Rename";
			this.renameToolStripMenuItem.Click += new System.EventHandler(this.toolStripRename_Click);
			// 
			// cancelAllDocumentsToolStripMenuItem
			// 
			this.cancelAllDocumentsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("cancelAllDocumentsToolStripMenuItem.Image")));
			this.cancelAllDocumentsToolStripMenuItem.Name = "cancelAllDocumentsToolStripMenuItem";
			this.cancelAllDocumentsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Delete));
			this.cancelAllDocumentsToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
			this.cancelAllDocumentsToolStripMenuItem.Text = "Delete All Documents";
			this.cancelAllDocumentsToolStripMenuItem.Click += new System.EventHandler(this.toolStripCancel_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(209, 6);
			// 
			// refreshToolStripMenuItem
			// 
			this.refreshToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("refreshToolStripMenuItem.Image")));
			this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
			this.refreshToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.F5));
			this.refreshToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
			this.refreshToolStripMenuItem.Text = "Refresh";
			this.refreshToolStripMenuItem.Click += new System.EventHandler(this.toolStripRefresh_Click);
			// 
			// infoList
			// 
			this.infoList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.infoList.BackColor = System.Drawing.SystemColors.Window;
			this.infoList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.infoList.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.infoList.Location = new System.Drawing.Point(1, 0);
			this.infoList.MultiSelect = false;
			this.infoList.Name = "infoList";
			this.infoList.ShowItemToolTips = true;
			this.infoList.Size = new System.Drawing.Size(337, 229);
			this.infoList.TabIndex = 2;
			this.infoList.UseCompatibleStateImageBehavior = false;
			this.infoList.UseWaitCursor = true;
			this.infoList.View = System.Windows.Forms.View.List;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.PrintersList);
			this.splitContainer1.Panel1.UseWaitCursor = true;
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.infoList);
			this.splitContainer1.Panel2.UseWaitCursor = true;
			this.splitContainer1.Size = new System.Drawing.Size(874, 229);
			this.splitContainer1.SplitterDistance = 532;
			this.splitContainer1.SplitterWidth = 3;
			this.splitContainer1.TabIndex = 8;
			this.splitContainer1.UseWaitCursor = true;
			// 
			// splitContainer2
			// 
			this.splitContainer2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainer2.Location = new System.Drawing.Point(12, 41);
			this.splitContainer2.Name = "splitContainer2";
			this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer2.Panel1
			// 
			this.splitContainer2.Panel1.Controls.Add(this.splitContainer1);
			this.splitContainer2.Panel1.UseWaitCursor = true;
			// 
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add(this.JobsList);
			this.splitContainer2.Panel2.UseWaitCursor = true;
			this.splitContainer2.Size = new System.Drawing.Size(874, 464);
			this.splitContainer2.SplitterDistance = 232;
			this.splitContainer2.SplitterWidth = 3;
			this.splitContainer2.TabIndex = 9;
			this.splitContainer2.UseWaitCursor = true;
			// 
			// toolStripResume
			// 
			this.toolStripResume.Enabled = false;
			this.toolStripResume.Image = ((System.Drawing.Image)(resources.GetObject("toolStripResume.Image")));
			this.toolStripResume.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolStripResume.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripResume.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripResume.Margin = new System.Windows.Forms.Padding(10, 1, 10, 2);
			this.toolStripResume.Name = "toolStripResume";
			this.toolStripResume.Size = new System.Drawing.Size(85, 36);
			this.toolStripResume.Text = "Resume";
			this.toolStripResume.Click += new System.EventHandler(this.toolStripResume_Click);
			// 
			// toolStripPause
			// 
			this.toolStripPause.Enabled = false;
			this.toolStripPause.Image = ((System.Drawing.Image)(resources.GetObject("toolStripPause.Image")));
			this.toolStripPause.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripPause.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripPause.Margin = new System.Windows.Forms.Padding(0, 1, 10, 2);
			this.toolStripPause.Name = "toolStripPause";
			this.toolStripPause.Size = new System.Drawing.Size(74, 36);
			this.toolStripPause.Text = "Pause";
			this.toolStripPause.Click += new System.EventHandler(this.toolStripPause_Click);
			// 
			// toolStripView
			// 
			this.toolStripView.Enabled = false;
			this.toolStripView.Image = ((System.Drawing.Image)(resources.GetObject("toolStripView.Image")));
			this.toolStripView.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripView.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripView.Margin = new System.Windows.Forms.Padding(0, 1, 10, 2);
			this.toolStripView.Name = "toolStripView";
			this.toolStripView.Size = new System.Drawing.Size(68, 36);
			this.toolStripView.Text = "View";
			this.toolStripView.Click += new System.EventHandler(this.toolStripView_Click);
			// 
			// toolStripCopy
			// 
			this.toolStripCopy.Enabled = false;
			this.toolStripCopy.Image = ((System.Drawing.Image)(resources.GetObject("toolStripCopy.Image")));
			this.toolStripCopy.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripCopy.Margin = new System.Windows.Forms.Padding(0, 1, 10, 2);
			this.toolStripCopy.Name = "toolStripCopy";
			this.toolStripCopy.Size = new System.Drawing.Size(71, 36);
			this.toolStripCopy.Text = "Copy";
			this.toolStripCopy.Click += new System.EventHandler(this.toolStripCopy_Click);
			// 
			// toolStripCancel
			// 
			this.toolStripCancel.Enabled = false;
			this.toolStripCancel.Image = ((System.Drawing.Image)(resources.GetObject("toolStripCancel.Image")));
			this.toolStripCancel.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripCancel.Margin = new System.Windows.Forms.Padding(0, 1, 10, 2);
			this.toolStripCancel.Name = "toolStripCancel";
			this.toolStripCancel.Size = new System.Drawing.Size(76, 36);
			this.toolStripCancel.Text = "Delete";
			this.toolStripCancel.Click += new System.EventHandler(this.toolStripCancel_Click);
			// 
			// toolStripHelp
			// 
			this.toolStripHelp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.guideToolStripHelp,
            this.toolStripSeparator7,
            this.checkUpdatesToolStripMenuItem,
            this.supportToolStripMenuItem,
            this.visitEldaRaToolStripMenuItem,
            this.toolStripSeparator8,
            this.aboutToolStripHelp});
			this.toolStripHelp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripHelp.Image")));
			this.toolStripHelp.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripHelp.Name = "toolStripHelp";
			this.toolStripHelp.Size = new System.Drawing.Size(77, 36);
			this.toolStripHelp.Text = "Help";
			// 
			// guideToolStripHelp
			// 
			this.guideToolStripHelp.Name = "guideToolStripHelp";
			this.guideToolStripHelp.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.F1));
			this.guideToolStripHelp.Size = new System.Drawing.Size(185, 22);
			this.guideToolStripHelp.Text = "View User Guide";
			this.guideToolStripHelp.Click += new System.EventHandler(this.guideToolStripHelp_Click);
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new System.Drawing.Size(182, 6);
			// 
			// checkUpdatesToolStripMenuItem
			// 
			this.checkUpdatesToolStripMenuItem.Name = "checkUpdatesToolStripMenuItem";
			this.checkUpdatesToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.checkUpdatesToolStripMenuItem.Text = "Check for Updates";
			this.checkUpdatesToolStripMenuItem.Click += new System.EventHandler(this.checkUpdatesToolStripMenuItem_Click);
			// 
			// supportToolStripMenuItem
			// 
			this.supportToolStripMenuItem.Name = "supportToolStripMenuItem";
			this.supportToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.supportToolStripMenuItem.Text = "Contact Support";
			this.supportToolStripMenuItem.Click += new System.EventHandler(this.supportToolStripMenuItem_Click);
			// 
			// visitEldaRaToolStripMenuItem
			// 
			this.visitEldaRaToolStripMenuItem.Name = "visitEldaRaToolStripMenuItem";
			this.visitEldaRaToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.visitEldaRaToolStripMenuItem.Text = "Visit EldaRa.com";
			this.visitEldaRaToolStripMenuItem.Click += new System.EventHandler(this.visitEldaRaToolStripMenuItem_Click);
			// 
			// toolStripSeparator8
			// 
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			this.toolStripSeparator8.Size = new System.Drawing.Size(182, 6);
			// 
			// aboutToolStripHelp
			// 
			this.aboutToolStripHelp.Name = "aboutToolStripHelp";
			this.aboutToolStripHelp.Size = new System.Drawing.Size(185, 22);
			this.aboutToolStripHelp.Text = "About";
			this.aboutToolStripHelp.Click += new System.EventHandler(this.aboutToolStripHelp_Click);
			// 
			// toolStripRefresh
			// 
			this.toolStripRefresh.Enabled = false;
			this.toolStripRefresh.Image = ((System.Drawing.Image)(resources.GetObject("toolStripRefresh.Image")));
			this.toolStripRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripRefresh.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
			this.toolStripRefresh.Name = "toolStripRefresh";
			this.toolStripRefresh.Size = new System.Drawing.Size(82, 39);
			this.toolStripRefresh.Text = "Refresh";
			this.toolStripRefresh.Click += new System.EventHandler(this.toolStripRefresh_Click);
			// 
			// toolStripJobs
			// 
			this.toolStripJobs.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripJobs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripJobs.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.jobLargeIconsToolStripMenuItem,
            this.jobSmallIconsToolStripMenuItem,
            this.jobListToolStripMenuItem,
            this.jobDetailsToolStripMenuItem,
            this.toolStripSeparator6,
            this.toolStripJobsSortItem,
            this.toolStripJobsSortOrder});
			this.toolStripJobs.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripJobs.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripJobs.Margin = new System.Windows.Forms.Padding(0, 0, 20, 0);
			this.toolStripJobs.Name = "toolStripJobs";
			this.toolStripJobs.Size = new System.Drawing.Size(43, 39);
			this.toolStripJobs.Text = "Jobs";
			this.toolStripJobs.ToolTipText = "Jobs list options";
			// 
			// jobLargeIconsToolStripMenuItem
			// 
			this.jobLargeIconsToolStripMenuItem.Checked = true;
			this.jobLargeIconsToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.jobLargeIconsToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.jobLargeIconsToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.jobLargeIconsToolStripMenuItem.Name = "jobLargeIconsToolStripMenuItem";
			this.jobLargeIconsToolStripMenuItem.ShowShortcutKeys = false;
			this.jobLargeIconsToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
			this.jobLargeIconsToolStripMenuItem.Text = "Large Icons";
			this.jobLargeIconsToolStripMenuItem.Click += new System.EventHandler(this.largeIconsToolStripMenuItem_Click);
			// 
			// jobSmallIconsToolStripMenuItem
			// 
			this.jobSmallIconsToolStripMenuItem.Checked = true;
			this.jobSmallIconsToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.jobSmallIconsToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.jobSmallIconsToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.jobSmallIconsToolStripMenuItem.Name = "jobSmallIconsToolStripMenuItem";
			this.jobSmallIconsToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
			this.jobSmallIconsToolStripMenuItem.Text = "Small Icons";
			this.jobSmallIconsToolStripMenuItem.Click += new System.EventHandler(this.smallIconsToolStripMenuItem_Click);
			// 
			// jobListToolStripMenuItem
			// 
			this.jobListToolStripMenuItem.Checked = true;
			this.jobListToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.jobListToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.jobListToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.jobListToolStripMenuItem.Name = "jobListToolStripMenuItem";
			this.jobListToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
			this.jobListToolStripMenuItem.Text = "List";
			this.jobListToolStripMenuItem.Click += new System.EventHandler(this.listToolStripMenuItem_Click);
			// 
			// jobDetailsToolStripMenuItem
			// 
			this.jobDetailsToolStripMenuItem.Checked = true;
			this.jobDetailsToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.jobDetailsToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.jobDetailsToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.jobDetailsToolStripMenuItem.Name = "jobDetailsToolStripMenuItem";
			this.jobDetailsToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
			this.jobDetailsToolStripMenuItem.Text = "Details";
			this.jobDetailsToolStripMenuItem.Click += new System.EventHandler(this.detailsToolStripMenuItem_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(178, 6);
			// 
			// toolStripJobsSortItem
			// 
			this.toolStripJobsSortItem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.toolStripJobsSortItem.Name = "toolStripJobsSortItem";
			this.toolStripJobsSortItem.Size = new System.Drawing.Size(121, 23);
			this.toolStripJobsSortItem.DropDownClosed += new System.EventHandler(this.toolStripSortItem_DropDownClosed);
			// 
			// toolStripJobsSortOrder
			// 
			this.toolStripJobsSortOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.toolStripJobsSortOrder.Name = "toolStripJobsSortOrder";
			this.toolStripJobsSortOrder.Size = new System.Drawing.Size(121, 23);
			this.toolStripJobsSortOrder.DropDownClosed += new System.EventHandler(this.toolStripSortOrder_DropDownClosed);
			// 
			// toolStripPrinters
			// 
			this.toolStripPrinters.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripPrinters.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripPrinters.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printerLargeIconsToolStripMenuItem,
            this.printerSmallIconsToolStripMenuItem,
            this.toolStripSeparator9,
            this.toolStripPrinterSortItem,
            this.toolStripPrinterSortOrder});
			this.toolStripPrinters.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripPrinters.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripPrinters.Margin = new System.Windows.Forms.Padding(0, 0, 20, 0);
			this.toolStripPrinters.Name = "toolStripPrinters";
			this.toolStripPrinters.Size = new System.Drawing.Size(60, 39);
			this.toolStripPrinters.Text = "Printers";
			this.toolStripPrinters.ToolTipText = "Printers list options";
			// 
			// printerLargeIconsToolStripMenuItem
			// 
			this.printerLargeIconsToolStripMenuItem.Checked = true;
			this.printerLargeIconsToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.printerLargeIconsToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.printerLargeIconsToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.printerLargeIconsToolStripMenuItem.Name = "printerLargeIconsToolStripMenuItem";
			this.printerLargeIconsToolStripMenuItem.ShowShortcutKeys = false;
			this.printerLargeIconsToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
			this.printerLargeIconsToolStripMenuItem.Text = "Large Icons";
			this.printerLargeIconsToolStripMenuItem.Click += new System.EventHandler(this.printerLargeIconsToolStripMenuItem_Click);
			// 
			// printerSmallIconsToolStripMenuItem
			// 
			this.printerSmallIconsToolStripMenuItem.Checked = true;
			this.printerSmallIconsToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.printerSmallIconsToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.printerSmallIconsToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.printerSmallIconsToolStripMenuItem.Name = "printerSmallIconsToolStripMenuItem";
			this.printerSmallIconsToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
			this.printerSmallIconsToolStripMenuItem.Text = "Small Icons";
			this.printerSmallIconsToolStripMenuItem.Click += new System.EventHandler(this.printerSmallIconsToolStripMenuItem_Click);
			// 
			// toolStripSeparator9
			// 
			this.toolStripSeparator9.Name = "toolStripSeparator9";
			this.toolStripSeparator9.Size = new System.Drawing.Size(178, 6);
			// 
			// toolStripPrinterSortItem
			// 
			this.toolStripPrinterSortItem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.toolStripPrinterSortItem.Name = "toolStripPrinterSortItem";
			this.toolStripPrinterSortItem.Size = new System.Drawing.Size(121, 23);
			this.toolStripPrinterSortItem.DropDownClosed += new System.EventHandler(this.toolStripPrinterSortItem_DropDownClosed);
			// 
			// toolStripPrinterSortOrder
			// 
			this.toolStripPrinterSortOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.toolStripPrinterSortOrder.Name = "toolStripPrinterSortOrder";
			this.toolStripPrinterSortOrder.Size = new System.Drawing.Size(121, 23);
			this.toolStripPrinterSortOrder.DropDownClosed += new System.EventHandler(this.toolStripPrinterSortOrder_DropDownClosed);
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripResume,
            this.toolStripPause,
            this.toolStripView,
            this.toolStripCopy,
            this.toolStripCancel,
            this.toolStripHelp,
            this.toolStripRefresh,
            this.toolStripJobs,
            this.toolStripPrinters,
            this.toolStripSeparator10});
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Padding = new System.Windows.Forms.Padding(0, 1, 1, 0);
			this.toolStrip.Size = new System.Drawing.Size(898, 40);
			this.toolStrip.TabIndex = 7;
			this.toolStrip.Text = "toolStrip1";
			this.toolStrip.UseWaitCursor = true;
			// 
			// toolStripSeparator10
			// 
			this.toolStripSeparator10.Name = "toolStripSeparator10";
			this.toolStripSeparator10.Size = new System.Drawing.Size(6, 39);
			// 
			// JobsList
			// 
			this.JobsList.Alignment = System.Windows.Forms.ListViewAlignment.Default;
			this.JobsList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.JobsList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.JobsList.FullRowSelect = true;
			this.JobsList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.JobsList.LabelEdit = true;
			this.JobsList.Location = new System.Drawing.Point(0, 0);
			this.JobsList.Name = "JobsList";
			this.JobsList.Size = new System.Drawing.Size(874, 228);
			this.JobsList.TabIndex = 0;
			this.JobsList.UseCompatibleStateImageBehavior = false;
			this.JobsList.UseWaitCursor = true;
			this.JobsList.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.JobsList_AfterLabelEdit);
			this.JobsList.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.JobsList_ColumnWidthChanged);
			this.JobsList.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.JobsList_ItemDrag);
			this.JobsList.SelectedIndexChanged += new System.EventHandler(this.JobSelectionChanged);
			this.JobsList.DoubleClick += new System.EventHandler(this.JobDoubleClicked);
			this.JobsList.Enter += new System.EventHandler(this.JobsList_Enter);
			this.JobsList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.JobsList_KeyDown);
			this.JobsList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.JobsList_MouseDown);
			// 
			// Main
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(898, 530);
			this.Controls.Add(this.splitContainer2);
			this.Controls.Add(this.toolStrip);
			this.Controls.Add(this.statusStrip);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(470, 380);
			this.Name = "Main";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Print Viewer";
			this.UseWaitCursor = true;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_Close);
			this.Load += new System.EventHandler(this.Main_Load);
			this.Resize += new System.EventHandler(this.Main_Resize);
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.jobPopupMenu.ResumeLayout(false);
			this.printerPopupMenu.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
			this.splitContainer2.ResumeLayout(false);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion	

		
		/// <summary>
		/// Constructor, created the classes that proces the various parts of the window
		/// </summary>
		public Main()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
			// Allow worker threads to read list view items; they change controls on this thread
			Control.CheckForIllegalCrossThreadCalls = false;
			// Push references to the controls
			toolbar = new ToolbarWrapper(this, ref toolStrip, ref jobLargeIconsToolStripMenuItem, ref jobSmallIconsToolStripMenuItem, ref jobListToolStripMenuItem, ref jobDetailsToolStripMenuItem, ref printerLargeIconsToolStripMenuItem, ref printerSmallIconsToolStripMenuItem, ref toolStripJobsSortItem, ref toolStripJobsSortOrder, ref toolStripPrinterSortItem, ref toolStripPrinterSortOrder, ref printerPopupMenu, ref jobPopupMenu);
			// The status bar wrapper takes its label and progress bar by value and gets no form
			// reference, unlike the other four wrappers.
			statusbar = new StatusbarWrapper (StripStatusLabel1, StripProgressBar1);
			info = new InfoWrapper(this, ref infoList);
			// Passing the list by ref lets the wrapper constructor assign to Main's own field as
			// well as read it.
			printers = new PrintersWrapper(this, ref PrintersList);
			jobs = new JobsWrapper(this, ref JobsList);
		}

		
		/// <summary>
		/// Main window opened, set it up
		/// </summary>
		private void Main_Load(object sender, System.EventArgs e)
		{
			// Startup to log file
            Logging.Put("Application started - trial");
            // The suffix is appended to the designer title on load, and Main_Close appends its
            // closing notice after it.
            this.Text += " - Trial";
			
			// Resize window to last saved setting, otherwise default
			try
			{
				// Record the designer size first, so that with no saved setting these fields still
				// hold a size Main_Close can save.
				windowWidth = this.Width;
				windowHeight = this.Height;
				
				System.Drawing.Size mainSize = System.Drawing.Size.Empty;
				bool mainMaximized = false;
				// GetMainSize returns false when it has nothing to apply, and the designer size
				// then stays in place.
				if (Settings.GetMainSize(ref mainSize, ref mainMaximized))
				{
					this.Width = windowWidth = mainSize.Width;
					this.Height = windowHeight = mainSize.Height;
					// Maximize only after the saved size is applied, so the restored
					// (non-maximized) size is the saved one.
					if (mainMaximized)
						this.WindowState = FormWindowState.Maximized;
				}

				// Splitter positions between sub windows
				int horzSplitter = Settings.GetHorzSplitter();
				int vertSplitter = Settings.GetVertSplitter();
				// Only positive values are applied; any other value keeps the designer distances
				// of 532 and 232.
				if (horzSplitter > 0)
					splitContainer1.SplitterDistance = horzSplitter;
				if (vertSplitter >0)
					splitContainer2.SplitterDistance = vertSplitter;
			}
			catch
			{
				// Any exception is logged and ignored here, and whatever sizing already ran before
				// it stays applied.
				Logging.Put("Failed to load and size window");
			}

			// Start each class section

			// *** Toolbar ***
			try
			{
				// The toolbar is loaded first, before the sort combo boxes are enabled just below.
				toolbar.Load();
				// The sort options that the toolbar loaded disabled are for the user to choose
				toolStripJobsSortItem.Enabled = toolStripJobsSortOrder.Enabled = true;
				toolStripPrinterSortItem.Enabled = toolStripPrinterSortOrder.Enabled = true;
			}
			catch
			{
				Logging.Put("Failed to load toolbar");
			}


			// *** Status bar ***
			try
			{
				// Each section has its own try/catch so a failure is logged and the following
				// sections still load.
				statusbar.Load();
			}
			catch
			{
				Logging.Put("Failed to load statusbar");
			}
			

			// *** Info list ***
			try
			{
				info.Load();
			}
			catch
			{
				Logging.Put("Failed to load info");
			}
			

			// *** Printer list***
			try
			{
				printers.Load();
			}
			catch
			{
				Logging.Put("Failed to load printers");
			}
			

			// *** Job list ***
			try
			{
				// Jobs are loaded last, after the printers list has been loaded.
				jobs.Load();
			}
			catch
			{
				Logging.Put("Failed to load jobs");
			}
		}


		/// <summary>
		/// Wait for all sections to stop; close the window when none is busy.
		/// </summary>
		private void MainClose_Check(object sender, System.EventArgs eArgs) 
		{
			// Called every 100 ms by the mainClosing timer on the UI thread; the || check stops at
			// the first busy section, and the window stays open until a tick finds none busy.
			if (toolbar.Busy() || statusbar.Busy() || info.Busy() || printers.Busy() || jobs.Busy())
			{
				// Other busy, check again later
				return;
			}

			// Stop the timer before Close: Close raises FormClosing again, and Main_Close treats a
			// stopped timer as the signal to save settings and let the close proceed.
			mainClosing.Stop();
			
			// Nothing busy, close
			Logging.Put("Application closing");
			this.Close();
		}


		/// <summary>
		/// Check all subordinate have closed, then save all window sizes and then close
		/// </summary>
		private void Main_Close(object sender, FormClosingEventArgs e)
		{
			// The wait cursor is set on every close attempt and is not reset in this method.
			this.Cursor = Cursors.WaitCursor;

			// mainClosing is null only until the first close request has created it, so its
			// existence tells the first pass from later ones.
			if (mainClosing != null)
			{
				// Close requests made while the timer is still polling are cancelled without
				// restarting the shutdown.
				if (mainClosing.Enabled)
				{
					// Still waiting for the sections to stop, keep the window open
					e.Cancel = true;
					return;
				}
				// Second time through, save the main window size/state
				System.Drawing.Size mainSize = System.Drawing.Size.Empty;
				// Saves the tracked normal size rather than this.Width; for example a 900x600
				// window that was then maximized saves 900x600 with the maximized flag, and the
				// next launch restores 900x600 and then maximizes.
				mainSize.Width = windowWidth;
				mainSize.Height = windowHeight;
				Settings.SetMainSize (mainSize, (WindowState == FormWindowState.Maximized));
			
				// Splitter positions between sub windows
				Settings.SetHorzSplitter (splitContainer1.SplitterDistance);
				Settings.SetVertSplitter (splitContainer2.SplitterDistance);
				e.Cancel = false;
				return;
			}

			// First pass: keep the window open until every section reports it is no longer busy.
			e.Cancel = true;
			this.Text += " - closing, please wait";

			// Stop each section
			toolbar.Stop();
			statusbar.Stop();
			info.Stop();
			printers.Stop();
			// The jobs section gets StopAndWait while the others get Stop; all five are then
			// polled through Busy.
			jobs.StopAndWait();

			// Poll until all sections have stopped
			mainClosing = new System.Windows.Forms.Timer();
			mainClosing.Interval = 100; // tenth of a second
			mainClosing.Tick += new System.EventHandler(this.MainClose_Check);
			mainClosing.Start();
		}

		
		/// <summary>
		/// Record how big the window is, if not maximized
		/// </summary>
		private void Main_Resize(object sender, System.EventArgs e)
		{
			// Minimized and maximized sizes are ignored so they never overwrite the restorable
			// size.
			if (WindowState == FormWindowState.Normal)
			{
				windowWidth = this.Width;
				windowHeight = this.Height;
			}
		}
		
		
		/// <summary>
		/// Resume the job(s) that is(are) selected
		/// </summary>
		private void toolStripResume_Click(object sender, System.EventArgs e)
		{
			// The handler runs synchronously on the UI thread, so the wait cursor shows only for
			// the duration of the wrapper call.
			this.Cursor = Cursors.WaitCursor;
			toolbar.Resume();
			this.Cursor = Cursors.Default;
		}
		
		
		/// <summary>
		/// Pause the job(s) that is(are) selected
		/// </summary>
		private void toolStripPause_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			toolbar.Pause();
			this.Cursor = Cursors.Default;
		}
		
		
		/// <summary>
		/// View the selected job. If printer selected view all jobs.
		/// </summary>
		private void toolStripView_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			toolbar.View();
			this.Cursor = Cursors.Default;
		}
		
		
		/// <summary>
		/// Copy the selected job to another printer
		/// </summary>
		private void toolStripCopy_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			toolbar.Copy();
			this.Cursor = Cursors.Default;
		}
		
		
		/// <summary>
		/// Cancel selected job(s)
		/// </summary>
		private void toolStripCancel_Click(object sender, System.EventArgs e)
		{
			// The job popup's Delete item, the printer popup's Delete All Documents item and the
			// toolbar Delete button all lead here.
			toolbar.Cancel();
		}
		
		
		/// <summary>
		/// Rename the selected printer or job
		/// </summary>
		private void toolStripRename_Click(object sender, System.EventArgs e)
		{
			// Both popups' Rename items, bound to F2, lead here; the toolbar has no rename button.
			toolbar.Rename();
		}
		
		
		/// <summary>
		/// Refresh the printer being viewed
		/// </summary>
		private void toolStripRefresh_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			// Also reached from the F5 Refresh item in both popups.
			toolbar.Refresh();
			this.Cursor = Cursors.Default;
		}


		/// <summary>
		/// Over-ride right click copy job as its optional
		/// </summary>
		private void copyToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Shared by the Copy item in both popups; the toolbar Copy button has its own handler
			// that makes the same call.
			this.Cursor = Cursors.WaitCursor;
			// Copy a printer or a job - same menu option, depends on what focus is
			toolbar.Copy();
			this.Cursor = Cursors.Default;
		}


		/// <summary>
		/// populate order selector on open
		/// </summary>
		private void jobPopupMenu_Opened(object sender, System.EventArgs e)
		{
			// The submenu is looked up by its Name string, so renaming it in the designer breaks
			// this lookup; the bool that PopulatePositions returns enables or disables the
			// Position submenu.
			jobPopupMenu.Items["toolStripPositionMenuItem"].Enabled = jobs.PopulatePositions(positionToolStripComboBox);
		}

		/// <summary>
		/// Set job position from the selector
		/// </summary>
		private void positionToolStripComboBox_DropDownClosed(object sender, System.EventArgs e)
		{
            // The chosen position is never applied: a modal dialog is shown and the popup is then
            // closed.
            string trialtext = "Changing print job queue position is not available in trial version";
            TrialNagScreen trialNag = new TrialNagScreen(trialtext);
            trialNag.ShowDialog();
            jobPopupMenu.Close();
		}

		
		/// <summary>
		/// Set the looks of the job view - large icons, small icons, list or detail 
		/// </summary>
		private void largeIconsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// The four view handlers each make one call into the toolbar wrapper.
			toolbar.SetJobsLargeIcons();
		}
		private void smallIconsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			toolbar.SetJobsSmallIcons();
		}
		private void listToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			toolbar.SetJobsList();
		}
		private void detailsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			toolbar.SetJobsDetails();
		}
		private void toolStripSortItem_DropDownClosed(object sender, System.EventArgs e)
		{
			// Either jobs sort combo reapplies the ordering, then the Jobs drop-down is hidden so
			// the menu closes once a choice is made.
			toolbar.SetJobsOrdering();
			toolStripJobs.HideDropDown();
		}
		private void toolStripSortOrder_DropDownClosed(object sender, System.EventArgs e)
		{
			toolbar.SetJobsOrdering();
			toolStripJobs.HideDropDown();
		}
		
		
		/// <summary>
		/// Set the looks of the printer view - large or small icons
		/// </summary>
		private void printerLargeIconsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			toolbar.SetPrintersLargeIcons();
		}
		private void printerSmallIconsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			toolbar.SetPrintersSmallIcons();
		}
		private void toolStripPrinterSortItem_DropDownClosed(object sender, System.EventArgs e)
		{
			// Either printer sort combo reapplies the ordering and hides the Printers drop-down,
			// mirroring the jobs handlers.
			toolbar.SetPrinterOrdering();
			toolStripPrinters.HideDropDown();
		}
		private void toolStripPrinterSortOrder_DropDownClosed(object sender, System.EventArgs e)
		{
			toolbar.SetPrinterOrdering();
			toolStripPrinters.HideDropDown();
		}
		
		
		/// <summary>
		/// Open the help guide
		/// </summary>
		private void guideToolStripHelp_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			// The guide is also bound to F1 through the menu item's shortcut.
			toolbar.Guide();
			this.Cursor = Cursors.Default;
		}


		/// <summary>
		/// Attempt to get newer version
		/// </summary>
		private void checkUpdatesToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			toolbar.CheckUpdates();
			this.Cursor = Cursors.Default;
		}


		/// <summary>
		/// Open the about dialogue
		/// </summary>
		private void aboutToolStripHelp_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			toolbar.About();
			this.Cursor = Cursors.Default;
		}

		
		/// <summary>
		/// Open support email link
		/// </summary>
		private void supportToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			// Each Help menu item wraps its toolbar call in the same wait-cursor pattern.
			toolbar.Support();
			this.Cursor = Cursors.Default;
		}


		/// <summary>
		/// Open the product website
		/// </summary>
		private void visitEldaRaToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			toolbar.Visit();
			this.Cursor = Cursors.Default;
		}


		/// <summary>
		/// Change printer being viewed and any attached buttons based on new selection
		/// </summary>
		private void PrinterSelectionChanged(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			// Selection changes use the parameterless NoteEvent; mouse, key and label-edit events
			// go to overloads that receive the event arguments.
			printers.NoteEvent();
			this.Cursor = Cursors.Default;
		}
		private void PrintersList_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			printers.NoteEvent(e);
			this.Cursor = Cursors.Default;
		}
		private void PrintersList_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// MouseDown and MouseClick both pass to NoteEvent(e), so one click reaches the
			// printers wrapper twice: once on press and once on click.
			printers.NoteEvent(e);
		}
		private void PrintersList_Enter(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			// Focus entering the printers list calls NoteFocus, whereas the jobs list calls
			// NoteEvent on Enter.
			printers.NoteFocus();
			this.Cursor = Cursors.Default;
		}
		private void PrintersList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			printers.NoteEvent(e);
		}
		private void PrintersList_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// DragOver and DragDrop fire here because PrintersList has AllowDrop set; JobsList
			// does not set it and only starts drags.
			printers.DragOver(e);
		}
		private void PrintersList_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			printers.DragDrop(e);
		}
		private void PrintersList_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			printers.ItemDrag(e);
		}
		private void PrintersList_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			// Called after an in-place label edit, which LabelEdit enables on this list.
			printers.NoteEvent(e);
			this.Cursor = Cursors.Default;
		}

		
		/// <summary>
		/// Change selected job and mouse menu
		/// </summary>
		private void JobSelectionChanged(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			// Selection change and Enter on the jobs list both call the same parameterless
			// NoteEvent.
			jobs.NoteEvent();
			this.Cursor = Cursors.Default;
		}
		private void JobDoubleClicked(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			// Double-click has its own wrapper entry point, separate from selection changes.
			jobs.NoteDoubleClick();
			this.Cursor = Cursors.Default;
		}
		private void JobsList_Enter(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			jobs.NoteEvent();
			this.Cursor = Cursors.Default;
		}
		private void JobsList_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Only MouseDown is forwarded for the jobs list; it has no MouseClick handler.
			jobs.NoteEvent(e);
		}
		private void JobsList_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			jobs.NoteEvent(e);
			this.Cursor = Cursors.Default;
		}
		private void JobsList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{

			// Key presses go to the wrapper, including keys that match popup menu shortcuts.
			jobs.NoteEvent(e);
		}		
		private void JobsList_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			// Starts a drag from the jobs list; drops are handled by the printers list handlers
			// above.
			jobs.ItemDrag(e);
		}		
		private void JobsList_ColumnWidthChanged(object sender, System.Windows.Forms.ColumnWidthChangedEventArgs e)
		{
			// Only the index of the resized column is passed on, not its new width.
			jobs.ColumnWidthChanged(e.ColumnIndex);
		}
	}
}
