/*
 * Shows a modal dialog in which the user confirms posting or resetting depreciation entries for
 * the financial accounting system. It is reached through the navigation URI. ShowDlg reads two
 * flags ("1" or anything else) to pick between post, reset and failed-post mode, then fetches the
 * entries from an analyzer. It fills the main view and up to two bottom views, then blocks in
 * ShowDialog and disposes the analyzer afterwards. GetResult later turns the stored outcome into
 * "1" for OK and "0" otherwise.
 */
using System;
using System.Windows.Forms;
using Dorrinex.Business.Anl.Auswertungen;
using Dorrinex.Framework.Base;
using System.Collections.Generic;
using DevExpress.XtraEditors;

namespace Dorrinex.App.Anl.FibuAnbindung
{
    public partial class AfAVerbuchDlg : XtraForm
	{
        #region Fields

        const string _rootUri = "dorrinex-net://App/Anl/FibuAnbindung/AfAVerbuchDlg";

		/// <summary>
		/// Set to true only in ShowDlg, when afaZuruecksetzen is "1".
		/// </summary>
		private bool m_bAfAZuruecksetzen;
		private bool m_bVerbuchungFailed = false;
		/// <summary>
		/// Starts as Cancel, so GetResult returns "0" if ShowDlg never reaches ShowDialog, for
		/// example when the analyzer factory returns a nonzero value.
		/// </summary>
		private System.Windows.Forms.DialogResult _dialogResult = DialogResult.Cancel;

		private AfAVerbuchView.eAufgliederungNach _aufgliederungNach;

        #endregion

        public AfAVerbuchDlg()
		{
			InitializeComponent();
		}

		[Navigation(Uri=_rootUri, PreferredView = ViewNames.Secondary)]
		public void ShowDlg(String afaZuruecksetzen, String verbuchFailed, String message)
        {
			// Selecting index 0 raises SelectedIndexChanged, which applies Herkunft grouping to
			// the main view before it is filled.
			this.comboAufgliederung.SelectedIndex = 0;
			m_bVerbuchungFailed = false;

			// Failed mode leaves only the Close button. Its click stores Abort, so GetResult
			// returns "0".
			if (verbuchFailed.Equals("1"))
            {
				m_bVerbuchungFailed = true;
				this.btnVerbuchen.Visible = false;
				this.btnCancel.Visible = false;
				this.comboAufgliederung.Visible = false;
				this.lblAufgliederung.Visible = false;
			}
			else
				this.btnClose.Visible = false;

			// Reset mode hides the grouping choice and changes the caption. The OK button is
			// relabelled only when failed mode is off.
			if (afaZuruecksetzen.Equals("1")) 
			{
				m_bAfAZuruecksetzen = true;
				this.comboAufgliederung.Visible = false;
				this.lblAufgliederung.Visible = false;
				this.Text = "Abschreibung zurücksetzen";
			}
			

			if (m_bAfAZuruecksetzen && !m_bVerbuchungFailed)
			{
					this.btnVerbuchen.Text = "Zurücksetzen";
			}
		
			AfAVerbuchAnalyzer analyzer;
			
			// A return value of 0 means success; any other value skips the whole dialog.
			if (0 == AuswertungsFactory.GetAfAVerbuchAnalyzer(out analyzer))
			{
				//View initialisieren
				this._verbuchViewMain.SetMessage(message);
				if (!m_bAfAZuruecksetzen && m_bVerbuchungFailed)
				{
					this._verbuchViewMain.SetBottomMessage(" Die Übergabe an die Finanzbuchhaltung wurde abgebrochen. Bitte beseitigen Sie die Fehlerursache, um die noch nicht verbuchten Belege an die Finanzbuchhaltung zu übergeben.");
					this.Height = 300;
				}
				List<AfAVerbuchBuchung> listBuchungen;
				
				// Failed mode lists only the entries whose transfer failed, instead of all
				// entries.
				if(m_bVerbuchungFailed)
				{	
					listBuchungen = analyzer.BuchungenFehlgeschlagen;
					
				}
				else 
				{
					listBuchungen = analyzer.Buchungen;
				}

				// If there are no entries, or InitView reports nothing to show, the upper panel is
				// hidden and only the bottom area remains.
				if (analyzer.Buchungen == null || !this._verbuchViewMain.InitView(listBuchungen, m_bAfAZuruecksetzen, m_bVerbuchungFailed))
				{
                   this.splitContainerControlMain.PanelVisibility = SplitPanelVisibility.Panel2;
				}

				// These flags record which bottom views received data; together they decide which
				// bottom panels stay visible.
				bool hasBuchungNotFound = false;
                bool hasBuchungMitAlterAnbindung = false;

				if (analyzer.BuchungenNichtGefundenInFibu != null && analyzer.BuchungenNichtGefundenInFibu.Count > 0)
				{
					this._viewBuchungenNotFound.InitView(analyzer.BuchungenNichtGefundenInFibu, m_bAfAZuruecksetzen, m_bVerbuchungFailed);
					this._viewBuchungenNotFound.SetMessage("Folgende Buchungen konnten in der Finanzbuchhaltung nicht gefunden werden, sie werden dennoch in der Anlagenbuchhaltung zurückgesetzt:");
					hasBuchungNotFound = true;
				}
                if (analyzer.BuchungenMitAlterFibuAnbindung != null && analyzer.BuchungenMitAlterFibuAnbindung.Count > 0)
                {
					this._viewBuchungenMitAlterAnbindung.InitView(analyzer.BuchungenMitAlterFibuAnbindung, m_bAfAZuruecksetzen, m_bVerbuchungFailed);
					this._viewBuchungenMitAlterAnbindung.SetMessage("Folgende Buchungen wurden ohne Verknüpfung zur Finanzbuchhaltung gebucht. Sie werden in der Anlagenbuchhaltung zurückgesetzt und müssen in der Finanzbuchhaltung manuell gelöscht werden.");
                    hasBuchungMitAlterAnbindung = true;
				}

                #region BottomTabelle
                //evtl nicht anzeigen
                if (!hasBuchungNotFound && !hasBuchungMitAlterAnbindung)
                {
					this.splitContainerControlMain.PanelVisibility = SplitPanelVisibility.Panel1;
					// Clearing these fields makes the null checks in the combo and Shown handlers
					// skip the hidden views.
					this._viewBuchungenNotFound = null;
					this._viewBuchungenMitAlterAnbindung = null;
				}
			else if (hasBuchungNotFound && !hasBuchungMitAlterAnbindung)
				{
					this.splitContainerControlBottom.PanelVisibility = SplitPanelVisibility.Panel1;
					this._viewBuchungenMitAlterAnbindung = null;
				}
			else if (hasBuchungMitAlterAnbindung && !hasBuchungNotFound)
				{
					this.splitContainerControlBottom.PanelVisibility = SplitPanelVisibility.Panel2;
					this._viewBuchungenNotFound = null;
				}
				#endregion
				// Blocks until the dialog closes; the analyzer is disposed only after that.
				_dialogResult = this.ShowDialog();
				analyzer.Dispose();
			}			
		}	
		
		public string GetResult()
		{
			String result = "0";
			if (_dialogResult == DialogResult.OK)
				result = "1";
			return result;
		}
		
		/// <summary>
		/// Index 0 maps to Herkunft and 1 to Kost, matching the item order in the combo. Any other
		/// index keeps the previous value. The view for old bindings is not regrouped.
		/// </summary>
		private void comboAufgliederung_SelectedIndexChanged(object sender, EventArgs e)
		{
			switch(comboAufgliederung.SelectedIndex)
			{
				case 0:
					_aufgliederungNach = AfAVerbuchView.eAufgliederungNach.Herkunft;
					break;
				case 1:
					_aufgliederungNach = AfAVerbuchView.eAufgliederungNach.Kost;
					break;
			}

            _verbuchViewMain.SetAufgliederung(_aufgliederungNach);

			if (_viewBuchungenNotFound != null)
				_viewBuchungenNotFound.SetAufgliederung(_aufgliederungNach);
		}

        private void AfAVerbuchDlg_Shown(object sender, EventArgs e)
        {
            // Durch die Veränderung der Breite wird der noch unangepasste SeperatorBar der TreeListe korrigiert
            this.Width += 1;
            // The views are focused in turn, so the not-found view ends up with focus when it is
            // present.
            if (_verbuchViewMain != null)
                this._verbuchViewMain.Focus();

            if (_viewBuchungenNotFound != null)
                this._viewBuchungenNotFound.Focus();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Abort instead of OK makes GetResult return "0"; Close ends the ShowDialog call in
            // ShowDlg.
            this._dialogResult = DialogResult.Abort;
            Close();
        }
    }
}
