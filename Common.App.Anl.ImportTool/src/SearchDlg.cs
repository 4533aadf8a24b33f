/*
 * Shows a small search form that raises OnSearch with a fresh OnSearchEventArgs. The button and
 * the Return key both go through StartSearch. The Return key is caught at form level. After the
 * handler returns, StartSearch reads its Result and message to show or hide the error label.
 */
namespace Common.App.Anl.ImportTool
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;

	public class SearchDlg : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.TextEdit txtSearchString;
		private DevExpress.XtraEditors.SimpleButton btnSearch;
		private DevExpress.XtraEditors.ComboBoxEdit comboSearchArea;
		private DevExpress.XtraEditors.LabelControl lblHinweis;
		private DevExpress.XtraEditors.LabelControl lblError;


		public delegate void OnSearchDelegate(object sender, OnSearchEventArgs eventArgs);

		/// <summary>
		/// Handlers must set Result to true on a hit, since it starts false and false is treated as
		/// a failed search.
		/// </summary>
		public event OnSearchDelegate OnSearch;
		

		public SearchDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			StartSearch();

		}
		
		private void SearchDlg_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// KeyPreview is on, so Return pressed inside the text box also reaches this handler.
			if (e.KeyChar == (char)System.Windows.Forms.Keys.Return)
			{
				StartSearch();
			}

		}


		private void StartSearch()
		{
			// Nothing happens when there is no subscriber or the text box has never been given a
			// value.
			if (OnSearch != null && txtSearchString.EditValue != null)
			{
				OnSearchEventArgs eventArgs = new OnSearchEventArgs();
				switch(comboSearchArea.SelectedIndex)
				{
					case 0 :
						eventArgs.SearchArea = OnSearchEventArgs.SearchAreaEnum.CurrentTable;
						break;
					case 1 :
						eventArgs.SearchArea = OnSearchEventArgs.SearchAreaEnum.AllTables;
						break;
					// With no selection the area keeps the enum default, CurrentTable.
					default:
						break;
				}

				eventArgs.SearchString           = txtSearchString.EditValue.ToString();
				// Always true here, because the form offers no way to start from the top.
				eventArgs.SearchFromCurrentPosition = true;


				OnSearch(this, eventArgs);

				if (eventArgs.Result == false)
				{
					// A failure without a message leaves the label as it was, including any
					// earlier message text.
					if (!string.IsNullOrEmpty(eventArgs.ResultMessage))
					{
						this.lblError.Visible = true;
						this.lblError.Text = eventArgs.ResultMessage;
					}
				}
				else
				{
					this.lblError.Visible = false;
				}
			}
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtSearchString = new DevExpress.XtraEditors.TextEdit();
			this.btnSearch = new DevExpress.XtraEditors.SimpleButton();
			this.comboSearchArea = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lblHinweis = new DevExpress.XtraEditors.LabelControl();
			this.lblError = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.txtSearchString.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboSearchArea.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// txtSearchString
			// 
			this.txtSearchString.Location = new System.Drawing.Point(5, 9);
			this.txtSearchString.Name = "txtSearchString";
			this.txtSearchString.Size = new System.Drawing.Size(225, 20);
			this.txtSearchString.TabIndex = 0;
			// 
			// btnSearch
			// 
			this.btnSearch.Location = new System.Drawing.Point(277, 67);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(75, 23);
			this.btnSearch.TabIndex = 2;
			this.btnSearch.Text = "Suchen";
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// comboSearchArea
			// 
			this.comboSearchArea.EditValue = "Alle Tabellen";
			this.comboSearchArea.Location = new System.Drawing.Point(236, 9);
			this.comboSearchArea.Name = "comboSearchArea";
			this.comboSearchArea.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																													new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboSearchArea.Properties.Items.AddRange(new object[] {
																			"Aktuelle Tabelle",
																			"Alle Tabellen"});
			this.comboSearchArea.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboSearchArea.Size = new System.Drawing.Size(116, 20);
			this.comboSearchArea.TabIndex = 3;
			// 
			// lblHinweis
			// 
			this.lblHinweis.Appearance.ForeColor = System.Drawing.Color.Blue;
			this.lblHinweis.Location = new System.Drawing.Point(5, 35);
			this.lblHinweis.Name = "lblHinweis";
			this.lblHinweis.Size = new System.Drawing.Size(347, 26);
			this.lblHinweis.TabIndex = 4;
			this.lblHinweis.Text = "Suchwörter können mit \";\" kombiniert werden. Es werden nur Ergebnisse\r\nangezeigt," +
				" wenn in einer Tabelle alle Begriffe enthalten sind.";
			// 
			// lblError
			// 
			this.lblError.Location = new System.Drawing.Point(163, 96);
			this.lblError.Name = "lblError";
			this.lblError.Size = new System.Drawing.Size(186, 13);
			this.lblError.TabIndex = 5;
			this.lblError.Text = "Es wurden keine Ergebnisse gefunden.";
			this.lblError.Visible = false;
			// 
			// SearchDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(361, 110);
			this.Controls.Add(this.lblError);
			this.Controls.Add(this.lblHinweis);
			this.Controls.Add(this.comboSearchArea);
			this.Controls.Add(this.btnSearch);
			this.Controls.Add(this.txtSearchString);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.KeyPreview = true;
			this.Name = "SearchDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Nach Spalten suchen";
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SearchDlg_KeyPress);
			((System.ComponentModel.ISupportInitialize)(this.txtSearchString.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboSearchArea.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
