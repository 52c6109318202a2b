using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(CollectionBehavior.CollectionPerAssembly)]

namespace PrintViewer.Tests
{
    /// <summary>
    /// The program on a temporary copy of the sample spooler store, with its data folders set up
    /// as Program does, and its main window once Start is called.
    /// </summary>
    internal sealed class Session : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        public Main Form;
        private static bool firstSession = true;
        private static int hostThreads = int.MaxValue;

        public Session()
        {
            string spool = Path.Combine(Folder, "spool");
            Directory.CreateDirectory(spool);
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "spool")))
                File.Copy(file, Path.Combine(spool, Path.GetFileName(file)));
            Environment.SetEnvironmentVariable("PRINTVIEWER_SPOOL", spool);
            // Logging keeps the first log path it builds, so every session logs to one folder
            Program.appDataPath = Path.GetTempPath();
            Program.jobsFolderPath = Path.Combine(Folder, "Jobs");
            Directory.CreateDirectory(Program.jobsFolderPath);
            // Every session starts with the default views and sorting
            Settings.SetJobIcons(Settings.JOB_ICONS.JOBS_LARGE_ICONS);
            Settings.SetPrinterIcons(Settings.PRINTER_ICONS.PRINTER_LARGE_ICONS);
            Settings.SetJobsSortItem(ToolbarWrapper.JOBS_SORT_BY_QUEUE);
            Settings.SetJobsSortOrder(ToolbarWrapper.SORT_ASCENDING);
            Settings.SetPrinterSortItem(ToolbarWrapper.PRINTER_SORT_BY_NAME);
            Settings.SetPrinterSortOrder(ToolbarWrapper.SORT_ASCENDING);
        }

        /// <summary>
        /// Opens the main window and waits until every printer has been found.
        /// </summary>
        public void Start()
        {
            // JobsWrapper caps the thread pool and takes it to be idle when all of it is free; the
            // test host keeps some pool threads busy, the fewest seen over a moment before the
            // first session, so the pool gets that many more
            int max, available, ports;
            for (int i = 0; i < 20 && firstSession; i++)
            {
                ThreadPool.GetMaxThreads(out max, out ports);
                ThreadPool.GetAvailableThreads(out available, out ports);
                hostThreads = Math.Min(hostThreads, max - available);
                Thread.Sleep(10);
            }
            firstSession = false;
            Form = new Main();
            // Main lets other threads at its controls; a worker thread that changes one, instead of
            // handing the change to the window's thread, then fails the session
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = true;
            ThreadPool.GetMaxThreads(out max, out ports);
            ThreadPool.SetMaxThreads(max + hostThreads, ports);
            Form.Show();
            Pump(() => Control<ListView>("PrintersList").Enabled && !Form.printers.Busy());
        }

        /// <summary>
        /// Handles the window's events until the condition holds.
        /// </summary>
        public static void Pump(Func<bool> done)
        {
            DateTime deadline = DateTime.Now.AddSeconds(60);
            while (!done())
            {
                Assert.True(DateTime.Now < deadline, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public T Control<T>(string name) where T : Control
        {
            return Find<T>(Form, name);
        }

        public ListViewItem PrinterItem(string name)
        {
            return Control<ListView>("PrintersList").Items.Cast<ListViewItem>().First(item => item.Text.StartsWith(name + "\r"));
        }

        /// <summary>
        /// Selects a printer as a click does, and waits for its thumbnails.
        /// </summary>
        public Printer SelectPrinter(string name)
        {
            PrinterItem(name).Selected = true;
            Pump(() => !Form.jobs.Busy());
            Application.DoEvents();
            return Form.printers.GetSelectedPrinter();
        }

        /// <summary>
        /// Selects one job as a click does.
        /// </summary>
        public PrintJob SelectJob(int index)
        {
            ListViewItem item = Form.jobs.jobsList.Items[index];
            Form.jobs.jobsList.SelectedItems.Clear();
            item.Selected = true;
            Application.DoEvents();
            return Form.printers.GetSelectedPrinter().GetJob((int)item.Tag);
        }

        public string[] Info()
        {
            return Control<ListView>("infoList").Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
        }

        /// <summary>
        /// Runs the action, and hands the modal dialog that it opens to handle, which must close it.
        /// </summary>
        public static void OnDialog(Action action, Action<Form> handle)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Modal);
                if (dialog == null) return;
                timer.Stop();
                handle(dialog);
            };
            timer.Start();
            action();
            timer.Stop();
        }

        /// <summary>
        /// Runs the action and answers the modal dialog that it opens; returns the dialog's title
        /// and texts, or null when none opened.
        /// </summary>
        public static string Answer(DialogResult result, Action action)
        {
            string text = null;
            OnDialog(action, dialog =>
            {
                text = dialog.Text + ": " + string.Join(" ", dialog.Controls.OfType<Label>().Select(label => label.Text));
                dialog.DialogResult = result;
            });
            return text;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        public void Dispose()
        {
            if (Form != null)
            {
                Form.Close();
                Pump(() => Form.IsDisposed);
            }
            Directory.Delete(Folder, true);
        }
    }
}
