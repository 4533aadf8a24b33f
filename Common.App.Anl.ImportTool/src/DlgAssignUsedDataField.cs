/*
 * Asks the user what to do with a data field that is already assigned as a transfer field to
 * another column, possibly in another source file. The constructor builds the message, enables the
 * three radio options according to the item's state, and preselects the first enabled one.
 * RefreshExplanation keeps the description text and the variant input in step with the selection.
 * On OK, btnOk_Click applies the chosen option to _itemToAssign, and the form then closes through
 * the OK button's DialogResult.
 */
using System;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using Common.App.Anl.ImportTool.Model;
using Common.App.Anl.ImportTool.Properties;

namespace Common.App.Anl.ImportTool
{
	/// <summary>
	/// Dialog vor dem Hinzufügen eines Datenfeldes
	/// </summary>
	public class DlgAssignUsedDataField : DevExpress.XtraEditors.XtraForm
	{
        /// <summary>
        /// Fixed at construction. OK applies the chosen option to _itemToAssign and may delete the
        /// field from the other file's data table.
        /// </summary>
        private readonly BindSourceFile _otherSourceFile;
        /// <summary>
        /// Used only in the move option, where it is passed to GetDataTable for the other source
        /// file.
        /// </summary>
        private readonly Worker _worker;
        /// <summary>
        /// Only this item is changed on OK; it receives the flag, the copied settings or the new
        /// variant number.
        /// </summary>
        private readonly BindDataFieldItem _itemToAssign;
        /// <summary>
        /// Only read: its ColumName goes into the message, and it is the source for CopyFrom.
        /// </summary>
        private readonly BindDataFieldItem _otherDataFieldItem;

		private System.ComponentModel.IContainer components = null;

        private LabelControl lblMessage;
        private RadioGroup radioOptions;
        private SimpleButton btnOk;
        private SimpleButton btnCancel;
        private LabelControl lblExplanation;
        private GroupControl groupExpl;
        private LabelControl lblAfAVariante;
        /// <summary>
        /// Has a numeric mask with format "d", yet the text is still checked with TryParse on OK,
        /// since it may be empty.
        /// </summary>
        private TextEdit txtAfAVariante;

        /// <summary>
        /// Erstellt ein neue Instanz von DlgAssignUsedDataField.
        /// </summary>
        /// <param name="worker">Die Worker-Instanz.</param>
        /// <param name="currentSourceFile">Die Datenquelle die aktuell ausgewählt ist.</param>
        /// <param name="otherSourceFile">Die Quelldatei in der das Datenfeld bereits verwendet wird.</param>
        /// <param name="itemToAssign">Zuzuweisendes Feld.</param>
        /// <param name="otherDataItem">Verwendetes Feld.</param>
        public DlgAssignUsedDataField(Worker worker, BindSourceFile currentSourceFile, BindSourceFile otherSourceFile, BindDataFieldItem itemToAssign, BindDataFieldItem otherDataItem)
        {
            Static.AddHelpId(this, "HID_ANLAGENBUCHHALTUNG_VERKNFCPFEN_MEHRERER_DATEIEN");
            _worker = worker;
            _otherSourceFile = otherSourceFile;
            _itemToAssign = itemToAssign;
            _otherDataFieldItem = otherDataItem;

            // Has to run before the message, option states and variant text are set below, because
            // the controls are created here.
            InitializeComponent();

            // The file title is added only when the field is used in a different source file than
            // the current one.
            string msg = "Das Datenfeld ist bereits der Spalte " + otherDataItem.ColumName;
            if (otherSourceFile != currentSourceFile)
            {
                msg += " in ";
                msg += otherSourceFile.Title;
            }
            // Example: column "Betrag" used in a file titled "Anlagen" reads "Das Datenfeld ist
            // bereits der Spalte Betrag in Anlagen als Übernahmefeld zugeordnet." followed by the
            // prompt.
            msg += " als Übernahmefeld zugeordnet.\n\n";
            msg += "Bitte wählen Sie eine Option.";
            lblMessage.Text = msg;

            // A variant of 0 disables the third option. Otherwise the next number is suggested,
            // e.g. variant 3 prefills 4.
            ulong afaVariante = itemToAssign.AfAVariante;
            if (afaVariante != 0)
            {
                afaVariante++;
                txtAfAVariante.Text = afaVariante.ToString();
                this.radioOptions.Properties.Items[2].Enabled = true;
            }
            else
            {
                this.radioOptions.Properties.Items[2].Enabled = false;
            }

            // Option 1 (move) is never disabled in this constructor, so the loop below selects
            // index 0 or 1.
            if (!itemToAssign.IsOptionAvailable(BindDataFieldItem.OPTION_ASSIGN_AS_ID_FIELD))
                this.radioOptions.Properties.Items[0].Enabled = false;
            // Selects the first enabled option. The post-increment assigns i before incrementing,
            // so the index matches the item's position. If every option is disabled, nothing is
            // selected here.
            int i = 0;
            foreach (RadioGroupItem item in this.radioOptions.Properties.Items)
            {
                if (item.Enabled)
                {
                    // Example: with option 0 disabled, the first pass skips it and increments i to
                    // 1. Item 1 is enabled, so SelectedIndex becomes 1.
                    this.radioOptions.SelectedIndex = i++;
                    break;
                }
                i++;
            }


            // Called directly so the explanation matches the initial selection whether or not the
            // change event fired.
            RefreshExplanation();
        }

        private void radioOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshExplanation();
        }

        private void RefreshExplanation()
        {
            // Only the third option uses the variant field, so it is disabled here and re-enabled
            // for OPTION_ASSIGN_DATAFIELD_AS_OTHER_AFA_VARIANTE.
            lblAfAVariante.Enabled =txtAfAVariante.Enabled = false;

            // The case labels need the OPTION_ values to be compile-time constants matching the
            // radio item positions.
            switch (radioOptions.SelectedIndex)
            {
                case BindDataFieldItem.OPTION_MOVE_DATAFIELD_SET:
                    lblExplanation.Text = Resources.OPTION_MOVE_DATAFIELD;
                    break;
                case BindDataFieldItem.OPTION_ASSIGN_DATAFIELD_AS_OTHER_AFA_VARIANTE:
                    lblAfAVariante.Enabled = txtAfAVariante.Enabled = true;
                    lblExplanation.Text = Resources.OPTION_ASSIGN_CHANGE_AFA_VAR;
                    break;
                // Covers option 0 and an empty selection (-1).
                default:
                    lblExplanation.Text = Resources.OPTION_ASSIGN_AS_ID_FIELD;
                    break;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The radio item order must match the OPTION_ constants in BindDataFieldItem, because
            // the index is compared to them directly.
            var selIndex = this.radioOptions.SelectedIndex;
            switch (selIndex)
            {
                // Only the flag is set. Nothing is copied, and the other file keeps its
                // assignment.
                case BindDataFieldItem.OPTION_ASSIGN_AS_ID_FIELD:
                    _itemToAssign.IdentificationField = true;
                    break;
                case BindDataFieldItem.OPTION_MOVE_DATAFIELD_SET:
                    _itemToAssign.IdentificationField = false;
                    _itemToAssign.CopyFrom(_otherDataFieldItem);
                    {
                        // The field is removed from the other file's table only after copying;
                        // when that file has no table, nothing is deleted.
                        BindSourceFileDataTable dt = _otherSourceFile.GetDataTable(_worker, false);
                        // The table is requested with false as the second argument; a null result
                        // skips the deletion.
                        if (dt != null)
                            dt.DeleteDataField(_itemToAssign.DorrinexID);
                    }
                    break;
                case BindDataFieldItem.OPTION_ASSIGN_DATAFIELD_AS_OTHER_AFA_VARIANTE:
                    // Empty or non-numeric text leaves the item unchanged, yet the dialog still
                    // closes with OK through the button's DialogResult.
                    if (UInt64.TryParse(txtAfAVariante.Text, out ulong var))
                    {
                        // Unlike the move option, the field is not deleted from the other file, so
                        // both assignments remain. This item differs by its variant number, e.g. 3
                        // prefilled as 4 gives AfAVariante 4.
                        _itemToAssign.CopyFrom(_otherDataFieldItem);
                        // Both assignments come after CopyFrom, so they win over whatever it
                        // copied.
                        _itemToAssign.IdentificationField = false;
                        _itemToAssign.AfAVariante = var;
                    }
                    break;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnOk and btnCancel carry DialogResult values, so a click closes the modal form with
        /// that result without calling Close. For OK, btnOk_Click runs first.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMessage = new DevExpress.XtraEditors.LabelControl();
            this.radioOptions = new DevExpress.XtraEditors.RadioGroup();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.lblExplanation = new DevExpress.XtraEditors.LabelControl();
            this.groupExpl = new DevExpress.XtraEditors.GroupControl();
            this.lblAfAVariante = new DevExpress.XtraEditors.LabelControl();
            this.txtAfAVariante = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.radioOptions.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupExpl)).BeginInit();
            this.groupExpl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtAfAVariante.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblMessage.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblMessage.Location = new System.Drawing.Point(12, 12);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(231, 13);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "Label";
            // 
            // radioOptions
            // 
            this.radioOptions.Location = new System.Drawing.Point(12, 83);
            this.radioOptions.Name = "radioOptions";
            this.radioOptions.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Als Identifikationsfeld einfügen"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Übernahmefeld hierher verschieben"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Für andere AfA-Variante übernehmen")});
            this.radioOptions.Size = new System.Drawing.Size(231, 68);
            this.radioOptions.TabIndex = 1;
            this.radioOptions.SelectedIndexChanged += new System.EventHandler(this.radioOptions_SelectedIndexChanged);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(87, 254);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(168, 254);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Abbrechen";
            // 
            // lblExplanation
            // 
            this.lblExplanation.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblExplanation.Location = new System.Drawing.Point(5, 24);
            this.lblExplanation.Name = "lblExplanation";
            this.lblExplanation.Size = new System.Drawing.Size(221, 13);
            this.lblExplanation.TabIndex = 2;
            this.lblExplanation.Text = "labelControl1";
            // 
            // groupExpl
            // 
            this.groupExpl.Controls.Add(this.lblExplanation);
            this.groupExpl.Location = new System.Drawing.Point(12, 180);
            this.groupExpl.Name = "groupExpl";
            this.groupExpl.Size = new System.Drawing.Size(231, 68);
            this.groupExpl.TabIndex = 5;
            this.groupExpl.Text = "Beschreibung";
            // 
            // lblAfAVariante
            // 
            this.lblAfAVariante.Location = new System.Drawing.Point(130, 157);
            this.lblAfAVariante.Name = "lblAfAVariante";
            this.lblAfAVariante.Size = new System.Drawing.Size(62, 13);
            this.lblAfAVariante.TabIndex = 6;
            this.lblAfAVariante.Text = "AfA-Variante";
            // 
            // txtAfAVariante
            // 
            this.txtAfAVariante.Location = new System.Drawing.Point(198, 154);
            this.txtAfAVariante.Name = "txtAfAVariante";
            this.txtAfAVariante.Properties.Mask.EditMask = "d";
            this.txtAfAVariante.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtAfAVariante.Size = new System.Drawing.Size(45, 20);
            this.txtAfAVariante.TabIndex = 7;
            // 
            // DlgAssignUsedDataField
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(254, 285);
            this.Controls.Add(this.txtAfAVariante);
            this.Controls.Add(this.lblAfAVariante);
            this.Controls.Add(this.groupExpl);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.radioOptions);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DlgAssignUsedDataField";
            this.ShowIcon = false;
            this.Text = "Datenfeld zuweisen";
            ((System.ComponentModel.ISupportInitialize)(this.radioOptions.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupExpl)).EndInit();
            this.groupExpl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtAfAVariante.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
