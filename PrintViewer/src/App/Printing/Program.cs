/*
 * Program entry: it ends other running copies, keeps a version-and-date stamp in a registry value,
 * prepares data and log folders, then exits, shows a notice, or runs MainForm. Other processes
 * with the same name are asked to close and then killed. The stamp is read by the bool overload of
 * wrkWeekIndicator and, in desk-launch mode, rewritten by the string overload when the assembly
 * version is newer. When OsInfo reports Current differing from Expected, a trial notice based on
 * the stamp's date is shown, and an expired trial ends the program before the main window starts.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Printing
{
    static class Program
    {
        public static string DataDirectory = null;
        public static string LogDirectory = null;
        /// <summary>
        /// Left null in desk-launch mode; MainForm's Load reads Current and Expected, and MainForm
        /// only starts after Detect has run.
        /// </summary>
        public static OsInfo Session = null;
        private static readonly string REGKEY = AppStrings.VersionValueName();
        /// <summary>
        /// Assigned inside the Application.Run call, so it refers to the main window while the
        /// message loop runs.
        /// </summary>
        public static MainForm MainWindow = null;

        /// <summary>
        /// M: Program start.
        /// -----------------------------------------------------------------------------------------
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        [SecurityCritical()]
        [STAThread]
        static void Main(string[] commands)
        {
            bool wrkLogViewerMode  = false;
            bool wrkDeskLaunchMode = false;
            // Only the first argument is checked, lowercased before comparison, and both mode
            // flags are tested against it.
            if (commands.Length > 0)
            { wrkLogViewerMode  = (commands[0].ToLower() == AppStrings.ViewerCommand()); }
            if (commands.Length > 0)
            { wrkDeskLaunchMode = (commands[0].ToLower() == AppStrings.DeskCommand()); }

            System.Diagnostics.Process wrkProcess      = System.Diagnostics.Process.GetCurrentProcess();
            // The list includes this process itself, so a length above one means another copy is
            // running.
            System.Diagnostics.Process[] wrkProcessList = System.Diagnostics.Process.GetProcessesByName(wrkProcess.ProcessName);

            // At least this process and one other
            if (wrkProcessList.Length > 1)
            {
                // Try to close all other process instances
                foreach (System.Diagnostics.Process wrkProcessInst in wrkProcessList)
                {
                    if (wrkProcessInst.Id != wrkProcess.Id)
                    {
                        // CloseMainWindow only asks the other copy to close; Kill follows without
                        // waiting, and any exception from either call is ignored.
                        try { wrkProcessInst.CloseMainWindow(); }
                        catch { }
                        try { wrkProcessInst.Kill(); }
                        catch { }
                    }
                }
            }

            int wrkVersionMajor;
            int wrkVersionMinor;
            DateTime wrkWeekDate;
            RegistryKey wrkKeyObj;
            string wrkString;

            // Weekly launch indicator
            wrkWeekDate = new DateTime(0);
            wrkKeyObj = RegistrySettings.OpenMachineSettingsKey();
            // The stored value is read with a fallback default; if it cannot be parsed, the out
            // values become 0, 0 and DateTime(0).
            wrkWeekIndicator((string)wrkKeyObj.GetValue(REGKEY, AppStrings.EmptyText()), out wrkVersionMajor, out wrkVersionMinor, out wrkWeekDate);
            if (wrkDeskLaunchMode == true)
            {
                int wrkAssemblyMajor = Assembly.GetExecutingAssembly().GetName().Version.Major;
                int wrkAssemblyMinor = Assembly.GetExecutingAssembly().GetName().Version.Minor;
                // Example: a stored 2.3 against assembly 2.5 has equal majors and 3 < 5, so the
                // stamp is rewritten with today's date; a stored 3.0 against assembly 2.9 is left
                // alone.
                if( wrkVersionMajor < wrkAssemblyMajor ||
                   (wrkVersionMajor == wrkAssemblyMajor && wrkVersionMinor < wrkAssemblyMinor))
                { wrkWeekDate = DateTime.Now; wrkKeyObj.SetValue(REGKEY, wrkWeekIndicator(wrkAssemblyMajor, wrkAssemblyMinor, wrkWeekDate)); }
            }

            // Setup directories
            DataDirectory = Environment.GetEnvironmentVariable(AppStrings.TempVariable())
                            + AppStrings.PathSeparator()
                            + LocalizedResources.LoadText05()
                            + AppStrings.PathSeparator()
                            + LocalizedResources.LoadText04();
            // CreateDirectory does nothing when the folder already exists, so every start can call
            // it.
            Directory.CreateDirectory(DataDirectory);
            LogDirectory = DataDirectory + AppStrings.LogFolderName();
            Directory.CreateDirectory(LogDirectory);

            // No user interface for desk launcher
            if (wrkDeskLaunchMode == true)
            { return; }

            // Both calls must come before the first form is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Session = new OsInfo();
            Session.Detect();
            if (Session.Current != Session.Expected)
            {
             if (wrkLogViewerMode == true)
             { new WebPageForm().ShowDialog(); return; }

             // The trial is measured from the date in the registry stamp.
             TrialLicense wrkTrial = new TrialLicense(wrkWeekDate);
             bool wrkExpired = wrkTrial.IsExpired();
             wrkString = AppStrings.EmptyText();
             if (wrkExpired == true)
             { wrkString = AppStrings.TrialExpiredText(); }
             else
             {
              wrkString = AppStrings.TrialRemainingPrefix()
                          + 15.ToString()
                          + AppStrings.TrialRemainingSuffix()
                          + AppStrings.TrialReminderPrefix()
                          + 3.ToString()
                          + AppStrings.TrialReminderSuffix();
             }
             // Modal, so Main waits here until the notice is closed.
             new AboutForm(wrkString, wrkExpired, true).ShowDialog();
             if (wrkExpired == true && Session.Current != Session.Expected)
             { return; }
            }

            if (wrkLogViewerMode == false && wrkDeskLaunchMode == false)
            { Application.Run(MainWindow = new MainForm()); }
        }

        private static string wrkWeekIndicator(int wrkMajor, int wrkMinor, DateTime wrkWeekDate)
        {
            // The format strings come from AppStrings; the parser below expects them to yield two,
            // two and eight digits in that order.
            return wrkMajor.ToString(AppStrings.TwoDigitFormat())
                    + wrkMinor.ToString(AppStrings.TwoDigitFormat())
                    + wrkWeekDate.ToString(AppStrings.DateStampFormat());
        }

        private static bool wrkWeekIndicator(String wrkWeek, out int wrkMajor, out int wrkMinor, out DateTime wrkWeekDate)
        {
            try
            {
                // Fixed positions: 0-1 major, 2-3 minor, 4-7 year, 8-9 month, 10-11 day; a stamp
                // starting 0203 gives major 2 and minor 3.
                wrkMajor = Int32.Parse(wrkWeek.Substring(0, 2));
                wrkMinor = Int32.Parse(wrkWeek.Substring(2, 2));
                wrkWeekDate = new DateTime(Int32.Parse(wrkWeek.Substring(4, 4)), Int32.Parse(wrkWeek.Substring(8, 2)), Int32.Parse(wrkWeek.Substring(10, 2)));
                return true;
            }
            catch
            {
                // A short, non-numeric or impossible-date value ends up here with all outputs
                // reset, so in desk-launch mode any assembly newer than 0.0 rewrites the stamp.
                wrkMajor = 0; wrkMinor = 0; wrkWeekDate = new DateTime(0);
                return false;
            }
        }

   }
}
