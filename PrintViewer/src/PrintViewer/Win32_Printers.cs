using System;
using System.Collections;
using System.Management;
using System.Windows.Forms;

namespace PrintViewer
{
	/// <summary>
	/// Holds data about the printer as read through WMI.
	/// </summary>
	internal class Win32_Printer
	{
		public ushort AveragePagesPerMinute;
		public bool Default;
		public ushort DetectedErrorState;
		public bool Direct;
		public ushort ExtendedDetectedErrorState;
		public ushort ExtendedPrinterStatus;
		public uint HorizontalResolution;
		public string Name;
		public string PortName;
		public ushort PrinterStatus;
		public string PrintProcessor;
		public uint VerticalResolution;
	}
	/// <summary>
	/// Compares two ListViewItems by the queue position of their print jobs.
	/// </summary>
	internal class ListViewComparer : IComparer
	{
		private Printer printer;
		/// <summary>
		/// The printer is stored once here, so later sorts use the printer captured at
		/// construction; the ref parameter does not keep it in step with the caller's variable.
		/// </summary>
		public ListViewComparer(ref Printer thePrinter)
		{
			printer = thePrinter;
		}
		public int Compare( object item1, object item2)
		{
			// Without a printer every pair counts as equal, so sorting leaves the relative order
			// unspecified.
			if(printer == null) return 0;
			// Each item's Tag must hold a boxed int job key, or the cast throws
			// InvalidCastException.
			PrintJob print1 = printer.GetJob((int) ((ListViewItem) item1).Tag);
			PrintJob print2 = printer.GetJob((int) ((ListViewItem) item2).Tag);

			// Lower queue positions sort first, so position 1 comes before position 3.
			if(print1.GetPosition() < print2.GetPosition())
			{
				return -1;
			}
			if(print1.GetPosition() > print2.GetPosition())
			{
				return 1;
			}
			return 0;
		}
	}
	/// <summary>
	/// Holds data about the print jobs as read through WMI.
	/// </summary>
	
	internal class Win32_PrintJob
	{
		public string DataType;
		public string ShortDocument;
		public string FullDocument;
		public uint JobId;
		public string JobStatus;
		public string Owner;
		public uint PaperLength;
		public uint PaperWidth;
		public string PaperSize;
		public string PrintProcessor;
		public uint SizeInBytes;
		public string Size;
		public uint StatusMask;
		public DateTime TimeSubmitted;
		public uint TotalPages;
		public string Orientation;
		public short Copies;
		public string Color;
		public string Quality;
		public string MediaType;
	}
}
