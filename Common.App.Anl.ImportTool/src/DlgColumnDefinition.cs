/*
 * Lets the user split a fixed-width text file into columns by entering start positions. The first
 * lines of the file are shown under a digit ruler, with '|' inserted at each position. Each edit
 * of the position list parses it again and redraws the preview; an invalid list shows an error and
 * disables OK. OK parses once more and stores the positions in the source file's ColumnDefines.
 */
namespace Common.App.Anl.ImportTool
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    using Common.Business.Anl.ImportTool.Configuration;

    using DevExpress.XtraEditors;

    /// <summary>
    /// Spalten einer Datei mit festen Spaltenbreiten definieren: die ersten Zeilen der Datei werden mit
    /// einem Lineal gezeigt, die Trennpositionen (Zeichenpositionen, an denen eine neue Spalte beginnt)
    /// werden als Liste eingegeben. OK schreibt sie in die ColumnDefines der Quelldatei.
    /// </summary>
    public class DlgColumnDefinition : XtraForm
    {
        /// <summary>
        /// Only this many lines are read, so the preview width comes from the first 30 lines alone.
        /// </summary>
        private const int PREVIEW_LINES = 30;

        private readonly SourceFileColumnDefined _sourceFile;
        private readonly List<string> _lines = new List<string>();

        private LabelControl lblPositions;
        private TextEdit txtPositions;
        private LabelControl lblError;
        private TextBox txtPreview;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;

        public DlgColumnDefinition(SourceFileColumnDefined sourceFile)
        {
            _sourceFile = sourceFile;
            InitializeComponent();
            Text = "Spalten definieren - " + sourceFile.Title;
            // If the file is missing, _lines stays empty: the ruler has width 0 and only
            // separators are checked.
            if (File.Exists(sourceFile.FilePath))
            {
                _lines.AddRange(File.ReadLines(sourceFile.FilePath, Encoding.Default).Take(PREVIEW_LINES));
            }
            if (sourceFile.ColumnDefines != null)
            {
                // Saved positions are joined with ';', which ParsePositions accepts along with ','
                // and spaces.
                txtPositions.Text = string.Join(";", sourceFile.ColumnDefines);
            }
            RefreshPreview();
        }

        /// <summary>
        /// Liest die Trennpositionen: aufsteigend, größer 0; null bei einer ungültigen Eingabe.
        /// </summary>
        private List<int> ParsePositions()
        {
            var positions = new List<int>();
            foreach (string part in (txtPositions.Text ?? string.Empty).Split(new[] { ';', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Example: "5;12;20" gives [5, 12, 20]; "5;5", "12;5", "0" or "x" give null. An
                // empty text gives an empty list, which counts as valid.
                if (!int.TryParse(part, out int position) || position <= 0 || (positions.Count > 0 && position <= positions.Last()))
                {
                    return null;
                }
                positions.Add(position);
            }
            return positions;
        }

        /// <summary>
        /// Zeigt Lineal und Dateizeilen, an jeder Trennposition mit einem '|' getrennt.
        /// </summary>
        private void RefreshPreview()
        {
            List<int> positions = ParsePositions();
            lblError.Text = positions == null ? "Die Trennpositionen müssen aufsteigende Zahlen größer 0 sein (getrennt durch ';')." : string.Empty;
            btnOK.Enabled = positions != null;
            // After an invalid entry the preview is still drawn, just without separators.
            positions = positions ?? new List<int>();

            int width = _lines.Count > 0 ? _lines.Max(line => line.Length) : 0;
            var ruler = new StringBuilder();
            for (int i = 0; i < width; i++)
            {
                // Example: position 0 shows '0', 1–4 '.', 5 '+', 10 '1', 20 '2'; from 100 the tens
                // digit starts again at '0'.
                ruler.Append(i % 10 == 0 ? ((i / 10) % 10).ToString() : (i % 5 == 0 ? "+" : "."));
            }
            var text = new StringBuilder();
            // The ruler is split the same way, so each '|' lines up with the file text below it.
            text.AppendLine(Split(ruler.ToString(), positions));
            foreach (string line in _lines)
            {
                text.AppendLine(Split(line, positions));
            }
            txtPreview.Text = text.ToString();
        }

        private static string Split(string line, List<int> positions)
        {
            var result = new StringBuilder(line);
            // Inserts from the last position back, so earlier inserts cannot shift later ones.
            // Example: "abcdefgh" with [3, 5] gives "abcde|fgh", then "abc|de|fgh". A position
            // equal to the length appends '|'; larger ones are skipped for that line.
            for (int i = positions.Count - 1; i >= 0; i--)
            {
                if (positions[i] <= result.Length)
                {
                    result.Insert(positions[i], '|');
                }
            }
            return result.ToString();
        }

        private void txtPositions_EditValueChanged(object sender, EventArgs e)
        {
            RefreshPreview();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Parses again instead of trusting the enabled button, so an invalid list never
            // reaches ColumnDefines.
            List<int> positions = ParsePositions();
            if (positions == null)
                return;
            _sourceFile.ColumnDefines = positions;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            this.lblPositions = new LabelControl();
            this.txtPositions = new TextEdit();
            this.lblError = new LabelControl();
            this.txtPreview = new TextBox();
            this.btnOK = new SimpleButton();
            this.btnCancel = new SimpleButton();
            this.SuspendLayout();
            //
            // lblPositions
            //
            this.lblPositions.Location = new Point(12, 15);
            this.lblPositions.Name = "lblPositions";
            this.lblPositions.Text = "Trennpositionen (Zeichen, an denen eine neue Spalte beginnt):";
            //
            // txtPositions
            //
            this.txtPositions.Location = new Point(12, 35);
            this.txtPositions.Name = "txtPositions";
            this.txtPositions.Size = new Size(500, 20);
            this.txtPositions.EditValueChanged += new EventHandler(this.txtPositions_EditValueChanged);
            //
            // lblError
            //
            this.lblError.ForeColor = Color.Red;
            this.lblError.Location = new Point(12, 60);
            this.lblError.Name = "lblError";
            //
            // txtPreview
            //
            this.txtPreview.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtPreview.Font = new Font(FontFamily.GenericMonospace, 9F);
            this.txtPreview.Location = new Point(12, 82);
            this.txtPreview.Multiline = true;
            this.txtPreview.Name = "txtPreview";
            this.txtPreview.ReadOnly = true;
            this.txtPreview.ScrollBars = ScrollBars.Both;
            this.txtPreview.Size = new Size(776, 320);
            this.txtPreview.WordWrap = false;
            //
            // btnOK
            //
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(602, 412);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(90, 25);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            //
            // btnCancel
            //
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.Location = new Point(698, 412);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(90, 25);
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            //
            // DlgColumnDefinition
            //
            this.ClientSize = new Size(800, 450);
            this.Controls.Add(this.lblPositions);
            this.Controls.Add(this.txtPositions);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.txtPreview);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "DlgColumnDefinition";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
