/*
 * Drives PrintViewer's main window end to end, each test inside its own Session. The Session is
 * started, then used to select printers and jobs, answer prompts and act inside dialogs. The
 * seeded spool has four printers: Archive with no jobs, Label Printer with one, Office Laser with
 * five and Photo Inkjet with two. Office Laser's queue is Quarterly Report.docx, Invoice 1042.pdf,
 * Site Plan.dwg, Meeting Notes.txt and Team Photo.jpg. Checks read both the window's controls and
 * the Printer, PrintJob and Settings objects, so a change must reach the list views, the spooler
 * and the saved settings alike.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PrintViewer.Tests
{
    /// <summary>
    /// One test a job of PrintViewer, through its main window and wrappers.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void StartListsThePrintersAndClosingSavesTheWindow()
        {
            using (Session session = new Session())
            {
                // Job 99 is not in the spool, so ReconcileJobFiles must delete its thumbnail. Job
                // 1 exists, so the file named from its submission time must survive.
                string stale = PrintJob.FormatJobFile(99, DateTime.Now) + "T.emf";
                // Job 1 was submitted at 09:30 UTC, and its files are named in local time
                string live = PrintJob.FormatJobFile(1, new DateTime(2026, 12, 1, 9, 30, 0, DateTimeKind.Utc).ToLocalTime()) + "T.emf";
                File.WriteAllText(stale, "");
                File.WriteAllText(live, "");
                PrintJob.ReconcileJobFiles();
                Assert.False(File.Exists(stale));
                Assert.True(File.Exists(live));

                session.Start();
                // Item text is the name, a carriage return, then the job count, with "job"
                // singular for one. Before any sort is chosen, the printers come in name order.
                Assert.Equal(new[] { "Archive\r (0 jobs)", "Label Printer\r (1 job)", "Office Laser\r (5 jobs)", "Photo Inkjet\r (2 jobs)" },
                    session.Control<ListView>("PrintersList").Items.Cast<ListViewItem>().Select(item => item.Text));
                // DarkOrange is the colour a printer takes after Pause later in this class, which
                // marks Photo Inkjet's seeded state. Label Printer's seeded state shows red.
                Assert.Equal(Color.DarkOrange, session.PrinterItem("Photo Inkjet").ForeColor);
                Assert.Equal(Color.Red, session.PrinterItem("Label Printer").ForeColor);

                session.Form.Size = new Size(700, 500);
                session.Form.Close();
                // Closing is what saves the window size. Pump is given IsDisposed as its
                // condition, so the settings are read only after the form has gone.
                Session.Pump(() => session.Form.IsDisposed);
                Size size = Size.Empty;
                // Seeded with values opposite to those expected, so the asserts prove GetMainSize
                // wrote both.
                bool maximized = true;
                Assert.True(Settings.GetMainSize(ref size, ref maximized));
                Assert.Equal(new Size(700, 500), size);
                Assert.False(maximized);
            }
        }

        [Fact]
        public void SelectingAPrinterShowsItsDetailsAndJobsWithThumbnailsForTheFirstThree()
        {
            using (Session session = new Session())
            {
                session.Start();
                Printer printer = session.SelectPrinter("Office Laser");

                // Info gives the detail lines shown for the current selection, here including
                // Office Laser's port.
                Assert.Contains("Port: USB001", session.Info());
                // The status strip's first item begins with the printer's name and its job count.
                Assert.StartsWith("Office Laser: 5 jobs", session.Form.Controls.OfType<StatusStrip>().First().Items[0].Text);
                Assert.True(session.Control<ToolStrip>("toolStrip").Items["toolStripPause"].Enabled);
                Assert.Equal(new[] { "Quarterly Report.docx", "Invoice 1042.pdf", "Site Plan.dwg", "Meeting Notes.txt", "Team Photo.jpg" },
                    Enumerable.Range(0, 5).Select(i => printer.GetJob(i).GetDocument()));
                // Only the first three jobs have images, matching the trial limit of three that
                // TheTrialLimitsAreShown checks.
                Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(0, 5).Select(i => printer.GetJob(i).ImagesAvailable()));
                // Quarterly Report.docx has three pages, which the viewer test later shows as
                // "Page 1 of 3".
                Assert.Equal(3u, printer.GetJob(0).GetTotalPages());
                // Neither the thumbnail nor the page that it was made from is held open
                foreach (string file in new[] { "T.emf", "_1.emf" })
                    File.Open(PrintJob.FormatJobFile(1, printer.GetJob(0).GetDateTimeSubmitted()) + file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
            }
        }

        [Fact]
        public void SelectingAJobShowsAllItsDetails()
        {
            using (Session session = new Session())
            {
                session.Start();
                session.SelectPrinter("Photo Inkjet");
                session.SelectJob(0);

                // The whole list is compared, so adding, dropping or reordering a detail line
                // fails here. Submitted is shown in local time with the "g" format although it is
                // stored in UTC. Quality 1200 is shown as dpi because a positive dmPrintQuality is
                // a resolution, as Win32.DMRES notes.
                Assert.Equal(new[] { "Document: Holiday Photos", "Status: None", "Owner: erin", "Pages: 2", "Size: 1.20 KB",
                    "Submitted: " + new DateTime(2026, 12, 2, 8, 0, 0, DateTimeKind.Utc).ToLocalTime().ToString("g"), "Data type: NT EMF 1.008",
                    "Print processor: winprint", "Paper size: 101 x 152 mm", "Orientation: Landscape", "Copies: 1", "Color: Color",
                    "Quality: 1200 dpi", "Media: Photo Paper Glossy" }, session.Info());
            }
        }

        [Fact]
        public void JobsArePausedResumedRenamedDeletedAndRefreshed()
        {
            using (Session session = new Session())
            {
                session.Start();
                Printer printer = session.SelectPrinter("Office Laser");
                PrintJob job = session.SelectJob(0);

                // A job is selected, so Pause and Resume act on that job. Its list item turns
                // DarkOrange while paused and goes back to the list's own colour after Resume.
                session.Form.toolbar.Pause();
                Assert.True(job.IsPaused());
                Assert.Equal(Color.DarkOrange, session.Form.jobs.jobsList.Items[0].ForeColor);
                session.Form.toolbar.Resume();
                Assert.False(job.IsPaused());
                Assert.Equal(session.Form.jobs.jobsList.ForeColor, session.Form.jobs.jobsList.Items[0].ForeColor);
                // A LabelEditEventArgs for item 0 plays the part of the user finishing an in-place
                // edit, which renames the job's document.
                session.Form.jobs.NoteEvent(new LabelEditEventArgs(0, "Annual Report"));
                Assert.Equal("Annual Report", job.GetDocument());

                session.SelectJob(1);
                // Answer replies Yes to the prompt whose text starts "Delete Print Job". Deleting
                // Invoice 1042.pdf leaves four jobs, and the printer's item shows the new count.
                Assert.StartsWith("Delete Print Job", Session.Answer(DialogResult.Yes, () => session.Form.jobs.NoteEvent(new KeyEventArgs(Keys.Delete))));
                Assert.Equal(4, printer.GetNumJobs());
                Assert.Equal("Office Laser\r (4 jobs)", session.PrinterItem("Office Laser").Text);

                // F5 reads the jobs again from the spooler, where another program has deleted one
                IntPtr h = Win32.OpenPrinter("Office Laser", Win32.PRINTER_ALL_ACCESS);
                // After that deletion the queue is Annual Report, Site Plan.dwg, Meeting Notes.txt
                // and Team Photo.jpg. Index 3 is therefore Team Photo.jpg, removed at level 0 with
                // JOB_CONTROL_DELETE.
                Win32.SetJob(h, printer.GetJob(3).GetJobId(), (uint)Win32.JOBCONTROL.JOB_CONTROL_DELETE);
                Win32.ClosePrinter(h);
                session.SelectJob(0);
                session.Form.jobs.NoteEvent(new KeyEventArgs(Keys.F5));
                // The reload runs in both lists, and the asserts hold only once neither reports
                // Busy.
                Session.Pump(() => !session.Form.printers.Busy() && !session.Form.jobs.Busy());
                Assert.Equal(new[] { "Annual Report", "Site Plan.dwg", "Meeting Notes.txt" },
                    Enumerable.Range(0, printer.GetNumJobs()).Select(i => printer.GetJob(i).GetDocument()));
                Assert.Equal(3, session.Form.jobs.jobsList.Items.Count);
                // Job 0 was resumed earlier, and that state survives being read again from the
                // spooler.
                Assert.False(printer.GetJob(0).IsPaused());
            }
        }

        [Fact]
        public void ViewingAJobTurnsAndRotatesItsPagesAndRemembersTheWindowSize()
        {
            using (Session session = new Session())
            {
                session.Start();
                session.SelectPrinter("Office Laser");
                session.SelectJob(0);

                string seen = "";
                string saved = Path.Combine(session.Folder, "page.emf");
                Session.OnDialog(() => session.Form.jobs.NoteDoubleClick(), dialog =>
                {
                    Label page = Session.Find<Label>(dialog, "pageLabel");
                    PictureBox picture = Session.Find<PictureBox>(dialog, "picture");
                    // Width below height counts as upright. Page 1 should read upright, and page
                    // 2, after Next and then Rotate, should read turned, which the assert after
                    // the dialog checks through seen.
                    seen += page.Text + (picture.Image.Width < picture.Image.Height ? " upright, " : " turned, ");
                    Session.Find<Button>(dialog, "nextButton").PerformClick();
                    Session.Find<Button>(dialog, "rotateButton").PerformClick();
                    seen += page.Text + (picture.Image.Width < picture.Image.Height ? " upright" : " turned");
                    // Saved in full size, as an EMF, through the file dialog's type and name boxes
                    Session.OnDialog(() => Session.Find<Button>(dialog, "saveButton").PerformClick(), sizes =>
                        Session.OnDialog(() => Session.Find<Button>(sizes, "saveButton").PerformClick(), files =>
                        {
                            // The type box starts on "Bitmap Image", and index 1 picks the type
                            // the later assert finds to be EMF. The name box starts with the job's
                            // document name.
                            files.Controls.OfType<ComboBox>().First(box => box.Text == "Bitmap Image").SelectedIndex = 1;
                            files.Controls.OfType<ComboBox>().First(box => box.Text == "Quarterly Report.docx").Text = saved;
                            files.Controls.OfType<Button>().First(button => button.Text == "Save").PerformClick();
                        }));
                    // Resized before closing so the viewer's size is saved and GetDisplaySize
                    // returns 500 by 450.
                    dialog.Size = new Size(500, 450);
                    dialog.Close();
                });

                Assert.Equal("Page 1 of 3 upright, Page 2 of 3 turned", seen);
                using (Image page = Image.FromFile(saved))
                {
                    Assert.Equal(ImageFormat.Emf, page.RawFormat);
                    // The saved page is wider than tall, so the rotation made in the viewer is
                    // kept in the file.
                    Assert.True(page.Width > page.Height);
                }
                Size size = Size.Empty;
                bool maximized = true;
                Assert.True(Settings.GetDisplaySize(ref size, ref maximized));
                Assert.Equal(new Size(500, 450), size);
            }
        }

        [Fact]
        public void CopiedJobsAreQueuedPausedOnTheOtherPrinter()
        {
            using (Session session = new Session())
            {
                session.Start();
                session.SelectPrinter("Office Laser");
                session.SelectJob(0);

                Session.OnDialog(() => session.Form.toolbar.Copy(), dialog =>
                {
                    ComboBox target = Session.Find<ComboBox>(dialog, "printerComboBox");
                    target.SelectedIndex = target.Items.IndexOf("Archive");
                    Session.Find<NumericUpDown>(dialog, "copiesUpDown").Value = 2;
                    // Two copies to Archive take its item from 0 jobs to 2.
                    Session.Find<Button>(dialog, "copyButton").PerformClick();
                });

                Assert.Equal("Archive\r (2 jobs)", session.PrinterItem("Archive").Text);

                // Dropped on a printer, a job is copied once
                ListView printersList = session.Control<ListView>("PrintersList");
                ListViewItem labels = session.PrinterItem("Label Printer");
                // DragEventArgs carries screen coordinates, so a point 5 pixels inside Label
                // Printer's item is converted to screen coordinates before the drop.
                Point drop = printersList.PointToScreen(new Point(labels.Bounds.X + 5, labels.Bounds.Y + 5));
                session.Form.printers.DragDrop(new DragEventArgs(null, 0, drop.X, drop.Y, DragDropEffects.Copy, DragDropEffects.Copy));
                Assert.Equal("Label Printer\r (2 jobs)", labels.Text);
                Printer archive = session.SelectPrinter("Archive");
                for (int i = 0; i < 2; i++)
                {
                    PrintJob copy = archive.GetJob(i);
                    Assert.Equal("Quarterly Report.docx", copy.GetDocument());
                    // Both Archive copies start paused and keep the source's three pages and its
                    // images.
                    Assert.True(copy.IsPaused());
                    Assert.Equal(3u, copy.GetTotalPages());
                    Assert.True(copy.ImagesAvailable());
                }
            }
        }

        [Fact]
        public void PrintersArePausedResumedRenamedAndEmptied()
        {
            using (Session session = new Session())
            {
                session.Start();
                Printer printer = session.SelectPrinter("Office Laser");
                ListViewItem item = session.PrinterItem("Office Laser");

                // Only a printer was selected here, and Pause and Resume act on it, turning its
                // item DarkOrange while paused.
                session.Form.toolbar.Pause();
                Assert.True(printer.IsPaused());
                Assert.Equal(Color.DarkOrange, item.ForeColor);
                session.Form.toolbar.Resume();
                Assert.False(printer.IsPaused());

                session.Form.printers.NoteEvent(new LabelEditEventArgs(item.Index, "Main Laser"));
                // The rename is waited for through the item text, which keeps the five jobs, so
                // they stay with the renamed printer.
                Session.Pump(() => item.Text == "Main Laser\r (5 jobs)");
                Assert.Contains("Printer: Main Laser", session.Info());

                // Cancel on a printer asks "Delete All Documents", and Yes empties its queue.
                Assert.StartsWith("Delete All Documents", Session.Answer(DialogResult.Yes, () => session.Form.toolbar.Cancel()));
                Assert.Equal("Main Laser\r (0 jobs)", item.Text);
                // Refreshing reads the printer back, so the empty queue and the new name are
                // checked against the spooler, not just the list.
                session.Form.toolbar.Refresh();
                Session.Pump(() => !session.Form.printers.Busy());
                Assert.Equal(0, printer.GetNumJobs());
                Assert.Equal("Main Laser", printer.GetName());
            }
        }

        [Fact]
        public void ViewsSortingAndColumnWidthsAreKept()
        {
            using (Session session = new Session())
            {
                session.Start();
                session.SelectPrinter("Office Laser");
                ToolStrip toolStrip = session.Control<ToolStrip>("toolStrip");
                ToolStripItemCollection jobOptions = ((ToolStripDropDownButton)toolStrip.Items["toolStripJobs"]).DropDownItems;
                ToolStripItemCollection printerOptions = ((ToolStripDropDownButton)toolStrip.Items["toolStripPrinters"]).DropDownItems;

                Assert.True(jobOptions["toolStripJobsSortItem"].Enabled && printerOptions["toolStripPrinterSortItem"].Enabled);
                session.Form.toolbar.SetJobsDetails();
                ((ToolStripComboBox)jobOptions["toolStripJobsSortItem"]).SelectedIndex = 1;
                ((ToolStripComboBox)jobOptions["toolStripJobsSortOrder"]).SelectedIndex = 1;
                // Index 1 for both the job sort item and the sort order gives the documents in
                // reverse name order, as the assert below expects.
                session.Form.toolbar.SetJobsOrdering();
                session.Form.jobs.jobsList.Columns[0].Width = 240;
                session.Form.toolbar.SetPrintersSmallIcons();
                ((ToolStripComboBox)printerOptions["toolStripPrinterSortItem"]).SelectedIndex = 1;
                ((ToolStripComboBox)printerOptions["toolStripPrinterSortOrder"]).SelectedIndex = 1;
                // For printers the same indexes order them by job count, highest first.
                session.Form.toolbar.SetPrinterOrdering();

                Assert.Equal(new[] { "Team Photo.jpg", "Site Plan.dwg", "Quarterly Report.docx", "Meeting Notes.txt", "Invoice 1042.pdf" },
                    session.Form.jobs.jobsList.Items.Cast<ListViewItem>().Select(item => item.Text));
                string[] printersByJobs = { "Office Laser\r (5 jobs)", "Photo Inkjet\r (2 jobs)", "Label Printer\r (1 job)", "Archive\r (0 jobs)" };
                Assert.Equal(printersByJobs, session.Control<ListView>("PrintersList").Items.Cast<ListViewItem>().Select(item => item.Text));
                Assert.Equal(View.List, session.Control<ListView>("PrintersList").View);
                Assert.Equal(Settings.JOB_ICONS.JOBS_DETAILS, Settings.GetJobIcons());
                Assert.Equal(Settings.PRINTER_ICONS.PRINTER_SMALL_ICONS, Settings.GetPrinterIcons());
                // Every stored value reads 2 where its combo box was set to index 1.
                Assert.Equal(new[] { 2, 2, 2, 2 }, new[] { Settings.GetJobsSortItem(), Settings.GetJobsSortOrder(), Settings.GetPrinterSortItem(), Settings.GetPrinterSortOrder() });
                // Column 0 is the document column, and its width of 240 is what must be stored.
                Assert.Equal(240, Settings.GetJobCol(Settings.JOB_COLS.JOB_DOCUMENT_COL, 0));

                // A new start with the printers sorted by jobs finds them all and lists them so
                session.Form.Close();
                Session.Pump(() => session.Form.IsDisposed);
                // Start runs again in the same Session once the old form is disposed, so the order
                // below comes from the saved settings.
                session.Start();
                Assert.Equal(printersByJobs, session.Control<ListView>("PrintersList").Items.Cast<ListViewItem>().Select(item => item.Text));
            }
        }

        [Fact]
        public void HelpShowsTheAboutBoxAndTheGuideShipsBesideTheProgram()
        {
            using (Session session = new Session())
            {
                session.Start();

                // Answer replies OK to the about box and returns its text.
                string about = Session.Answer(DialogResult.OK, () => session.Form.toolbar.About());

                Assert.Contains("Version " + AboutBox.GetVersion(), about);
                // index.html must be in the program's own folder, next to the assembly holding
                // Main.
                Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(typeof(Main).Assembly.Location), "index.html")));
            }
        }

        [Fact]
        public void TheTrialLimitsAreShown()
        {
            using (Session session = new Session())
            {
                session.Start();
                session.SelectPrinter("Office Laser");
                // Job 3 is the fourth in the queue, one past the trial limit of three.
                session.SelectJob(3);

                Assert.Contains("limited to viewing the first 3", Session.Answer(DialogResult.OK, () => session.Form.jobs.ViewJob()));
                Assert.Contains("limited to renaming the first 3", Session.Answer(DialogResult.OK, () => session.Form.jobs.Rename()));
                Assert.Contains("limited to copying the first 3", Session.Answer(DialogResult.OK, () => session.Form.toolbar.Copy()));
                // Selecting a second item while job 3 is selected raises the multiple-selection
                // notice, and MultiSelect stays off.
                Assert.Contains("Multiple selection", Session.Answer(DialogResult.OK, () => session.Form.jobs.jobsList.Items[0].Selected = true));
                Assert.False(session.Form.jobs.jobsList.MultiSelect);

                session.SelectPrinter("Photo Inkjet");
                // On Photo Inkjet, Copy gives the copy-by-printer notice instead.
                Assert.Contains("Copying by printer is not available", Session.Answer(DialogResult.OK, () => session.Form.toolbar.Copy()));
            }
        }
    }
}
