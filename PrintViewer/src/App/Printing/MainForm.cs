/*
 * Main window with a queue list on the left of a split view, a grid on the right, a status strip
 * and a help menu. The constructor hands the controls to three helpers (StatusBarUpdater,
 * PrinterListController, PrinterGridController), and nearly every UI event is forwarded to the
 * list or grid controller. Load restores window size and splitter position from RegistrySettings,
 * then initializes each helper in its own try block before revealing the split container. Closing
 * takes two passes: the first close is cancelled and the helpers are asked to stop, then a 100 ms
 * timer closes the form again once none reports busy, and only that second pass saves the layout.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace App.Printing
{
    public class MainForm : Form
    {
        private const string IniSect = "Main";
        /// <summary>
        /// Null until the first accepted close request; whether it exists and whether it is still
        /// Enabled decide which pass of mmnMain_FormClosing runs.
        /// </summary>
        Timer tmClosing;
        System.ComponentModel.IContainer components;
        private StatusStrip stsIndicators;
        private ToolStripProgressBar pbProgress;
        private ToolStripStatusLabel stlStatus;
        private ContextMenuStrip ctxView;
        private ContextMenuStrip ctxQueue;
        private SplitContainer splMain;
        private ToolStrip tlsQueue;
        private ToolStripDropDownButton ddbAdd;
        private ListView lsvQueue;
        private ToolStrip tlsView;
        private ToolStripDropDownButton ddbSettings;
        private ToolStripDropDownButton ddbHelp;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem mnuHelpHelp;
        private ToolStripMenuItem mnuHelpAbout;
        private ToolStripMenuItem mnuHelpLog;
        private ToolStripMenuItem mnuHelpLinks;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem mnuHelpUpdate;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem mnuHelpFeedback;
        private ToolStripMenuItem mnuHelpDiag;
        private ToolStripSeparator toolStripSeparator4;
        public PrinterListController ListController;
        public PrinterGridController GridController;
        private PrinterGridView lsvView;
        public StatusBarUpdater StatusUpdater;
        /// <summary>
        /// Width and height of the window in the Normal state only, set by Load and mmnMain_Resize
        /// and written to the registry on the final close, so a maximized window still restores to
        /// its last normal size.
        /// </summary>
        public int SavedWidth;
        public int SavedHeight;

        /// <summary>
        /// S: Constructor
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        public MainForm()
        {
            // Must run before the helpers are built, because the control fields they receive are
            // null until this call creates them.
            InitializeComponent();
            // Any access to a control from a thread other than the UI thread now throws
            // InvalidOperationException, so work the helpers do in the background has to marshal
            // control updates back to the UI thread.
            Control.CheckForIllegalCrossThreadCalls = true;
            this.StatusUpdater = new StatusBarUpdater(this.stlStatus, this.pbProgress);
            // Passing by ref lets the controller use the form's own field variables rather than
            // copies of their current values.
            this.ListController = new PrinterListController(this, ref this.lsvQueue, ref this.ddbAdd, ref this.ctxQueue);
            this.GridController = new PrinterGridController(this, ref this.lsvView, ref this.ddbSettings, ref this.ctxView);
        }

        /// <summary>
        /// E: Startup event.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void mmnMain_Load(object sender, EventArgs e)
        {
            Text = LocalizedResources.LoadProductName();
            // The two branches differ only in the line they log; startup continues the same way in
            // both.
            if (Program.Session.Current != Program.Session.Expected)
            { ErrorLogger.Log(AppStrings.LogSessionMismatch()); }
            else
            { ErrorLogger.Log(AppStrings.LogSessionMatch()); }

            // Each startup step sits in its own try so a failure is logged and the later steps
            // still run.
            try
            {
                // The designer size is kept as the saved size when the registry has none.
                SavedWidth = this.Width;
                SavedHeight = this.Height;
                Size wrkSize = Size.Empty;
                bool wrkState = false;
                // Assigning Width and Height raises Resize; in the Normal state mmnMain_Resize
                // then stores the same values again, so both assignments agree.
                if (RegistrySettings.TryGetDisplaySize(ref wrkSize, ref wrkState) == true)
                {
                    this.Width = SavedWidth = wrkSize.Width;
                    this.Height = SavedHeight = wrkSize.Height;
                    // Maximizing after the size is set keeps the stored dimensions as the size the
                    // window returns to when restored.
                    if (wrkState == true)
                    { this.WindowState = FormWindowState.Maximized; }
                }
                int wrkSplitter;
                // A value of zero or less is treated as no saved position, leaving the designer
                // distance of 193 in place.
                if ((wrkSplitter = RegistrySettings.GetSplitterPosition()) > 0)
                { this.splMain.SplitterDistance = wrkSplitter; }
            }
            catch { ErrorLogger.Log(AppStrings.LogRestoreSizeFailed()); }

            try
            { this.StatusUpdater.HideStatus(); }
            catch { ErrorLogger.Log(AppStrings.LogStatusInitFailed()); }

            try
            { this.ListController.Initialize(); }
            catch { ErrorLogger.Log(AppStrings.LogQueueInitFailed()); }

            try
            { this.GridController.Initialize(); }
            catch { ErrorLogger.Log(AppStrings.LogViewInitFailed()); }

            // splMain starts hidden in InitializeComponent; showing it only now keeps the lists
            // out of view until every initialization step has been tried.
            splMain.Visible = true;
        }
        /// <summary>
        /// E: Shutdown timer event.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void CheckTimer_Tick(object sender, EventArgs e)
        {
            // If any helper still reports busy, return and wait for the next tick 100 ms later;
            // there is no tick limit, so closing waits as long as a helper stays busy.
            if (this.StatusUpdater.IsBusy() == true ||
                this.ListController.IsBusy() == true ||
                this.GridController.IsBusy() == true)
            { return; }
            // Stopping the timer first makes tmClosing.Enabled false, which is how the re-entered
            // FormClosing handler knows it may let this Close go through.
            tmClosing.Stop();
            ErrorLogger.Log(AppStrings.LogShutdownComplete());
            this.Close();
        }

        /// <summary>
        /// E: Form closing.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void mmnMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The wait cursor stays on for the whole shutdown unless the user declines the
            // confirmation below.
            this.Cursor = Cursors.WaitCursor;
            // The first close request is always cancelled here; tmClosing being null means shutdown
            // has not started yet. The form closes only when CheckTimer_Tick calls Close after the
            // background work has stopped.
            if (tmClosing == null)
            {
                e.Cancel = true;
                // Prepare
                StringBuilder wrkBuffer = new StringBuilder(AppStrings.EmptyText());
                // Each warning is added only when its registry flag is set and its condition
                // holds; with both flags set and printers both paused and active, both warnings
                // are joined ahead of the question.
                if (RegistrySettings.GetWindowFlag(RegistrySettings.WindowField.WarnPausedOnClose) && ListController.AnyPrinterPaused() == true)
                { wrkBuffer.Append(AppStrings.PausedPrintersWarning()); }
                if (RegistrySettings.GetWindowFlag(RegistrySettings.WindowField.WarnActiveOnClose) && ListController.AnyPrinterActive() == true)
                { wrkBuffer.Append(AppStrings.ActivePrintersWarning()); }
                // No message box appears when neither warning applies; any answer other than Yes
                // leaves tmClosing null, so the next close attempt runs these checks again from
                // scratch.
                if (wrkBuffer.Length > 0 && MessageBox.Show(wrkBuffer.ToString() + AppStrings.CloseConfirmQuestion(),
                    LocalizedResources.LoadProductName(),
                    MessageBoxButtons.YesNo) != DialogResult.Yes)
                { this.Cursor = Cursors.Default; return; }
                // Start task to shut down threads
                this.Text += AppStrings.ClosingSuffix();
                // The stop requests go out before the timer is created, so the first tick already
                // polls helpers that were told to finish.
                this.StatusUpdater.ResetStatus();
                this.ListController.RequestStop();
                this.GridController.RequestStop();
                // The timer polls every 100 ms; its Tick handler calls Close again once the
                // controllers stop reporting busy. A non-null tmClosing marks that shutdown has
                // begun, so later closing attempts take the else branch.
                tmClosing = new Timer() { Interval = 100 };
                tmClosing.Tick += this.CheckTimer_Tick;
                tmClosing.Start();
            }
            else
            {
                // Close after tasks are done
                if (tmClosing.Enabled == true)
                {
                    // A close attempt while the timer is still polling, such as a second click on
                    // the close box, is cancelled here.
                    e.Cancel = true;
                    return;
                }

                // The stored Normal-state size is saved rather than the current one, with the
                // maximized state passed as a separate flag.
                Size wrkSize = Size.Empty;
                wrkSize.Width = SavedWidth;
                wrkSize.Height = SavedHeight;
                RegistrySettings.SetDisplaySize(wrkSize, (this.WindowState == FormWindowState.Maximized));
                RegistrySettings.SetSplitterPosition(this.splMain.SplitterDistance);
                // Resuming the queue is the last work before the form closes, done only when the
                // registry flag asks for it.
                if (RegistrySettings.GetWindowFlag(RegistrySettings.WindowField.ResumeOnClose) == true)
                { this.ListController.ResumeAll(); }
                e.Cancel = false;
            }
        }

        /// <summary>
        /// E: Resizing event.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void mmnMain_Resize(object sender, EventArgs e)
        {
            // Only Normal-state sizes are kept, so maximizing or minimizing never overwrites the
            // size to restore.
            if (this.WindowState == FormWindowState.Normal)
            {
                SavedWidth = this.Width;
                SavedHeight = this.Height;
            }
        }

        /// <summary>
        /// E: Queue: Key event.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void lsvQueue_KeyDown(object sender, KeyEventArgs e)
        { 
            // Queue list events are all handled by ListController; this form only routes them.
            this.ListController.OnKeyDown(e);
        }

        /// <summary>
        /// E: Queue: Selection event.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void lsvQueue_SelectedIndexChanged(object sender, EventArgs e)
        { 
            // Runs on every selection change, including when the selection is cleared.
            this.ListController.ShowSelected(false);
        }

        /// <summary>
        /// E: Queue: Drop event.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void lsvQueue_DragDrop(object sender, DragEventArgs e)
        {
            this.ListController.OnDragDrop(e);
        }

        /// <summary>
        /// E: Queue: Drag over event.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void lsvQueue_DragOver(object sender, DragEventArgs e)
        {
            this.ListController.OnDragOver(e);
        }

        /// <summary>
        /// E: Queue: Drag event.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void lsvQueue_ItemDrag(object sender, ItemDragEventArgs e)
        {
            ListController.BeginDrag();
        }

        /// <summary>
        /// E: Queue: Modify event.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void lsvQueue_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            this.ListController.OnLabelEdit(e);
        }

        /// <summary>
        /// E: Queue: Popup event.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void ddbAdd_DropDownOpening(object sender, EventArgs e)
        {
            this.ListController.UpdateMenuState();
        }

        /// <summary>
        /// E: Queue: Context menu event.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void ctxQueue_Opening(object sender, CancelEventArgs e)
        {
            this.ListController.OnMenuOpening(e);
        }

        /// <summary>
        /// E: View: Open event.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void lsvView_DoubleClick(object sender, EventArgs e)
        {
            // Grid list events go to GridController in the same way as the queue events above.
            this.GridController.OpenSelected();
        }

        /// <summary>
        /// E: View: Modify event.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void lsvView_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            this.GridController.OnLabelEdit(e);
        }

        /// <summary>
        /// E: View: Key event.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void lsvView_KeyDown(object sender, KeyEventArgs e)
        {
            this.GridController.OnKeyDown(e);
        }

        /// <summary>
        /// E: View: Drag event.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void lsvView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            this.GridController.BeginDrag();
        }

        /// <summary>
        /// E: View: Column width event.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void lsvView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // Only the index of the resized column is passed on.
            this.GridController.OnColumnWidthChanged(e.ColumnIndex);
        }

        /// <summary>
        /// E: View: Popup event.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void ddbSettings_DropDownOpening(object sender, EventArgs e)
        {
            this.GridController.UpdateMenuState();
        }

        /// <summary>
        /// E: View: Context menu event.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void ctxView_Opening(object sender, CancelEventArgs e)
        {
            this.GridController.OnMenuOpening(e);
        }

        /// <summary>
        /// E: Help: Help software.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void mnuHelpHelp_Click(object sender, EventArgs e)
        {
            // Shown modeless and not kept; WinForms disposes a form opened with Show when it is
            // closed.
            PageViewerForm frmHelp = new PageViewerForm();
            frmHelp.Show();
        }

        /// <summary>
        /// E: Help: Diagnostics.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void mnuHelpDiag_Click(object sender, EventArgs e)
        {
            try
            {
                InfoForm frmDiag = new InfoForm();
                // Setting Owner keeps the diagnostics window above the main form and closes it
                // together with the main form.
                frmDiag.Owner = this;
                frmDiag.Show();
            }
            catch { }
        }

        /// <summary>
        /// E: Help: Feedback.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void mnuHelpFeedback_Click(object sender, EventArgs e)
        {
            // The cursor is reset after the try/catch, so it returns to normal whether the launch
            // works or fails.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // The URL is built by plain concatenation and passed to Process.Start, which hands
                // it to the shell to open in the default handler; the last part comes from
                // UrlHelper.GetReference.
                Process.Start(AppStrings.WebSiteUrl() + LocalizedResources.LoadText01() + AppStrings.FeedbackQuery() + LocalizedResources.LoadText03() + AppStrings.FeedbackReference() + UrlHelper.GetReference());
            }
            catch (Exception wrkException)
            {
                // The failure is both logged with the exception and shown to the user.
                ErrorLogger.Log(AppStrings.LogFeedbackFailed(), wrkException);
                MessageBox.Show(AppStrings.FeedbackFailedMessage(), AppStrings.ErrorCaption());
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// E: Help: About event.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void mnuHelpAbout_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // Same launch pattern as the feedback item, ending in the about page path.
                Process.Start(AppStrings.WebSiteUrl() + LocalizedResources.LoadText01() + AppStrings.AboutPagePath());
            }
            catch (Exception wrkException)
            {
                ErrorLogger.Log(AppStrings.LogOpenPageFailed(), wrkException);
                MessageBox.Show(AppStrings.OpenPageFailedMessage(), AppStrings.OpenPageFailedCaption());
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// E: Help: Log.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void mnuHelpLog_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // Same launch pattern again, ending in the log page path.
                Process.Start(AppStrings.WebSiteUrl() + LocalizedResources.LoadText01() + AppStrings.LogPagePath());
            }
            catch (Exception wrkException)
            {
                ErrorLogger.Log(AppStrings.LogOpenPageFailed(), wrkException);
                MessageBox.Show(AppStrings.OpenPageFailedMessage(), AppStrings.OpenPageFailedCaption());
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// E: Help: Links event.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void mnuHelpLinks_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            UrlHelper frmLinks = new UrlHelper();
            // ShowDialog blocks until the dialog closes, and a form shown modally is not disposed
            // on close, hence the explicit Dispose right after.
            frmLinks.ShowDialog();
            frmLinks.Dispose();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// E: Help: Update event.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        private void mnuHelpUpdate_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            UpdateCheckForm frmUpdate = new UpdateCheckForm();
            // Same modal pattern: the update form is disposed explicitly once ShowDialog returns.
            frmUpdate.ShowDialog();
            frmUpdate.Dispose();
            this.Cursor = Cursors.Default;
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the two context menus created with it in InitializeComponent, so
            // disposing it releases them along with the form.
            if (disposing && this.components != null)
            { this.components.Dispose(); }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control, wires each handler above, and sets the layout while layout is
        /// suspended. The context menus are created inside components so Dispose frees them,
        /// FixedPanel.Panel1 keeps the queue's width fixed while the window resizes, and splMain is
        /// left hidden until Load finishes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.stsIndicators = new StatusStrip();
            this.pbProgress = new ToolStripProgressBar();
            this.stlStatus = new ToolStripStatusLabel();
            this.ctxView = new ContextMenuStrip(this.components);
            this.ctxQueue = new ContextMenuStrip(this.components);
            this.splMain = new SplitContainer();
            this.tlsQueue = new ToolStrip();
            this.ddbAdd = new ToolStripDropDownButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.lsvQueue = new ListView();
            this.tlsView = new ToolStrip();
            this.ddbSettings = new ToolStripDropDownButton();
            this.ddbHelp = new ToolStripDropDownButton();
            this.mnuHelpHelp = new ToolStripMenuItem();
            this.mnuHelpDiag = new ToolStripMenuItem();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.mnuHelpFeedback = new ToolStripMenuItem();
            this.mnuHelpAbout = new ToolStripMenuItem();
            this.mnuHelpLog = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.mnuHelpUpdate = new ToolStripMenuItem();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.mnuHelpLinks = new ToolStripMenuItem();
            this.lsvView = new PrinterGridView();
            this.stsIndicators.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splMain)).BeginInit();
            this.splMain.Panel1.SuspendLayout();
            this.splMain.Panel2.SuspendLayout();
            this.splMain.SuspendLayout();
            this.tlsQueue.SuspendLayout();
            this.tlsView.SuspendLayout();
            this.SuspendLayout();
            // stsIndicators
            this.stsIndicators.Items.AddRange(new ToolStripItem[] { this.pbProgress, this.stlStatus });
            this.stsIndicators.Location = new Point(0, 508);
            this.stsIndicators.Name = AppStrings.StatusStripName();
            this.stsIndicators.Size = new Size(898, 22);
            this.stsIndicators.TabIndex = 3;
            this.stsIndicators.Text = AppStrings.StatusStripText();
            this.stsIndicators.UseWaitCursor = true;
            // pbProgress
            this.pbProgress.AutoSize = false;
            this.pbProgress.Margin = new Padding(1, 3, 5, 3);
            this.pbProgress.Name = AppStrings.ProgressBarName();
            this.pbProgress.Size = new Size(100, 16);
            // stlStatus
            this.stlStatus.Name = AppStrings.StatusLabelName();
            this.stlStatus.Size = new Size(97, 17);
            this.stlStatus.Text = AppStrings.StatusLabelName();
            // ctxView
            this.ctxView.Name = AppStrings.ViewMenuName();
            this.ctxView.Size = new Size(61, 4);
            this.ctxView.Opening += new CancelEventHandler(this.ctxView_Opening);
            // ctxQueue
            this.ctxQueue.Name = AppStrings.QueueMenuName();
            this.ctxQueue.Size = new Size(61, 4);
            this.ctxQueue.Opening += new CancelEventHandler(this.ctxQueue_Opening);
            // splMain
            this.splMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.splMain.FixedPanel = FixedPanel.Panel1;
            this.splMain.Location = new Point(0, 0);
            this.splMain.Name = AppStrings.SplitterName();
            this.splMain.Panel1.Controls.Add(this.tlsQueue);
            this.splMain.Panel1.Controls.Add(this.lsvQueue);
            this.splMain.Panel1.UseWaitCursor = true;
            this.splMain.Panel2.Controls.Add(this.tlsView);
            this.splMain.Panel2.Controls.Add(this.lsvView);
            this.splMain.Panel2.UseWaitCursor = true;
            this.splMain.Size = new Size(898, 505);
            this.splMain.SplitterDistance = 193;
            this.splMain.SplitterWidth = 2;
            this.splMain.TabIndex = 8;
            this.splMain.UseWaitCursor = true;
            this.splMain.Visible = false;
            // tlsQueue
            this.tlsQueue.GripStyle = ToolStripGripStyle.Hidden;
            this.tlsQueue.Items.AddRange(new ToolStripItem[] { this.ddbAdd });
            this.tlsQueue.Location = new Point(0, 0);
            this.tlsQueue.Name = AppStrings.QueueToolStripName();
            this.tlsQueue.Size = new Size(193, 25);
            this.tlsQueue.TabIndex = 2;
            this.tlsQueue.Text = AppStrings.ToolStripText();
            this.tlsQueue.UseWaitCursor = true;
            // ddbAdd
            this.ddbAdd.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.ddbAdd.DropDownItems.AddRange(new ToolStripItem[] { this.toolStripSeparator1 });
            this.ddbAdd.Image = ((Image)(resources.GetObject(AppStrings.AddButtonImageKey())));
            this.ddbAdd.ImageTransparentColor = Color.Magenta;
            this.ddbAdd.Name = AppStrings.AddButtonName();
            this.ddbAdd.Size = new Size(60, 22);
            this.ddbAdd.Text = AppStrings.AddButtonText();
            this.ddbAdd.DropDownOpening += new EventHandler(this.ddbAdd_DropDownOpening);
            // toolStripSeparator1
            this.toolStripSeparator1.Name = AppStrings.Separator1Name();
            this.toolStripSeparator1.Size = new Size(57, 6);
            // lsvQueue
            this.lsvQueue.Activation = ItemActivation.OneClick;
            this.lsvQueue.AllowDrop = true;
            this.lsvQueue.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lsvQueue.BorderStyle = BorderStyle.None;
            this.lsvQueue.ContextMenuStrip = this.ctxQueue;
            this.lsvQueue.HeaderStyle = ColumnHeaderStyle.None;
            this.lsvQueue.HideSelection = false;
            this.lsvQueue.LabelEdit = true;
            this.lsvQueue.Location = new Point(0, 28);
            this.lsvQueue.MultiSelect = false;
            this.lsvQueue.Name = AppStrings.QueueListName();
            this.lsvQueue.ShowItemToolTips = true;
            this.lsvQueue.Size = new Size(190, 477);
            this.lsvQueue.TabIndex = 1;
            this.lsvQueue.UseCompatibleStateImageBehavior = false;
            this.lsvQueue.UseWaitCursor = true;
            this.lsvQueue.View = View.List;
            this.lsvQueue.AfterLabelEdit += new LabelEditEventHandler(this.lsvQueue_AfterLabelEdit);
            this.lsvQueue.ItemDrag += new ItemDragEventHandler(this.lsvQueue_ItemDrag);
            this.lsvQueue.SelectedIndexChanged += new EventHandler(this.lsvQueue_SelectedIndexChanged);
            this.lsvQueue.DragDrop += new DragEventHandler(this.lsvQueue_DragDrop);
            this.lsvQueue.DragOver += new DragEventHandler(this.lsvQueue_DragOver);
            this.lsvQueue.KeyDown += new KeyEventHandler(this.lsvQueue_KeyDown);
            // tlsView
            this.tlsView.GripStyle = ToolStripGripStyle.Hidden;
            this.tlsView.Items.AddRange(new ToolStripItem[] { this.ddbSettings, this.ddbHelp });
            this.tlsView.Location = new Point(0, 0);
            this.tlsView.Name = AppStrings.ViewToolStripName();
            this.tlsView.Size = new Size(703, 25);
            this.tlsView.TabIndex = 1;
            this.tlsView.Text = AppStrings.ToolStripText();
            this.tlsView.UseWaitCursor = true;
            // ddbSettings
            this.ddbSettings.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.ddbSettings.Image = ((Image)(resources.GetObject(AppStrings.SettingsButtonImageKey())));
            this.ddbSettings.ImageTransparentColor = Color.Magenta;
            this.ddbSettings.Name = AppStrings.SettingsButtonName();
            this.ddbSettings.Size = new Size(43, 22);
            this.ddbSettings.Text = AppStrings.SettingsButtonText();
            this.ddbSettings.DropDownOpening += new EventHandler(this.ddbSettings_DropDownOpening);
            // ddbHelp
            this.ddbHelp.Alignment = ToolStripItemAlignment.Right;
            this.ddbHelp.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.ddbHelp.DropDownItems.AddRange(new ToolStripItem[] {
                this.mnuHelpHelp,
                this.mnuHelpDiag,
                this.toolStripSeparator4,
                this.mnuHelpFeedback,
                this.mnuHelpAbout,
                this.mnuHelpLog,
                this.toolStripSeparator2,
                this.mnuHelpUpdate,
                this.toolStripSeparator3,
                this.mnuHelpLinks });
            this.ddbHelp.Image = ((Image)(resources.GetObject(AppStrings.HelpButtonImageKey())));
            this.ddbHelp.ImageTransparentColor = Color.Magenta;
            this.ddbHelp.Margin = new Padding(0, 1, 13, 2);
            this.ddbHelp.Name = AppStrings.HelpButtonName();
            this.ddbHelp.ShowDropDownArrow = false;
            this.ddbHelp.Size = new Size(26, 22);
            this.ddbHelp.Text = AppStrings.HelpButtonText();
            // mnuHelpHelp
            this.mnuHelpHelp.Image = LocalizedResources.LoadHelpIcon();
            this.mnuHelpHelp.Name = AppStrings.HelpItemName();
            this.mnuHelpHelp.ShortcutKeys = Keys.F1;
            this.mnuHelpHelp.Size = new Size(185, 22);
            this.mnuHelpHelp.Text = AppStrings.HelpItemText();
            this.mnuHelpHelp.Click += new EventHandler(this.mnuHelpHelp_Click);
            // mnuHelpDiag
            this.mnuHelpDiag.Name = AppStrings.DiagItemName();
            this.mnuHelpDiag.Size = new Size(185, 22);
            this.mnuHelpDiag.Text = AppStrings.DiagItemText();
            this.mnuHelpDiag.Click += new EventHandler(this.mnuHelpDiag_Click);
            // toolStripSeparator4
            this.toolStripSeparator4.Name = AppStrings.Separator4Name();
            this.toolStripSeparator4.Size = new Size(182, 6);
            // mnuHelpFeedback
            this.mnuHelpFeedback.Name = AppStrings.FeedbackItemName();
            this.mnuHelpFeedback.Size = new Size(185, 22);
            this.mnuHelpFeedback.Text = AppStrings.FeedbackItemText();
            this.mnuHelpFeedback.Click += new EventHandler(this.mnuHelpFeedback_Click);
            // mnuHelpAbout
            this.mnuHelpAbout.Image = LocalizedResources.LoadHelpIcon();
            this.mnuHelpAbout.Name = AppStrings.AboutItemName();
            this.mnuHelpAbout.Size = new Size(185, 22);
            this.mnuHelpAbout.Text = AppStrings.AboutItemText();
            this.mnuHelpAbout.Click += new EventHandler(this.mnuHelpAbout_Click);
            // mnuHelpLog
            this.mnuHelpLog.Name = AppStrings.LogItemName();
            this.mnuHelpLog.Size = new Size(185, 22);
            this.mnuHelpLog.Text = AppStrings.LogItemText();
            this.mnuHelpLog.Click += new EventHandler(this.mnuHelpLog_Click);
            // toolStripSeparator2
            this.toolStripSeparator2.Name = AppStrings.Separator2Name();
            this.toolStripSeparator2.Size = new Size(182, 6);
            // mnuHelpUpdate
            this.mnuHelpUpdate.Image = LocalizedResources.LoadIcon13();
            this.mnuHelpUpdate.Name = AppStrings.UpdateItemName();
            this.mnuHelpUpdate.Size = new Size(185, 22);
            this.mnuHelpUpdate.Text = AppStrings.UpdateItemText();
            this.mnuHelpUpdate.Click += new EventHandler(this.mnuHelpUpdate_Click);
            // toolStripSeparator3
            this.toolStripSeparator3.Name = AppStrings.Separator3Name();
            this.toolStripSeparator3.Size = new Size(182, 6);
            // mnuHelpLinks
            this.mnuHelpLinks.Name = AppStrings.LinksItemName();
            this.mnuHelpLinks.Size = new Size(185, 22);
            this.mnuHelpLinks.Text = AppStrings.LinksItemText();
            this.mnuHelpLinks.Click += new EventHandler(this.mnuHelpLinks_Click);
            // lsvView
            this.lsvView.Activation = ItemActivation.OneClick;
            this.lsvView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lsvView.BorderStyle = BorderStyle.None;
            this.lsvView.ContextMenuStrip = this.ctxView;
            this.lsvView.FullRowSelect = true;
            this.lsvView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lsvView.HideSelection = false;
            this.lsvView.LabelEdit = true;
            this.lsvView.Location = new Point(0, 28);
            this.lsvView.Name = AppStrings.ViewListName();
            this.lsvView.ShowItemToolTips = true;
            this.lsvView.Size = new Size(700, 477);
            this.lsvView.TabIndex = 0;
            this.lsvView.UseCompatibleStateImageBehavior = false;
            this.lsvView.UseWaitCursor = true;
            this.lsvView.AfterLabelEdit += new LabelEditEventHandler(this.lsvView_AfterLabelEdit);
            this.lsvView.ColumnWidthChanged += new ColumnWidthChangedEventHandler(this.lsvView_ColumnWidthChanged);
            this.lsvView.ItemDrag += new ItemDragEventHandler(this.lsvView_ItemDrag);
            this.lsvView.DoubleClick += new EventHandler(this.lsvView_DoubleClick);
            this.lsvView.KeyDown += new KeyEventHandler(this.lsvView_KeyDown);
            // MainForm
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(898, 530);
            this.Controls.Add(this.splMain);
            this.Controls.Add(this.stsIndicators);
            this.Icon = ((Icon)(resources.GetObject(AppStrings.FormIconKey())));
            this.MinimumSize = new Size(470, 380);
            this.Name = AppStrings.FormName();
            this.UseWaitCursor = true;
            this.FormClosing += new FormClosingEventHandler(this.mmnMain_FormClosing);
            this.Load += new EventHandler(this.mmnMain_Load);
            this.Resize += new EventHandler(this.mmnMain_Resize);
            this.stsIndicators.ResumeLayout(false);
            this.stsIndicators.PerformLayout();
            this.splMain.Panel1.ResumeLayout(false);
            this.splMain.Panel1.PerformLayout();
            this.splMain.Panel2.ResumeLayout(false);
            this.splMain.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splMain)).EndInit();
            this.splMain.ResumeLayout(false);
            this.tlsQueue.ResumeLayout(false);
            this.tlsQueue.PerformLayout();
            this.tlsView.ResumeLayout(false);
            this.tlsView.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }

}
