// Stand-in for the Windows print spooler: the store that the stand-ins for System.Printing,
// System.Management and winspool.drv (winspool.c) share. The folder named by the PRINTVIEWER_SPOOL
// environment variable, else "spool" beside the program, holds index.txt, one printer or job a
// line with its fields split by tabs, and one <job id>.spl data file a job. Jobs stand in their
// queue's order. Every call reads the index afresh and every change writes it back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Stubs
{
    internal static class SpoolStore
    {
        // printer, name, port, state (ready, paused or error), pages per minute, dpi, default (1 or 0),
        // the driver's media types (code:name;code:name)
        public const int Name = 1, Port = 2, State = 3, PagesPerMinute = 4, Resolution = 5, Default = 6;
        // job, id, printer, document, owner, data type, status (JOB_STATUS_* mask), pages, submitted
        // (UTC, yyyyMMddHHmmss), then the DEVMODE's orientation, paper width and length, copies,
        // colour, quality and media type
        public const int JobId = 1, JobPrinter = 2, Status = 6, Submitted = 8;

        public static string Folder()
        {
            return Environment.GetEnvironmentVariable("PRINTVIEWER_SPOOL") ??
                Path.Combine(Path.GetDirectoryName(typeof(SpoolStore).Assembly.Location), "spool");
        }

        public static List<string[]> Load()
        {
            List<string[]> records = new List<string[]>();
            foreach (string line in File.ReadAllLines(Path.Combine(Folder(), "index.txt")))
                if (line.Length > 0) records.Add(line.Split('\t'));
            return records;
        }

        /// <summary>
        /// Writes a new index and moves it over the old one, so a reader never sees half of it.
        /// </summary>
        public static void Save(List<string[]> records)
        {
            string index = Path.Combine(Folder(), "index.txt");
            string temp = index + "." + Guid.NewGuid().ToString("N");
            File.WriteAllLines(temp, records.ConvertAll(record => string.Join("\t", record)));
            File.Replace(temp, index, null);
        }

        public static string[] Find(List<string[]> records, string kind, string name)
        {
            return records.Find(record => record[0] == kind && record[1] == name);
        }

        public static List<string[]> Jobs(List<string[]> records, string printer)
        {
            return records.FindAll(record => record[0] == "job" && record[JobPrinter] == printer);
        }

        public static void DeleteJob(List<string[]> records, string[] job)
        {
            records.Remove(job);
            File.Delete(Path.Combine(Folder(), job[JobId] + ".spl"));
        }

        /// <summary>
        /// Tabs and line breaks become spaces, as they would split the index's fields and lines.
        /// </summary>
        public static string Clean(string value)
        {
            return value.Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
        }

        public static DateTime TimeSubmitted(string[] job)
        {
            return DateTime.ParseExact(job[Submitted], "yyyyMMddHHmmss", CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }
    }
}
