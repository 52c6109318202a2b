/*
 * Runs the jobs list view for one printer at a time. Show adds one item per job, with placeholder
 * images at the same index in large, small and tiny image lists, and tags each item with its job
 * index. It then sorts the list and starts a worker thread that loads thumbnails for at most
 * MAX_TRIAL_JOBS items through the thread pool. Pool items build images off the UI thread and pass
 * each list change to the list's thread through ChangeImages, which drops it if the list has since
 * been cleared or refilled. The other methods handle selection, mouse, key and label-edit events
 * and apply pause, resume, cancel, rename, reposition and view to the selected jobs.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

namespace PrintViewer
{
    public class JobsWrapper
    {

        /// <summary>
        /// Caps how many items get thumbnails loaded, and which job indexes can be viewed or
        /// renamed; Show gives jobs at or past this index the trial placeholder instead.
        /// </summary>
        public const int MAX_TRIAL_JOBS = 3;
        const int thumbnailLargeWidth = 160;
        const int thumbnailLargeHeight = 160;
        /// <summary>
        /// Percent of the source size used for small thumbnails: 160 * 35 / 100 = 56 pixels per
        /// side.
        /// </summary>
        const int smallThumbnailRatio = 35;
        const int tinyJobWidth = 16;
        const int tinyJobHeight = 16;

        /// <summary>
        /// Static, so one mutex is shared by every JobsWrapper; GetJobImage holds it while a pool
        /// thread hands its image changes to the list's thread.
        /// </summary>
        static Mutex mut = new Mutex();
        
        Main form;
        ImageList JobsLargeImageList;
        ImageList JobsSmallImageList;
        ImageList JobsTinyImageList;
        public JobsListView jobsList;

        /// <summary>
        /// Printer whose jobs are shown. Show sets it only after the items are built, and Clear
        /// sets it to null; ChangeImages compares against it to drop stale changes.
        /// </summary>
        Printer selectedPrinter;

        /// <summary>
        /// Runs GetJobImages; abortWorkerThread is its stop flag, set by StopAndWait, reset by Show
        /// and checked by every pool item between steps.
        /// </summary>
        Thread workerThread;
        bool abortWorkerThread;
        int maxThreads;
        string applicationName;

        Image blankJobImage;
        Image noJobImage;
        Image unknownJobImage;
        Image noJobSmallImage;
        Image hasJobSmallImage;
        Image noTrialImage;

        Color JOB_PAUSED_COLOR = Color.DarkOrange;
        Color JOB_ERROR_COLOR = Color.Red;

        /// <summary>
        /// Count of pool items that reached their finally block in the current load, raised with
        /// Interlocked from pool threads and read by GetJobImages.
        /// </summary>
        long jobCount;
        /// <summary>
        /// Items queued by GetJobImages: the item count capped at MAX_TRIAL_JOBS, e.g. 5 items give
        /// 3.
        /// </summary>
        int numJobs;

        /// <summary>
        /// One-shot timer started after a label edit to redraw the edited item; its Tag holds that
        /// item's list position.
        /// </summary>
        System.Windows.Forms.Timer refreshJob;

        /// <summary>
        /// Only stores references and sets up empty image lists and the pool cap; Load fills them
        /// before the list can be shown.
        /// </summary>
        public JobsWrapper(Main theForm, ref JobsListView theJobsList)
        {
            form = theForm;
            jobsList = theJobsList;

            JobsLargeImageList = new ImageList();
            JobsSmallImageList = new ImageList();
            JobsTinyImageList = new ImageList();

            // The assembly name is the prefix of the embedded resource names that Load reads.
            applicationName=Assembly.GetExecutingAssembly().GetName().Name;

            int maxWorkerThreads, maxPortThreads;
            ThreadPool.GetMaxThreads(out maxWorkerThreads, out maxPortThreads);
            // Caps the pool at the core count, at most 4, so thumbnail loading never runs more
            // than four jobs at once. The pool refuses a cap below the core count, so the cap it
            // keeps is read back; GetJobImages relies on this value to tell when the pool is idle.
            maxThreads = Math.Min(Environment.ProcessorCount, 4);
            ThreadPool.SetMaxThreads(maxThreads, maxPortThreads);
            ThreadPool.GetMaxThreads(out maxThreads, out maxPortThreads);
        }

        /// <summary>
        /// Sizes the three image lists, attaches them to the view and loads the placeholder images
        /// from embedded resources. Show adds these placeholders to the lists, so Load has to run
        /// before Show.
        /// </summary>
        public void Load()
        {
            JobsLargeImageList.ImageSize = new Size(thumbnailLargeWidth, thumbnailLargeHeight);
            JobsLargeImageList.TransparentColor = Color.White;
            JobsLargeImageList.ColorDepth = ColorDepth.Depth32Bit;  //Important, otherwise 'Color.Transparent' will turn black in the jobslist
            jobsList.LargeImageList = JobsLargeImageList;

            // Small images are 56x56: 160 * 35 / 100 with integer division.
            JobsSmallImageList.ImageSize = new Size((thumbnailLargeWidth * smallThumbnailRatio) / 100, (thumbnailLargeHeight * smallThumbnailRatio) / 100);
            JobsSmallImageList.TransparentColor = Color.White;            
            JobsSmallImageList.ColorDepth = ColorDepth.Depth32Bit;  //Important, otherwise 'Color.Transparent' will turn black in the jobslist

            JobsTinyImageList.ImageSize = new Size(tinyJobWidth, tinyJobHeight);
            JobsTinyImageList.TransparentColor = Color.White;
            JobsTinyImageList.ColorDepth = ColorDepth.Depth32Bit;  //Important, otherwise 'Color.Transparent' will turn black in the jobslist
            
            // selectedPrinter is still null here, so this only picks the small image list and the
            // view and does not fill the list.
            SetIconSelection(form.toolbar.GetJobView());

            Stream imgStream = this.GetType().Assembly.GetManifestResourceStream(applicationName+".Resources.blankjob.png");
            // The blank image is scaled to 160x160 to match the large list, and is used as the
            // tiny placeholder and as a brief value in GetJobImage.
            blankJobImage = Image.FromStream(imgStream).GetThumbnailImage(thumbnailLargeWidth, thumbnailLargeHeight, new Image.GetThumbnailImageAbort(ThumbnailCallback), IntPtr.Zero);
            imgStream = this.GetType().Assembly.GetManifestResourceStream(applicationName+".Resources.nojob.png");
            // AddBorder returns bordered copies, so the resource images themselves are not drawn
            // on.
            noJobImage = AddBorder(Image.FromStream(imgStream), Color.Black, 2);
            imgStream = this.GetType().Assembly.GetManifestResourceStream(applicationName+".Resources.unknownjob.png");
            unknownJobImage = AddBorder(Image.FromStream(imgStream), Color.Black, 2);
            imgStream = this.GetType().Assembly.GetManifestResourceStream(applicationName+".Resources.nojobsmall.png");
            noJobSmallImage = Image.FromStream(imgStream);
            imgStream = this.GetType().Assembly.GetManifestResourceStream(applicationName+".Resources.hasjobsmall.png");
            hasJobSmallImage = Image.FromStream(imgStream);
            imgStream = this.GetType().Assembly.GetManifestResourceStream(applicationName+".Resources.notrial.png");
            noTrialImage = AddBorder(Image.FromStream(imgStream), Color.Black, 2);
        }

        /// <summary>
        /// Sets the stop flag, then gives GetJobImages up to 30 seconds before aborting it.
        /// GetJobImages returns only after the pool is idle again plus a one-second pause, so a
        /// normal join also waits for the pool items it queued.
        /// </summary>
        public void StopAndWait()
        {
            abortWorkerThread = true;
            if (workerThread != null)
                if (!workerThread.Join(30000))
                {
                    workerThread.Abort();
                    Logging.Put("WrapperJobs->StopAndWait : Timeout waiting for workerthread to terminate");
                }
        }

        /// <summary>
        /// True while GetJobImages runs; Cancel and ItemDrag check it to hold off while thumbnails
        /// load.
        /// </summary>
        public bool Busy()
        {
            if (workerThread == null) return false;
            return workerThread.IsAlive;
        }

        public int GetNumSelectedJobs()
        {
            return (jobsList.SelectedItems.Count);
        }

        /// <summary>
        /// Maps each selected item's Tag, a job index, to its job, in SelectedItems order;
        /// selectedPrinter must be set, which Show does whenever there are items.
        /// </summary>
        public PrintJob[] GetSelectedJobs()
        {
            int len = jobsList.SelectedItems.Count;
            PrintJob[] jobArray = new PrintJob[len];

            for(int i=0;i<len;i++)
                jobArray[i] = selectedPrinter.GetJob((int)jobsList.SelectedItems[i].Tag);

            return jobArray;
        }

        /// <summary>
        /// Draws on a clone, so srcImg is left unchanged and the caller owns the returned image.
        /// The pen is centered on the outline of the whole image, so only part of its width lands
        /// inside the image.
        /// </summary>
        public static Image AddBorder(Image srcImg, Color color, int width)
        {            
            Image temp = srcImg.Clone() as Image;
            Graphics g = Graphics.FromImage(temp);            

            Pen pen = new Pen(color, width);
            pen.Alignment = PenAlignment.Center;
            g.DrawRectangle(pen, 0,0,temp.Width, temp.Height);                         

            pen.Dispose();
            g.Save();
            g.Dispose();

            return (temp);
        }

        /// <summary>
        /// Sets an item's text and color from the state of its job; a paused job is checked before
        /// an error, so a job that is both is shown as paused. In Details view the status column is
        /// filled only for paused or failed jobs. Other views show "#position", the status in
        /// parentheses when set, a carriage return and then the document name.
        /// </summary>
        void ShowJobLabel(ref PrintJob job, ref ListViewItem item)
        {
            string prefix = "";
            string document = job.GetDocument();

            if (jobsList.View == System.Windows.Forms.View.Details)
            {
                item.SubItems.Clear();
                item.Text = document;
                if (job.IsPaused())
                {
                    item.ForeColor = JOB_PAUSED_COLOR;
                    prefix = job.GetJobStatus();
                }
                else if (job.IsError())
                {
                    item.ForeColor = JOB_ERROR_COLOR;
                    prefix = job.GetJobStatus();
                }
                else item.ForeColor = jobsList.ForeColor;

                // Sub-items follow the order of the columns that Show adds after Document:
                // Position, Status, Owner, Pages, Size, Submitted.
                item.SubItems.Add(job.GetPosition().ToString());                
                item.SubItems.Add(prefix);  
                item.SubItems.Add(job.GetOwner());
                item.SubItems.Add(job.GetTotalPages().ToString());
                item.SubItems.Add(job.GetSize());
                item.SubItems.Add(job.GetTimeSubmitted());
            }
            else
            {
                prefix = "";
                if (job.IsPaused())
                {
                    item.ForeColor = JOB_PAUSED_COLOR;
                    prefix = "(" + job.GetJobStatus() + ") ";
                }
                else if (job.IsError())
                {
                    item.ForeColor = JOB_ERROR_COLOR;
                    prefix = "(" + job.GetJobStatus() + ") ";
                }
                else item.ForeColor = jobsList.ForeColor;
                item.Text = "#" + job.GetPosition() + "  "+prefix +"\r"+document;
            }            
        }

        /// <summary>
        /// ListView.Clear removes columns as well as items, so Show adds the Details columns again
        /// each time. Setting selectedPrinter to null makes any still-queued ChangeImages delegates
        /// skip their change.
        /// </summary>
        public void Clear()
        {
            //First stop then clear jobsList
            StopAndWait();
            jobsList.Clear();

            foreach (Image element in JobsLargeImageList.Images)
                element.Dispose();
            foreach (Image element in JobsSmallImageList.Images)
                element.Dispose();
            foreach (Image element in JobsTinyImageList.Images)
                element.Dispose();

            JobsLargeImageList.Images.Clear();
            JobsSmallImageList.Images.Clear();
            JobsTinyImageList.Images.Clear();

            selectedPrinter = null;
        }

        /// <summary>
        /// Details and List views use the 16x16 tiny list and the other views the 56x56 small list.
        /// Changing the view runs Show again for the current printer, which rebuilds columns and
        /// labels and restarts thumbnail loading.
        /// </summary>
        public void SetIconSelection(System.Windows.Forms.View view)
        {
            if ((view == System.Windows.Forms.View.Details) || (view == System.Windows.Forms.View.List))
                jobsList.SmallImageList = JobsTinyImageList;
            else
                jobsList.SmallImageList = JobsSmallImageList;

            jobsList.View = view;

            if (selectedPrinter != null)
                Show(selectedPrinter);
        }

        /// <summary>
        /// Returns a new image at 35 percent of the source's own size, e.g. 160x160 becomes 56x56.
        /// </summary>
        Image GetSmallThumbnail(Image image)
        {
            return (image.GetThumbnailImage((image.Size.Width * smallThumbnailRatio) / 100, (image.Size.Height * smallThumbnailRatio) / 100, new Image.GetThumbnailImageAbort(ThumbnailCallback), IntPtr.Zero));            
        }

        /// <summary>
        /// The comparer is attached only for this one sort and removed straight after, so the list
        /// keeps no sorter between explicit sorts.
        /// </summary>
        public void Sort()
        {
            jobsList.ListViewItemSorter = new JobsListViewComparer(ref selectedPrinter, form.toolbar.GetJobsSortItem(), form.toolbar.GetJobsSortOrder());
            jobsList.Sort();
            jobsList.ListViewItemSorter = null;
        }

        /// <summary>
        /// Rebuilds the list for printer. Before sorting, item i has ImageIndex i and Tag i, and
        /// its placeholders sit at index i in all three image lists, so the Tag later serves as
        /// both job index and image index. With zero jobs it returns right after Clear, leaving
        /// selectedPrinter null and starting no worker.
        /// </summary>
        public void Show(Printer printer)
        {
            Clear();

            int nJobs = printer.GetNumJobs();
            if (nJobs == 0) return;

            //Show columns if applicable
            if (jobsList.View == System.Windows.Forms.View.Details)
            {
                // Column widths come from Settings, with the second argument as the default;
                // ColumnWidthChanged relies on this column order to save widths.
                jobsList.Columns.Add("Document", Settings.GetJobCol(Settings.JOB_COLS.JOB_DOCUMENT_COL,200));
                jobsList.Columns.Add("Position", Settings.GetJobCol(Settings.JOB_COLS.JOB_POSITION_COL, 50));                
                jobsList.Columns.Add("Status", Settings.GetJobCol(Settings.JOB_COLS.JOB_STATUS_COL, 50));                
                jobsList.Columns.Add("Owner", Settings.GetJobCol(Settings.JOB_COLS.JOB_OWNER_COL, 50));
                jobsList.Columns.Add("Pages", Settings.GetJobCol(Settings.JOB_COLS.JOB_PAGES_COL, 50));
                jobsList.Columns.Add("Size", Settings.GetJobCol(Settings.JOB_COLS.JOB_SIZE_COL, 100));
                jobsList.Columns.Add("Submitted", Settings.GetJobCol(Settings.JOB_COLS.JOB_SUBMITTED_COL,125));                
            }

            for (int i = 0; i < nJobs; i++)
            {
                PrintJob job = printer.GetJob(i);
                ListViewItem item = new ListViewItem();

                //Add Default job image
                if (i >= MAX_TRIAL_JOBS)
                {
                    JobsLargeImageList.Images.Add(noTrialImage);
                    JobsSmallImageList.Images.Add(AddBorder(GetSmallThumbnail(noTrialImage), Color.Black, 2));
                    JobsTinyImageList.Images.Add(noJobSmallImage);
                }
                else
                {
                    JobsLargeImageList.Images.Add(unknownJobImage);
                    JobsSmallImageList.Images.Add(AddBorder(GetSmallThumbnail(unknownJobImage), Color.Black, 2));
                    JobsTinyImageList.Images.Add(blankJobImage);
                }
                ShowJobLabel(ref job, ref item);
                item.ImageIndex = i;
                item.Tag = i;

                jobsList.Items.Add(item);
            }

            //Initial sort before the worker thread starts
            jobsList.ListViewItemSorter = new JobsListViewComparer(ref printer, form.toolbar.GetJobsSortItem(), form.toolbar.GetJobsSortOrder());
            jobsList.Sort();
            jobsList.ListViewItemSorter = null;

            // The flag is reset and selectedPrinter set only after Clear has stopped any earlier
            // worker, since GetJobImages, GetJobImage and ChangeImages all read them.
            abortWorkerThread = false;
            selectedPrinter = printer;
            workerThread = new Thread(GetJobImages);
            workerThread.Start();                       
        }

        int GetAvailableWorkerThreads()
        {
            int availableWorkerThreads, availablePortThreads;
            ThreadPool.GetAvailableThreads(out availableWorkerThreads, out availablePortThreads);
            return (availableWorkerThreads);
        }

        /// <summary>
        /// Runs on workerThread and queues one pool item for each list position from 0 to numJobs -
        /// 1. It then waits for the pool to drain and resets the status bar after a one-second
        /// pause. Items are queued by list position, so after a sort they are the first items
        /// shown. For example, 5 jobs queue positions 0, 1 and 2.
        /// </summary>
        void GetJobImages()
        {
            numJobs = jobsList.Items.Count;
            if (numJobs > MAX_TRIAL_JOBS)
                numJobs = MAX_TRIAL_JOBS;

            jobCount = 0;
            // The status bar is shown with a progress count of 0; each finished pool item then
            // reports its own count.
            form.statusbar.Show(ref selectedPrinter, 0);

            for (int i = 0; i < numJobs && !abortWorkerThread; i++)
                if (!abortWorkerThread)
                    ThreadPool.QueueUserWorkItem(new WaitCallback(GetJobImage), i);                
            
            // Waits until at least one job image has finished, so the following check does not
            // pass before any queued item has taken a pool thread. Items that start after an abort
            // return at once without counting, so an abort ends the wait too.
            while(Interlocked.Read(ref jobCount)==0 && !abortWorkerThread)
                Thread.Sleep(100);

            // The pool counts as idle once its available worker threads equal the cap read back in
            // the constructor.
            while (GetAvailableWorkerThreads() != maxThreads)
                Thread.Sleep(100);

            Thread.Sleep(1000);  //Show the last thumbnail for 1 second
            form.statusbar.Show(ref selectedPrinter);
        }

        /// <summary>
        /// Runs on a pool thread for list position num. It reads the job index from the item's Tag,
        /// loads the job's images at 160x160, and passes bordered large and small copies to the
        /// list's thread. When there is no thumbnail, only the tiny image changes. Once past the
        /// lookup, the finally block runs on every path: it swaps in the no-job image if the job
        /// has none, redraws the item and advances the status bar count.
        /// </summary>
        void GetJobImage(Object obj)
        {
            int num = (int)obj;

            //Check for abort signal
            if (abortWorkerThread)
                return;

            int jobId;
            PrintJob job = null;
            try
            {                                
                // The Tag is both the job index and the index into the image lists, because Show
                // added the images in job order.
                jobId = (int)(jobsList.Items[num].Tag);
                job = selectedPrinter.GetJob(jobId);
            }
            catch (Exception e)
            {
                string error = "WrapperJobs->GetJobImage-1";
                Logging.Put(error, e);
                return;
            }
            try
            {                
                job.LoadImages(thumbnailLargeWidth, thumbnailLargeHeight);                
                
                //Check for abort signal
                if (abortWorkerThread)
                    return;

                Image image =job.GetThumbnail();               

                //Check for abort signal
                if (abortWorkerThread)
                    return;
                // From here the changes to the image lists are handed to the list's thread under
                // the static mutex, so only one pool thread hands them on at a time; finally
                // releases it. The release is wrapped because an early return or a failure before
                // this point reaches finally without owning the mutex.
                mut.WaitOne();
                if (image != null)
                {
                    // The large and small copies are built here on the pool thread, so the
                    // delegate only assigns them.
                    Image large = AddBorder(image, Color.Black, 2);
                    Image small = AddBorder(GetSmallThumbnail(image), Color.Black, 2);
                    ChangeImages(job, jobId, delegate
                    {
                        JobsLargeImageList.Images[jobId] = blankJobImage;
                        JobsLargeImageList.Images[jobId] = large;
                        JobsSmallImageList.Images[jobId] = blankJobImage;
                        JobsSmallImageList.Images[jobId] = small;
                        JobsTinyImageList.Images[jobId] = hasJobSmallImage;
                    });

                    // Disposing is possible right after queuing because the delegate uses large
                    // and small, which AddBorder cloned, not image itself.
                    image.Dispose();
                    job.SetDisplayable();
                }                
                else
                    ChangeImages(job, jobId, delegate { JobsTinyImageList.Images[jobId] = noJobSmallImage; });
            }
            catch (Win32Exception e)
            {
                string error = "WrapperJobs->GetJobImage-2: '" + job.GetJobId() + "'";
                Logging.Put(error, e);
            }
            catch (Exception e)
            {
                string error = "WrapperJobs->GetJobImage-2: '" + job.GetJobId() + "'";
                Logging.Put(error, e);
            }
            finally
            {
                // Read on this thread before queuing, so the delegate acts on the job's state at
                // this moment.
                bool imagesAvailable = job.ImagesAvailable();
                ChangeImages(job, jobId, delegate
                {
                    //If no thumbnail has been set, it must have timed out
                    if (!imagesAvailable)
                    {
                        JobsLargeImageList.Images[jobId] = noJobImage;
                        JobsSmallImageList.Images[jobId] = AddBorder(GetSmallThumbnail(noJobImage), Color.Black, 2);
                    }

                    try { 
                            // RedrawItems takes list positions, so num is used here rather than
                            // jobId; any failure is ignored.
                            jobsList.RedrawItems(num, num, false); 
                        }
                    catch 
                        { 
                        }
                });

                // Interlocked.Increment gives concurrent items distinct counts, e.g. the third to
                // finish reports 3. The first increment also ends GetJobImages' wait on jobCount.
                form.statusbar.Show(ref selectedPrinter, (int)Interlocked.Increment(ref jobCount));

                try { 
                        mut.ReleaseMutex(); 
                    }
                catch
                    { 
                    }
            }
        }

        /// <summary>
        /// Makes a change to the image lists on the jobs list's own thread, once it gets there,
        /// unless the list has been cleared or filled with other jobs by then.
        /// </summary>
        void ChangeImages(PrintJob job, int jobId, MethodInvoker change)
        {
            jobsList.BeginInvoke((MethodInvoker)delegate
            {
                // The check runs when the list's thread gets to the change, which may be after
                // Clear or Show has replaced selectedPrinter. BeginInvoke returns at once, so the
                // pool thread holding the mutex does not wait for it.
                if (selectedPrinter != null && selectedPrinter.GetJob(jobId) == job)
                    change();
            });
        }

        /// <summary>
        /// Abort callback required by GetThumbnailImage; returning false means scaling is never cut
        /// short.
        /// </summary>
        bool ThumbnailCallback()
        {
            return false;
        }

        /// <summary>
        /// Syncs the info panel and toolbar with the selection. No selection clears both, and one
        /// selected item shows its job. More than one shows the trial notice and turns multi-select
        /// off.
        /// </summary>
        public void NoteEvent()
        {
            if (jobsList.SelectedItems.Count == 0)
            {
                form.info.Clear();
                form.toolbar.Clear();
                return;
            }

            if (jobsList.SelectedItems.Count == 1)
            {
                int num = Convert.ToInt32(jobsList.SelectedItems[0].Tag);
                PrintJob job = selectedPrinter.GetJob(num);

                if (job != null)
                {
                    form.info.Show(ref job);
                    form.toolbar.Show(ref job);
                }
            }
            else
            {
                string message = "Multiple selection of print jobs not available in trial version";
                TrialNagScreen nagScreen = new TrialNagScreen(message);
                nagScreen.ShowDialog();

                jobsList.MultiSelect = false;            
            }
        }

        public void NoteEvent(MouseEventArgs e)
        {
            // Only a right-click on an item opens the job popup menu, at the click point; clicks
            // on empty space are ignored.
            if (e.Button != System.Windows.Forms.MouseButtons.Right) return;                        
            ListViewItem item = jobsList.GetItemAt(e.X, e.Y);
            if (item == null)
                return;                       

            form.toolbar.ShowJobPopupMenu(jobsList, new System.Drawing.Point(e.X, e.Y));
        }

        public void NoteDoubleClick()
        {
            if (jobsList.SelectedItems.Count == 0) return;
            ViewJob();
        }

        /// <summary>
        /// Stops the timer first so it fires only once, then rebuilds the label of the item at the
        /// stored list position from its job's current state.
        /// </summary>
        void RefreshSelectedJob(Object sender, EventArgs eArgs)
        {
            refreshJob.Stop();
            ListViewItem item = jobsList.Items[Convert.ToInt32(refreshJob.Tag)];
            int num = Convert.ToInt32(item.Tag);
            PrintJob job = selectedPrinter.GetJob(num);
            ShowJobLabel(ref job, ref item);
        }
 
        /// <summary>
        /// A null Label means the user cancelled the edit, so the job is not renamed and only the
        /// delayed redraw runs. A failed rename is logged and the cursor is still reset. The 1 ms
        /// timer lets the ListView finish the edit before ShowJobLabel rewrites the text.
        /// </summary>
        public void NoteEvent(LabelEditEventArgs e)
        {
            if (e.Label!=null)
            {
                form.Cursor = Cursors.WaitCursor;

                ListViewItem item = jobsList.Items[e.Item];
                int num = Convert.ToInt32(item.Tag);                
                PrintJob job = selectedPrinter.GetJob(num);                

                try
                {                    
                    job.Rename(e.Label);
                    NoteEvent();                    
                }
                catch (Exception exception)
                {
                    Logging.Put("WrapperJobs->NoteEvent", exception);
                }
                form.Cursor = Cursors.Default;
            }

            //Next refresh the selected label after it has finished editing the old label
            refreshJob = new System.Windows.Forms.Timer();
            refreshJob.Interval = 1;
            refreshJob.Tag = e.Item;
            refreshJob.Tick += new EventHandler(RefreshSelectedJob);
            refreshJob.Start();              
        }
 
        public void NoteEvent(KeyEventArgs e)
        {                        
            // Ctrl+A works even with nothing selected; every other shortcut below needs at least
            // one selected item.
            if ((e.KeyCode == Keys.A) && (e.Control == true))
            {
                SelectAll();
                return;
            }

            if (jobsList.SelectedItems.Count == 0) return;                      

            switch (e.KeyCode)
            {
                case Keys.Delete:
                    Cancel(true);
                    break;
                case Keys.F5:
                    form.printers.Refresh();
                    break;
                case Keys.R:
                    {
                        if (e.Control == true) Resume();                        
                    }
                    break;
                case Keys.P:
                    {
                        if (e.Control == true) Pause();                        
                    }
                    break;
                case Keys.C:
                    {
                        if (e.Control == true) form.toolbar.Copy();                        
                    }
                    break;
                case Keys.F2:
                    Rename();
                    break;
                case Keys.V:{
                    if (e.Control == true) ViewJob();
                    }
                    break;                
                default:
                    break;
            }

            return;
        }

        /// <summary>
        /// Selecting two or more items sends NoteEvent into its multi-selection branch.
        /// </summary>
        void SelectAll()
        {
            for (int i = 0; i < jobsList.Items.Count; i++)
                jobsList.Items[i].Selected = true;

            NoteEvent();
        }

        public void ItemDrag(ItemDragEventArgs e)
        {
            // While thumbnails load the drag starts with DragDropEffects.None, so no drop target
            // can accept it.
            if (Busy())  //Don't dragdrop an item if there is a worker thread
                jobsList.DoDragDrop(jobsList.SelectedItems, DragDropEffects.None);
            else
                jobsList.DoDragDrop(jobsList.SelectedItems, DragDropEffects.Copy);
            
        }
        
        /// <summary>
        /// Acts on the first selected item, and NoteDoubleClick and the key handler check for a
        /// selection first. A job index at or past MAX_TRIAL_JOBS gets the trial notice, and a job
        /// without images gets a message. Otherwise the job opens in a modal Display.
        /// </summary>
        public void ViewJob()
        {
            int num = Convert.ToInt32(jobsList.SelectedItems[0].Tag);
            string message;
            if (num >= MAX_TRIAL_JOBS)
            {
                message = "Trial version is limited to viewing the first " + MAX_TRIAL_JOBS + " print jobs";
                TrialNagScreen nagScreen = new TrialNagScreen(message);
                nagScreen.ShowDialog();
                return;
            }

            PrintJob job = selectedPrinter.GetJob(num);
            if (job.ImagesAvailable() == false)
            {
                MessageBox.Show("This print job cannot be viewed, no image available", "Print Viewer - View Job Image");
                return;
            }

            Display display = new Display(job.GetDocument(), selectedPrinter.GetName(), ref job);
            display.ShowDialog();
            display = null;
        }

        /// <summary>
        /// Each selected job is handled on its own: a failure is logged, its label is left as it
        /// was and the loop goes on. Labels are rebuilt right away so the paused color and status
        /// update.
        /// </summary>
        public void Resume()
        {
            for (int i = 0; i < jobsList.SelectedItems.Count; i++)
            {
                int num = (int)jobsList.SelectedItems[i].Tag;
                PrintJob job = selectedPrinter.GetJob(num);

                try
                {                    
                    job.Resume();
                    ListViewItem item = jobsList.SelectedItems[i];
                    ShowJobLabel(ref job, ref item);
                }
                catch (Exception e)
                {
                    Logging.Put("WrapperJobs->Resume",e);
                }
            }

            NoteEvent();
        }

        /// <summary>
        /// Works like Resume but pauses each selected job, and its label turns the paused color.
        /// </summary>
        public void Pause()
        {            
            for (int i = 0; i < jobsList.SelectedItems.Count; i++)
            {
                int num = (int)jobsList.SelectedItems[i].Tag;
                PrintJob job = selectedPrinter.GetJob(num);

                try
                {                    
                    job.Pause();
                    ListViewItem item = jobsList.SelectedItems[i];
                    ShowJobLabel(ref job, ref item);
                }
                catch (Exception e)
                {
                    Logging.Put("WrapperJobs->Pause",e);
                }
            }

            NoteEvent();
        }

        /// <summary>
        /// Returns while Busy: removing items would shift the list positions and Tags that running
        /// pool items look up.
        /// </summary>
        public void Cancel(bool prompt)
        {
            if (Busy()) return;  //Don't cancel when there's a workerthread busy

            int numJobs = jobsList.SelectedItems.Count;
            DialogResult inp = DialogResult.Yes;

            if (prompt == true)
            {
                if (numJobs == 1)
                    inp = MessageBox.Show("Are you sure you want to delete this print job ?", "Delete Print Job", MessageBoxButtons.YesNo);
                else
                    inp = MessageBox.Show("Are you sure you want to delete these print jobs ?", "Delete Print Jobs", MessageBoxButtons.YesNo);
            }

            if (inp == DialogResult.Yes)
            {                
                form.Cursor = Cursors.WaitCursor;

                // Always takes SelectedItems[0], because each removal drops that item from the
                // selection. After job num is cancelled, every higher Tag drops by one; e.g. Tags
                // 0,1,2,3 with 1 cancelled become 0,1,2.
                for (int i = 0; i < numJobs; i++)
                {
                    try
                    {
                        int num = (int)jobsList.SelectedItems[0].Tag;
                        selectedPrinter.CancelJob(num);

                        int itemIndex=jobsList.SelectedItems[0].Index;
                        jobsList.Items.RemoveAt(itemIndex);
                        for (int idx = 0; idx < jobsList.Items.Count; idx++)
                        {
                            int tag = (int)jobsList.Items[idx].Tag;
                            if (tag > num) jobsList.Items[idx].Tag = tag - 1;
                        }
                        
                    }
                    catch (Exception e)
                    {
                        Logging.Put("WrapperJobs->Cancel",e);
                    }
                }

                // The printers view is told about the change once, after all cancels.
                form.printers.NoteJobsChange(ref selectedPrinter);
                form.Cursor = Cursors.Default;
            }

            NoteEvent();
        }

        public void Rename()
        {
            // Acts on the first selected item; F2 in the key handler reaches this only when
            // something is selected.
            ListViewItem item = jobsList.SelectedItems[0];
            int num = Convert.ToInt32(item.Tag);

            string message;
            if (num >= MAX_TRIAL_JOBS)
            {
                message = "Trial version is limited to renaming the first " + MAX_TRIAL_JOBS + " print jobs";
                TrialNagScreen nagScreen = new TrialNagScreen(message);
                nagScreen.ShowDialog();
                return;
            }

            PrintJob job = selectedPrinter.GetJob(num);
            // Text is set to the bare document name for editing; after the edit, the timer in
            // NoteEvent(LabelEditEventArgs) brings back the full label through ShowJobLabel.
            item.Text = job.GetDocument();
            item.BeginEdit();           
        }

        /// <summary>
        /// Fills the combo with positions 1 to the job count and selects the current position of
        /// the item under the mouse cursor, not of the selection. It returns false for a multiple
        /// selection or any failure, such as no item under the cursor.
        /// </summary>
        public bool PopulatePositions(ToolStripComboBox comboBox)
        {
            bool ret=false;
            comboBox.Items.Clear();

            if (jobsList.SelectedItems.Count > 1) return false;

            Point pos = jobsList.PointToClient(Cursor.Position);
            ListViewItem item = jobsList.GetItemAt(pos.X, pos.Y);
            
            try
            {
                int num = Convert.ToInt32(item.Tag);
                PrintJob job = selectedPrinter.GetJob(num);

                for(int i=0;i<selectedPrinter.GetNumJobs();i++)
                    comboBox.Items.Add((i+1).ToString());

                // Example: a job at position 3 selects index 2.
                comboBox.SelectedIndex = (int)job.GetPosition() - 1;   //Because position uses 1.. n positions

                ret = true;
            }
            catch
            {
            }

            return ret;
        }

        /// <summary>
        /// Uses the first selected item and turns the zero-based combo index into a one-based
        /// position, so index 0 asks for position 1. Returns the job's own result.
        /// </summary>
        public bool ChangePosition(ToolStripComboBox comboBox)
        {
            ListViewItem item = jobsList.SelectedItems[0];
            int num = Convert.ToInt32(item.Tag);
            PrintJob job = selectedPrinter.GetJob(num);
            return(job.ChangePosition(comboBox.SelectedIndex + 1));            
        }


        public void ColumnWidthChanged(int columnIndex)
        {
            // With no items Show has added no columns, so there is no width to save.
            if (jobsList.Items.Count == 0) return;

            // The column index is cast straight to JOB_COLS, so the enum order has to match the
            // order in which Show adds the columns.
            Settings.SetJobCol((Settings.JOB_COLS)columnIndex, jobsList.Columns[columnIndex].Width);
        }
        
    }
}
