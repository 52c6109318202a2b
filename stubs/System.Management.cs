// Stand-in for the Windows print spooler: the System.Management (WMI) members that PrintViewer
// calls, for the classes Win32_Printer and Win32_PrintJob, on the store of SpoolStore.cs. Mono's
// System.Management throws NotImplementedException.
using System.Collections;
using System.Collections.Generic;
using Stubs;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        private string className;

        /// <summary>
        /// Takes the class from a WQL query such as "SELECT JobId,TimeSubmitted FROM Win32_PrintJob".
        /// </summary>
        public ManagementObjectSearcher(string queryString)
        {
            string[] words = queryString.Split(' ');
            // Only the class after FROM is used. A property list or a WHERE clause is ignored, so
            // every object of the class comes back with all its properties, whereas WMI filters
            // rows by WHERE.
            className = words[Array.FindIndex(words, word => word.ToUpper() == "FROM") + 1];
        }

        public ManagementObjectCollection Get()
        {
            List<ManagementObject> found = new List<ManagementObject>();
            foreach (string[] record in SpoolStore.Load())
                if (record[0] == ManagementObject.Kind(className)) found.Add(new ManagementObject(className, record[1]));
            return new ManagementObjectCollection(found);
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> found)
        {
            objects = found;
        }

        public int Count { get { return objects.Count; } }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    /// <summary>
    /// A snapshot of one printer or job, read again by Get.
    /// </summary>
    public class ManagementObject
    {
        private string className;
        private string key;
        private Dictionary<string, object> properties = new Dictionary<string, object>();

        internal ManagementObject(string theClassName, string theKey)
        {
            className = theClassName;
            key = theKey;
            Get();
        }

        internal static string Kind(string className)
        {
            return className == "Win32_Printer" ? "printer" : className == "Win32_PrintJob" ? "job" : null;
        }

        public object this[string propertyName]
        {
            // An unknown property name throws KeyNotFoundException here. System.Management throws
            // ManagementException instead.
            get { return properties[propertyName]; }
        }

        public void Get()
        {
            string[] record = SpoolStore.Find(SpoolStore.Load(), Kind(className), key);
            // A missing object throws InvalidOperationException here, where System.Management
            // throws ManagementException.
            if (record == null) throw new InvalidOperationException("Not found: " + className + " " + key);
            properties.Clear();
            if (record[0] == "job") {
                DateTime submitted = SpoolStore.TimeSubmitted(record).ToLocalTime();
                int offset = (int)TimeZone.CurrentTimeZone.GetUtcOffset(submitted).TotalMinutes;
                properties["JobId"] = uint.Parse(record[SpoolStore.JobId]);
                // CIM datetime in local time, e.g. 20081206205310.553625-240
                properties["TimeSubmitted"] = submitted.ToString("yyyyMMddHHmmss.ffffff") + (offset < 0 ? "-" : "+") + Math.Abs(offset).ToString("000");
                return;
            }
            string state = record[SpoolStore.State];
            properties["Name"] = record[SpoolStore.Name];
            properties["PortName"] = record[SpoolStore.Port];
            properties["Default"] = record[SpoolStore.Default] == "1";
            properties["Direct"] = false;
            // PrinterStatus 3 is idle and 1 other; ExtendedPrinterStatus 8 is paused and 9 error;
            // DetectedErrorState 2 is no error and 1 other
            properties["PrinterStatus"] = (ushort)(state == "ready" ? 3 : 1);
            properties["ExtendedPrinterStatus"] = (ushort)(state == "paused" ? 8 : state == "error" ? 9 : 3);
            properties["DetectedErrorState"] = (ushort)(state == "error" ? 1 : 2);
            properties["ExtendedDetectedErrorState"] = (ushort)0;
            properties["HorizontalResolution"] = properties["VerticalResolution"] = uint.Parse(record[SpoolStore.Resolution]);
            properties["AveragePagesPerMinute"] = ushort.Parse(record[SpoolStore.PagesPerMinute]);
            properties["PrintProcessor"] = "winprint";
        }

        /// <summary>
        /// Win32_Printer's Pause, Resume, CancelAllJobs and RenamePrinter; returns 0 on success
        /// and else the Windows error code.
        /// </summary>
        public object InvokeMethod(string methodName, object[] args)
        {
            List<string[]> records = SpoolStore.Load();
            string[] printer = SpoolStore.Find(records, "printer", key);
            if (printer == null || className != "Win32_Printer") return 1801u;
            if (methodName == "Pause") printer[SpoolStore.State] = "paused";
            else if (methodName == "Resume") printer[SpoolStore.State] = "ready";
            else if (methodName == "CancelAllJobs") {
                foreach (string[] job in SpoolStore.Jobs(records, key)) SpoolStore.DeleteJob(records, job);
            } else if (methodName == "RenamePrinter") {
                string newName = SpoolStore.Clean((string)args[0]);
                foreach (string[] job in SpoolStore.Jobs(records, key)) job[SpoolStore.JobPrinter] = newName;
                printer[SpoolStore.Name] = key = newName;
            } else {
                // An unknown method name throws NotSupportedException here, where
                // System.Management throws ManagementException.
                throw new NotSupportedException(className + "." + methodName);
            }
            SpoolStore.Save(records);
            return 0u;
        }
    }
}
