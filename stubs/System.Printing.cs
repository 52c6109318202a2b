// Stand-in for the Windows print spooler: the System.Printing members that PrintViewer calls, on
// the store of SpoolStore.cs. Mono has no System.Printing.
using System.Collections.Generic;
using Stubs;

namespace System.Printing
{
    /// <summary>
    /// Only the first six values of System.Printing's PrintJobStatus, with the same numbers. Its
    /// other status bits have no name here.
    /// </summary>
    [Flags]
    public enum PrintJobStatus
    {
        None = 0,
        Paused = 1,
        Error = 2,
        Deleting = 4,
        Spooling = 8,
        Printing = 16
    }

    public class PrintServer : IDisposable
    {
        public PrintQueue GetPrintQueue(string printerName)
        {
            if (SpoolStore.Find(SpoolStore.Load(), "printer", printerName) == null)
                throw new InvalidOperationException("No print queue named " + printerName);
            return new PrintQueue(printerName);
        }

        public void Dispose()
        {
        }
    }

    public class LocalPrintServer : PrintServer
    {
    }

    public class PrintQueue : IDisposable
    {
        private string name;

        internal PrintQueue(string printerName)
        {
            name = printerName;
        }

        public PrintSystemJobInfo GetJob(int jobId)
        {
            foreach (PrintSystemJobInfo job in GetPrintJobInfoCollection())
                if (job.JobIdentifier == jobId) return job;
            throw new InvalidOperationException("No job " + jobId + " on " + name);
        }

        /// <summary>
        /// The queue's jobs in their order.
        /// </summary>
        public IEnumerable<PrintSystemJobInfo> GetPrintJobInfoCollection()
        {
            List<string[]> jobs = SpoolStore.Jobs(SpoolStore.Load(), name);
            List<PrintSystemJobInfo> infos = new List<PrintSystemJobInfo>();
            // Positions are the jobs' 1-based order in the store, not a value reported by a
            // spooler.
            for (int i = 0; i < jobs.Count; i++) infos.Add(new PrintSystemJobInfo(jobs[i], i + 1));
            return infos;
        }

        public void Dispose()
        {
        }
    }

    public class PrintSystemJobInfo : IDisposable
    {
        internal PrintSystemJobInfo(string[] job, int position)
        {
            JobIdentifier = int.Parse(job[SpoolStore.JobId]);
            JobStatus = (PrintJobStatus)int.Parse(job[SpoolStore.Status]);
            TimeJobSubmitted = SpoolStore.TimeSubmitted(job);
            PositionInPrintQueue = position;
        }

        public int JobIdentifier { get; private set; }
        public PrintJobStatus JobStatus { get; private set; }
        /// <summary>
        /// In UTC, as System.Printing gives it.
        /// </summary>
        public DateTime TimeJobSubmitted { get; private set; }
        public int PositionInPrintQueue { get; private set; }

        public void Dispose()
        {
        }
    }
}
