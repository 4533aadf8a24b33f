/*
 * Forwards import progress to the framework's application progress event. It keeps one shared
 * event-args object whose caption and maximum the setters change, and every call raises that
 * object.
 */
using System;

namespace Common.App.Anl.ImportTool.Model
{
    public class AddProgressbar: Common.Business.Anl.ImportTool.IProgress
    {
        private Dorrinex.Framework.Base.ProgressEventArgs _eventArtgs = new Dorrinex.Framework.Base.ProgressEventArgs("", "topic", "msg", 0, 1);

        #region IProgress Members

        public void SetCaption(string caption)
        {
            // Hide zeroes MaxCount, so the maximum is saved here and restored afterwards; the new
            // caption is only raised by the next Counter call.
            int maxCount = _eventArtgs.MaxCount;
            this.Hide();
            _eventArtgs.MaxCount = maxCount;
            _eventArtgs.Message = caption;
        }

        public void SetMax(int nMax)
        {
            this.Hide();
            _eventArtgs.MaxCount = nMax;
        }

        public void Counter()
        {
            Dorrinex.Framework.Base.ApplicationFactory.Application.OnRaiseProgress(this, _eventArtgs);
        }

        public void Hide()
        {
            _eventArtgs.MaxCount = 0;
            Dorrinex.Framework.Base.ApplicationFactory.Application.OnRaiseProgress(this, _eventArtgs);
        }

        #endregion
    }
}
