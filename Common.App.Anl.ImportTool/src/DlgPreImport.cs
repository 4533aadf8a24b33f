/*
 * Shows a dialog where the user picks a target folder and ticks which clients (BindMandant items)
 * to convert. The constructor fills the folder box from the saved VDBPath setting and loads the
 * client list from the Worker into a grid. The grid stays grouped by advisor number only when the
 * worker reports a client manager. Group rows are painted with their own checkbox, and clicking
 * one toggles Convert on all clients with that advisor number. On OK the folder is checked, and
 * created if the user agrees; then the ticked clients are collected and the folder is saved to
 * settings. After DialogResult.OK the caller reads SelectedMandanten and SelectedPath.
 */
using Common.App.Anl.ImportTool.Model;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Common.App.Anl.ImportTool {
	public partial class DlgPreImport : DevExpress.XtraEditors.XtraForm {
		private const string APPVAR_VDB_PATH = "VDBPath";
		private readonly Worker _worker;
		/// <summary>
		/// Set by ValidateMandantenList, which runs only after the path passed, so it stays null
		/// until then.
		/// </summary>
		private List<BindMandant> _retMandanten;
		/// <summary>
		/// Set whenever the folder box is non-empty, even if creating the folder was declined or
		/// failed.
		/// </summary>
		private string _retPath;
		private RepositoryItemCheckEdit _groupRowCheckBox;	

		private IContainer components = null;
		private GridControl gridControlMandanten;
		private GridView gridViewMandanten;
		private GridColumn colCheckConvert;
		private GridColumn colNummer;
		private GridColumn colBezeichnung;
		private RepositoryItemCheckEdit repositoryItemCheckConvert;
		private LabelControl labelControl1;
		private ButtonEdit buttonEditTargetDir;
		private SimpleButton btnOK;
		private SimpleButton btnCancel;
		private SimpleButton btnAlle;
		private SimpleButton btnKeine;
		private RepositoryItemProgressBar repositoryItemProgressBar;
		private GridColumn colBeraterNummer;

		public List<BindMandant> SelectedMandanten {
			get { return _retMandanten; }
		}

		public string SelectedPath {
			get { return _retPath; }
		}
		
		public DlgPreImport(Worker worker) {
			_worker = worker;

			// Must run before the folder box and grid are used below, since it creates them.
			InitializeComponent();
			var path = Properties.Settings.Default.VDBPath;
			if (!string.IsNullOrEmpty(path))
				buttonEditTargetDir.Text = path;

			RefreshMandantenList();
		}

		private void RefreshMandantenList() {
			var hasMandManager = false;
			// The out flag decides whether the designer's advisor grouping is kept.
			gridControlMandanten.DataSource = _worker.GetAvailableMandanten(out hasMandManager);
			gridControlMandanten.RefreshDataSource();
			if (hasMandManager == false) {
				// The designer's GroupCount of 1 groups by the first sort column, the advisor
				// number; -1 removes that grouping and shows a flat list.
				colBeraterNummer.GroupIndex = -1;
				colBeraterNummer.Visible = false;
			}
			else {
				gridViewMandanten.ExpandAllGroups();
			}
		}

		private void buttonEditTargetDir_ButtonClick(object sender, ButtonPressedEventArgs e) {			
			var folderBrowser = new FolderBrowserDialog();
			folderBrowser.Description = "Zielordner wählen";
			if (folderBrowser.ShowDialog() == DialogResult.OK) {
				buttonEditTargetDir.Text = folderBrowser.SelectedPath;
			}
		}

		private bool ValidateMandantenList() {
			var retVal = false;

			var list = gridViewMandanten.DataSource as List<BindMandant>;
			// Holds the same BindMandant objects in a new list, e.g. three clients with two ticked
			// give a list of two.
			_retMandanten = list.Where(item => item.Convert).ToList();
			if (_retMandanten != null && _retMandanten.Count > 0) {				
				retVal = true;
			}
			else {
				MessageBox.Show("Kein Mandant ausgewählt", "Konvertieren", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			return retVal;
		}

		private bool ValidatePath() {
			var retVal = false;

			// The raw text is used, so a typed path counts the same as one chosen in the folder
			// browser.
			string selectedPath = buttonEditTargetDir.Text;
			if (!string.IsNullOrEmpty(selectedPath)) {
				if (!Directory.Exists(selectedPath)) {
					// Only Yes creates the folder; No or Cancel keeps the dialog open.
					if (MessageBox.Show("Das Zielverzeichnis existiert nicht, soll es angelegt werden?", "Konvertieren", 
						MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes) {
						try {
							// Also creates missing parent folders; on an exception retVal stays
							// false and the dialog stays open.
							Directory.CreateDirectory(selectedPath);
							retVal = true;
						} catch (Exception ex) {
							MessageBox.Show(ex.Message, "Konvertieren", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
					}
				}
				else {
					retVal = true;
				}
				_retPath = selectedPath;
			}
			else {
				MessageBox.Show("Es wurde kein Zielverzeichnis ausgewählt", "Konvertieren", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			return retVal;
		}

		private void btnOK_Click(object sender, EventArgs e) {
			// The path is checked first, and the client list only when the path passed.
			if (ValidatePath() && ValidateMandantenList()) {
				try {
					// A failed settings save is reported but still closes the dialog with OK.
					Properties.Settings.Default.VDBPath = _retPath;
					Properties.Settings.Default.Save();
				}
				catch (Exception ex) {
					MessageBox.Show(ex.Message, "Importtool");
				}
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		private void btnCancel_Click(object sender, EventArgs e) {
			DialogResult = DialogResult.Cancel;
			Close();	
		}

		/// <summary>
		/// Works on the whole data-source list, so clients hidden by the auto filter row are ticked
		/// or cleared too.
		/// </summary>
		private void SetAlleMandanten(bool bConvert) {
			var list = gridViewMandanten.DataSource as List<BindMandant>;
			if (list != null ) {
				foreach (var item in list) {
					item.Convert = bConvert;
				}
			}
			// Convert was changed on the objects directly, so the grid must reload to redraw row
			// and group checkboxes.
			gridViewMandanten.RefreshData();
		}

		private void btnAlle_Click(object sender, EventArgs e) {
			SetAlleMandanten(true);			
		}

		private void btnKeine_Click(object sender, EventArgs e) {
			SetAlleMandanten(false);
		}

		private void gridViewMandanten_CustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e) {
			// checkbox zeichnen in der gruppe zur markierung	
			var info = (GridGroupRowInfo)e.Info;
			// Leading spaces push the group caption right so the checkbox drawn after the expand
			// button does not cover the text.
			info.GroupText = "         " + info.GroupText.TrimStart();
			// The background is filled first because the painter draws the widened caption over
			// it.
			e.Info.Paint.FillRectangle(e.Graphics, e.Appearance.GetBackBrush(e.Cache), e.Bounds);
			// The default group row is painted first and the checkbox on top; setting Handled
			// stops the grid from painting over it again.
			e.Painter.DrawObject(e.Info);	
			Rectangle r = info.ButtonBounds;
			// The box sits 5 px right of the expand button, e.g. a button at x=10, width 12 puts
			// the box at x=27.
			r.Offset(r.Width + 5, 0);
			DrawCheckBox((e).Graphics, r, IsGroupRowChecked(e.RowHandle));
			e.Handled = true;
		}

		/// <summary>
		/// Draws the group's check box (13x13) vertically centred in r, left-aligned.
		/// </summary>
		private void DrawCheckBox(Graphics g, Rectangle r, bool Checked) {
			// Integer division centres the box, e.g. a row 20 px high gives a top offset of (20 -
			// 13) / 2 = 3.
			var box = new Rectangle(r.X, r.Y + (r.Height - 13) / 2, 13, 13);
			ControlPaint.DrawCheckBox(g, box, Checked ? ButtonState.Checked | ButtonState.Flat : ButtonState.Normal | ButtonState.Flat);
		}

		private List<BindMandant> GetMandanten(ulong berater) {
			// Clients without an advisor number never match a group, and a new list is returned
			// each call.
			return (gridViewMandanten.DataSource as List<BindMandant>).FindAll(iter => iter.BeraterNummer.HasValue && iter.BeraterNummer.Value == berater);
		}

		/// <summary>
		/// A group counts as ticked only when it has at least one client and every one of them has
		/// Convert set.
		/// </summary>
		private bool IsGroupRowChecked(int rowHandle) {
			var val = false;
			var result = gridViewMandanten.GetGroupRowValue(rowHandle);
			if (result != null) {
				// The unboxing cast needs the group value to be a boxed ulong, which a non-null
				// BeraterNummer gives.
				ulong berater = (ulong)result;
				var list = GetMandanten(berater);
				if (list != null && list.Count > 0) {
					val = true;
					foreach (var mand in list) {
						if (!mand.Convert) {
							val = false;
							break;
						}
					}
				}
			}
			return val;
		}

		/// <summary>
		/// Returns 0 when the row has no group value, so only clients with advisor number 0 match.
		/// </summary>
		private ulong GetBeraterNummer(int rowHandle) {
			ulong berater = 0;
			var result = gridViewMandanten.GetGroupRowValue(rowHandle);
			if (result != null) {
				berater = (ulong)result;
			}
			return berater;
		}

		private void gridControlMandanten_Click(object sender, EventArgs e) {
			// Click carries no coordinates, so the cursor position is mapped into grid coordinates
			// for the hit test.
			Point p = gridViewMandanten.GridControl.PointToClient(Cursor.Position);
			GridHitInfo hi = gridViewMandanten.CalcHitInfo(p);
			// Clicks on the expand button are left out so that expanding or collapsing a group
			// does not toggle its clients.
			if (hi.InRow && gridViewMandanten.IsGroupRow(hi.RowHandle) && hi.HitTest != GridHitTest.RowGroupButton) {
				// A fully ticked group gets cleared, and any other group gets fully ticked.
				bool bCheck = !IsGroupRowChecked(hi.RowHandle);
				var list = GetMandanten(GetBeraterNummer(hi.RowHandle));
				if (list != null) {
					foreach (var mand in list) {
						mand.Convert = bCheck;
					}
				}
				gridViewMandanten.RefreshData();				
			}
		}

		/// <summary>
		/// Until it is posted, a checkbox change stays in the in-place editor; PostEditor writes it
		/// to Convert at once so the group checkbox state follows.
		/// </summary>
		private void repositoryItemCheckConvert_CheckedChanged(object sender, EventArgs e) {
			// wegen autoupdate chek changed
			gridViewMandanten.PostEditor();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls and wires the event handlers above; the check column binds to the
		/// Convert property, and group rows get their clicks through the grid control's Click
		/// event.
		/// </summary>
		private void InitializeComponent() {
			this.gridControlMandanten = new GridControl();
			this.gridViewMandanten = new GridView();
			this.colCheckConvert = new GridColumn();
			this.repositoryItemCheckConvert = new RepositoryItemCheckEdit();
			this.colBeraterNummer = new GridColumn();
			this.colNummer = new GridColumn();
			this.colBezeichnung = new GridColumn();
			this.repositoryItemProgressBar = new RepositoryItemProgressBar();
			this.labelControl1 = new LabelControl();
			this.buttonEditTargetDir = new ButtonEdit();
			this.btnOK = new SimpleButton();
			this.btnCancel = new SimpleButton();
			this.btnAlle = new SimpleButton();
			this.btnKeine = new SimpleButton();
			((ISupportInitialize)(this.gridControlMandanten)).BeginInit();
			((ISupportInitialize)(this.gridViewMandanten)).BeginInit();
			((ISupportInitialize)(this.repositoryItemCheckConvert)).BeginInit();
			((ISupportInitialize)(this.repositoryItemProgressBar)).BeginInit();
			((ISupportInitialize)(this.buttonEditTargetDir.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// gridControlMandanten
			// 
			this.gridControlMandanten.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
				| AnchorStyles.Left) 
				| AnchorStyles.Right)));
			this.gridControlMandanten.Location = new Point(12, 35);
			this.gridControlMandanten.MainView = this.gridViewMandanten;
			this.gridControlMandanten.Name = "gridControlMandanten";
			this.gridControlMandanten.RepositoryItems.AddRange(new RepositoryItem[] {
				this.repositoryItemCheckConvert,
				this.repositoryItemProgressBar});
			this.gridControlMandanten.Size = new Size(754, 301);
			this.gridControlMandanten.TabIndex = 0;
			this.gridControlMandanten.ViewCollection.AddRange(new BaseView[] {
				this.gridViewMandanten});
			this.gridControlMandanten.Click += new EventHandler(this.gridControlMandanten_Click);
			// 
			// gridViewMandanten
			// 
			this.gridViewMandanten.Appearance.OddRow.BackColor = Color.FromArgb(235, 236, 251);
			this.gridViewMandanten.Appearance.OddRow.Options.UseBackColor = true;
			this.gridViewMandanten.Columns.AddRange(new GridColumn[] {
				this.colCheckConvert,
				this.colBeraterNummer,
				this.colNummer,
				this.colBezeichnung});
			this.gridViewMandanten.GridControl = this.gridControlMandanten;
			this.gridViewMandanten.GroupCount = 1;
			this.gridViewMandanten.Name = "gridViewMandanten";
			this.gridViewMandanten.OptionsCustomization.AllowColumnMoving = false;
			this.gridViewMandanten.OptionsCustomization.AllowColumnResizing = false;
			this.gridViewMandanten.OptionsCustomization.AllowGroup = false;
			this.gridViewMandanten.OptionsFilter.AllowFilterEditor = false;
			this.gridViewMandanten.OptionsFind.AllowFindPanel = false;
			this.gridViewMandanten.OptionsMenu.EnableColumnMenu = false;
			this.gridViewMandanten.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gridViewMandanten.OptionsView.EnableAppearanceOddRow = true;
			this.gridViewMandanten.OptionsView.ShowAutoFilterRow = true;
			this.gridViewMandanten.OptionsView.ShowGroupPanel = false;
			this.gridViewMandanten.OptionsView.ShowIndicator = false;
			this.gridViewMandanten.SortInfo.AddRange(new GridColumnSortInfo[] {
				new GridColumnSortInfo(this.colBeraterNummer, ColumnSortOrder.Ascending),
				new GridColumnSortInfo(this.colNummer, ColumnSortOrder.Ascending)});
			this.gridViewMandanten.CustomDrawGroupRow += new RowObjectCustomDrawEventHandler(this.gridViewMandanten_CustomDrawGroupRow);
			// 
			// colCheckConvert
			// 
			this.colCheckConvert.Caption = " ";
			this.colCheckConvert.ColumnEdit = this.repositoryItemCheckConvert;
			this.colCheckConvert.FieldName = "Convert";
			this.colCheckConvert.Name = "colCheckConvert";
			this.colCheckConvert.Visible = true;
			this.colCheckConvert.VisibleIndex = 0;
			this.colCheckConvert.Width = 41;
			// 
			// repositoryItemCheckConvert
			// 
			this.repositoryItemCheckConvert.AutoHeight = false;
			this.repositoryItemCheckConvert.Caption = "Check";
			this.repositoryItemCheckConvert.Name = "repositoryItemCheckConvert";
			this.repositoryItemCheckConvert.CheckedChanged += new EventHandler(this.repositoryItemCheckConvert_CheckedChanged);
			// 
			// colBeraterNummer
			// 
			this.colBeraterNummer.Caption = "Berater";
			this.colBeraterNummer.FieldName = "BeraterNummer";
			this.colBeraterNummer.Name = "colBeraterNummer";
			this.colBeraterNummer.OptionsColumn.AllowEdit = false;
			this.colBeraterNummer.SortMode = ColumnSortMode.Value;
			this.colBeraterNummer.Visible = true;
			this.colBeraterNummer.VisibleIndex = 3;
			// 
			// colNummer
			// 
			this.colNummer.Caption = "Nummer";
			this.colNummer.FieldName = "Number";
			this.colNummer.Name = "colNummer";
			this.colNummer.OptionsColumn.AllowEdit = false;
			this.colNummer.SortMode = ColumnSortMode.Value;
			this.colNummer.Visible = true;
			this.colNummer.VisibleIndex = 1;
			this.colNummer.Width = 200;
			// 
			// colBezeichnung
			// 
			this.colBezeichnung.Caption = "Bezeichnung";
			this.colBezeichnung.FieldName = "Name";
			this.colBezeichnung.Name = "colBezeichnung";
			this.colBezeichnung.OptionsColumn.AllowEdit = false;
			this.colBezeichnung.Visible = true;
			this.colBezeichnung.VisibleIndex = 2;
			this.colBezeichnung.Width = 643;
			// 
			// repositoryItemProgressBar
			// 
			this.repositoryItemProgressBar.Name = "repositoryItemProgressBar";
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new Point(12, 12);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new Size(48, 13);
			this.labelControl1.TabIndex = 1;
			this.labelControl1.Text = "Zielordner";
			// 
			// buttonEditTargetDir
			// 
			this.buttonEditTargetDir.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right)));
			this.buttonEditTargetDir.Location = new Point(66, 9);
			this.buttonEditTargetDir.Name = "buttonEditTargetDir";
			this.buttonEditTargetDir.Properties.Buttons.AddRange(new EditorButton[] {
				new EditorButton()});
			this.buttonEditTargetDir.Size = new Size(700, 20);
			this.buttonEditTargetDir.TabIndex = 2;
			this.buttonEditTargetDir.ButtonClick += new ButtonPressedEventHandler(this.buttonEditTargetDir_ButtonClick);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.btnOK.Location = new Point(593, 342);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(92, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "Konvertieren";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.btnCancel.Location = new Point(691, 342);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Abbrechen";
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			// 
			// btnAlle
			// 
			this.btnAlle.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.btnAlle.Location = new Point(12, 344);
			this.btnAlle.Margin = new Padding(3, 2, 3, 2);
			this.btnAlle.Name = "btnAlle";
			this.btnAlle.Size = new Size(64, 19);
			this.btnAlle.TabIndex = 5;
			this.btnAlle.Text = "Alle";
			this.btnAlle.Click += new EventHandler(this.btnAlle_Click);
			// 
			// btnKeine
			// 
			this.btnKeine.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.btnKeine.Location = new Point(81, 344);
			this.btnKeine.Margin = new Padding(3, 2, 3, 2);
			this.btnKeine.Name = "btnKeine";
			this.btnKeine.Size = new Size(64, 19);
			this.btnKeine.TabIndex = 6;
			this.btnKeine.Text = "Keine";
			this.btnKeine.Click += new EventHandler(this.btnKeine_Click);
			// 
			// DlgPreImport
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(778, 369);
			this.Controls.Add(this.btnKeine);
			this.Controls.Add(this.btnAlle);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.buttonEditTargetDir);
			this.Controls.Add(this.labelControl1);
			this.Controls.Add(this.gridControlMandanten);
			this.Name = "DlgPreImport";
			this.Text = "Mandanten konvertieren";
			((ISupportInitialize)(this.gridControlMandanten)).EndInit();
			((ISupportInitialize)(this.gridViewMandanten)).EndInit();
			((ISupportInitialize)(this.repositoryItemCheckConvert)).EndInit();
			((ISupportInitialize)(this.repositoryItemProgressBar)).EndInit();
			((ISupportInitialize)(this.buttonEditTargetDir.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
