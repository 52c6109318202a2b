using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Printing;
using System.Threading;
using System.Management;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;
using System.IO;
using System.Drawing.Imaging;

namespace App.Printing
{
    /// <summary>
    /// Controls the printer list-view. One thread loads the printers and another, started after
    /// loading, passes jobs from redirecting printers to their targets. Item Tags hold printer
    /// indexes, and selectedIndex is one of these indexes, or -1 when nothing is selected.
    /// </summary>
    public class PrinterListController
    {
        #region fields

        /// <summary>
        /// Module name used by this controller. It is declared here and not read anywhere in this
        /// file.
        /// </summary>
        private const string ModuleName = "PrintersWrapper";

        /// <summary>
        /// Width of an icon when displayed as a large icon.
        /// </summary>
        private const int LargeIconWidth = 48;

        /// <summary>
        /// Height of an icon when displayed as a large icon.
        /// </summary>
        private const int LargeIconHeight = 48;

        /// <summary>
        /// Width of an icon when displayed as a small icon.
        /// </summary>
        private const int SmallIconWidth = 24;

        /// <summary>
        /// Height of an icon when displayed as a small icon.
        /// </summary>
        private const int SmallIconHeight = 24;

        /// <summary>
        /// Index used when no item is selected.
        /// </summary>
        private const int NoSelection = -1;

        /// <summary>
        /// Public state and kind constants. Nothing in this file reads them.
        /// </summary>
        public const int StateIdle = 0;
        public const int StateBusy = 1;
        public const int KindPlain = 0;
        public const int KindBold = 1;

        /// <summary>
        /// The main <see cref="MainForm"/>.
        /// </summary>
        private readonly MainForm mainForm;

        /// <summary>
        /// The list-view of the installed printers.
        /// </summary>
        private readonly ListView listView;

        /// <summary>
        /// The list of printers currently installed.
        /// </summary>
        private PrinterCollection printers;

        /// <summary>
        /// The thread that populates the list of installed printers.
        /// </summary>
        private Thread loaderThread;

        /// <summary>
        /// The thread that watches the redirecting printers.
        /// </summary>
        private Thread watcherThread;

        /// <summary>
        /// The color in which redirecting printers are shown.
        /// </summary>
        private readonly Color redirectColor = Color.DarkGreen;

        /// <summary>
        /// The color in which paused printers are shown.
        /// </summary>
        private readonly Color pausedColor = Color.Purple;

        /// <summary>
        /// The color in which printers reporting an error are shown.
        /// </summary>
        private readonly Color errorColor = Color.Red;

        /// <summary>
        /// Index of the item selected, -1 prior to any selection.
        /// </summary>
        private int selectedIndex = NoSelection;

        private readonly ImageList largeImages = new ImageList();
        private readonly ImageList smallImages = new ImageList();
        private bool firstLoad = true;

        /// <summary>
        /// Whether the background threads should stop.
        /// </summary>
        private bool stopRequested;

        /// <summary>
        /// In number of seconds, how frequently the redirecting printers are examined.
        /// </summary>
        private const int WatchIntervalSeconds = 5;

        /// <summary>
        /// Starts as true. Once a drag has moved over another printer, OnDragOver sets it to false,
        /// and after that a drop back onto the source printer is allowed.
        /// </summary>
        private bool dragStarted = true;
        private System.Windows.Forms.Timer renameTimer;

        /// <summary>
        /// The context menu used by the list-view.
        /// </summary>
        private readonly ContextMenuStrip contextMenu;

        /// <summary>
        /// The drop-down button of the main <see cref="MainForm"/>.
        /// </summary>
        private readonly ToolStripDropDownButton dropDownButton;

        /// <summary>
        /// The drop-down presenting all possible actions.
        /// </summary>
        private ToolStripMenuItem actionsMenu;

        /// <summary>
        /// Index of the resume drop-down item.
        /// </summary>
        private int resumeItemIndex;

        /// <summary>
        /// Index of the pause drop-down item.
        /// </summary>
        private int pauseItemIndex;

        /// <summary>
        /// The settings drop-down item.
        /// </summary>
        private ToolStripMenuItem settingsMenu;

        /// <summary>
        /// Index of the settings display as large icons drop-down item.
        /// </summary>
        private int largeIconsItemIndex;

        /// <summary>
        /// Index of the settings display as list drop-down item.
        /// </summary>
        private int listItemIndex;

        /// <summary>
        /// Index of the settings get-started drop-down item.
        /// </summary>
        private int getStartedItemIndex;

        /// <summary>
        /// Index of the first settings combo box.
        /// </summary>
        private int jobColumnItemIndex;

        /// <summary>
        /// Index of the second settings combo box.
        /// </summary>
        private int printerColumnItemIndex;

        #endregion

        #region initialization

        /// <summary>
        /// Creates the controller of the printer list.
        /// </summary>
        /// <param name="main">The main <see cref="MainForm"/>.</param>
        /// <param name="listView">A reference to the list-view object.</param>
        /// <param name="dropDown">A reference to the tool-strip drop-down item.</param>
        /// <param name="contextMenu">A reference to the list-view context menu.</param>
        public PrinterListController( MainForm main, ref ListView listView, ref ToolStripDropDownButton dropDown,
            ref ContextMenuStrip contextMenu )
        {
            mainForm = main;
            this.listView = listView;
            this.contextMenu = contextMenu;
            dropDownButton = dropDown;
            selectedIndex = NoSelection;
            firstLoad = true;
        }

        /// <summary>
        /// Builds the model.
        /// </summary>
        public void Initialize()
        {
            mainForm.Cursor = Cursors.WaitCursor;

            // Image index 0 is the normal icon and index 1 is the paused icon. UpdateItem picks
            // between them with IsPaused, so this adding order must be kept.
            largeImages.ImageSize = new Size( LargeIconWidth, LargeIconHeight );
            largeImages.TransparentColor = Color.White;
            smallImages.ImageSize = new Size( SmallIconWidth, SmallIconHeight );
            smallImages.TransparentColor = Color.White;
            largeImages.Images.Add( LocalizedResources.LoadPrinterIcon() );
            smallImages.Images.Add( LocalizedResources.LoadPrinterIcon() );
            largeImages.Images.Add( LocalizedResources.LoadPausedPrinterIcon() );
            smallImages.Images.Add( LocalizedResources.LoadPausedPrinterIcon() );
            listView.LargeImageList = largeImages;
            listView.SmallImageList = smallImages;

            BuildMenus();
            UpdateViewMode();

            // The sorter gets items through LookupPrinter, which returns null until the loader
            // thread has built the collection.
            listView.ListViewItemSorter = new ItemSorter( LookupPrinter );
            // The list stays disabled until OnLoadComplete, so no selection or drag can read a
            // partly built collection.
            listView.Enabled = false;

            mainForm.StatusUpdater.ShowMessage( AppStrings.LoadingPrinters() );

            loaderThread = new Thread( new ThreadStart( LoadPrinters ) );
            loaderThread.Start();

            if ( RegistrySettings.IsQueueRedirected() )
            {
                // Failure to show the information form is ignored, so it never stops start-up.
                try
                {
                    InfoForm newForm = new InfoForm();
                    newForm.Owner = mainForm;
                    newForm.Show();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Get the <see cref="FileItem"/> item at the given index.
        /// </summary>
        /// <param name="i">Index of the item to return.</param>
        /// <returns>The item with given index; null if no such item.</returns>
        private FileItem LookupPrinter( int i )
        {
            if ( null != printers )
            {
                return printers.GetPrinter( i );
            }
            return null;
        }

        /// <summary>
        /// Callback method invoked when the thread to populate the printers
        /// has finished executing.
        /// </summary>
        private void OnLoadComplete()
        {
            SortItems();

            // Blocks the UI thread for one second before the list is enabled.
            Thread.Sleep( 1000 );

            listView.Enabled = true;
            mainForm.StatusUpdater.Clear();

            mainForm.UseWaitCursor = false;
            mainForm.Cursor = Cursors.Default;

            if ( 0 == printers.GetCount() )
            {
                MessageBox.Show( Form.ActiveForm, AppStrings.NoPrinters(),
                    LocalizedResources.LoadProductName(), MessageBoxButtons.OK );
            }

            // The default printer is selected only on the first load, not after Reload. The check
            // on firstLoad runs before it is reset below.
            if ( RegistrySettings.GetWindowFlag( RegistrySettings.WindowField.SelectDefaultPrinter ) && firstLoad )
            {
                foreach ( ListViewItem item in listView.Items )
                {
                    FileItem p = printers.GetPrinter( (int)item.Tag );
                    if ( p.IsDefault() )
                    {
                        item.Selected = true;
                        selectedIndex = (int)item.Tag;
                        mainForm.GridController.ShowPrinter( p, true, null );
                        if ( RegistrySettings.GetWindowFlag( RegistrySettings.WindowField.OpenFirstJob ) )
                        {
                            mainForm.GridController.SelectFirstJob();
                        }
                        break;
                    }
                }
            }
            firstLoad = false;

            // The watcher starts only after loading has finished, because it reads the printers
            // field, which is null until LoadPrinters has assigned it.
            watcherThread = new Thread( new ThreadStart( WatchRedirectingPrinters ) );
            watcherThread.Start();
        }

        /// <summary>
        /// Start method for the thread that populates the printers.
        /// </summary>
        private void LoadPrinters()
        {
            // Clears a stop request left by an earlier Reload, so the new watcher thread started
            // from OnLoadComplete will loop.
            stopRequested = false;
            printers = new PrinterCollection( new PrinterCollection.PrinterLookup( AddPrinter ) );

            LoadCompleteCallback d = new LoadCompleteCallback( OnLoadComplete );
            // Invoke blocks until OnLoadComplete has run on the UI thread, so the loader thread
            // stays alive until the list is enabled.
            listView.Invoke( d );
        }

        /// <summary>
        /// Delegate method invoked for populating the list-view.
        /// </summary>
        /// <param name="printer">A reference to the actual printer object.</param>
        /// <param name="progressIndex">Progress index.</param>
        /// <param name="progressEndIndex">Progress total number fo steps.</param>
        private void AddPrinter( ref FileItem printer, int progressIndex, int progressEndIndex )
        {
            // Called from the loader thread while the collection is being built, so the call is
            // marshalled to the UI thread before the control is touched.
            if ( listView.InvokeRequired )
            {
                ItemUpdateCallback d = new ItemUpdateCallback( AddPrinter );
                listView.Invoke( d, new Object[] { printer, progressIndex, progressEndIndex } );
            }
            else
            {
                // Add the printer..
                ErrorLogger.Log( AppStrings.AddingPrinter() + printer.GetName() );
                ListViewItem item = new ListViewItem();
                // The Tag holds the printer's index in the collection. It is set from the count
                // before the add, so the first printer gets 0, the next 1, and so on. Every lookup
                // by Tag depends on this order matching PrinterCollection.
                item.Tag = listView.Items.Count;
                UpdateItem( ref item, ref printer );
                listView.Items.Add( item );
                mainForm.StatusUpdater.ShowProgress( progressIndex, progressEndIndex );
            }
        }

        /// <summary>
        /// Runs on the UI thread through Invoke from the watcher. itemIndex is a printer index,
        /// compared with item Tags rather than list positions, because sorting reorders the items.
        /// An empty jobPages means jobs left this printer. In that case only the grid is cleared,
        /// and only when this printer is selected.
        /// </summary>
        private void UpdatePrinterItem( FileItem item, int itemIndex, ArrayList jobPages )
        {
            item.Refresh();
            for ( int ji = 0; ji < listView.Items.Count; ji++ )
            {
                ListViewItem li = listView.Items[ji];
                if ( (int)li.Tag == itemIndex )
                {
                    if ( 0 == jobPages.Count )
                    {
                        if ( itemIndex == selectedIndex )
                        {
                            mainForm.GridController.Clear();
                        }
                    }
                    else if ( itemIndex == selectedIndex )
                    {
                        item.ReloadJobs( jobPages );
                        mainForm.GridController.ShowPrinter( item, false, jobPages );
                    }
                    else
                    {
                        item.ReloadJobs();
                    }
                    UpdateItem( ref li, ref item );
                    break;
                }
            }
        }

        /// <summary>
        /// Watch the redirecting printers for queued jobs and move them to their target
        /// printers.  This thread loops until a stop is requested.
        /// </summary>
        private void WatchRedirectingPrinters()
        {
            // Runs on the watcher thread, so every list-view change is marshalled with Invoke. The
            // printers field is read on each pass, and Reload sets it to null only after
            // StopWatching has joined or aborted this thread.
            while ( !stopRequested )            
            {
                for ( int pi = 0; pi < printers.GetCount(); pi++ )
                {
                    // Process redirecting printer jobs.
                    FileItem redirecting = printers.GetPrinter( pi );
                    if ( redirecting.IsRedirecting() )
                    {
                        FileItem target = printers.GetPrinter( redirecting.GetRedirectTarget() );
                        redirecting.ReloadJobs();
                        try
                        {
                            for ( int ji = 0; ji < redirecting.GetJobCount(); ji++ )
                            {
                                if ( stopRequested )
                                {
                                    return;
                                }
                                PrintJob job = redirecting.GetJob( ji );
                                if ( job.IsQueued() )
                                {
                                    // The job is passed on with a wait setting of 1 and the
                                    // source's copy mode. An empty page list counts as failure and
                                    // goes to the catch below.
                                    ArrayList pageNumbers = target.TransferJob( ref redirecting, ref job, 1, redirecting.IsCopyMode(), AppStrings.RedirectJobTag() );
                                    if ( 0 < pageNumbers.Count )
                                    {
                                        // The job now lives in the target printer.
                                        redirecting.RemoveJob( ji );
                                        // The next job has moved down into this index.
                                        ji--;
                                        ListUpdateCallback updateItem = UpdatePrinterItem;
                                        // The source is refreshed with an empty page list, which
                                        // clears the job grid if it is the selected printer. The
                                        // target gets the transferred page numbers so the grid can
                                        // show them.
                                        listView.Invoke( updateItem, new Object[] { redirecting, pi, new ArrayList( 0 ) } );
                                        listView.Invoke( updateItem, new Object[] { target, redirecting.GetRedirectTarget(), pageNumbers } );
                                    }
                                    else
                                    {
                                        throw new Exception();
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            ErrorLogger.Log( AppStrings.RedirectFailedPrefix() + redirecting.GetName() + AppStrings.RedirectFailedMiddle()
                                + target.GetName() + AppStrings.Period(), e );
                            // Turns redirection off for this printer after a failure, so the same
                            // failing job is not retried every interval. The break leaves the job
                            // loop for this printer only, and the outer loop goes on with the next
                            // printer.
                            redirecting.SetRedirect( -1, false );

                            MessageBoxCallback showMessage = MessageBox.Show;
                            string msg = AppStrings.RedirectFailedText();
                            string caption = AppStrings.RedirectFailedCaption();
                            // MessageBox.Show must run on the UI thread, so it is invoked through
                            // the list-view with text and caption only.
                            listView.Invoke( showMessage, new Object[] { msg, caption } );
                            break;
                        }
                    }
                }
                // Sleeps one second at a time instead of WatchIntervalSeconds at once, so a stop
                // request is seen within about a second. StopWatching relies on this when it waits
                // twice the interval.
                for ( int sec = 0; sec < WatchIntervalSeconds && !stopRequested; sec++ )
                {
                    Thread.Sleep( 1000 );
                }
            }
        }

        /// <summary>
        /// Get the string used to represent the given item.
        /// </summary>
        /// <param name="printer">Reference to the item we need a string for.</param>
        /// <returns>String representing the item.</returns>
        private String GetItemText( ref FileItem printer )
        {
            int jc = printer.GetQueuedJobCount();
            // Builds the item text: an optional prefix in list view, an optional redirect marker,
            // the name, and then the queued count in brackets. The word for job is made plural
            // except when the count is exactly 1, so 0 and 2 are plural.
            return ( View.List == listView.View ? AppStrings.ListPrefix() : AppStrings.Empty() )
                + ( printer.IsRedirecting() ? AppStrings.RedirectMarker() : AppStrings.Empty() ) +
                printer.GetName() + AppStrings.CountOpen() + jc.ToString() + AppStrings.JobWord()
                + ( 1 == jc ? AppStrings.Empty() : AppStrings.PluralSuffix() ) + AppStrings.CountClose();
        }

        /// <summary>
        /// Update the given list-view item from the given printer object.
        /// </summary>
        /// <param name="i">Item in the listviewer to update.</param>
        /// <param name="p">Printer used to update the list-view item.</param>
        private void UpdateItem( ref ListViewItem i, ref FileItem p )
        {
            i.Text = GetItemText( ref p );
            i.ImageIndex = ( p.IsPaused() ? 1 : 0 );
            // The tooltip is the same text with line breaks removed.
            i.ToolTipText = i.Text.Replace( AppStrings.LineBreak(), AppStrings.Empty() );

            // An error takes priority over redirecting, and redirecting over paused. Otherwise the
            // list's own fore color is used.
            i.ForeColor = ( p.HasError() ? errorColor : p.IsRedirecting()
                ? redirectColor : p.IsPaused()
                ? pausedColor : listView.ForeColor );
            // Only sets bold. A printer that stops being the default keeps its bold font until its
            // item is recreated.
            if ( p.IsDefault() )
            {
                i.Font = new Font( i.Font.FontFamily.Name, i.Font.Size, FontStyle.Bold );
            }
        }

        /// <summary>
        /// Apply the stored view mode to the list-view.
        /// </summary>
        public void UpdateViewMode()
        {
            // The view mode is kept in the sort-direction setting: Ascending means large icons and
            // Descending means list.
            if ( RegistrySettings.SortDirection.Ascending == RegistrySettings.GetSortDirection() )
            {
                listView.View = View.LargeIcon;
            }
            else
            {
                listView.View = View.List;
            }
        }

        /// <summary>
        /// Sort the items of the list-view.
        /// </summary>
        public void SortItems()
        {
            listView.Sort();
        }

        /// <summary>
        /// Get the number of printers currently on the system.
        /// </summary>
        /// <returns>The number of printers on the system.</returns>
        public int GetPrinterCount()
        {
            return printers.GetCount();
        }

        /// <summary>
        /// Get access the printer at the given index.
        /// </summary>
        /// <param name="i">Index of printer to access.</param>
        /// <returns>The given printer.  null if index out of range.</returns>
        public FileItem GetPrinterAt( int i )
        {
            return printers.GetPrinter( i );
        }

        /// <summary>
        /// Get the index of the given printer.
        /// </summary>
        /// <param name="n">Printer's name.</param>
        /// <returns>The index of the printer with given name, -1 if not found.</returns>
        public int GetPrinterIndex( String n )
        {
            return printers.IndexOf( n );
        }

        /// <summary>
        /// Get the currently selected printer by user.
        /// </summary>
        /// <returns>Currently selected printer; or null if no printer was selected.</returns>
        public FileItem GetSelectedPrinter()
        {
            return printers.GetPrinter( selectedIndex );
        }

        /// <summary>
        /// Whether there is a printer currently selected.
        /// </summary>
        /// <returns>true if any printer selected; otherwise false.</returns>
        public bool HasSelection()
        {
            // NoSelection is the value set at start-up and whenever the selection is cleared.
            return !( NoSelection == selectedIndex );
        }

        /// <summary>
        /// Notify the threads to stop.
        /// </summary>
        public void RequestStop()
        {
            stopRequested = true;
        }

        /// <summary>
        /// Notify whether the watcher thread or the loader thread is still running.
        /// </summary>
        /// <returns>true if either thread is still running; otherwise false.</returns>
        public bool IsBusy()
        {
            return null != watcherThread && watcherThread.IsAlive
                || null != loaderThread && loaderThread.IsAlive;
        }

        /// <summary>
        /// Stop watching the redirecting printers.
        /// </summary>
        private void StopWatching()
        {
            stopRequested = true;
            if ( null != watcherThread )
            {
                // Waits up to WatchIntervalSeconds * 2000 ms, so 5 * 2000 = 10000 ms, twice the
                // watcher's sleep period, before aborting the thread.
                if ( !watcherThread.Join( WatchIntervalSeconds * 2000 ) )
                {
                    watcherThread.Abort();
                    ErrorLogger.Log( AppStrings.WatcherAborted() );
                }
            }
        }

        /// <summary>
        /// Notify whether the thread to populate the list of installed printers is still running.
        /// </summary>
        /// <returns>true if the thread to populate the list of installed printers is still running;
        /// otherwise false.</returns>
        public bool IsLoading()
        {
            if ( null == loaderThread )
            {
                return false;
            }
            return loaderThread.IsAlive;
        }

        /// <summary>
        /// Select the current printer when Enter is pressed.
        /// </summary>
        public void OnKeyDown( KeyEventArgs e )
        {
            if ( Keys.Enter == e.KeyCode )
            {
                ShowSelected( false );
            }
        }

        /// <summary>
        /// Select the current printer.
        /// </summary>
        /// <param name="selectJobDispatcher">Whether to select the job dispatcher item.</param>
        public void ShowSelected( bool selectJobDispatcher )
        {
            mainForm.Cursor = Cursors.WaitCursor;

            if ( 0 == listView.SelectedItems.Count )
            {
                mainForm.GridController.Clear();
                mainForm.StatusUpdater.Clear();
                // Resets to no selection, so the next pick of any printer is treated as a change.
                selectedIndex = NoSelection;
            }
            else
            {
                int index = Convert.ToInt32( listView.SelectedItems[0].Tag );
                // Selecting the printer that is already shown does nothing, which avoids reloading
                // the grid.
                if ( index != selectedIndex )
                {
                    FileItem p = printers.GetPrinter( index );
                    selectedIndex = index;
                    mainForm.GridController.ShowPrinter( p, selectJobDispatcher, null );
                }
            }

            mainForm.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Delegate method for completing rename operation.
        /// </summary>
        private void OnRenameTimerTick( Object s, EventArgs e )
        {
            renameTimer.Stop();

            // renameTimer.Tag holds the list position of the edited item, not the printer index.
            // The printer index is read from the item's own Tag.
            ListViewItem item = listView.Items[Convert.ToInt32( renameTimer.Tag )];
            int i = Convert.ToInt32( item.Tag );
            FileItem p = printers.GetPrinter( i );
            UpdateItem( ref item, ref p );
        }

        public void OnLabelEdit( LabelEditEventArgs e )
        {
            mainForm.Cursor = Cursors.WaitCursor;

            // The label is null when the edit is cancelled. The timer still runs so the item text
            // is rebuilt.
            if ( null != e.Label )
            {
                int index = Convert.ToInt32( listView.Items[e.Item].Tag );
                FileItem selectedPrinter = printers.GetPrinter( index );

                try
                {
                    // Rename the printer.
                    selectedPrinter.Rename( e.Label );
                    mainForm.StatusUpdater.ShowPrinter( selectedPrinter );
                }
                catch( Exception ex )
                {
                    ErrorLogger.Log( AppStrings.RenameFailed(), ex );
                }
            }

            // We use this timer just to complete the item editing operation, this needs to be 
            // done in async fashion.
            renameTimer = new System.Windows.Forms.Timer();
            // A 1 ms one-shot timer lets the label edit finish first, so the text set in
            // OnRenameTimerTick is not overwritten by the edited label.
            renameTimer.Interval = 1;
            renameTimer.Tag = e.Item;
            renameTimer.Tick += new EventHandler( OnRenameTimerTick );
            renameTimer.Start();

            mainForm.Cursor = Cursors.Default;
        }

        public void RefreshItemText( ref FileItem p )
        {
            p.Refresh();
            // Assumes one item is selected and that it belongs to p.
            listView.SelectedItems[0].Text = GetItemText( ref p );
            mainForm.StatusUpdater.ShowPrinter( p );
        }

        public void BeginDrag()
        {
            if ( mainForm.GridController.IsBusy() )
            {
                // While the grid is busy the drag still starts, but with no allowed effect, so
                // nothing can be dropped.
                listView.DoDragDrop( listView.SelectedItems, DragDropEffects.None );
            }
            else
            {
                mainForm.GridController.JobListView.SelectedItems.Clear();
                listView.DoDragDrop( listView.SelectedItems, DragDropEffects.Copy );
                // Set after DoDragDrop returns. Together with OnDragOver it keeps a drop on the
                // source printer refused until the pointer has left it.
                dragStarted = true;
            }
        }

        public void OnDragOver( DragEventArgs e )
        {
            Point cp = listView.PointToClient( new Point( e.X, e.Y ) );
            ListViewItem dropTarget = listView.GetItemAt( cp.X, cp.Y );

            if ( null == dropTarget )
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // Dropping onto the selected printer is refused until the drag has passed over another
            // printer, which clears dragStarted. After that the source also accepts the drop, and
            // PrintJobs then reloads its own jobs.
            if ( (int)dropTarget.Tag == selectedIndex )
            {
                if ( dragStarted )
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
            }
            else
            {
                dragStarted = false;
            }

            // Copy is allowed only when the data offers the application's own drag format. Any
            // other data keeps whatever effect was set earlier.
            for ( int n = e.Data.GetFormats().Length - 1, i = 0; i <= n; i++ )
            {
                if ( e.Data.GetFormats()[i].Equals( AppStrings.DragFormat() ) )
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }
        }

        public void OnDragDrop( DragEventArgs e )
        {
            Point cp = listView.PointToClient( new Point( e.X, e.Y ) );
            ListViewItem dropTarget = listView.GetItemAt( cp.X, cp.Y );

            if ( null == dropTarget )
            {
                return;
            }

            // The source is the selected list item. The target index passed on is the list
            // position of the drop item, which PrintJobs uses to find the item to refresh.
            FileItem source = printers.GetPrinter( (int)listView.SelectedItems[0].Tag );
            FileItem target = printers.GetPrinter( (int)dropTarget.Tag );

            mainForm.Cursor = Cursors.WaitCursor;

            // When jobs are selected in the grid, only those are moved. Otherwise every job of the
            // source is moved.
            if ( mainForm.GridController.GetSelectedJobCount() > 0 )
            {
                MoveSelectedJobs( dropTarget.Index, ref source, ref target );
            }
            else
            {
                MoveAllJobs( dropTarget.Index, ref source, ref target );
            }

            mainForm.Cursor = Cursors.Default;
        }

        private void MoveSelectedJobs( int di, ref FileItem source, ref FileItem target )
        {
            PrintJob[] jobs = mainForm.GridController.GetSelectedJobs();

            // Both drag paths pass a wait setting of 1 and copy set to true.
            if (! PrintJobs( ref source, ref target, di, ref jobs, 1, true ) )
            {
                MessageBox.Show( AppStrings.TransferFailedText(), AppStrings.SelectedJobsCaption(), MessageBoxButtons.OK);
            }
        }

        private void MoveAllJobs( int di, ref FileItem source, ref FileItem target )
        {
            int n = source.GetJobCount();
            PrintJob[] jobs = new PrintJob[n];
            for ( int i = 0; i < n; i++ )
            {
                jobs[i] = source.GetJob( i );
            }

            if ( !PrintJobs( ref source, ref target, di, ref jobs, 1, true ) )
            {
                MessageBox.Show( AppStrings.TransferFailedText(), AppStrings.AllJobsCaption(), MessageBoxButtons.OK );
            }
        }

        /// <summary>
        /// Resume the currently selected printer's queue.
        /// </summary>
        public void ResumePrinter()
        {
            FileItem p = printers.GetPrinter( selectedIndex );
            try
            {
                p.Resume();
                ListViewItem item = listView.SelectedItems[0];
                UpdateItem( ref item, ref p );
            }
            catch ( Exception e )
            {
                ErrorLogger.Log( AppStrings.ResumeFailed() + p.GetName(), e );
            }
        }

        /// <summary>
        /// Resume queues of all the printers installed.
        /// </summary>
        public void ResumeAll()
        {
            for ( int i = 0; i < listView.Items.Count; i++ )
            {
                ListViewItem item = listView.Items[i];
                FileItem p = printers.GetPrinter( (int)item.Tag );
                try
                {
                    p.Resume();
                    UpdateItem( ref item, ref p );
                }
                catch ( Exception e )
                {
                    ErrorLogger.Log( AppStrings.ResumeAllFailed() + p.GetName(), e );
                }
            }
        }

        /// <summary>
        /// Pause all printers' queues on the system.
        /// </summary>
        public void PauseAll()
        {
            for ( int i = 0; i < listView.Items.Count; i++ )
            {
                ListViewItem item = listView.Items[i];
                FileItem p = printers.GetPrinter( (int)item.Tag );
                try
                {
                    p.Pause();
                    UpdateItem( ref item, ref p );
                }
                catch ( Exception e )
                {
                    ErrorLogger.Log( AppStrings.PauseAllFailed() + p.GetName(), e );
                }
            }
        }

        /// <summary>
        /// Refresh the list of installed printers on system.
        /// </summary>
        public void Reload()
        {
            mainForm.Cursor = Cursors.WaitCursor;

            StopWatching();

            mainForm.GridController.JobListView.Clear();
            mainForm.StatusUpdater.Clear();
            printers = null;
            listView.Clear();
            selectedIndex = NoSelection;
            listView.Enabled = false;
            loaderThread = new Thread( new ThreadStart( LoadPrinters ) );
            loaderThread.Start();
        }

        /// <summary>
        /// Pause the currently selected printer's queue.
        /// </summary>
        public void PausePrinter()
        {
            FileItem p = printers.GetPrinter( selectedIndex );
            try
            {
                p.Pause();
                ListViewItem item = listView.SelectedItems[0];
                UpdateItem( ref item, ref p );
            }
            catch ( Exception e )
            {
                ErrorLogger.Log( AppStrings.PauseFailed() + p.GetName(), e );
            }
        }

        /// <summary>
        /// Delete the selected printer.
        /// </summary>
        /// <param name="confirm">Whether to confirm the action requested.</param>
        public void DeletePrinter( bool confirm )
        {
            if ( mainForm.GridController.IsBusy() )
            {
                return;
            }
            FileItem p = printers.GetPrinter( selectedIndex );
            DialogResult r = DialogResult.Yes;
            if ( confirm )
            {
                r = MessageBox.Show( AppStrings.DeleteConfirmText(), AppStrings.DeleteCaption(), MessageBoxButtons.YesNo );
            }

            if ( DialogResult.Yes == r )
            {
                mainForm.Cursor = Cursors.WaitCursor;
                try
                {
                    p.Delete();
                    mainForm.GridController.Clear();
                    RefreshItemText( ref p );
                }
                catch ( Exception e )
                {
                    ErrorLogger.Log( AppStrings.DeleteFailed() + p.GetName(), e );
                }
                mainForm.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Save currently selected printer's jobs to a file.
        /// </summary>
        public void ExportPrinter()
        {
            FileItem p = printers.GetPrinter( selectedIndex );
            string msg;
            // Any edition other than the full one gets a message about the limit of 3. In export
            // this only changes the text. In import it also caps the job count below.
            if ( Program.Session.Edition != Program.Session.FullEdition )
            {
                msg = AppStrings.TrialLimitPrefix() + 3.ToString() + AppStrings.TrialLimitSuffix();
            }
            else
            {
                msg = AppStrings.ExportIntro();
            }
            msg = msg + AppStrings.ExportPrinterPrefix() + p.GetName()
                 + AppStrings.ExportMiddle() + LocalizedResources.LoadProductName() + AppStrings.ExportSuffix();

            if ( MessageBox.Show( msg, AppStrings.ExportCaption(), MessageBoxButtons.OKCancel ) != DialogResult.OK )
            {
                return;
            }

            SaveFileDialog save = new SaveFileDialog();
            save.Filter = AppStrings.FileFilter();
            save.DefaultExt = AppStrings.FileExtension();
            if ( DialogResult.OK == save.ShowDialog() )
            {
                mainForm.Cursor = Cursors.WaitCursor;
                ExportWriter dw = new ExportWriter();
                bool success = dw.Open( save.FileName, p );
                for ( int i = 0; i < p.GetJobCount(); i++ )
                {
                    mainForm.StatusUpdater.ShowProgress( i, p.GetJobCount() );
                    PrintJob job = p.GetJob( i );
                    // Writes go on after a failure, and success keeps only whether every step
                    // worked, starting from Open.
                    success &= dw.Write( job );
                }
                dw.Close();
                mainForm.StatusUpdater.EndProgress();
                mainForm.Cursor = Cursors.Default;
                if ( success )
                {
                    MessageBox.Show( AppStrings.ExportDonePrefix() + p.GetName() + AppStrings.ExportDoneMiddle()
                        + new FileInfo( save.FileName ).Name, AppStrings.ExportCaption() );
                }
                else
                {
                    MessageBox.Show( AppStrings.ExportFailed() + p.GetName(), AppStrings.ExportCaption() );
                }
            }
        }

        /// <summary>
        /// Load jobs from a file into the current printer.
        /// </summary>
        public void ImportPrinter()
        {
            FileItem p = printers.GetPrinter( selectedIndex );

            string msg;
            if ( Program.Session.Edition != Program.Session.FullEdition )
            {
                msg = AppStrings.TrialLimitPrefix() + 3.ToString() + AppStrings.TrialLimitSuffix();
            }
            else
            {
                msg = AppStrings.ImportIntro();
            }
            msg = msg + AppStrings.ImportPrinterPrefix() + p.GetName()
                + AppStrings.ImportMiddle() + LocalizedResources.LoadProductName() + AppStrings.ImportSuffix();

            if ( MessageBox.Show( msg, AppStrings.ImportCaption(), MessageBoxButtons.OKCancel ) != DialogResult.OK )
            {
                return;
            }

            OpenFileDialog loadXps = new OpenFileDialog();
            loadXps.Filter = AppStrings.FileFilter();
            loadXps.DefaultExt = AppStrings.FileExtension();
            
            if ( DialogResult.OK == loadXps.ShowDialog() )
            {
                mainForm.Cursor = Cursors.WaitCursor;
                ImportReader xr = new ImportReader();

                bool load = xr.Open( loadXps.FileName );
                if ( !load )
                {
                    MessageBox.Show( AppStrings.ImportOpenFailedPrefix() + loadXps.SafeFileName + AppStrings.ImportOpenFailedSuffix(), AppStrings.ImportCaption() );
                    // The reader is closed even when Open failed.
                    xr.Close();
                    mainForm.Cursor = Cursors.Default;
                }
                else
                {
                    int n = xr.GetJobCount();
                    if ( Program.Session.Edition != Program.Session.FullEdition )
                    {
                        // Outside the full edition at most 3 jobs are read. For example, a file
                        // with 10 jobs imports 3.
                        n = Math.Min( n, 3 );
                    }
                    mainForm.Cursor = Cursors.Default;

                    msg = AppStrings.ImportFoundPrefix() + loadXps.SafeFileName
                        + AppStrings.ImportFoundMiddle() + n.ToString() + AppStrings.ImportJobsSuffix();
                    msg = msg + AppStrings.ImportOriginPrefix() + xr.GetOrigin()
                         + AppStrings.ImportCreatedPrefix() + xr.GetCreated()
                         + AppStrings.ImportTargetPrefix() + p.GetName() + AppStrings.ImportQuestionSuffix();
                    
                    if ( DialogResult.Yes == MessageBox.Show(
                        msg, AppStrings.ImportCaption(), MessageBoxButtons.YesNo ) )
                    {
                        mainForm.Cursor = Cursors.WaitCursor;
                        for ( int i = 0; i < n; i++ )
                        {
                            mainForm.StatusUpdater.ShowProgress( i, n );
                            // Every job up to n is still attempted after a failure, and load ends
                            // true only if all of them succeeded.
                            load &= xr.ReadJob( p );
                        }
                        // Reloads the selected printer so the imported jobs appear. The selected
                        // printer is the one they went into.
                        ClearJobs();
                        mainForm.Cursor = Cursors.Default;
                        if ( load )
                        {
                            MessageBox.Show( AppStrings.ImportDonePrefix() + loadXps.SafeFileName
                                + AppStrings.ImportDoneMiddle() + p.GetName() + AppStrings.ImportJobsSuffix(), AppStrings.ImportCaption() );
                        }
                        else
                        {
                            MessageBox.Show( AppStrings.ImportFailedPrefix() + p.GetName() + AppStrings.ImportFailedSuffix(),
                                AppStrings.ImportCaption() );
                        }
                    }
                    xr.Close();
                }
            }
        }

        /// <summary>
        /// Show the options dialog.
        /// </summary>
        public void ShowOptions()
        {
            if ( !mainForm.ListController.IsLoading() )
            {
                OptionsForm settings = new OptionsForm( mainForm );
                settings.ShowDialog();
            }
        }

        /// <summary>
        /// Show the properties dialog for current printer.
        /// </summary>
        public void ShowProperties()
        {
            if ( !mainForm.ListController.IsLoading() )
            {
                // The dialog gets the collection by reference and the selected index. The item is
                // refreshed afterwards to show any change made in the dialog.
                PropertiesForm pp = new PropertiesForm( ref printers, selectedIndex );
                pp.ShowDialog();

                // After the dialog is dismissed, we may need to change the UI to reflect
                // any updates to the printer.
                ListViewItem item = listView.SelectedItems[0];
                FileItem p = printers.GetPrinter( selectedIndex );
                UpdateItem( ref item, ref p );
            }
        }

        /// <summary>
        /// Display information about the currently selected printer.
        /// </summary>
        public void ShowDetails()
        {
            FileItem p = printers.GetPrinter( selectedIndex );
            MessageBox.Show( AppStrings.DetailsName() + p.GetName()
                + AppStrings.DetailsAfterName() + ( p.IsRedirecting() ? AppStrings.DetailsRedirectPrefix()
                + printers.GetPrinter( p.GetRedirectTarget() ).GetName() + AppStrings.DetailsRedirectSuffix() : AppStrings.Empty() )
                + AppStrings.DetailsJobs() + p.GetQueuedJobCount().ToString() + AppStrings.DetailsStatus() + p.GetStatus()
                + AppStrings.DetailsDriver() + p.GetDriverName() + AppStrings.DetailsPort() + p.GetPortName() + AppStrings.DetailsLocation()
                + p.GetLocation() + AppStrings.DetailsComment() + p.GetComment() + AppStrings.DetailsShare() + p.GetShareName()
                + AppStrings.DetailsServer() + p.GetServerName() + AppStrings.DetailsProcessor() + p.GetProcessor()
                + AppStrings.DetailsDataType() + p.GetDataType(),
                AppStrings.DetailsCaption() );
        }

        /// <summary>
        /// Reload the jobs of the currently selected printer.
        /// </summary>
        public void ClearJobs()
        {
            // Nothing is reloaded while the grid reports busy.
            if ( !mainForm.GridController.IsBusy() )
            {
                ReloadSelectedJobs();
            }
        }

        /// <summary>
        /// Continue reloading the jobs, used by <see cref="ClearJobs"/>.
        /// </summary>
        private void ReloadSelectedJobs()
        {
            mainForm.Cursor = Cursors.WaitCursor;

            mainForm.GridController.Clear();

            FileItem p = printers.GetPrinter( selectedIndex );
            try
            {
                ListViewItem item = listView.SelectedItems[0];
                p.ReloadJobs();
                // The selected index is cleared first so ShowSelected sees a change and shows the
                // printer again with the job dispatcher selected.
                selectedIndex = NoSelection;
                ShowSelected( true );
                UpdateItem( ref item, ref p );
            }
            catch ( Exception e )
            {
                ErrorLogger.Log( AppStrings.ReloadFailed() + p.GetName() , e );
            }

            mainForm.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Whether any of the printers is paused.
        /// </summary>
        /// <returns>true if any of the printers is paused;
        /// otherwise false.</returns>
        public bool AnyPrinterPaused()
        {
            bool found = false;
            for ( int i = 0; i < listView.Items.Count; i++ )
            {
                ListViewItem item = listView.Items[i];
                FileItem p = printers.GetPrinter( (int)item.Tag );
                if ( p.IsPaused() )
                {
                    found = true;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Whether any of the printers redirects its jobs.
        /// </summary>
        /// <returns>true if any of the printers redirects its jobs; otherwise false.
        /// </returns>
        public bool AnyPrinterActive()
        {
            bool found = false;
            for ( int i = 0; i < listView.Items.Count; i++ )
            {
                ListViewItem item = listView.Items[i];
                FileItem p = printers.GetPrinter( (int)item.Tag );
                if ( p.IsRedirecting() )
                {
                    found = true;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Move/Copy all jobs from the source printer to the target printer (Optionally
        /// confirm the move/copy operation has succeeded.)
        /// </summary>
        /// <param name="source">Source printer spooler to move its jobs from.</param>
        /// <param name="target">Target printer spooler to move its jobs to.</param>
        /// <param name="di">Index of the target printer in the list-view.</param>
        /// <param name="jobs">List of jobs to move/copy</param>
        /// <param name="ts">Wait setting passed on to each transfer.</param>
        /// <param name="copy">Whether to additionally copy the jobs in the target printer.</param>
        /// <returns>true if the move/copy operation was successful; otherwise false.</returns>
        public bool PrintJobs( ref FileItem source, ref FileItem target, int di, ref PrintJob[] jobs, int ts, bool copy )
        {
            bool allSuccess = true;
            for ( int i = 0; i < jobs.Length; i++ )
            {
                mainForm.StatusUpdater.ShowProgress( i, jobs.Length );
                try
                {
                    // Null entries in the job array are skipped without changing the result.
                    if ( null != jobs[i] )
                    {
                        // Any failed job, by its result or by an exception, leaves allSuccess
                        // false. A transfer that returns pages counts as success.
                        allSuccess &= target.TransferJob( ref source, ref jobs[i], ts, copy, AppStrings.TransferJobTag() ).Count > 0;
                    }
                }
                catch ( Exception e )
                {
                    ErrorLogger.Log( AppStrings.TransferFailedPrefix() + source.GetName() + AppStrings.TransferFailedMiddle() + target.GetName(), e );
                    allSuccess = false;
                }
            }
            mainForm.StatusUpdater.EndProgress();
            // Reference comparison: when a printer transfers to itself, the selected printer's
            // jobs are reloaded. Otherwise the target's item at list position di is refreshed.
            if ( (object)source == (object)target )
            {
                ClearJobs();
            }
            else
            {
                target.ReloadJobs();

                // Update in the UI the target printer that has jobs added to it.
                ListViewItem item = listView.Items[di];
                UpdateItem( ref item, ref target );
            }
            return allSuccess;
        }

        /// <summary>
        /// Enter rename mode for the selected printer.
        /// </summary>
        public void BeginRename()
        {
            ListViewItem item = listView.SelectedItems[0];
            int i = Convert.ToInt32( listView.SelectedItems[0].Tag );
            FileItem p = printers.GetPrinter( i );
            item.Text = p.GetName();
            item.BeginEdit();
        }

        public void RunTransfer( ref FileItem source, ref FileItem target, int targetIndex, int ts, bool copy )
        {
            mainForm.Cursor = Cursors.WaitCursor;

            PrintJob[] jobs = mainForm.GridController.GetSelectedJobs();

            // Finds the list position whose Tag equals targetIndex. If none matches, di ends equal
            // to Items.Count, and PrintJobs would then index past the end when it refreshes the
            // target.
            int di = 0;
            for ( ; di < listView.Items.Count; di++ )
            {
                if ( Convert.ToInt32( listView.Items[di].Tag ) == targetIndex )
                {
                    break;
                }
            }

            bool allSuccess = PrintJobs( ref source, ref target, di, ref jobs, ts, copy );
            mainForm.Cursor = Cursors.Default;
            if ( !allSuccess )
            {
                MessageBox.Show( AppStrings.TransferFailedText(), AppStrings.SelectedJobsCaption(), MessageBoxButtons.OK );
            }
        }

        public void RunCopy( ref FileItem source, ref FileItem target, int targetIndex, bool copy )
        {
            // RunCopy always uses a wait setting of 1.
            int ts = 1;
            mainForm.Cursor = Cursors.WaitCursor;

            int n = source.GetJobCount();
            PrintJob[] jobs = new PrintJob[n];
            for ( int i = 0; i < n; i++ )
            {
                jobs[i] = source.GetJob( i );
            }

            // Same search as in RunTransfer, by printer index in the Tag.
            int di = 0;
            for ( ; di < listView.Items.Count; di++ )
            {
                if ( Convert.ToInt32( listView.Items[di].Tag ) == targetIndex )
                {
                    break;
                }
            }

            bool ok = PrintJobs( ref source, ref target, di, ref jobs, ts, copy );
            mainForm.Cursor = Cursors.Default;
            if ( !ok )
            {
                MessageBox.Show( AppStrings.TransferFailedText(), AppStrings.AllJobsCaption(), MessageBoxButtons.OK );
            }
        }

        private delegate void LoadCompleteCallback();
        private delegate void ItemUpdateCallback( ref FileItem printer, int pi, int c );
        private delegate void ListUpdateCallback( FileItem p, int pidx, ArrayList pgs );
        private delegate DialogResult MessageBoxCallback( String txt, String caption );

        #endregion

        #region menu

        // An entry of a tool-strip combo box together with the value it stores.
        private class ComboOption
        {
            private readonly String text;
            private readonly int value;

            public ComboOption( String s, int d )
            {
                text = s;
                value = d;
            }

            public int GetValue()
            {
                return value;
            }

            public override string ToString()
            {
                return text;
            }
        }

        /// <summary>
        /// Build the drop-down menu and the context menu for the list-view.
        /// </summary>
        private void BuildMenus()
        {
            ToolStripMenuItem tmi = null;
            ToolStripMenuItem tmi1;

            tmi1 = new ToolStripMenuItem();
            tmi1.Text = AppStrings.PauseAllMenu();
            tmi1.Image = LocalizedResources.LoadPauseIcon();
            tmi1.Click += new EventHandler( OnPauseAllClick );
            dropDownButton.DropDownItems.Add( tmi1 );

            tmi1 = new ToolStripMenuItem();
            tmi1.Text = AppStrings.ResumeAllMenu();
            tmi1.Image = LocalizedResources.LoadResumeIcon();
            tmi1.Click += new EventHandler( OnResumeAllClick );
            dropDownButton.DropDownItems.Add( tmi1 );

            tmi1 = new ToolStripMenuItem();
            tmi1.Text = AppStrings.ReloadMenu();
            tmi1.Image = LocalizedResources.LoadRefreshIcon();
            tmi1.Click += new EventHandler( OnReloadClick );
            dropDownButton.DropDownItems.Add( tmi1 );

            dropDownButton.DropDownItems.Add( new ToolStripSeparator() );

            settingsMenu = new ToolStripMenuItem();
            settingsMenu.Text = AppStrings.SettingsMenu();
            dropDownButton.DropDownItems.Add( settingsMenu );

            RegistrySettings.SortDirection displayAs = RegistrySettings.GetSortDirection();

            tmi1 = new ToolStripMenuItem();
            tmi1.Text = AppStrings.LargeIconsMenu();
            // The checked state follows the stored view setting, Ascending for large icons and
            // Descending for list, matching UpdateViewMode.
            tmi1.Checked = displayAs == RegistrySettings.SortDirection.Ascending;
            tmi1.Click += new EventHandler( OnLargeIconsClick );
            largeIconsItemIndex = settingsMenu.DropDownItems.Add( tmi1 );

            tmi1 = new ToolStripMenuItem();
            tmi1.Text = AppStrings.ListMenu();
            tmi1.Checked = displayAs == RegistrySettings.SortDirection.Descending;
            tmi1.Click += new EventHandler( OnListClick );
            listItemIndex = settingsMenu.DropDownItems.Add( tmi1 );

            settingsMenu.DropDownItems.Add( new ToolStripSeparator() );

            tmi1 = new ToolStripMenuItem();
            tmi1.Text = AppStrings.GetStartedMenu();
            tmi1.Checked = RegistrySettings.IsGetStartedShown();
            tmi1.Click += new EventHandler( OnGetStartedClick );
            getStartedItemIndex = settingsMenu.DropDownItems.Add( tmi1 );

            dropDownButton.DropDownItems.Add( new ToolStripSeparator() );

            int jobColumnSetting = RegistrySettings.GetJobColumnWidth();
            int printerColumnSetting = RegistrySettings.GetPrinterColumnWidth();

            ToolStripComboBox tcb = null;

            tcb = new ToolStripComboBox();
            tcb.Items.Insert( 0, new ComboOption( AppStrings.JobColumnOption1(), 0 ) );
            tcb.Items.Insert( 1, new ComboOption( AppStrings.JobColumnOption2(), 1 ) );
            tcb.DropDownStyle = ComboBoxStyle.DropDownList;
            tcb.DropDownClosed += new EventHandler( OnColumnOptionClosed );
            // The stored setting is used directly as the combo index, so it must be 0 or 1. Any
            // other value makes setting SelectedIndex throw.
            tcb.SelectedIndex = jobColumnSetting;
            jobColumnItemIndex = settingsMenu.DropDownItems.Add( tcb );

            tcb = new ToolStripComboBox();
            tcb.Items.Insert( 0, new ComboOption( AppStrings.PrinterColumnOption1(), 0 ) );
            tcb.Items.Insert( 1, new ComboOption( AppStrings.PrinterColumnOption2(), 1 ) );
            tcb.DropDownStyle = ComboBoxStyle.DropDownList;
            tcb.DropDownClosed += new EventHandler( OnColumnOptionClosed );
            tcb.SelectedIndex = printerColumnSetting;
            printerColumnItemIndex = settingsMenu.DropDownItems.Add( tcb );

            actionsMenu = new ToolStripMenuItem();
            actionsMenu.Text = AppStrings.ActionsMenu();
            dropDownButton.DropDownItems.Add( actionsMenu );

            tmi1 = new ToolStripMenuItem();
            tmi = new ToolStripMenuItem();
            tmi1.Text = tmi.Text = AppStrings.PauseMenu();
            tmi.Image = tmi1.Image = LocalizedResources.LoadPauseIcon();
            tmi1.Click += new EventHandler( OnPauseClick );
            tmi.Click += new EventHandler( OnPauseClick );
            // The context menu and the actions menu get separate items with the same handler. The
            // index returned by the context menu is reused as the insert position in the actions
            // menu, so both must stay in step for UpdateMenuState to work. Pause and resume are
            // added first, at 0 and 1.
            pauseItemIndex = contextMenu.Items.Add( tmi1 );
            actionsMenu.DropDownItems.Insert( pauseItemIndex, tmi );

            tmi1 = new ToolStripMenuItem();
            tmi = new ToolStripMenuItem();
            tmi1.Text = tmi.Text = AppStrings.ResumeMenu();
            tmi.Image = tmi1.Image = LocalizedResources.LoadResumeIcon();
            tmi1.Click += new EventHandler( OnResumeClick );
            tmi.Click += new EventHandler( OnResumeClick );
            resumeItemIndex = contextMenu.Items.Add( tmi1 );
            actionsMenu.DropDownItems.Insert( resumeItemIndex, tmi );

            contextMenu.Items.Add( new ToolStripSeparator() );
            actionsMenu.DropDownItems.Add( new ToolStripSeparator() );

            tmi1 = new ToolStripMenuItem();
            tmi = new ToolStripMenuItem();
            tmi1.Text = tmi.Text = AppStrings.OptionsMenu();
            tmi.Image = tmi1.Image = LocalizedResources.LoadOptionsIcon();
            tmi1.Click += new EventHandler( OnOptionsClick );
            tmi.Click += new EventHandler( OnOptionsClick );
            contextMenu.Items.Add( tmi1 );
            actionsMenu.DropDownItems.Add( tmi );

            tmi1 = new ToolStripMenuItem();
            tmi = new ToolStripMenuItem();
            tmi1.Text = tmi.Text = AppStrings.RenameMenu();
            tmi1.ShortcutKeys = tmi.ShortcutKeys = Keys.F2;
            tmi1.ShowShortcutKeys = tmi.ShowShortcutKeys = true;
            tmi1.Click += new EventHandler( OnRenameClick );
            tmi.Click += new EventHandler( OnRenameClick );
            contextMenu.Items.Add( tmi1 );
            actionsMenu.DropDownItems.Add( tmi );

            tmi1 = new ToolStripMenuItem();
            tmi = new ToolStripMenuItem();
            tmi1.Text = tmi.Text = AppStrings.DeleteCaption();
            tmi1.Image = tmi.Image = LocalizedResources.LoadDeleteIcon();
            tmi1.ShortcutKeys = tmi.ShortcutKeys = Keys.Delete;
            tmi1.ShowShortcutKeys = tmi.ShowShortcutKeys = true;
            tmi1.Click += new EventHandler( OnDeleteClick );
            tmi.Click += new EventHandler( OnDeleteClick );
            contextMenu.Items.Add( tmi1 );
            actionsMenu.DropDownItems.Add( tmi );

            contextMenu.Items.Add( new ToolStripSeparator() );
            actionsMenu.DropDownItems.Add( new ToolStripSeparator() );

            tmi1 = new ToolStripMenuItem();
            tmi = new ToolStripMenuItem();
            tmi1.Text = tmi.Text = AppStrings.RefreshMenu();
            tmi.Image = tmi1.Image = LocalizedResources.LoadRefreshIcon();
            tmi1.ShortcutKeys = tmi.ShortcutKeys = Keys.F5;
            tmi1.ShowShortcutKeys = tmi.ShowShortcutKeys = true;
            tmi1.Click += new EventHandler( OnRefreshClick );
            tmi.Click += new EventHandler( OnRefreshClick );
            contextMenu.Items.Add( tmi1 );
            actionsMenu.DropDownItems.Add( tmi );

            contextMenu.Items.Add( new ToolStripSeparator() );
            actionsMenu.DropDownItems.Add( new ToolStripSeparator() );

            tmi1 = new ToolStripMenuItem();
            tmi = new ToolStripMenuItem();
            tmi1.Text = tmi.Text = AppStrings.ExportMenu();
            tmi1.Click += new EventHandler( OnExportClick );
            tmi.Click += new EventHandler( OnExportClick );
            contextMenu.Items.Add( tmi1 );
            actionsMenu.DropDownItems.Add( tmi );

            tmi1 = new ToolStripMenuItem();
            tmi = new ToolStripMenuItem();
            tmi1.Text = tmi.Text = AppStrings.ImportMenu();
            tmi1.Click += new EventHandler( OnImportClick );
            tmi.Click += new EventHandler( OnImportClick );
            contextMenu.Items.Add( tmi1 );
            actionsMenu.DropDownItems.Add( tmi );

            contextMenu.Items.Add( new ToolStripSeparator() );
            actionsMenu.DropDownItems.Add( new ToolStripSeparator() );

            tmi1 = new ToolStripMenuItem();
            tmi = new ToolStripMenuItem();
            tmi1.Text = tmi.Text = AppStrings.PropertiesMenu();
            tmi1.Image = tmi.Image = LocalizedResources.LoadIcon13();
            tmi1.Click += new EventHandler( OnPropertiesClick );
            tmi.Click += new EventHandler( OnPropertiesClick );
            contextMenu.Items.Add( tmi1 );
            actionsMenu.DropDownItems.Add( tmi );

            tmi1 = new ToolStripMenuItem();
            tmi = new ToolStripMenuItem();
            tmi1.Text = tmi.Text = AppStrings.DetailsCaption();
            tmi1.Image = tmi.Image = LocalizedResources.LoadDetailsIcon();
            tmi1.Click += new EventHandler( OnDetailsClick );
            tmi.Click += new EventHandler( OnDetailsClick );
            contextMenu.Items.Add( tmi1 );
            actionsMenu.DropDownItems.Add( tmi );
        }

        /// <summary>
        /// Cancel the context menu when no printer is selected.
        /// </summary>
        public void OnMenuOpening( System.ComponentModel.CancelEventArgs e )
        {
            if ( !HasSelection() )
            {
                e.Cancel = true;
            }
            else
            {
                UpdateMenuState();
            }
        }

        /// <summary>
        /// Enable/Disable context menu items for current selection.
        /// </summary>
        public void UpdateMenuState()
        {
            if ( HasSelection() )
            {
                actionsMenu.Enabled = true;

                bool paused = GetSelectedPrinter().IsPaused();
                // Resume is enabled only when the printer is paused, and pause only when it is
                // not. Both menus are updated together using the shared indexes.
                contextMenu.Items[resumeItemIndex].Enabled = actionsMenu.DropDownItems[resumeItemIndex].Enabled = paused;
                contextMenu.Items[pauseItemIndex].Enabled = actionsMenu.DropDownItems[pauseItemIndex].Enabled = !paused;
            }
            else
            {
                actionsMenu.Enabled = false;
            }
        }

        /// <summary>
        /// Display list-view items as large icons.
        /// </summary>
        private void OnLargeIconsClick( object s, EventArgs e )
        {
            (((ToolStripMenuItem)settingsMenu.DropDownItems[largeIconsItemIndex]).Checked) = true;
            (((ToolStripMenuItem)settingsMenu.DropDownItems[listItemIndex]).Checked) = false;
            RegistrySettings.SetSortDirection( RegistrySettings.SortDirection.Ascending );
            UpdateViewMode();
        }

        /// <summary>
        /// Display list-view items as a list.
        /// </summary>
        private void OnListClick( object s, EventArgs e )
        {
            (((ToolStripMenuItem)settingsMenu.DropDownItems[largeIconsItemIndex]).Checked) = false;
            (((ToolStripMenuItem)settingsMenu.DropDownItems[listItemIndex]).Checked) = true;
            RegistrySettings.SetSortDirection( RegistrySettings.SortDirection.Descending );
            UpdateViewMode();
        }

        /// <summary>
        /// Toggle the get-started setting.
        /// </summary>
        private void OnGetStartedClick( object s, EventArgs e )
        {
            // Toggles the check mark and stores the new value, then sorts again, since the sort
            // may depend on this setting.
            bool shown = (((ToolStripMenuItem)settingsMenu.DropDownItems[getStartedItemIndex]).Checked);
            (((ToolStripMenuItem)settingsMenu.DropDownItems[getStartedItemIndex]).Checked) = !shown;
            RegistrySettings.SetGetStartedShown( !shown );
            SortItems();
        }

        /// <summary>
        /// Handle a combobox item selection change.
        /// </summary>
        private void OnColumnOptionClosed( object s, EventArgs e )
        {
            // Both combos are saved whenever either one closes.
            ComboOption jobColumnOption = (ComboOption)(((ToolStripComboBox)settingsMenu.DropDownItems[jobColumnItemIndex]).SelectedItem);
            ComboOption printerColumnOption = (ComboOption)(((ToolStripComboBox)settingsMenu.DropDownItems[printerColumnItemIndex]).SelectedItem);
            RegistrySettings.SetJobColumnWidth( jobColumnOption.GetValue() );
            RegistrySettings.SetPrinterColumnWidth( printerColumnOption.GetValue() );
            SortItems();
        }

        /// <summary>
        /// Resume all printers.
        /// </summary>
        private void OnResumeAllClick( object s, EventArgs e )
        {
            ResumeAll();
        }

        /// <summary>
        /// Pause all printers.
        /// </summary>
        private void OnPauseAllClick( object s, EventArgs e )
        {
            PauseAll();
        }

        /// <summary>
        /// Reload the list of printers.
        /// </summary>
        private void OnReloadClick( object s, EventArgs e )
        {
            Reload();
        }

        /// <summary>
        /// Resume the printer queue.
        /// </summary>
        private void OnResumeClick( object s, EventArgs e )
        {
            if ( HasSelection() )
            {
                ResumePrinter();
            }
        }

        /// <summary>
        /// Pause the printer queue.
        /// </summary>
        private void OnPauseClick( object s, EventArgs e )
        {
            if ( HasSelection() )
            {
                PausePrinter();
            }
        }

        /// <summary>
        /// Show the options dialog.
        /// </summary>
        private void OnOptionsClick( object s, EventArgs e )
        {
            if ( HasSelection() )
            {
                ShowOptions();
            }
        }

        /// <summary>
        /// Rename the current item.
        /// </summary>
        private void OnRenameClick( object s, EventArgs e )
        {
            if ( HasSelection() )
            {
                BeginRename();
            }
        }

        /// <summary>
        /// Delete the current printer.
        /// </summary>
        private void OnDeleteClick( object s, EventArgs e )
        {
            if ( HasSelection() )
            {
                DeletePrinter( true );
            }
        }

        /// <summary>
        /// Reload the jobs of the current printer.
        /// </summary>
        private void OnRefreshClick( object s, EventArgs e )
        {
            if ( HasSelection() )
            {
                ClearJobs();
            }
        }

        /// <summary>
        /// Save current printer to a file.
        /// </summary>
        private void OnExportClick( object s, EventArgs e )
        {
            if ( HasSelection() )
            {
                ExportPrinter();
            }
        }

        /// <summary>
        /// Open a file into selected printer.
        /// </summary>
        private void OnImportClick( object s, EventArgs e )
        {
            if ( HasSelection() )
            {
                ImportPrinter();
            }
        }

        /// <summary>
        /// Show the current printer properties.
        /// </summary>
        private void OnPropertiesClick( object s, EventArgs e )
        {
            if ( HasSelection() )
            {
                ShowProperties();
            }
        }

        /// <summary>
        /// Show information about the current printer.
        /// </summary>
        private void OnDetailsClick( object s, EventArgs e )
        {
            if ( HasSelection() )
            {
                ShowDetails();
            }
        }
        #endregion
    }
}
