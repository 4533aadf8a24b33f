/*
 * Shows a read-only grid of mandates that have new tax numbers and lets the user choose Speichern
 * or Abbrechen. The constructor stores the caller's list. The Load handler then binds that list to
 * the grid through a BindingSource. The Mandant column has no backing property, so the
 * unbound-data handler computes its text for each row. The button the user clicks sets the
 * DialogResult, and VollmachtsListe returns the same list the dialog was given.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Mask;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using Common.Business.Global.Elster.VdbVvw;
using DevExpress.XtraEditors.Controls;
using Dorrinex.Configuration;
using Dorrinex.Framework.Base;
using Common.UI.Global.Elster;

namespace Common.Business.Global.Elster.VdbVvw
{
    public class VDBNewTaxnumbersDialog : XtraForm
    {
        private List<VollmachtMitNeuerStNr> vollmachtsListe;

        private IContainer components;

        private LabelControl labelControl1;

        private SimpleButton btnOk;

        private GridControl gridControl1;

        private GridView gridView1;

        private GridColumn gridColumn2;

        private RepositoryItemTextEdit repositoryItemTextEdit1;

        private RepositoryItemTextEdit repositoryItemTextEdit2;

        private BindingSource bindingSource1;

        private GridColumn gridColumn1;

        private GridColumn gridColumn3;

        private GridColumn gridColumn4;

        private SimpleButton btnSpeichernCSV;

        public List<VollmachtMitNeuerStNr> VollmachtsListe => vollmachtsListe;

        public VDBNewTaxnumbersDialog(List<VollmachtMitNeuerStNr> liste)
        {
            StartPosition = FormStartPosition.CenterScreen;
            // The list is kept by reference, and no code in the dialog changes it.
            vollmachtsListe = liste;
            InitializeComponent();
        }

        private void VDBNewTaxnumbersDialog_Load(object sender, EventArgs e)
        {
            // Rows flow from this list to gridControl1 through bindingSource1, which
            // InitializeComponent assigned as the grid's DataSource.
            bindingSource1.DataSource = vollmachtsListe;
        }

        private void btnDeleteAbbrechen_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void gridView1_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            // Only gridColumn2 is computed here. The other columns read ClientId, TaxOfficeId and
            // TaxNumber straight from each row.
            if (!(e.Column.FieldName == "DisplayName"))
            {
                return;
            }

            VollmachtMitNeuerStNr vollmachtMitNeuerStNr = e.Row as VollmachtMitNeuerStNr;
            if (vollmachtMitNeuerStNr != null)
            {
                // Example: with an empty CompanyName, Lastname X and Firstname Y, the result is
                // "X, Y". Any non-empty CompanyName is used instead of the names.
                if (vollmachtMitNeuerStNr.CompanyName == null || vollmachtMitNeuerStNr.CompanyName == "")
                {
                    e.Value = vollmachtMitNeuerStNr.Lastname + ", " + vollmachtMitNeuerStNr.Firstname;
                }
                else
                {
                    e.Value = vollmachtMitNeuerStNr.CompanyName;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// btnSpeichernCSV returns DialogResult.OK and btnOk returns Cancel, so either button
        /// closes the modal dialog. All four grid columns have editing turned off.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            labelControl1 = new LabelControl();
            btnOk = new SimpleButton();
            gridControl1 = new GridControl();
            bindingSource1 = new BindingSource(components);
            gridView1 = new GridView();
            gridColumn1 = new GridColumn();
            gridColumn2 = new GridColumn();
            gridColumn3 = new GridColumn();
            gridColumn4 = new GridColumn();
            repositoryItemTextEdit1 = new RepositoryItemTextEdit();
            repositoryItemTextEdit2 = new RepositoryItemTextEdit();
            btnSpeichernCSV = new SimpleButton();
            ((ISupportInitialize)gridControl1).BeginInit();
            ((ISupportInitialize)bindingSource1).BeginInit();
            ((ISupportInitialize)gridView1).BeginInit();
            ((ISupportInitialize)repositoryItemTextEdit1).BeginInit();
            ((ISupportInitialize)repositoryItemTextEdit2).BeginInit();
            SuspendLayout();
            // 
            // labelControl1
            // 
            labelControl1.Location = new Point(9, 13);
            labelControl1.Name = "labelControl1";
            labelControl1.ShowLineShadow = false;
            labelControl1.Size = new Size(698, 16);
            labelControl1.TabIndex = 2;
            labelControl1.Text = "Für folgende Mandate liegen neue Steuernummern in der VDB vor, die in den Stammdaten nachgetragen werden können:";
            // 
            // btnOk
            // 
            btnOk.DialogResult = DialogResult.Cancel;
            btnOk.Location = new Point(708, 279);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(94, 29);
            btnOk.TabIndex = 6;
            btnOk.Text = "Abbrechen";
            btnOk.Click += new EventHandler(btnDeleteAbbrechen_Click);
            // 
            // gridControl1
            // 
            gridControl1.DataSource = bindingSource1;
            gridControl1.EmbeddedNavigator.Margin = new Padding(3, 4, 3, 4);
            gridControl1.Location = new Point(7, 45);
            gridControl1.MainView = gridView1;
            gridControl1.Margin = new Padding(3, 4, 3, 4);
            gridControl1.Name = "gridControl1";
            gridControl1.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemTextEdit1, repositoryItemTextEdit2 });
            gridControl1.ShowOnlyPredefinedDetails = true;
            gridControl1.Size = new Size(795, 227);
            gridControl1.TabIndex = 7;
            gridControl1.ViewCollection.AddRange(new BaseView[] { gridView1 });
            // 
            // gridView1
            // 
            gridView1.Columns.AddRange(new GridColumn[] { gridColumn1, gridColumn2, gridColumn3, gridColumn4 });
            gridView1.DetailHeight = 431;
            gridView1.GridControl = gridControl1;
            gridView1.Name = "gridView1";
            gridView1.OptionsBehavior.EditorShowMode = EditorShowMode.MouseUp;
            gridView1.OptionsCustomization.AllowGroup = false;
            gridView1.OptionsPrint.PrintDetails = true;
            gridView1.OptionsView.ShowGroupPanel = false;
            gridView1.CustomUnboundColumnData += new CustomColumnDataEventHandler(gridView1_CustomUnboundColumnData);
            // 
            // gridColumn1
            // 
            gridColumn1.Caption = "MandantNr";
            gridColumn1.FieldName = "ClientId";
            gridColumn1.MinWidth = 25;
            gridColumn1.Name = "gridColumn1";
            gridColumn1.OptionsColumn.AllowEdit = false;
            gridColumn1.Visible = true;
            gridColumn1.VisibleIndex = 0;
            gridColumn1.Width = 108;
            // 
            // gridColumn2
            // 
            gridColumn2.Caption = "Mandant";
            gridColumn2.FieldName = "DisplayName";
            gridColumn2.MinWidth = 23;
            gridColumn2.Name = "gridColumn2";
            gridColumn2.OptionsColumn.AllowEdit = false;
            gridColumn2.UnboundType = UnboundColumnType.String;
            gridColumn2.Visible = true;
            gridColumn2.VisibleIndex = 1;
            gridColumn2.Width = 408;
            // 
            // gridColumn3
            // 
            gridColumn3.Caption = "FinanzamtNr";
            gridColumn3.FieldName = "TaxOfficeId";
            gridColumn3.MinWidth = 25;
            gridColumn3.Name = "gridColumn3";
            gridColumn3.OptionsColumn.AllowEdit = false;
            gridColumn3.Visible = true;
            gridColumn3.VisibleIndex = 2;
            gridColumn3.Width = 93;
            // 
            // gridColumn4
            // 
            gridColumn4.Caption = "Steuernummer";
            gridColumn4.FieldName = "TaxNumber";
            gridColumn4.MinWidth = 25;
            gridColumn4.Name = "gridColumn4";
            gridColumn4.OptionsColumn.AllowEdit = false;
            gridColumn4.OptionsFilter.AllowFilter = false;
            gridColumn4.Visible = true;
            gridColumn4.VisibleIndex = 3;
            gridColumn4.Width = 156;
            // 
            // repositoryItemTextEdit1
            // 
            repositoryItemTextEdit1.AutoHeight = false;
            repositoryItemTextEdit1.Mask.EditMask = ">AAAA-AAAA-AAAA";
            repositoryItemTextEdit1.Mask.MaskType = MaskType.Simple;
            repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // repositoryItemTextEdit2
            // 
            repositoryItemTextEdit2.AutoHeight = false;
            repositoryItemTextEdit2.Mask.EditMask = "99 999 999 999";
            repositoryItemTextEdit2.Mask.MaskType = MaskType.Simple;
            repositoryItemTextEdit2.Mask.UseMaskAsDisplayFormat = true;
            repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            // 
            // btnSpeichernCSV
            // 
            btnSpeichernCSV.DialogResult = DialogResult.OK;
            btnSpeichernCSV.Location = new Point(599, 279);
            btnSpeichernCSV.Name = "btnSpeichernCSV";
            btnSpeichernCSV.Size = new Size(94, 29);
            btnSpeichernCSV.TabIndex = 8;
            btnSpeichernCSV.Text = "Speichern";
            // 
            // VDBNewTaxnumbersDialog
            // 
            AutoScaleDimensions = new SizeF(7f, 16f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(810, 317);
            Controls.Add(btnSpeichernCSV);
            Controls.Add(gridControl1);
            Controls.Add(btnOk);
            Controls.Add(labelControl1);
            IconOptions.ShowIcon = false;
            Margin = new Padding(3, 4, 3, 4);
            Name = "VDBNewTaxnumbersDialog";
            Text = "Neue Steuernummern in der VDB";
            Load += new EventHandler(VDBNewTaxnumbersDialog_Load);
            ((ISupportInitialize)gridControl1).EndInit();
            ((ISupportInitialize)bindingSource1).EndInit();
            ((ISupportInitialize)gridView1).EndInit();
            ((ISupportInitialize)repositoryItemTextEdit1).EndInit();
            ((ISupportInitialize)repositoryItemTextEdit2).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
