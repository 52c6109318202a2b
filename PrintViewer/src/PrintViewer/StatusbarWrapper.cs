using System;
using System.Windows.Forms;

namespace PrintViewer
{
    //
    // Wrap access to the status bar: a text on the left and a progress bar on the right.
    //
    public class StatusbarWrapper
    {
        private ToolStripStatusLabel    statusLabel;
        private ToolStripProgressBar    progressBar;

        public StatusbarWrapper(ToolStripStatusLabel theLabel, ToolStripProgressBar theProgressBar)
        {
            this.statusLabel = theLabel;
            this.progressBar = theProgressBar;
        }

        //-----------------------------------------------
        // Called when main form has been loaded
        //-----------------------------------------------
        public void Load()
        {
            this.Clear();
        }

        //------------------------------------------------------------------
        // Worker threads show their progress here too; the change is made on
        // the thread that owns the status bar, in the order the calls come.
        //------------------------------------------------------------------
        private void Change(MethodInvoker change)
        {
            ToolStrip strip = this.statusLabel.Owner;
            if (strip != null && strip.InvokeRequired) strip.BeginInvoke(change);
            else change();
        }

        public void Show(string text)
        {
            this.Change(delegate { this.statusLabel.Text = text; });
        }

        //------------------------------------------------------------------
        // Progress of num out of total
        //------------------------------------------------------------------
        public void Show(int num, int total)
        {
            this.Change(delegate
            {
                this.progressBar.Minimum = 0;
                this.progressBar.Maximum = total;
                // A count past the total leaves the bar full rather than failing
                this.progressBar.Value = Math.Min(num, total);
                this.progressBar.Visible = true;
            });
        }

        //------------------------------------------------------------------
        // Summary of a printer, e.g. "Laser: 5 jobs, ... - Paused"
        //------------------------------------------------------------------
        public void Show(ref Printer printer)
        {
            int numJobs = printer.GetNumJobs();
            string text = printer.GetName() + ": " + numJobs.ToString() + " job" + (numJobs == 1 ? "" : "s");

            if (numJobs > JobsWrapper.MAX_TRIAL_JOBS)
                text += ", thumbnails of the first " + JobsWrapper.MAX_TRIAL_JOBS + " only in the trial version";
            if (printer.IsPaused())
                text += " - Paused";

            this.Show(text);
            this.ClearProgressBar();
        }

        //------------------------------------------------------------------
        // Thumbnail progress, out of the jobs that get thumbnails
        //------------------------------------------------------------------
        public void Show(ref Printer printer, int count)
        {
            int total = Math.Min(printer.GetNumJobs(), JobsWrapper.MAX_TRIAL_JOBS);

            this.Show(printer.GetName() + ": thumbnail " + Math.Min(count, total) + " of " + total);
            this.Show(count, total);
        }

        public void Clear()
        {
            this.Show("");
            this.ClearProgressBar();
        }

        public void ClearProgressBar()
        {
            this.Change(delegate
            {
                this.progressBar.Value = 0;
                this.progressBar.Visible = false;
            });
        }

        //-------------------------------------------------------
        // Called when main form is closing.
        //-------------------------------------------------------
        public void Stop()
        {
        }

        public bool Busy()
        {
            return false;
        }
    }
}
