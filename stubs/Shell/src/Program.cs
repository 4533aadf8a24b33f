// Stand-in for the product's desktop shell: start program (see Shell.cs).
using System;
using System.Linq;
using System.Windows.Forms;

namespace Dorrinex.Shell
{
    internal static class Program
    {
        /// <summary>
        /// Shell.exe link [link ...]: opens each dorrinex-net:// link in turn, then runs until no
        /// window is left open. Exit code 1 when a link could not be opened.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Shell.Register();
            bool opened = true;
            foreach (string link in args)
                opened &= Shell.HandleLink(link);
            if (Application.OpenForms.Count > 0)
            {
                Application.Idle += (s, e) =>
                {
                    if (!Application.OpenForms.Cast<Form>().Any(f => f.Visible))
                        Application.ExitThread();
                };
                Application.Run();
            }
            return opened ? 0 : 1;
        }
    }
}
