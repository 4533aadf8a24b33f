namespace Common.Business.Global.Elster.VdbVvw;
partial class OrganisationDialog
{

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.btnOrganisationOk = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // btnOrganisationOk
            // 
            this.btnOrganisationOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOrganisationOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOrganisationOk.Location = new System.Drawing.Point(474, 525);
            this.btnOrganisationOk.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnOrganisationOk.Name = "btnOrganisationOk";
            this.btnOrganisationOk.Size = new System.Drawing.Size(114, 28);
            this.btnOrganisationOk.TabIndex = 0;
            this.btnOrganisationOk.Text = "Ok";
            this.btnOrganisationOk.Click += new System.EventHandler(this.btnOrganisationOk_Click);
            // 
            // OrganisationDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 566);
            this.Controls.Add(this.btnOrganisationOk);
            this.IconOptions.ShowIcon = false;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "OrganisationDialog";
            this.Text = "Auswahl der Organisation";
            this.ResumeLayout(false);

    }
    private DevExpress.XtraEditors.SimpleButton btnOrganisationOk;

    #endregion
}
