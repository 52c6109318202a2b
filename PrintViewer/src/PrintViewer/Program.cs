using System;
using System.IO;
using System.Windows.Forms;

namespace PrintViewer {
	static class Program {

		/// <summary>
		/// The folder of the log file.
		/// </summary>
		public static string appDataPath;

		/// <summary>
		/// The folder of the jobs' page and thumbnail files.
		/// </summary>
		public static string jobsFolderPath;

		[STAThread]
		static void Main() {
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			appDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PrintViewer");
			jobsFolderPath = Path.Combine(appDataPath, "Jobs");
			Directory.CreateDirectory(jobsFolderPath);
			// Page files of jobs that are gone from the spooler are removed before anything loads
			PrintJob.ReconcileJobFiles();
			Application.Run(new Main());
		}
	}
}
