/*
 * Shows progress on a DevExpress bar item through the IProgress interface, posting each change to
 * the parent control's UI thread with BeginInvoke so other threads may call it.
 */
namespace Common.App.Anl.ImportTool.Model
{
    using System.Windows.Forms;
    using Common.Business.Anl.ImportTool;

    using DevExpress.XtraBars;
    using DevExpress.XtraEditors.Repository;

    public class DxProgressBar : IProgress
    {

        readonly DevExpress.XtraBars.BarEditItem _barItem;
        readonly RepositoryItemProgressBar _repItem;
        readonly Control _parentControl;

        public DxProgressBar(Control parentControl, BarEditItem barEditItem, RepositoryItemProgressBar control)
        {
            _barItem = barEditItem;
            _repItem = control;
            _parentControl = parentControl;
        }

        public void SetCaption(string caption)
        {
            _parentControl.BeginInvoke((MethodInvoker)delegate { _barItem.Caption = caption; });
        }

        public void SetMax(int nMax)
        {
            _parentControl.BeginInvoke((MethodInvoker)delegate
            {
                _barItem.EditValue = 0;
                _repItem.Maximum = nMax;
            });
        }

        public void Counter()
        {

            _parentControl.BeginInvoke((MethodInvoker)delegate
           {
               // The first increment makes the item visible again, undoing an earlier Hide.
               if (_barItem.Visibility != BarItemVisibility.Always)
                   _barItem.Visibility = BarItemVisibility.Always;
               // The count lives in EditValue and is read back each time; BeginInvoke runs queued
               // delegates in order, so an earlier SetMax resets it to 0 before later increments.
               int n = System.Convert.ToInt32(_barItem.EditValue);
               n++;
               _barItem.EditValue = n;

           });

        }

        public void Hide()
        {
            // Visibility is read on the calling thread; only the change itself is posted.
            if (_barItem.Visibility != BarItemVisibility.Never)
            {
                _parentControl.BeginInvoke((MethodInvoker)delegate { _barItem.Visibility = BarItemVisibility.Never; });
            }
        }
    }
}
