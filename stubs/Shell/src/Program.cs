// Stand-in for the product's desktop shell: start program (see Shell.cs).
using System;
using System.Linq;
using System.Windows.Forms;

namespace Dorrinex.Shell
{
    internal static class Program
    {
        /// <summary>
        /// Dorrinex.Shell.exe [--mandant=N] [--dataset=GUID=FILE] link [link ...]: sets the current client, registers the DataSet
        /// of an XML file (with its schema) as the named object GUID, opens each dorrinex-net:// link in turn, then runs until no
        /// window is left open. Exit code 1 when a link could not be opened.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Shell.Register();
            bool opened = true;
            foreach (string link in args)
                if (link.StartsWith("--mandant=", StringComparison.Ordinal))
                    Dorrinex.Business.Global.Base.MandantFactory.CurrentMandantNr = uint.Parse(link.Substring("--mandant=".Length));
                else if (link.StartsWith("--dataset=", StringComparison.Ordinal))
                    RegisterDataSet(link.Substring("--dataset=".Length));
                else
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

        /// <summary>A DataSet the host hands to a view by its Guid (Application.GetNamedObject).</summary>
        private static void RegisterDataSet(string argument)
        {
            string[] parts = argument.Split(new[] { '=' }, 2);
            var dataSet = new System.Data.DataSet();
            dataSet.ReadXml(parts[1], System.Data.XmlReadMode.ReadSchema);
            Dorrinex.Framework.Base.ApplicationFactory.Application.AddNamedObject(new Guid(parts[0]), dataSet);
        }
    }
}
