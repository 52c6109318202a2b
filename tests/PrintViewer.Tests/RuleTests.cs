/*
 * These tests check the sorting, value-conversion, devmode-reading, spool-file and Win32 error
 * rules PrintViewer relies on. Most of them run inside a Session, which copies the sample spool
 * store to a temporary folder and resets the static Settings to name or queue order, ascending.
 * Printers are looked up by name. Job order is checked by sorting ListViewItems tagged with job
 * indexes and reading back the job ids. The conversion test touches no spool data, so it opens no
 * session.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PrintViewer.Tests
{
    /// <summary>
    /// The rules that PrintViewer's jobs rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Builds a fresh Printers list on each call, with a callback that does nothing. First
        /// throws if no printer has exactly this name.
        /// </summary>
        private static Printer FindPrinter(string name)
        {
            Printers printers = new Printers(delegate (ref Printer printer, int num, int total) { });
            return Enumerable.Range(0, printers.GetNum()).Select(i => printers.Get(i)).First(printer => printer.GetName() == name);
        }

        private static int[] Sorted(Printer printer, int sortItem, int sortOrder)
        {
            // Each item's Tag is a job index from 0 to GetNumJobs() - 1, the same thing
            // Session.SelectJob reads back from a list item.
            ListViewItem[] items = Enumerable.Range(0, printer.GetNumJobs()).Select(i => new ListViewItem { Tag = i }).ToArray();
            Array.Sort(items, new JobsListViewComparer(ref printer, sortItem, sortOrder));
            // Turns the sorted tags back into job ids, so the assertions compare ids rather than
            // list positions.
            return items.Select(item => (int)printer.GetJob((int)item.Tag).GetJobId()).ToArray();
        }

        [Fact]
        public void JobsSortByQueueNameSizeOrDateEitherWay()
        {
            using (new Session())
            {
                Printer printer = FindPrinter("Office Laser");

                // Ascending queue order gives the ids 1 to 5 in turn.
                Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Sorted(printer, ToolbarWrapper.JOBS_SORT_BY_QUEUE, ToolbarWrapper.SORT_ASCENDING));
                Assert.Equal(new[] { 2, 4, 1, 3, 5 }, Sorted(printer, ToolbarWrapper.JOBS_SORT_BY_NAME, ToolbarWrapper.SORT_ASCENDING));
                Assert.Equal(new[] { 2, 4, 5, 3, 1 }, Sorted(printer, ToolbarWrapper.JOBS_SORT_BY_SIZE, ToolbarWrapper.SORT_ASCENDING));
                // Descending date gives the exact reverse of queue order.
                Assert.Equal(new[] { 5, 4, 3, 2, 1 }, Sorted(printer, ToolbarWrapper.JOBS_SORT_BY_DATE, ToolbarWrapper.SORT_DESCENDING));
            }
        }

        [Fact]
        public void PrintersSortByNameOrByTheNumberOfJobsInTheirLabel()
        {
            using (new Session())
            {
                // Labels take the form "name\r (N jobs)", which Session.PrinterItem also relies on
                // when it matches name + "\r".
                ListViewItem many = new ListViewItem("Alpha\r (12 jobs)");
                ListViewItem few = new ListViewItem("Beta\r (2 jobs)");
                PrintersListViewComparer comparer = new PrintersListViewComparer();

                // By name, ascending: Alpha comes before Beta.
                Assert.True(comparer.Compare(many, few) < 0);
                Settings.SetPrinterSortItem(ToolbarWrapper.PRINTER_SORT_BY_JOBS);
                // The same comparer object now sorts by job count, so it reads the settings at
                // compare time. 12 > 2 puts Alpha after Beta; a text compare of "12" against "2"
                // would not.
                Assert.True(comparer.Compare(many, few) > 0);
                Settings.SetPrinterSortOrder(ToolbarWrapper.SORT_DESCENDING);
                // Descending order flips the job-count result.
                Assert.True(comparer.Compare(many, few) < 0);
            }
        }

        [Fact]
        public void SizesAndWmiValuesAreConverted()
        {
            Assert.Equal("1023 bytes", Conversions.ToSizeBytes(1023));
            // 1536 / 1024 = 1.5, shown with two decimals.
            Assert.Equal("1.50 KB", Conversions.ToSizeBytes(1536));
            // 3145728 is 3 × 1048576.
            Assert.Equal("3.00 MB", Conversions.ToSizeBytes(3145728));
            // A missing value gives "N/A" for text and DateTime.MaxValue for dates.
            Assert.Equal("N/A", Conversions.ToString(null));
            Assert.Equal(DateTime.MaxValue, Conversions.ToDateTime(null));
            // The UTC offset is dropped: the time is taken as given
            Assert.Equal(new DateTime(2008, 12, 6, 20, 53, 10), Conversions.ToDateTime("20081206205310.553625-240"));
        }

        [Fact]
        public void JobDetailsComeFromTheJobsDevmode()
        {
            using (new Session())
            {
                // Indexes 0 to 4 are all five jobs of this printer.
                PrintJob[] jobs = Enumerable.Range(0, 5).Select(i => FindPrinter("Office Laser").GetJob(i)).ToArray();
                PrintJob raw = FindPrinter("Photo Inkjet").GetJob(1);

                Assert.Equal(new[] { "High", "600 dpi", "Medium", "Draft", "Low" }, jobs.Select(job => job.GetQuality()));
                // A job whose quality cannot be read gives "Unknown".
                Assert.Equal("Unknown", raw.GetQuality());
                // Tenths of a millimetre, truncated
                Assert.Equal(new[] { "210 x 297 mm", "210 x 297 mm", "297 x 420 mm", "215 x 279 mm", "210 x 297 mm" }, jobs.Select(job => job.GetPaperSize()));
                Assert.Equal(new[] { "Plain Paper", "Plain Paper", "Transparent Film", "Plain Paper", "Glossy Paper" }, jobs.Select(job => job.GetMediaType()));
                Assert.Equal(new[] { "Portrait", "Portrait", "Landscape", "Portrait", "Landscape" }, jobs.Select(job => job.GetOrientation()));
                Assert.Equal(new[] { "Color", "Monochrome", "Color", "Monochrome", "Color" }, jobs.Select(job => job.GetColor()));
                Assert.Equal(new short[] { 1, 2, 1, 1, 1 }, jobs.Select(job => job.GetCopies()));
            }
        }

        [Fact]
        public void EmfSpoolDataGivesAnImageFileAPageAndOtherDataNone()
        {
            using (new Session())
            {
                StringCollection files = new StringCollection();
                // The "raw" and "bad" suffixes added later keep each call's file names apart.
                string file = PrintJob.FormatJobFile(1, DateTime.Now);

                // An EMF job of 1912 bytes yields three page files.
                Printer.spooler.GetJobFiles(file, "Office Laser", 1, "NT EMF 1.008", 1912, ref files);
                Assert.Equal(3, files.Count);
                foreach (string page in files)
                    using (Image image = Image.FromFile(page))
                    {
                        Assert.Equal(ImageFormat.Png, image.RawFormat);
                        // Every page must be a PNG in portrait shape.
                        Assert.True(image.Width < image.Height);
                    }

                // files still holds three pages at this point, so the empty result shows the call
                // clears it before filling it again.
                Printer.spooler.GetJobFiles(file + "raw", "Photo Inkjet", 7, "RAW", 30, ref files);
                Assert.Empty(files);
                // An EMF datatype alone is not enough: this 30-byte job yields no pages, and the
                // call does not throw.
                Printer.spooler.GetJobFiles(file + "bad", "Photo Inkjet", 7, "NT EMF 1.008", 30, ref files);
                Assert.Empty(files);
            }
        }

        [Fact]
        public void SpoolerFailuresComeBackAsWin32Errors()
        {
            using (new Session())
            {
                // ERROR_INVALID_PRINTER_NAME
                Assert.Equal(1801, Assert.Throws<Win32Exception>(() => Win32.OpenPrinter("No Such Printer")).NativeErrorCode);
                // The same handle serves the failing GetJob call and is then released.
                IntPtr h = Win32.OpenPrinter("Office Laser");
                Win32.JOB_INFO_1 info = new Win32.JOB_INFO_1();
                // ERROR_INVALID_PARAMETER for a job that is not there
                Assert.Equal(87, Assert.Throws<Win32Exception>(() => Win32.GetJob(h, 99, ref info)).NativeErrorCode);
                Win32.ClosePrinter(h);
            }
        }
    }
}
