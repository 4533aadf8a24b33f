/*
 * Shows an import validation report as tabs, one grid per category: assets with differences,
 * assets found on only one side, master-data differences, and assets without differences. Init
 * stores the worker and converter and calls RefreshGrids. RefreshGrids reads every category from
 * report 0 of the worker, fills the grids and hides each tab whose category is empty. Selection
 * changes in three of the grids are forwarded through one event, and GetImportWgSelection reads
 * the Import flags back from the lines kept by the last refresh. Init must run before RefreshGrids
 * or HideStammDatenDiffLines, because both dereference _worker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Common.App.Anl.ImportTool.Model;

namespace Common.App.Anl.ImportTool.ProjektdatenImport
{
    public partial class PruefProgrammPages : DevExpress.XtraEditors.XtraUserControl
    {
        private Worker _worker;
        private Common.Business.Anl.ImportTool.Convert.VistaDBConverter _converter;
        /// <summary>
        /// Asset lines from the last RefreshGrids: differences, GetWgsTooMuch(true) lines and equal
        /// lines. GetWgsTooMuch(false) lines and master-data lines are not included. It stays null
        /// until the first refresh.
        /// </summary>
        private List<BindValidationLine> wgValidationLineList;
        /// <summary>
        /// Read only in RefreshGrids, so a change takes effect at the next refresh.
        /// </summary>
        public bool ShowEqualWgs { get; set; }

        public delegate void ImportSelectionChangedDelegate();

        public event ImportSelectionChangedDelegate OnImportSelectionChanged;

        /// <summary>
        /// gibt an, ob die Spalte, in der zum Übernahmen (Importieren) angeklickt werden kann, sichtbar ist.
        /// </summary>
        public bool IsImportSelectionColumnVisible { get => pruefProtokollWgEqualGrid.IsImportSelectionColumnVisible
                || pruefProtokollDifferenzen.IsImportSelectionColumnVisible
                || pruefProtokollWgMissingGrid.IsImportSelectionColumnVisible; 
                // Sets only these three grids. The surplus grid's column is switched off
                // separately in RefreshGrids, and the master-data grid is never touched here. The
                // getter is true as soon as any one of the three shows the column.
                set
            {
                pruefProtokollWgEqualGrid.IsImportSelectionColumnVisible = value;
                pruefProtokollDifferenzen.IsImportSelectionColumnVisible = value;
                pruefProtokollWgMissingGrid.IsImportSelectionColumnVisible = value;
            }
        }

        public PruefProgrammPages()
        {
            InitializeComponent();

            // The designer leaves AllowJumpToWg false, so only the difference grid gets jumping
            // enabled.
            this.pruefProtokollDifferenzen.AllowJumpToWg = true;
            // Only the equal, difference and missing grids are subscribed. Selection changes in
            // the surplus grid raise no event.
            this.pruefProtokollWgEqualGrid.OnImportSelectionChanged += () =>
            {
                this.OnImportSelectionChanged?.Invoke();
            };
            this.pruefProtokollDifferenzen.OnImportSelectionChanged += () =>
            {
                this.OnImportSelectionChanged?.Invoke();
            };
            this.pruefProtokollWgMissingGrid.OnImportSelectionChanged += () =>
            {
                this.OnImportSelectionChanged?.Invoke();
            };
            // Overrides the designer's true, so the selection column starts hidden until a caller
            // enables it.
            this.IsImportSelectionColumnVisible = false;
        }


        public void Init(Worker worker, Common.Business.Anl.ImportTool.Convert.VistaDBConverter converter)
        {
            _worker = worker;
            _converter = converter;
            this.RefreshGrids();
            tabControl.SelectedTabPageIndex = 0;
        }


        /// <summary>
        /// The next RefreshGrids sets both tabs' visibility from their line counts again, which
        /// undoes this.
        /// </summary>
        public void ShowDifferencesOnly()
        {
            this.tabPageMissingWgInDorrinex.PageVisible = false;
            this.tabPageWgTooMuchInDorrinex.PageVisible = false;
        }

        public void HideWgTooMuchInDorrinex()
        {
            this.tabPageWgTooMuchInDorrinex.PageVisible = false;
        }

        public void HideWgDiffPage()
        {
            this.tabPageDifferenzen.PageVisible = false;
        }

        public void HideStammDatenDiffLines()
        {
            // Loads only the missing-master-data lines and replaces whatever RefreshGrids put in
            // the master-data grid. The tab is hidden when there are none.
            List<BindValidationLine> stammDatenDiffLines = _worker.GetBindValidationReport(0).GetStammDatenFehlendLines();
            if (stammDatenDiffLines.Count == 0)
            {
                this.tabPageStammDaten.PageVisible = false;
            }
            else
            {
                this.pruefProtokollGridStammDaten.Init(stammDatenDiffLines, PruefProtokollGrid.Modus.Stammdaten);
            }
        }

        public void SetWgImportModus(Common.Business.Anl.ImportTool.Configuration.ImportOptions.WirtschaftsgutImportModus modus)
        {
            // Only grids on visible tabs receive the mode, so this belongs after RefreshGrids. A
            // grid whose tab is hidden keeps its old mode.
            if(this.tabPageDifferenzen.PageVisible)
            {
                this.pruefProtokollDifferenzen.SetWgImportModus(modus);
            }

            if(this.tabPageWgEqual.PageVisible)
            {
                this.pruefProtokollWgEqualGrid.SetWgImportModus(modus);
            }

            if(this.tabPageMissingWgInDorrinex.PageVisible)
            {
                this.pruefProtokollWgMissingGrid.SetWgImportModus(modus);
            }
        }


        public void RefreshGrids()
        {
            var diffLines = _worker.GetBindValidationReport(0).GetDiffLines();
            var wgTooMuch = _worker.GetBindValidationReport(0).GetWgsTooMuch(true);
            // GetWgsTooMuch(true) feeds the tab for assets missing in DORRINEX, and
            // GetWgsTooMuch(false) feeds the surplus tab. The variable names follow the flag, not
            // the tab.
            var wgMissingInDorrinex = _worker.GetBindValidationReport(0).GetWgsTooMuch(false);
            var stammDatenDiffLines = _worker.GetBindValidationReport(0).GetStammDiffLines();
            var wgEqualLines = _worker.GetBindValidationReport(0).GetEqualWgLines();

            // Rebuilt on every refresh, so the selection source always matches the grids just
            // filled.
            wgValidationLineList = new List<BindValidationLine>();
            wgValidationLineList.AddRange(diffLines);
            wgValidationLineList.AddRange(wgTooMuch);
            wgValidationLineList.AddRange(wgEqualLines);

            
            // Missing master-data lines join the difference lines in one grid. The tab shows if
            // either list has entries.
            stammDatenDiffLines.AddRange(_worker.GetBindValidationReport(0).GetStammDatenFehlendLines());

            /* ANZEIGE bzw. NICHT ANZEIGE DER WIRTSCHAFTSGÜTER MIT DIFFERENZEN */
            if (diffLines.Count > 0)
            {
                this.pruefProtokollDifferenzen.Init(diffLines, PruefProtokollGrid.Modus.Wirtschaftsgut);
                this.tabPageDifferenzen.PageVisible = true;
            }
            else
            {

                this.tabPageDifferenzen.PageVisible = false;
            }

            bool multipleAfaVariants = false;

            // True only when more than one variation is marked Uebernehmen. For example, 2 of 3
            // marked gives true, and 1 gives false. The flag goes to all three asset grids.
            if (_converter.Configuration.ImportOptions.Variations.Count(afaVar => afaVar.Uebernehmen) > 1)
            {
                multipleAfaVariants = true;
            }

            /* ANZEIGE bzw. NICHT ANZEIGE DER WIRTSCHAFTSGÜTER, DIE IN DORRINEX FEHLEN */
            if (wgTooMuch.Count > 0)
            {
                this.pruefProtokollWgMissingGrid.Init(wgTooMuch, multipleAfaVariants);
                this.tabPageMissingWgInDorrinex.PageVisible = true;
            }
            else
            {
                this.tabPageMissingWgInDorrinex.PageVisible = false;
            }


            /* ANZEIGE bzw. NICHT ANZEIGE DER WIRTSCHAFTSGÜTER, DIE ZU VIEL IN DORRINEX SIND */
            if (wgMissingInDorrinex.Count > 0)
            {
                this.pruefProtokollWgTooMuchGrid.Init(wgMissingInDorrinex, multipleAfaVariants); 
                // Set after Init so the surplus grid never offers an import column, whatever the
                // property setter did before.
                this.pruefProtokollWgTooMuchGrid.IsImportSelectionColumnVisible = false;
                this.tabPageWgTooMuchInDorrinex.PageVisible = true;
            }
            else
            {
                this.tabPageWgTooMuchInDorrinex.PageVisible = false;
            }

            /* ANZEIGE bzw. NICHT ANZEIGE DER STAMMDATEN-DIFFERENZEN */
            if (stammDatenDiffLines.Count > 0)
            {
                this.pruefProtokollGridStammDaten.Init(stammDatenDiffLines, PruefProtokollGrid.Modus.Stammdaten);
                this.tabPageStammDaten.PageVisible = true;
            }
            else
            {
                this.tabPageStammDaten.PageVisible = false;
            }


            /* ANZEIGE bzw. NICHT ANGEZEIGE DER WGs OHNE DIFFERENZEN */
            if (wgEqualLines.Count > 0 && this.ShowEqualWgs)
            {
                this.pruefProtokollWgEqualGrid.Init(wgEqualLines, multipleAfaVariants);
                tabPageWgEqual.PageVisible = true;
            }
            else
            {
                // Also hidden when ShowEqualWgs is false, even if equal lines exist.
                this.tabPageWgEqual.PageVisible = false;
            }
        }

        public Business.Anl.ImportTool.Helper.WgNummernListe<bool> GetImportWgSelection()
        {
            // Stays null when no refresh has run yet. Otherwise there is one entry per line in
            // wgValidationLineList.
            Business.Anl.ImportTool.Helper.WgNummernListe<bool> wgNummernListe = null;
            if (wgValidationLineList != null)
            {
                wgNummernListe = new Business.Anl.ImportTool.Helper.WgNummernListe<bool>();

                foreach (var line in wgValidationLineList)
                {
                    bool import = line.Import;

                    // An unmarked parent line still counts as imported when any sub-line is
                    // marked. For example, a false parent with sub-lines false and true yields
                    // true. With null or empty SubLines the parent's own flag is used.
                    if (import == false && line.SubLines?.Count > 0)
                    {
                        import = line.SubLines.Exists(iter => iter.Import == true);
                    }

                    wgNummernListe.Add(line.FibuKontoNummer, line.WirtschaftsgutNummer, line.WirtschaftsgutZusatzNummer, line.AfAVariante, import);
                }
            }
            return wgNummernListe;
        }
    }
}
