/*
 * Wraps the winspool.drv functions for opening printers and for reading or changing jobs, with
 * managed layouts of the structures they exchange. Every OpenPrinter overload ends in
 * OpenPrinterW. The overloads that take an access value first pack it, and optionally a data type
 * and a DEVMODE, into PRINTER_DEFAULTS. GetJob uses the spooler's two-call pattern: it asks for
 * the size, fills an unmanaged buffer, copies it into JOB_INFO structures and then frees it.
 * Handles from OpenPrinter are the caller's to pass to ClosePrinter. ReadPrinter, WritePrinter,
 * StartDocPrinter, EndDocPrinter and DeviceCapabilities are exposed raw and report failure only
 * through their return values.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace PrintViewer {
	/// <summary>
	/// The winspool calls, structures and constants PrintViewer uses, with Windows' layouts and
	/// values. Wrappers that return a handle or fill a structure throw Win32Exception on failure.
	/// </summary>
	public class Win32 {

		/// <summary>
		/// This is what the access-taking OpenPrinter overloads put in
		/// PRINTER_DEFAULTS.DesiredAccess. The one-argument overload passes no defaults at all.
		/// </summary>
		public const uint PRINTER_ALL_ACCESS = 0x000F000C;
		/// <summary>
		/// GetJob's first call, made with no buffer, is expected to fail with this code. Any other
		/// error is thrown.
		/// </summary>
		private const int ERROR_INSUFFICIENT_BUFFER = 122;
		/// <summary>
		/// These are capability indexes for DeviceCapabilities. With a null pOutput the call
		/// returns how many entries the driver has, so the caller can size the buffer.
		/// </summary>
		public const ushort DC_MEDIATYPENAMES = 34;
		public const ushort DC_MEDIATYPES = 35;

		/// <summary>
		/// The short base type keeps the two-byte size of DEVMODE's dmOrientation field, so this
		/// enum can be marshalled in place.
		/// </summary>
		public enum DM_ORIENTATION : short {
			DMORIENT_PORTRAIT = 1,
			DMORIENT_LANDSCAPE = 2
		}

		public enum DM_COLOR : short {
			DMCOLOR_MONOCHROME = 1,
			DMCOLOR_COLOR = 2
		}

		/// <summary>
		/// Named print qualities; a positive dmPrintQuality is a resolution in dots per inch.
		/// </summary>
		public enum DMRES : short {
			DRAFT = -1,
			LOW = -2,
			MEDIUM = -3,
			HIGH = -4
		}

		/// <summary>
		/// Standard media types; codes from 256 up are the driver's own.
		/// </summary>
		public enum DM_MEDIATYPE : uint {
			DMMEDIA_STANDARD = 1,
			DMMEDIA_TRANSPARENCY = 2,
			DMMEDIA_GLOSSY = 3
		}

		/// <summary>
		/// This is a mask. Status can hold both bits, and other JOB_STATUS bits that have no name
		/// here, so test it with &amp; rather than ==.
		/// </summary>
		[Flags]
		public enum PrintJobStatus : uint {
			JOB_STATUS_PAUSED = 0x1,
			JOB_STATUS_ERROR = 0x2
		}

		/// <summary>
		/// SetJob(hPrinter, jobId, command) passes these at level 0.
		/// </summary>
		public enum JOBCONTROL : uint {
			JOB_CONTROL_PAUSE = 1,
			JOB_CONTROL_RESUME = 2,
			JOB_CONTROL_DELETE = 5
		}

		/// <summary>
		/// The field order and widths must match DEVMODEW exactly, because PtrToStructure and
		/// StructureToPtr work by offset. The Unicode charset makes each 32-character name 64
		/// bytes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct DEVMODE {
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string dmDeviceName;
			public ushort dmSpecVersion;
			public ushort dmDriverVersion;
			public ushort dmSize;
			public ushort dmDriverExtra;
			public uint dmFields;
			public DM_ORIENTATION dmOrientation;
			public short dmPaperSize;
			public short dmPaperLength;
			public short dmPaperWidth;
			public short dmScale;
			public short dmCopies;
			public short dmDefaultSource;
			public short dmPrintQuality;
			public DM_COLOR dmColor;
			public short dmDuplex;
			public short dmYResolution;
			public short dmTTOption;
			public short dmCollate;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string dmFormName;
			public ushort dmLogPixels;
			public uint dmBitsPerPel;
			public uint dmPelsWidth;
			public uint dmPelsHeight;
			/// <summary>
			/// This slot is shared in Windows with dmDisplayFlags, and it is read here as dmNup.
			/// </summary>
			public uint dmNup;
			public uint dmDisplayFrequency;
			public uint dmICMMethod;
			public uint dmICMIntent;
			public uint dmMediaType;
			public uint dmDitherType;
			public uint dmReserved1;
			public uint dmReserved2;
			public uint dmPanningWidth;
			public uint dmPanningHeight;
		}

		/// <summary>
		/// Eight 16-bit fields. JOB_INFO's Submitted comes from the spooler in UTC.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct SYSTEMTIME {
			public ushort wYear;
			public ushort wMonth;
			public ushort wDayOfWeek;
			public ushort wDay;
			public ushort wHour;
			public ushort wMinute;
			public ushort wSecond;
			public ushort wMilliseconds;
		}

		/// <summary>
		/// The string fields are pointers in the unmanaged buffer. PtrToStructure copies them into
		/// managed strings, which is what lets GetJob free the buffer right after.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct JOB_INFO_1 {
			public uint JobId;
			public string pPrinterName;
			public string pMachineName;
			public string pUserName;
			public string pDocument;
			public string pDatatype;
			public string pStatus;
			public uint Status;
			public uint Priority;
			public uint Position;
			public uint TotalPages;
			public uint PagesPrinted;
			public SYSTEMTIME Submitted;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct JOB_INFO_2 {
			public uint JobId;
			public string pPrinterName;
			public string pMachineName;
			public string pUserName;
			public string pDocument;
			public string pNotifyName;
			public string pDatatype;
			public string pPrintProcessor;
			public string pParameters;
			public string pDriverName;
			/// <summary>
			/// GetJob copies the DEVMODE this points to before it frees the job buffer. Once the
			/// buffer is freed, the pointer must not be followed.
			/// </summary>
			public IntPtr pDevMode;
			public string pStatus;
			public IntPtr pSecurityDescriptor;
			public uint Status;
			public uint Priority;
			public uint Position;
			public uint StartTime;
			public uint UntilTime;
			public uint TotalPages;
			public uint Size;
			public SYSTEMTIME Submitted;
			public uint Time;
			public uint PagesPrinted;
		}

		/// <summary>
		/// This is used with StartDocPrinter at level 1. pDatatype names the format of the data
		/// written next, such as the NT EMF 1.008 type the job tests show.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct DOC_INFO_1 {
			public string pDocName;
			public string pOutputFile;
			public string pDatatype;
		}

		/// <summary>
		/// Zeroed fields leave the printer's own data type and DEVMODE in force. Only the
		/// OpenPrinter wrappers build this.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct PRINTER_DEFAULTS {
			public string pDatatype;
			public IntPtr pDevMode;
			public uint DesiredAccess;
		}

		/// <summary>
		/// Two overloads bind the same entry point, one passing NULL defaults and one passing a
		/// PRINTER_DEFAULTS by reference.
		/// </summary>
		[DllImport("winspool.drv", EntryPoint = "OpenPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern bool OpenPrinterW(string pPrinterName, out IntPtr phPrinter, IntPtr pDefault);

		[DllImport("winspool.drv", EntryPoint = "OpenPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern bool OpenPrinterW(string pPrinterName, out IntPtr phPrinter, ref PRINTER_DEFAULTS pDefault);

		/// <summary>
		/// This is not wrapped, so failure comes back as false rather than an exception. Every
		/// handle from OpenPrinter must reach it.
		/// </summary>
		[DllImport("winspool.drv", SetLastError = true)]
		public static extern bool ClosePrinter(IntPtr hPrinter);

		[DllImport("winspool.drv", EntryPoint = "GetJobW", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern bool GetJobW(IntPtr hPrinter, uint JobId, uint Level, IntPtr pJob, uint cbBuf, out uint pcbNeeded);

		[DllImport("winspool.drv", EntryPoint = "SetJobW", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern bool SetJobW(IntPtr hPrinter, uint JobId, uint Level, IntPtr pJob, uint Command);

		/// <summary>
		/// The level-1 form, which lets SetJob(hPrinter, jobId, ref info) pass a JOB_INFO_1 without
		/// manual marshalling.
		/// </summary>
		[DllImport("winspool.drv", EntryPoint = "SetJobW", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern bool SetJobW(IntPtr hPrinter, uint JobId, uint Level, ref JOB_INFO_1 pJob, uint Command);

		[DllImport("winspool.drv", SetLastError = true)]
		public static extern bool ReadPrinter(IntPtr hPrinter, byte[] pBuf, uint cbBuf, out uint pNoBytesRead);

		/// <summary>
		/// This returns the new job's id, or 0 on failure, and it does not throw.
		/// </summary>
		[DllImport("winspool.drv", EntryPoint = "StartDocPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern uint StartDocPrinter(IntPtr hPrinter, uint Level, ref DOC_INFO_1 pDocInfo);

		/// <summary>
		/// pcWritten can be less than cbBuf, so a caller that writes a whole buffer must check it.
		/// </summary>
		[DllImport("winspool.drv", SetLastError = true)]
		public static extern bool WritePrinter(IntPtr hPrinter, byte[] pBuf, uint cbBuf, out uint pcWritten);

		[DllImport("winspool.drv", SetLastError = true)]
		public static extern bool EndDocPrinter(IntPtr hPrinter);

		/// <summary>
		/// This returns a count, or -1 on error. It is not wrapped.
		/// </summary>
		[DllImport("winspool.drv", EntryPoint = "DeviceCapabilitiesW", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern int DeviceCapabilities(string pDevice, string pPort, ushort fwCapability, IntPtr pOutput, IntPtr pDevMode);

		public static IntPtr OpenPrinter(string printerName) {
			IntPtr hPrinter;
			if (!OpenPrinterW(printerName, out hPrinter, IntPtr.Zero)) throw new Win32Exception();
			return hPrinter;
		}

		/// <summary>
		/// Only the access is set. Data type and DEVMODE stay null, so the printer's defaults
		/// apply.
		/// </summary>
		public static IntPtr OpenPrinter(string printerName, uint access) {
			PRINTER_DEFAULTS defaults = new PRINTER_DEFAULTS();
			defaults.DesiredAccess = access;
			return OpenPrinter(printerName, ref defaults);
		}

		/// <summary>
		/// Opens a printer whose new documents get this data type and DEVMODE.
		/// </summary>
		public static IntPtr OpenPrinter(string printerName, uint access, string dataType, ref DEVMODE devMode) {
			PRINTER_DEFAULTS defaults = new PRINTER_DEFAULTS();
			defaults.DesiredAccess = access;
			defaults.pDatatype = dataType;
			// The DEVMODE is copied into unmanaged memory for PRINTER_DEFAULTS. The fDeleteOld
			// argument is false because freshly allocated memory holds no old structure to
			// release. The finally frees it even when OpenPrinterW fails and Win32Exception is
			// thrown.
			defaults.pDevMode = Marshal.AllocHGlobal(Marshal.SizeOf(devMode));
			Marshal.StructureToPtr(devMode, defaults.pDevMode, false);
			try {
				return OpenPrinter(printerName, ref defaults);
			} finally {
				Marshal.FreeHGlobal(defaults.pDevMode);
			}
		}

		private static IntPtr OpenPrinter(string printerName, ref PRINTER_DEFAULTS defaults) {
			IntPtr hPrinter;
			if (!OpenPrinterW(printerName, out hPrinter, ref defaults)) throw new Win32Exception();
			return hPrinter;
		}

		/// <summary>
		/// Reads a job at the given level into a buffer that the caller frees.
		/// </summary>
		private static IntPtr GetJob(IntPtr hPrinter, uint jobId, uint level) {
			uint needed;
			// The size query. Succeeding with a zero-sized buffer is not expected, so only
			// ERROR_INSUFFICIENT_BUFFER lets it continue. For example, if the job takes 1,024
			// bytes, needed becomes 1024, the error is 122, and 1,024 bytes are allocated. For a
			// missing job, the first call's error is thrown instead.
			GetJobW(hPrinter, jobId, level, IntPtr.Zero, 0, out needed);
			int error = Marshal.GetLastWin32Error();
			if (error != ERROR_INSUFFICIENT_BUFFER) throw new Win32Exception(error);
			IntPtr buffer = Marshal.AllocHGlobal((int)needed);
			// On failure the error is read first, then the buffer is freed before throwing, so a
			// failed fill leaks nothing.
			if (!GetJobW(hPrinter, jobId, level, buffer, needed, out needed)) {
				error = Marshal.GetLastWin32Error();
				Marshal.FreeHGlobal(buffer);
				throw new Win32Exception(error);
			}
			return buffer;
		}

		/// <summary>
		/// Level 2. devMode is left as the caller passed it when the job has no DEVMODE, that is,
		/// when pDevMode is zero.
		/// </summary>
		public static void GetJob(IntPtr hPrinter, uint jobId, ref JOB_INFO_2 info, ref DEVMODE devMode) {
			IntPtr buffer = GetJob(hPrinter, jobId, 2);
			info = (JOB_INFO_2)Marshal.PtrToStructure(buffer, typeof(JOB_INFO_2));
			if (info.pDevMode != IntPtr.Zero) devMode = (DEVMODE)Marshal.PtrToStructure(info.pDevMode, typeof(DEVMODE));
			Marshal.FreeHGlobal(buffer);
		}

		public static void GetJob(IntPtr hPrinter, uint jobId, ref JOB_INFO_1 info) {
			IntPtr buffer = GetJob(hPrinter, jobId, 1);
			info = (JOB_INFO_1)Marshal.PtrToStructure(buffer, typeof(JOB_INFO_1));
			Marshal.FreeHGlobal(buffer);
		}

		/// <summary>
		/// Level 0 with no structure applies only the command, such as a JOBCONTROL value.
		/// </summary>
		public static void SetJob(IntPtr hPrinter, uint jobId, uint command) {
			if (!SetJobW(hPrinter, jobId, 0, IntPtr.Zero, command)) throw new Win32Exception();
		}

		/// <summary>
		/// Command 0 with level 1 applies the fields of info to the job instead of running a
		/// command.
		/// </summary>
		public static void SetJob(IntPtr hPrinter, uint jobId, ref JOB_INFO_1 info) {
			if (!SetJobW(hPrinter, jobId, 1, ref info, 0)) throw new Win32Exception();
		}
	}
}
