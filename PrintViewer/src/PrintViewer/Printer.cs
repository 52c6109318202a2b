using System;
using System.Collections;
using System.ComponentModel;
using System.Management;
using System.Printing;
using System.Runtime.InteropServices;

namespace PrintViewer {
	/// <summary>
	/// Printer holds one printer as WMI's Win32_Printer reports it, with the jobs of its queue.
	/// </summary>
	public class Printer {

		/// <summary>
		/// Turns the spool data of jobs into page files, for every printer.
		/// </summary>
		public static Spooler spooler = new Spooler();

		private ManagementObject printerObject;
		private Win32_Printer printer = new Win32_Printer();

		/// <summary>
		/// The jobs in queue order; an index into this list is what the lists' item Tags hold.
		/// </summary>
		private ArrayList jobs = new ArrayList();

		public Printer(ManagementObject thePrinterObject) {
			printerObject = thePrinterObject;
			Fetch();
		}

		public string GetName() {
			return printer.Name;
		}

		public override string ToString() {
			return printer.Name;
		}

		internal Win32_Printer GetDetails() {
			return printer;
		}

		public int GetNumJobs() {
			return jobs.Count;
		}

		/// <summary>
		/// Returns the job at this index, or null when there is none.
		/// </summary>
		public PrintJob GetJob(int i) {
			if (i < 0 || i >= jobs.Count) return null;
			return (PrintJob)jobs[i];
		}

		/// <summary>
		/// Deletes the job from the spooler; the jobs after it move down one index.
		/// </summary>
		public void CancelJob(int i) {
			GetJob(i).Cancel();
			jobs.RemoveAt(i);
		}

		public bool IsPaused() {
			// ExtendedPrinterStatus 8 is Paused
			return printer.ExtendedPrinterStatus == 8;
		}

		public bool IsError() {
			// ExtendedPrinterStatus 9 is Error
			return printer.ExtendedPrinterStatus == 9;
		}

		/// <summary>
		/// Re-reads the printer's status and its jobs from the spooler.
		/// </summary>
		public void Fetch() {
			ReadStatus();
			jobs.Clear();
			PrintQueue queue = new LocalPrintServer().GetPrintQueue(printer.Name);
			foreach (PrintSystemJobInfo info in queue.GetPrintJobInfoCollection()) {
				jobs.Add(new PrintJob(this, info));
			}
		}

		private void ReadStatus() {
			printerObject.Get();
			WMITags.Get(ref printer.AveragePagesPerMinute, ref printerObject, "AveragePagesPerMinute");
			WMITags.Get(ref printer.Default, ref printerObject, "Default");
			WMITags.Get(ref printer.DetectedErrorState, ref printerObject, "DetectedErrorState");
			WMITags.Get(ref printer.Direct, ref printerObject, "Direct");
			WMITags.Get(ref printer.ExtendedDetectedErrorState, ref printerObject, "ExtendedDetectedErrorState");
			WMITags.Get(ref printer.ExtendedPrinterStatus, ref printerObject, "ExtendedPrinterStatus");
			WMITags.Get(ref printer.HorizontalResolution, ref printerObject, "HorizontalResolution");
			WMITags.Get(ref printer.Name, ref printerObject, "Name");
			WMITags.Get(ref printer.PortName, ref printerObject, "PortName");
			WMITags.Get(ref printer.PrinterStatus, ref printerObject, "PrinterStatus");
			WMITags.Get(ref printer.PrintProcessor, ref printerObject, "PrintProcessor");
			WMITags.Get(ref printer.VerticalResolution, ref printerObject, "VerticalResolution");
		}

		/// <summary>
		/// Calls one of Win32_Printer's methods, then re-reads the status. A method that fails
		/// returns a Windows error code, thrown here as a Win32Exception.
		/// </summary>
		private void InvokeMethod(string method, object[] args) {
			uint result = Convert.ToUInt32(printerObject.InvokeMethod(method, args));
			if (result != 0) throw new Win32Exception((int)result);
			ReadStatus();
		}

		public void Rename(string newName) {
			InvokeMethod("RenamePrinter", new object[] { newName });
		}

		public void PausePrinting() {
			InvokeMethod("Pause", null);
		}

		public void ResumePrinting() {
			InvokeMethod("Resume", null);
		}

		public void CancelAllJobs() {
			InvokeMethod("CancelAllJobs", null);
			Fetch();
		}

		/// <summary>
		/// Names a media type that the driver defines, from the driver's own lists of codes and
		/// names.
		/// </summary>
		public string GetMedia(uint code) {
			int count = Win32.DeviceCapabilities(printer.Name, printer.PortName, Win32.DC_MEDIATYPES, IntPtr.Zero, IntPtr.Zero);
			if (count <= 0) return "Unknown";
			IntPtr codes = Marshal.AllocHGlobal(count * 4);
			IntPtr names = Marshal.AllocHGlobal(count * 64 * 2);
			string media = "Unknown";
			Win32.DeviceCapabilities(printer.Name, printer.PortName, Win32.DC_MEDIATYPES, codes, IntPtr.Zero);
			Win32.DeviceCapabilities(printer.Name, printer.PortName, Win32.DC_MEDIATYPENAMES, names, IntPtr.Zero);
			for (int i = 0; i < count; i++) {
				// Each name takes 64 characters
				if ((uint)Marshal.ReadInt32(codes, i * 4) == code) media = Marshal.PtrToStringUni(names + i * 128);
			}
			Marshal.FreeHGlobal(codes);
			Marshal.FreeHGlobal(names);
			return media;
		}
	}
}
