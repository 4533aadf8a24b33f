/*
 * Sets up the import definition page for the Torderel_GDPdU system type. Initialize checks the
 * client numbers and calls InitWorker, which builds a MultiDirectoryWorkerLoader and feeds its
 * business years and AfA variants to the two views. On the framework's C++ event, each subfolder
 * worker is saved to its own VistaDb file. RefreshSourceData deletes those files and then runs
 * InitWorker again.
 */
using Dorrinex.Framework.Base;
using Common.App.Anl.ImportTool.ImportConfiguration.BindImportLodas;
using Common.App.Anl.ImportTool.Model;
using Common.Business.Anl.ImportTool.Configuration;
using Microsoft.Practices.CompositeUI.EventBroker;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Common.App.Anl.ImportTool.ImportConfiguration.TorderelGDPdU;

internal class UebernahmeDefinitionPage : UebernahmeDefinitionPageBase
{
    /// <summary>
    /// Created by InitWorker and replaced on each refresh; null until Initialize has run.
    /// </summary>
    MultiDirectoryWorkerLoader multiDirectoryWorkerLoader;

    [Navigation(PreferredView = ViewNames.View, Uri = RootUri)]
    public UebernahmeDefinitionPage()
    {
    }

    [Navigation(PreferredView = ViewNames.View, Uri = RootUri + "#Initialize")]
    public override void Initialize(string binImportAnlPath, string externalDataPath, string configurationFile, string externeMandantenNummer, string zielMandantNr, string wirtschaftsjahreAusFibu, string fremdsystemTyp)
    {
        // The results are discarded: these calls only make Initialize throw when a number is not a
        // non-negative integer within ulong range; null converts to 0 and passes.
        Convert.ToUInt64(zielMandantNr);
        Convert.ToUInt64(externeMandantenNummer);
        // The caller's value is ignored; base.Initialize always receives "1".
        wirtschaftsjahreAusFibu = "1";

        // The system type is forced to Torderel_GDPdU, whatever fremdsystemTyp was passed in.
        base.Initialize(binImportAnlPath, externalDataPath, configurationFile, externeMandantenNummer, zielMandantNr, wirtschaftsjahreAusFibu, ((int)ImportConfigurationBase.FremdsystemTyp.Torderel_GDPdU).ToString());
        InitWorker();
    }

    void InitWorker()
    {
        base.InitWorker(ImportConfigurationBase.FremdsystemTyp.Torderel_GDPdU, _wirtschaftsjahreAusFibu);
        multiDirectoryWorkerLoader = new MultiDirectoryWorkerLoader(_worker, _externeMandantenNr, _zielMandantNr, _externalDataPath, _binImportAnlPath, _configurationFile);
        viewWirtschaftsjahre.SetWjListManual(multiDirectoryWorkerLoader.WjList);

        this.viewAfAVarianten.Init(multiDirectoryWorkerLoader.AfAVarianten.Select(variante =>
        {
            return new BindAfAVarItem(variante);
        }).ToList(),
            viewWirtschaftsjahre, _worker);
        
        RefreshMessages();
    }

    private const string RootUri = @"dorrinex-net://Common/ApplicationComponents/Anl/ImportTool/TorderelGDPdU/UebernahmeDefinitionPage";

    [EventSubscription("event://Dorrinex.Framework.Base/HandleCppEvent", ThreadOption = ThreadOption.UserInterface)]
    public override void HandleCppEvent(object sender, CppEventArgs e)
    {
        // Runs before the loop so the variant view's pending data is saved before any worker is
        // written out.
        viewAfAVarianten.SaveData();

        foreach (KeyValuePair<string, KeyValuePair<BindWirtschaftsjahr, Worker>> item in multiDirectoryWorkerLoader.CustomWjConfigurations)
        {
            Worker customworker = item.Value.Value;
            // Every subfolder worker gets the same variant list object from the loader.
            customworker.Configuration.ImportOptions.Variations = multiDirectoryWorkerLoader.AfAVarianten;

            BindWirtschaftsjahr subwj = item.Value.Key;
            string subfoldername = item.Key;

            // Clearing first leaves each worker with exactly the one business year of its
            // subfolder.
            customworker.ClearWirtschaftsjahre();
            customworker.AddWirtschaftsjahrManual(subwj);

            string customPath = System.IO.Path.Combine(_externalDataPath, subfoldername, _configurationFile);
            // For example, "config.xml" becomes "config." plus the VistaDb extension. Only the
            // extension of the file name is replaced.
            customPath = System.IO.Path.ChangeExtension(customPath, "." + Worker.VistaDbFileExtension);

            customworker.SaveConfigurationToVistaDb(customPath);
        }
    }

    protected override void RefreshSourceData()
    {
        foreach (var item in multiDirectoryWorkerLoader.CustomWjConfigurations.Keys)
        {
            // Builds the same path HandleCppEvent writes to, so each saved subfolder file is
            // removed.
            var folderPath = System.IO.Path.Combine(_externalDataPath, item, System.IO.Path.ChangeExtension(_configurationFile, "." + Worker.VistaDbFileExtension));

            try
            {
                if (System.IO.File.Exists(folderPath))
                {
                    File.Delete(folderPath);
                }
            }
            catch (Exception ex)
            {
                // A failed delete is shown to the user and the loop goes on with the next folder.
                MessageBox.Show((ex.InnerException ?? ex).ToString());
            }
        }

        // The keys above come from the old loader; InitWorker then replaces it with a new one.
        InitWorker();
    }

    protected override bool OnOptions(ref BindImportOptions importOptions)
    {
        bool useOptions = false;

        OptionsDialog dialog = new OptionsDialog(importOptions);

        // Returns true only when the dialog closes with OK; Cancel or closing the window gives
        // false.
        if (DialogResult.OK == dialog.ShowDialog())
        {
            useOptions = true;
        }
        return useOptions;
    }
}
