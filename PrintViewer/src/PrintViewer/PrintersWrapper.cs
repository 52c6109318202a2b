using System;
using System.Threading;
using System.Reflection;

using System.Windows.Forms;
using System.Printing;
using System.Drawing;

namespace PrintViewer
{
    public class PrintersWrapper
    {
        // The image icon size for a Printer element
        private const int printerIconLargeWidth     = 48;
        private const int printerIconLargeHeight    = 48;
        private const int printerIconSmallWidth     = 16;
        private const int printerIconSmallHeight    = 16;
        private const int NO_PRINTER_SELECTED       = -1;

        // Various printer colors
        private Color PRINTER_PAUSED_COLOR = Color.DarkOrange;
        private Color PRINTER_ERROR_COLOR  = Color.Red; 

        // Our images lists - printer icons for the PrintersListView
        private ImageList PrinterLargeImageList = new ImageList();
        private ImageList PrinterSmallImageList = new ImageList();
        private int currentPrinterSelected      = NO_PRINTER_SELECTED;
        private Main form                       = null;
        private ListView printersList           = null;
        private Printers printers               = null;
        private Thread workerThread             = null;
        private System.Windows.Forms.Timer refreshPrinter = null;

        /// <summary>
        /// The printer list and Main form must outlive this wrapper. Nothing is loaded until Load
        /// is called.
        /// </summary>
        public PrintersWrapper (Main theForm,ref ListView thePrintersList) {
            form = theForm;
            printersList = thePrintersList;
            currentPrinterSelected = NO_PRINTER_SELECTED;
        }

        /// <summary>
        /// Image order matters: index 0 is the normal icon and index 1 is the paused icon, as
        /// SetPrinterLabel expects.
        /// </summary>
        public void Load () {
            // Extract the name of the assembly from the given calling assembly
            string AssemblyName = Assembly.GetExecutingAssembly().GetName().Name;

            // Setup the image lists for the printer icons
            PrinterLargeImageList.ImageSize = new Size(printerIconLargeWidth,printerIconLargeHeight);
            PrinterLargeImageList.TransparentColor = Color.White;
            PrinterSmallImageList.ImageSize = new Size(printerIconSmallWidth,printerIconSmallHeight);
            PrinterSmallImageList.TransparentColor = Color.White;

            // Add a printer icon; each stream is read from its start again for the second list
            System.IO.Stream printer = GetType().Assembly.GetManifestResourceStream(AssemblyName+".Resources.printer.png");
            PrinterLargeImageList.Images.Add(Image.FromStream(printer));
            printer.Position = 0;
            PrinterSmallImageList.Images.Add(Image.FromStream(printer));

            // Add a paused printer icon
            System.IO.Stream printerpaused = GetType().Assembly.GetManifestResourceStream(AssemblyName+".Resources.printerpaused.png");
            PrinterLargeImageList.Images.Add(Image.FromStream(printerpaused));
            printerpaused.Position = 0;
            PrinterSmallImageList.Images.Add(Image.FromStream(printerpaused));

            // Associate the class/form image list with the PrinterView (the image view of the printers)
            printersList.LargeImageList = PrinterLargeImageList;
            printersList.SmallImageList = PrinterSmallImageList;

            // Set the Printer View to the one selected in the toolbar
            SetIconSelection(form.toolbar.GetPrinterView());

            // Setup the sorting for the printers
            printersList.ListViewItemSorter = new PrintersListViewComparer();

            // Disable the printers list while loading - it is enabled once all printers are found
            printersList.Enabled = false;

            // Start the worker thread up to start enumerating the printers
            workerThread = new Thread(new ThreadStart(DiscoverPrinters));
            // Discovery runs on a worker thread. The list stays disabled until PrinterFound sees
            // the last printer.
            workerThread.Start();
        }

        // Worker thread to enumerate the printers
        private void DiscoverPrinters () {
            form.statusbar.Show("Loading printers");
            printers = new Printers(new Printers.PrinterFoundCallbackType(PrinterFound));
        }

        // A printer was found, on the worker thread: the list and the form are changed on their
        // own thread
        private void PrinterFound (ref Printer printer,int num,int total) {
            Logging.Put("Found printer: "+printer.GetName());
            Printer found = printer;

            printersList.Invoke((MethodInvoker)delegate {
                // Create the item and set the Tag for the position in our list
                // No additional fields needed at this level or we'll lose track
                // the immutable connection between a list item and printer
                ListViewItem item = new ListViewItem();
                // Tag is the item's position at insertion, which is the printer's index in Printers.
                // It stays fixed when the list is re-sorted, unlike Item.Index, so lookups into
                // Printers use Tag.
                item.Tag = printersList.Items.Count;

                // Set the printer attributes and add it to the list; the list sorts on adding, so
                // the label comes first
                SetPrinterLabel(ref item,ref found);
                printersList.Items.Add(item);
            });

            // Update status
            form.statusbar.Show(num,total);

            // Give the last update a chance get seen before we remove it
            if ( num == total ) {
                // Waits one second so the final "num of total" status stays readable before it is
                // cleared.
                Thread.Sleep(1000);
                printersList.Invoke((MethodInvoker)delegate {
                    printersList.Enabled = true;
                    form.statusbar.Clear();
                    form.UseWaitCursor = false;
                    form.Cursor = Cursors.Default;
                });
            }
        }

        /// <summary>
        /// Produces "Name\r (N job)" or "Name\r (N jobs)", e.g. "Laser\r (1 job)".
        /// PrintersListViewComparer.GetNumJobs parses this suffix, so keep "(" and the following
        /// space intact.
        /// </summary>
        private string FormatPrinterIconLabel (ref Printer printer) {
            int NumJobs = printer.GetNumJobs();

            return(printer.GetName()+"\r ("+NumJobs.ToString()+" job"+(NumJobs == 1 ? "" : "s")+")");
        }

        // Update the Printer item
        private void SetPrinterLabel (ref ListViewItem item,ref Printer printer) {
            item.Text = FormatPrinterIconLabel(ref printer);
            // Paused takes precedence over error for both icon and colour. Otherwise the item gets
            // the list's default colour.
            item.ImageIndex = printer.IsPaused() ? 1 : 0;

            if ( printer.IsPaused() ) item.ForeColor = PRINTER_PAUSED_COLOR;
            else if ( printer.IsError() ) item.ForeColor = PRINTER_ERROR_COLOR;
            else item.ForeColor = printersList.ForeColor;
        }

        public void SetIconSelection (View view) {
            printersList.View = view;
        }

        public void Sort () {
            printersList.Sort();
        }

        // Basic access methods
        public int GetNum() { return(printers.GetNum()); }
        public Printer Get(int i) { return(printers.Get(i)); }

        // Return the current printer
        public Printer GetSelectedPrinter () { return(printers.Get(currentPrinterSelected)); }

        // Stop any active worker threads to exit gracefully
        public void Stop () { }

        // Query if any of the background threads are working in
        // support of the Printers class
        public bool Busy () {
            if ( workerThread == null ) return(false);
            return(workerThread.IsAlive);
        }

        // Handle a selection event within our printer view
        public void NoteEvent () {
            // Nothing selected - clear all the views
            if ( printersList.SelectedItems.Count == 0 ) {
                form.jobs.Clear();
                form.info.Clear();
                form.statusbar.Clear();
                form.toolbar.Clear();
                currentPrinterSelected = NO_PRINTER_SELECTED;
                return;
            }

            // Tag, not the visible index, identifies the printer.
            int index = Convert.ToInt32(printersList.SelectedItems[0].Tag);
            Printer printer = printers.Get(index);

            // Set the preview details for this printer
            form.info.Show(ref printer);
            form.toolbar.Show(ref printer);

            // Thumbnail work is restarted only when the printer changes. Reselecting the same
            // printer just refreshes info and toolbar.
            if ( index != currentPrinterSelected ) {
                // This is a different printer so show the printer and stop the
                // thumbnail processing before doing anything else
                form.jobs.StopAndWait();
                form.statusbar.Show(ref printer);
                currentPrinterSelected = index;

                // Update the preview details - this starts the thumbnail
                // processing in the Print Job ListView
                form.jobs.Show(printer);
            }
        }

        public void NoteEvent (MouseEventArgs e) {
            // Only the right button shows the popup menu
            if ( e.Button != MouseButtons.Right ) return;

            // Set the selection that is under the pull up menu
            ListViewItem Item = printersList.GetItemAt(e.X,e.Y);
            if ( Item == null ) return;

            // Show the popup menu from the toolbar class
            form.toolbar.ShowPrinterPopupMenu(printersList,new Point(e.X,e.Y));
        }

        // Handle printer selection and types
        public void NoteEvent (KeyEventArgs e) {
            // Nothing is selected, go-away
            if ( currentPrinterSelected == NO_PRINTER_SELECTED ) return;

            switch(e.KeyCode) {
                case Keys.Delete: Cancel(true); break;
                case Keys.F5: Refresh(); break;
                case Keys.F2: Rename(); break;
                case Keys.R: if ( e.Control ) Resume(); break;
                case Keys.P: if ( e.Control ) Pause(); break;
                case Keys.C: if ( e.Control ) form.toolbar.Copy(); break;
            }
        }

        // Handle the label edit event - rename the printer
        public void NoteEvent (LabelEditEventArgs e) {
            // If the change wasn't cancelled then do it
            if ( e.Label != null ) {
                // Runs even when the edit was cancelled, so the label suffix removed by Rename is
                // always restored.
                ListViewItem Item = printersList.Items[e.Item];
                int index = Convert.ToInt32(Item.Tag);
                Printer printer = printers.Get(index);
                
                try {
                    printer.Rename(e.Label);
                    NoteEvent();
                } catch ( Exception exp ) {
                    Logging.Put("WrapperPrinters->NoteEvent",exp);
                }
            }

            // Setup a timer to refresh the selected item - can't do it
            // here because the edit box hasn't gone away yet
            refreshPrinter = new System.Windows.Forms.Timer();
            // A 1 ms WinForms timer defers the relabel until after the edit box closes. Tag
            // carries the edited item's index.
            refreshPrinter.Interval = 1;
            refreshPrinter.Tag = e.Item;
            refreshPrinter.Tick += new EventHandler(RefreshSelectedPrinter);
            refreshPrinter.Start();
        }

        // Refresh the selected item - can't do it from the label edit event handler
        private void RefreshSelectedPrinter (object sender,EventArgs eArgs) {
            // Turn off the timer
            refreshPrinter.Stop();

            // Get the index and reference to the selected element
            ListViewItem Item = printersList.Items[Convert.ToInt32(refreshPrinter.Tag)];
            int index = Convert.ToInt32(Item.Tag);
            Printer printer = printers.Get(index);

            // Update the information now
            SetPrinterLabel(ref Item,ref printer);
        }

        public void NoteFocus () {
            // Not shown, who cares
            if ( currentPrinterSelected == NO_PRINTER_SELECTED ) return;

            Printer printer = printers.Get(currentPrinterSelected);
            form.info.Show(ref printer);
            form.toolbar.Show(ref printer);
        }
        
        // A specific printer's Job List changed, update its attributes
        public void NoteJobsChange (ref Printer printer) {
            // Assumes the changed printer is the selected item. An empty selection would throw
            // here.
            ListViewItem Item = printersList.SelectedItems[0];

            // Update the text listing
            Item.Text = FormatPrinterIconLabel(ref printer);

            // Update the Information Preview
            form.info.Show(ref printer);

            // Update the Status Bar
            form.statusbar.Show(ref printer);
        }

        // Drag management methods
        public void ItemDrag (ItemDragEventArgs e) {
            // Dragging is not allowed to drop anything while the jobs list is busy
            if ( form.jobs.Busy() ) {
                // Starts the drag with no permitted effect, so nothing can be dropped while jobs
                // are loading.
                printersList.DoDragDrop(printersList.SelectedItems,DragDropEffects.None);
                return;
            }

            printersList.DoDragDrop(printersList.SelectedItems,DragDropEffects.Copy);
        }

        // We are over a drop target
        public void DragOver (DragEventArgs e) {
            // Find out if this is an acceptable drop
            Point Location = printersList.PointToClient(new Point(e.X,e.Y));
            ListViewItem Item = printersList.GetItemAt(Location.X,Location.Y);

            // We must be over an item to proceed
            if ( Item == null ) {
                e.Effect = DragDropEffects.None;
                return;
            }

            // Get the format that is available
            if ( form.toolbar.GetActive() == ToolbarWrapper.Active.printerActive ) {
                // Return if we dragging over to the same printer, which Tag identifies
                if ( (int)Item.Tag == currentPrinterSelected ) {
                    e.Effect = DragDropEffects.None;
                    return;
                }
            }

            // Set valid targets based upon the drop type
            for ( int i=0; i <= e.Data.GetFormats().Length-1; i++ ) {
                // Only a ListView selected-items collection can be dropped. Any other data leaves
                // the effect unchanged.
                if ( e.Data.GetFormats()[i].Equals("System.Windows.Forms.ListView+SelectedListViewItemCollection") ) {
                    e.Effect = DragDropEffects.Copy;
                }
            }
        }

        // A drop took place
        public void DragDrop (DragEventArgs e) {
            // Find out if this is an acceptable drop
            Point Location = printersList.PointToClient(new Point(e.X,e.Y));
            ListViewItem Item = printersList.GetItemAt(Location.X,Location.Y);
            if ( Item == null ) return;

            // Don't do it if this isn't allowed
            if ( form.toolbar.GetActive() == ToolbarWrapper.Active.printerActive &&
                 (int)Item.Tag == currentPrinterSelected ) return;

            // Determine the printers involved
            Printer fromPrinter = printers.Get(currentPrinterSelected);
            // The target printer comes from Tag, matching the index used when the item was added.
            Printer toPrinter = printers.Get((int)Item.Tag);

            // Set the mouse cursor
            form.Cursor = Cursors.WaitCursor;

            // Handle the drag-n-drop
            if ( form.toolbar.GetActive() == ToolbarWrapper.Active.jobActive ) DragDropJob(Item.Index,e,ref fromPrinter,ref toPrinter);
            else if ( form.toolbar.GetActive() == ToolbarWrapper.Active.printerActive ) {
                // Printer-to-printer copy is blocked in the trial build. DragDropPrinter is never
                // reached from here.
                var nagMessage = "Copying by printer is not available in trial version\n"+
                                 "You can copy individual print jobs only in the trial version";
                new TrialNagScreen(nagMessage).ShowDialog();
            }

            // All done, reset the pointer to default
            form.Cursor = Cursors.Default;
        }

        private void DragDropJob (int index,DragEventArgs e,ref Printer fromPrinter,ref Printer toPrinter) {
            int selectedJobIndex = form.jobs.jobsList.SelectedItems[0].Index;

            // Trial version can only copy the first 3 jobs
            if(selectedJobIndex >= 3) {
                var nagMessage = "Trial version is limited to copying the first "+3+" print jobs";
                new TrialNagScreen(nagMessage).ShowDialog();
                return;
            }

            // Get a reference to the job that has been dragged
            PrintJob[] jobs = form.jobs.GetSelectedJobs();
            // Copies are made once each and queued paused on the target.
            bool Status = RequeueJob(ref fromPrinter,ref toPrinter,index,ref jobs,1,true);
            if ( Status == false ) MessageBox.Show("One or more jobs could not be fully copied","Print Viewer - Copy Job",MessageBoxButtons.OK);
        }

        private void DragDropPrinter (int index,DragEventArgs e,ref Printer fromPrinter,ref Printer toPrinter) {
            // Make a copy of the current printer's jobs
            int num = fromPrinter.GetNumJobs();
            PrintJob[] jobs = new PrintJob[num];
            // Snapshots the job list before requeueing, since requeueing can change the source
            // queue.
            for ( int i=0; i < num; i++ ) jobs[i] = fromPrinter.GetJob(i);

            // Copy the entire list
            bool Status = RequeueJob(ref fromPrinter,ref toPrinter,index,ref jobs,1,true);
            if ( Status == false ) MessageBox.Show("One or more jobs could not be fully copied","Copy Printer",MessageBoxButtons.OK);
        }

        // Handle a printer resume
        public void Resume () {
            // Get the selected printer
            Printer printer = printers.Get(currentPrinterSelected);

            // Resume printing
            try {
                printer.ResumePrinting();
                form.info.Show(ref printer);

                // Assumes a selected item exists. Pause and Resume use the same pattern.
                ListViewItem Item = printersList.SelectedItems[0];
                SetPrinterLabel(ref Item,ref printer);
                form.toolbar.Show(ref printer);
            } catch ( Exception exp ) {
                Logging.Put("WrapperPrinter->Resume:"+printer.GetName(),exp);
            }
        }

        // Handle a printer pause
        public void Pause () {
            // Get the selected printer
            Printer printer = printers.Get(currentPrinterSelected);

            // Pause printing
            try {
                printer.PausePrinting();
                form.info.Show(ref printer);

                ListViewItem Item = printersList.SelectedItems[0];
                SetPrinterLabel(ref Item,ref printer);
                form.toolbar.Show(ref printer);
            } catch ( Exception exp ) {
                Logging.Put("WrapperPrinter->Pause:"+printer.GetName(),exp);
            }
        }

        // Cancel all the queued jobs - prompt from keys/get straight for menus and cancel
        public void Cancel (bool prompt) {
            // If the jobs list is busy then silently return
            if ( form.jobs.Busy() ) return;

            // Get the selected printer
            Printer printer = printers.Get(currentPrinterSelected);

            // Prompt , if requested
            DialogResult Result = DialogResult.Yes;
            // With prompt false (menu path) the jobs are cancelled without asking.
            if ( prompt == true ) Result = MessageBox.Show("Are you sure you want to delete all the print jobs from this printer ?","Delete All Documents",MessageBoxButtons.YesNo);

            // Handle the response to the yes/no question
            if ( Result == DialogResult.Yes ) {
                form.Cursor = Cursors.WaitCursor;
                try {
                    // Do the work of deleting them all
                    printer.CancelAllJobs();

                    // Clear previews
                    form.jobs.Clear();
                    NoteJobsChange(ref printer);
                } catch ( Exception exp ) {
                    Logging.Put("WrapperPrinter->Cancel:"+printer.GetName(),exp);
                }
                form.Cursor = Cursors.Default;
            }
        }

        // Start the refresh thread
        public void Refresh () {
            // Only one worker thread at a time. A refresh requested during discovery or another
            // refresh is dropped.
            if ( workerThread == null || !workerThread.IsAlive ) {
                workerThread = new Thread(new ThreadStart(RefreshThread));
                workerThread.Start();
            }
        }

        // Worker thread to refresh one printer and its job list; the lists and the form are
        // changed on their own thread, and only the spooler is read here
        private void RefreshThread () {
            printersList.Invoke((MethodInvoker)delegate {
                // Setup cursors
                form.Cursor = Cursors.WaitCursor;

                // Clear thumbnails
                form.jobs.Clear();
            });

            // Get the selected printer
            Printer printer = printers.Get(currentPrinterSelected);
            try {
                // Get the item for the refresh - we need this because
                // Fetch will reorder the printer class queue and reset the
                // currentPrinterSelected - which is just plain wrong!
                ListViewItem Item = (ListViewItem)printersList.Invoke((Func<ListViewItem>)delegate { return printersList.SelectedItems[0]; });

                // Update the job list
                printer.Fetch();

                printersList.Invoke((MethodInvoker)delegate {
                    // Reset the cursor
                    form.Cursor = Cursors.Default;

                    // We fetched a new list of jobs so make sure the item selected gets refreshed
                    currentPrinterSelected = NO_PRINTER_SELECTED;
                    NoteEvent();

                    // Update the item icon
                    SetPrinterLabel(ref Item,ref printer);
                });
            } catch ( Exception exp ) {
                Logging.Put("WrapperPrinter->RefreshThread:"+printer.GetName(),exp);
            }

            // Reset the cursor
            printersList.Invoke((MethodInvoker)delegate { form.Cursor = Cursors.Default; });
        }

        // Requeue a job
        public bool RequeueJob (ref Printer fromPrinter,ref Printer toPrinter,int toPrinterIndex,ref PrintJob[] jobs,int numCopies,bool paused) {
            // Status turns false when any job fails, by its result or by a thrown exception.
            bool Status = true;

            // Copy one or more job to the destination printer
            for ( int i=0; i < jobs.Length; i++ ) {
                // Update the status bar as each job completes
                form.statusbar.Show(i,jobs.Length);
                try {
                    // Null entries in the array are skipped silently.
                    if ( jobs[i] != null ) Status &= this.printers.RequeueJob(ref fromPrinter,ref toPrinter,ref jobs[i],numCopies,paused);
                } catch ( Exception exp ) {
                    Logging.Put("WrapperPrinter->RequeueJob:"+fromPrinter.GetName()+" to "+toPrinter.GetName(),exp);
                    Status = false;
                }
            }

            // Reset the progress bar
            form.statusbar.ClearProgressBar();

            // Don't fetch if they are the same printer - just refresh
            if ( fromPrinter == toPrinter ) Refresh(); 
            else {
                // Refresh the destination printer
                toPrinter.Fetch();
                ListViewItem Item = printersList.Items[toPrinterIndex];
                SetPrinterLabel(ref Item,ref toPrinter);
            }

            // Report all went well
            return(Status);
        }

        // Rename the selected printer
        public void Rename () {
            // Get the selected printer
            ListViewItem item = printersList.SelectedItems[0];
            // The printer is looked up through Tag, as elsewhere.
            int index = Convert.ToInt32(printersList.SelectedItems[0].Tag);
            Printer selectedPrinter = printers.Get(index);

            // Set the label to just the name
            item.Text = selectedPrinter.GetName();

            // Start editing to rename the printer
            item.BeginEdit();
        }
    }
}
