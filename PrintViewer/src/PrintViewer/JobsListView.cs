/*
 * A ListView that paints double-buffered and drops notify messages with code 0x14 before the base
 * handler, passing every other notify message through.
 */
using System.Windows.Forms;

namespace PrintViewer
{
    public class JobsListView : ListView
    {
        public JobsListView():base()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

             this.SetStyle(ControlStyles.EnableNotifyMessage, true);
        }

         protected override void OnNotifyMessage(Message m)
      {
         if (m.Msg != 0x14)
         {
             base.OnNotifyMessage(m);
         }
      }

    }
}
