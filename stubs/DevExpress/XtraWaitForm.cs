// Stand-in for the DevExpress wait indicators the authorisation manager (009) uses: the progress panel shown
// over the view while a VDB action runs (a label with its caption) and the splash-screen manager's wait-form
// caption (no wait form is shown here, the caption is kept).
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraWaitForm
{
    public class ProgressPanel : Label
    {
        public ProgressPanel()
        {
            AutoSize = false;
            TextAlign = ContentAlignment.MiddleCenter;
            BorderStyle = BorderStyle.FixedSingle;
            Size = new Size(246, 66);
        }

        public string Caption
        {
            get => Text;
            set => Text = value;
        }

        public string Description { get; set; }
    }
}

namespace DevExpress.XtraSplashScreen
{
    public class SplashScreenManager
    {
        public static SplashScreenManager Default { get; } = new SplashScreenManager();

        public string WaitFormCaption { get; private set; }

        public void SetWaitFormCaption(string caption) => WaitFormCaption = caption;
    }
}
