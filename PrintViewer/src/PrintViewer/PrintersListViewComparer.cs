using System;
using System.Collections;
using System.Windows.Forms;

namespace PrintViewer
{
    // Printers ListView Column Comparer
    class PrintersListViewComparer : IComparer {
        /// <summary>
        /// Orders two job counts ascending; returns -1, 0 or 1.
        /// </summary>
        private int Compare (uint p1,uint p2) {
            if ( p1 < p2 ) return(-1);
            if ( p1 > p2 ) return(1);
            return(0);
        }

        private int Compare (string p1,string p2) {
            return(p1.CompareTo(p2));
        }

        // We need to pull the Job Count from the string formatted with
        // the number
        private uint GetNumJobs (string item) {
            int Position1 = item.LastIndexOf('(');
            int Position2 = item.LastIndexOf(' ');

            return(Convert.ToUInt32(item.Substring(Position1+1,Position2-Position1-1)));
        }

        public int Compare(object item1,object item2) {
            int Result = 0;
            ListViewItem list1 = (ListViewItem)item1;
            ListViewItem list2 = (ListViewItem)item2;
            // Sort item 1 sorts by name and 2 by job count. Any other value leaves the result at
            // 0, so all items compare equal.
            int Sort = Settings.GetPrinterSortItem();
            int Direction = Settings.GetPrinterSortOrder();

            // Sort by printer
            if ( Sort == ToolbarWrapper.PRINTER_SORT_BY_NAME ) Result = Compare(list1.Text,list2.Text);
            // Sort by number of jobs
            else if ( Sort == ToolbarWrapper.PRINTER_SORT_BY_JOBS ) {
                Result = Compare(GetNumJobs(list1.Text),GetNumJobs(list2.Text));
            }

            // Reverse the sort ?
            if ( Direction == ToolbarWrapper.SORT_DESCENDING ) Result *= -1;

            return(Result);
        }
    }
}
