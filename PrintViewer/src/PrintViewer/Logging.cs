/*
 * Appends timestamped lines to a log file in the application data folder; each Put overload builds
 * one message and hands it to Write, which holds a lock so concurrent writers never interleave
 * lines.
 */
using System;
using System.IO;
using System.ComponentModel;

namespace PrintViewer {
	class Logging {

		private static object logLock = new object();
		private const string logFile = "PrintViewer.txt";
		private static string logFilePath = "";

		public static void Put(string method, Win32Exception ex) {
			Write(method + " - " + ex.Message + ", err: " + ex.NativeErrorCode.ToString());
		}

		public static void Put(string method, Exception ex) {
			Write(method + " - " + ex.Message);
		}

		public static void Put(string msg) {
			Write(msg);
		}

		/// <summary>
		/// Write an entry to the app data path
		/// </summary>
		/// <param name="msg"></param>
		private static void Write(string msg) {
			lock (logLock) {
				DateTime now = DateTime.Now;
				// The path is built once, on the first write, so Program.appDataPath must be set
				// before anything logs.
				if (logFilePath == "") logFilePath = Program.appDataPath + Path.DirectorySeparatorChar + logFile;
				StreamWriter sw = new StreamWriter(logFilePath, true);
				sw.Write(now.ToString("g"));
				sw.Write("\t");
				sw.WriteLine(msg);
				sw.Close();
			}
		}

	}
}
