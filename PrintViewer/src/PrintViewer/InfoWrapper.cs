/*
 * Shows the details of one printer or one print job as a list of text items, clearing the list
 * first so only the latest selection remains. The printer view takes its name, state and job count
 * from Printer methods, and its port, resolution and similar values from the stored Win32_Printer
 * details. The job view reads each field through a PrintJob getter. Load only clears the list,
 * Stop does nothing, and Busy always returns false.
 */
using System.Windows.Forms;

namespace PrintViewer
{
    //
    // Wrap access to the info list, which shows the details of the selected printer or job,
    // one "Label: value" item each.
    //
    public class InfoWrapper
    {
        private ListView    infoList;

        public InfoWrapper(Main theForm, ref ListView theInfoList)
        {
            this.infoList = theInfoList;
        }

        public void Load()
        {
            this.Clear();
        }

        public void Clear()
        {
            this.infoList.Items.Clear();
        }

        public void Show(ref Printer printer)
        {
            // These are the values from the printer's last status read, not fetched anew here.
            Win32_Printer details = printer.GetDetails();

            this.Clear();
            this.Add("Printer", printer.GetName());
            // Both tests compare the same ExtendedPrinterStatus, so at most one holds; any other
            // value shows Ready.
            this.Add("Status", printer.IsPaused() ? "Paused" : (printer.IsError() ? "Error" : "Ready"));
            this.Add("Jobs", printer.GetNumJobs().ToString());
            this.Add("Port", details.PortName);
            this.Add("Default printer", details.Default ? "Yes" : "No");
            this.Add("Print processor", details.PrintProcessor);
            // For example, 600 and 600 give "600 x 600 dpi".
            this.Add("Resolution", details.HorizontalResolution + " x " + details.VerticalResolution + " dpi");
            this.Add("Pages per minute", details.AveragePagesPerMinute.ToString());
        }

        public void Show(ref PrintJob job)
        {
            this.Clear();
            this.Add("Document", job.GetDocument());
            this.Add("Status", job.GetJobStatus());
            this.Add("Owner", job.GetOwner());
            this.Add("Pages", job.GetTotalPages().ToString());
            this.Add("Size", job.GetSize());
            this.Add("Submitted", job.GetTimeSubmitted());
            this.Add("Data type", job.GetDataType());
            this.Add("Print processor", job.GetPrintProcessor());
            this.Add("Paper size", job.GetPaperSize());
            this.Add("Orientation", job.GetOrientation());
            this.Add("Copies", job.GetCopies().ToString());
            this.Add("Color", job.GetColor());
            this.Add("Quality", job.GetQuality());
            this.Add("Media", job.GetMediaType());
        }

        private void Add(string label, string value)
        {
            // A null value yields "Label: " because string concatenation treats null as empty.
            this.infoList.Items.Add(label + ": " + value);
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
