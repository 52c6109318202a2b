/*
 * Orders the items of a Windows Forms ListView of print jobs. Each item's Tag holds a job index,
 * so both jobs are looked up in the printer and compared by the field chosen in the toolbar's sort
 * setting. The result is reversed when the order is descending.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace PrintViewer
{
    class JobsListViewComparer : IComparer
    {
        Printer printer;
        int sortItem;
        int sortOrder;

        public JobsListViewComparer(ref Printer thePrinter, int SortItem, int SortOrder)
        {
            printer = thePrinter;
            sortItem = SortItem;
            sortOrder = SortOrder;
        }

        /// <summary>
        /// Returns -1, 1 or 0 from direct comparisons; subtracting two uint values would wrap
        /// around instead of going negative.
        /// </summary>
        int Compare(uint p1, uint p2) {
            if (p1 < p2) return -1;
            if (p1 > p2) return 1;
            return 0;
        }

        int Compare(string p1, string p2)
        {
            return p1.CompareTo(p2);
        }

        int Compare(DateTime p1, DateTime p2)
        {
            return p1.CompareTo(p2);
        }

        public int Compare(object item1, object item2)
        {
            // With no printer every pair compares equal, so the sort leaves the items as they are.
            if (printer == null) return 0;

            ListViewItem temp1 = (ListViewItem)item1;
            ListViewItem temp2 = (ListViewItem)item2;

            // The Tag is a job index, not a list position, so the lookup still finds the right job
            // after earlier sorts have moved items.
            PrintJob job1 = printer.GetJob((int)temp1.Tag);
            PrintJob job2 = printer.GetJob((int)temp2.Tag);

            // A sortItem that matches none of the four toolbar constants leaves result at 0, so
            // all items compare equal.
            int result = 0;
            if (sortItem == ToolbarWrapper.JOBS_SORT_BY_QUEUE)
                result=Compare(job1.GetPosition(), job2.GetPosition());
            else if (sortItem == ToolbarWrapper.JOBS_SORT_BY_NAME)
                result = Compare(job1.GetDocument(), job2.GetDocument());
            else if (sortItem == ToolbarWrapper.JOBS_SORT_BY_SIZE)
                result = Compare(job1.GetSizeBytes(), job2.GetSizeBytes());
            else if (sortItem == ToolbarWrapper.JOBS_SORT_BY_DATE)
                result = Compare(job1.GetDateTimeSubmitted(), job2.GetDateTimeSubmitted());

            // Descending negates the ascending result; any other value leaves the order ascending.
            if (sortOrder == ToolbarWrapper.SORT_DESCENDING)
                result *= -1;

            return result;
        }
    }
}
