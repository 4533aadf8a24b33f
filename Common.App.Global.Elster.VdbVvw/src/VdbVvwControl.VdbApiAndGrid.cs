namespace Common.App.Global.Elster.VdbVvw
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Drawing;
  using System.Linq;
  using System.Windows.Forms;
  using Dorrinex.Configuration;
  using Dorrinex.Framework.Base;
  using Common.Business.Global.Elster.VdbVvw;
  using Common.UI.Global.Elster;
  using DevExpress.XtraEditors;
  using DevExpress.XtraEditors.Mask;
  using DevExpress.XtraGrid.Columns;
  using DevExpress.XtraGrid.Views.Base;
  using DevExpress.XtraGrid.Views.Grid;
  using DevExpress.XtraGrid.Views.Grid.ViewInfo;
  using WeldeVia.Definitions;
  using static WeldeVia.Definitions.Enums;

  /// <summary>
  ///     Klasse des Users Controls VDB Vollmachten
  /// </summary>
  public partial class VdbVvwControl : DevExpress.XtraEditors.XtraUserControl, ISupportControlNotification
  {
    /// <summary>
    /// Progress Panel anzeigen
    /// </summary>
    /// <param name="sender">Element, welches den Event ausgelöst hat</param>
    /// <param name="e">Die Argumente die zu dem Event gesendet werden.</param>
    private async void barButtonItemVDBAbrufBerechtigungen_ItemClickAsync(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      this.Enabled = false;
      this.Cursor = Cursors.WaitCursor;
      this.progressPanel1.Caption = "Alle Vollmachten werden synchronisiert";
      this.progressPanel1.Visible = true;
      try
      {
        Static.Trace.TraceInformation("Alle Vollmachten aus VDB abrufen - Start");
        IEnumerable<SteuernummerFinanzamtDaten> alleMandaten = new List<SteuernummerFinanzamtDaten>();
        VdbVvwAPIHelper helper = new VdbVvwAPIHelper();
        var aktiverFilter = this.gridView1.ActiveFilterString;
        // The user's filter is saved first and restored after the rebind, so a sync covers every
        // authorisation and not only the rows left visible by the current filter.
        this.gridView1.ClearColumnsFilter();
        await helper.VDBLogInAsync(this.GetAllAntraegeMitStNrFAs(out alleMandaten).ToList(), "GetBerechtigungListe");
        _viewModel.Refresh();
        this.bindingSource1.DataSource = _viewModel.VdbVvwRechteListe;
        this.gridView1.ActiveFilterString = aktiverFilter;
        Static.Trace.TraceInformation("Alle Vollmachten aus VDB abrufen - Ende");
      }
      catch (TimeoutException)
      {
        MessageBox.Show("Zeitüberschreitung beim Login! Die Aufgabe wird beendet.", @"VDB Login", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      catch (System.InvalidOperationException)
      {
        MessageBox.Show("Beim Login ist ein Problem aufgetreten!  Die Aufgabe wird beendet.", @"VDB Login", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      finally
      {
        this.Cursor = Cursors.Default;
        this.Enabled = true;
        this.progressPanel1.Visible = false;
      }
    }

    /// <summary>
    /// Liste der beantragten Vollmachten holen
    /// </summary>
    /// <param name="sender">Element, welches den Event ausgelöst hat</param>
    /// <param name="e">Die Argumente die zu dem Event gesendet werden.</param>
    private async void barButtonItemVDBAbrufBerechtigungenEinzeln_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      List<IVdbVvwRecht> liste = this.GetSelectedAntraege().ToList();
      if (liste.Count == 0)
      {
        MessageBox.Show("Bitte wählen Sie einen oder mehrere Mandanten aus,\nfür den oder die Vollmachten synchronisiert werden sollen.", @"Einzelne Vollmachten synchronisieren", MessageBoxButtons.OK);
      }
      else
      {
        this.Enabled = false;
        this.Cursor = Cursors.WaitCursor;
        this.progressPanel1.Caption = "Einzelne Vollmachten werden synchronisiert";
        this.progressPanel1.Visible = true;
        try
        {
          Static.Trace.TraceInformation("Einzelne Vollmachten aus VDB abrufen - Start");
          IEnumerable<SteuernummerFinanzamtDaten> alleMandaten = new List<SteuernummerFinanzamtDaten>();
          await new VdbVvwAPIHelper().VDBLogInAsync(this.GetSelectedAntraegeMitStNrFAs(out alleMandaten).ToList(), "GetBerechtigungListeEinzeln");
          _viewModel.Refresh();
          this.bindingSource1.DataSource = _viewModel.VdbVvwRechteListe;
          Static.Trace.TraceInformation("Einzelne Vollmachten aus VDB abrufen - Ende");
        }
        catch (TimeoutException)
        {
          MessageBox.Show("Zeitüberschreitung beim Login! Die Aufgabe wird beendet.", @"VDB Login", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        catch (System.InvalidOperationException)
        {
          MessageBox.Show("Beim Login ist ein Problem aufgetreten!  Die Aufgabe wird beendet.", @"VDB Login", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        finally
        {
          this.Cursor = Cursors.Default;
          this.Enabled = true;
          this.progressPanel1.Visible = false;
        }
      }
    }

    /// <summary>
    /// Voball löschen Aktion ausführen
    /// </summary>
    /// <param name="sender">Element, welches den Event ausgelöst hat</param>
    /// <param name="e">Die Argumente die zu dem Event gesendet werden.</param>
    private async void barButtonItemVDBBerechtigungLoeschen_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      IEnumerable<SteuernummerFinanzamtDaten> alleMandaten = new List<SteuernummerFinanzamtDaten>();
      IEnumerable<IVdbVvwRecht> listeToDelete = this.GetSelectedAntraegeMitStNrFAs(out alleMandaten).ToList();
      if (listeToDelete.ToList().Count == 0)
      {
        MessageBox.Show("Bitte wählen Sie Mandanten aus, deren Vollmachten gelöscht werden sollen.", @"Vollmachten löschen", MessageBoxButtons.OK);
      }
      else
      {
        using (var dlg = new VDBDeleteDialog(listeToDelete))
        {
          // The dialog's result is read before the try, so Enabled is only turned off once the
          // user has answered.
          DialogResult res = dlg.ShowDialog(this);
          try
          {
            Static.Trace.TraceInformation("Vollmacht {0} löschen - Start");
            this.Enabled = false;
            if (res == DialogResult.OK)
            {
              // The two delete targets are static flags set by the dialog; with OK and neither
              // flag set nothing is deleted, and each flag can act without the other.
              if (VDBDeleteDialog.deleteflagVDB)
              {
                Static.Trace.TraceInformation("Vollmacht {0} löschen - VDB");
                // The remote delete runs before the local one, so a login timeout or failure skips
                // the local delete as well and both stores stay in step.
                await new VdbVvwAPIHelper().VDBLogInAsync(listeToDelete, "DeleteBerechtigungEinzeln");
              }

              if (VDBDeleteDialog.deleteflagVVW)
              {
                foreach (var recht in listeToDelete)
                {
                  recht.Delete();
                  Static.Trace.TraceInformation("Vollmacht {0} löschen - VVW");
                }
              }
            }

            Static.Trace.TraceInformation("Vollmacht {0} löschen - Ende");
          }
          catch (TimeoutException)
          {
            MessageBox.Show("Zeitüberschreitung beim Login! Die Aufgabe wird beendet.", @"VDB Login", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          }
          catch (System.InvalidOperationException)
          {
            MessageBox.Show("Beim Login ist ein Problem aufgetreten!  Die Aufgabe wird beendet.", @"VDB Login", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          }
          finally
          {
            this.Enabled = true;
          }
        }
      }

      // The refresh runs on every path, including the empty selection and a cancelled dialog.
      _viewModel.Refresh();
      this.bindingSource1.DataSource = _viewModel.VdbVvwRechteListe;
    }

    /// <summary>
    /// Vollmacht im PDF-Format anzeigen
    /// </summary>
    /// <param name="sender">Element, welches den Event ausgelöst hat</param>
    /// <param name="e">Die Argumente die zu dem Event gesendet werden.</param>
    private async void barButtonItemAnzeigeAuthorisationPDF_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      this.Enabled = false;
      this.progressPanel1.Caption = "Vollmacht in PDF wandeln";
      this.progressPanel1.Visible = true;
      try
      {
        Static.Trace.TraceInformation("Vollmacht {0} in PDF wandeln - Start");
        IEnumerable<SteuernummerFinanzamtDaten> alleMandaten = new List<SteuernummerFinanzamtDaten>();
        // This call is awaited, so the catch blocks see login failures, and the finally clears the
        // progress panel once the conversion has ended.
        await new VdbVvwAPIHelper().VDBLogInAsync(this.GetSelectedAntraegeMitStNrFAs(out alleMandaten).ToList(), "PostBerechtigungPDF");
        Static.Trace.TraceInformation("Vollmacht {0} in PDF wandeln - Ende");
      }
      catch (TimeoutException)
      {
        MessageBox.Show("Zeitüberschreitung beim Login! Die Aufgabe wird beendet.", @"VDB Login", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      catch (System.InvalidOperationException)
      {
        MessageBox.Show("Beim Login ist ein Problem aufgetreten!  Die Aufgabe wird beendet.", @"VDB Login", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      finally
      {
        this.Enabled = true;
        this.progressPanel1.Visible = false;
      }
    }

    /// <summary>
    /// Anzeige und Stornierung der Vollmacht
    /// </summary>
    /// <param name="sender">Element, welches den Event ausgelöst hat</param>
    /// <param name="e">Die Argumente die zu dem Event gesendet werden.</param>
    private async void barButtonItemAnzeigeAuthorisation_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      List<IVdbVvwRecht> berechtigung = this.GetSelectedAntraege().ToList();
      if (berechtigung.Count != 1)
      {
        MessageBox.Show("Bitte wählen Sie einen Mandanten aus, für den die Vollmacht angezeigt werden soll.", @"Anzeigen der Vollmacht", MessageBoxButtons.OK);
      }
      else
      {
        Static.Trace.TraceInformation("Vollmacht anzeigen - Start");

        // This login takes no list; the announcement addresses it loads are then read from a
        // static field on VdbVvwAPIHelper, so the dialog relies on that field having been filled
        // by this call.
        try
        {
          await new VdbVvwAPIHelper().VDBLogInAsync();
        }
        catch (TimeoutException)
        {
          MessageBox.Show("Zeitüberschreitung beim Login! Die Aufgabe wird beendet.", @"VDB Login", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }
        catch (System.InvalidOperationException)
        {
          MessageBox.Show("Beim Login ist ein Problem aufgetreten!  Die Aufgabe wird beendet.", @"VDB Login", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }
        // As in the sync handlers, a login timeout or failure shows a warning and ends this
        // handler.
        List<Common.Business.Global.Elster.VdbVvw.Models.Announcement> result_getListeBekanntgabeadressen = VdbVvwAPIHelper.result_getListeBekanntgabeadressen;
        Static.Trace.TraceInformation("Vollmacht anzeigen - Liste Bekanntgabeadressen geholt für Anzeige im Dialog");

        Static.Trace.TraceInformation("Vollmacht anzeigen im Dialog");
        using (var dlg = new VdbAnzeigeBerechtigungDialog(berechtigung, result_getListeBekanntgabeadressen))
        {
          DialogResult result = DialogResult.None;

          try
          {
            this.Enabled = false;
            // The grid is frozen to a bitmap and its data updates are suspended while the modal
            // dialog edits the same objects, so the grid does not repaint half-edited rows behind
            // the dialog.
            this.FreezeGrid();
            this.gridView1.BeginDataUpdate();
            result = dlg.ShowDialog(this);
          }
          finally
          {
            this.Enabled = true;
            // EndDataUpdate and UnfreezeGrid sit in finally so the grid always resumes painting,
            // even when the dialog throws.
            this.gridView1.EndDataUpdate();
            this.UnfreezeGrid();

            // Only OK saves the edited authorisations; any other result reloads from the view
            // model, so edits the dialog already made to the shared objects are discarded by the
            // refresh.
            if (result == DialogResult.OK)
            {
              // The changed list is kept in a field, so it outlives this handler until the next
              // dialog replaces it.
              _changedItems = dlg.AntragsListe.ToList();
              foreach (var recht in _changedItems)
              {
                _viewModel.SaveRecht(recht);
                Static.Trace.TraceInformation("Vollmacht {0} speichern", recht.MandantNr.ToString());
              }
            }
            else
            {
              _viewModel.Refresh();
              this.bindingSource1.DataSource = _viewModel.VdbVvwRechteListe;
            }

            // Messages are read after saving or refreshing, so save errors reported by the view
            // model are shown in one dialog per action.
            var items = _viewModel.GetMessages();
            if (items != null && items.Count > 0)
            {
              using (var adlg = new FehlerDialog("VVW Vollmacht anzeigen", items))
              {
                adlg.ShowDialog(this);
              }
            }
          }
        }
      }
    }

    /// <summary>
    ///     Personendaten aktualisieren
    /// </summary>
    /// <param name="sender">Element, welches den Event ausgelöst hat</param>
    /// <param name="e">Die Argumente die zu dem Event gesendet werden.</param>
    private void gridView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
    {
      var view = sender as GridView;

      // Personendaten aktualisieren
      if (e.Column.FieldName == "Status" || e.Column.FieldName == "Aenderungstyp" || e.Column.FieldName == "AuthorisationOverviewPrefilled_tax_return_status")
      {
        // The focused row is assumed to be the edited row, which holds for in-place cell edits.
        var recht = view.GetFocusedRow() as IVdbVvwRecht;
        if (recht != null)
        {
          if (e.Column.FieldName == "Status")
          {
            if (recht.Status == AntragsStatus.Beantragt)
            {
              // Setting the status to Beantragt stamps the request date with the current local
              // time before saving, and overwrites any earlier date.
              recht.Antragsdatum = DateTime.Now;
            }
          }

          // Only the three listed fields cause a save; edits to other columns are not stored here.
          _viewModel.SaveRecht(recht);

          var items = _viewModel.GetMessages();
          if (items != null && items.Count > 0)
          {
            using (var dlg = new FehlerDialog("VVW Änderungen speichern", items))
            {
              dlg.ShowDialog(this);
            }
          }
        }
      }
    }

    /// <summary>
    ///     Event gets called to customize the displayed text for a concrete cell(row/column intersection).
    /// </summary>
    /// <param name="sender">Element, welches den Event ausgelöst hat</param>
    /// <param name="e">Die Argumente die zu dem Event gesendet werden.</param>
    private void gridView1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
    {
      // Negative indexes are rows with no data source row, such as group rows, and are left as
      // they are.
      if (e.ListSourceRowIndex >= 0 )
      {
        if (e.Value != null && !String.IsNullOrEmpty(e.Value.ToString()))
        {
          // Zertifikatsinhaber anzeigen (Owner)
          if (e.Column.FieldName == "CertGuid")
          {
            // Certificate owners are cached by CertGuid so the certificate lookup runs once per
            // distinct value instead of on every repaint; a missing certificate is cached as an
            // empty name.
            if (!_certLookup.ContainsKey(e.Value.ToString()))
            {
              using (var helper = new VdbVvwHelper())
              {
                helper.SelectCert(e.Value.ToString());

                var name = String.Empty;
                if (helper.Certificate != null)
                {
                  name = helper.Certificate.Owner;
                }

                _certLookup.Add(e.Value.ToString(), name);
              }
            }

            // After the branch above the key is always present, so this lookup cannot fail;
            // returning keeps the default display text from overwriting it.
            if (_certLookup.Count > 0)
            {
              e.DisplayText = _certLookup[e.Value.ToString()];
              return;
            }
          }
          else if (e.Column.FieldName == "LetzterBelegabruf" || e.Column.FieldName == "Antragsdatum")
          {
            // DateTime.MinValue stands for no date and is shown as an empty cell.
            if (e.Value == null || (DateTime)e.Value == DateTime.MinValue)
            {
              e.DisplayText = string.Empty;
            }
          }
        }
      }
    }

    /// <summary>
    ///     Event gets called to gives a client side chance to format it's internal UnboundColumnData.
    /// </summary>
    /// <param name="sender">Element, welches den Event ausgelöst hat</param>
    /// <param name="e">Die Argumente die zu dem Event gesendet werden.</param>
    private void gridView1_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
    {
      if (e.ListSourceRowIndex >= 0 && e.Column.FieldName == "DisplayName")
      {
        var recht = e.Row as IVdbVvwRecht;
        if (recht != null)
        {
          // Person clients, and companies with no company name, are shown as "Name, Vorname"; for
          // example "Muster, Anna".
          if (recht.AuthorisationPersonType == MandantenType.PersonenMandant || string.IsNullOrEmpty(recht.AuthorisationCompanyName))
          {
            e.Value = $"{recht.Name}, {recht.Vorname}";
          }
          else
          {
            e.Value = recht.AuthorisationCompanyName;
          }
        }
      }
    }

    /// <summary>
    ///     Control für Eingabe des Wirtschaftsjahres wird angezeigt
    /// </summary>
    /// <param name="sender">Element, welches den Event ausgelöst hat</param>
    /// <param name="e">Die Argumente die zu dem Event gesendet werden.</param>
    private void barEditItem1_ShowingEditor(object sender, DevExpress.XtraBars.ItemCancelEventArgs e)
    {
      // Eingabewert für Wirtschaftsjahr auf 4 Zeichen begrenzen (0-9)
      this.repositoryItemSpinEdit1.Mask.EditMask = "\\d\\d\\d\\d";
      this.repositoryItemSpinEdit1.Mask.MaskType = MaskType.RegEx;

      // Eingabewert für Wirtschaftsjahr auf 2012 bis Vorjahr begrenzen
      this.repositoryItemSpinEdit1.MinValue = 2012;
      // The upper bound is the previous calendar year, so in 2025 the range is 2012 to 2024; the
      // mask only limits input to four digits.
      this.repositoryItemSpinEdit1.MaxValue = DateTime.Now.Year - 1;
    }

    /// <summary>
    ///     Event für die Anzeige eines Grid-Profiles
    /// </summary>
    /// <param name="sender">Element, welches den Event ausgelöst hat</param>
    /// <param name="e">Die Argumente die zu dem Event gesendet werden.</param>
    private void gridProfileController1_GridProfileLoaded(object sender, Dorrinex.Windows.DX.GridProfileController.GridProfileLoadedEventArgs e)
    {
      if (_modus == "Steuerkontoabfrage")
      {
        if (ResourceConnection.DetectConnectionType() == ResourceConnection.ConnectionType.Server)
        {
          // With a server connection the tax account view shows only rows whose prefilled tax
          // return status is "yes"; locally the filter is cleared.
          this.gridView1.ActiveFilterString = "[AuthorisationOverviewPrefilled_tax_return_status] = ##ToString#yes#";
        }
        else
        {
          this.gridView1.ClearColumnsFilter();
        }

        // The two modes show complementary column sets, so a column added to one list must be
        // handled in the other.
        this.gridColumn4.Visible = false;
        this.gridColumn1.Visible = false;
        this.gridColumn2.Visible = false;
        this.gridColumn15.Visible = false;
        this.gridColumn23.Visible = false;
        this.gridColumn17.Visible = true;
        this.gridColumn12.Visible = true;
      }
      else
      {
        this.gridView1.ClearColumnsFilter();

        this.gridColumn4.Visible = true;
        this.gridColumn1.Visible = true;
        this.gridColumn2.Visible = true;
        this.gridColumn15.Visible = true;
        this.gridColumn23.Visible = true;
        this.gridColumn17.Visible = false;
        this.gridColumn12.Visible = false;
      }
    }

    /// <summary>
    ///     Zeilen in anderer Farbe anzeigen 
    /// </summary>
    /// <param name="sender">Element, welches den Event ausgelöst hat</param>
    /// <param name="e">Die Argumente die zu dem Event gesendet werden.</param>
    private void gridView1_RowCellStyle(object sender, RowCellStyleEventArgs e)
    {
    }

    /// <summary>
    ///     Zeilen in anderer Farbe anzeigen
    /// </summary>
    /// <param name="sender">Element, welches den Event ausgelöst hat</param>
    /// <param name="e">Die Argumente die zu dem Event gesendet werden.</param>
    private void gridView1_RowStyle(object sender, RowStyleEventArgs e)
    {
    }

    /// <summary>
    /// Paint GridControl
    /// </summary>
    /// <param name="sender">Element, welches den Event ausgelöst hat</param>
    /// <param name="e">Die Argumente die zu dem Event gesendet werden.</param>
    private void gridControl1_Paint(object sender, PaintEventArgs e)
    {
      if (_gridControlBuffer != null)
      {
        e.Graphics.DrawImage(_gridControlBuffer, Point.Empty);
      }
    }

    /// <summary>
    /// Anzeige des Onlinekontos für die Vollmacht
    /// </summary>
    /// <param name="sender">Element, welches den Event ausgelöst hat</param>
    /// <param name="e">Die Argumente die zu dem Event gesendet werden.</param>
    private void barButtonItemBeleganzeige_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      try
      {
        Static.Trace.TraceInformation("Steuerkonto anzeigen - Start");
        this.Enabled = false;
        IEnumerable<SteuernummerFinanzamtDaten> alleMandaten = new List<SteuernummerFinanzamtDaten>();
        List<IVdbVvwRecht> selectedRows = this.GetSelectedAntraegeMitStNrFAs(out alleMandaten).ToList();
        // Exactly one client must be selected; none or several only give a message.
        if (selectedRows.Count() == 0)
        {
          MessageBox.Show(@"Bitte wählen Sie einen Mandanten aus.", @"Beleganzeige", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        else if (selectedRows.Count() == 1)
        {
          using (var helper = new VdbVvwHelper())
          {
            // With a server connection the account is not opened, and no message is shown.
            if (ResourceConnection.DetectConnectionType() != ResourceConnection.ConnectionType.Server)
            {
              helper.Beleganzeige(selectedRows, this.variablen);
            }
          }
        }
        else
        {
          MessageBox.Show("Mehrfachselektion nicht möglich.\nBitte wählen Sie nur einen Mandanten aus.", @"Beleganzeige", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        Static.Trace.TraceInformation("Steuerkonto anzeigen - Ende");
      }
      finally
      {
        this.Enabled = true;
      }
    }

    /// <summary>
    /// SepraterPopupMenüer
    /// </summary>
    /// <param name="sender">Element, welches den Event ausgelöst hat</param>
    /// <param name="e">Die Argumente die zu dem Event gesendet werden.</param>
    private void gridView1_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
    {
      var view = sender as GridView;

      GridHitInfo hi = view.CalcHitInfo(e.Point);
      // Clicks outside data rows, such as headers or group rows, show no menu.
      if (hi.InRow)
      {
        if (hi.RowHandle >= 0)
        {
          // Right-clicking a row focuses it first, so the context menu actions, which use the
          // selection or the focused row, act on the clicked row.
          view.FocusedRowHandle = hi.RowHandle;
          this.contextMenuStrip1.Show(view.GridControl, e.Point);
        }
      }
    }

    /// <summary>
    /// Reorg zeigt die SteuernummerFinanzamtDaten in dem unteren Grid an
    /// </summary>
    /// <param name="sender">Element, welches den Event ausgelöst hat</param>
    /// <param name="e">Die Argumente die zu dem Event gesendet werden.</param>
    private void gridView1_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
    {
      if (e.FocusedRowHandle < 0) return;
      var recht = this.gridView1.GetRow(e.FocusedRowHandle) as IVdbVvwRecht;
      if (recht != null)
      {
        // Each change of focus resets the splitter to three quarters of the height, for example
        // 300 for a 400 pixel container, and moves any splitter the user dragged.
        this.splitContainerControl1.SplitterPosition = (this.splitContainerControl1.Size.Height * 3) / 4;
        this.steuernummerFinanzamtDatenBindingSource.DataSource = recht.SteuernummerFinanzamtListe;
      }
    }

    /// <summary>
    /// VollmachtBearbeiten Dialog anzeigen
    /// </summary>
    /// <param name="sender">Element, welches den Event ausgelöst hat</param>
    /// <param name="e">Die Argumente die zu dem Event gesendet werden.</param>
    private async void vollmachtBearbeitenToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // Antragsdaten holen
      List<IVdbVvwRecht> berechtigung = this.GetSelectedAntraege().ToList();
      if (berechtigung.Count != 1)
      {
        MessageBox.Show("Bitte wählen Sie eine Berechtigung aus die angezeigt werden soll.", @"Anzeigen von Berechtigungen", MessageBoxButtons.OK);
      }
      else
      {
        try
        {
          await new VdbVvwAPIHelper().VDBLogInAsync();
        }
        catch (TimeoutException)
        {
          MessageBox.Show("Zeitüberschreitung beim Login! Die Aufgabe wird beendet.", @"VDB Login", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }
        catch (System.InvalidOperationException)
        {
          MessageBox.Show("Beim Login ist ein Problem aufgetreten!  Die Aufgabe wird beendet.", @"VDB Login", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }
        List<Common.Business.Global.Elster.VdbVvw.Models.Announcement> result_getListeBekanntgabeadressen = VdbVvwAPIHelper.result_getListeBekanntgabeadressen;
        Static.Trace.TraceInformation("Vollmacht anzeigen - Liste Bekanntgabeadressen geholt für Anzeige im Dialog");

        using (var dlg = new VdbAnzeigeBerechtigungDialog(berechtigung, result_getListeBekanntgabeadressen))
        {
          DialogResult result = DialogResult.None;

          try
          {
            this.Enabled = false;
            this.FreezeGrid();
            this.gridView1.BeginDataUpdate();
            result = dlg.ShowDialog(this);
          }
          finally
          {
            this.Enabled = true;
            this.gridView1.EndDataUpdate();
            this.UnfreezeGrid();
            if (result == DialogResult.OK)
            {
              _changedItems = dlg.AntragsListe.ToList();
              foreach (var recht in _changedItems)
              {
                _viewModel.SaveRecht(recht);
              }

              // Only bindings are reset here, not a full refresh as in the other view handler,
              // because the saved objects are the ones already bound.
              this.bindingSource1.ResetBindings(false);
            }

            var items = _viewModel.GetMessages();

            if (items != null && items.Count > 0)
            {
              using (var dlg2 = new FehlerDialog("VVW Anzeigen von Berechtigungen", items))
              {
                dlg2.ShowDialog(this);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Reog
    /// </summary>
    /// <param name="sender">Element, welches den Event ausgelöst hat</param>
    /// <param name="e">Die Argumente die zu dem Event gesendet werden.</param>
    private void reorgToolStripMenuItem_Click(object sender, EventArgs e)
    {
      var recht = this.gridView1.GetFocusedRow() as IVdbVvwRecht;

      // Reorganisation runs only with a local connection; the focused row may be null if none is
      // focused.
      if (ResourceConnection.DetectConnectionType() == ResourceConnection.ConnectionType.Local)
      {
        _viewModel.ReorganisiereRecht(recht);
      }
    }

    /// <summary>
    /// PDF-Vollmacht anzeigen
    /// </summary>
    /// <param name="sender">Element, welches den Event ausgelöst hat</param>
    /// <param name="e">Die Argumente die zu dem Event gesendet werden.</param>
    private async void vollmachtPDFToolStripMenuItem1_Click(object sender, EventArgs e)
    {
      this.Enabled = false;

      this.progressPanel1.Caption = "Vollmacht in PDF wandeln";
      this.progressPanel1.Visible = true;

      try
      {
        IEnumerable<SteuernummerFinanzamtDaten> alleMandaten = new List<SteuernummerFinanzamtDaten>();
        // Awaited, so the panel and Enabled are reset once the conversion has ended, and login
        // failures reach the catch blocks below.
        await new VdbVvwAPIHelper().VDBLogInAsync(this.GetSelectedAntraegeMitStNrFAs(out alleMandaten).ToList(), "PostBerechtigungPDF");
      }
      catch (TimeoutException)
      {
        MessageBox.Show("Zeitüberschreitung beim Login! Die Aufgabe wird beendet.", @"VDB Login", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      catch (System.InvalidOperationException)
      {
        MessageBox.Show("Beim Login ist ein Problem aufgetreten!  Die Aufgabe wird beendet.", @"VDB Login", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      finally
      {
        this.Enabled = true;
        this.progressPanel1.Visible = false;
      }
    }

    /// <summary>
    /// Belegabruf
    /// </summary>
    /// <param name="antragsListe">Liste der AntragsListe<IVdbVvwRecht></param>
    /// <returns>Belegabruf </returns>
    private int BelegAbruf(IEnumerable<IVdbVvwRecht> antragsListe)
    {
      return 0;
    }

    /// <summary>
    /// Recht beantragen
    /// </summary>
    /// <param name="options">Die zu übergebende Optionen</param>
    /// <param name="antragsListe">Liste der Anträge</param>
    /// <returns>Recht</returns>
    private int RechtBeantragen(int options, IEnumerable<IVdbVvwRecht> antragsListe)
    {
      return -99;
    }

    /// <summary>
    /// Recht Stornieren
    /// </summary>
    /// <param name="options">Die zu übergebende Optionen</param>
    /// <param name="antragsListe">Liste der Anträge</param>
    /// <returns>Recht</returns>
    private int RechtStornieren(int options, IEnumerable<IVdbVvwRecht> antragsListe)
    {
      return -99;
    }

    /// <summary>
    /// Abweichendes Zertifikat anzeigen
    /// </summary>
    /// <param name="sender">Element, welches den Event ausgelöst hat</param>
    /// <param name="e">Die Argumente die zu dem Event gesendet werden.</param>
    private void barCheckItemAbweichendesZertifikat_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      // The setting is stored as "1" for smartcard and anything else, with "0" as default, for no
      // smartcard.
      string VDBKarteGenutzt = IniAccess.GetLokaleEinstellung("Elster", "VDBSmartcardUsed", "0", "trojamdi.ini");
      string msg = string.Empty;

      if (VDBKarteGenutzt == "1")
      {
        msg = "Aktuell wird als Authentifizierungsmedium für die VDB eine Smartcard genutzt.\r\nSoll diese Einstellung beigehalten werden?";
      }
      else
      {
        msg = "Soll eine Smartcard als Authentifizierungsmedium für die VDB genutzt werden?";
      }

      DialogResult res = MessageBox.Show(msg, "Hinweis", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

      // Cancel leaves the stored setting unchanged.
      if (res == DialogResult.Yes)
      {
        IniAccess.SetLokaleEinstellung("Elster", "VDBSmartcardUsed", "1", "trojamdi.ini");
      }
      else if (res == DialogResult.No)
      {
        IniAccess.SetLokaleEinstellung("Elster", "VDBSmartcardUsed", "0", "trojamdi.ini");
      }
    }

    /// <summary>
    /// Macht das Grid einfrierbar zum Abbildung auf der GUI
    /// </summary>
    protected internal void FreezeGrid()
    {
      // The null check makes a second freeze a no-op, so the Paint handler is attached at most
      // once and one UnfreezeGrid undoes it.
      if (_gridControlBuffer == null)
      {
        _gridControlBuffer = new Bitmap(this.gridControl1.Width, this.gridControl1.Height);
        this.gridControl1.DrawToBitmap(_gridControlBuffer,
         new Rectangle(Point.Empty, this.gridControl1.Size));
        this.gridControl1.Paint += this.gridControl1_Paint;
      }
    }

    /// <summary>
    /// Macht Gridview nach Einfreezen wider grid
    /// </summary>
    protected internal void UnfreezeGrid()
    {
      if (_gridControlBuffer != null)
      {
        this.gridControl1.Paint -= this.gridControl1_Paint;
        // The bitmap is dropped without Dispose, so its GDI resources are freed only by the
        // garbage collector.
        _gridControlBuffer = null;
      }
    }
  }
}
