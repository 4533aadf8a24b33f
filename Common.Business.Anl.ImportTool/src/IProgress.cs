/*
 * Receives progress updates: a caption, a maximum, counter steps, and hiding the display.
 */
using System;

namespace Common.Business.Anl.ImportTool
{
    public interface IProgress
    {
        void SetCaption(string caption);
        void SetMax(int nMax);
        void Counter();
        void Hide();
    }
}
