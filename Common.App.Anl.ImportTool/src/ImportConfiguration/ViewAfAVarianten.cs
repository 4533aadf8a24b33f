namespace Common.App.Anl.ImportTool.ImportConfiguration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using Common.App.Anl.ImportTool.Model;
    using Common.Business.Anl.ImportTool.Configuration;
    using Dorrinex.BusinessModel.Anl.AnlConnect;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Columns;

    public partial class ViewAfAVarianten : DevExpress.XtraEditors.XtraUserControl
    {
        public enum Modus
        {
            /// <summary>Für die Anzeige der bestehenden AfA-Variante einer Zuordnung.</summary>
            ZuordnungEditieren,

            /// <summary>Für die Anzeige einer gepufferten Liste von AfA-Varianten in Form deiner Mehrfachauswahlliste.</summary>
            MultiSelect
        }

        #region Members and Properties

        protected Worker _worker;
        private Modus _modus;
        public Modus VerwendungsModus
        {
            get
            {
                return _modus;
            }
            set
            {
                _modus = value;
                // The mode only switches the visibility of the selection column.
                switch (_modus)
                {
                    case Modus.ZuordnungEditieren:
                        this.colSelect.Visible = false;
                        break;
                    case Modus.MultiSelect:
                        this.colSelect.Visible = true;
                        break;
                }
            }
        }

        public bool ShowAbschlBis
        {
            get
            {
                return this.colAbschlBis.Visible;
            }
            set
            {
                this.colAbschlBis.Visible = value;
            }
        }

        /// <summary>Legt fest, ob die AfA-Varianten mit den AfA-Varianten des aktuellen Wj. in Dorrinex abgeglichen werden.</summary>
        public bool AfAVariantenMuessenInDorrinexVorhandenSein
        {
            get;
            set;
        }

        #endregion Members and Properties

        #region Construction

        public ViewAfAVarianten()
        {
            InitializeComponent();
            NativeWindowAPI.ModifyStyleEx(gridControlAfAVarianten.Handle, 0, 0x00010000);
        }

        public void Init(Worker worker, ulong externeMandantenNr, bool behalteKonfigurierteVarianten, ViewWirtschaftsjahre viewWirtschaftsjahre)
        {
            List<BindAfAVarItem> afaItems = worker.InitAvailableAfAVariations(true, externeMandantenNr, behalteKonfigurierteVarianten);
            Init(afaItems, viewWirtschaftsjahre, worker);
        }

        public void Init(List<BindAfAVarItem> afaItems, ViewWirtschaftsjahre viewWirtschaftsjahre, Worker worker)
        {
            // Without a fiscal year view, the closing-month combo is never filled, because it is
            // only filled on a fiscal year change.
            if (viewWirtschaftsjahre != null)
            {
                // Wir werden verstaendigt wenn das Wj. in Dorrinex geaendert wird.
                // z.B. wenn das bestehende Wj. vor dem Import auf "Importiert" gesetzt wird.
                ListenToWjChanges(viewWirtschaftsjahre);
            }

            // The data source must be set before the check, which reads it.
            // AfAVariantenMuessenInDorrinexVorhandenSein must be set before Init for the check to
            // run here.
            gridControlAfAVarianten.DataSource = afaItems;
            _worker = worker;
            CheckVariantenInDorrinex();
        }

        #endregion Construction

        #region Public Methods

        /// <summary>
        /// Speichert alle dirty AfA-Varianten.
        /// </summary>
        public void SaveData()
        {
            // Commits the value still in an open cell editor so that it is included in the save.
            gridViewAfAVarianten.CloseEditor();

            List<BindAfAVarItem> afAVarItems = gridControlAfAVarianten.DataSource as List<BindAfAVarItem>;
            if (afAVarItems != null)
            {
                foreach (BindAfAVarItem afAVarItem in afAVarItems)
                {
                    afAVarItem.Save();
                }
            }
        }

        /// <summary>Liefert die Items der Liste von AfA-Varianten.</summary>
        /// <returns>Die Liste der AfA-Varianten.</returns>
        public List<BindAfAVarItem> GetBindAfAVarItemList()
        {
            return gridControlAfAVarianten.DataSource as List<BindAfAVarItem>;
        }

        #endregion Public Methods

        #region Helpers

        /// <summary>Liefert das BindAfAVarItem für die geg. gridView.RowHandle.</summary>
        /// <param name="rowHandle">Eine gridView.RowHandle.</param>
        /// <returns>Die BindAfAVarItem mit dem geg. rowHandle oder null, falls noch keines ermittelt wurde.</returns>
        private BindAfAVarItem GetAfAVarItem(int rowHandle)
        {
            List<BindAfAVarItem> viewItems = GetBindAfAVarItemList();
            // Translates the view's row handle into the list index, since sorting can change row
            // order. An index outside the list yields null. Requires Init to have set the data
            // source.
            int index = gridViewAfAVarianten.GetDataSourceRowIndex(rowHandle);
            if (index >= 0 && index < viewItems.Count)
            {
                return viewItems[index];
            }
            return null;
        }

        /// <summary>
        /// Setzt die Bezeichnung (Spalte 'colName') nach der eingegebenen AfA-Variantennummer beim Abgleich.
        /// Existiert die AfA-Variante nicht wird die zugehörige Zeile ungecheckt und die AfA-Variantennummer auf 0 gesetzt.
        /// </summary>
        private void CheckVariantenInDorrinex()
        {
            bool varianteChanged = false;
            // When the flag is false, nothing is checked, no connection is opened and no refresh
            // happens. Otherwise each call opens a fresh connection, and this method runs after
            // every edit of the number and every cell change.
            if (AfAVariantenMuessenInDorrinexVorhandenSein)
            {
                List<BindAfAVarItem> viewItems = GetBindAfAVarItemList();
                using (IAnlConnection anlConnect = AnlConnectionManager.CreateConnection())
                {
                    IAnlProject project = anlConnect.GetAnlProject();
                    if (project != null)
                    {
                        IAnlWirtschaftsjahr wj = project.GetAktWj();
                        if (wj != null)
                        {
                            List<IAnlAfAVariante> wjAfaVarianten = new List<IAnlAfAVariante>(wj.AfAVarianten);
                            foreach (BindAfAVarItem item in viewItems)
                            {
                                // If no variant of the current fiscal year has this number, the
                                // name is cleared, the number is reset to 0 and the row is
                                // unchecked.
                                IAnlAfAVariante afaVariante = wjAfaVarianten.Find(iter => iter.Nummer == item.DorrinexNumber);
                                if (afaVariante != null)
                                {
                                    item.DorrinexName = afaVariante.Bezeichnung;
                                }
                                else
                                {
                                    item.DorrinexName = "";
                                    item.DorrinexNumber = 0;
                                    item.Uebernehmen = false;
                                }

                                // This is set for every item, so the grid refreshes whenever a
                                // current fiscal year is found and the list is not empty.
                                varianteChanged = true;
                            }
                        }
                    }
                }
            }

            if (varianteChanged)
            {
                gridControlAfAVarianten.MainView.RefreshData();
            }
        }
        #endregion Helpers

        #region EventHandler

        private void repositoryItemTextEditDorrinexNumber_EditValueChanged(object sender, EventArgs e)
        {
            // Posts the typed number into the item first; otherwise the check would still see the
            // previous number.
            gridViewAfAVarianten.PostEditor();
            CheckVariantenInDorrinex();
        }

        private void repositoryItemTextEditName_EditValueChanged(object sender, EventArgs e)
        {
            gridViewAfAVarianten.PostEditor();
        }

        public void AfAVariantenVorbelegen()
        {
            List<BindAfAVarItem> allVariantList = GetBindAfAVarItemList();
            foreach (BindAfAVarItem afaItem in allVariantList)
            {
                // Overwrites these values in every row, including rows the user edited. Needs Init
                // to have run so that _worker is set.
                afaItem.AfAAusweis = _worker.Configuration.ImportOptions.AfAAusweis;
                afaItem.Erinnerungswert = _worker.Configuration.ImportOptions.Erinnerungswert;
                afaItem.ErinnerungswertGWG = _worker.Configuration.ImportOptions.ErinnerungswertGWG;
            }
            gridViewAfAVarianten.RefreshData();
        }

        private void repositoryItemComboBoxAfAAusweis_ParseEditValue(object sender, DevExpress.XtraEditors.Controls.ConvertEditValueEventArgs e)
        {
            object value = e.Value;
            if (!(value is string) || !(value is string))
            {
                return;
            }
            string afaString = value as string;
            switch (afaString)
            {
                // These strings must match the combo items and the texts in
                // CustomColumnDisplayText; any other input is left to the default parsing.
                case "direkte Methode":
                    e.Value = ConfigAfAVariante.AfAAusweisMethode.Direkt;
                    e.Handled = true;
                    break;
                case "indirekte Methode":
                    e.Value = ConfigAfAVariante.AfAAusweisMethode.Indirekt;
                    e.Handled = true;
                    break;
                default: break;
            }
        }

        private void gridViewAfAVarianten_CustomColumnDisplayText(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.Name.Equals(colAfAAusweis.Name))
            {
                switch ((ConfigAfAVariante.AfAAusweisMethode)e.Value)
                {
                    case ConfigAfAVariante.AfAAusweisMethode.Direkt:
                        e.DisplayText = "direkte Methode";
                        break;
                    case ConfigAfAVariante.AfAAusweisMethode.Indirekt:
                        e.DisplayText = "indirekte Methode";
                        break;
                    default: break;
                }
            }
        }

        private void gridViewAfAVarianten_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Falls der Anwender Varianten-Nummern doppelt vergibt, darf jede Nummer nur einmal genommen werden,
            // außer sie wird erneut vergeben, dann sind die anderen Varianten mit dieser Nummer auf null zu setzen.
            List<BindAfAVarItem> allVariantList = GetBindAfAVarItemList();
            // Grouping keeps list order. For each number, the row just edited keeps it if it is in
            // the group, otherwise the first item in the list keeps it; every other one is reset
            // to 0. Items already at 0 form their own group and are unaffected.
            BindAfAVarItem editedItem = e.Column == colDorrinexNumber ? GetAfAVarItem(e.RowHandle) : null;
            var groups = allVariantList.GroupBy(varItem => varItem.DorrinexNumber);
            groups.ToList().ForEach(varGrouped =>
            {
                // Alle bis auf das behaltene Item auf null setzen.
                BindAfAVarItem keptItem = editedItem != null && varGrouped.Contains(editedItem) ? editedItem : varGrouped.First();
                varGrouped.Where(varItem => varItem != keptItem).ToList().ForEach(duplicateItem =>
                {
                    duplicateItem.DorrinexNumber = 0;
                });
            });

            CheckVariantenInDorrinex();

            if (e.Column == colDorrinexNumber)
            {
                // Setzt das Häkchen bei eingegebener AfA-Variantennummer automatisch.
                BindAfAVarItem afaItem = GetAfAVarItem(e.RowHandle);
                // The edited row may have been reset to 0 by the duplicate step or by the check
                // above; in that case it stays unchecked.
                if (afaItem != null && afaItem.DorrinexNumber != 0)
                {
                    afaItem.Uebernehmen = true;
                }
            }
        }

        /// <summary>
        /// Verhindert, dass das Häkchen gesetzt werden kann, wenn in der Zelle noch keine AfA-Variantennummer steht.
        /// </summary>
        private void repositoryItemCheckSelected_EditValueChanging(object sender, ChangingEventArgs e)
        {
            BindAfAVarItem afaItem = GetAfAVarItem(gridViewAfAVarianten.FocusedRowHandle);
            if (afaItem != null && afaItem.DorrinexNumber == 0)
            {
                // Any change to the checkbox is cancelled while the number is 0; if no item is
                // found for the row, the change is allowed.
                e.Cancel = true;
            }
        }

        /// <summary>Aktualisiert die Items der ComboBox für die Auswahl des Monats für einen leeren Eintrag und jeden Monat im geg. WJ.</summary>
        /// <param name="comboBox">Die ComboBox, deren Items aktualisiert werden sollen.</param>
        /// <param name="wirtschaftsjahr">Das Wirtschaftsjahr aus Dorrinex für den im Import verwendeten Konzern.</param>
        private void RefreshAbschlBisCombo(RepositoryItemComboBox comboBox, BindWirtschaftsjahr wirtschaftsjahr)
        {
            comboBox.Items.Clear();

            if (wirtschaftsjahr != null)
            {
                DateTime monatAbschlBis = wirtschaftsjahr.Von.Date;
                comboBox.Items.Add(new BindMonthItem(null));
                // Produces an empty entry, then one entry per month from Von up to but excluding
                // Bis.Date. For Von on the 1st and Bis on the last day of the twelfth month, that
                // gives 13 entries. If Von is not the 1st, AddMonths clamps at short months and
                // later entries keep the clamped day, e.g. the 31st becomes the 28th or 29th.
                while (monatAbschlBis < wirtschaftsjahr.Bis.Date)
                {
                    comboBox.Items.Add(new BindMonthItem(monatAbschlBis));
                    monatAbschlBis = monatAbschlBis.AddMonths(1);
                }
            }
        }

        #endregion EventHandler

        #region Zuordnung der Monate (AbschlBis) + Wirtschaftsjahr-Verwaltung

        private void ListenToWjChanges(ViewWirtschaftsjahre viewWirtschaftsjahre)
        {
            viewWirtschaftsjahre.LatestTransferWjChanged += ViewWirtschaftsjahre_LatestTransferWjChanged;
        }

        /// <summary>
        /// A null year (first import, or after a reschedule) leaves the combo with no entries and
        /// clears every set month.
        /// </summary>
        private void ViewWirtschaftsjahre_LatestTransferWjChanged(BindWirtschaftsjahr latestWj)
        {
            // AfA-Variantenkombobox in comboBox.Items aktualisieren.
            RefreshAbschlBisCombo(repositoryItemComboBoxAbschlBis, latestWj);

            // Jetzt noch nen Clean-Up in allen AfA-Varianten machen, wenn bestehendes AbschlMonat außerhalb des letzten Import-Wj liegt:
            // 1. Wj. nicht genutzt/importiert: AbschlBis auf null setzen.
            // 2. Wj. genutzt/importiert:
            //    - AbschlBis wenn außerhalb Dorrinex-Wj.: auf null setzen.
            //    - sonst: Monat im neuen Dorrinex-Wj. setzen.
            List<BindAfAVarItem> afaVariantList = GetBindAfAVarItemList();
            foreach (BindAfAVarItem afa in afaVariantList)
            {
                // Wenn ein Abschlussmonat für die AfA-Variante vergeben wurde ...
                if (afa.AbschlBis.Date.HasValue)
                {
                    // Prüfe: Ist das (neue) Wirtschaftsjahr geg. und dieses Wj. wurde schon genutzt/importiert?
                    // latestWj ist beim ersten Import (vor Reschedule) null.
                    // latestWj wird null bei Reschedule, weil verschoben.
                    if (latestWj != null && latestWj.WjStatus == ConfigWirtschaftsjahr.WjState.Used)
                    {
                        // Monat des bestehenden Werts im latestWj ermitteln ...
                        DateTime? afaAbschlBisNew = new DateTime(latestWj.Von.Year, afa.AbschlBis.Date.Value.Month, 1);
                        // Maps the old closing month into the new fiscal year by month alone. The
                        // first try uses the year of Von, and if that lands before Von, the year
                        // of Bis is used. For a fiscal year running July to June, a March month
                        // first falls before Von and so moves to Bis's year, while a September
                        // month keeps Von's year.
                        if (afaAbschlBisNew < latestWj.Von)
                        {
                            afaAbschlBisNew = new DateTime(latestWj.Bis.Year, afa.AbschlBis.Date.Value.Month, 1);
                        }

                        // Wenn neues Abschlussmonat vor von oder nach bis vom Dorrinex-Wj. liegt ...
                        if (afaAbschlBisNew < latestWj.Von || afaAbschlBisNew > latestWj.Bis)
                        {
                            // ... löschen.
                            afaAbschlBisNew = null;
                        }

                        // The outside test above checks the mapped date. So a month survives
                        // only if the mapped date lies within Von..Bis; otherwise the cell gets
                        // a null month.
                        afa.AbschlBis = new BindMonthItem(afaAbschlBisNew);
                    }
                    else
                    {
                        // Ansonsten einfach löschen weils sonst eh nicht in den Importmonat passt.
                        afa.AbschlBis = new BindMonthItem(null);
                    }
                }
            }
        }

        private void repositoryItemComboBoxAbschlBis_EditValueChanged(object sender, EventArgs e)
        {
            // Setze den Value von AfA-Varianten ohne Zuordnung auf den editierten Value.
            ComboBoxEdit cboAbschlBis = sender as ComboBoxEdit;
            List<BindAfAVarItem> allVariantList = GetBindAfAVarItemList();
            BindAfAVarItem changedItem = GetAfAVarItem(this.gridViewAfAVarianten.FocusedRowHandle);
            foreach (var varItem in allVariantList.Where(item => item != changedItem))
            {
                // Only items without a month are filled, and they all receive the same
                // BindMonthItem instance, not copies.
                if (varItem.AbschlBis.Date == null)
                {
                    varItem.AbschlBis = cboAbschlBis.EditValue as BindMonthItem;
                }
            }

            // erzwingt das Neuzeichnen der zugehörigen Zelle.
            gridViewAfAVarianten.RefreshData();
        }

        #endregion Zuordnung der Monate (AbschlBis) + Wirtschaftsjahr-Verwaltung        
    }
}
