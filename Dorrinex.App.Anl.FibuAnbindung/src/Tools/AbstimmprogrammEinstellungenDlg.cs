/*
 * Lets the user edit a ReportDescription's reconciliation settings: a month/year period, an
 * account selection (all, a from/to range or a typed list), an evaluation circle and an AfA
 * variant. Initialize copies the description into the controls, fills the evaluation-circle combo
 * from the mandant's library, then fills the variant combo, whose selection can move the period
 * end. btnOk_Click validates the period against the fiscal year and writes changes back into the
 * same description object. It also raises RequiresReload and RequiresRefresh for the caller.
 * ShowDlg is a self-contained entry point that creates its own evaluation, shows the dialog
 * modally and caches the description on OK.
 */
namespace Dorrinex.App.Anl.FibuAnbindung.Tools
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Windows.Forms;
  using Dorrinex.Business.Anl.Auswertungen;
  using Dorrinex.Business.Global.Base;
  using Dorrinex.Business.ReWe.Base;
  using Dorrinex.Framework.Windows.MFCUIBase;
  using Dorrinex.Resources.ImageCollections;
  using DevExpress.XtraEditors;
  using DevExpress.XtraEditors.Controls;
  using Properties;
  using WeldeVia.Definitions;
  using WeldeVia.Definitions.Fibu;
  using IWirtschaftsjahr = WeldeVia.Definitions.Fibu.IWirtschaftsjahr;
  using weldevia;

  /// <PRE>
  /// Dieser Dialog dient zur Dialogsection einer Fibu-Reportvariante
  /// Kapsel für:  Zeitraum 
  /// 			 Kontenbereich 
  /// 			 Auswertungskreis
  /// </PRE>
  public partial class AbstimmprogrammEinstellungenDlg : XtraForm
  {
    /// <summary>
    /// Fetched from FibuFactory in Initialize and used for the account search dialog and
    /// SelectKonten; the FormClosed handler disposes it, so it must not be used after the dialog
    /// closes.
    /// </summary>
    private IFibu _fibuManager;
    /// <summary>
    /// Set in InitAuswertungskreise only when the current-mandant lookup returns 0; otherwise it
    /// keeps its default of 0. IsAnlagenKonto passes it to SelectKonten.
    /// </summary>
    private UInt32 _mandantNummer;
    /// <summary>
    /// Re-entrancy guard: true while code sets the three selection checks itself, so their
    /// CheckedChanged handlers skip their logic instead of recursing into each other.
    /// </summary>
    private Boolean _bInUpdate;

    /// <summary>
    /// Die der Auswertung zu Grunde liegende ReportDescription.
    /// </summary>
    private ReportDescription _description;

    /// <summary>
    /// Repräsentiert die zu dieser Einstellung gehörende Abstimmprogramm-Auswertung zum Zweck der Datenauswahl.
    /// </summary>
    private AbstimmProgrammFibu _auswertung;

    /// <summary>
    /// gesetzt von aussen (views) zur Aktivierung eines Reloads (Daten required einen Reload)
    /// </summary>
    private Boolean _requiresReload;

    /// <summary>
    /// gesetzt von aussen (views) zur Aktivierung eines Refreshes (Selektions-Parameter required Refresh)
    /// </summary>
    private Boolean _requiresRefresh;

    /// <summary>
    /// Muss initial aktiv sein um die Variablen für Datum richtig zu setzen 
    /// und das Setzen wieder zu übersteuern
    /// </summary>
    private Boolean _bInitialUpdate;

    #region Property / Eigenschaftsbezea

    /// <summary>
    /// gesetzt von aussen (views) zur Aktivierung eines Reloads (Daten required einen Reload)
    /// </summary>
    public Boolean RequiresReload
    {
      // btnOk_Click only ever sets this to true, when the period, evaluation circle or AfA variant
      // changes.
      get { return this._requiresReload; }
      set { this._requiresReload = value; }
    }

    /// <summary>
    /// gesetzt von aussen (views) zur Aktivierung eines Refreshes (Selektions-Parameter required Refresh)
    /// </summary>
    public Boolean RequiresRefresh
    {
      // btnOk_Click only ever sets this to true, when the period, the selection mode or the
      // selection texts change.
      get { return this._requiresRefresh; }
      set { this._requiresRefresh = value; }
    }

    #endregion

    /// <summary>
    /// Konstruktor
    /// </summary>
    public AbstimmprogrammEinstellungenDlg()
    {
    }

    /// <summary>
    /// Konstruktor
    /// </summary>
    public AbstimmprogrammEinstellungenDlg(ReportDescription description, AbstimmProgrammFibu auswertung)
    {
      // _bInitialUpdate stays false here, so selecting a variant during initialization may
      // overwrite the period end with the variant's AbgeschlossenBis.
      this.Initialize(description, auswertung);
    }

    /// <summary>
    /// Konstruktor
    /// </summary>
    public AbstimmprogrammEinstellungenDlg(ReportDescription description, AbstimmProgrammFibu auswertung, Boolean bCallFromView)
    {
      // Filling the variant combo during Initialize fires comboAfAVarianten_SelectedIndexChanged;
      // with the flag set, OnAfAVarianteChanged leaves the period end from the description
      // untouched.
      if (bCallFromView)
      {
        this._bInitialUpdate = true;
      }
      this.Initialize(description, auswertung);
      // From here on, variant changes made by the user update the period end again.
      this._bInitialUpdate = false;
    }

    /// <summary>
    /// Initialisierung.
    /// </summary>
    private void Initialize(ReportDescription description, AbstimmProgrammFibu auswertung)
    {
      // Must run before anything else touches the controls, since they are created here; the
      // parameterless constructor skips it, and ShowDlg calls Initialize itself.
      this.InitializeComponent();
      PDFHelpProvider helpProvider = new PDFHelpProvider { HelpNamespaceXml = @"Anlagenbuchhaltung.xml" };
      helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
      helpProvider.SetHelpString(this, "HID_ANLAGENBUCHHALTUNG_ABSTIMMUNG_ANL_2D_FIBU");

      this._auswertung = auswertung;
      this._fibuManager = Dorrinex.Business.ReWe.Base.FibuFactory.GetFibu();
      this._description = description;
      // The description's DateTime values are shown through the MM.yyyy display format, so only
      // month and year are visible.
      this.txtZeitraumVon.EditValue = this._description.ZeitraumVon;
      this.txtZeitraumBis.EditValue = this._description.ZeitraumBis;

      // All three selection texts are loaded, but EnableDisable at the end blanks the fields of
      // inactive modes in the controls; the description itself keeps those values.
      this.txtSelektionListe.EditValue = this._description.SelectListe;
      this.txtSelektionVon.EditValue = this._description.SelectVon;
      this.txtSelektionBis.EditValue = this._description.SelectBis;

      // With the guard set, each case checks just one option without the handlers unchecking the
      // others or calling EnableDisable mid-initialization. A SelectionMode not listed below
      // leaves all three unchecked.
      this._bInUpdate = true;

      // Auswahl der Art der Kontenbereichsselektion
      switch (description.SelectionMode)
      {
        case ReportDescription.eSelectType.Alle:
          this.chkSelektionAlle.Checked = true;
          break;

        case ReportDescription.eSelectType.Liste:
          this.chkSelektionListe.Checked = true;
          break;

        case ReportDescription.eSelectType.Von:
          this.chkSelektionVon.Checked = true;
          break;
      }

      // The guard is still set here, but the combo handlers do not consult it.
      this.InitAuswertungskreise();
      this._bInUpdate = false;
      // Runs after the guard is cleared: enables the inputs of the chosen selection mode and
      // clears the rest.
      this.EnableDisable();
    }

    /// <summary>
    /// Erzeugt das Management-Objekt und zeigt den Dialog an.
    /// </summary>
    /// <param name="okPressed"></param>
    public void ShowDlg(out string okPressed)
    {
      // 0 = Cancel, 1 = OK
      okPressed = "0";

      // okPressed is a string flag, "0" for cancel and "1" for OK; it stays "0" if creating the
      // evaluation fails.
      AbstimmProgrammFibu auswertung = null;
      Int32 iRet = AuswertungsFactory.CreateAbstimmProgrammFibu(ref auswertung);
      // A return value of 0 from the factory means the evaluation was created; otherwise no dialog
      // is shown.
      if (iRet == 0)
      {
        // The dialog edits auswertung.RepDescription in place, so btnOk_Click's changes land in
        // that object.
        this.Initialize(auswertung.RepDescription, auswertung);

        // Einstellungen-Dialog anzeigen, ggf. aktualisieren
        if (DialogResult.OK == this.ShowDialog())
        {
          // On OK the edited description is handed to the factory's cache; the evaluation itself
          // is disposed below whether the user confirmed or cancelled.
          AuswertungsFactory.TemporaryRepDescCache = auswertung.RepDescription;
          okPressed = "1";
        }

        // Auswertung wieder entsorgen
        auswertung.Dispose();
      }
    }

    /// <summary>
    /// Fills the evaluation-circle combo, then always refreshes the variant combo. If the library
    /// is unavailable, the circle combo stays empty and GetSelectedAuswertungskreis returns null.
    /// If the current-mandant lookup fails, mandant number 0 is used for the library query.
    /// </summary>
    private void InitAuswertungskreise()
    {
      IBOLibrary boLibrary = new BOLibraryConnector().GetLibrary();
      if (boLibrary != null)
      {
        UInt32 mandantNummer = 0;
        Dorrinex.Business.Global.Base.IMandant mandant;
        if ((MandantFactory.GetCurrentMandant(out mandant) == 0))
        {
          mandantNummer = mandant.Nr;
          this._mandantNummer = mandantNummer;
        }

        // Everything read from the library happens while its lock is held.
        using (boLibrary.Lock())
        {
          WeldeVia.Definitions.IMandant conMandant = boLibrary.GetMandant(mandantNummer, false);
          IFibuProject fibuProject = conMandant.GetProject(ProjektSachgebiet.Fibu, 0) as IFibuProject;
          IWirtschaftsjahr fibuWJ = null;
          if (fibuProject != null)
          {
            // The fiscal year is looked up by the description's fiscal-year start; without a Fibu
            // project it stays null and no automatic circle choice is made.
            fibuWJ = fibuProject.GetWJ(this._description.WirtschaftsjahrBeginn);
          }

          List<WeldeVia.Definitions.Auswertungskreis> auswertungskreise = conMandant.LoadAuswertungskreise();
          if (auswertungskreise != null)
          {
            Int32 selectedIndex = 0;
            if (auswertungskreise.Count == 0)
            {
              // The placeholder is a plain string, not an AuswertungskreisComboItem, so
              // GetSelectedAuswertungskreis returns null and btnOk_Click leaves the description's
              // circle unchanged.
              this.comboAuswertungskreis.Properties.Items.Add(@"keine");
              this.comboAuswertungskreis.Enabled = false;
            }
            else
            {
              Int32 i = 0;
              foreach (WeldeVia.Definitions.Auswertungskreis auswertungskreis in auswertungskreise)
              {
                Boolean foundWJ = false;
                // An exact ID match selects this entry. The description value -1 instead asks for
                // a choice based on the fiscal year's current period.
                if (auswertungskreis.AuswertungskreisID == this._description.AuswertungsKreis)
                {
                  selectedIndex = i;
                }

                else if (this._description.AuswertungsKreis == -1
                         && fibuWJ != null)
                {
                  // Example: AktuellePeriode 13 picks the first circle flagged IsStartUpBilanz;
                  // AktuellePeriode 12 or less picks the first flagged IsStartUp.
                  if (fibuWJ.AktuellePeriode > 12
                      && auswertungskreis.IsStartUpBilanz)
                  {
                    foundWJ = true;
                  }
                  if (fibuWJ.AktuellePeriode <= 12
                      && auswertungskreis.IsStartUp)
                  {
                    foundWJ = true;
                  }
                  if (foundWJ)
                  {
                    // Writing the ID back means the description no longer holds -1, so later items
                    // fall into the exact-match branch only, and the first fitting circle wins.
                    this._description.AuswertungsKreis = auswertungskreis.AuswertungskreisID;
                    selectedIndex = i;
                  }

                }

                AuswertungskreisComboItem item = new AuswertungskreisComboItem(auswertungskreis);
                this.comboAuswertungskreis.Properties.Items.Add(item);
                i++;
              }
            }

            // Falls back to index 0 when nothing matched. This fires
            // comboAuswertungskreis_SelectedIndexChanged, which finds no variants yet on the first
            // fill because RefreshAfAVarianten runs afterwards.
            this.comboAuswertungskreis.SelectedIndex = selectedIndex;
          }

        }
      }
      this.RefreshAfAVarianten();
    }

    /// <summary>
    /// Rebuilds the variant combo and chooses its selection. A nonzero AfAVariante in the
    /// description wins by Nummer. Otherwise a variant bound to the selected circle wins. Otherwise
    /// a standard variant is taken, but only until a circle match has been found. Default is index
    /// 0.
    /// </summary>
    private void RefreshAfAVarianten()
    {
      AuswertungskreisComboItem selectedAuswertungskreis = this.GetSelectedAuswertungskreis();
      int selAuswertungsKreisID = 0;
      if (selectedAuswertungskreis != null)
      {
        selAuswertungsKreisID = selectedAuswertungskreis.AuswKreis.AuswertungskreisID;
      }

      List<AfAVariante> varianten = this._auswertung.GetAfAVarianten(0);

      // Combobox leeren 
      this.comboAfAVarianten.Properties.Items.Clear();
      int index = 0;
      int comboIndex = 0;
      bool variantFound = false;
      // Example with description variant 0 and selected circle 5: variants [standard A, B for
      // circle 5, standard C] give index 0 for A, then index 1 for B with variantFound set, and C
      // is skipped, so B ends up selected.
      foreach (AfAVariante variante in varianten)
      {

        this.comboAfAVarianten.Properties.Items.Add(variante);

        if (this._description.AfAVariante != 0)
        {
          if (variante.Nummer == Convert.ToInt32(this._description.AfAVariante))
          {
            index = comboIndex;
          }
        }
        else if (variante.AuswertungsKreis == selAuswertungsKreisID)
        {
          index = comboIndex;
          variantFound = true;
        }
        else if (variante.IsStandard && !variantFound)
        {
          index = comboIndex;
        }
        comboIndex++;
      }
      // Setting the index fires comboAfAVarianten_SelectedIndexChanged, which may move the period
      // end unless _bInitialUpdate is set.
      this.comboAfAVarianten.SelectedIndex = index;
    }

    /// <summary>
    /// gibt den ausgewählten Auswertungskreis zurück
    /// </summary>
    /// <returns></returns>
    AuswertungskreisComboItem GetSelectedAuswertungskreis()
    {
      // Returns null when nothing is selected or the "keine" placeholder string is shown.
      return this.comboAuswertungskreis.SelectedItem as AuswertungskreisComboItem;
    }

    /// <summary>
    /// gibt die selektierte Variante zurück
    /// </summary>
    /// <returns></returns>
    AfAVariante GetSelectedAfAVariante()
    {
      return this.comboAfAVarianten.SelectedItem as AfAVariante;
    }

    /// <summary>
    /// Datumskomparator. Verglichen werden nur Monat und Jahr.
    /// </summary>
    /// <returns>
    /// 0 beide gleich, negativ date1 kleiner als date2, positiv u.u. andersherum
    /// </returns>
    private int MMYYComp(DateTime date1, DateTime date2)
    {
      // Day and time are ignored: day 31 and day 1 of the same month and year compare as 0, while
      // any earlier year gives -1 regardless of month.
      if (date1.Year < date2.Year)
      {
        return -1;
      }
      if (date1.Year == date2.Year && date1.Month < date2.Month)
      {
        return -1;
      }
      if (date1.Year == date2.Year && date1.Month == date2.Month)
      {
        return 0;
      }
      return 1;
    }

    /// <summary>
    /// Checkt Eingaben des Anwenders, vergleicht mit ReportDescription und setzt dessen Werte.
    /// </summary>
    private void btnOk_Click(object sender, EventArgs e)
    {
      // Check ob Anlagenkonto in der Selection vorhanden
      if (!this.ValidateAnlagenKonten()) { return; }

      // Zeitraum: Von
      DateTime datumVon;
      // EditValue holds either the description's DateTime or the MM.yyyy string written by
      // ValidateDate; it is turned into text and parsed with the current culture. A parse failure
      // keeps the dialog open with focus on the field.
      if (!DateTime.TryParse(this.txtZeitraumVon.EditValue.ToString(), out datumVon))
      {
        MessageBox.Show(Resources.MSG_AUSWERTUNG_VON_INVALID, Resources.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        this.txtZeitraumVon.Focus();
        this.txtZeitraumVon.SelectAll();
        return;
      }

      // Zeitraum: Bis
      DateTime datumBis;
      if (!DateTime.TryParse(this.txtZeitraumBis.EditValue.ToString(), out datumBis))
      {
        MessageBox.Show(Resources.MSG_AUSWERTUNG_BIS_INVALID, Resources.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        this.txtZeitraumBis.Focus();
        this.txtZeitraumBis.SelectAll();
        return;
      }

      // Tag auf 1 normiert setzen, tagesaktuelle Zeitraeume sind damit identifizerbar. (Zwecks Datum-Compares)
      datumVon = new DateTime(datumVon.Year, datumVon.Month, 1);
      datumBis = new DateTime(datumBis.Year, datumBis.Month, 1);

      // Zeitraum: Von-Bis Validierung
      if (datumVon > datumBis)
      {
        MessageBox.Show(Resources.MSG_AUSWERTUNG_VON_GROESSER_BIS, Resources.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        this.txtZeitraumVon.Focus();
        this.txtZeitraumVon.SelectAll();
        return;
      }

      // Zeitraum-Validierung im Wirtschaftsjahr
      if (this.MMYYComp(datumVon, this._description.WirtschaftsjahrBeginn) < 0
          || this.MMYYComp(datumBis, this._description.WirtschaftsjahrEnde) > 0)
      {
        MessageBox.Show(Resources.MSG_AUSWERTUNG_ZEITRAUM_NICHT_IN_WJ, Resources.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        if (this.MMYYComp(datumVon, this._description.WirtschaftsjahrBeginn) < 0)
        {
          this.txtZeitraumVon.Focus();
          this.txtZeitraumVon.SelectAll();
        }
        else if (this.MMYYComp(datumBis, this._description.WirtschaftsjahrEnde) > 0)
        {
          this.txtZeitraumBis.Focus();
          this.txtZeitraumBis.SelectAll();
        }

        return;
      }

      // Update des Reportdescription Objects bei Änderungen
      if (datumVon != this._description.ZeitraumVon || datumBis != this._description.ZeitraumBis)
      {
        this._description.ZeitraumVon = datumVon;
        this._description.ZeitraumBis = datumBis;

        this._requiresReload = true;
        this._requiresRefresh = true;
      }

      // Selektions-Composition
      ReportDescription.eSelectType type = this._description.SelectionMode;
      String from = String.Empty;
      String to = String.Empty;
      String listString = String.Empty;

      if (this.chkSelektionAlle.Checked)
      {
        type = ReportDescription.eSelectType.Alle;
      }
      else if (this.chkSelektionVon.Checked)
      {
        type = ReportDescription.eSelectType.Von;
        from = this.txtSelektionVon.Text;
        to = this.txtSelektionBis.Text;
        // Compared as text: the values from the Von/Bis fields replace the stored ones only when
        // either differs. In Alle mode the stored range and list texts are left as they were.
        if (!from.Equals(this._description.SelectVon) || !to.Equals(this._description.SelectBis))
        {
          this._description.SelectVon = from;
          this._description.SelectBis = to;
          this._requiresRefresh = true;
        }
      }
      else if (this.chkSelektionListe.Checked)
      {
        type = ReportDescription.eSelectType.Liste;
        listString = this.txtSelektionListe.Text;
        if (!listString.Equals(this._description.SelectListe))
        {
          this._description.SelectListe = listString;
          this._requiresRefresh = true;
        }
      }

      // A mode switch alone requires a refresh, even when the texts are unchanged.
      if (type != this._description.SelectionMode)
      {
        this._description.SelectionMode = type;
        this._requiresRefresh = true;
      }

      /***********************************************************************************/
      // Auswertungskreis 
      /***********************************************************************************/
      var selAuswKreis = this.GetSelectedAuswertungskreis();
      if (selAuswKreis != null)
      {
        // A different circle requires reloading the data, not just a refresh; the ID is written
        // back in either case.
        if (this._description.AuswertungsKreis != selAuswKreis.AuswKreis.AuswertungskreisID)
        {
          this._requiresReload = true;
        }

        this._description.AuswertungsKreis = selAuswKreis.AuswKreis.AuswertungskreisID;
      }

      /*************************************************************************************/
      // Variante
      /*************************************************************************************/
      AfAVariante selVariante = this.GetSelectedAfAVariante();
      if (selVariante != null)
      {
        // Nummer is converted to UInt64 to match the type of the description's AfAVariante field.
        UInt64 newID = Convert.ToUInt64(selVariante.Nummer);
        if (this._description.AfAVariante != newID)
        {
          this._requiresReload = true;
        }
        this._description.AfAVariante = newID;
      }
      // The OK button carries no DialogResult of its own, so this assignment is what makes
      // ShowDialog return OK. Each validation failure above returns before it, leaving the dialog
      // open.
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    /// <summary>
    /// Schaltet Eingabefelder für die Selektionen von Konto Von-Bis und die Kontenliste entsprechend un/frei.
    /// </summary>
    private void EnableDisable()
    {
      // Disabling a mode's inputs also clears their text, so switching modes discards what was
      // typed; the description only loses the old values when OK is pressed with the new mode.
      this.btnSelektionListe.Enabled = this.chkSelektionListe.Checked;
      this.txtSelektionListe.Enabled = this.chkSelektionListe.Checked;
      if (!this.chkSelektionListe.Checked)
      {
        this.txtSelektionListe.Text = String.Empty;
      }
      this.btnSelektionVon.Enabled = this.chkSelektionVon.Checked;
      this.txtSelektionVon.Enabled = this.chkSelektionVon.Checked;
      this.btnSelektionBis.Enabled = this.chkSelektionVon.Checked;
      this.txtSelektionBis.Enabled = this.chkSelektionVon.Checked;

      if (!this.chkSelektionVon.Checked)
      {
        this.txtSelektionVon.Text = String.Empty;
        this.txtSelektionBis.Text = String.Empty;
      }
    }

    /// <summary>
    /// Checkt Formular, sollten irgendwelche Konten "Alle" definiert wird
    /// das Formular entsprechend aktualisiert.
    /// </summary>
    private void chkAlleKonten_CheckedChanged(object sender, EventArgs e)
    {
      // Mutual exclusion among the three radio-style checks is handled here. Unchecking the other
      // two fires their handlers, which the guard turns into no-ops.
      if (!this._bInUpdate)
      {
        this._bInUpdate = true;

        // Clicking the already-checked option would uncheck it; forcing it back keeps exactly one
        // option selected.
        if (!this.chkSelektionAlle.Checked)
        {
          this.chkSelektionAlle.Checked = true;
        }
        this.chkSelektionListe.Checked = false;
        this.chkSelektionVon.Checked = false;

        this.EnableDisable();

        this._bInUpdate = false;
      }
    }

    /// <summary>
    /// Checkt Formular, sollten irgendwelche "Von-Bis" Konten selektiert werden, 
    /// wird das Formular entsprechend aktualisiert.
    /// </summary>
    private void chkVonBis_CheckedChanged(object sender, EventArgs e)
    {
      if (!this._bInUpdate)
      {
        this._bInUpdate = true;

        // Same pattern as chkAlleKonten_CheckedChanged, with the range option as the one kept
        // checked.
        if (!this.chkSelektionVon.Checked)
        {
          this.chkSelektionVon.Checked = true;
        }

        this.chkSelektionAlle.Checked = false;
        this.chkSelektionListe.Checked = false;

        this.EnableDisable();

        this._bInUpdate = false;
      }
    }

    /// <summary>
    /// Checkt Formular, sollten irgendwelche Konten durch eine Liste selektiert werden, 
    /// wird das Formular entsprechend aktualisiert.
    /// </summary>
    private void chkKonten_CheckedChanged(object sender, EventArgs e)
    {
      if (!this._bInUpdate)
      {
        this._bInUpdate = true;

        // Same pattern, with the list option as the one kept checked.
        if (!this.chkSelektionListe.Checked)
        {
          this.chkSelektionListe.Checked = true;
        }

        this.chkSelektionAlle.Checked = false;
        this.chkSelektionVon.Checked = false;

        this.EnableDisable();

        this._bInUpdate = false;
      }
    }

    /// <summary>
    /// Startet den Konten-Bereich-Suchdialog für die Von-Konto-Selektion
    /// </summary>
    private void btnKontoVon_Click(object sender, EventArgs e)
    {
      Double kontoVon = 0.0;
      Double kontoBis = 0.0;
      String kontoBezeichnung = String.Empty;

      // A return of 0 means the user picked an account; kontoVon receives it and is written with
      // Double.ToString, so 4711.0 appears as "4711".
      if ((this._fibuManager.StarteKontensuchdialog(this.Handle, this._auswertung.RepDescription.ZeitraumVon, KontenBereich.Finanzbuchhaltung, ref kontoVon, ref kontoBezeichnung, ref kontoBis) == 0))
      {
        this.txtSelektionVon.Text = kontoVon.ToString();
      }
    }

    /// <summary>
    /// Startet den Konten-Bereich-Suchdialog für die Bis-Konto-Selektion
    /// </summary>
    private void btnKontoBis_Click(object sender, EventArgs e)
    {
      Double kontoVon = 0;
      String kontoBezeichnung = String.Empty;
      Double kontoBis = 0;

      // The search dialog call is the same as for Von, and the Bis field is also filled from
      // kontoVon, the first number the search returns.
      if ((this._fibuManager.StarteKontensuchdialog(this.Handle, this._auswertung.RepDescription.ZeitraumVon, KontenBereich.Finanzbuchhaltung, ref kontoVon, ref kontoBezeichnung, ref kontoBis) == 0))
      {
        this.txtSelektionBis.Text = kontoVon.ToString();
      }
    }

    /// <summary>
    /// Startet den Konten-Bereich-Suchdialog für die Kontenlisten-Selektion
    /// </summary>
    private void btnKonten_Click(object sender, EventArgs e)
    {
      Double kontoVon = 0.0;
      String kontoBezeichnung = String.Empty;
      Double kontoBis = 0.0;

      // Dialog und Rückgabe holen
      if ((this._fibuManager.StarteKontensuchdialog(this.Handle, this._auswertung.RepDescription.ZeitraumVon, KontenBereich.Finanzbuchhaltung, ref kontoVon, ref kontoBezeichnung, ref kontoBis) == 0))
      {
        // Selektion(sstring) holen und verwerten
        String selString = this.txtSelektionListe.Text;

        // A trailing ";" or "-" means the user is mid-entry, so the account is appended directly:
        // "100;200-" plus 300 gives "100;200-300". A non-empty text gets a separator: "100" plus
        // 200 gives "100;200".
        if (selString.EndsWith(";") || selString.EndsWith("-"))
        {
          selString += kontoVon;
        }
        else if (selString.Length > 0)
        {
          selString += ";";
          selString += kontoVon;
        }
        else
        {
          selString = kontoVon.ToString();
        }

        // Selektion Textfeld zurück weißen
        this.txtSelektionListe.Text = selString;
      }
    }

    /// <summary>
    /// wird beim Schliessen des Dialogs aufgerufen
    /// Managementobjekt wieder stilllegen
    /// </summary>
    private void AbstimmprogrammEinstellungenDlg_FormClosed(object sender, FormClosedEventArgs e)
    {
      // Managementobjekt wieder stilllegen
      this._fibuManager.Dispose();
    }

    /// <summary>
    /// Called when a period field loses focus. Text matching one of the formats below is rewritten
    /// as an MM.yyyy string; anything else is left as typed, and btnOk_Click rejects it later if it
    /// cannot be parsed.
    /// </summary>
    private void ValidateDate( object sender)
    {
      TextEdit textEdit = sender as TextEdit;
      if (textEdit != null && textEdit.EditValue != null)
      {
        String text = textEdit.EditValue.ToString();
        if (!String.IsNullOrEmpty(text))
        {
          DateTime result;
          // "r", "s" and "u" are the standard RFC1123, sortable and universal-sortable patterns;
          // the rest are fixed digit layouts such as six digits in MMyyyy form.
          String[] formats = { "r", "s", "u", "yyyyMMdd HHmmss", "yyyyMMddTHHmmss", "yyyyMMdd", "MMyyyy", "MM.yyyy" };
          // Parsing is culture-independent here, unlike the TryParse in btnOk_Click;
          // AdjustToUniversal converts inputs that carry an offset to UTC before month and year
          // are kept.
          if (DateTime.TryParseExact(text, formats, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal,
            out result))
          {
            textEdit.EditValue = result.ToString("MM.yyyy");
          }
        }
      }
    }

    private void txtZeitraumVon_Leave(object sender, EventArgs e)
    {
      this.ValidateDate(sender);
    }

    private void txtZeitraumBis_Leave(object sender, EventArgs e)
    {
      this.ValidateDate(sender);
    }

    /// <summary>
    /// Reselects the variant for the new circle; later matches overwrite earlier ones, and the
    /// description's stored variant is not consulted here.
    /// </summary>
    private void comboAuswertungskreis_SelectedIndexChanged(object sender, EventArgs e)
    {
      var selAuswKreis = this.GetSelectedAuswertungskreis();
      if (selAuswKreis != null)
      {
        foreach (AfAVariante variante in this.comboAfAVarianten.Properties.Items)
        {
          // Example with selected circle 5: [standard with circle 0, B with circle 5] selects the
          // standard, then B. In the order [B, standard with circle 0], B is selected, then the
          // standard replaces it.
          if (variante.AuswertungsKreis != 0
              && selAuswKreis.AuswKreis.AuswertungskreisID != 0)
          {
            if (variante.AuswertungsKreis == selAuswKreis.AuswKreis.AuswertungskreisID)
            {
              comboAfAVarianten.SelectedItem = variante;
            }
          }
          else if (variante.IsStandard)
          {
            comboAfAVarianten.SelectedItem = variante;
          }
        }
      }
    }

    private void OnAfAVarianteChanged()
    {
      // Skipped while the constructor called from a view is initializing; otherwise a variant with
      // a closed-until value moves the period end there. The period start is never touched.
      if (!this._bInitialUpdate)
      {
        AfAVariante selectedVariante = this.GetSelectedAfAVariante();

        if (selectedVariante != null)
        {
          if (selectedVariante.AbgeschlossenBis != null)
          {
            this.txtZeitraumBis.EditValue = selectedVariante.AbgeschlossenBis.Value;
          }
        }
      }
    }

    private void comboAfAVarianten_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.OnAfAVarianteChanged();
    }

    /// <summary>
    /// F2 in an account field opens the same search dialog as its button.
    /// </summary>
    private void txtSelektionVon_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.F2)
      {
        this.btnKontoVon_Click(sender, e);
      }
    }

    private void txtSelektionBis_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.F2)
      {
        this.btnKontoBis_Click(sender, e);
      }
    }

    private void txtSelektionListe_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.F2)
      {
        this.btnKonten_Click(sender, e);
      }
    }

    /// <summary>
    /// Queries the single account as a range from konto to konto and reports true only if the first
    /// returned account has the Anlagen type; an empty result gives false.
    /// </summary>
    private Boolean IsAnlagenKonto(Double konto)
    {
      Boolean result = false;
      var konten = this._fibuManager.SelectKonten(Convert.ToInt32(this._mandantNummer), this._auswertung.RepDescription.ZeitraumVon, konto, konto);
      if (konten.Count > 0)
      {
        if (konten[0].KontenTyp == Kontentyp.Anlagen)
        {
          result = true;
        }
      }
      return result;
    }

    /// <summary>
    /// Returns true unconditionally, so btnOk_Click always continues past its first check.
    /// </summary>
    private Boolean ValidateAnlagenKonten()
    {
      return true;
    }

    /// <summary>
    /// Up and Down step the period by one month; AddMonths handles the year change, so month 12
    /// plus Up becomes month 01 of the following year. Text that the current culture cannot parse
    /// is left unchanged.
    /// </summary>
    private void HandleDateKeyDown(TextEdit textEdit, Keys keys)
    {
      if (textEdit != null)
      {
        if (keys == Keys.Down || keys == Keys.Up)
        {
          DateTime result;
          if (DateTime.TryParse(textEdit.Text, out result))
          {
            if (keys == Keys.Up)
            {
              result = result.AddMonths(1);
            }
            else if (keys == Keys.Down)
            {
              result = result.AddMonths(-1);
            }
            textEdit.Text = result.ToString("MM.yyyy");
          }
        }
      }
    }

    /// <summary>
    /// Both period fields share the arrow-key stepping; a sender that is not a TextEdit arrives as
    /// null and is ignored.
    /// </summary>
    private void txtZeitraumVon_KeyDown(Object sender, KeyEventArgs e)
    {
      this.HandleDateKeyDown(sender as TextEdit, e.KeyCode);
    }

    private void txtZeitraumBis_KeyDown(object sender, KeyEventArgs e)
    {
      this.HandleDateKeyDown(sender as TextEdit, e.KeyCode);
    }
  }
}
