using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Strings;

namespace PrintViewer {
	/// <summary>
	/// Spooler reads the spool data of jobs and turns it into page files through FileConverter.
	/// </summary>
	public class Spooler {

		/// <summary>
		/// Reads the spool data of a job, up to size bytes.
		/// </summary>
		public byte[] ReadJobData(string printerName, uint jobId, uint size) {
			byte[] data = new byte[size];
			uint total = 0;
			uint read;
			byte[] buffer = new byte[65536];
			IntPtr h = Win32.OpenPrinter(printerName + ",Job " + jobId.ToString());
			try {
				while (total < size && Win32.ReadPrinter(h, buffer, (uint)Math.Min(buffer.Length, size - total), out read) && read > 0) {
					Array.Copy(buffer, 0, data, total, read);
					total += read;
				}
			} finally {
				Win32.ClosePrinter(h);
			}
			Array.Resize(ref data, (int)total);
			return data;
		}

		/// <summary>
		/// Writes the pages of a job as file_1.emf, file_2.emf and so on, and lists them in files.
		/// EMF spool data (MS-EMFSPOOL) holds each page as a whole EMF file, which FileConverter
		/// turns into a bitmap; XPS data goes through FileConverter's XPS mode; other data yields
		/// no pages.
		/// </summary>
		public void GetJobFiles(string file, string printerName, uint jobId, string dataType, uint size, ref StringCollection files) {
			files.Clear();
			byte[] data = ReadJobData(printerName, jobId, size);
			if (dataType.StartsWith("NT EMF") && data.Length >= 8 && BitConverter.ToUInt32(data, 0) == 0x00010000) {
				int page = 1;
				int offset = BitConverter.ToInt32(data, 4);
				// After the header record come records of an id, a size and that many bytes, each
				// padded to a multiple of 4 bytes
				while (offset + 8 <= data.Length) {
					uint id = BitConverter.ToUInt32(data, offset);
					int length = BitConverter.ToInt32(data, offset + 4);
					// EMRI_METAFILE, EMRI_FORM_METAFILE, EMRI_BW_METAFILE, EMRI_BW_FORM_METAFILE and
					// EMRI_METAFILE_DATA hold a page
					if (id == 1 || (id >= 9 && id <= 12)) {
						string pageFile = Path.GetTempFileName();
						using (FileStream stream = File.Create(pageFile)) stream.Write(data, offset + 8, length);
						RunFileConverter(pageFile, PageFile(file, page), StringTable.PngName());
						File.Delete(pageFile);
						page++;
					}
					offset += 8 + ((length + 3) & ~3);
				}
			} else if (dataType.StartsWith("XPS")) {
				string xpsFile = Path.GetTempFileName();
				File.WriteAllBytes(xpsFile, data);
				RunFileConverter(xpsFile, file, StringTable.XpsName());
				File.Delete(xpsFile);
			}
			for (int page = 1; File.Exists(PageFile(file, page)); page++) {
				files.Add(PageFile(file, page));
			}
		}

		private string PageFile(string file, int page) {
			return file + StringTable.PageSeparator() + page.ToString() + StringTable.PageExtension();
		}

		/// <summary>
		/// Runs FileConverter.exe, which stands beside this program, and waits for it.
		/// </summary>
		private void RunFileConverter(string input, string output, string format) {
			ProcessStartInfo start = new ProcessStartInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "FileConverter.exe"));
			start.Arguments = "\"" + StringTable.InputFlag() + input + "\" \"" + StringTable.FormatFlag() + format + "\" \"" + StringTable.OutputFlag() + output + "\"";
			start.UseShellExecute = false;
			start.CreateNoWindow = true;
			using (Process converter = Process.Start(start)) {
				converter.WaitForExit();
			}
		}
	}
}
