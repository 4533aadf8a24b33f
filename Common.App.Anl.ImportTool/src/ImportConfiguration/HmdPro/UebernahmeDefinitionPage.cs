/*
 * Defines the HMD import configuration page, which is reached through navigation URIs and shown in
 * the content view. Initialize passes its arguments on to the base page but replaces the
 * fiscal-year flag with "false" and adds "3" as the last argument. Cpp events come in on the UI
 * thread and are handled by the base class. OnOptions opens OptionsDialog on the caller's options
 * object and reports whether the user pressed OK.
 */
using Dorrinex.Diagnostics;
using Dorrinex.Framework.Base;
using Common.App.Anl.ImportTool.Model;
using Common.App.Anl.ImportTool.ImportConfiguration;
using Microsoft.Practices.CompositeUI.EventBroker;
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;


namespace Common.App.Anl.ImportTool.ImportConfiguration.HmdPro
{
    internal partial class UebernahmeDefinitionPage : UebernahmeDefinitionPageBase
    {
        #region Constants

        /// <summary>
        /// Used as the navigation URI of the constructor; Initialize appends "#Initialize" to it.
        /// </summary>
        private const string RootUri = "dorrinex-net://Common/ApplicationComponents/Anl/ImportTool/HmdPro/UebernahmeDefinitionPage";
        #endregion // Constants

        #region Constructor

        #region UebernahmeDefinitionPage()
        [Navigation(Uri = RootUri, PreferredView = ViewNames.ContentView)]
        public UebernahmeDefinitionPage() : base()
        {
        } // UebernahmeDefinitionPage()
        #endregion // UebernahmeDefinitionPage()
        #endregion
        #region Methods

        #region Initialize

        [Navigation(Uri = RootUri + "#Initialize", PreferredView = ViewNames.ContentView)]
        public void Initialize(string binImportAnlPath, string externalDataPath, string configurationFile, string externeMandantenNummer, string zielMandantenNr, string wirtschaftsjahreAusFibu)
        {
            // Whatever the caller passes is thrown away, so the base page always receives "false"
            // here.
            wirtschaftsjahreAusFibu = "false";
            // 3.ToString() yields the string "3", passed as the base Initialize's final argument.
            base.Initialize(binImportAnlPath, externalDataPath, configurationFile, externeMandantenNummer, zielMandantenNr, wirtschaftsjahreAusFibu, 3.ToString());
        }

        #endregion Initialize

        #region events

        /// <summary>
        /// The attribute subscribes this override to the event broker topic and delivers the event
        /// on the UI thread; the handling itself stays in the base.
        /// </summary>
        [EventSubscription("event://Dorrinex.Framework.Base/HandleCppEvent", ThreadOption.UserInterface)]
        public override void HandleCppEvent(object sender, CppEventArgs e)
        {
            base.HandleCppEvent(sender, e);
        }

        #endregion events

        #region Options

        #region OnOptions()
        protected override bool OnOptions(ref BindImportOptions importOptions)
        {
            bool result = false;
            // Building the dialog sets WirtschaftsjahreAusDorrinexFibu to true on importOptions,
            // whatever the user then chooses.
            OptionsDialog dlg = new OptionsDialog(importOptions);
            // Only btnOk sets DialogResult.OK. Cancel or closing the window gives false, but the
            // bound edits have already been written into importOptions.
            if (DialogResult.OK == dlg.ShowDialog())
            {
                result = true;
            }

            return result;
        }
        #endregion

        #endregion Options

        #endregion Methods
    } // class UebernahmeDefinitionPage
} // namespace Common.App.Anl.ImportTool.ImportConfiguration.HmdPro
