/*
 * Shows a grid of BindWirtschaftsjahr rows with begin, end, a transfer checkbox and a status combo
 * box, and lets the user choose which of them to import. Init or SetWjListManual sets a
 * List<BindWirtschaftsjahr> as the grid's DataSource, and every other method casts DataSource back
 * to that same list, so one of them must run first. Changing a row's transfer flag or status
 * copies the value to later (or, for Vorher, earlier) rows. Transfer changes raise
 * LatestTransferWjChanged with the newest row marked for transfer. Validate warns when that row's
 * status is not Nachher.
 */
using Common.App.Anl.ImportTool.Model;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Common.Business.Anl.ImportTool.Configuration;
using Common.App.Anl.ImportTool.Properties;

namespace Common.App.Anl.ImportTool.ImportConfiguration
{
    /// <summary>
    /// This is the view for the wirtschaftsjahre to import.
    /// There will be selected which wirtschaftsjahre to import.Not all NS have the same count of wirtschaftsjahre.
    /// This is a view used in many (others then standard) page view variants
    /// </summary>
    public class ViewWirtschaftsjahre : XtraUserControl
    {
        private IContainer components;
        private GridControl gridControlMain;
        private GridView gridViewMain;
        private GridColumn colWjVon;
        private GridColumn volWjBis;
        private GridColumn colTransfer;
        private GridColumn colStatus;
        /// <summary>
        /// Its item list starts empty and is filled the first time the popup opens.
        /// </summary>
        private RepositoryItemComboBox repositoryItemComboBoxWjStatus;
        /// <summary>
        /// Any change here is copied to all later-beginning rows and then raises
        /// LatestTransferWjChanged.
        /// </summary>
        private RepositoryItemCheckEdit repositoryItemCheckEditTransferWj;

        /// <summary>
        /// Delegate if the latest transfer wj changes
        /// </summary>
        /// <param name="latestWj"></param>
        public delegate void LatestTransferWjChangedDelegate(BindWirtschaftsjahr latestWj);

        /// <summary>
        /// The transfer wj changed handler
        /// </summary>
        public event LatestTransferWjChangedDelegate LatestTransferWjChanged;

        /// <summary>
        /// initialize the components
        /// </summary>
        public ViewWirtschaftsjahre()
        {
            InitializeComponent();
        }

        /// <summary>
        /// refreshed the view
        /// </summary>
        public void RefreshView()
        {
            // Reloads the grid after the bound row objects were changed outside the grid.
            gridControlMain.RefreshDataSource();
        }

        /// <summary>
        /// initialize the wjs
        /// </summary>
        /// <param name="worker"></param>
        /// <param name="externereMandantenNummer"></param>
        /// <param name="zielMandantNr"></param>
        /// <param name="wirtschaftsjahreAusFibu"></param>
        public void Init(Worker worker, ulong externereMandantenNummer, ulong zielMandantNr, bool wirtschaftsjahreAusFibu)
        {
            // The year list is requested with sortNeueZuerst, and Validate reads the rows in list
            // order.
            List<BindWirtschaftsjahr> availableWirtschaftsjahre = worker.InitAvailableWirtschaftsjahre(externereMandantenNummer, !wirtschaftsjahreAusFibu, zielMandantNr, sortNeueZuerst: true, statusVorbelegen: true);
            int? uebernahmeAbWj = worker.Configuration.ImportOptions.UebernahmeAbWj;
            // Flags are set by year only when UebernahmeAbWj has a value and the configuration is
            // not SOLL. Otherwise the flags from the worker are kept. With UebernahmeAbWj 2020, a
            // row beginning 2019-07-01 gets false and one beginning 2020-01-01 gets true.
            if (uebernahmeAbWj.HasValue && worker.Configuration.ConfigType != ImportConfigurationBase.ConfigurationType.SOLL)
            {
                foreach (BindWirtschaftsjahr item in availableWirtschaftsjahre)
                {
                    if (item.Von.Year >= worker.Configuration.ImportOptions.UebernahmeAbWj)
                    {
                        item.TransferWj = true;
                    }
                    else
                    {
                        item.TransferWj = false;
                    }
                }
            }
            // The list object itself is bound, so later edits and removals change these same rows.
            gridControlMain.DataSource = availableWirtschaftsjahre;
        }

        /// <summary>
        /// gets the datasource as list, since we also get the displayed change of the user
        /// </summary>
        /// <returns></returns>
        public List<BindWirtschaftsjahr> GetDataSource()
        {
            // Yields null when DataSource was never set to a List<BindWirtschaftsjahr>.
            return gridControlMain.DataSource as List<BindWirtschaftsjahr>;
        }

        /// <summary>
        /// Sets the wj list manually, sorted descending by begin
        /// </summary>
        /// <param name="wjList"></param>
        public void SetWjListManual(List<BindWirtschaftsjahr> wjList)
        {
            // The negated comparison sorts the caller's list in place, newest begin first, which
            // is the order Validate relies on.
            wjList.Sort((BindWirtschaftsjahr wj1, BindWirtschaftsjahr wj2) => -1 * wj1.Von.CompareTo(wj2.Von));
            gridControlMain.DataSource = wjList;
            // Raised at once so listeners see the latest transferred row of the new list.
            this.LatestTransferWjChanged?.Invoke(GetLatestTransferWj());
        }

        private void repositoryItemComboBoxWjStatus_QueryPopUp(object sender, CancelEventArgs e)
        {
            // Items are added only while the editor's list is empty, so repeated popups do not
            // duplicate entries.
            if (sender is ComboBoxEdit comboBoxEdit && comboBoxEdit.Properties.Items.Count == 0)
            {
                foreach (string wjState in BindWirtschaftsjahr.WjStateList)
                {
                    comboBoxEdit.Properties.Items.Add(wjState);
                }
            }
            e.Cancel = false;
        }

        private BindWirtschaftsjahr GetWirtschaftsjahr(int rowHandle)
        {
            List<BindWirtschaftsjahr> listWirtschaftsjahre = gridControlMain.DataSource as List<BindWirtschaftsjahr>;
            // Maps the view's row handle to the list index. A negative or out-of-range index, such
            // as when no row is focused, gives null.
            int dataSourceRowIndex = gridViewMain.GetDataSourceRowIndex(rowHandle);
            if (dataSourceRowIndex >= 0 && dataSourceRowIndex < listWirtschaftsjahre.Count)
            {
                return listWirtschaftsjahre[dataSourceRowIndex];
            }
            return null;
        }

        private void repositoryItemComboBoxWjStatus_EditValueChanged(object sender, EventArgs e)
        {
            // Posting first writes the chosen status into the row object before WjStatus is read
            // below.
            gridViewMain.PostEditor();
            BindWirtschaftsjahr eingabeWj = GetWirtschaftsjahr(gridViewMain.FocusedRowHandle);
            if (eingabeWj != null)
            {
                foreach (BindWirtschaftsjahr wj in gridControlMain.DataSource as List<BindWirtschaftsjahr>)
                {
                    // Nachher spreads to every row that begins later, and Vorher to every row that
                    // begins earlier. Other states are not copied. Setting a 2021 row to Nachher
                    // makes 2022 and 2023 Nachher and leaves 2020 unchanged.
                    if (eingabeWj.WjStatus == ConfigWirtschaftsjahr.WjState.Nachher)
                    {
                        if (wj.Von > eingabeWj.Von)
                        {
                            wj.WjStatus = ConfigWirtschaftsjahr.WjState.Nachher;
                        }
                    }
                    else if (eingabeWj.WjStatus == ConfigWirtschaftsjahr.WjState.Vorher && wj.Von < eingabeWj.Von)
                    {
                        wj.WjStatus = ConfigWirtschaftsjahr.WjState.Vorher;
                    }
                }
            }
            gridViewMain.RefreshData();
        }

        private void repositoryItemCheckEditTransferWj_EditValueChanged(object sender, EventArgs e)
        {
            BindWirtschaftsjahr eingabeWj = GetWirtschaftsjahr(gridViewMain.FocusedRowHandle);
            // The row is fetched first, but TransferWj is read only after this post has stored the
            // new check state.
            gridViewMain.PostEditor();
            if (eingabeWj != null)
            {
                foreach (BindWirtschaftsjahr wj in gridControlMain.DataSource as List<BindWirtschaftsjahr>)
                {
                    // Only later-beginning rows take the value. Unchecking 2020 unchecks 2021 and
                    // after, while 2019 keeps its flag.
                    if (wj.Von > eingabeWj.Von)
                    {
                        wj.TransferWj = eingabeWj.TransferWj;
                    }
                }
                this.LatestTransferWjChanged?.Invoke(GetLatestTransferWj());
            }
            gridViewMain.RefreshData();
        }

        /// <summary>
        /// Gets the latest WJ, which is marked to export for the destination
        /// </summary>
        /// <returns></returns>
        public BindWirtschaftsjahr GetLatestTransferWj()
        {
            // A null TransferWj counts as false. After the ascending sort by Von, the last match
            // is the one with the latest begin, or null if no row is marked.
            return (from wirtschaftsjahr in (gridControlMain.DataSource as List<BindWirtschaftsjahr>)
                    orderby wirtschaftsjahr.Von
                    where wirtschaftsjahr.TransferWj.GetValueOrDefault()
                    select wirtschaftsjahr).LastOrDefault();
        }

        /// <summary>
        /// removes the wjs lying within the given range
        /// </summary>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        public void WirtschaftsjahrEntfernen(DateTime von, DateTime bis)
        {
            List<BindWirtschaftsjahr> listWirtschaftsjahre = gridControlMain.DataSource as List<BindWirtschaftsjahr>;
            // Walking backwards keeps RemoveAt from shifting rows that are not yet checked. Both
            // bounds are inclusive: a row is kept if it begins before von or ends after bis.
            for (int index = listWirtschaftsjahre.Count - 1; index >= 0; index--)
            {
                if (listWirtschaftsjahre[index].Von >= von && listWirtschaftsjahre[index].Bis <= bis)
                {
                    listWirtschaftsjahre.RemoveAt(index);
                }
            }
            gridControlMain.DataSource = listWirtschaftsjahre;
        }

        /// <summary>
        /// Validates the transfer of the wj, so the latest is transferred
        /// </summary>
        public void Validate()
        {
            List<BindWirtschaftsjahr> dataSource = gridControlMain.DataSource as List<BindWirtschaftsjahr>;
            bool letzterStatusIsNachher = false;
            // Stops at the first row marked for transfer, which in newest-first order is the
            // latest one. If no row is marked, the flag stays false and the warning is shown.
            foreach (BindWirtschaftsjahr item in dataSource)
            {
                if (item.TransferWj.HasValue && item.TransferWj.Value)
                {
                    letzterStatusIsNachher = false;
                    if (item.WjStatus == ConfigWirtschaftsjahr.WjState.Nachher)
                    {
                        letzterStatusIsNachher = true;
                    }
                    break;
                }
            }
            if (!letzterStatusIsNachher)
            {
                MessageBox.Show(Resources.MSG_LETZTES_WJ_OFFEN, "DORRINEX", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a grid with four columns bound to Von, Bis, TransferWj and Status, where only the
        /// last two can be edited. Sorting, filtering, grouping and column moving are turned off,
        /// so the rows keep the list's order. The status combo box disables free text, so only
        /// listed states can be chosen.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControlMain = new GridControl();
            this.gridViewMain = new GridView();
            this.colWjVon = new GridColumn();
            this.volWjBis = new GridColumn();
            this.colTransfer = new GridColumn();
            this.repositoryItemCheckEditTransferWj = new RepositoryItemCheckEdit();
            this.colStatus = new GridColumn();
            this.repositoryItemComboBoxWjStatus = new RepositoryItemComboBox();
            ((ISupportInitialize)this.gridControlMain).BeginInit();
            ((ISupportInitialize)this.gridViewMain).BeginInit();
            ((ISupportInitialize)this.repositoryItemCheckEditTransferWj).BeginInit();
            ((ISupportInitialize)this.repositoryItemComboBoxWjStatus).BeginInit();
            this.SuspendLayout();
            // 
            // gridControlMain
            // 
            this.gridControlMain.Dock = DockStyle.Fill;
            this.gridControlMain.EmbeddedNavigator.Margin = new Padding(3, 4, 3, 4);
            this.gridControlMain.Location = new Point(0, 0);
            this.gridControlMain.MainView = this.gridViewMain;
            this.gridControlMain.Margin = new Padding(3, 4, 3, 4);
            this.gridControlMain.Name = "gridControlMain";
            this.gridControlMain.RepositoryItems.AddRange(new RepositoryItem[] {
                this.repositoryItemComboBoxWjStatus,
                this.repositoryItemCheckEditTransferWj});
            this.gridControlMain.Size = new Size(721, 204);
            this.gridControlMain.TabIndex = 0;
            this.gridControlMain.ViewCollection.AddRange(new BaseView[] {
                this.gridViewMain});
            // 
            // gridViewMain
            // 
            this.gridViewMain.Columns.AddRange(new GridColumn[] {
                this.colWjVon,
                this.volWjBis,
                this.colTransfer,
                this.colStatus});
            this.gridViewMain.GridControl = this.gridControlMain;
            this.gridViewMain.Name = "gridViewMain";
            this.gridViewMain.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewMain.OptionsCustomization.AllowColumnResizing = false;
            this.gridViewMain.OptionsCustomization.AllowFilter = false;
            this.gridViewMain.OptionsCustomization.AllowGroup = false;
            this.gridViewMain.OptionsCustomization.AllowSort = false;
            this.gridViewMain.OptionsView.ShowGroupPanel = false;
            // 
            // colWjVon
            // 
            this.colWjVon.Caption = "Beginn";
            this.colWjVon.FieldName = "Von";
            this.colWjVon.MinWidth = 95;
            this.colWjVon.Name = "colWjVon";
            this.colWjVon.OptionsColumn.AllowEdit = false;
            this.colWjVon.OptionsColumn.FixedWidth = true;
            this.colWjVon.Visible = true;
            this.colWjVon.VisibleIndex = 0;
            this.colWjVon.Width = 95;
            // 
            // volWjBis
            // 
            this.volWjBis.Caption = "Ende";
            this.volWjBis.FieldName = "Bis";
            this.volWjBis.MinWidth = 95;
            this.volWjBis.Name = "volWjBis";
            this.volWjBis.OptionsColumn.AllowEdit = false;
            this.volWjBis.OptionsColumn.FixedWidth = true;
            this.volWjBis.Visible = true;
            this.volWjBis.VisibleIndex = 1;
            this.volWjBis.Width = 95;
            // 
            // colTransfer
            // 
            this.colTransfer.Caption = "Übernehmen";
            this.colTransfer.ColumnEdit = this.repositoryItemCheckEditTransferWj;
            this.colTransfer.FieldName = "TransferWj";
            this.colTransfer.MinWidth = 80;
            this.colTransfer.Name = "colTransfer";
            this.colTransfer.Visible = true;
            this.colTransfer.VisibleIndex = 2;
            this.colTransfer.Width = 80;
            // 
            // repositoryItemCheckEditTransferWj
            // 
            this.repositoryItemCheckEditTransferWj.AutoHeight = false;
            this.repositoryItemCheckEditTransferWj.Name = "repositoryItemCheckEditTransferWj";
            this.repositoryItemCheckEditTransferWj.EditValueChanged += new EventHandler(this.repositoryItemCheckEditTransferWj_EditValueChanged);
            // 
            // colStatus
            // 
            this.colStatus.Caption = "Status";
            this.colStatus.ColumnEdit = this.repositoryItemComboBoxWjStatus;
            this.colStatus.FieldName = "Status";
            this.colStatus.Name = "colStatus";
            this.colStatus.Visible = true;
            this.colStatus.VisibleIndex = 3;
            this.colStatus.Width = 340;
            // 
            // repositoryItemComboBoxWjStatus
            // 
            this.repositoryItemComboBoxWjStatus.AutoHeight = false;
            this.repositoryItemComboBoxWjStatus.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            this.repositoryItemComboBoxWjStatus.Name = "repositoryItemComboBoxWjStatus";
            this.repositoryItemComboBoxWjStatus.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBoxWjStatus.QueryPopUp += new CancelEventHandler(this.repositoryItemComboBoxWjStatus_QueryPopUp);
            this.repositoryItemComboBoxWjStatus.EditValueChanged += new EventHandler(this.repositoryItemComboBoxWjStatus_EditValueChanged);
            // 
            // ViewWirtschaftsjahre
            // 
            this.AutoScaleDimensions = new SizeF(7F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gridControlMain);
            this.Margin = new Padding(3, 4, 3, 4);
            this.Name = "ViewWirtschaftsjahre";
            this.Size = new Size(721, 204);
            ((ISupportInitialize)this.gridControlMain).EndInit();
            ((ISupportInitialize)this.gridViewMain).EndInit();
            ((ISupportInitialize)this.repositoryItemCheckEditTransferWj).EndInit();
            ((ISupportInitialize)this.repositoryItemComboBoxWjStatus).EndInit();
            this.ResumeLayout(false);
        }
    }
}
