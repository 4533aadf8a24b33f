/*
 * Toolbar click handlers for a control that lists permission records (IVdbVvwRecht) in gridView1,
 * with the matching tax-number and tax-office rows in gridView2. Most handlers disable the
 * control, take a snapshot of the selected rows, pass them to a VdbVvwHelper or to the view model,
 * refresh bindingSource1, and re-enable the control in a finally block. Several helper calls run
 * only when ResourceConnection.DetectConnectionType() does not report API; the upload to VDB uses
 * VdbVvwAPIHelper instead. Errors collected by the view model are read through GetMessages and
 * shown in a FehlerDialog. TearDown detaches the application event handlers and disposes the view
 * model, so the control is not usable after it.
 */
#region

using Dorrinex.Configuration;
using Dorrinex.Diagnostics;
using Dorrinex.Framework.Base;
using Dorrinex.ModelSystem.Contracts.Core;
using Common.App.Global.Elster.VdbVvw.Properties;
using Common.Business.Global.Elster.VdbVvw;
using Common.UI.Global.Elster;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraWaitForm;
using WeldeVia.Definitions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TraceSource = Dorrinex.Diagnostics.TraceSource;

#endregion

namespace Common.App.Global.Elster.VdbVvw
{
	public partial class VdbVvwControl : XtraUserControl, ISupportControlNotification
	{
		#region Methods

		/// <summary>
		/// Detaches both application event handlers first, so later application events no longer
		/// reach this control, and then disposes the view model.
		/// </summary>
		public void TearDown()
		{
			Static.Trace.TraceInformation("TearDown");

			ApplicationFactory.Application.ExternalDataChanged -=
				Application_ExternalDataChanged;
			ApplicationFactory.Application.NumberChanged -=
				Application_NumberChanged;
			// Commits a cell edit still open in the grid into its bound record, so the value is
			// part of what is serialized at design time and is not lost when the view model is
			// disposed.
			this.gridView1.PostEditor();
			if (this._viewModel.IsDesignTime)
			{
				// Properties und Grid im Designer auf der Seite der VisualStudio-"Instanz" Serialisieren
				this._viewModel.Serialize();
			}
			_viewModel.Dispose();
		}

		private void Application_ExternalDataChanged(
			Object sender,
			ChangeEventArgs<String> e)
		{
			Static.Trace.TraceInformation("Application_ExternalDataChanged()");
		}

		private void Application_NumberChanged(
			Object sender,
			ChangeEventArgs<int> e)
		{
			// Only a change on this exact topic closes the link identified by RootUri; number
			// changes on any other topic are ignored.
			if(e.Topic == "name://Dorrinex.Framework.Base/client")
			{
				ApplicationFactory.Application.CloseLink(RootUri);
			}
		}

		private IEnumerable<IVdbVvwRecht> GetSelectedAntraege()
		{
			// The selected row handles are read when the query is built, but GetRow runs lazily. A
			// row that is not an IVdbVvwRecht yields null, so callers call ToList to fix the
			// result before the selection can change.
			return
				from i in this.gridView1.GetSelectedRows()
				select this.gridView1.GetRow(i) as IVdbVvwRecht;
		}

		private IEnumerable<IVdbVvwRecht> GetSelectedAntraegeMitStNrFAs(out IEnumerable<SteuernummerFinanzamtDaten> stnrFasAntrag)
		{
			var antraege = GetSelectedAntraege();
			var stnrFAs = from i in this.gridView2.GetSelectedRows()
						  select this.gridView2.GetRow(i) as SteuernummerFinanzamtDaten;
			// The detail rows are materialized at once, while the returned record sequence stays
			// lazy until the caller enumerates it.
			stnrFasAntrag = stnrFAs.ToList();
			return antraege;
		}

		private IEnumerable<IVdbVvwRecht> GetAllAntraegeMitStNrFAs(out IEnumerable<SteuernummerFinanzamtDaten> stnrFasAntrag)
		{
			// SelectAll changes the visible selection in gridView1, and the selection stays in
			// place after the method returns. The selection in gridView2 is not touched, so only
			// the detail rows the user selected are returned.
			gridView1.SelectAll();
			var antraege = GetSelectedAntraege();
			var stnrFAs = from i in this.gridView2.GetSelectedRows()
							 select this.gridView2.GetRow(i) as SteuernummerFinanzamtDaten;
			stnrFasAntrag = stnrFAs.ToList();
			return antraege;
		}

		private void barButtonItemRechtBeantragen_ItemClick(
			Object sender,
			ItemClickEventArgs e)
		{
			try
			{
				Static.Trace.TraceInformation("Steuerkonto beantragen - Start");
				// Disabling the control blocks further clicks while the synchronous helper runs.
				// The finally block re-enables it even if the helper throws.
				this.Enabled = false;
                IEnumerable<SteuernummerFinanzamtDaten> stnrFasAntrag = new List<SteuernummerFinanzamtDaten>();
				var antraege = GetSelectedAntraegeMitStNrFAs(out stnrFasAntrag).ToList();

				using(VdbVvwHelper helper = new())
				{
                    // Outside API mode the selected records go to UebertragungVdbVvwBRM; in API
                    // mode this handler only creates and disposes the helper and writes the trace
                    // lines.
                    if (ResourceConnection.DetectConnectionType() != ResourceConnection.ConnectionType.API)
					{
						// Bei StKtoBRM muss die StNr als ElsterId (TransferID) beim Antrag mitgegeben werden
						helper.UebertragungVdbVvwBRM(antraege);
                    }
                }

				Static.Trace.TraceInformation("Steuerkonto beantragen - Ende");
			}
			finally
			{
				this.Enabled = true;
			}
		}

		private void barButtonItemRechtFreischalten_ItemClick(
			Object sender,
			ItemClickEventArgs e)
		{
			// Cleared first so a list from an earlier action does not remain when the dialog is
			// cancelled.
			_changedItems = null;
			using(FreischaltDialog dlg = new(GetSelectedAntraege().ToList()))
			{
				DialogResult result = DialogResult.None;
				try
				{
					Enabled = false;
					// The grid is frozen and a data update is opened while the modal dialog works
					// on the same record objects. EndDataUpdate and UnfreezeGrid in the finally
					// block close both, even if ShowDialog throws.
					this.FreezeGrid();
					this.gridView1.BeginDataUpdate();
					result = dlg.ShowDialog(this);
				}
				finally
				{
					Enabled = true;
					this.gridView1.EndDataUpdate();
					this.UnfreezeGrid();

					// Only on OK are the dialog's AntragsListe entries kept in _changedItems,
					// saved one by one and shown again through ResetBindings; a cancelled dialog
					// saves nothing.
					if(result == DialogResult.OK)
					{
						_changedItems = dlg.AntragsListe.ToList();
                        foreach(var item in _changedItems)
                        {
                            _viewModel.SaveRecht(item);
                        }
                        bindingSource1.ResetBindings(false);
                    }
					// The view model's messages are checked whatever the dialog result was, so
					// errors from saving, or left over from an earlier step, are still shown.
					IList<String> errors = this._viewModel.GetMessages();
                    if (errors != null && errors.Count > 0)
                    {
                        using (FehlerDialog msgdlg = new("VVW Anträge freischalten", errors))
                        {
                            msgdlg.ShowDialog(this);
                        }
                    }
                }
			}
		}

		private void barButtonItemStorno_ItemClick(Object sender, ItemClickEventArgs e)
		{
			try
			{
				Static.Trace.TraceInformation("Steuerkonto stornieren - Start");
				this.Enabled = false;
                IEnumerable<SteuernummerFinanzamtDaten> stnrFasAntrag = new List<SteuernummerFinanzamtDaten>();
                var antraege = GetSelectedAntraegeMitStNrFAs(out stnrFasAntrag).ToList();


                // Exactly one selected record is required. Selecting none shows a prompt, and
                // selecting, say, three shows the multi-selection message. Even with one record,
                // the cancellation runs only outside API mode.
                if (antraege.Count() == 0)
				{
					MessageBox.Show("Bitte wählen Sie einen Mandanten aus.",
						"Steuerkonto stornieren", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
                if (antraege.Count() == 1)
					{
						using(VdbVvwHelper helper = new VdbVvwHelper())
						{
							if (ResourceConnection.DetectConnectionType() != ResourceConnection.ConnectionType.API)
							{
								helper.StornierungStKtoBRM(antraege);
							}
						}
					}
					else
					{
						MessageBox.Show(
							"Mehrfachselektion nicht möglich.\nBitte wählen Sie nur einen Mandanten aus.",
							"Steuerkonto stornieren",
							MessageBoxButtons.OK,
							MessageBoxIcon.Information);
					}
				Static.Trace.TraceInformation("Steuerkonto stornieren - Ende");
			}
            finally
			{
				this.Enabled = true;
			}
		}

		private void barButtonItemStKtoabruf_ItemClick(Object sender, ItemClickEventArgs e)
		{
			try
			{
				Static.Trace.TraceInformation("Steuerkontoabruf für Vollmacht - Start");
				this.Enabled = false;
                IEnumerable<SteuernummerFinanzamtDaten> stnrFasAntrag = new List<SteuernummerFinanzamtDaten>();
                var antraege = GetSelectedAntraegeMitStNrFAs(out stnrFasAntrag).ToList();

				// The check passes if at least one selected record has the status Genehmigt, and
				// then every selected record goes to AbholungPOZ. For example, with one Genehmigt
				// and one Offen row both are passed. With no selection, Any is false and the
				// message is shown; the early return still runs the finally block.
				if(!antraege.Any(x => x.AuthorisationOverviewPrefilled_tax_return_status == TaxReturnStatus.Genehmigt))
				{
					MessageBox.Show("Steuerkonto kann nicht abgerufen werden - nicht genehmigt!",
						"Steuerkonto abrufen");
					return;
				}

				using(VdbVvwHelper helper = new VdbVvwHelper())
                {
					if (ResourceConnection.DetectConnectionType() != ResourceConnection.ConnectionType.API)
					{
						helper.AbholungPOZ(antraege);
					}
				}
				Static.Trace.TraceInformation("Steuerkontoabruf für Vollmacht - Ende");
			}
			finally
			{
				this.Enabled = true;
			}
		}

		private void barButtonItemDelete_ItemClick(Object sender, ItemClickEventArgs e)
		{
			try
			{
				this.Enabled = false;

				// Only Yes deletes; No and Cancel both leave the records as they are.
				if(MessageBox.Show("Möchten Sie die selektierten Vollmachten löschen ?\n\nBitte beachten Sie, dass das Löschen der Vollmachten im Vollmachtsverwalter sich auf die Anzeige der Vollmachten im StKtoBRM bzw. VaStBRM auswirkt.\nDie Vollmachten werden dort dann nicht mehr angezeigt.", "Löschen bestätigen", MessageBoxButtons.YesNoCancel) ==
					DialogResult.Yes)
				{
					foreach(int handle in this.gridView1.GetSelectedRows())
					{
						IVdbVvwRecht antrag =
							this.gridView1.GetRow(handle) as IVdbVvwRecht;
						// Each record is deleted through the view model before the grid rows are
						// removed, because the record objects are fetched from the row handles,
						// which DeleteSelectedRows makes invalid.
						_viewModel.DeleteRecht(antrag);
					}
					this.gridView1.DeleteSelectedRows();

					// Fokus auf vorhergehende Zeile, wegen relation mi dem Detail-Grid
					this.gridView1.FocusedRowHandle = this.gridView1.FocusedRowHandle - 1;
                    
					// sicherheitshalber auch Grid2 in den Löschstatus versetzen, falls der Antrag mit Folgevollmacht gelöscht wird
					// Der Zeile für Grid 2 die vorher als aktive identifiziert wird & gelöscht
                    if (gridView1.RowCount == 0)
					{
						// The row count is taken once before the loop, because RowCount shrinks
						// with each deletion. Each pass removes whichever row of gridView2 is
						// focused at that moment.
						int rowCount2 = gridView2.RowCount;
						for (int j = 0; j < rowCount2; ++j)
						{
							this.gridView2.DeleteRow(this.gridView2.FocusedRowHandle);
						}
					}

					IList<String> errors = this._viewModel.GetMessages();

                    
                    if (errors != null && errors.Count > 0)
                    {
                        using (FehlerDialog msgdlg = new("VaSt Anträge löschen", errors))
                        {
                            msgdlg.ShowDialog(this);
                        }
                    }
                }
			}
			finally
			{
				this.Enabled = true;
			}
		}

		private void barButtonItemDeleteStkto_ItemClick(
			Object sender,
			ItemClickEventArgs e)
		{
			try
			{
				this.Enabled = false;

				// Only shows a notice; nothing is deleted here.
				MessageBox.Show("Das Löschen von Mandanten mit Vollmachten für das StKtoBRM ist nur über den Vollmachtsverwalter möglich.",
					"Löschen von Vollmachten für StKtoBRM",
					MessageBoxButtons.OK,
					MessageBoxIcon.Information);
			}
			finally
			{
				this.Enabled = true;
			}
		}

		private void barButtonItemVdbExport_ItemClick(
			Object sender,
			ItemClickEventArgs e)
		{
			try
			{
				// Commits any open cell edit so the exported records hold the latest values.
				this.gridView1.PostEditor();
				this.Enabled = false;
				this._changedItems = GetSelectedAntraege().ToList();
				// With an empty selection the user is asked whether to export every record with
				// the status NichtBeantragt. If the answer is No, the list stays empty and the
				// "nothing to export" message follows.
				if(_changedItems.Count==0  && MessageBox.Show(Resources.VdbVvwControl_barButtonItemVdbExport_ItemClick_Es_wurde_keine_Auswahl_getroffen__Sollen_alle_Anträge_mit_dem_Status__Nicht_beantragt__exportiert_werden_ , Resources.VdbVvwControl_barButtonItemVdbExport_ItemClick_VDB_Export, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
				{
					_changedItems = this._viewModel.VdbVvwRechteListe.Where(recht => recht.Status == AntragsStatus.NichtBeantragt).ToList();
				}

				if(this._changedItems != null && this._changedItems.Count > 0)
				{
					// The export folder comes from the local INI setting. If it is empty or no
					// longer exists, the application-local profile folder is used instead.
					string vdbexportPath = IniAccess.GetLokaleEinstellung("Elster", "VDBExportverzeichnis", "", "trojamdi.ini", false);

					if((String.IsNullOrEmpty(vdbexportPath)) || !(Directory.Exists(vdbexportPath)))
					{
						vdbexportPath = ProfileHelper.GetProfileLocation(new ProfileContext(ProfileType.ApplicationLocal, 
							ModuleNumber.Global, 0, Resources.VdbVvwControl_barButtonItemVdbExport_ItemClick_VDB_Export));
					}

					SaveFileDialog saveFileDialog = new SaveFileDialog
					{
						FileName = Resources.VdbVvwControl_barButtonItemVdbExport_ItemClick_VDB_Export + " " + DateTime.Now.ToShortDateString(),
						DefaultExt = "csv",
						Filter = Resources.VdbVvwControl_barButtonItemVdbExport_ItemClick_csv_files_csv_csv_All_files,
						FilterIndex = 1,
						InitialDirectory = vdbexportPath,
						RestoreDirectory = true
					};

					if(saveFileDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
					{
						using(var helper = new VdbVvwHelper())
						{
							// ExportVdb takes the list by ref and may replace it, so the follow-up
							// steps below work only on the list it hands back.
							String errors = helper.ExportVdb(ref _changedItems, saveFileDialog.FileName);
							
							if(this._changedItems != null && this._changedItems.Count > 0)
							{
								MessageBox.Show(Resources.VdbVvwControl_barButtonItemVdbExport_ItemClick_Die_Exportdatei_wurde_erstellt_, Resources.VdbVvwControl_barButtonItemVdbExport_ItemClick_VDB_Export);

								// Aenderungstyp = neu und Status = Noch nicht übertragen
								foreach(IVdbVvwRecht recht in _changedItems)
								{
									// The checks run in order on the same value. For example, -1
									// becomes 0, gets the status NochNichtUebertragen, rises to 1
									// and is saved. A value of 0 gets the same status and also
									// ends at 1. A value of 1 becomes 2 and is saved, 2 stays
									// unchanged, and 3 only gets the status Geloescht without
									// being saved here.
									if(recht.Aenderungstyp < 0)
									{
										recht.Aenderungstyp = 0;
									}
									if(recht.Aenderungstyp == 0)
									{
										recht.Status = AntragsStatus.NochNichtUebertragen;
									}
									if(recht.Aenderungstyp < 2)
									{
										recht.Aenderungstyp++;
                                        _viewModel.SaveRecht(recht); 
									}
									if(recht.Aenderungstyp == 3)
									{
										recht.Status = AntragsStatus.Geloescht;
									}
								}
								this.bindingSource1.ResetBindings(false);
							}
							if(!String.IsNullOrEmpty(errors))
							{
								MessageBox.Show(errors, Resources.VdbVvwControl_barButtonItemVdbExport_ItemClick_VDB_Export, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							}
						}
						// The chosen folder is stored whenever the save dialog returned OK, even
						// if the export reported errors.
						IniAccess.SetLokaleEinstellung("Elster", "VDBExportverzeichnis", Path.GetDirectoryName(saveFileDialog.FileName), "trojamdi.ini", false);
					}
				}
				else
				{
					MessageBox.Show(Resources.VdbVvwControl_barButtonItemVdbExport_ItemClick_Es_sind_keine_Anträge_zu_exportieren_, Resources.VdbVvwControl_barButtonItemVdbExport_ItemClick_VDB_Export, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			finally
			{
				this.Enabled = true;
				// Runs in finally, so view model messages are shown even when nothing was exported
				// or an exception is on its way out.
				IList<String> errors = this._viewModel.GetMessages();
                if (errors != null && errors.Count > 0)
                {
                    using (FehlerDialog msgdlg = new("VVW VDBExport", errors))
                    {
                        msgdlg.ShowDialog(this);
                    }
                }
            }
		}

		private void barButtonItemAbrufRechteListe_ItemClick(
			Object sender,
			ItemClickEventArgs e)
		{
			try
			{
				Static.Trace.TraceInformation("Abruf Status - Start");
				this.Enabled = false;
                IEnumerable<SteuernummerFinanzamtDaten> stnrFasAntrag = new List<SteuernummerFinanzamtDaten>();
                // Unlike the other handlers, this one selects every row in gridView1 first, so the
                // status is fetched for all listed records, not only for those the user selected.
                var antraege = GetAllAntraegeMitStNrFAs(out stnrFasAntrag).ToList();
				
				using(VdbVvwHelper helper = new VdbVvwHelper())
                {
					if (ResourceConnection.DetectConnectionType() != ResourceConnection.ConnectionType.API)
					{
						helper.AbrufRechteListe(antraege);
						this.bindingSource1.ResetBindings(false);
					}
                }
				Static.Trace.TraceInformation("Abruf Status - Ende");
			}
			finally
			{
				this.Enabled = true;
			}
		}

		private void barButtonItemNichtBeantragt_ItemClick(
			Object sender,
			ItemClickEventArgs e)
		{
			// Each status button passes the current selection and one fixed TaxReturnStatus value
			// to ChangeStktoStatus.
			this.ChangeStktoStatus(this.GetSelectedAntraege(),
				TaxReturnStatus.NichtBeantragt);
		}

		private void barButtonItemStatusOffen_ItemClick(
			Object sender,
			ItemClickEventArgs e)
		{
			this.ChangeStktoStatus(this.GetSelectedAntraege(),
				TaxReturnStatus.Offen);
		}

		private void barButtonItemStatusGenehmigt_ItemClick(
			Object sender,
			ItemClickEventArgs e)
		{
			this.ChangeStktoStatus(this.GetSelectedAntraege(),
				TaxReturnStatus.Genehmigt);
		}

		private void barButtonItemStatusAbgelehnt_ItemClick(
			Object sender,
			ItemClickEventArgs e)
		{
			this.ChangeStktoStatus(this.GetSelectedAntraege(),
				TaxReturnStatus.Abgelehnt);
		}

		private void barButtonItemStatusBegrenzt_ItemClick(
			Object sender,
			ItemClickEventArgs e)
		{
			this.ChangeStktoStatus(this.GetSelectedAntraege(),
				TaxReturnStatus.Begrenzt);
		}

		private void barButtonItemStatusInPruefung_ItemClick(
			Object sender,
			ItemClickEventArgs e)
		{
			this.ChangeStktoStatus(this.GetSelectedAntraege(),
				TaxReturnStatus.InPruefung);
		}

		private void barButtonItemAdd_ItemClick(
			Object sender,
			ItemClickEventArgs e)
		{
			IList<MandantOrKanzlei> mandantenOrKanzlei =
				new List<MandantOrKanzlei>();
			try
			{
				this.Enabled = false;
				// When a client file is open with a positive number, that single client is used
				// and no picker is shown. The second argument is then always false, because the
				// type has just been checked to be Mandant.
				if(this._mandantNr > 0 && this._aktenType == AktenType.Mandant)
				{
					// Im Akt Mandant einfach den Antrag erzeugen
					mandantenOrKanzlei.Add(
						new MandantOrKanzlei(
							this._mandantNr,
							(this._aktenType == AktenType.Kanzlei)));
				}
				else if(this._Picker != null && this._Picker.ShowDialog(this.Handle))
				{
					if(this._Picker.GetSelectionCount() > 0)
					{
						IEnumerable<Object> mandantsNr = this._Picker.GetMultiSelectionMember(
							"mandantNr");
						IEnumerable<Object> kanzleien = this._Picker.GetMultiSelectionMember(
							"IsKanzlei");
						IEnumerator<Object> mandantEnumerator = mandantsNr.GetEnumerator();
						IEnumerator<Object> kanzleiEnumerator = kanzleien.GetEnumerator();
						// Both member sequences are read in step, and the loop stops at the
						// shorter one. For example, three numbers and two flags produce two
						// entries.
						while(mandantEnumerator.MoveNext() && kanzleiEnumerator.MoveNext())
						{
							mandantenOrKanzlei.Add(
								new MandantOrKanzlei(
									Convert.ToUInt32(mandantEnumerator.Current),
									Convert.ToBoolean(kanzleiEnumerator.Current)));
						}
					}
				}
			}
			finally
			{
				// The control is enabled again before the records are created, so the adding below
				// runs with the control already usable.
				this.Enabled = true;
			}
			if(mandantenOrKanzlei != null && mandantenOrKanzlei.Any())
			{
				// The count before adding marks where the new records begin. If the list holds 10
				// records and grows to 12, list positions 10 and 11 are turned into row handles
				// and selected. This relies on the new records being appended at the end.
				int rowHandle = _viewModel.VdbVvwRechteListe.Count;
				this._viewModel.AddNewVdbVvwRechte(mandantenOrKanzlei);
				this.bindingSource1.ResetBindings(false);
				this.gridView1.ClearSelection();
				for(int i = rowHandle; i < this._viewModel.VdbVvwRechteListe.Count;
					i++)
				{
					this.gridView1.SelectRow(this.gridView1.GetRowHandle(i));
				}
			}
		}

		private void barButtonItemAddStKto_ItemClick(
			Object sender,
			ItemClickEventArgs e)
		{
			IList<MandantOrKanzlei> mandantenOrKanzlei =
				new List<MandantOrKanzlei>();
			try
			{
				this.Enabled = false;
				if(this._mandantNr > 0 && this._aktenType == AktenType.Mandant)
				{
					// Im Akt Mandant einfach den Antrag erzeugen
					mandantenOrKanzlei.Add(
						new MandantOrKanzlei(
							this._mandantNr,
							(this._aktenType == AktenType.Kanzlei)));
				}
				else if(this._Picker != null && this._Picker.ShowDialog(this.Handle))
				{
					if(this._Picker.GetSelectionCount() > 0)
					{
						IEnumerable<Object> mandantsNr = this._Picker.GetMultiSelectionMember(
							"mandantNr");
						IEnumerable<Object> kanzleien = this._Picker.GetMultiSelectionMember(
							"IsKanzlei");
						IEnumerator<Object> mandantEnumerator = mandantsNr.GetEnumerator();
						IEnumerator<Object> kanzleiEnumerator = kanzleien.GetEnumerator();
						while(mandantEnumerator.MoveNext() && kanzleiEnumerator.MoveNext())
						{
							mandantenOrKanzlei.Add(
								new MandantOrKanzlei(
									Convert.ToUInt32(mandantEnumerator.Current),
									Convert.ToBoolean(kanzleiEnumerator.Current)));
						}
					}
				}
			}
			finally
			{
				this.Enabled = true;
			}
			if(mandantenOrKanzlei != null && mandantenOrKanzlei.Any())
			{
				int rowHandle = _viewModel.VdbVvwRechteListe.Count;
				// Same flow as adding a permission record, except that the records are created
				// through AddNewVdbVvwRechteStKto.
				this._viewModel.AddNewVdbVvwRechteStKto(mandantenOrKanzlei);
				this.bindingSource1.ResetBindings(false);
				this.gridView1.ClearSelection();
				for (int i = rowHandle; i < this._viewModel.VdbVvwRechteListe.Count;
					i++)
				{
					this.gridView1.SelectRow(this.gridView1.GetRowHandle(i));
				}
			}
		}
		private async void barButtonItemUebertragungStammdatenVDB_ItemClick(object sender, ItemClickEventArgs e)
		{
			// The control is disabled and the progress panel is shown before the first await. The
			// finally block undoes both after the awaited login, whether it succeeded or failed.
			this.Enabled = false;
			this.progressPanel1.Caption = "Vollmacht/en übertragen";
			this.progressPanel1.Visible = true;
			try
			{
				Static.Trace.TraceInformation("Vollmachten an VDB übertragen - Start");
				IEnumerable<SteuernummerFinanzamtDaten> stnrFasAntrag = new List<SteuernummerFinanzamtDaten>();
				var antraege = this.GetSelectedAntraegeMitStNrFAs(out stnrFasAntrag).ToList();

				// The API helper is used here whatever connection type is detected, unlike the
				// other transfer handlers in this control.
				VdbVvwAPIHelper helperAPI = new VdbVvwAPIHelper();
			    await helperAPI.VDBLogInAsync(antraege, "PostBerechtigungEinzeln");
				// After the view model is refreshed, its list is assigned to the binding source
				// again rather than only resetting the bindings.
				_viewModel.Refresh();
				this.bindingSource1.DataSource = this._viewModel.VdbVvwRechteListe;
				Static.Trace.TraceInformation("Vollmachten an VDB übertragen - Ende");
			}
			catch (TimeoutException)
			{
				// Only timeouts and invalid-operation failures are turned into messages; other
				// exception types are not caught in this handler.
				MessageBox.Show("Zeitüberschreitung beim Login! Die Aufgabe wird beendet.", "VDB Login", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			catch (InvalidOperationException)
			{
				MessageBox.Show("Beim Login ist ein Problem aufgetreten!  Die Aufgabe wird beendet.", "VDB Login", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			finally
			{
				this.Enabled = true;
				this.progressPanel1.Visible = false;
			}
		}

		#endregion
	}
}
