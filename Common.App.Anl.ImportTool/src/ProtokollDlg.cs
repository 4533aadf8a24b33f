/*
 * Shows the messages of a check, conversion or import in a read-only grid with two columns, the
 * kind of message and its text. A summary label sits above the grid and a close button below it.
 * The constructor fills the private entry list with errors first, then warnings, then notes, and
 * binds the grid to that list only once all entries are in. SetMessage can later replace the
 * summary text.
 */
namespace Common.App.Anl.ImportTool
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Grid;

    /// <summary>
    /// Protokoll der Fehler, Warnungen und Hinweise einer Aktion (Konfiguration prüfen, konvertieren,
    /// importieren). Wird modal oder ohne Modalität gezeigt.
    /// </summary>
    public class ProtokollDlg : XtraForm
    {
        /// <summary>
        /// Eine Zeile des Protokolls.
        /// </summary>
        public class ProtokollEintrag
        {
            public ProtokollEintrag(string art, string meldung)
            {
                Art = art;
                Meldung = meldung;
            }

            public string Art { get; }
            public string Meldung { get; }
        }

        private readonly List<ProtokollEintrag> _eintraege = new List<ProtokollEintrag>();

        private LabelControl lblMessage;
        private GridControl gridProtokoll;
        private GridView gridViewProtokoll;
        private GridColumn colArt;
        private GridColumn colMeldung;
        private SimpleButton btnClose;

        public ProtokollDlg(string title, List<string> errors, List<string> warnings)
            : this(title, errors, warnings, null)
        {
        }

        public ProtokollDlg(string title, List<string> errors, List<string> warnings, string[] protokoll)
        {
            InitializeComponent();
            Text = title;
            AddLines("Fehler", errors);
            AddLines("Warnung", warnings);
            AddLines("Hinweis", protokoll);
            // Only the error and warning lists are counted and notes are not; a null list counts
            // as 0, so 2 errors and a null warnings list give "2 Fehler, 0 Warnungen".
            lblMessage.Text = string.Format("{0} Fehler, {1} Warnungen", errors?.Count ?? 0, warnings?.Count ?? 0);
            // Binding happens after all entries have been added.
            gridProtokoll.DataSource = _eintraege;
        }

        /// <summary>
        /// Ersetzt den Text über dem Protokoll.
        /// </summary>
        public void SetMessage(string message)
        {
            lblMessage.Text = message;
        }

        private void AddLines(string art, IEnumerable<string> lines)
        {
            // A null list adds no rows at all.
            if (lines == null)
                return;
            foreach (string line in lines)
            {
                // A null line is still added, as an entry whose message is null; other lines lose
                // trailing whitespace such as line breaks.
                _eintraege.Add(new ProtokollEintrag(art, line?.TrimEnd()));
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The fill-docked grid is added to Controls before the label and the button, so those two
        /// take their top and bottom strips first and the grid fills what remains.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMessage = new LabelControl();
            this.gridProtokoll = new GridControl();
            this.gridViewProtokoll = new GridView();
            this.colArt = new GridColumn();
            this.colMeldung = new GridColumn();
            this.btnClose = new SimpleButton();
            this.SuspendLayout();
            //
            // lblMessage
            //
            this.lblMessage.Dock = DockStyle.Top;
            this.lblMessage.Padding = new Padding(6);
            this.lblMessage.Height = 28;
            this.lblMessage.Name = "lblMessage";
            //
            // gridProtokoll
            //
            this.colArt.Caption = "Art";
            this.colArt.FieldName = "Art";
            this.colArt.Name = "colArt";
            this.colArt.Visible = true;
            this.colArt.VisibleIndex = 0;
            this.colArt.Width = 80;
            this.colMeldung.Caption = "Meldung";
            this.colMeldung.FieldName = "Meldung";
            this.colMeldung.Name = "colMeldung";
            this.colMeldung.Visible = true;
            this.colMeldung.VisibleIndex = 1;
            this.colMeldung.Width = 600;
            this.gridProtokoll.Dock = DockStyle.Fill;
            this.gridProtokoll.MainView = this.gridViewProtokoll;
            this.gridProtokoll.Name = "gridProtokoll";
            this.gridProtokoll.ViewCollection.Add(this.gridViewProtokoll);
            this.gridViewProtokoll.Columns.AddRange(new GridColumn[] { this.colArt, this.colMeldung });
            this.gridViewProtokoll.GridControl = this.gridProtokoll;
            this.gridViewProtokoll.Name = "gridViewProtokoll";
            this.gridViewProtokoll.OptionsBehavior.Editable = false;
            this.gridViewProtokoll.OptionsView.ShowGroupPanel = false;
            //
            // btnClose
            //
            this.btnClose.Dock = DockStyle.Bottom;
            this.btnClose.Height = 28;
            this.btnClose.Name = "btnClose";
            this.btnClose.Text = "Schließen";
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            //
            // ProtokollDlg
            //
            this.ClientSize = new Size(760, 420);
            this.Controls.Add(this.gridProtokoll);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnClose);
            this.Name = "ProtokollDlg";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
