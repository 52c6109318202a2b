/*
 * Four batch jobs each run one loop over a set of report items, one step at a time, and stop early
 * when m_Cancel is set. Each step's success is ANDed into MSG_OK, so once a step fails, the job
 * stays failed. isThreadRunning gets the index after each step, and ThreadDone is called once
 * after the loop. Each constructor passes its step count to BatchJob.
 */
using System;
using System.Drawing.Imaging;
using a;
using System.Windows.Forms;
using System.Drawing.Printing;


namespace App.Batching
{
	public class QueryJob : BatchJob
	{
		private Item[] m_Reports;
		private ItemSource m_O;
		private ItemSource m_P;
		private int m_FileFormat;
		private bool m_bImageOnly;

		/// <summary>
		/// The base gets reps.Length as its step count, so null entries still count as steps.
		/// </summary>
		public QueryJob(ref ItemSource p, ref ItemSource o, ref Item[] reps, int fileFormat, bool bImageOnly):base(reps.Length, a.cd.bmi())
		{
		
			m_Reports = reps;
			m_O = o;
			m_P = p;
			
			m_FileFormat = fileFormat;
			m_bImageOnly = bImageOnly;
		}

		protected override void Run()
		{
			for (int I = 0; I < m_Reports.Length; I++)
			{
				if (m_Cancel)
					break;

				try
				{
					if (m_Reports[I] != null)
					{
						// A report counts as a success only when GenReport returns a non-empty
						// collection.
						MSG_OK &= m_O.GenReport(ref m_P, ref m_Reports[I], m_FileFormat, m_bImageOnly, a.cd.bmj()).Count > 0;
					}
				}
				catch (Exception E)
				{
					// A thrown report is logged and fails the job, but the loop goes on with the
					// next report.
					Log.ex_Catch(a.cd.bmk() + m_P.GetFileName() + a.cd.bml() + m_O.GetFileName(), E);
					MSG_OK = false;
				}

				// This is reached for null, failed and thrown entries alike, so progress advances
				// once per index.
				isThreadRunning(I);
			} // for report

			ThreadDone();
		}
	}
    public class IndexedFilterJob : BatchJob
    {
        private ItemSource m_Report;
        private int[] m_repIndexs;
        private Matcher m_exportOptions;

        public IndexedFilterJob(ref ItemSource p, int[] repIndexs, ref Matcher exportOptions) : base(repIndexs.Length, a.cd.bmm())
        {

            m_Report = p;
            m_repIndexs = repIndexs;
            m_exportOptions = exportOptions;
        }

        protected override void Run()
        {
            for (int i = 0; i < m_repIndexs.Length; i++)
            {
                if (m_Cancel)
                    break;

                // The loop index selects a position in m_repIndexs, and the value stored there is
                // what gets passed to GetReport. For example, {4, 9} exports report 4 and then
                // report 9.
                Item rep = m_Report.GetReport(m_repIndexs[i]);
                MSG_OK &= m_exportOptions.ExportProcess(rep);
                isThreadRunning(i);

            }
            ThreadDone();
        }
    }

    public class FilterJob : BatchJob
    {
        private ItemSource m_Report;
        private Matcher m_exportOptions;

        public FilterJob(ref ItemSource p, ref Matcher exportOptions) : base(p.EnableReportSize(), a.cd.bmm())
        {

            m_Report = p;
            m_exportOptions = exportOptions;
        }

        protected override void Run()
        {
            // Reports 0 to EnableReportSize() - 1 are exported in order.
            for (int i = 0; i < m_Report.EnableReportSize(); i++)
            {
                if (m_Cancel)
                    break;

                Item rep = m_Report.GetReport(i);
                MSG_OK &= m_exportOptions.ExportProcess(rep);
                isThreadRunning(i);
            }
            ThreadDone();
        }
    }
    
	
	public class CheckJob : BatchJob
	{
		private int m_Count;
		private ItemSource m_Report;
		private Validator m_PrintForms;

		public CheckJob(ref ItemSource report, ref Validator printForms, int count) : base(count, a.cd.bmn())
		{

			m_Count = count;
			m_Report = report;
			m_PrintForms = printForms;
		}

		protected override void Run()
		{
			for (int i = 0; i < m_Count; i++)
			{
				if (m_Cancel)
					break;

				// The same report is printed once per pass, count times in all; one failed pass
				// fails the job.
				MSG_OK &= m_PrintForms.PrintRpt(m_Report);
				isThreadRunning(i);

			}
			ThreadDone();
		}
	}
}
