/*
 * Holds the main form's toolbar buttons, view and sort menu items, sort comboboxes and the printer
 * and job popup menus, and keeps their enabled state, checks and tooltips in line with what is
 * selected. The Show overloads, ShowMultiJobs and Clear set the private active field, and Resume,
 * Pause, Cancel, Rename and Copy dispatch on it to the form's printers or jobs objects. Load must
 * run after construction to fill the sort comboboxes and restore checks from Settings; view and
 * sort changes are written back to Settings as they are made. The help and web actions open pages
 * through the shell, logging and reporting any failure.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace PrintViewer
{
    // Class to hold wrapped value / string for comboboxes
    public class SortItem
    {
        private string  name;
        private int     value;

        /// <summary>
        /// Pairs a display name with the integer that Settings stores and the sort code reads.
        /// </summary>
        public SortItem(String Name, int Value)
        {
            this.name   = Name;
            this.value  = Value;
        }

        /// <summary>
        /// Returns the stored integer, e.g. 3 for the Sort by Size entry.
        /// </summary>
        public int Value()
        {
            return this.value;
        }
    
        /// <summary>
        /// The combobox displays items through ToString, so this name is the text the user sees.
        /// </summary>
        public override string ToString()
        {
            return this.name;
        }
    }

    //
    // Wrap access to toolbar buttons. Permits easier enabling of targeted buttons depending
    // upon the selected context (e.g. Printer, or Job)
    //
    public class ToolbarWrapper
    {
        /// <summary>
        /// Job sort keys; these integers are persisted by Settings and carried in each SortItem, so
        /// they must stay distinct and stable.
        /// </summary>
        public const int   JOBS_SORT_BY_QUEUE = 1;
        public const int   JOBS_SORT_BY_NAME  = 2;
        public const int   JOBS_SORT_BY_SIZE  = 3;
        public const int   JOBS_SORT_BY_DATE  = 4;

        /// <summary>
        /// Printer sort keys reuse 1 and 2, so they only have meaning beside the printer sort
        /// combobox.
        /// </summary>
        public const int   PRINTER_SORT_BY_NAME = 1;
        public const int   PRINTER_SORT_BY_JOBS = 2;

        /// <summary>
        /// Sort direction shared by the job and printer order comboboxes.
        /// </summary>
        public const int   SORT_ASCENDING  = 1;
        public const int   SORT_DESCENDING = 2;

        // References to various buttons and text boxes 
        private Main    form;

        /// <summary>
        /// Toolbar buttons looked up by name in the constructor; the Show overloads, ShowMultiJobs
        /// and Clear set their Enabled and ToolTipText.
        /// </summary>
        private ToolStripItem   resumeToolStripItem;
        private ToolStripItem   pauseToolStripItem;
        private ToolStripItem   viewToolStripItem;
        private ToolStripItem   copyToolStripItem;
        private ToolStripItem   cancelToolStripItem;
        private ToolStripItem   refreshToolStripItem;

        /// <summary>
        /// View-mode menu items; after any of the Set view methods runs, exactly one job item and
        /// one printer item is checked, and GetJobView and GetPrinterView read those checks.
        /// </summary>
        private ToolStripMenuItem   jobLargeIconsToolStripItem;
        private ToolStripMenuItem   jobSmallIconsToolStripItem;
        private ToolStripMenuItem   jobListToolStripItem;
        private ToolStripMenuItem   jobDetailsToolStripItem;
        private ToolStripMenuItem   printerLargeIconsToolStripItem;
        private ToolStripMenuItem   printerSmallIconsToolStripItem;
        /// <summary>
        /// Sort comboboxes that Load fills with SortItem entries.
        /// </summary>
        private ToolStripComboBox   jobSortListItems;
        private ToolStripComboBox   jobSortListOrder;
        private ToolStripComboBox   printerSortListItems;
        private ToolStripComboBox   printerSortListOrder;

        /// <summary>
        /// Printer popup entries, found by name in the printer popup menu.
        /// </summary>
        private ToolStripItem       resumePrinterMenuItem;
        private ToolStripItem       pausePrinterMenuItem;
        private ToolStripItem       copyPrinterMenuItem;
        private ToolStripItem       cancelPrinterMenuItem;
        private ToolStripItem       renamePrinterMenuItem;
        private ToolStripItem       refreshPrinterMenuItem;
        
        /// <summary>
        /// Job popup entries, enabled or disabled by Show(ref PrintJob) and ShowMultiJobs.
        /// </summary>
        private ToolStripItem       resumeJobMenuItem;
        private ToolStripItem       pauseJobMenuItem;
        private ToolStripItem       viewJobMenuItem;
        private ToolStripItem       copyJobMenuItem;
        private ToolStripItem       cancelJobMenuItem;
        private ToolStripItem       renameJobMenuItem;
        private ToolStripItem       refreshJobMenuItem;

        // Action menus
        private ContextMenuStrip    popupPrinterMenu;
        private ContextMenuStrip    popupJobMenu;

        /// <summary>
        /// Which kind of object the actions currently target; noneActive makes the dispatching
        /// actions do nothing.
        /// </summary>
        public enum Active
        {
            noneActive = 0,
            printerActive,
            jobActive
        }

        /// <summary>
        /// Set by the Show overloads, ShowMultiJobs and Clear; read by the action methods and
        /// GetActive.
        /// </summary>
        private Active active;


        //-----------------------------------------------------------------------
        // Setup access to the toolbar.
        //-----------------------------------------------------------------------
        public ToolbarWrapper(Main theForm, ref ToolStrip toolStrip, ref ToolStripMenuItem jobsLargeIcons, ref ToolStripMenuItem jobsSmallIcons, ref ToolStripMenuItem jobsList, ref ToolStripMenuItem jobsDetails, ref ToolStripMenuItem printersLargeIcons, ref ToolStripMenuItem printersSmallIcons, ref ToolStripComboBox jobsSortItems, ref ToolStripComboBox jobsSortOrder, ref ToolStripComboBox printerSortItems, ref ToolStripComboBox printerSortOrder, ref ContextMenuStrip printerPopup, ref ContextMenuStrip jobPopup)
        {
            // Reference to elements on the form
            this.form = theForm; 
           
            // popup menu items
            popupPrinterMenu = printerPopup;
            // Kept so ShowPrinterPopupMenu and ShowJobPopupMenu can display these menus later.
            popupJobMenu    = jobPopup;


            // Main form toolbar items
            resumeToolStripItem = toolStrip.Items["toolStripResume"];
            // Buttons are found by their Name key in the toolbar's item collection, so a button
            // renamed in the designer will not be found here.
            pauseToolStripItem  = toolStrip.Items["toolStripPause"];
            viewToolStripItem   = toolStrip.Items["toolStripView"];
            copyToolStripItem   = toolStrip.Items["toolStripCopy"];
            cancelToolStripItem = toolStrip.Items["toolStripCancel"];
            refreshToolStripItem= toolStrip.Items["toolStripRefresh"];

            // These arrive as ref parameters but are only copied into fields; the caller's
            // variables are never reassigned.
            jobLargeIconsToolStripItem      = jobsLargeIcons;
            jobSmallIconsToolStripItem      = jobsSmallIcons;
            jobListToolStripItem            = jobsList;
            jobDetailsToolStripItem         = jobsDetails;
            jobSortListItems                = jobsSortItems;
            jobSortListOrder                = jobsSortOrder;
             
            printerLargeIconsToolStripItem  = printersLargeIcons;
            printerSmallIconsToolStripItem  = printersSmallIcons;
            printerSortListItems            = printerSortItems;
            printerSortListOrder            = printerSortOrder;

            // Popup menu items

            resumePrinterMenuItem   = printerPopup.Items["resumeToolStripMenuItem"];
            // Popup entries are likewise looked up by Name, each in its own menu's collection.
            pausePrinterMenuItem    = printerPopup.Items["pauseToolStripMenuItem"];
            copyPrinterMenuItem     = printerPopup.Items["copyToolStripMenuItem"];
            cancelPrinterMenuItem   = printerPopup.Items["cancelAllDocumentsToolStripMenuItem"];
            renamePrinterMenuItem   = printerPopup.Items["renameToolStripMenuItem"];
            refreshPrinterMenuItem  = printerPopup.Items["refreshToolStripMenuItem"];
           
            // Job popup entries use their own names, separate from the printer popup's.
            resumeJobMenuItem       = jobPopup.Items["resumeJobToolStripMenuItem"];
            pauseJobMenuItem        = jobPopup.Items["pauseJobToolStripMenuItem"];
            viewJobMenuItem         = jobPopup.Items["viewJobToolStripMenuItem"];
            copyJobMenuItem         = jobPopup.Items["copyJobToolStripMenuItem"];
            cancelJobMenuItem       = jobPopup.Items["cancelJobToolStripMenuItem"];
            renameJobMenuItem       = jobPopup.Items["renameJobToolStripMenuItem"];
            refreshJobMenuItem      = jobPopup.Items["refreshJobToolStripMenuItem"];
          
            // With nothing selected yet, Resume, Pause, Cancel, Rename and Copy do nothing until a
            // Show method runs.
            active = Active.noneActive;
        }

        //-----------------------------------------------
        // Called when main form has been loaded
        //-----------------------------------------------
        public void Load()
        {
            // Load appends entries to the comboboxes, so it expects them empty and is meant to run
            // once after the form loads.
            int option;
            int sortItem;
            int sortOrder;
           
            // Set the various toolbar options from persistent settings  
            option = (int)Settings.GetJobIcons();
          
            // Exactly one view item ends up checked when the stored value is 0 to 3; any other
            // number leaves all four unchecked, and GetJobView then reports Details.
            this.jobSmallIconsToolStripItem.Checked  = (option == (int)Settings.JOB_ICONS.JOBS_SMALL_ICONS);
            this.jobLargeIconsToolStripItem.Checked  = (option == (int)Settings.JOB_ICONS.JOBS_LARGE_ICONS);
            this.jobListToolStripItem.Checked        = (option == (int)Settings.JOB_ICONS.JOBS_LIST);
            this.jobDetailsToolStripItem.Checked     = (option == (int)Settings.JOB_ICONS.JOBS_DETAILS);

            // Read before the entries are added so each entry can be selected as it goes in.
            sortItem    = Settings.GetJobsSortItem();
            sortOrder   = Settings.GetJobsSortOrder();

            int index;

            // Items.Add returns the new entry's index, and that entry is selected only when its
            // value matches the saved one. E.g. a saved value of 3 selects index 2, Sort by Size;
            // a saved value matching no entry leaves nothing selected.
            index = this.jobSortListItems.Items.Add(new SortItem("Sort by Queue", ToolbarWrapper.JOBS_SORT_BY_QUEUE));
            if (sortItem == ToolbarWrapper.JOBS_SORT_BY_QUEUE) this.jobSortListItems.SelectedIndex = index;
            index = this.jobSortListItems.Items.Add(new SortItem("Sort by Name",  ToolbarWrapper.JOBS_SORT_BY_NAME));
            if (sortItem == ToolbarWrapper.JOBS_SORT_BY_NAME) this.jobSortListItems.SelectedIndex = index;
            index = this.jobSortListItems.Items.Add(new SortItem("Sort by Size",  ToolbarWrapper.JOBS_SORT_BY_SIZE));
            if (sortItem == ToolbarWrapper.JOBS_SORT_BY_SIZE) this.jobSortListItems.SelectedIndex = index;
            index = this.jobSortListItems.Items.Add(new SortItem("Sort by Date",  ToolbarWrapper.JOBS_SORT_BY_DATE));
            if (sortItem == ToolbarWrapper.JOBS_SORT_BY_DATE) this.jobSortListItems.SelectedIndex = index;

            // Same rule for direction: a saved 2 selects index 1, Sort Descending.
            index = this.jobSortListOrder.Items.Add(new SortItem("Sort Ascending",    ToolbarWrapper.SORT_ASCENDING));
            if (sortOrder == ToolbarWrapper.SORT_ASCENDING) this.jobSortListOrder.SelectedIndex = index;
            index = this.jobSortListOrder.Items.Add(new SortItem("Sort Descending",    ToolbarWrapper.SORT_DESCENDING));
            if (sortOrder == ToolbarWrapper.SORT_DESCENDING) this.jobSortListOrder.SelectedIndex = index;
            
            // Printer View options
            option = (int)Settings.GetPrinterIcons();

            // A stored value other than 0 or 1 leaves both unchecked, which GetPrinterView reports
            // as List.
            this.printerSmallIconsToolStripItem.Checked = (option == (int)Settings.PRINTER_ICONS.PRINTER_SMALL_ICONS);
            this.printerLargeIconsToolStripItem.Checked = (option == (int)Settings.PRINTER_ICONS.PRINTER_LARGE_ICONS);

            sortItem    = Settings.GetPrinterSortItem();
            sortOrder   = Settings.GetPrinterSortOrder();

            // Printer entries follow the same add-then-select pattern; a saved 2 selects Sort by
            // Jobs at index 1.
            index = this.printerSortListItems.Items.Add(new SortItem("Sort by Name", ToolbarWrapper.PRINTER_SORT_BY_NAME));
            if (sortItem == ToolbarWrapper.PRINTER_SORT_BY_NAME) this.printerSortListItems.SelectedIndex = index;
            index = this.printerSortListItems.Items.Add(new SortItem("Sort by Jobs", ToolbarWrapper.PRINTER_SORT_BY_JOBS));
            if (sortItem == ToolbarWrapper.PRINTER_SORT_BY_JOBS) this.printerSortListItems.SelectedIndex = index;

            index = this.printerSortListOrder.Items.Add(new SortItem("Sort Ascending",    ToolbarWrapper.SORT_ASCENDING));
            if (sortOrder == ToolbarWrapper.SORT_ASCENDING) this.printerSortListOrder.SelectedIndex = index;
            index = this.printerSortListOrder.Items.Add(new SortItem("Sort Descending",    ToolbarWrapper.SORT_DESCENDING));
            if (sortOrder == ToolbarWrapper.SORT_DESCENDING) this.printerSortListOrder.SelectedIndex = index;
        
            // All four sort comboboxes start disabled, and nothing in this class enables them
            // again.
            jobSortListItems.Enabled        = false;
            jobSortListOrder.Enabled        = false;
            printerSortListItems.Enabled    = false;
            printerSortListOrder.Enabled    = false;
        }

        //-------------------------------------------------------
        // Called when main form is closing.
        //-------------------------------------------------------
        public void Stop()
        {
        }
        
        //------------------------------------------------------------------
        // Return true if system is busy doing something.
        //------------------------------------------------------------------
        public bool Busy()
        {
            // Always false, so the popup copy and cancel items set from !Busy() are always
            // enabled.
            return false;
        }

        //---------------
        // Getters
        //---------------
        public Active GetActive()
        {
            return this.active;
        }

        //------------------------------------------------------------------
        // Trigger a printer resume (or job resume)
        //------------------------------------------------------------------
        public void Resume()
        {
            // noneActive matches no case, so nothing happens when neither a printer nor a job is
            // selected.
            switch(this.active)
            {
                case Active.printerActive:
                    this.form.printers.Resume();
                break;

                case Active.jobActive:
                    this.form.jobs.Resume();
                break;
            }
        }

        //------------------------------------------------------------------
        // Trigger a printer pause (or job pause)
        //------------------------------------------------------------------
        public void Pause()
        {
            switch(this.active)
            {
                case Active.printerActive:
                    this.form.printers.Pause();
                break;

                case Active.jobActive:
                    this.form.jobs.Pause();
                break;
            }
        }
    
        //------------------------------------------------------------------
        // Job Status
        //------------------------------------------------------------------
        public void View()
        {
            // Unlike the other actions this ignores active and always goes to the jobs object.
            this.form.jobs.ViewJob();
       }

        //------------------------------------------------------------------
        // Trigger a printer cancel / cancel all jobs (or cancel job)
        //------------------------------------------------------------------
        public void Cancel()
        {
            switch(this.active)
            {
                case Active.printerActive:
                    // Both branches pass true to Cancel; what that flag does is up to the printers
                    // and jobs objects.
                    this.form.printers.Cancel(true);
                break;

                case Active.jobActive:
                    this.form.jobs.Cancel(true);
                break;
            } 
        }
  
        //------------------------------------------------------------------
        // Trigger a rename for a printer or a job
        //------------------------------------------------------------------
        public void Rename()
        {
            // Same dispatch on active as Resume and Pause; noneActive does nothing.
            switch(this.active)
            {
                case Active.jobActive:
                    this.form.jobs.Rename();
                    break;

                case Active.printerActive:
                    this.form.printers.Rename();
                    break;
            }
        }

        //------------------------------------------------------------------
        // Trigger a printer refresh.
        //------------------------------------------------------------------
        public void Refresh()
        {
            // Always refreshes through the printers object, whatever is active.
            this.form.printers.Refresh();
        }
       
        //------------------------------------------------------------------
        // Copy Job
        //------------------------------------------------------------------
        public void Copy()
        {
            // The wait cursor is set here and reset both after the switch and before the early
            // return.
            this.form.Cursor = Cursors.WaitCursor;
            switch(this.active)
            {
                case Active.jobActive:

                    // When the jobs object reports busy, no dialog opens and only the cursor is
                    // reset.
                    if (!this.form.jobs.Busy())
                    {
                        // only allow copy of 3 print jobs in trial version
                        if(this.form.jobs.jobsList.SelectedItems[0].Index >= 3)
                        {
                            // Reached when the first selected item's index is 3 or more, e.g. the
                            // fourth job; indexes 0 to 2 go on to the copy dialog.
                            String myMessage = "Trial version is limited to copying the first " + 3 + " print jobs";
                            TrialNagScreen copyWindow3 = new TrialNagScreen(myMessage);
                            copyWindow3.ShowDialog();
                            // Needed because the return skips the reset after the switch.
                            this.form.Cursor = Cursors.Default;
                            return;
                        }


                        // The dialog receives the form and runs modally, so the form's wait cursor
                        // stays set until it closes.
                        CopyJob copyWindow = new CopyJob(this.form);
                        copyWindow.ShowDialog();
                    }
                    break;

                case Active.printerActive:
                    // With a printer active no copy runs; a dialog explains the limit instead.
                    String msg = "Copying by printer is not available in trial version\nYou can copy individual print jobs only in trial version";
                    TrialNagScreen copyWindow2 = new TrialNagScreen(msg);
                    copyWindow2.ShowDialog();
                    break;
            }
            // Reached after either case or when nothing is active.
            this.form.Cursor = Cursors.Default;
        }
        
        //------------------------------------------------------------------
        // View printer jobs as Large Icons.
        //------------------------------------------------------------------
        public void SetJobsLargeIcons()
        {
            // Clears the other three checks so only large icons is checked, saves the choice, then
            // switches the jobs list; the next three methods repeat this pattern for their own
            // view.
            this.jobLargeIconsToolStripItem.Checked = true;
            this.jobSmallIconsToolStripItem.Checked = false;
            this.jobListToolStripItem.Checked       = false;
            this.jobDetailsToolStripItem.Checked    = false;
            Settings.SetJobIcons(Settings.JOB_ICONS.JOBS_LARGE_ICONS);
            
            form.jobs.SetIconSelection(System.Windows.Forms.View.LargeIcon);
         }

        //------------------------------------------------------------------
        // View printer jobs as Small Icons.
        //------------------------------------------------------------------
        public void SetJobsSmallIcons()
        {
            this.jobLargeIconsToolStripItem.Checked = false;
            this.jobSmallIconsToolStripItem.Checked = true;
            this.jobListToolStripItem.Checked       = false;
            this.jobDetailsToolStripItem.Checked    = false;
            Settings.SetJobIcons(Settings.JOB_ICONS.JOBS_SMALL_ICONS);
            
            form.jobs.SetIconSelection(System.Windows.Forms.View.SmallIcon);
        }

        //------------------------------------------------------------------
        // View printer jobs as a List.
        //------------------------------------------------------------------
        public void SetJobsList()
        {
            this.jobLargeIconsToolStripItem.Checked = false;
            this.jobSmallIconsToolStripItem.Checked = false;
            this.jobListToolStripItem.Checked       = true;
            this.jobDetailsToolStripItem.Checked    = false;
            Settings.SetJobIcons(Settings.JOB_ICONS.JOBS_LIST);
            
            form.jobs.SetIconSelection(System.Windows.Forms.View.List);
        }

        /// <summary>
        /// Details view, with the same check, save and apply steps.
        /// </summary>
        public void SetJobsDetails()
        {
            this.jobLargeIconsToolStripItem.Checked = false;
            this.jobSmallIconsToolStripItem.Checked = false;
            this.jobListToolStripItem.Checked       = false;
            this.jobDetailsToolStripItem.Checked    = true;
            Settings.SetJobIcons(Settings.JOB_ICONS.JOBS_DETAILS);
            
            form.jobs.SetIconSelection(System.Windows.Forms.View.Details);
        }


        /// <summary>
        /// Checks are read in a fixed order, so if several were checked the first in this order
        /// would win; with none checked the result is Details.
        /// </summary>
        public System.Windows.Forms.View GetJobView()
        {
            if (this.jobLargeIconsToolStripItem.Checked) {
                return System.Windows.Forms.View.LargeIcon;
            } else if (this.jobSmallIconsToolStripItem.Checked) {
                return System.Windows.Forms.View.SmallIcon;
            } else if (this.jobListToolStripItem.Checked) {
                return System.Windows.Forms.View.List;
            }

            // Must be details...

            return System.Windows.Forms.View.Details;
        }

        //-------------------------------------------------------
        // Sort print jobs
        //-------------------------------------------------------
        public void SetJobsOrdering()
        {
           // The jobs are sorted before the selections are saved, while SetPrinterOrdering saves
           // first; either way the saved values are the comboboxes' current selections.
           form.jobs.Sort();
  
            // Persist sort settings
            Settings.SetJobsSortItem(this.GetJobsSortItem());
            Settings.SetJobsSortOrder(this.GetJobsSortOrder());
        }

        public int GetJobsSortItem()
        {
            // SelectedItem is cast to SortItem, so this relies on the combobox holding only
            // SortItem entries with one selected; e.g. with Sort by Date selected it returns 4.
            SortItem item = (SortItem)this.jobSortListItems.SelectedItem;

            return item.Value();
        }

        public int GetJobsSortOrder()
        {
           // Returns 1 for ascending or 2 for descending.
           SortItem item = (SortItem)this.jobSortListOrder.SelectedItem;
         
           return item.Value();
        }

        //---------------------------------------------------------------------------
        // Methods to switch between Large Icon and Small Icon printer views
        //---------------------------------------------------------------------------
        public void SetPrintersLargeIcons()
        {
            // Only one of the two printer view checks stays set, and the choice is saved before
            // the printers list is switched.
            this.printerLargeIconsToolStripItem.Checked = true;
            this.printerSmallIconsToolStripItem.Checked = false;

            Settings.SetPrinterIcons(Settings.PRINTER_ICONS.PRINTER_LARGE_ICONS);
            
            this.form.printers.SetIconSelection(System.Windows.Forms.View.LargeIcon);

        }

        public void SetPrintersSmallIcons()
        {
            this.printerLargeIconsToolStripItem.Checked = false;
            this.printerSmallIconsToolStripItem.Checked = true;

            Settings.SetPrinterIcons(Settings.PRINTER_ICONS.PRINTER_SMALL_ICONS);

            // Small icons is shown through View.List, not View.SmallIcon, which matches what
            // GetPrinterView returns when large icons is unchecked.
            this.form.printers.SetIconSelection(System.Windows.Forms.View.List);
        }

        public System.Windows.Forms.View GetPrinterView()
        {
            // Anything but a checked large-icons item reports List, including both items
            // unchecked.
            if (this.printerLargeIconsToolStripItem.Checked == true) return System.Windows.Forms.View.LargeIcon;

            return System.Windows.Forms.View.List;
        }

        //-------------------------------------------------------
        // Sort Printers
        //-------------------------------------------------------
        public void SetPrinterOrdering()
        {
            // Persist sort settings
            Settings.SetPrinterSortItem(this.GetPrinterSortItem());
            Settings.SetPrinterSortOrder(this.GetPrinterSortOrder());

            // Sorting happens after the selections are saved.
            form.printers.Sort();
        }

        public int GetPrinterSortItem()
        {
            // Same cast and selection rule as GetJobsSortItem; e.g. Sort by Jobs returns 2.
            SortItem item = (SortItem)this.printerSortListItems.SelectedItem;

            return item.Value();
        }

        public int GetPrinterSortOrder()
        {
            SortItem item = (SortItem)this.printerSortListOrder.SelectedItem;

            return item.Value();
        }

        //------------------------------------------------------
        // User Guide
        //------------------------------------------------------
        public void Guide()
        {
            this.form.Cursor = Cursors.WaitCursor;
            try
            {
                // Opens index.html from the program's folder through the shell; a failure to start
                // raises an exception handled below.
                System.Diagnostics.Process.Start(Application.StartupPath + "\\index.html");
            }
            catch(Exception e)
            {
                // The failure is logged under a tag naming this method, then reported to the user;
                // the cursor reset after the try runs in both cases.
                Logging.Put("WrapperToolbar->Guide", e);
                MessageBox.Show("User guide for this product is not available\n\nPlease check the application has been correctly installed", "User Guide");
            }
            this.form.Cursor = Cursors.Default;    
        }

        //------------------------------------------------------
        // Check for updates
        //------------------------------------------------------
        public void CheckUpdates()
        {
            this.form.Cursor = Cursors.WaitCursor;
           
            try
            {
                // The version string from AboutBox is appended to the query before the page is
                // opened.
                String url = "http://www.vendor-apps.example/checkupdates.php?item=5&version=" + AboutBox.GetVersion();
             
                System.Diagnostics.Process.Start(url);
            }
            catch(Exception e)
            {
                Logging.Put("WrapperToolbar->CheckUpdates", e);
                // Failures are logged and reported, not rethrown.
                MessageBox.Show("Unable to check for updates", "Check Updates");
            }
            this.form.Cursor = Cursors.Default;    
        }

        //--------------------------------
        // About dialog
        //--------------------------------
        public void About()
        {
            this.form.Cursor = Cursors.WaitCursor;

            // Runs modally, so the form keeps the wait cursor until the box is closed.
            AboutBox about = new AboutBox();
            about.ShowDialog();
    
            this.form.Cursor = Cursors.Default;    
        }

        //--------------------------------
        // Support page
        //--------------------------------
        public void Support()
        {
            this.form.Cursor = Cursors.WaitCursor;
            
            try
            {
                // Opened through the shell like the other web actions; failures are logged and
                // reported, not rethrown.
                String url = "http://www.vendor-apps.example/contact.php";
   
                System.Diagnostics.Process.Start(url);
            }
            catch(Exception e)
            {
                Logging.Put("WrapperToolbar->Support", e);
                MessageBox.Show("Unable to go to support page", "Support");
            }

            this.form.Cursor = Cursors.Default;    
        }

        //-----------------------------------
        // Company Home Page
        //-----------------------------------
        public void Visit()
        {
            this.form.Cursor = Cursors.WaitCursor;
            
            try
            {
                // Same open, log and report handling as Support.
                String url = "http://www.vendor-apps.example/";
  
                System.Diagnostics.Process.Start(url);
            }
            catch(Exception e)
            {
                Logging.Put("WrapperToolbar->Visit", e);
                MessageBox.Show("Unable to go to EldaRa home page", "Visit");
            }
            this.form.Cursor = Cursors.Default;    
        }
        
        //--------------------------------------------------------------
        // Make context sensitive list 
        //--------------------------------------------------------------
        public void ShowMultiJobs()
        {
            // Used when several jobs are selected: resume and pause stay on, view is off, and
            // toolbar copy and cancel follow form.jobs.Busy().
            this.resumeToolStripItem.Enabled = true;
            this.resumeToolStripItem.ToolTipText = "Resume Jobs";
            this.pauseToolStripItem.Enabled = true;
            this.pauseToolStripItem.ToolTipText = "Pause Jobs";
            this.viewToolStripItem.Enabled = false;
            this.viewToolStripItem.ToolTipText = "";
            if (form.jobs.Busy() == true)
            {
                this.copyToolStripItem.Enabled = false;
                this.copyToolStripItem.ToolTipText = "";
                this.cancelToolStripItem.Enabled = false;
                this.cancelToolStripItem.ToolTipText = "";
            }
            else
            {
                this.copyToolStripItem.Enabled = true;
                this.copyToolStripItem.ToolTipText = "Copy Jobs";
                this.cancelToolStripItem.Enabled = true;
                this.cancelToolStripItem.ToolTipText = "Delete Jobs";
            }
            this.refreshToolStripItem.Enabled = true;
            this.refreshToolStripItem.ToolTipText = "Refresh Printer";
        

            // The popup items use this wrapper's Busy(), which returns false, so popup copy and
            // cancel stay enabled even while the jobs object is busy; rename is off for a multiple
            // selection.
            this.viewJobMenuItem.Enabled    = false;
            this.resumeJobMenuItem.Enabled  = true;
            this.pauseJobMenuItem.Enabled   = true;
            this.renameJobMenuItem.Enabled  = false;
            this.refreshJobMenuItem.Enabled = true;
            this.copyJobMenuItem.Enabled    = !this.Busy();
            this.cancelJobMenuItem.Enabled  = !this.Busy();

            // Later Resume, Pause, Cancel and Copy calls go to the jobs object.
            this.active = Active.jobActive;
        }

        //--------------------------------------------------------------
        // Make context sensitive list 
        //--------------------------------------------------------------
        public void Show(ref Printer printer)
        {
            // Resume and pause are mutually exclusive, chosen by the printer's paused state.
            if (printer.IsPaused() == true) 
            {
                this.resumeToolStripItem.Enabled = true;
                this.resumeToolStripItem.ToolTipText = "Resume Printer";
                this.pauseToolStripItem.Enabled = false;
                this.pauseToolStripItem.ToolTipText = "";
            }
            else
            {
                this.resumeToolStripItem.Enabled = false;
                this.resumeToolStripItem.ToolTipText = "";
                this.pauseToolStripItem.Enabled = true;
                this.pauseToolStripItem.ToolTipText = "Pause Printer";
            }
            this.viewToolStripItem.Enabled = false;
            this.viewToolStripItem.ToolTipText = "";
            this.copyToolStripItem.Enabled = true;
            this.copyToolStripItem.ToolTipText = "Copy All Printer Jobs";
            // Deleting all documents is offered only when the printer has at least one job; with 0
            // jobs it is disabled.
            this.cancelToolStripItem.Enabled = (printer.GetNumJobs() > 0);
            this.cancelToolStripItem.ToolTipText = "Delete All Documents";
            this.refreshToolStripItem.Enabled = true;
            this.refreshToolStripItem.ToolTipText = "Refresh Printer";
           
           // Popup actions
            this.pausePrinterMenuItem.Enabled   = !printer.IsPaused();
            // Resume is set as the opposite of pause, so exactly one of the two popup entries is
            // enabled.
            this.resumePrinterMenuItem.Enabled  = !this.pausePrinterMenuItem.Enabled;
            this.copyPrinterMenuItem.Enabled    = true;
            this.cancelPrinterMenuItem.Enabled  = (printer.GetNumJobs() > 0);
            this.refreshPrinterMenuItem.Enabled = true;
            
            // Later actions go to the printers object.
            this.active = Active.printerActive;
        }
  
        //--------------------------------------------------------------
        // Make context sensitive list 
        //--------------------------------------------------------------
        public void Show(ref PrintJob job)
        {
            // Same paused-state switch as the printer overload, with job tooltips.
            if (job.IsPaused() == true) 
            {
                this.resumeToolStripItem.Enabled = true;
                this.resumeToolStripItem.ToolTipText = "Resume Job";
                this.pauseToolStripItem.Enabled = false;
                this.pauseToolStripItem.ToolTipText = "";
            }
            else
            {
                this.resumeToolStripItem.Enabled = false;
                this.resumeToolStripItem.ToolTipText = "";
                this.pauseToolStripItem.Enabled = true;
                this.pauseToolStripItem.ToolTipText = "Pause Job";
            }
            // View is always enabled on the toolbar here, while the popup view entry depends on
            // ImagesAvailable.
            this.viewToolStripItem.Enabled = true;
            this.viewToolStripItem.ToolTipText = "View Job";
            this.refreshToolStripItem.Enabled = true;
            this.refreshToolStripItem.ToolTipText = "Refresh Printer";

            // Toolbar copy and cancel follow the jobs object's busy state.
            if (form.jobs.Busy() == true)
            {
                this.copyToolStripItem.Enabled = false;
                this.copyToolStripItem.ToolTipText = "";
                this.cancelToolStripItem.Enabled = false;
                this.cancelToolStripItem.ToolTipText = "";
            }
            else
            {
                this.copyToolStripItem.Enabled = true;
                this.copyToolStripItem.ToolTipText = "Copy Job";
                this.cancelToolStripItem.Enabled = true;
                this.cancelToolStripItem.ToolTipText = "Delete Job";
            }
            
            // Popup actions
            this.viewJobMenuItem.Enabled    = job.ImagesAvailable();
            // Resume is enabled only for a paused job, and pause is set as its opposite.
            this.resumeJobMenuItem.Enabled  = job.IsPaused();
            this.pauseJobMenuItem.Enabled   = !this.resumeJobMenuItem.Enabled;
            this.renameJobMenuItem.Enabled  = true;
            this.refreshJobMenuItem.Enabled = true;
            // As in ShowMultiJobs, these use the wrapper's Busy(), not form.jobs.Busy().
            this.copyJobMenuItem.Enabled    = !this.Busy();
            this.cancelJobMenuItem.Enabled  = !this.Busy();

            this.active = Active.jobActive;
        }
        
        //------------------------------
        // Clear context sensitive list
        //------------------------------
        public void Clear()
        {
            // Only the toolbar buttons are disabled; the popup items keep their last enabled
            // state.
            this.resumeToolStripItem.Enabled = false;
            this.resumeToolStripItem.ToolTipText = "";
            this.pauseToolStripItem.Enabled = false;
            this.pauseToolStripItem.ToolTipText = "";
            this.viewToolStripItem.Enabled = false;
            this.viewToolStripItem.ToolTipText = "";
            this.copyToolStripItem.Enabled = false;
            this.copyToolStripItem.ToolTipText = "";
            this.cancelToolStripItem.Enabled = false;
            this.cancelToolStripItem.ToolTipText = "";
            this.refreshToolStripItem.Enabled = false;
            this.refreshToolStripItem.ToolTipText = "";

            // With noneActive set, the dispatching actions do nothing until the next Show call.
            this.active = Active.noneActive;
        }

        //---------------------------------------------------
        // Popup menu (printers)
        //---------------------------------------------------
        public void ShowPrinterPopupMenu(ListView list, Point point)
        {
            // Shows the printer popup at point, taken relative to list.
            this.popupPrinterMenu.Show(list, point);       
        }

        //---------------------------------------------------
        // Popup menu (jobs)
        //---------------------------------------------------
        public void ShowJobPopupMenu(ListView list, Point point)
        {
            // Shows the job popup at point, taken relative to list.
            this.popupJobMenu.Show(list, point);       
        }
    }
}
