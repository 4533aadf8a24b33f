/*
 * Shows the fixed-asset movements that a ledger posting affects, reading them from a DataSet that
 * the application holds under a Guid key. The caller passes that key, a mode string and two
 * fiscal-year strings to ShowDlg. ShowDlg sets the mode, binds the BelegTable rows to a banded
 * grid, and reports missing movements from FehlendeBuchungTable in the message text. In the
 * confirming mode the form blocks as a modal dialog, and GetResult turns the button the user chose
 * into "1" or "0". The static wrapper class keeps one reusable modeless listing and creates a
 * short-lived modal instance for every other mode; both close or drop their form when the
 * application raises NumberChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Dorrinex.Framework.Base;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Fibu;
using WeldeVia.Definitions.Anl;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraEditors;

namespace Dorrinex.App.Anl.FibuAnbindung.Tools
{
    /// <summary>
    /// Lists the fixed-asset movements behind a ledger posting. Mode "1" asks modally whether to go
    /// ahead with the change, and GetResult reports the answer. Mode "2" is a modeless list whose
    /// rows open the asset at that movement.
    /// </summary>
    public class AnlBelegAuswirkungDlg : XtraForm
    {
        public AnlBelegAuswirkungDlg()
        {
            InitializeComponent();

            // This subscription keeps the form reachable from the application until Dispose
            // removes it.
            ApplicationFactory.Application.NumberChanged += new EventHandler<ChangeEventArgs<int>>(Application_NumberChanged);
        }

        /// <summary>
        /// Only the modeless listing closes on a company change. A modal dialog is left to its
        /// caller.
        /// </summary>
        void Application_NumberChanged(object sender, ChangeEventArgs<int> e)
        {
            // _modus stays 0 until ShowDlg sets it, so a form that was never shown also ignores
            // the event.
            if (_modus == AnlBelegAuswirkungDlg.DialogModus.AnzeigeBuchungsHerkunft) {
                Close();
            }
        }

        /// <summary>
        /// Must run after the grid is bound, because the columns come from the bound table. An
        /// unbound grid, as in the case with only missing postings, has none, so each step is
        /// skipped.
        /// </summary>
        private void InitGrid()
        {
            // Each column found is moved into a band. Bands appear left to right as Bewegung,
            // Wirtschaftsgut, AfA-Variante and Aktion.
            BandedGridColumn column = gridViewMain.Columns["Bezeichnung"];
            if (column != null)
            {
                column.MinWidth = 130;
                column.Width = 130;
                column.Caption = "";
                this.bandBewegung.Columns.Add(column);
            }

            column = gridViewMain.Columns["Betrag"];
            if (column != null)
            {
                column.MinWidth = 80;
                column.Caption = "Betrag";
                column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                // The "c" format shows the amount as currency in the current culture.
                column.DisplayFormat.FormatString = "c";
                this.bandBewegung.Columns.Add(column);
            }


            column = gridViewMain.Columns["WGNummer"];
            if (column != null)
            {
                column.Width = 100;
                column.OptionsColumn.FixedWidth = true;
                column.Caption = "Nummer";
                column.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                this.bandWG.Columns.Add(column);
            }

            column = gridViewMain.Columns["WGBezeichnung"];
            if (column != null)
            {
                column.Width = 150;
                column.Caption = "Bezeichnung";
                this.bandWG.Columns.Add(column);
            }

            column = gridViewMain.Columns["AfAVariante"];
            if (column != null)
            {
                column.Caption = "AfA - Variante";
                column.Width = 100;
                this.bandAfAVar.Columns.Add(column);
            }

            column = gridViewMain.Columns["Aktion"];
            if (column != null)
            {
                column.MinWidth = 200;
                this.bandAktion.Columns.Add(column);

                // The memo editor, together with RowAutoHeight set in InitializeComponent, lets
                // long action text wrap and makes the row taller.
                column.ColumnEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            }


            // The Intern* columns stay in the table because ZeigeBewegung reads them to build the
            // link, but they are not shown.
            column = gridViewMain.Columns["InternFibuKonto"];
            if (column != null)
            {
                column.Visible = false;
            }
            column = gridViewMain.Columns["InternAnlNummer"];
            if (column != null)
            {
                column.Visible = false;
            }
            column = gridViewMain.Columns["InternAnlZusatzNr"];
            if (column != null)
            {
                column.Visible = false;
            }
            column = gridViewMain.Columns["InternAnlAfANummer"];
            if (column != null)
            {
                column.Visible = false;
            }
            column = gridViewMain.Columns["InternLfdBelegNr"];
            if (column != null)
            {
                column.Visible = false;
            }
            column = gridViewMain.Columns["InternBelegDatum"];
            if (column != null)
            {
                column.Visible = false;
            }
            column = gridViewMain.Columns["InternBuSchl"];
            if (column != null)
            {
                column.Visible = false;
            }

            this.gridViewMain.ExpandAllGroups();
        }
        private void repButtonAufruf_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // ZeigeBewegung checks for null, so a null row from GetDataRow, for example when no
            // row has focus, has no effect.
            DataRow dicker = gridViewMain.GetDataRow(gridViewMain.FocusedRowHandle);
            ZeigeBewegung(dicker);
        }


        /// <summary>
        /// dataSetGUID must parse as a Guid, otherwise the constructor throws. Any modus other than
        /// "1" or "2" keeps the default mode 0, AuswirkungenBeiLoeschen, with the design-time
        /// texts.
        /// </summary>
        [Navigation(Uri = _rootUri, PreferredView = ViewNames.ExtraView)]
        public void ShowDlg(string dataSetGUID, string modus, string wjVon, string wjBis)
        {
            this._wjVonString = wjVon;
            this._wjBisString = wjBis;

            // modus must not be null, because Equals is called on it.
            if (modus.Equals("1")) {
                _modus = DialogModus.AuswirkungenBeiLoeschen;
            } else if (modus.Equals("2")) {
                // In mode 2 the form is modeless. The No button's DialogResult does not close a
                // modeless form, so btnNo_Click closes it instead.
                btnNo.Text = "Schließen";
                btnYes.Visible = false;
                lblMessage.Text = "Folgende Bewegungen der Anlagenbuchhaltung sind mit der Buchung der Finanzbuchhaltung verknüpft.";

                bandAktion.Visible = false;

                _modus = DialogModus.AnzeigeBuchungsHerkunft;
            }

            // A key that parses but names no object, or names something other than a DataSet,
            // leads to the null branch below.
            Guid key = new Guid(dataSetGUID);
            DataSet dataSet = ApplicationFactory.Application.GetNamedObject(key) as DataSet;
            if (dataSet != null)
            {
                // The named DataSet must contain both tables. If either is missing, the Rows
                // access throws.
                DataTable table = dataSet.Tables["BelegTable"];
                DataTable tableErr = dataSet.Tables["FehlendeBuchungTable"];
                if (table.Rows.Count > 0 || tableErr.Rows.Count > 0)
                {
                    if (table.Rows.Count > 0)
                    {
                        foreach (DataRow row in table.Rows)
                        {
                            // A "*" in the asset number marks a deleted asset or depreciation
                            // variant and switches on the footnote label.
                            if (row["WGNummer"].ToString().Contains("*")) {
                                lblDeleteHinweis.Visible = true;
                                // One marked row is enough to show the footnote, so the scan stops
                                // at the first match.
                                break;
                            }
                        }
                        // The grid is bound before InitGrid, which looks up columns by the table's
                        // column names.
                        gridMain.DataSource = table;
                    }
                    else
                    {
                        // Only missing postings: the grid space is cut away and the single button
                        // confirms with Yes.
                        lblMessage.Text = "";
                        // Buttons anchored to the bottom move up with the edge. With the designer
                        // sizes, a grid height of 262 moves them from y 319 to y 57.
                        this.Height -= gridMain.Height;
                        gridMain.Visible = false;
                        btnYes.Visible = false;
                        btnNo.Text = "OK";
                        // With this DialogResult, pressing the only button makes ShowDialog return
                        // Yes, so GetResult gives "1".
                        btnNo.DialogResult = DialogResult.Yes;
                    }

                    if (tableErr.Rows.Count > 0)
                    {
                        // Adds a newline only when there is text before it, so a cleared message
                        // gets no leading blank line.
                        if (lblMessage.Text.Length > 0)
                        {
                            lblMessage.Text += "\n";
                        }
                        lblMessage.Text += "Der Buchung wurden ursprünglich Bewegungen in der Anlagenbuchhaltung zugeordnet, die nicht mehr ermittelt werden konnten.";
                    }

                    InitGrid();

                    // ShowDialog blocks, so in mode 1 GetResult is valid once ShowDlg returns. In
                    // mode 2 the result stays Cancel.
                    if (_modus == DialogModus.AuswirkungenBeiLoeschen)
                    {
                        // Closing the window without a button gives Cancel, which GetResult
                        // reports as "0".
                        _dialogResult = ShowDialog();
                    }
                    else if (_modus == DialogModus.AnzeigeBuchungsHerkunft)
                    {
                        // Show returns at once, so control goes back to the caller while the list
                        // stays open.
                        this.Show();
                    }
                } else {
                    // Nothing is affected, so the change is confirmed without showing the dialog.
                    // If the DataSet is not found, the result stays Cancel.
                    _dialogResult = DialogResult.Yes;
                }
            }
        }

        /// <summary>
        /// Returns "1" only for DialogResult.Yes. Cancel, No and an unknown DataSet all give "0".
        /// </summary>
        public string GetResult()
        {
            // The result depends only on _dialogResult. The mode does not change it.
            string Result = "0";
            if (this._dialogResult == DialogResult.Yes)
                Result = "1";
            return Result;
        }

        private void gridViewMain_DoubleClick(object sender, EventArgs e)
        {
            // Opening a movement is only offered in the listing mode. In the confirmation mode a
            // double-click does nothing.
            if (_modus == DialogModus.AnzeigeBuchungsHerkunft) {
                DataRow dicker = gridViewMain.GetFocusedDataRow();
                ZeigeBewegung(dicker);
            }
        }

        private void ZeigeBewegung(DataRow row)
        {
            // Every Intern* field must hold a number. Convert.ToInt64 throws on DBNull or text.
            if (row != null)
            {
                long konto = Convert.ToInt64(row["InternFibuKonto"]);
                long anlkonto = Convert.ToInt64(row["InternAnlNummer"]);
                long zusatznr = Convert.ToInt64(row["InternAnlZusatzNr"]);
                long wgid = Convert.ToInt64(row["InternWgId"]);
                long afavar = Convert.ToInt64(row["InternAnlAfANummer"]);
                long bewegung = Convert.ToInt64(row["InternLfdBelegNr"]);
                // The date goes into the link as the cell's ToString text. Its format therefore
                // follows the column type and the current culture.
                string bewegungDatum = row["InternBelegDatum"].ToString();
                long bewegungBuSchl = Convert.ToInt64(row["InternBuSchl"]);

                string url = "anl://wgut";
                url += "?konto=";
                url += konto.ToString();
                url += "&anlkonto=";
                url += anlkonto.ToString();
                url += "&zusatznr=";
                url += zusatznr.ToString();
                url += "&wgid=";
                url += wgid.ToString();
                url += "&afavar=";
                // String concatenation converts the long itself, so this gives the same text as
                // the ToString calls beside it.
                url += afavar;
                url += "&von=";
                // The fiscal-year strings are inserted exactly as ShowDlg received them and are
                // not escaped.
                url += _wjVonString;
                url += "&bis=";
                url += _wjBisString;
                url += "&reiterbewegungen=1";
                url += "&bewegung=";
                url += bewegung.ToString();
                url += "&bewegungbuschl=";
                url += bewegungBuSchl.ToString();
                url += "&bewegungdatum=";
                url += bewegungDatum;

                // HandleLink receives the finished link. What it opens is up to the application.
                ApplicationFactory.Application.HandleLink(url);

            }
        }

        /// <summary>
        /// The modeless listing needs this explicit Close. In the modal mode the button's
        /// DialogResult already ends ShowDialog.
        /// </summary>
        private void btnNo_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The Navigation attribute on ShowDlg uses this URI.
        /// </summary>
        private const string _rootUri = "dorrinex-net://App/Anl/FibuAnbindung/Tools/AnlBelegAuswirkungDlg";
        private string _wjVonString;
        private string _wjBisString;
        /// <summary>
        /// Only ShowDlg changes this value: after ShowDialog returns, or to Yes when both tables
        /// are empty.
        /// </summary>
        private DialogResult _dialogResult = DialogResult.Cancel;
        /// <summary>
        /// The default value 0 is AuswirkungenBeiLoeschen, the modal confirming mode.
        /// </summary>
        private DialogModus _modus;
        private enum DialogModus { AuswirkungenBeiLoeschen = 0, AnzeigeBuchungsHerkunft = 1 }

        #region ---Windowslayout---

        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            // A new delegate for the same instance and method is equal to the one added in the
            // constructor, so this removes that subscription.
            ApplicationFactory.Application.NumberChanged -= new EventHandler<ChangeEventArgs<int>>(Application_NumberChanged);
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// The grid is read-only and hides column headers, so the band captions act as the
		/// headings. Odd rows are tinted, and row height follows the content.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dorrinex.App.Anl.FibuAnbindung.Tools.AnlBelegAuswirkungDlg));
			this.gridMain = new DevExpress.XtraGrid.GridControl();
			this.gridViewMain = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
			this.bandBewegung = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.bandWG = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.bandAfAVar = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.bandAktion = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.lblMessage = new DevExpress.XtraEditors.LabelControl();
			this.btnYes = new DevExpress.XtraEditors.SimpleButton();
			this.btnNo = new DevExpress.XtraEditors.SimpleButton();
			this.lblDeleteHinweis = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.gridMain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewMain)).BeginInit();
			this.SuspendLayout();
			// 
			// gridMain
			// 
			this.gridMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.gridMain.Location = new System.Drawing.Point(12, 51);
			this.gridMain.MainView = this.gridViewMain;
			this.gridMain.Name = "gridMain";
			this.gridMain.Size = new System.Drawing.Size(814, 262);
			this.gridMain.TabIndex = 3;
			this.gridMain.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewMain});
			// 
			// gridViewMain
			// 
			this.gridViewMain.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.bandBewegung,
            this.bandWG,
            this.bandAfAVar,
            this.bandAktion});
			this.gridViewMain.GridControl = this.gridMain;
			this.gridViewMain.Name = "gridViewMain";
			this.gridViewMain.OptionsBehavior.Editable = false;
			this.gridViewMain.OptionsBehavior.ReadOnly = true;
			this.gridViewMain.OptionsCustomization.AllowBandMoving = false;
			this.gridViewMain.OptionsCustomization.AllowColumnMoving = false;
			this.gridViewMain.OptionsCustomization.AllowGroup = false;
			this.gridViewMain.OptionsCustomization.AllowQuickHideColumns = false;
			this.gridViewMain.OptionsMenu.EnableColumnMenu = false;
			this.gridViewMain.OptionsView.EnableAppearanceOddRow = true;
			this.gridViewMain.OptionsView.RowAutoHeight = true;
			this.gridViewMain.OptionsView.ShowColumnHeaders = false;
			this.gridViewMain.OptionsView.ShowGroupPanel = false;
			this.gridViewMain.OptionsView.ShowIndicator = false;
			this.gridViewMain.DoubleClick += new System.EventHandler(this.gridViewMain_DoubleClick);
			// 
			// bandBewegung
			// 
			this.bandBewegung.Caption = "Bewegung";
			this.bandBewegung.Name = "bandBewegung";
			this.bandBewegung.VisibleIndex = 0;
			this.bandBewegung.Width = 136;
			// 
			// bandWG
			// 
			this.bandWG.Caption = "Wirtschaftsgut";
			this.bandWG.Name = "bandWG";
			this.bandWG.VisibleIndex = 1;
			this.bandWG.Width = 219;
			// 
			// bandAfAVar
			// 
			this.bandAfAVar.Caption = "AfA-Variante";
			this.bandAfAVar.Name = "bandAfAVar";
			this.bandAfAVar.VisibleIndex = 2;
			this.bandAfAVar.Width = 111;
			// 
			// bandAktion
			// 
			this.bandAktion.Caption = "Aktion";
			this.bandAktion.MinWidth = 100;
			this.bandAktion.Name = "bandAktion";
			this.bandAktion.VisibleIndex = 3;
			this.bandAktion.Width = 283;
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point(13, 13);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(700, 13);
			this.lblMessage.TabIndex = 1;
			this.lblMessage.Text = "Die Änderung in der Finanzbuchhaltung hat folgende Auswirkungen auf die Anlagenbu" +
				"chhaltung. Sollen die Änderungen nun duchgeführt werden?";
			// 
			// btnYes
			// 
			this.btnYes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.btnYes.Location = new System.Drawing.Point(627, 319);
			this.btnYes.Name = "btnYes";
			this.btnYes.Size = new System.Drawing.Size(94, 23);
			this.btnYes.TabIndex = 1;
			this.btnYes.Text = "Ja";
			// 
			// btnNo
			// 
			this.btnNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.btnNo.Location = new System.Drawing.Point(727, 319);
			this.btnNo.Name = "btnNo";
			this.btnNo.Size = new System.Drawing.Size(99, 23);
			this.btnNo.TabIndex = 2;
			this.btnNo.Text = "Nein";
			this.btnNo.Click += new System.EventHandler(this.btnNo_Click);
			// 
			// lblDeleteHinweis
			// 
			this.lblDeleteHinweis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblDeleteHinweis.Location = new System.Drawing.Point(13, 319);
			this.lblDeleteHinweis.Name = "lblDeleteHinweis";
			this.lblDeleteHinweis.Size = new System.Drawing.Size(284, 13);
			this.lblDeleteHinweis.TabIndex = 4;
			this.lblDeleteHinweis.Text = "* Das Wirtschaftsgut oder die AfA-Variante wurde gelöscht";
			this.lblDeleteHinweis.Visible = false;
			// 
			// AnlBelegAuswirkungDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(838, 349);
			this.Controls.Add(this.lblDeleteHinweis);
			this.Controls.Add(this.btnNo);
			this.Controls.Add(this.btnYes);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.gridMain);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "AnlBelegAuswirkungDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Anlagenbuchhaltung";
			((System.ComponentModel.ISupportInitialize)(this.gridMain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewMain)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private GridControl gridMain;
		private LabelControl lblMessage;
		private SimpleButton btnYes;
		private SimpleButton btnNo;
		private BandedGridView gridViewMain;
		private GridBand bandBewegung;
		private GridBand bandWG;
		private GridBand bandAfAVar;
		private GridBand bandAktion;

        #endregion
        private LabelControl lblDeleteHinweis;
    }


    /// <summary>
    /// Turns a ShowDlg call into either a disposable modal dialog or the one shared modeless
    /// listing.
    /// </summary>
    public class AnlBelegAuswirkungDlgStatic
    {
        /// <summary>
        /// One shared instance. A repeated ShowDlg reuses the open dialog and brings it to the
        /// front.
        /// </summary>
        private static AnlBelegAuswirkungDlg _dialog;

        public AnlBelegAuswirkungDlgStatic()
        {
            ApplicationFactory.Application.NumberChanged += new EventHandler<ChangeEventArgs<int>>(Application_NumberChanged);
        }

        void Application_NumberChanged(object sender, ChangeEventArgs<int> e)
        {
            // After a company change the next ShowDlg builds a new dialog instead of reusing the
            // old one.
            _dialog = null;
        }

        public void ShowDlg(string dataSetGUID, string modus, string wjVon, string wjBis)
        {
            // Any mode other than "2" uses its own dialog inside a using block. ShowDialog blocks,
            // so the dialog is disposed only after the user has closed it.
            if (!modus.Equals("2"))
            {
                using (AnlBelegAuswirkungDlg modalDialog = new AnlBelegAuswirkungDlg())
                {
                    modalDialog.ShowDlg(dataSetGUID, modus, wjVon, wjBis);
                }
                return;
            }

            if (_dialog == null)
            {
                _dialog = new AnlBelegAuswirkungDlg();
                // This handler clears _dialog as soon as the user or a company change closes the
                // form.
                _dialog.FormClosed += new FormClosedEventHandler(_dialog_FormClosed);
            }

            _dialog.ShowDlg(dataSetGUID, modus, wjVon, wjBis);
            // When _dialog was already open, this raises it above other windows. Show alone does
            // not do that for a form that is already visible.
            _dialog.BringToFront();
        }

        void _dialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Drops the closed form so that the next call creates a fresh one.
            _dialog = null;
        }
    }
}
