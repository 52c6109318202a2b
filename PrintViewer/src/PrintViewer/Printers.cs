using System;
using System.Collections;
using System.ComponentModel;
using System.Management;
using System.Printing;

namespace PrintViewer {
	/// <summary>
	/// Printers holds every printer of the system, in the order they were found.
	/// </summary>
	public class Printers {

		public delegate void PrinterFoundCallbackType(ref Printer printer, int num, int total);

		private ArrayList printers = new ArrayList();

		/// <summary>
		/// Finds every printer, calling back as each is found with its number counting from 1.
		/// </summary>
		public Printers(PrinterFoundCallbackType printerFound) {
			ManagementObjectCollection found = new ManagementObjectSearcher("SELECT * FROM Win32_Printer").Get();
			foreach (ManagementObject obj in found) {
				Printer printer = new Printer(obj);
				printers.Add(printer);
				printerFound(ref printer, printers.Count, found.Count);
			}
		}

		public int GetNum() {
			return printers.Count;
		}

		/// <summary>
		/// Returns the printer at this index, or null when there is none.
		/// </summary>
		public Printer Get(int i) {
			if (i < 0 || i >= printers.Count) return null;
			return (Printer)printers[i];
		}

		/// <summary>
		/// Queues the job's data on another printer as many times as asked, with the job's data
		/// type and DEVMODE, and gives each copy the job's page files. Returns false when a copy
		/// was not written whole.
		/// </summary>
		public bool RequeueJob(ref Printer fromPrinter, ref Printer toPrinter, ref PrintJob job, int copies, bool paused) {
			byte[] data = Printer.spooler.ReadJobData(fromPrinter.GetName(), job.GetJobId(), job.GetSizeBytes());
			Win32.DEVMODE devMode = job.GetDevMode();
			Win32.DOC_INFO_1 doc = new Win32.DOC_INFO_1();
			doc.pDocName = job.GetDocument();
			doc.pDatatype = job.GetDataType();
			bool complete = true;
			PrintQueue queue = new LocalPrintServer().GetPrintQueue(toPrinter.GetName());
			IntPtr h = Win32.OpenPrinter(toPrinter.GetName(), Win32.PRINTER_ALL_ACCESS, job.GetDataType(), ref devMode);
			try {
				for (int i = 0; i < copies; i++) {
					uint jobId = Win32.StartDocPrinter(h, 1, ref doc);
					if (jobId == 0) throw new Win32Exception();
					// Paused before any data arrives, so the copy cannot start printing
					if (paused) Win32.SetJob(h, jobId, (uint)Win32.JOBCONTROL.JOB_CONTROL_PAUSE);
					uint written;
					if (!Win32.WritePrinter(h, data, (uint)data.Length, out written)) throw new Win32Exception();
					if (!Win32.EndDocPrinter(h)) throw new Win32Exception();
					complete &= (written == data.Length);
					// The copy's page files are named as the copy's own LoadImages will look for them
					job.CopyImageFiles(jobId, queue.GetJob((int)jobId).TimeJobSubmitted.ToLocalTime());
				}
			} finally {
				Win32.ClosePrinter(h);
			}
			return complete;
		}
	}
}
