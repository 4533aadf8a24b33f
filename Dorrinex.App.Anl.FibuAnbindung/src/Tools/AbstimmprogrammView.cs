/*
 * Shows a reconciliation between asset accounting (Anl) and the general ledger (Fibu) as a
 * DevExpress master-detail grid. gridViewMain lists account lines, gridViewUrsachen lists their
 * causes, and several difference views below carry per-row action buttons. GetCurrentAuswertung
 * creates AbstimmProgrammFibu evaluations and caches them in _auswertungen, keyed by the
 * Auswertungskreis and AfA variant chosen in two toolbar combos. RefreshGrid binds the current
 * evaluation's Data and rewrites the column captions. Navigation links, the settings dialog and
 * the shared static AuswertungsFactory.TemporaryRepDescCache feed in the selection and period.
 * _bFirstStart keeps the combo handlers from reloading the grid until the first link has loaded
 * it, and during batch selection changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using Dorrinex.Business.Anl.Auswertungen;
using Dorrinex.Business.Global.Base;

using Dorrinex.Diagnostics;

using Base = Dorrinex.Framework.Base;

namespace Dorrinex.App.Anl.FibuAnbindung.Tools
{
	/// <summary>
	/// Summary description for AbstimmprogrammView.
	/// </summary>
	public class AbstimmprogrammView : DevExpress.XtraEditors.XtraUserControl, Base.ISupportControlNotification
	{
		/// <summary>
		/// True until HandleLink or HandleLinkFilter has loaded the grid once. While it is true,
		/// SetViewNeedsRefresh does nothing and both combo change handlers skip the grid reload.
		/// btnEinstellungen_ItemClick and barComboAuswertungskreis_EditValueChanged set it back to
		/// true for a while so they can rebuild the combos without nested reloads.
		/// </summary>
		bool _bFirstStart = true;
		/// <summary>
		/// When true, EnableActionButtons creates disabled buttons. HandleLink can only set it to
		/// true. HandleLinkFilter assigns it from the fiscal year status, so only that method can
		/// set it back to false.
		/// </summary>
		bool _bFestgeschrieben;
		/// <summary>
		/// Mandant number read in InitAuswertungen. It stays 0 when no current Mandant could be
		/// read. It is passed as a parameter by gridViewMain_DoubleClick.
		/// </summary>
		uint _currentMandant;
		private string _kontenToRefresh = string.Empty;

		/// <summary>
		/// Used by gridViewMain_CustomDrawCell: the bold font for difference lines, the normal font
		/// for lines with any other non-empty Herkunft.
		/// </summary>
		private System.Drawing.Font FONT_NORMAL = new Font("Tahoma", 8.25f);
		private System.Drawing.Font FONT_BOLD = new Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold);
		/// <summary>
		/// Background for gridViewMain data rows and group rows whose line Id is even. Odd Ids are
		/// drawn white.
		/// </summary>
		private System.Drawing.Color COLOR_SALDEN_EVEN_ROW = Color.FromArgb(235, 236, 251);

		/// <summary>
		/// Together with _selectedAfAVariante this is the cache key used by GetCurrentAuswertung.
		/// Null means the next lookup reads the value from the matching combo again.
		/// </summary>
		private int? _selectedAuswertungskreis;
		private AfAVariante _selectedAfAVariante;

		/// <summary>
		/// Carried in EditorButton.Tag to tell the click handler which action a button belongs to.
		/// </summary>
		private struct ActionButtonData
		{
			/// <summary>
			/// The whole action object travels with the button, so the click handler gets the
			/// FibuAbstimmAktion itself and not just its type.
			/// </summary>
			public FibuAbstimmAktion AbstimmAktion { get; set; }
		}

		/// <summary>
		/// These texts are compared with row.Herkunft and are also the band captions, so changing
		/// one changes both.
		/// </summary>
		private const string HERKUNFT_ANLAGENBUCHHALTUNG = "Anlagenbuchhaltung";
		private const string HERKUNFT_FINANZBUCHHALTUNG = "Finanzbuchhaltung";
		/// <summary>
		/// Lines with this Herkunft are drawn in FONT_BOLD.
		/// </summary>
		private const string HERKUNFT_DIFFERENZ = "Differenz";

		/// <summary>
		/// Key is the bitmask from CalculateActionButtonId.
		/// </summary>
		private Dictionary<int, RepositoryItemButtonEdit> _repositoryButtonCache = new Dictionary<int, RepositoryItemButtonEdit>();
		/// <summary>
		/// Image index in the 16-pixel collection that comboAuswertungskreis uses for SmallImages.
		/// Only the selected item carries it; barComboAuswertungskreis_EditValueChanged sets every
		/// other item to -1, which shows no image.
		/// </summary>
		private const int ImageIndexAuswertungskreis = 58;

		// gecachte Images
		private static Image ImageAfAVerbuchen;
		private static Image ImageAfAZuruecksetzen;
		private static Image ImageLoeschen;
		private static Image ImageBuchen;
		/// <summary>
		/// EnableActionButtons reads these fields when it builds a button. The BewegungNeuErfassen
		/// case reads its image from the collection by index instead of from this field.
		/// </summary>
		private static Image ImageWgOderBewegungErfassen;
		private static Image ImageVerknuepfen;
		private static Image ImageBewegungBearbeiten;
		private static Image ImageBewegungVerknuepfungAufheben;
		private static Image ImageBuchungsperiodeAnpasen;

		/// <summary>
		/// Evaluations created for a known Auswertungskreis and a nonzero variant number, at most
		/// one per pair. Evaluations created without such a pair are never added. TearDown disposes
		/// every entry.
		/// </summary>
		private List<AbstimmProgrammFibu> _auswertungen;

		/// <summary>
		/// Set to true only while gridViewUrsachen_MasterRowExpanded expands the groups of a newly
		/// opened detail view.
		/// </summary>
		private bool _disableGridHeightUpdate;

		/// <summary>
		/// Serves as the navigation URI, as the sender filter in Application_ExternalDataChanged,
		/// and as the link to close or destroy. The link handlers append a fragment to it for their
		/// own URIs.
		/// </summary>
		private const string _rootUri = "dorrinex-net://Dorrinex/App/Anl/FibuAnbindung/Tools/AbstimmprogrammView";

		#region SetupLinks

		/// <summary>
		/// Constructor. InitializeComponent must run first, because the image fields, the help
		/// provider and InitAuswertungen all read designer controls. The application events
		/// subscribed here are removed again in TearDown. InitAuswertungen fills both combos and
		/// may create and analyze the first evaluation before any navigation link arrives.
		/// </summary>
		[Dorrinex.Framework.Base.Navigation(Uri = _rootUri, Text = "Anl", PreferredView = Base.ViewNames.WorkSpace)]
		public AbstimmprogrammView()
		{
			InitializeComponent();

			// The fields are static, so every new view overwrites them with its own collection's
			// images.
			ImageAfAVerbuchen = dorrinexImageCollection.Images[625];
			ImageAfAZuruecksetzen = dorrinexImageCollection.Images[624];
			ImageLoeschen = dorrinexImageCollection.Images[59];
			ImageBuchen = dorrinexImageCollection.Images[235];
			ImageWgOderBewegungErfassen = dorrinexImageCollection.Images[464];
			ImageVerknuepfen = dorrinexImageCollection.Images[312];
			ImageBewegungBearbeiten = dorrinexImageCollection.Images[340];
			ImageBewegungVerknuepfungAufheben = dorrinexImageCollection.Images[341];
			ImageBuchungsperiodeAnpasen = dorrinexImageCollection.Images[2];

			var helpProvider = new Dorrinex.Framework.Windows.MFCUIBase.PDFHelpProvider() { HelpNamespaceXml = "Anlagenbuchhaltung.xml" };
			helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
			helpProvider.SetHelpString(this, "HID_ANLAGENBUCHHALTUNG_ABSTIMMUNG_ANL_2D_FIBU");

			// ExternalDataChanged only flags the refresh button. NumberChanged and DateTimeChanged
			// remove the view altogether.
			Base.ApplicationFactory.Application.ExternalDataChanged += new System.EventHandler<Base.ChangeEventArgs<string>>(Application_ExternalDataChanged);
			Base.ApplicationFactory.Application.NumberChanged += new System.EventHandler<Base.ChangeEventArgs<int>>(Application_NumberChanged);
			Base.ApplicationFactory.Application.DateTimeChanged += new System.EventHandler<Base.ChangeEventArgs<System.DateTime>>(Application_DateTimeChanged);
			// A failure to set the title is ignored.
			try
			{
				Base.ApplicationFactory.Application.OnRaiseTextChanged(this, new Base.ChangeEventArgs<string>(_rootUri, @"name://Dorrinex.Framework.Base/controltitle", "Abstimmung Anl<->Fibu"));
			}
			catch (Exception)
			{
				//hier muss kein Log aufgezeichnet werden
			}

			InitAuswertungen();
		}

		/// <summary>
		/// Only the fiscal year topic is handled. CloseLink is used here, while
		/// Application_NumberChanged uses DestroyLink.
		/// </summary>
		void Application_DateTimeChanged(object sender, Base.ChangeEventArgs<DateTime> e)
		{
			// A change of the fiscal year closes the view.
			if (e.Topic == @"name://Dorrinex.Framework.Base/fiscalyear")
			{
				Static.Trace.TraceInformation("WJ changed (Closing).");
				Base.ApplicationFactory.Application.CloseLink(_rootUri);
			}
		}

		/// <summary>
		/// This overload always analyzes an evaluation it has to create.
		/// </summary>
		public AbstimmProgrammFibu GetCurrentAuswertung()
		{
			// The analyzed flag is dropped, so callers of this overload cannot tell whether
			// AnalyzeContent ran.
			bool tmp = false;
			return GetCurrentAuswertung(true, out tmp);
		}

		/// <summary>
		/// Returns the evaluation for the current pair of Auswertungskreis and AfA variant. The key
		/// comes from the fields, then the combos, then TemporaryRepDescCache for the variant. When
		/// the factory returns a nonzero code, a message is shown and the view link is destroyed;
		/// the result is then whatever the factory left in it.
		/// </summary>
		public AbstimmProgrammFibu GetCurrentAuswertung(bool bAnalyzeContentIfNew, out bool analyzed)
		{
			analyzed = false;
			AbstimmProgrammFibu result = null;

			// Precondition: the Auswertungskreis combo must hold an AuswertungskreisComboItem.
			// GetSelectedAuswertungskreis returns null otherwise, and this line throws.
			if (_selectedAuswertungskreis == null)
			{
				_selectedAuswertungskreis = GetSelectedAuswertungskreis().AuswKreis.AuswertungskreisID;
			}

			// 0 means no variant is known. The cached branch below needs a nonzero number.
			ulong afaVarNummer = 0;
			if (_selectedAfAVariante == null)
			{
				// Stays null when the combo holds no AfAVariante, so the combo is read again on
				// every call until it does.
				_selectedAfAVariante = GetSelectedAfAVar();
			}

			var selectedVariante = _selectedAfAVariante;

			if (selectedVariante != null)
			{
				// Convert.ToUInt64 throws OverflowException for a negative Nummer.
				afaVarNummer = Convert.ToUInt64(selectedVariante.Nummer);
			}

            // wenn die Auswertung vom Abstimmsscreen aufgrufen wurde, ist die Variante (bisher) noch nicht gewählt...
            // daher temporär aufbewahren und beim erstellen des Repdescriptors mit einbeziehen
            if (selectedVariante == null && AuswertungsFactory.TemporaryRepDescCache != null)
            {
				// aus dem temprepdesc den Standard-eintrag holen
                afaVarNummer = AuswertungsFactory.TemporaryRepDescCache.AfAVariante;
            }


			if (_selectedAuswertungskreis != null && afaVarNummer > 0)
			{
				// Evaluations are cached per pair of Auswertungskreis and AfA variant number. A
				// hit skips creation and analysis, so switching back to an earlier pair shows that
				// pair's last analyzed state.
				result = _auswertungen.Find((AbstimmProgrammFibu iter) => 
					iter.RepDescription.AuswertungsKreis == _selectedAuswertungskreis.Value &&
					 iter.RepDescription.AfAVariante == afaVarNummer);
				if (result == null)
				{
					// Any nonzero return code of the factory counts as failure. The same
					// convention applies in the else branch.
					if (AuswertungsFactory.CreateAbstimmProgrammFibu(ref result) != 0)
					{
						MessageBox.Show("Der Auswertungsmanager konnte nicht erstellt werden.");
						Base.ApplicationFactory.Application.DestroyLink(_rootUri);
					}
					else
					{
						// den angelegten RepDescrip mit diesem überschreiben
						if (AuswertungsFactory.TemporaryRepDescCache != null)
						{
							result.RepDescription = AuswertungsFactory.TemporaryRepDescCache;
							// The cache is consumed once; only the first evaluation created after
							// it was set takes over its settings.
							AuswertungsFactory.TemporaryRepDescCache = null;
						}

						// Written after the cached description is copied in, so the key fields
						// match the Find above. Otherwise the next lookup for this pair misses and
						// creates a second evaluation.
						result.RepDescription.AuswertungsKreis = _selectedAuswertungskreis.Value;
						result.RepDescription.AfAVariante = Convert.ToUInt64(afaVarNummer);

						if (selectedVariante != null)
						{
							if (selectedVariante.AbgeschlossenBis.HasValue)
							{
								// A variant that is closed up to a date limits the period end to
								// that date.
								result.RepDescription.ZeitraumBis = selectedVariante.AbgeschlossenBis.Value;
							}
						}

						// Added before AnalyzeContent runs, so the evaluation stays cached even
						// when the caller asked for no analysis.
						_auswertungen.Add(result);
						// analyzed tells the caller that AnalyzeContent already ran. Callers pass
						// !analyzed to RefreshGrid so a new evaluation is not analyzed twice.
						if (bAnalyzeContentIfNew)
						{
							analyzed = true;
							result.AnalyzeContent();
						}
					}
				}
			}
			else
			{
				// With no Auswertungskreis or a variant number of 0, a fresh evaluation is created
				// on every call and is not added to _auswertungen. Its description is whatever
				// TemporaryRepDescCache holds at that moment.
				if (AuswertungsFactory.CreateAbstimmProgrammFibu(ref result) != 0)
				{
					MessageBox.Show("Der Auswertungsmanager konnte nicht erstellt werden.");
					Base.ApplicationFactory.Application.DestroyLink(_rootUri);
				}
				else
				{
					// Unlike the cached branch, TemporaryRepDescCache is not cleared here.
					result.RepDescription = AuswertungsFactory.TemporaryRepDescCache;
				}
			}

			return result;
		}

		/// <summary>
		/// Returns null while the combo is empty or holds something other than an
		/// AuswertungskreisComboItem. Several callers dereference the result directly.
		/// </summary>
		private AuswertungskreisComboItem GetSelectedAuswertungskreis()
		{
			return barComboAuswertungskreis.EditValue as AuswertungskreisComboItem;
		}

		/// <summary>
		/// Returns null when no variant is selected. GetCurrentAuswertung then falls back to
		/// TemporaryRepDescCache for the variant number.
		/// </summary>
		private AfAVariante GetSelectedAfAVar()
		{
			return barComboAfAVarianten.EditValue as AfAVariante;
		}

		/// <summary>
		/// Fills the Auswertungskreis combo for the current Mandant, then fills the variant combo
		/// from a first evaluation. It runs inside the constructor while _bFirstStart is true, so
		/// the combo change handlers only update icons and fields. A null library or a null
		/// Auswertungskreis list skips both combos and leaves _auswertungen empty.
		/// </summary>
		private void InitAuswertungen()
		{
			_auswertungen = new List<AbstimmProgrammFibu>();

			WeldeVia.Definitions.IBOLibrary library;
			// A null library skips all loading. The using statement accepts null, so Dispose is
			// only called on a real library.
			library = new weldevia.BOLibraryConnector().GetLibrary("", "");
			using (library)
			{
				if (library != null)
				{
					// If no current Mandant can be read, 0 is used for loading Auswertungskreise.
					uint mandant = 0;
					IMandant im = null;
					// A return code of 0 means success. Only then is the number also kept in
					// _currentMandant.
					if (MandantFactory.GetCurrentMandant(out im) == 0)
					{
						mandant = im.Nr;
						_currentMandant = mandant;
					}

					// The lock is held for the whole fill, including the GetCurrentAuswertung call
					// below.
					using (library.Lock())
					{
						List<WeldeVia.Definitions.Auswertungskreis> lstAwk = library.GetMandant(mandant, false).LoadAuswertungskreise();
						if (lstAwk != null)
						{
							// The item that ends up selected. After the loop, only this item gets
							// the marker image.
							ImageComboBoxItem comboItemWithErlaeuterung = null;

							foreach (WeldeVia.Definitions.Auswertungskreis ak in lstAwk)
							{
								AuswertungskreisComboItem cb = new AuswertungskreisComboItem(ak);
								ImageComboBoxItem comboItem = new ImageComboBoxItem(cb);

								comboAuswertungskreis.Items.Add(comboItem);
								// The first Auswertungskreis becomes the default. The change
								// handler only updates icons here, because _bFirstStart is still
								// true during construction.
								if (barComboAuswertungskreis.EditValue == null)
								{
									barComboAuswertungskreis.EditValue = cb;
									comboItemWithErlaeuterung = comboItem;
								}

								// An Auswertungskreis from TemporaryRepDescCache overrides the
								// default when it appears in the list.
								if (AuswertungsFactory.TemporaryRepDescCache != null)
								{
									if (cb.AuswKreis.AuswertungskreisID == AuswertungsFactory.TemporaryRepDescCache.AuswertungsKreis)
									{
										barComboAuswertungskreis.EditValue = cb;
										comboItemWithErlaeuterung = comboItem;
									}
								}

							}

							if (comboItemWithErlaeuterung != null) 
							{
								comboItemWithErlaeuterung.ImageIndex = ImageIndexAuswertungskreis;
							}

							ulong sel_afaVar = 0;
							if (AuswertungsFactory.TemporaryRepDescCache != null)
							{
								// Read before GetCurrentAuswertung below. That call can copy
								// TemporaryRepDescCache into a new evaluation and then set it to
								// null, so reading it afterwards would always give 0.
								sel_afaVar = AuswertungsFactory.TemporaryRepDescCache.AfAVariante;
							}

							// This first call also stores the combo's Auswertungskreis in
							// _selectedAuswertungskreis and may consume TemporaryRepDescCache.
							var afaVarianten = GetCurrentAuswertung().GetAfAVarianten(0);
							// RefreshAfAVarianten needs a non-empty list. With sel_afaVar 0 it
							// chooses by standard flag and by the selected Auswertungskreis.
							RefreshAfAVarianten(afaVarianten, Convert.ToUInt64(sel_afaVar));
						}
					}
				}
			}
		}

		/// <summary>
		/// Selects the combo item whose Auswertungskreis ID equals selectAWK. Example: items with
		/// IDs 1, 2 and 3 and selectAWK 2 select the second item and stop. When nothing matches,
		/// the combo keeps its value but the field below is still overwritten.
		/// </summary>
		private void RefreshSelectedAuswertungskreis(System.Nullable<int> selectAWK)
		{

			// With a null selectAWK, the Auswertungskreis of the current evaluation is selected.
			foreach (ImageComboBoxItem temp in comboAuswertungskreis.Items)
			{
				// Every item holds an AuswertungskreisComboItem, as InitAuswertungen adds them.
				AuswertungskreisComboItem ac = temp.Value as AuswertungskreisComboItem;

				bool found = false;
				if (selectAWK != null)
				{
					if (selectAWK.Value == ac.AuswKreis.AuswertungskreisID)
					{
						found = true;
					}
				}
				else if (ac.AuswKreis.AuswertungskreisID == GetCurrentAuswertung().RepDescription.AuswertungsKreis)
				{
					found = true;
				}

				if (found)
				{
					// Setting EditValue raises barComboAuswertungskreis_EditValueChanged. That
					// handler reloads the variants and the grid unless _bFirstStart is true.
					barComboAuswertungskreis.EditValue = ac;
					break;
				}
			}

			// Set after the combo has changed. A null value makes the next GetCurrentAuswertung
			// read the Auswertungskreis from the combo again.
			_selectedAuswertungskreis = selectAWK;
		}


		/// <summary>
		/// Refills the variant combo from varianten and selects one variant; selectVariante 0 means
		/// the default rules decide. The choice is also stored in _selectedAfAVariante, so the next
		/// GetCurrentAuswertung looks up that pair.
		/// </summary>
		private void RefreshAfAVarianten(List<AfAVariante> varianten, ulong selectVariante)
		{
			// awkSel stays 0 when no Auswertungskreis is selected, so the Kreis rule then only
			// matches variants whose AuswertungsKreis is 0.
			AuswertungskreisComboItem akSel = GetSelectedAuswertungskreis();
			int awkSel = 0;
			if (akSel != null)
			{
				awkSel = akSel.AuswKreis.AuswertungskreisID;
			}


			// Cleared first, so the combo lists exactly varianten, in list order.
			comboAfAVarianten.Items.Clear();
			AfAVariante afaVarSel = null;

			// Each later match overwrites afaVarSel, so the last match in list order wins. The
			// first standard variant counts only while nothing else has matched. Example: list
			// A(Nr 1, standard, Kreis 1), B(Nr 2, Kreis 2), C(Nr 3, Kreis 2), selectVariante 0,
			// awkSel 2 gives A, then B, then C. C is selected.
			foreach (AfAVariante v in varianten)
			{
				comboAfAVarianten.Items.Add(v);

				// ohne angabe: ersten mit Standard-Status wählen
				if (afaVarSel == null && v.IsStandard)
				{
					afaVarSel = v;
				}

				// selectVariante must fit in an int; Convert.ToInt32 throws OverflowException
				// above int.MaxValue. A selectVariante of 0 also matches a variant whose Nummer is
				// 0.
				if (v.Nummer == Convert.ToInt32(selectVariante))
				{
					afaVarSel = v;

				}
				// ohne angabe: den ersten im zu wählenden Kreis wählen
				else if (selectVariante == 0 && v.AuswertungsKreis == awkSel)
				{
					afaVarSel = v;
				}
			}

			// An empty list throws here, so callers must pass at least one variant.
			if (afaVarSel == null)
			{
				afaVarSel = varianten[0];
			}
			// Setting EditValue raises barComboAfAVarianten_EditValueChanged. Unless _bFirstStart
			// is true, that handler refreshes the grid, so callers set _bFirstStart around batch
			// changes.
			barComboAfAVarianten.EditValue = afaVarSel;
			// Stored directly, so the field is current even when the change handler does not run
			// or runs while _bFirstStart is true.
			_selectedAfAVariante = afaVarSel;
		}


		/// <summary>
		/// Unlike Application_DateTimeChanged, neither the topic nor the sender is checked.
		/// </summary>
		void Application_NumberChanged(object sender, Base.ChangeEventArgs<int> e)
		{
			// Any number change destroys the view.
			Base.ApplicationFactory.Application.DestroyLink(_rootUri);
		}

		/// <summary>
		/// Marks btnRefresh as stale by giving it a caption and drawing caption and glyph.
		/// btnRefresh_ItemClick and the Yes path of AskForRefresh reset both.
		/// </summary>
		private void SetViewNeedsRefresh()
		{
			// Before the first load there is nothing stale, so the button stays unchanged.
			if (!_bFirstStart)
			{
				btnRefresh.Caption = Properties.Resources.LBL_BTN_WERTE_EXTERNAL_CHANGED;
				btnRefresh.PaintStyle = BarItemPaintStyle.CaptionGlyph;
			}
		}

		void Application_ExternalDataChanged(object sender, Base.ChangeEventArgs<string> e)
		{
			// Reacts only to "ExternalRefresh" sent for this view's own URI.
			if (e.SenderUri.Equals(_rootUri))
			{
				if (e.Topic.Equals("ExternalRefresh"))
				{
					SetViewNeedsRefresh();
				}
			}
		}

		#endregion

		#region UI creation GridRows
		private void gridViewMain_GotFocus(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// The time of day is dropped. Example: the 15th of a month at noon gives the 1st of that
		/// month at midnight.
		/// </summary>
		private DateTime FirstDayOfMonth(DateTime date)
		{
			return new DateTime(date.Year, date.Month, 1);
		}

		/// <summary>
		/// Example: any day of a 30-day month gives the 30th. The time is midnight, because
		/// FirstDayOfMonth builds a new date.
		/// </summary>
		private DateTime LastDayOfMonth(DateTime date)
		{
			DateTime result = FirstDayOfMonth(date);
			// The first of the month plus one month minus one day gives the last day of any month
			// length, including 29 February.
			result = result.AddMonths(1).AddDays(-1);
			return result;
		}

		/// <summary>
		/// Groups the FibuAnl difference view by its Wirtschaftsgut column.
		/// gridViewDifferenzenFibuAnl_EndGrouping then takes grouped columns out of their band.
		/// </summary>
		private void SetUpGruppierung()
		{
			colFibuAnlWirtschaftsgut.GroupIndex = 0;
		}

		/// <summary>
		/// Copies the "Nur Differenzen" state into the current description, refreshes the
		/// evaluation, and rebinds gridMain to its Data. It then expands the groups, rewrites the
		/// balance captions for the period and shows or hides the message bar. Each
		/// GetCurrentAuswertung call here goes through the lookup; for a cached pair it returns the
		/// same object every time.
		/// </summary>
		private void RefreshGrid(bool bAnalyzer)
		{
			// The grouping is set again on every refresh, before the new data is bound.
			SetUpGruppierung();

			// The check box is copied on every refresh, so toggling it needs only a call to
			// RefreshGrid.
			GetCurrentAuswertung().RepDescription.NurDifferenzen = chkNurDifferenzen.Checked;
			// bAnalyzer is passed to Refresh; callers pass false when AnalyzeContent has already
			// run.
			GetCurrentAuswertung().Refresh(bAnalyzer);

			// RefreshDataSource makes the grid read Data again even when the same list object was
			// bound before.
			gridMain.DataSource = GetCurrentAuswertung().Data;
			gridMain.RefreshDataSource();

			// All group rows are opened, so every account's lines are visible after each refresh.
			gridViewMain.ExpandAllGroups();

			// Each caption is split in two lines by "\n". Herkunft gets an empty first line so its
			// text lines up with the second line of the balance headers.
			colHerkunft.Caption = "\nHerkunft";
			colBWAnfang.Caption ="AB\n";

			var repDesc = GetCurrentAuswertung().RepDescription;
			// Captions use whole months unless the fiscal year starts or ends inside that month.
			// Example: ZeitraumVon on the 15th becomes the 1st of that month. If the fiscal year
			// begins on the 10th of the same month and year, the caption shows the 10th.
			DateTime firstDateOfMonth = FirstDayOfMonth(GetCurrentAuswertung().RepDescription.ZeitraumVon);
			DateTime lastDateOfMonth = LastDayOfMonth(GetCurrentAuswertung().RepDescription.ZeitraumBis);

			// übergebene Daten (Wirtschaftsjahr) können von dem Datum der Auswertung abweichen
			// daher nur im Monat des WJ-Beginn bzw Ende anpassen

			if (repDesc.WirtschaftsjahrBeginn.Month == firstDateOfMonth.Month)
			{
				if (repDesc.WirtschaftsjahrBeginn.Year == firstDateOfMonth.Year)
				{
					firstDateOfMonth = repDesc.WirtschaftsjahrBeginn;
				}
			}

			// The end side mirrors the start. Example: ZeitraumBis on the 10th becomes the last
			// day of that month. If the fiscal year ends on the 20th of the same month and year,
			// the caption shows the 20th.
			if (repDesc.WirtschaftsjahrEnde.Month == lastDateOfMonth.Month)
			{
				if (repDesc.WirtschaftsjahrEnde.Year == lastDateOfMonth.Year)
				{
					lastDateOfMonth = repDesc.WirtschaftsjahrEnde;
				}
			}


			// dd.MM.yyyy is written in the caption regardless of the current culture.
			colBWAnfang.Caption += "BW " + firstDateOfMonth.ToString("dd.MM.yyyy");
			colBWZugang.Caption = "Soll\n";
			colBWZugang.Caption += "Zugang";
			colBWAbgang.Caption = "Haben\n";
			colBWAbgang.Caption += "Abgang";
			colBWEnde.Caption = "Saldo\n";
			colBWEnde.Caption += "BW " + lastDateOfMonth.ToString("dd.MM.yyyy");

			GridColumnAutoHeightHelper helper = new GridColumnAutoHeightHelper(gridViewMain);

			// wenn alle Konten nur Differenzen aufweisen (und die entsprechende einstellung aktiv ist) leere Zeilen ausgeben
			bool hasDifferenzen = false;
			// With no line that HasDetails, including an empty Data list, the "no differences" bar
			// is shown.
			foreach (AbstimmProgrammFibuLine aa in GetCurrentAuswertung().Data)
			{
				if (aa.HasDetails == true)
				{
					hasDifferenzen = true;
					break;
				}
			}
			if (hasDifferenzen == true)
			{	// unsichtbarer hinweis
				barMessage.Visible = false;
			}
			else
			{	// sichtbarer hinweis
				// Shows barStaticItem1's text that no differences exist under the current
				// settings.
				barMessage.Visible = true;
			}
		}
		#endregion

		#region HandleLinks
		/// <summary>
		/// Reached through _rootUri with the "#AnlParams" fragment. It only sets the fixed flag and
		/// performs the first load.
		/// </summary>
		[Dorrinex.Framework.Base.Navigation(Uri = _rootUri + "#AnlParams")]
		public void HandleLink(string sFestgeschrieben)
		{
			// Precondition: sFestgeschrieben is not null. "1" only ever sets the flag; other
			// values leave an earlier true in place.
			if (sFestgeschrieben.Equals("1"))
			{
				_bFestgeschrieben = true;
			}

			// Only the first link loads the grid, without analysis. Later calls only update the
			// flag.
			if (_bFirstStart)
			{
				RefreshGrid(false);
			}
			// From here on, combo changes reload the grid and external refresh notices flag the
			// button.
			_bFirstStart = false;
			
		}

		/// <summary>
		/// First tries DateTime.TryParse with the current culture, and only uses the dot-split
		/// fallback when that fails. Example: a two-part string whose first part is 13 gives month
		/// 12 and day 1.
		/// </summary>
		private bool TryParseFibuDate(string fibuDate, out DateTime dateTime)
		{
			bool parseOk = false;
			if (DateTime.TryParse(fibuDate, out dateTime))
			{
				parseOk = true;
			}
			else
			{
				// Fallback when DateTime.TryParse fails. "MM.yyyy" gives day 1. "dd.MM.yyyy" is
				// read part by part. Other part counts keep year, month and day at 1. A null input
				// throws here.
				String[] arrDate = fibuDate.Split(new char[] { '.' });
				int year = 1;
				int month = 1;
				int day = 1;
				if (arrDate.Length == 2)
				{
					day = 1;
					month = Convert.ToInt32(arrDate[0]);
					year = Convert.ToInt32(arrDate[1]);
				}
				else if (arrDate.Length == 3)
				{
					year = Convert.ToInt32(arrDate[2]);
					month = Convert.ToInt32(arrDate[1]);
					day = Convert.ToInt32(arrDate[0]);
				}

				// A month above 12 is clamped to 12, and day 0 becomes 1. Month 0 or a day past
				// the month's end still throws in the DateTime constructor.
				if (month > 12)
				{
					month = 12;
				}

				if (day == 0)
				{
					day = 1;
				}

				// The fallback always reports success. Non-numeric parts throw FormatException
				// instead of returning false.
				parseOk = true;
				dateTime = new DateTime(year, month, day);
			}
			return parseOk;
		}

		/// <summary>
		/// Reached with the "#AnlFilterParams" fragment. It optionally switches Auswertungskreis
		/// and variant, then writes the period and account list into the current evaluation's
		/// description. It also reads the Mandant's fiscal year status into _bFestgeschrieben and
		/// loads the grid on the first link. A null auswBeginn or auswEnde throws inside
		/// TryParseFibuDate.
		/// </summary>
		[Dorrinex.Framework.Base.Navigation(Uri = _rootUri + "#AnlFilterParams")]
		public void HandleLinkFilter(string auswBeginn, string auswEnde, string kontenSelect, string mandantNr, string auswertungsKreis)
		{
			if (!string.IsNullOrEmpty(auswertungsKreis))
			{
				// Convert.ToInt32 throws FormatException for a non-numeric string and
				// OverflowException above int.MaxValue.
				int auswertungskreis = Convert.ToInt32(auswertungsKreis);
				AbstimmProgrammFibu auswertung = null;
				if (AuswertungsFactory.CreateAbstimmProgrammFibu(ref auswertung) == 0)
				{
					// A temporary evaluation is created only to read the variant lists and is
					// disposed below. It never enters _auswertungen.
					var alleVarianten = auswertung.GetAfAVarianten(0);
					// GetAfAVarianten(0) gives the full list for the combo. The Kreis-specific
					// list only supplies the preselection.
					var vVarianten = auswertung.GetAfAVarianten(auswertungskreis);

					ulong afaVariante = 0;
					if (vVarianten.Count > 0)
					{
						// The first variant of the passed Auswertungskreis is preselected. With
						// none, selection falls back to the rules in RefreshAfAVarianten.
						afaVariante = Convert.ToUInt64(vVarianten[0].Nummer);
					}

					// This order is required. RefreshAfAVarianten reads the selected
					// Auswertungskreis from the combo to pick a default, so the combo must be
					// switched first.
					RefreshSelectedAuswertungskreis(auswertungskreis);
					RefreshAfAVarianten(alleVarianten, afaVariante);
					// Disposed only on success. When creation fails, the whole block, including
					// the combo updates, is skipped.
					auswertung.Dispose();
				}
			}

			DateTime dateTime;
			DateTime dateTimeEnde;

			// Resolved after the combos have changed, so the period and account filters go to the
			// evaluation of the new pair. A cached evaluation is changed in place and keeps these
			// values for later lookups.
			var auswertung2 = this.GetCurrentAuswertung();
			if (TryParseFibuDate(auswBeginn, out dateTime) == true)
			{
				auswertung2.RepDescription.ZeitraumVon = dateTime;
			}
			if (TryParseFibuDate(auswEnde, out dateTimeEnde) == true)
			{
				auswertung2.RepDescription.ZeitraumBis = dateTimeEnde;
			}
			if (!string.IsNullOrEmpty(kontenSelect))
			{
				// Switches the description to list mode; kontenSelect is stored as passed, without
				// parsing.
				auswertung2.RepDescription.SelectionMode = ReportDescription.eSelectType.Liste;
				auswertung2.RepDescription.SelectListe = kontenSelect;
			}

			uint mandant = 0;
			// A missing, non-numeric or zero Mandant only shows a message. The grid is still
			// loaded below.
			if (uint.TryParse(mandantNr, out mandant) == true && mandant > 0)
			{
				// A connection is made only for a positive Mandant number. A null library shows a
				// message instead.
				var library = WeldeVia.Definitions.ResourceConnection.ConnectToLibrary();
				using (library)
				{
					if (library != null)
					{
						using (library.Lock())
						{
							var imMandant = library.GetMandant(mandant, false);
							if (imMandant != null)
							{
								// geschäftsjahr ermitteln
								var abProject = imMandant.GetProject(WeldeVia.Definitions.ProjektSachgebiet.Anl, 0) as WeldeVia.Definitions.Anl.IAnlProject;
								if (abProject != null)
								{
									// The fixed status comes from the fiscal year that contains
									// the start date. dateTime is always assigned by
									// TryParseFibuDate, even when the parse fell back to the split
									// form.
									var abWj = abProject.FindWJ(dateTime);
									if (abWj != null)
									{
										_bFestgeschrieben = abWj.Status == WeldeVia.Definitions.Anl.StatusWj.EndgueltigAbgeschlossen;
									}
									else
									{
										// Nothing is changed when no fiscal year is found, so
										// _bFestgeschrieben keeps its earlier value.
										Base.ApplicationFactory.Application.ShowMessage(string.Format("In der Anlagenbuchhaltung existiert kein Wirtschaftsjahr zum {0}.", dateTime.ToString("dd.MM.yyyy")));
									}
								}
							}
							else
							{
								Base.ApplicationFactory.Application.ShowMessage(string.Format("Der übergebene Mandant {0} wurde nicht gefunden.", mandant));
							}
						}
					}
					else
					{
						Base.ApplicationFactory.Application.ShowMessage("Konnte nicht mit der BO-Library verbinden");
					}
				}
			}
			else
			{
				Base.ApplicationFactory.Application.ShowMessage("Es wurde kein Mandant übergeben: " + mandantNr);
			}

			// Only the first link loads the grid. It passes true, so Refresh runs its own
			// analysis.
			if (_bFirstStart)
			{
				RefreshGrid(true);
			}
			_bFirstStart = false;
		}
		#endregion

		#region ISupportControlNotification
		/// <summary>
		/// Part of ISupportControlNotification. Nothing needs to be built here.
		/// </summary>
		public void BuildUp()
		{
		}

		/// <summary>
		/// Never vetoes closing, whatever the parent's save mode.
		/// </summary>
		public bool CanClose(Dorrinex.Framework.Base.SaveMode parentSaveMode)
		{
			return true;
		}

		public void TearDown()
		{
			// The cache is cleared so a later view does not pick up this view's settings. All
			// cached evaluations are disposed here, not in Dispose.
			Base.ApplicationFactory.Application.ExternalDataChanged -= new System.EventHandler<Base.ChangeEventArgs<string>>(Application_ExternalDataChanged);
			Base.ApplicationFactory.Application.NumberChanged -= new System.EventHandler<Base.ChangeEventArgs<int>>(Application_NumberChanged);
			Base.ApplicationFactory.Application.DateTimeChanged -= new System.EventHandler<Base.ChangeEventArgs<System.DateTime>>(Application_DateTimeChanged);
			AuswertungsFactory.TemporaryRepDescCache = null;

			foreach (AbstimmProgrammFibu aa in _auswertungen)
			{
				aa.Dispose();
			}
		}
		#endregion

		#region GridViewEvents

		/// <summary>
		/// Maps a gridViewMain row handle to the source index in the current evaluation's Data.
		/// Handles that have no data source row give a negative index and so null.
		/// </summary>
		private AbstimmProgrammFibuLine GetSaldenDataRow(int nRowHandle)
		{
			AbstimmProgrammFibuLine result = null;
			int index = gridViewMain.GetDataSourceRowIndex(nRowHandle);
			// Returns null when the handle does not map into Data.
			if (index >= 0 && index < GetCurrentAuswertung().Data.Count)
			{
				result = GetCurrentAuswertung().Data[index];
			}
			return result;
		}

		// Background color of the gridViewMain rows (Saldo)
		private void gridViewMain_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{
			GridView gridView = sender as GridView;

			// Hides the expand button on rows without details.
			if (e.Column.VisibleIndex == 0 && gridView.IsMasterRowEmpty(e.RowHandle))
			{
				// hide the button if the row doesn't have details
				GridCellInfo cellInfo = e.Cell as GridCellInfo;
				cellInfo.CellButtonRect = Rectangle.Empty;
			}
			var row = GetSaldenDataRow(e.RowHandle);
			if (row != null) 
			{
				// Rows with an even Id are tinted, so both lines of one account share a color.
				if (row.Id % 2 == 0) {
					e.Appearance.BackColor = COLOR_SALDEN_EVEN_ROW;
				}
				else 
				{
					e.Appearance.BackColor = Color.White;
				}

				string herkunft = row.Herkunft;

				if (!string.IsNullOrEmpty(herkunft))
				{
					// Difference lines are drawn bold; only a non-empty Herkunft changes the font.
					if (herkunft.Equals(HERKUNFT_DIFFERENZ))
					{
						e.Appearance.Font = FONT_BOLD;
					}
					else
					{
						e.Appearance.Font = FONT_NORMAL;
					}
				}
			}
		}

		private void gridViewMain_CustomDrawGroupRow(object sender, DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventArgs e)
		{
			// A group row takes the tint of a data row in its group, so the group header matches
			// its lines.
			AbstimmProgrammFibuLine line = GetSaldenDataRow(gridViewMain.GetDataRowHandleByGroupRowHandle(e.RowHandle));
			if (line != null) 
			{
				if (line.Id % 2 == 0) 
				{
					e.Appearance.BackColor = COLOR_SALDEN_EVEN_ROW;
				}
				else 
				{
					e.Appearance.BackColor = Color.White;
				}
			}
		}

		/// <summary>
		/// BeginUpdate and EndUpdate wrap the refresh so the grid repaints once. No analysis is
		/// requested; the new flag reaches the evaluation inside RefreshGrid.
		/// </summary>
		private void chkNurDifferenzen_CheckedChanged(object sender, ItemClickEventArgs e)
		{
			gridMain.BeginUpdate();
			RefreshGrid(false);
			gridMain.EndUpdate();
		}

		/// <summary>
		/// Rows outside Data leave IsEmpty at the grid's default.
		/// </summary>
		private void gridViewMain_MasterRowEmpty(object sender, DevExpress.XtraGrid.Views.Grid.MasterRowEmptyEventArgs e)
		{
			AbstimmProgrammFibuLine sData = GetSaldenDataRow(e.RowHandle);
			if (sData != null) 
			{
				if (sData.HasDetails)
				{
					e.IsEmpty = false;
				}
				else
				{
					e.IsEmpty = true;
				}
			}
		}

		/// <summary>
		/// The line's Ursachen become the rows of the single "Ursachen" relation.
		/// </summary>
		private void gridViewMain_MasterRowGetChildList(object sender, DevExpress.XtraGrid.Views.Grid.MasterRowGetChildListEventArgs e)
		{
			AbstimmProgrammFibuLine sData = GetSaldenDataRow(e.RowHandle);
			if (sData != null) 
			{
				e.ChildList = sData.Ursachen;
			}
		}

		/// <summary>
		/// Only rows that map into Data report a relation. Other rows keep the grid's default
		/// count.
		/// </summary>
		private void gridViewMain_MasterRowGetRelationCount(object sender, MasterRowGetRelationCountEventArgs e)
		{
			AbstimmProgrammFibuLine sData = GetSaldenDataRow(e.RowHandle);
			if (sData != null) 
			{
				e.RelationCount = 1;
			}

		}

		private void gridViewMain_MasterRowGetRelationName(object sender, MasterRowGetRelationNameEventArgs e)
		{
			// Must match the RelationName of the first level node.
			e.RelationName = @"Ursachen";
		}

		#endregion

		#region GridViewEvents2

		/// <summary>
		/// Reads the clone view's own DataSource instead of Data, because each expanded detail is a
		/// separate view bound to one line's Ursachen list. Returns null for negative indexes,
		/// other list types and stale indexes.
		/// </summary>
		private AbstimmProgrammFibuUrsache GetUrsachenDataRow(int nRowHandle, GridView gridView)
		{
			AbstimmProgrammFibuUrsache result = null;
			int index = gridView.GetDataSourceRowIndex(nRowHandle);
			if (index >= 0)
			{
				List<AbstimmProgrammFibuUrsache> lstDataRows = gridView.DataSource as List<AbstimmProgrammFibuUrsache>;
				if (lstDataRows != null && index < lstDataRows.Count)
				{
					result = lstDataRows[index];
				}
			}
			return result;
		}

		/// <summary>
		/// A cause with no Details shows no expand button; see gridViewUrsachen_CustomDrawCell.
		/// </summary>
		private void gridViewUrsachen_MasterRowEmpty(object sender, MasterRowEmptyEventArgs e)
		{
			AbstimmProgrammFibuUrsache sData = GetUrsachenDataRow(e.RowHandle, sender as GridView);
			if (sData != null) 
			{
				if (sData.Details.Count > 0)
				{
					e.IsEmpty = false;
				}
				else
				{
					e.IsEmpty = true;
				}
			}
		}

		private void gridViewUrsachen_MasterRowGetRelationName(object sender, MasterRowGetRelationNameEventArgs e)
		{
			var detailView = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
			AbstimmProgrammFibuUrsache urs = GetUrsachenDataRow(e.RowHandle, detailView);
			if (urs != null) 
			{
				// These names must equal the RelationName values of the level nodes under
				// "Ursachen", or the detail opens without its configured view.
				switch(urs.ViewType)
				{
					case AbstimmProgrammFibuUrsache.eViewType.DifferenzNurFibu :
						e.RelationName = "DifferenzenNurFibu";
						break;
					case AbstimmProgrammFibuUrsache.eViewType.DifferenzNurAnl :
						e.RelationName = "DifferenzenNurAnl";
						break;
					case AbstimmProgrammFibuUrsache.eViewType.DifferenzFibuAnl :
						e.RelationName = "DifferenzenFibuAnl";
						break;
				}
			}
		}

		/// <summary>
		/// Every Ursache row has exactly one relation. Its name is chosen by ViewType in
		/// gridViewUrsachen_MasterRowGetRelationName.
		/// </summary>
		private void gridViewUrsachen_MasterRowGetRelationCount(object sender, MasterRowGetRelationCountEventArgs e)
		{
			e.RelationCount = 1;
		}

		/// <summary>
		/// The Details become the rows of whichever difference level the relation name selected.
		/// </summary>
		private void gridViewUrsachen_MasterRowGetChildList(object sender, MasterRowGetChildListEventArgs e)
		{
			AbstimmProgrammFibuUrsache sUrsache = GetUrsachenDataRow(e.RowHandle, sender as GridView);
			if (sUrsache != null)
			{
				e.ChildList = sUrsache.Details;
			}
		}
		#endregion

		#region GridViewEvents3


		/// <summary>
		/// The same lookup as GetUrsachenDataRow, for detail lines. It serves all difference views
		/// and, through GetCurrentDetailLine, the action handlers.
		/// </summary>
		private AbstimmProgrammFibuDetailLine GetDifferenzRow(int rowHandle, GridView gridView)
		{
			AbstimmProgrammFibuDetailLine result = null;
			int index = gridView.GetDataSourceRowIndex(rowHandle);
			if (index >= 0)
			{
				List<AbstimmProgrammFibuDetailLine> lstDataRows = gridView.DataSource as List<AbstimmProgrammFibuDetailLine>;
				if (lstDataRows != null && index < lstDataRows.Count)
				{
					result = lstDataRows[index];
				}
			}
			return result;
		}

		private void gridViewDifferenzen_MasterRowEmpty(object sender, MasterRowEmptyEventArgs e)
		{
			AbstimmProgrammFibuDetailLine sData = GetDifferenzRow(e.RowHandle, sender as GridView);
			if (sData != null) 
			{
				if (sData.Details.Count > 0)
				{
					e.IsEmpty = false;
				}
				else
				{
					e.IsEmpty = true;
				}
			}
		}

		/// <summary>
		/// The Details of a detail line are shown only where
		/// gridViewDifferenzen_MasterRowGetRelationName returns the Level2 relation.
		/// </summary>
		private void gridViewDifferenzen_MasterRowGetChildList(object sender, MasterRowGetChildListEventArgs e)
		{
			AbstimmProgrammFibuDetailLine sDifferenz = GetDifferenzRow(e.RowHandle, sender as GridView);
			if (sDifferenz != null)
			{
				e.ChildList = sDifferenz.Details;
			}
		}

		/// <summary>
		/// Always one relation. Whether it opens depends on MasterRowEmpty and the relation name.
		/// </summary>
		private void gridViewDifferenzen_MasterRowGetRelationCount(object sender, MasterRowGetRelationCountEventArgs e)
		{
			e.RelationCount = 1;
		}

		private void gridViewDifferenzen_MasterRowGetRelationName(object sender, MasterRowGetRelationNameEventArgs e)
		{
			AbstimmProgrammFibuDetailLine sDifferenz = GetDifferenzRow(e.RowHandle, sender as GridView);
			if (sDifferenz != null)
			{
				// Only rows with Fibu data but no Anl data get a relation name. It must match the
				// "DifferenzenNurAnlLevel2" level node set up in InitializeComponent.
				if (sDifferenz.HasFibuData == false || sDifferenz.HasAnlData == false)
				{
					if (sDifferenz.HasAnlData == false && sDifferenz.HasFibuData == true)
					{
						e.RelationName = "DifferenzenNurAnlLevel2";
					}
				}
			}
		}
		#endregion

		#region GridViewEvents4
		/// <summary>
		/// Builds a bitmask with one bit per action type, so order and duplicates do not matter.
		/// Example: types 0 and 3 give 1 | 8 = 9. AktionTyp values must stay below 32, because C#
		/// masks an int shift count to five bits and 1 &lt;&lt; 32 equals 1, which would merge
		/// different action sets.
		/// </summary>
		private int CalculateActionButtonId(List<FibuAbstimmAktion> aktionen)
		{
			int id = 0;
			foreach (FibuAbstimmAktion a in aktionen)
			{
				var aktionsType = Convert.ToInt32(a.AktionTyp);
				id |= (1 << aktionsType);
			}
			return id;
		}

		/// <summary>
		/// Chooses the repository editor for an action cell. The editor is built on first use for a
		/// mask, with one 20-pixel glyph button per action, and reused for every row with the same
		/// mask.
		/// </summary>
		private void EnableActionButtons(CustomRowCellEditEventArgs e, List<FibuAbstimmAktion> aktionen, AbstimmProgrammFibuDetailLine detailLine)
		{
            int buttonId = CalculateActionButtonId(aktionen);

			RepositoryItemButtonEdit editor = null;
            // Rows with the same set of actions share one editor. Its buttons and their order come
            // from the first list seen with that mask.
            if (!_repositoryButtonCache.TryGetValue(buttonId, out editor))
            {
                editor = new RepositoryItemButtonEdit();

                _repositoryButtonCache.Add(buttonId, editor);

                // HideTextEditor leaves only the buttons visible in the cell.
                editor.TextEditStyle = TextEditStyles.HideTextEditor;
                // Every cached editor sends clicks to btnEditAction_ButtonClick, which reads the
                // action from the button's Tag.
                editor.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.btnEditAction_ButtonClick);

                if (editor != null)
                {
                    editor.Buttons.Clear();
                    bool bAnlBwDiff = false;

                    foreach (FibuAbstimmAktion aktion in aktionen)
                    {
                        var bt = new EditorButton();
                        bt.Kind = ButtonPredefines.Glyph;
                        bt.Width = 20;
                        switch (aktion.AktionTyp)
                        {
                            case FibuAbstimmAktion.eAktion.AfaVerbuchen:
                                bt.Image = ImageAfAVerbuchen;
                                bt.ToolTip = Properties.Resources.ABSTIMMAKTION_AFAVERBUCHEN;
                                break;
                            case FibuAbstimmAktion.eAktion.AfaZuruecksetzen:
                                bt.Image = ImageAfAZuruecksetzen;
                                bt.ToolTip = Properties.Resources.ABSTIMMAKTION_AFA_ZURUECKSETZEN;
                                break;
                            case FibuAbstimmAktion.eAktion.BewegungAnpassen:
                                if (bAnlBwDiff == false)
                                {
                                    bt.Image = ImageBewegungBearbeiten;
                                    bt.ToolTip = Properties.Resources.ABSTIMMAKTION_ANLBEWEGUNGBEARBEITEN;
                                }
                                else
                                {
                                    bt = null;
                                }

                                break;
                            case FibuAbstimmAktion.eAktion.BewegungLoeschen:
                                if (bAnlBwDiff == false)
                                {
                                    bt.Image = ImageLoeschen;
                                    bt.ToolTip = Properties.Resources.ABSTIMMAKTION_ANLBEWEGUNGLOESCHEN;
                                }
                                else
                                {
                                    bt = null;
                                }

                                break;
                            case FibuAbstimmAktion.eAktion.BewegungNeuErfassen:
                                bt.Image = dorrinexImageCollection.Images[464];
                                bt.ToolTip = Properties.Resources.ABSTIMMAKTION_ANLBEWEGUNGNEUERFASSUNG;
                                break;
                            case FibuAbstimmAktion.eAktion.BuchungEditieren:
                                bt.Image = ImageBuchen;
                                bt.ToolTip = Properties.Resources.ABSTIMMAKTION_FIBUBUCHUNGSMASKEEDITIEREN;
                                break;
                            case FibuAbstimmAktion.eAktion.BewegungMitBuchungVerknuepfen:
                                if (bAnlBwDiff == false)
                                {
                                    bt.Image = ImageVerknuepfen;
                                    bt.ToolTip = Properties.Resources.ABSTIMMAKTION_BEWEGUNG_MIT_BUCHUNG_VERKNUEPFEN;
                                }
                                else
                                {
                                    bt = null;
                                }

                                break;
                            case FibuAbstimmAktion.eAktion.BuchungMitBewegungVerknuepfen:
                                if (bAnlBwDiff == false)
                                {
                                    bt.Image = ImageVerknuepfen;
                                    bt.ToolTip = Properties.Resources.ABSTIMMAKTION_BUCHUNG_MIT_BEWEGUNG_VERKNUEPFEN;
                                }
                                else
                                {
                                    bt = null;
                                }

                                break;
                            case FibuAbstimmAktion.eAktion.BewegungVerknuepfungAufheben:
                                if (bAnlBwDiff == false)
                                {
                                    bt.Image = ImageBewegungVerknuepfungAufheben;
                                    bt.ToolTip = Properties.Resources.ABSTIMMAKTION_ANLBEWEGUNG_VERKNUEPFUNG_AUFHEBEN;
                                }
                                else
                                {
                                    bt = null;
                                }

                                break;
                            case FibuAbstimmAktion.eAktion.KorrigiereBuchungsperiode:
                                if (bAnlBwDiff == false)
                                {
                                    bt.Image = ImageBuchungsperiodeAnpasen;
                                    bt.ToolTip = Properties.Resources.ABSTIMMAKTION_ANLBEWEGUNG_BUCHUNGSPERIODE_ANPASSEN;
                                }
                                else
                                {
                                    bt = null;
                                }

                                break;
                            // Action types not listed here still get a button, but without image
                            // or tooltip.
                            default:
                                break;
                        }

                        if (bt != null)
                        {
                            // Enabled is decided when an editor is first built and cached. A later
                            // change of _bFestgeschrieben does not reach editors already in
                            // _repositoryButtonCache.
                            if (_bFestgeschrieben == true)
                            {
                                bt.Enabled = false;
                            }

                            // The click handler casts Tag back to ActionButtonData, so Tag must
                            // hold exactly this boxed struct.
                            ActionButtonData buttonData = new ActionButtonData();
                            buttonData.AbstimmAktion = aktion;
                            bt.Tag = buttonData;

                            editor.Buttons.Add(bt);
                        }
                    }
                }
            }

			// Assigned on a cache hit as well, so rows with equal masks show the same editor
			// instance.
			e.RepositoryItem = editor;
		}

		/// <summary>
		/// Dispatches on the action stored in the clicked button's Tag. Most actions work on the
		/// focused detail line and end in RefreshAfterExternActionFinished, which drops the focused
		/// row locally and flags the refresh button. Buttons without a Tag, and action types
		/// without a case, do nothing.
		/// </summary>
		private void btnEditAction_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			if (e.Button.Tag != null)
			{
				ActionButtonData bd = (ActionButtonData)e.Button.Tag;
				FibuAbstimmAktion aktion = bd.AbstimmAktion;
				switch (aktion.AktionTyp)
				{
					case FibuAbstimmAktion.eAktion.AfaVerbuchen :
						// Post defers the action until the click event has returned, so dialogs
						// and reloads do not run inside the editor's button handling.
						Base.ApplicationFactory.Application.UISynchronizationContext.Post((am) =>
							{
								// 1. die Abschreibung auf dem Beleg buchen
								GetCurrentAuswertung().StartAbschreibungBuchen(GetCurrentAuswertung().RepDescription.ZeitraumBis);

								// 3. hinweisdialog "Bitte die Auswertung neu laden" und Bestätigung => Reload der Auswertung
								AskForRefresh();
							}, null);
						break;
					case FibuAbstimmAktion.eAktion.AfaZuruecksetzen :
                        // The focused line is captured before posting because focus can move
                        // before the callback runs. A null line throws inside the callback.
                        var alteBuchung = this.GetCurrentDetailLine();
                        Base.ApplicationFactory.Application.UISynchronizationContext.Post(new SendOrPostCallback(state => {
                            // 1. die Abschreibung auf dem Beleg zurücksetzen
                            GetCurrentAuswertung().StartAbschreibungZuruecksetzen(alteBuchung.AnlDatum);

                            // 3. hinweisdialog "Bitte die Auswertung neu laden" und Bestätigung => Reload der Auswertung
                            AskForRefresh();
                        }), null);
						break;
					// No refresh or removal follows the booking mask, so the row stays as it is.
					case FibuAbstimmAktion.eAktion.BuchungEditieren :
						var buchungLine = GetCurrentDetailLine();
						Base.ApplicationFactory.Application.UISynchronizationContext.Post(new SendOrPostCallback(state => {
							GetCurrentAuswertung().StarteBuchungsmaske(buchungLine, true);
						}), null);
						GetReportLineFromCurrentDetailView();
						break;
					// The line is captured now, but RefreshAfterExternActionFinished in the
					// callback removes whichever row has focus when the callback runs.
					case FibuAbstimmAktion.eAktion.BewegungAnpassen :
						var bewegungLine = GetCurrentDetailLine();
						Base.ApplicationFactory.Application.UISynchronizationContext.Post(new SendOrPostCallback(state =>
						{
							GetCurrentAuswertung().StarteBewegungBearbeiten(bewegungLine);
							RefreshAfterExternActionFinished();
						}), null);
						break;
					case FibuAbstimmAktion.eAktion.BewegungNeuErfassen :
						var neuLine = GetCurrentDetailLine();
						Base.ApplicationFactory.Application.UISynchronizationContext.Post(new SendOrPostCallback(state =>
						{
							GetCurrentAuswertung().StarteBewegungErfassen(neuLine);
							RefreshAfterExternActionFinished();
						}), null);
						break;
					// Runs immediately, unlike the posted actions above, so the focused row at
					// click time is the one removed.
					case FibuAbstimmAktion.eAktion.BewegungLoeschen :

                        // Bewegung löschen
                        var lineToDelete = this.GetCurrentDetailLine();
                        // A return value of 0 means success here and in the calls below. On any
                        // other value nothing is refreshed.
                        if (this.GetCurrentAuswertung().BewegungLoeschen(lineToDelete) == 0)
                        {
                            this.RefreshAfterExternActionFinished();
                        }

						break;
					case FibuAbstimmAktion.eAktion.BewegungMitBuchungVerknuepfen:
						// The report line supplies the account number for the dialog. It is found
						// through the parent of the focused detail view, so focus must be in a
						// difference view.
						AbstimmProgrammFibuLine line = GetReportLineFromCurrentDetailView();
						AbstimmProgrammFibuDetailLine detail = GetCurrentDetailLine();
						if (line != null && detail != null)
						{
							var dlg = new AbstimmProgrammFibuAnlVerknuepfungDlg(GetCurrentAuswertung(), line.FibuKontoNummer, AbstimmProgrammFibuAnlVerknuepfungDlg.Modus.SelectFibu, detail);
							// Cancelling the dialog, or confirming without a selected booking,
							// changes nothing.
							if (dlg.ShowDialog() == DialogResult.OK)
							{
								var selectedBuchung = dlg.SelectedBuchung;
								if (selectedBuchung != null)
								{
									// Verknüpfe Anl- und Fibu-Buchung
									if (GetCurrentAuswertung().VerknuepfeAnlBewegungMitFibuBuchung(detail, selectedBuchung) == 0)
									{
										// After success, only the focused row is removed locally
										// and the refresh button is flagged. A full reanalysis
										// happens only on Refresh.
										RefreshAfterExternActionFinished();
									}
									else
									{
										MessageBox.Show("Beim Speichern der Verknüpfung ist ein Fehler aufgetreten.");
									} 
								}
							}
						}
						break;
					case FibuAbstimmAktion.eAktion.BuchungMitBewegungVerknuepfen:
						AbstimmProgrammFibuLine line2 = GetReportLineFromCurrentDetailView();
						AbstimmProgrammFibuDetailLine detail2 = GetCurrentDetailLine();
						if (line2 != null && detail2 != null)
						{
							// SelectAnl mode: the user picks an Anl movement for the focused Fibu
							// detail, the reverse of the case above.
							var dlg = new AbstimmProgrammFibuAnlVerknuepfungDlg(GetCurrentAuswertung(), line2.FibuKontoNummer, AbstimmProgrammFibuAnlVerknuepfungDlg.Modus.SelectAnl, detail2);
							if (dlg.ShowDialog() == DialogResult.OK)
							{
								var selectedBewegung = dlg.SelectedBewegung;

								// Verknüpfe Anl- und Fibu-Buchung
								if (GetCurrentAuswertung().VerknuepfeFibuBuchungMitAnlBewegung(detail2, selectedBewegung) == 0)
                                {
                                    RefreshAfterExternActionFinished();
                                }
                                else
                                {
                                    MessageBox.Show("Beim Speichern der Verknüpfung ist ein Fehler aufgetreten.");
                                }
                            }
						}
						break;
					// Asks for confirmation first. No leaves data and grid unchanged.
					case FibuAbstimmAktion.eAktion.BewegungVerknuepfungAufheben :
						AbstimmProgrammFibuDetailLine sDifferenz2 = GetCurrentDetailLine();
						if (sDifferenz2 != null)
						{
							DialogResult userResult = MessageBox.Show(Properties.Resources.MSG_QST_VERKNUEPFUNG_AUFHEBEN, "DORRINEX", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
							if (userResult == DialogResult.Yes)
							{
								if (GetCurrentAuswertung().VerknuepfungAnlBewegungAufheben(sDifferenz2) == 0) 
								{
									RefreshAfterExternActionFinished();
								}
								else
								{
									MessageBox.Show("Beim Auflösen der Verknüpfung ist ein Fehler aufgetreten.");
								}
							}
						}
						
						
						break;
					case FibuAbstimmAktion.eAktion.KorrigiereBuchungsperiode:
						AbstimmProgrammFibuDetailLine detailLine = GetCurrentDetailLine();
						if (detailLine != null)
						{
							string msg = Properties.Resources.MSG_QST_BUCHUNGSPERIODE_ANPASSEN;

							DialogResult result = MessageBox.Show(msg, "DORRINEX", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
							if (result == DialogResult.Yes)
							{
								// 0 means success, as for the other evaluation calls in this
								// handler.
								var korr = GetCurrentAuswertung().KorrigiereAnlBuchungsperiode(detailLine);
								if (korr == 0)
								{
									RefreshAfterExternActionFinished();
								}
								else
								{
									MessageBox.Show("Beim Setzen der Buchungsperiode ist ein Fehler aufgetreten.");
								}								
							}
						}



						break;

				}
            }
		}

		#endregion

		#region GridViewEvents5, DetailView GroupRows

		/// <summary>
		/// Shared by all four difference views through the designer wiring.
		/// </summary>
		private void gridViewDifferenzenFibuAnl_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{
			GridView gridView = sender as GridView;
			if (e.Column.VisibleIndex == 0 && gridView.IsMasterRowEmpty(e.RowHandle))
			{
				// hide the button if the row doesn't have details
				GridCellInfo cellInfo = e.Cell as GridCellInfo;
				cellInfo.CellButtonRect = Rectangle.Empty;
			}
		}

		// draw group rows in red if there's a negative AV entry in the detail grid
		private void HandleNegativesAVGroupRow(object sender, RowObjectCustomDrawEventArgs e)
		{
			var gridView = sender as GridView;
			if (gridView != null)
			{
				var sDifferenz = GetDifferenzRow(gridView.GetDataRowHandleByGroupRowHandle(e.RowHandle), gridView);
				if (sDifferenz != null)
				{
					if (sDifferenz.AnlIsNegativesAV == true)
					{
						// draw exclamation sign
						string text = gridView.GetGroupRowDisplayText(e.RowHandle);
						// The marker is placed after the group text plus 20 pixels scaled to the
						// screen DPI. Example: at DpiX 144 the scale is 1.5, so the gap is 30
						// pixels.
						SizeF sf = e.Graphics.MeasureString(text, e.Appearance.Font);
						float scaleFactor = e.Graphics.DpiX / 96;
						int x = e.Bounds.X + Convert.ToInt32(sf.Width);
						x += (int)(20 * scaleFactor);

                        // Das Bild liegt mit 14x14 in den 16x16 vor, einfach von man das Bild dann auch angezeigt wird.
                        var img = dorrinexImageCollection16.Images[1588];

                        // Centers the image vertically. Example: bounds 24 high with a 16-pixel
                        // image gives an offset of 4.
                        int y = e.Bounds.Y + Convert.ToInt32((e.Bounds.Height - img.Height) / 2);
						Rectangle r = new Rectangle(x, y, img.Width, img.Height);
						GridGroupRowPainter painter = e.Painter as DevExpress.XtraGrid.Drawing.GridGroupRowPainter;
						painter.DrawGroupRowBackground(e.Info);
						painter.DrawObject(e.Info);
						e.Graphics.DrawImage(img, r);
						// The background and text are drawn first by the painter; Handled stops
						// the grid from drawing over the image.
						e.Handled = true;
					}
				}
			}
		}

		/// <summary>
		/// gridViewDifferenzenAnl and gridViewDifferenzenFibuAnl use the same marker drawing.
		/// </summary>
		private void gridViewDifferenzenAnl_CustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e)
		{
			HandleNegativesAVGroupRow(sender, e);
		}

		private void gridViewDifferenzenFibuAnl_CustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e)
		{
			HandleNegativesAVGroupRow(sender, e);
		}

		/// <summary>
		/// Shared by all four difference views. Names are compared because the handler runs for
		/// clone views of these patterns; a clone's columns are not the designer fields, but they
		/// keep the same names.
		/// </summary>
		private void gridViewDifferenzenFibuAnl_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
		{
            // This handler serves four detail views, so it checks each one's action column by
            // name.
            if (e.Column.Name.Equals(colDifferenzenAktionen.Name)
                || e.Column.Name.Equals(colFibuAktionen.Name)
                    || e.Column.Name.Equals(colAnlAktionen.Name)
                    || e.Column.Name.Equals(colAnlAktionenLevel2.Name))
            {
                var sDifferenz = GetDifferenzRow(e.RowHandle, sender as GridView);
                if (sDifferenz != null)
                {
                    EnableActionButtons(e, sDifferenz.Aktionen, sDifferenz);
                }
            }
		}

		/// <summary>
		/// The Ursachen action column gets its buttons from the cause's Aktionen, through the same
		/// editor cache as the difference rows.
		/// </summary>
		private void gridViewUrsachen_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
		{
			if (e.Column.Name.Equals(colUrsachenActionAfAVerbuchen.Name))
			{
				AbstimmProgrammFibuUrsache sUrsache = GetUrsachenDataRow(e.RowHandle, sender as GridView);
				if (sUrsache != null)
				{
					EnableActionButtons(e, sUrsache.Aktionen, null);
				}
			}
		}
		
		#endregion

		#region private Funktionen
		private void AskForRefresh()
		{
			// Yes reanalyzes everything. No only removes the focused row and flags the refresh
			// button.
			var result = MessageBox.Show(Properties.Resources.MSG_AUSWERTUNG_NEULADEN, "DORRINEX", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

			if (result == DialogResult.Yes)
			{
				// Resets the stale marker set by SetViewNeedsRefresh before the reload.
				btnRefresh.PaintStyle = BarItemPaintStyle.Standard;
				btnRefresh.Caption = String.Empty;

				// The grid is hidden while AnalyzeContent runs and RefreshGrid rebinds the data.
				gridMain.Visible = false;

				GetCurrentAuswertung().AnalyzeContent();

				RefreshGrid(false);

				gridMain.Visible = true;
			}
			else
			{
				RefreshAfterExternActionFinished();
			}
		}

		/// <summary>
		/// Returns the focused line of gridViewMain; null when the focused row does not map into
		/// Data.
		/// </summary>
		private AbstimmProgrammFibuLine GetCurrentReportLine()
		{
			var view = this.gridViewMain;
			return GetSaldenDataRow(view.FocusedRowHandle);
		}

		private AbstimmProgrammFibuLine GetReportLineFromCurrentDetailView()
		{
			AbstimmProgrammFibuLine result = null;
			var tempView = gridMain.FocusedView as GridView;
			// Expects focus on a difference view. Its parent is an Ursachen clone whose
			// SourceRowHandle points at the row in gridViewMain. With focus on Ursachen, the
			// parent is gridViewMain itself and the handle refers elsewhere.
			if (tempView != null && tempView.ParentView != null)
			{
				tempView = tempView.ParentView as GridView;
			}
			if (tempView != null)
			{
				result = GetSaldenDataRow(tempView.SourceRowHandle);
			}

			return result;
		}

		private void RemoveCurrentDetailLine()
		{
			GridView tempView = gridMain.FocusedView as GridView;
			if (tempView != null)
			{
				// Works on whichever view has focus. A difference list loses one row, and its
				// Ursache is dropped when the list becomes empty. An Ursachen list loses the row
				// directly.
				int sourceIndex = tempView.ViewRowHandleToDataSourceIndex(tempView.FocusedRowHandle);
				if (sourceIndex >= 0)
				{
					List<AbstimmProgrammFibuDetailLine> dataRows = tempView.DataSource as List<AbstimmProgrammFibuDetailLine>;
					if (dataRows != null)
					{
						// The list is changed in place. The views only show the change after
						// RefreshData below.
						dataRows.RemoveAt(sourceIndex);

						if (dataRows.Count == 0)
						{
							// die detail view
							var tempUrsachenView = tempView.ParentView as GridView;
							if (tempUrsachenView != null)
							{
								List<AbstimmProgrammFibuUrsache> dataRows2 = tempUrsachenView.DataSource as List<AbstimmProgrammFibuUrsache>;
								if (dataRows2 != null)
								{
									foreach (AbstimmProgrammFibuUrsache diff in dataRows2)
									{
										// Reference comparison. It finds the owning Ursache
										// because gridViewUrsachen_MasterRowGetChildList hands the
										// grid sUrsache.Details itself as the child list.
										if (diff.Details == dataRows)
										{
											dataRows2.Remove(diff);
											break;
										}
									}
								}
							}
						}

						// The loop runs over a snapshot, so it does not depend on gridMain.Views
						// staying unchanged while views refresh.
						List<GridView> modelItems = new List<GridView>(gridMain.Views.Count);
						foreach (GridView gr in gridMain.Views)
						{
							modelItems.Add(gr); 
						}
						
						foreach (GridView view in modelItems)
						{
							// Level 0 is gridViewMain and level 1 is Ursachen. Level 2 and deeper
							// are the difference views whose rows may have moved.
							if (view.IsVisible == true && view.DetailLevel >= 2)
							{
								view.RefreshData();
							}
						}

					}
					else
					{
						// The focused view here is an Ursachen list, so the focused row is removed
						// directly.
						List<AbstimmProgrammFibuUrsache> dataRows2 = tempView.DataSource as List<AbstimmProgrammFibuUrsache>;
						if (dataRows2 != null)
						{
							// An Ursachen list is refreshed at once. No other views are refreshed
							// in this branch.
							dataRows2.RemoveAt(sourceIndex);
							tempView.RefreshData();
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns null when focus is on gridViewMain or an Ursachen view, because their DataSource
		/// is not a list of detail lines.
		/// </summary>
		private AbstimmProgrammFibuDetailLine GetCurrentDetailLine()
		{
			AbstimmProgrammFibuDetailLine result = null;
			GridView tempView = gridMain.FocusedView as GridView;
			if (tempView != null)
			{
				result = GetDifferenzRow(tempView.FocusedRowHandle, tempView);
			}

			return result;
		}

		#endregion

		/// <summary>
		/// Passes the current evaluation and its description to the settings dialog. On OK, the
		/// combos are rebuilt from the description and the grid is reloaded or refreshed as the
		/// dialog asks. Cancel changes nothing here.
		/// </summary>
		private void btnEinstellungen_ItemClick(object sender, ItemClickEventArgs e)
		{
			var auswertung = GetCurrentAuswertung();
			AbstimmprogrammEinstellungenDlg dlg = new AbstimmprogrammEinstellungenDlg(auswertung.RepDescription, auswertung, true);
			if (DialogResult.OK == dlg.ShowDialog())
			{
                // Suppresses both combo change handlers while the selection is rebuilt from the
                // dialog result.
                this._bFirstStart = true;

                // Read before the combos change. GetAfAVarianten(0) returns the full list,
                // whatever the Kreis.
                var varList = GetCurrentAuswertung().GetAfAVarianten(0);
                ulong selVar = 0;

                // When TemporaryRepDescCache is set, its variant wins over the one in the
                // evaluation's description.
                if (AuswertungsFactory.TemporaryRepDescCache != null)
                {
                    selVar = AuswertungsFactory.TemporaryRepDescCache.AfAVariante;
                }
                else
                {
                    selVar = auswertung.RepDescription.AfAVariante;
                }

                // Also sets _selectedAuswertungskreis to the description's Kreis. With
                // _bFirstStart true, the change handler only updates icons.
                RefreshSelectedAuswertungskreis(auswertung.RepDescription.AuswertungsKreis);
                // Sets _selectedAfAVariante too, so the lookups below may return another cached or
                // new evaluation for the new pair.
                RefreshAfAVarianten(varList, selVar);

                this._bFirstStart = false;


				// Checked before RequiresRefresh, so a dialog asking for both gets only the
				// reload.
				if (dlg.RequiresReload == true)
				{
					gridMain.BeginUpdate();

                    bool tmp;
                    // false because AnalyzeContent follows at once; a newly created evaluation
                    // would otherwise be analyzed twice.
                    GetCurrentAuswertung(false, out tmp).AnalyzeContent();
					RefreshGrid(false);

					gridMain.EndUpdate();
				}
				else if (dlg.RequiresRefresh == true)
				{
					gridMain.BeginUpdate();
					// RequiresRefresh only refreshes with analysis inside Refresh, without a
					// separate AnalyzeContent.
					RefreshGrid(true);
					gridMain.EndUpdate();
				}
			}
        }

        /// <summary>
        /// Both btnRefresh and the menu entry btnSubRefresh call this. It runs a full
        /// AnalyzeContent, then RefreshGrid without a second analysis.
        /// </summary>
        void btnRefresh_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Undoes the caption and style set by SetViewNeedsRefresh.
            btnRefresh.PaintStyle = BarItemPaintStyle.Standard;

            gridViewMain.BeginUpdate();

            GetCurrentAuswertung().AnalyzeContent();
            RefreshGrid(false);

            gridViewMain.EndUpdate();

            btnRefresh.Caption = String.Empty;
        }

		#region "DetailViewe FibuAnl"

		/// <summary>
		/// Only combo box editors are filled. The items come from the focused detail line, not from
		/// e.RowHandle; other editor types are left as they are.
		/// </summary>
		private void gridViewDifferenzenFibuAnl_CustomRowCellEditForEditing(object sender, CustomRowCellEditEventArgs e)
		{
			RepositoryItemComboBox comboBox = e.RepositoryItem as RepositoryItemComboBox;
			if (comboBox != null)
			{
				var detailLine = GetCurrentDetailLine();
				if (detailLine != null)
				{
					comboBox.Items.Clear();
					comboBox.Items.AddRange(detailLine.Aktionen);
				}
			}
		}

		#endregion

		/// <summary>
		/// Removes the focused detail row locally, repaints the focused view and marks btnRefresh
		/// as stale. The evaluation is not analyzed again.
		/// </summary>
		private void RefreshAfterExternActionFinished()
		{
			RemoveCurrentDetailLine();

			gridMain.FocusedView.RefreshData();
			SetViewNeedsRefresh();
		}

		// DoubleClick auf die DetailGridView
		private void gridViewDifferenzenFibuAnl_DoubleClick(object sender, EventArgs e)
		{
			GridView view = sender as GridView;
			if (view != null)
			{
                var differenz = GetCurrentDetailLine();
                if (differenz != null)
                {
                    // Anl columns, and any cell in gridViewDifferenzenAnl, open the movement; Fibu
                    // columns open the booking mask.
                    if (view.FocusedColumn.Name.Equals(colFibuAnlBetragAnl.Name) ||
                    view.FocusedColumn.Name.Equals(colFibuAnlBuchSchlAnl.Name) ||
                    view.FocusedColumn.Name.Equals(colFibuAnlDatumAnl.Name) ||
                    view.FocusedColumn.Name.Equals(colFibuAnlWirtschaftsgut.Name) ||
                    view.Name.Equals(gridViewDifferenzenAnl.Name)
                    )
                    {
                        // Anl-side cells open the movement, whatever the kind of difference.
                        GetCurrentAuswertung().ZeigeBewegung(differenz);                        
                    }
                    else if (view.FocusedColumn.Name.Equals(colFibuAnlBetragFibu.Name) ||
                        view.FocusedColumn.Name.Equals(colFibuAnlBuchTextFibu.Name) ||
                        view.FocusedColumn.Name.Equals(colFibuAnlDatumFibu.Name))
                    {
						GetCurrentAuswertung().StarteBuchungsmaske(differenz, false);
                    }
                }
			}

		}

		/// <summary>
		/// Handler of the designer's AfA button editor. It runs the same posted steps as the
		/// AfaVerbuchen case in btnEditAction_ButtonClick.
		/// </summary>
		private void repositoryItemButtonEditAfAVerbuchen_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			Base.ApplicationFactory.Application.UISynchronizationContext.Post((am) =>
						{
							GetCurrentAuswertung().StartAbschreibungBuchen(GetCurrentAuswertung().RepDescription.ZeitraumBis);


							// 3. hinweisdialog "Bitte die Auswertung neu laden" und Bestätigung => Reload der Auswertung
							AskForRefresh();
						}, null);
		}

		private void gridViewDifferenzenFibuAnl_EndGrouping(object sender, System.EventArgs e)
		{
			// Bindung an Band im GroupRow lösen (XtraBars)
			foreach (BandedGridColumn column in ((BandedGridView)sender).GroupedColumns)
			{
				// With OwnerBand cleared, a grouped column no longer belongs to any band of the
				// banded view.
				column.OwnerBand = null;
			}
		}

		/// <summary>
		/// The same button hiding as in the difference views, for rows of the Ursachen level.
		/// </summary>
		private void gridViewUrsachen_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			GridView gridView = sender as GridView;
			if (e.Column.VisibleIndex == 0 && gridView.IsMasterRowEmpty(e.RowHandle))
			{
				// hide the button if the row doesn't have details
                GridCellInfo cellInfo = e.Cell as GridCellInfo;
				cellInfo.CellButtonRect = Rectangle.Empty;
			}
		}

		/// <summary>
		/// Also wired to MasterRowExpanded of gridViewDifferenzenFibu, so its expanded Level2
		/// details open fully as well.
		/// </summary>
		private void gridViewUrsachen_MasterRowExpanded(object sender, CustomMasterRowEventArgs e)
		{
			var gridView = sender as DevExpress.XtraGrid.Views.Grid.GridView;

			// --------------------------------
			// nach dem Expanden alle
			// Detail-GridRows expanden
			// --------------------------------
			if (gridView != null)
			{
				// Each master here reports a single relation, so e.RelationIndex points to it.
				var detailView = gridView.GetDetailView(e.RowHandle, e.RelationIndex) as DevExpress.XtraGrid.Views.Grid.GridView;

				if (detailView != null)
				{
					_disableGridHeightUpdate = true;
					// After expanding, all groups of the new detail view are expanded too, since
					// the detail views are grouped.
					detailView.ExpandAllGroups();
					_disableGridHeightUpdate = false;
				}
			}
		}

        /// <summary>
        /// Moves the marker image to the selected item. Outside _bFirstStart, it then picks the
        /// first variant of the new Kreis, refills the variant combo and loads the evaluation for
        /// the new pair.
        /// </summary>
        private void barComboAuswertungskreis_EditValueChanged(Object sender, EventArgs e)
        {
            foreach (ImageComboBoxItem ii in comboAuswertungskreis.Items)
            {
                // Compared by reference: the combo items hold the same AuswertungskreisComboItem
                // objects that EditValue receives.
                if (ii.Value == this.GetSelectedAuswertungskreis())
                {
                    ii.ImageIndex = ImageIndexAuswertungskreis;
                }
                else
                {
                    ii.ImageIndex = -1;
                }
            }

            if (!this._bFirstStart)
            {
				// _bFirstStart is raised while the variant combo is refilled, so its change
				// handler does not refresh the grid. The grid is refreshed once below.
				this._bFirstStart = true;
                gridMain.BeginUpdate();

				bool tmp;
                ulong selVar = 0;
                int selectedAwk = this.GetSelectedAuswertungskreis().AuswKreis.AuswertungskreisID;
                // An ID of 0 or less skips the Kreis lookup and leaves selVar at 0, so the default
                // rules in RefreshAfAVarianten decide.
                if (selectedAwk > 0)
                {
                    // Passes false so that only the variant list is read and no evaluation is
                    // analyzed for the previous selection.
                    var itemsTmp = GetCurrentAuswertung(false, out tmp).GetAfAVarianten(selectedAwk);
                    if (itemsTmp.Count > 0)
                    {
                        selVar = Convert.ToUInt64(itemsTmp[0].Nummer);
                    }
                }

                // Both variant lookups in this handler still resolve the previous pair's
                // evaluation, because _selectedAuswertungskreis is updated only further down.
                List<AfAVariante> items = GetCurrentAuswertung(false, out tmp).GetAfAVarianten(0);

                RefreshAfAVarianten(items, selVar);

                // Updated only after the variant combo is refilled, so the lookup below uses the
                // new pair.
                _selectedAuswertungskreis = GetSelectedAuswertungskreis().AuswKreis.AuswertungskreisID;

				bool analyzed;
				// A cache hit leaves analyzed false, so RefreshGrid asks Refresh to analyze the
				// existing evaluation.
				GetCurrentAuswertung(true, out analyzed);
				RefreshGrid(!analyzed);

				this._bFirstStart = false;
                gridMain.EndUpdate();
            }
        }

        #region "AfA Varianten"
        private void barComboAfAVarianten_EditValueChanged(object sender, EventArgs e)
        {
            // The field is updated even during _bFirstStart, so later lookups use the new variant.
            _selectedAfAVariante = GetSelectedAfAVar();

            if (!this._bFirstStart)
            {
                gridMain.BeginUpdate();

                bool analyzed;
                GetCurrentAuswertung(true, out analyzed);
                RefreshGrid(!analyzed);

                gridMain.EndUpdate();
            }
        }
        #endregion

		private void gridViewMain_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
		{
			ulong data1, data2;
			// Account numbers are compared as numbers, so "9" sorts before "10". If either value
			// is not a ulong, the grid's default sort applies.
			if (e.Column == this.colFibuKonto && e.Value1 != null && e.Value2 != null && 
				ulong.TryParse(e.Value1.ToString(), out data1) && 
				ulong.TryParse(e.Value2.ToString(), out data2))
			{
				if (data1 < data2)
				{
					e.Result = -1;
				}
				else if (data2 < data1)
				{
					e.Result = 1;
				}
				else
				{
					e.Result = 0;
				}

				e.Handled = true;
			}
		}

		private void gridViewMain_DoubleClick(object sender, EventArgs e)
		{
			AbstimmProgrammFibuLine curLine = GetCurrentReportLine();
			// Only Finanzbuchhaltung lines open the account sheet.
			if (curLine != null && curLine.Herkunft.Equals(HERKUNFT_FINANZBUCHHALTUNG))
			{
				// Parameters are appended, each with a leading "?". The Kreis comes from the
				// combo, not from _selectedAuswertungskreis.
				string link = "dorrinex://Fibu "; // Finanzbuchhaltung
				link += "?mandant=";
				link += _currentMandant;
				link += "?Kontenblattinfo=";
				link += curLine.FibuKonto;
				link += "?Auswertungskreis=";
				link += GetSelectedAuswertungskreis().AuswKreis.AuswertungskreisID;

				Base.ApplicationFactory.Application.HandleLink(link);
			}
		}

		#region Designer

		/// <summary>
		/// The container owns the designer components registered with it and is disposed in
		/// Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraBars.BarManager barManagerMain;
		private DevExpress.XtraBars.Bar bar2;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repCheckNurDifferenzen;
		private DevExpress.XtraBars.BarCheckItem chkNurDifferenzen;
		private Dorrinex.Resources.ImageCollections.ResourceImageCollection dorrinexImageCollection;
		private DevExpress.XtraBars.BarButtonItem btnEinstellungen;
		private DevExpress.XtraBars.BarSubItem barSubMenu;
		private DevExpress.XtraBars.BarButtonItem btnRefresh;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxGruppierung;
		private DevExpress.XtraBars.BarButtonItem btnSubRefresh;
		private DevExpress.XtraGrid.GridControl gridMain;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewUrsachen;
		private DevExpress.XtraGrid.Columns.GridColumn colUrsachenCaption;
		private DevExpress.XtraGrid.Columns.GridColumn colUrsachenActionAfAVerbuchen;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView gridViewDifferenzenFibuAnl;
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBandAnl;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colFibuAnlWirtschaftsgut;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colFibuAnlDatumAnl;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colFibuAnlBuchSchlAnl;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colFibuAnlBetragAnl;
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBandFibu;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colBuchungsKreis;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colFibuAnlDatumFibu;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colFibuAnlBuchTextFibu;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colFibuAnlBetragFibu;
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBandAktionen;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colDifferenzenAktionen;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewDifferenzenFibu;
		private DevExpress.XtraGrid.Columns.GridColumn colFibuBuchungskreis;
		private DevExpress.XtraGrid.Columns.GridColumn colFibuBuchungsdatum;
		private DevExpress.XtraGrid.Columns.GridColumn colFibuBuchungstext;
		private DevExpress.XtraGrid.Columns.GridColumn colFibuBetrag;
		private DevExpress.XtraGrid.Columns.GridColumn colFibuAktionen;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewDifferenzenAnl;
		private DevExpress.XtraGrid.Columns.GridColumn colAnlWirtschaftsgut;
		private DevExpress.XtraGrid.Columns.GridColumn colAnlDatum;
		private DevExpress.XtraGrid.Columns.GridColumn colAnlBuchSchl;
		private DevExpress.XtraGrid.Columns.GridColumn colAnlBetrag;
		private DevExpress.XtraGrid.Columns.GridColumn colAnlAktionen;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewMain;
		private DevExpress.XtraGrid.Columns.GridColumn colFibuKonto;
		private DevExpress.XtraGrid.Columns.GridColumn colHerkunft;
		private DevExpress.XtraGrid.Columns.GridColumn colBWAnfang;
		private DevExpress.XtraGrid.Columns.GridColumn colBWZugang;
		private DevExpress.XtraGrid.Columns.GridColumn colBWAbgang;
		private DevExpress.XtraGrid.Columns.GridColumn colBWEnde;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEditAfAVerbuchen;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEditDifferenzAktionen;
		private DevExpress.XtraBars.BarEditItem barComboAfAVarianten;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox comboAfAVarianten;
		private DevExpress.XtraBars.BarEditItem barComboAuswertungskreis;
		private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox comboAuswertungskreis;
		private Dorrinex.Resources.ImageCollections.ResourceImageCollection dorrinexImageCollection16;
		private DevExpress.XtraGrid.Columns.GridColumn colAnlBuchungstext;
		private DevExpress.XtraBars.Bar barMessage;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraBars.BarStaticItem barStaticItem1;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewDifferenzenAnlLevel2;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
		private DevExpress.XtraGrid.Columns.GridColumn colAnlAktionenLevel2;
		private DevExpress.XtraBars.BarAndDockingController barAndDockingController;

		/// <summary>
		/// Disposes only the designer container. The cached evaluations are disposed in TearDown,
		/// not here.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the toolbar and the grid's level tree. gridViewMain is the root, gridViewUrsachen
		/// sits under relation "Ursachen", and below it are the FibuAnl, NurFibu and NurAnl
		/// difference views, with the Level2 Anl view beneath NurFibu. The relation names must
		/// equal the strings returned by the MasterRowGetRelationName handlers. It also wires the
		/// grid and toolbar event handlers, and both refresh entries share btnRefresh_ItemClick.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
			DevExpress.XtraGrid.GridLevelNode gridLevelNode2 = new DevExpress.XtraGrid.GridLevelNode();
			DevExpress.XtraGrid.GridLevelNode gridLevelNode3 = new DevExpress.XtraGrid.GridLevelNode();
			DevExpress.XtraGrid.GridLevelNode gridLevelNode4 = new DevExpress.XtraGrid.GridLevelNode();
			DevExpress.XtraGrid.GridLevelNode gridLevelNode5 = new DevExpress.XtraGrid.GridLevelNode();
			DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AbstimmprogrammView));
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions2 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject6 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject7 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject8 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions3 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject9 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject10 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject11 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject12 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
			this.gridViewUrsachen = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colUrsachenCaption = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colUrsachenActionAfAVerbuchen = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridMain = new DevExpress.XtraGrid.GridControl();
			this.gridViewMain = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colFibuKonto = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colHerkunft = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colBWAnfang = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colBWZugang = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colBWAbgang = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colBWEnde = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemButtonEditAfAVerbuchen = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.repositoryItemButtonEditDifferenzAktionen = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.gridViewDifferenzenAnl = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colAnlWirtschaftsgut = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colAnlDatum = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colAnlBuchSchl = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colAnlBetrag = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colAnlBuchungstext = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colAnlAktionen = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridViewDifferenzenFibu = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colFibuBuchungskreis = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colFibuBuchungsdatum = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colFibuBuchungstext = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colFibuBetrag = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colFibuAktionen = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridViewDifferenzenFibuAnl = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
			this.gridBandAnl = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.colFibuAnlWirtschaftsgut = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.colFibuAnlDatumAnl = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.colFibuAnlBuchSchlAnl = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.colFibuAnlBetragAnl = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.gridBandFibu = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.colBuchungsKreis = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.colFibuAnlDatumFibu = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.colFibuAnlBuchTextFibu = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.colFibuAnlBetragFibu = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.gridBandAktionen = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.colDifferenzenAktionen = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.gridViewDifferenzenAnlLevel2 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colAnlAktionenLevel2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.barManagerMain = new DevExpress.XtraBars.BarManager(this.components);
			this.bar2 = new DevExpress.XtraBars.Bar();
			this.barSubMenu = new DevExpress.XtraBars.BarSubItem();
			this.btnSubRefresh = new DevExpress.XtraBars.BarButtonItem();
			this.btnEinstellungen = new DevExpress.XtraBars.BarButtonItem();
			this.btnRefresh = new DevExpress.XtraBars.BarButtonItem();
			this.chkNurDifferenzen = new DevExpress.XtraBars.BarCheckItem();
			this.barComboAuswertungskreis = new DevExpress.XtraBars.BarEditItem();
			this.comboAuswertungskreis = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
			this.dorrinexImageCollection16 = new Dorrinex.Resources.ImageCollections.ResourceImageCollection();
			this.barComboAfAVarianten = new DevExpress.XtraBars.BarEditItem();
			this.comboAfAVarianten = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.barMessage = new DevExpress.XtraBars.Bar();
			this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
			this.barAndDockingController = new DevExpress.XtraBars.BarAndDockingController(this.components);
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.dorrinexImageCollection = new Dorrinex.Resources.ImageCollections.ResourceImageCollection();
			this.repCheckNurDifferenzen = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.repositoryItemComboBoxGruppierung = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewUrsachen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridMain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewMain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditAfAVerbuchen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditDifferenzAktionen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewDifferenzenAnl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewDifferenzenFibu)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewDifferenzenFibuAnl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewDifferenzenAnlLevel2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManagerMain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboAuswertungskreis)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dorrinexImageCollection16)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboAfAVarianten)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barAndDockingController)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dorrinexImageCollection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repCheckNurDifferenzen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxGruppierung)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			this.SuspendLayout();
			// 
			// gridViewUrsachen
			// 
			this.gridViewUrsachen.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
				this.colUrsachenCaption,
				this.colUrsachenActionAfAVerbuchen});
			this.gridViewUrsachen.DetailHeight = 100000;
			this.gridViewUrsachen.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
			this.gridViewUrsachen.GridControl = this.gridMain;
			this.gridViewUrsachen.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
			this.gridViewUrsachen.Name = "gridViewUrsachen";
			this.gridViewUrsachen.OptionsCustomization.AllowColumnMoving = false;
			this.gridViewUrsachen.OptionsCustomization.AllowFilter = false;
			this.gridViewUrsachen.OptionsCustomization.AllowGroup = false;
			this.gridViewUrsachen.OptionsCustomization.AllowQuickHideColumns = false;
			this.gridViewUrsachen.OptionsCustomization.AllowSort = false;
			this.gridViewUrsachen.OptionsDetail.ShowDetailTabs = false;
			this.gridViewUrsachen.OptionsView.RowAutoHeight = true;
			this.gridViewUrsachen.OptionsView.ShowColumnHeaders = false;
			this.gridViewUrsachen.OptionsView.ShowGroupPanel = false;
			this.gridViewUrsachen.OptionsView.ShowIndicator = false;
			this.gridViewUrsachen.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
			this.gridViewUrsachen.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewUrsachen_CustomDrawCell);
			this.gridViewUrsachen.MasterRowEmpty += new DevExpress.XtraGrid.Views.Grid.MasterRowEmptyEventHandler(this.gridViewUrsachen_MasterRowEmpty);
			this.gridViewUrsachen.MasterRowExpanded += new DevExpress.XtraGrid.Views.Grid.CustomMasterRowEventHandler(this.gridViewUrsachen_MasterRowExpanded);
			this.gridViewUrsachen.MasterRowGetChildList += new DevExpress.XtraGrid.Views.Grid.MasterRowGetChildListEventHandler(this.gridViewUrsachen_MasterRowGetChildList);
			this.gridViewUrsachen.MasterRowGetRelationName += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationNameEventHandler(this.gridViewUrsachen_MasterRowGetRelationName);
			this.gridViewUrsachen.MasterRowGetRelationCount += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationCountEventHandler(this.gridViewUrsachen_MasterRowGetRelationCount);
			this.gridViewUrsachen.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridViewUrsachen_CustomRowCellEdit);
			// 
			// colUrsachenCaption
			// 
			this.colUrsachenCaption.Caption = "Ursache";
			this.colUrsachenCaption.FieldName = "Caption";
			this.colUrsachenCaption.Name = "colUrsachenCaption";
			this.colUrsachenCaption.OptionsColumn.AllowEdit = false;
			this.colUrsachenCaption.Visible = true;
			this.colUrsachenCaption.VisibleIndex = 0;
			this.colUrsachenCaption.Width = 150;
			// 
			// colUrsachenActionAfAVerbuchen
			// 
			this.colUrsachenActionAfAVerbuchen.Caption = "Abschreibung buchen";
			this.colUrsachenActionAfAVerbuchen.MaxWidth = 100;
			this.colUrsachenActionAfAVerbuchen.Name = "colUrsachenActionAfAVerbuchen";
			this.colUrsachenActionAfAVerbuchen.Visible = true;
			this.colUrsachenActionAfAVerbuchen.VisibleIndex = 1;
			// 
			// gridMain
			// 
			this.gridMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridMain.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			gridLevelNode1.LevelTemplate = this.gridViewUrsachen;
			gridLevelNode2.LevelTemplate = this.gridViewDifferenzenFibuAnl;
			gridLevelNode2.RelationName = "DifferenzenFibuAnl";
			gridLevelNode3.LevelTemplate = this.gridViewDifferenzenFibu;
			gridLevelNode4.LevelTemplate = this.gridViewDifferenzenAnlLevel2;
			gridLevelNode4.RelationName = "DifferenzenNurAnlLevel2";
			gridLevelNode3.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
				gridLevelNode4});
			gridLevelNode3.RelationName = "DifferenzenNurFibu";
			gridLevelNode5.LevelTemplate = this.gridViewDifferenzenAnl;
			gridLevelNode5.RelationName = "DifferenzenNurAnl";
			gridLevelNode1.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
				gridLevelNode2,
				gridLevelNode3,
				gridLevelNode5});
			gridLevelNode1.RelationName = "Ursachen";
			this.gridMain.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
				gridLevelNode1});
			this.gridMain.Location = new System.Drawing.Point(0, 61);
			this.gridMain.MainView = this.gridViewMain;
			this.gridMain.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.gridMain.Name = "gridMain";
			this.gridMain.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
				this.repositoryItemButtonEditAfAVerbuchen,
				this.repositoryItemButtonEditDifferenzAktionen});
			this.gridMain.Size = new System.Drawing.Size(1098, 624);
			this.gridMain.TabIndex = 0;
			this.gridMain.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
				this.gridViewMain,
				this.gridViewDifferenzenAnl,
				this.gridViewDifferenzenFibu,
				this.gridViewDifferenzenFibuAnl,
				this.gridViewDifferenzenAnlLevel2,
				this.gridViewUrsachen});
			// 
			// gridViewMain
			// 
			this.gridViewMain.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.gridViewMain.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
				this.colFibuKonto,
				this.colHerkunft,
				this.colBWAnfang,
				this.colBWZugang,
				this.colBWAbgang,
				this.colBWEnde});
			this.gridViewMain.DetailHeight = 100000;
			this.gridViewMain.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
			this.gridViewMain.GridControl = this.gridMain;
			this.gridViewMain.GroupCount = 1;
			this.gridViewMain.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
			this.gridViewMain.Name = "gridViewMain";
			this.gridViewMain.OptionsCustomization.AllowColumnMoving = false;
			this.gridViewMain.OptionsCustomization.AllowFilter = false;
			this.gridViewMain.OptionsCustomization.AllowGroup = false;
			this.gridViewMain.OptionsCustomization.AllowQuickHideColumns = false;
			this.gridViewMain.OptionsCustomization.AllowSort = false;
			this.gridViewMain.OptionsDetail.DetailMode = DevExpress.XtraGrid.Views.Grid.DetailMode.Embedded;
			this.gridViewMain.OptionsDetail.ShowDetailTabs = false;
			this.gridViewMain.OptionsMenu.EnableColumnMenu = false;
			this.gridViewMain.OptionsMenu.EnableFooterMenu = false;
			this.gridViewMain.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridViewMain.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gridViewMain.OptionsSelection.EnableAppearanceFocusedRow = false;
			this.gridViewMain.OptionsView.RowAutoHeight = true;
			this.gridViewMain.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
			this.gridViewMain.OptionsView.ShowGroupPanel = false;
			this.gridViewMain.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
			this.gridViewMain.OptionsView.ShowIndicator = false;
			this.gridViewMain.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
			this.gridViewMain.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
				new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colFibuKonto, DevExpress.Data.ColumnSortOrder.Ascending)});
			this.gridViewMain.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewMain_CustomDrawCell);
			this.gridViewMain.CustomDrawGroupRow += new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(this.gridViewMain_CustomDrawGroupRow);
			this.gridViewMain.MasterRowEmpty += new DevExpress.XtraGrid.Views.Grid.MasterRowEmptyEventHandler(this.gridViewMain_MasterRowEmpty);
			this.gridViewMain.MasterRowGetChildList += new DevExpress.XtraGrid.Views.Grid.MasterRowGetChildListEventHandler(this.gridViewMain_MasterRowGetChildList);
			this.gridViewMain.MasterRowGetRelationName += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationNameEventHandler(this.gridViewMain_MasterRowGetRelationName);
			this.gridViewMain.MasterRowGetRelationCount += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationCountEventHandler(this.gridViewMain_MasterRowGetRelationCount);
			this.gridViewMain.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.gridViewMain_CustomColumnSort);
			this.gridViewMain.DoubleClick += new System.EventHandler(this.gridViewMain_DoubleClick);
			this.gridViewMain.GotFocus += new System.EventHandler(this.gridViewMain_GotFocus);
			// 
			// colFibuKonto
			// 
			this.colFibuKonto.Caption = "Konto";
			this.colFibuKonto.FieldName = "FibuKonto";
			this.colFibuKonto.Name = "colFibuKonto";
			this.colFibuKonto.OptionsColumn.AllowEdit = false;
			this.colFibuKonto.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
			this.colFibuKonto.Visible = true;
			this.colFibuKonto.VisibleIndex = 0;
			// 
			// colHerkunft
			// 
			this.colHerkunft.Caption = "Herkunft";
			this.colHerkunft.FieldName = "Herkunft";
			this.colHerkunft.Name = "colHerkunft";
			this.colHerkunft.OptionsColumn.AllowEdit = false;
			this.colHerkunft.Visible = true;
			this.colHerkunft.VisibleIndex = 0;
			this.colHerkunft.Width = 122;
			// 
			// colBWAnfang
			// 
			this.colBWAnfang.AppearanceCell.Options.UseTextOptions = true;
			this.colBWAnfang.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.colBWAnfang.AppearanceHeader.Options.UseTextOptions = true;
			this.colBWAnfang.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.colBWAnfang.Caption = "Buchwert Beginn";
			this.colBWAnfang.DisplayFormat.FormatString = "c";
			this.colBWAnfang.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colBWAnfang.FieldName = "BWAnfang";
			this.colBWAnfang.Name = "colBWAnfang";
			this.colBWAnfang.OptionsColumn.AllowEdit = false;
			this.colBWAnfang.Visible = true;
			this.colBWAnfang.VisibleIndex = 1;
			this.colBWAnfang.Width = 230;
			// 
			// colBWZugang
			// 
			this.colBWZugang.AppearanceCell.Options.UseTextOptions = true;
			this.colBWZugang.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.colBWZugang.AppearanceHeader.Options.UseTextOptions = true;
			this.colBWZugang.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.colBWZugang.Caption = "Zugänge";
			this.colBWZugang.DisplayFormat.FormatString = "c";
			this.colBWZugang.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colBWZugang.FieldName = "BWZugang";
			this.colBWZugang.Name = "colBWZugang";
			this.colBWZugang.OptionsColumn.AllowEdit = false;
			this.colBWZugang.Visible = true;
			this.colBWZugang.VisibleIndex = 2;
			this.colBWZugang.Width = 250;
			// 
			// colBWAbgang
			// 
			this.colBWAbgang.AppearanceCell.Options.UseTextOptions = true;
			this.colBWAbgang.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.colBWAbgang.AppearanceHeader.Options.UseTextOptions = true;
			this.colBWAbgang.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.colBWAbgang.Caption = "Abgänge";
			this.colBWAbgang.DisplayFormat.FormatString = "c";
			this.colBWAbgang.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colBWAbgang.FieldName = "BWAbgang";
			this.colBWAbgang.Name = "colBWAbgang";
			this.colBWAbgang.OptionsColumn.AllowEdit = false;
			this.colBWAbgang.Visible = true;
			this.colBWAbgang.VisibleIndex = 3;
			this.colBWAbgang.Width = 242;
			// 
			// colBWEnde
			// 
			this.colBWEnde.AppearanceCell.Options.UseTextOptions = true;
			this.colBWEnde.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.colBWEnde.AppearanceHeader.Options.UseTextOptions = true;
			this.colBWEnde.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.colBWEnde.Caption = "Buchwert Ende";
			this.colBWEnde.DisplayFormat.FormatString = "c";
			this.colBWEnde.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colBWEnde.FieldName = "BWEnde";
			this.colBWEnde.Name = "colBWEnde";
			this.colBWEnde.OptionsColumn.AllowEdit = false;
			this.colBWEnde.Visible = true;
			this.colBWEnde.VisibleIndex = 4;
			this.colBWEnde.Width = 254;
			// 
			// repositoryItemButtonEditAfAVerbuchen
			// 
			this.repositoryItemButtonEditAfAVerbuchen.AutoHeight = false;
			editorButtonImageOptions1.Image = ((System.Drawing.Image)(resources.GetObject("editorButtonImageOptions1.Image")));
			this.repositoryItemButtonEditAfAVerbuchen.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, Properties.Resources.ABSTIMMAKTION_ANLBEWEGUNGBEARBEITEN, -1, true, true, false, editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, "Abschreibung buchen", null, null, DevExpress.Utils.ToolTipAnchor.Default)});
			this.repositoryItemButtonEditAfAVerbuchen.Name = "repositoryItemButtonEditAfAVerbuchen";
			this.repositoryItemButtonEditAfAVerbuchen.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.repositoryItemButtonEditAfAVerbuchen.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repositoryItemButtonEditAfAVerbuchen_ButtonClick);
			// 
			// repositoryItemButtonEditDifferenzAktionen
			// 
			this.repositoryItemButtonEditDifferenzAktionen.AutoHeight = false;
			editorButtonImageOptions2.Image = ((System.Drawing.Image)(resources.GetObject("editorButtonImageOptions2.Image")));
			editorButtonImageOptions3.Image = ((System.Drawing.Image)(resources.GetObject("editorButtonImageOptions3.Image")));
			this.repositoryItemButtonEditDifferenzAktionen.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, Properties.Resources.ABSTIMMAKTION_ANLBEWEGUNGBEARBEITEN, -1, true, true, false, editorButtonImageOptions2, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject5, serializableAppearanceObject6, serializableAppearanceObject7, serializableAppearanceObject8, Properties.Resources.ABSTIMMAKTION_ANLBEWEGUNGBEARBEITEN, null, null, DevExpress.Utils.ToolTipAnchor.Default),
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, Properties.Resources.ABSTIMMAKTION_ANLBEWEGUNGBEARBEITEN, -1, true, true, false, editorButtonImageOptions3, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject9, serializableAppearanceObject10, serializableAppearanceObject11, serializableAppearanceObject12, Properties.Resources.ABSTIMMAKTION_ANLBEWEGUNGBEARBEITEN, null, null, DevExpress.Utils.ToolTipAnchor.Default)});
			this.repositoryItemButtonEditDifferenzAktionen.Name = "repositoryItemButtonEditDifferenzAktionen";
			this.repositoryItemButtonEditDifferenzAktionen.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// gridViewDifferenzenAnl
			// 
			this.gridViewDifferenzenAnl.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
				this.colAnlWirtschaftsgut,
				this.colAnlDatum,
				this.colAnlBuchSchl,
				this.colAnlBetrag,
				this.colAnlBuchungstext,
				this.colAnlAktionen});
			this.gridViewDifferenzenAnl.DetailHeight = 100000;
			this.gridViewDifferenzenAnl.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
			this.gridViewDifferenzenAnl.GridControl = this.gridMain;
			this.gridViewDifferenzenAnl.GroupCount = 1;
			this.gridViewDifferenzenAnl.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
			this.gridViewDifferenzenAnl.Name = "gridViewDifferenzenAnl";
			this.gridViewDifferenzenAnl.OptionsBehavior.ReadOnly = true;
			this.gridViewDifferenzenAnl.OptionsCustomization.AllowColumnMoving = false;
			this.gridViewDifferenzenAnl.OptionsCustomization.AllowColumnResizing = false;
			this.gridViewDifferenzenAnl.OptionsCustomization.AllowFilter = false;
			this.gridViewDifferenzenAnl.OptionsCustomization.AllowGroup = false;
			this.gridViewDifferenzenAnl.OptionsCustomization.AllowQuickHideColumns = false;
			this.gridViewDifferenzenAnl.OptionsCustomization.AllowSort = false;
			this.gridViewDifferenzenAnl.OptionsMenu.EnableColumnMenu = false;
			this.gridViewDifferenzenAnl.OptionsMenu.EnableFooterMenu = false;
			this.gridViewDifferenzenAnl.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridViewDifferenzenAnl.OptionsMenu.ShowAutoFilterRowItem = false;
			this.gridViewDifferenzenAnl.OptionsView.RowAutoHeight = true;
			this.gridViewDifferenzenAnl.OptionsView.ShowGroupPanel = false;
			this.gridViewDifferenzenAnl.OptionsView.ShowIndicator = false;
			this.gridViewDifferenzenAnl.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
				new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colAnlWirtschaftsgut, DevExpress.Data.ColumnSortOrder.Ascending)});
			this.gridViewDifferenzenAnl.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
			this.gridViewDifferenzenAnl.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewDifferenzenFibuAnl_CustomDrawCell);
			this.gridViewDifferenzenAnl.CustomDrawGroupRow += new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(this.gridViewDifferenzenAnl_CustomDrawGroupRow);
			this.gridViewDifferenzenAnl.MasterRowEmpty += new DevExpress.XtraGrid.Views.Grid.MasterRowEmptyEventHandler(this.gridViewDifferenzen_MasterRowEmpty);
			this.gridViewDifferenzenAnl.MasterRowGetChildList += new DevExpress.XtraGrid.Views.Grid.MasterRowGetChildListEventHandler(this.gridViewDifferenzen_MasterRowGetChildList);
			this.gridViewDifferenzenAnl.MasterRowGetRelationName += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationNameEventHandler(this.gridViewDifferenzen_MasterRowGetRelationName);
			this.gridViewDifferenzenAnl.MasterRowGetRelationCount += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationCountEventHandler(this.gridViewDifferenzen_MasterRowGetRelationCount);
			this.gridViewDifferenzenAnl.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridViewDifferenzenFibuAnl_CustomRowCellEdit);
			this.gridViewDifferenzenAnl.CustomRowCellEditForEditing += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridViewDifferenzenFibuAnl_CustomRowCellEditForEditing);
			this.gridViewDifferenzenAnl.DoubleClick += new System.EventHandler(this.gridViewDifferenzenFibuAnl_DoubleClick);
			// 
			// colAnlWirtschaftsgut
			// 
			this.colAnlWirtschaftsgut.Caption = "Wirtschaftsgut";
			this.colAnlWirtschaftsgut.FieldName = "AnlWirtschaftsgut";
			this.colAnlWirtschaftsgut.Name = "colAnlWirtschaftsgut";
			this.colAnlWirtschaftsgut.OptionsColumn.AllowEdit = false;
			this.colAnlWirtschaftsgut.Visible = true;
			this.colAnlWirtschaftsgut.VisibleIndex = 0;
			// 
			// colAnlDatum
			// 
			this.colAnlDatum.Caption = "Datum";
			this.colAnlDatum.FieldName = "AnlDatum";
			this.colAnlDatum.Name = "colAnlDatum";
			this.colAnlDatum.OptionsColumn.AllowEdit = false;
			this.colAnlDatum.Visible = true;
			this.colAnlDatum.VisibleIndex = 0;
			this.colAnlDatum.Width = 90;
			// 
			// colAnlBuchSchl
			// 
			this.colAnlBuchSchl.Caption = "Bewegung";
			this.colAnlBuchSchl.FieldName = "AnlBuchSchl";
			this.colAnlBuchSchl.Name = "colAnlBuchSchl";
			this.colAnlBuchSchl.OptionsColumn.AllowEdit = false;
			this.colAnlBuchSchl.Visible = true;
			this.colAnlBuchSchl.VisibleIndex = 1;
			this.colAnlBuchSchl.Width = 248;
			// 
			// colAnlBetrag
			// 
			this.colAnlBetrag.Caption = "Betrag";
			this.colAnlBetrag.DisplayFormat.FormatString = "c";
			this.colAnlBetrag.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colAnlBetrag.FieldName = "AnlBetrag";
			this.colAnlBetrag.Name = "colAnlBetrag";
			this.colAnlBetrag.OptionsColumn.AllowEdit = false;
			this.colAnlBetrag.Visible = true;
			this.colAnlBetrag.VisibleIndex = 2;
			this.colAnlBetrag.Width = 200;
			// 
			// colAnlBuchungstext
			// 
			this.colAnlBuchungstext.Caption = "Buchungstext";
			this.colAnlBuchungstext.FieldName = "AnlBuchungstext";
			this.colAnlBuchungstext.Name = "colAnlBuchungstext";
			this.colAnlBuchungstext.OptionsColumn.AllowEdit = false;
			this.colAnlBuchungstext.Visible = true;
			this.colAnlBuchungstext.VisibleIndex = 3;
			this.colAnlBuchungstext.Width = 473;
			// 
			// colAnlAktionen
			// 
			this.colAnlAktionen.Caption = "Aktionen";
			this.colAnlAktionen.MaxWidth = 100;
			this.colAnlAktionen.Name = "colAnlAktionen";
			this.colAnlAktionen.Visible = true;
			this.colAnlAktionen.VisibleIndex = 4;
			this.colAnlAktionen.Width = 76;
			// 
			// gridViewDifferenzenFibu
			// 
			this.gridViewDifferenzenFibu.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
				this.colFibuBuchungskreis,
				this.colFibuBuchungsdatum,
				this.colFibuBuchungstext,
				this.colFibuBetrag,
				this.colFibuAktionen});
			this.gridViewDifferenzenFibu.DetailHeight = 100000;
			this.gridViewDifferenzenFibu.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
			this.gridViewDifferenzenFibu.GridControl = this.gridMain;
			this.gridViewDifferenzenFibu.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
			this.gridViewDifferenzenFibu.Name = "gridViewDifferenzenFibu";
			this.gridViewDifferenzenFibu.OptionsBehavior.ReadOnly = true;
			this.gridViewDifferenzenFibu.OptionsCustomization.AllowColumnMoving = false;
			this.gridViewDifferenzenFibu.OptionsCustomization.AllowColumnResizing = false;
			this.gridViewDifferenzenFibu.OptionsCustomization.AllowFilter = false;
			this.gridViewDifferenzenFibu.OptionsCustomization.AllowGroup = false;
			this.gridViewDifferenzenFibu.OptionsCustomization.AllowQuickHideColumns = false;
			this.gridViewDifferenzenFibu.OptionsCustomization.AllowSort = false;
			this.gridViewDifferenzenFibu.OptionsDetail.ShowDetailTabs = false;
			this.gridViewDifferenzenFibu.OptionsMenu.EnableColumnMenu = false;
			this.gridViewDifferenzenFibu.OptionsMenu.EnableFooterMenu = false;
			this.gridViewDifferenzenFibu.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridViewDifferenzenFibu.OptionsView.RowAutoHeight = true;
			this.gridViewDifferenzenFibu.OptionsView.ShowGroupPanel = false;
			this.gridViewDifferenzenFibu.OptionsView.ShowIndicator = false;
			this.gridViewDifferenzenFibu.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
			this.gridViewDifferenzenFibu.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewDifferenzenFibuAnl_CustomDrawCell);
			this.gridViewDifferenzenFibu.MasterRowEmpty += new DevExpress.XtraGrid.Views.Grid.MasterRowEmptyEventHandler(this.gridViewDifferenzen_MasterRowEmpty);
			this.gridViewDifferenzenFibu.MasterRowExpanded += new DevExpress.XtraGrid.Views.Grid.CustomMasterRowEventHandler(this.gridViewUrsachen_MasterRowExpanded);
			this.gridViewDifferenzenFibu.MasterRowGetChildList += new DevExpress.XtraGrid.Views.Grid.MasterRowGetChildListEventHandler(this.gridViewDifferenzen_MasterRowGetChildList);
			this.gridViewDifferenzenFibu.MasterRowGetRelationName += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationNameEventHandler(this.gridViewDifferenzen_MasterRowGetRelationName);
			this.gridViewDifferenzenFibu.MasterRowGetRelationCount += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationCountEventHandler(this.gridViewDifferenzen_MasterRowGetRelationCount);
			this.gridViewDifferenzenFibu.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridViewDifferenzenFibuAnl_CustomRowCellEdit);
			this.gridViewDifferenzenFibu.CustomRowCellEditForEditing += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridViewDifferenzenFibuAnl_CustomRowCellEditForEditing);
			this.gridViewDifferenzenFibu.DoubleClick += new System.EventHandler(this.gridViewDifferenzenFibuAnl_DoubleClick);
			// 
			// colFibuBuchungskreis
			// 
			this.colFibuBuchungskreis.Caption = "BK";
			this.colFibuBuchungskreis.FieldName = "Buchungskreis";
			this.colFibuBuchungskreis.Name = "colFibuBuchungskreis";
			this.colFibuBuchungskreis.OptionsColumn.AllowEdit = false;
			this.colFibuBuchungskreis.Visible = true;
			this.colFibuBuchungskreis.VisibleIndex = 0;
			this.colFibuBuchungskreis.Width = 30;
			// 
			// colFibuBuchungsdatum
			// 
			this.colFibuBuchungsdatum.Caption = "Buchungsdatum";
			this.colFibuBuchungsdatum.FieldName = "BindFibuDatum";
			this.colFibuBuchungsdatum.Name = "colFibuBuchungsdatum";
			this.colFibuBuchungsdatum.OptionsColumn.AllowEdit = false;
			this.colFibuBuchungsdatum.Visible = true;
			this.colFibuBuchungsdatum.VisibleIndex = 1;
			this.colFibuBuchungsdatum.Width = 70;
			// 
			// colFibuBuchungstext
			// 
			this.colFibuBuchungstext.Caption = "Buchungstext";
			this.colFibuBuchungstext.FieldName = "FibuBuchungstext";
			this.colFibuBuchungstext.Name = "colFibuBuchungstext";
			this.colFibuBuchungstext.OptionsColumn.AllowEdit = false;
			this.colFibuBuchungstext.Visible = true;
			this.colFibuBuchungstext.VisibleIndex = 2;
			this.colFibuBuchungstext.Width = 326;
			// 
			// colFibuBetrag
			// 
			this.colFibuBetrag.Caption = "Betrag";
			this.colFibuBetrag.DisplayFormat.FormatString = "c";
			this.colFibuBetrag.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colFibuBetrag.FieldName = "FibuBetrag";
			this.colFibuBetrag.Name = "colFibuBetrag";
			this.colFibuBetrag.OptionsColumn.AllowEdit = false;
			this.colFibuBetrag.Visible = true;
			this.colFibuBetrag.VisibleIndex = 3;
			this.colFibuBetrag.Width = 90;
			// 
			// colFibuAktionen
			// 
			this.colFibuAktionen.Caption = "Aktionen";
			this.colFibuAktionen.MaxWidth = 100;
			this.colFibuAktionen.Name = "colFibuAktionen";
			this.colFibuAktionen.Visible = true;
			this.colFibuAktionen.VisibleIndex = 4;
			this.colFibuAktionen.Width = 100;
			// 
			// gridViewDifferenzenFibuAnl
			// 
			this.gridViewDifferenzenFibuAnl.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
				this.gridBandAnl,
				this.gridBandFibu,
				this.gridBandAktionen});
			this.gridViewDifferenzenFibuAnl.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
				this.colFibuAnlWirtschaftsgut,
				this.colFibuAnlDatumAnl,
				this.colFibuAnlBuchSchlAnl,
				this.colFibuAnlBetragAnl,
				this.colFibuAnlDatumFibu,
				this.colFibuAnlBuchTextFibu,
				this.colFibuAnlBetragFibu,
				this.colDifferenzenAktionen,
				this.colBuchungsKreis});
			this.gridViewDifferenzenFibuAnl.DetailHeight = 100000;
			this.gridViewDifferenzenFibuAnl.GridControl = this.gridMain;
			this.gridViewDifferenzenFibuAnl.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
			this.gridViewDifferenzenFibuAnl.Name = "gridViewDifferenzenFibuAnl";
			this.gridViewDifferenzenFibuAnl.OptionsCustomization.AllowBandMoving = false;
			this.gridViewDifferenzenFibuAnl.OptionsCustomization.AllowBandResizing = false;
			this.gridViewDifferenzenFibuAnl.OptionsCustomization.AllowColumnMoving = false;
			this.gridViewDifferenzenFibuAnl.OptionsCustomization.AllowColumnResizing = false;
			this.gridViewDifferenzenFibuAnl.OptionsCustomization.AllowFilter = false;
			this.gridViewDifferenzenFibuAnl.OptionsCustomization.AllowGroup = false;
			this.gridViewDifferenzenFibuAnl.OptionsCustomization.AllowQuickHideColumns = false;
			this.gridViewDifferenzenFibuAnl.OptionsCustomization.AllowSort = false;
			this.gridViewDifferenzenFibuAnl.OptionsMenu.EnableColumnMenu = false;
			this.gridViewDifferenzenFibuAnl.OptionsMenu.EnableFooterMenu = false;
			this.gridViewDifferenzenFibuAnl.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridViewDifferenzenFibuAnl.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gridViewDifferenzenFibuAnl.OptionsSelection.UseIndicatorForSelection = false;
			this.gridViewDifferenzenFibuAnl.OptionsView.RowAutoHeight = true;
			this.gridViewDifferenzenFibuAnl.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
			this.gridViewDifferenzenFibuAnl.OptionsView.ShowGroupPanel = false;
			this.gridViewDifferenzenFibuAnl.OptionsView.ShowIndicator = false;
			this.gridViewDifferenzenFibuAnl.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
			this.gridViewDifferenzenFibuAnl.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewDifferenzenFibuAnl_CustomDrawCell);
			this.gridViewDifferenzenFibuAnl.CustomDrawGroupRow += new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(this.gridViewDifferenzenFibuAnl_CustomDrawGroupRow);
			this.gridViewDifferenzenFibuAnl.MasterRowEmpty += new DevExpress.XtraGrid.Views.Grid.MasterRowEmptyEventHandler(this.gridViewDifferenzen_MasterRowEmpty);
			this.gridViewDifferenzenFibuAnl.MasterRowGetChildList += new DevExpress.XtraGrid.Views.Grid.MasterRowGetChildListEventHandler(this.gridViewDifferenzen_MasterRowGetChildList);
			this.gridViewDifferenzenFibuAnl.MasterRowGetRelationName += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationNameEventHandler(this.gridViewDifferenzen_MasterRowGetRelationName);
			this.gridViewDifferenzenFibuAnl.MasterRowGetRelationCount += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationCountEventHandler(this.gridViewDifferenzen_MasterRowGetRelationCount);
			this.gridViewDifferenzenFibuAnl.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridViewDifferenzenFibuAnl_CustomRowCellEdit);
			this.gridViewDifferenzenFibuAnl.CustomRowCellEditForEditing += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridViewDifferenzenFibuAnl_CustomRowCellEditForEditing);
			this.gridViewDifferenzenFibuAnl.EndGrouping += new System.EventHandler(this.gridViewDifferenzenFibuAnl_EndGrouping);
			this.gridViewDifferenzenFibuAnl.DoubleClick += new System.EventHandler(this.gridViewDifferenzenFibuAnl_DoubleClick);
			// 
			// gridBandAnl
			// 
			this.gridBandAnl.Caption = HERKUNFT_ANLAGENBUCHHALTUNG;
			this.gridBandAnl.Columns.Add(this.colFibuAnlWirtschaftsgut);
			this.gridBandAnl.Columns.Add(this.colFibuAnlDatumAnl);
			this.gridBandAnl.Columns.Add(this.colFibuAnlBuchSchlAnl);
			this.gridBandAnl.Columns.Add(this.colFibuAnlBetragAnl);
			this.gridBandAnl.Name = "gridBandAnl";
			this.gridBandAnl.VisibleIndex = 0;
			this.gridBandAnl.Width = 431;
			// 
			// colFibuAnlWirtschaftsgut
			// 
			this.colFibuAnlWirtschaftsgut.Caption = "Wirtschaftsgut";
			this.colFibuAnlWirtschaftsgut.FieldName = "AnlWirtschaftsgut";
			this.colFibuAnlWirtschaftsgut.Name = "colFibuAnlWirtschaftsgut";
			this.colFibuAnlWirtschaftsgut.Visible = true;
			this.colFibuAnlWirtschaftsgut.Width = 91;
			// 
			// colFibuAnlDatumAnl
			// 
			this.colFibuAnlDatumAnl.AppearanceHeader.Options.UseTextOptions = true;
			this.colFibuAnlDatumAnl.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colFibuAnlDatumAnl.Caption = "Datum";
			this.colFibuAnlDatumAnl.FieldName = "AnlDatum";
			this.colFibuAnlDatumAnl.Name = "colFibuAnlDatumAnl";
			this.colFibuAnlDatumAnl.OptionsColumn.AllowEdit = false;
			this.colFibuAnlDatumAnl.Visible = true;
			this.colFibuAnlDatumAnl.Width = 97;
			// 
			// colFibuAnlBuchSchlAnl
			// 
			this.colFibuAnlBuchSchlAnl.AppearanceHeader.Options.UseTextOptions = true;
			this.colFibuAnlBuchSchlAnl.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colFibuAnlBuchSchlAnl.Caption = "Bewegung";
			this.colFibuAnlBuchSchlAnl.FieldName = "AnlBuchSchl";
			this.colFibuAnlBuchSchlAnl.Name = "colFibuAnlBuchSchlAnl";
			this.colFibuAnlBuchSchlAnl.OptionsColumn.AllowEdit = false;
			this.colFibuAnlBuchSchlAnl.Visible = true;
			this.colFibuAnlBuchSchlAnl.Width = 119;
			// 
			// colFibuAnlBetragAnl
			// 
			this.colFibuAnlBetragAnl.AppearanceHeader.Options.UseTextOptions = true;
			this.colFibuAnlBetragAnl.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colFibuAnlBetragAnl.Caption = "Betrag";
			this.colFibuAnlBetragAnl.DisplayFormat.FormatString = "c";
			this.colFibuAnlBetragAnl.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colFibuAnlBetragAnl.FieldName = "AnlBetrag";
			this.colFibuAnlBetragAnl.Name = "colFibuAnlBetragAnl";
			this.colFibuAnlBetragAnl.OptionsColumn.AllowEdit = false;
			this.colFibuAnlBetragAnl.Visible = true;
			this.colFibuAnlBetragAnl.Width = 124;
			// 
			// gridBandFibu
			// 
			this.gridBandFibu.Caption = HERKUNFT_FINANZBUCHHALTUNG;
			this.gridBandFibu.Columns.Add(this.colBuchungsKreis);
			this.gridBandFibu.Columns.Add(this.colFibuAnlDatumFibu);
			this.gridBandFibu.Columns.Add(this.colFibuAnlBuchTextFibu);
			this.gridBandFibu.Columns.Add(this.colFibuAnlBetragFibu);
			this.gridBandFibu.Name = "gridBandFibu";
			this.gridBandFibu.VisibleIndex = 1;
			this.gridBandFibu.Width = 338;
			// 
			// colBuchungsKreis
			// 
			this.colBuchungsKreis.Caption = "BK";
			this.colBuchungsKreis.FieldName = "Buchungskreis";
			this.colBuchungsKreis.Name = "colBuchungsKreis";
			this.colBuchungsKreis.OptionsColumn.AllowEdit = false;
			this.colBuchungsKreis.Visible = true;
			this.colBuchungsKreis.Width = 26;
			// 
			// colFibuAnlDatumFibu
			// 
			this.colFibuAnlDatumFibu.AppearanceHeader.Options.UseTextOptions = true;
			this.colFibuAnlDatumFibu.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colFibuAnlDatumFibu.Caption = "Buchungsdatum";
			this.colFibuAnlDatumFibu.FieldName = "BindFibuDatum";
			this.colFibuAnlDatumFibu.Name = "colFibuAnlDatumFibu";
			this.colFibuAnlDatumFibu.OptionsColumn.AllowEdit = false;
			this.colFibuAnlDatumFibu.Visible = true;
			this.colFibuAnlDatumFibu.Width = 116;
			// 
			// colFibuAnlBuchTextFibu
			// 
			this.colFibuAnlBuchTextFibu.AppearanceHeader.Options.UseTextOptions = true;
			this.colFibuAnlBuchTextFibu.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colFibuAnlBuchTextFibu.Caption = "Buchungstext";
			this.colFibuAnlBuchTextFibu.FieldName = "FibuBuchungstext";
			this.colFibuAnlBuchTextFibu.Name = "colFibuAnlBuchTextFibu";
			this.colFibuAnlBuchTextFibu.OptionsColumn.AllowEdit = false;
			this.colFibuAnlBuchTextFibu.Visible = true;
			this.colFibuAnlBuchTextFibu.Width = 96;
			// 
			// colFibuAnlBetragFibu
			// 
			this.colFibuAnlBetragFibu.AppearanceHeader.Options.UseTextOptions = true;
			this.colFibuAnlBetragFibu.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colFibuAnlBetragFibu.Caption = "Betrag";
			this.colFibuAnlBetragFibu.DisplayFormat.FormatString = "c";
			this.colFibuAnlBetragFibu.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colFibuAnlBetragFibu.FieldName = "FibuBetrag";
			this.colFibuAnlBetragFibu.Name = "colFibuAnlBetragFibu";
			this.colFibuAnlBetragFibu.OptionsColumn.AllowEdit = false;
			this.colFibuAnlBetragFibu.Visible = true;
			this.colFibuAnlBetragFibu.Width = 100;
			// 
			// gridBandAktionen
			// 
			this.gridBandAktionen.Caption = "Aktionen";
			this.gridBandAktionen.Columns.Add(this.colDifferenzenAktionen);
			this.gridBandAktionen.Name = "gridBandAktionen";
			this.gridBandAktionen.VisibleIndex = 2;
			this.gridBandAktionen.Width = 141;
			// 
			// colDifferenzenAktionen
			// 
			this.colDifferenzenAktionen.Caption = "Aktionen";
			this.colDifferenzenAktionen.Name = "colDifferenzenAktionen";
			this.colDifferenzenAktionen.Visible = true;
			this.colDifferenzenAktionen.Width = 141;
			// 
			// gridViewDifferenzenAnlLevel2
			// 
			this.gridViewDifferenzenAnlLevel2.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
				this.gridColumn1,
				this.gridColumn2,
				this.gridColumn3,
				this.gridColumn4,
				this.gridColumn5,
				this.colAnlAktionenLevel2});
			this.gridViewDifferenzenAnlLevel2.DetailHeight = 100000;
			this.gridViewDifferenzenAnlLevel2.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
			this.gridViewDifferenzenAnlLevel2.GridControl = this.gridMain;
			this.gridViewDifferenzenAnlLevel2.GroupCount = 1;
			this.gridViewDifferenzenAnlLevel2.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
			this.gridViewDifferenzenAnlLevel2.Name = "gridViewDifferenzenAnlLevel2";
			this.gridViewDifferenzenAnlLevel2.OptionsBehavior.ReadOnly = true;
			this.gridViewDifferenzenAnlLevel2.OptionsCustomization.AllowColumnMoving = false;
			this.gridViewDifferenzenAnlLevel2.OptionsCustomization.AllowColumnResizing = false;
			this.gridViewDifferenzenAnlLevel2.OptionsCustomization.AllowFilter = false;
			this.gridViewDifferenzenAnlLevel2.OptionsCustomization.AllowGroup = false;
			this.gridViewDifferenzenAnlLevel2.OptionsCustomization.AllowQuickHideColumns = false;
			this.gridViewDifferenzenAnlLevel2.OptionsCustomization.AllowSort = false;
			this.gridViewDifferenzenAnlLevel2.OptionsMenu.EnableColumnMenu = false;
			this.gridViewDifferenzenAnlLevel2.OptionsMenu.EnableFooterMenu = false;
			this.gridViewDifferenzenAnlLevel2.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridViewDifferenzenAnlLevel2.OptionsMenu.ShowAutoFilterRowItem = false;
			this.gridViewDifferenzenAnlLevel2.OptionsView.RowAutoHeight = true;
			this.gridViewDifferenzenAnlLevel2.OptionsView.ShowGroupPanel = false;
			this.gridViewDifferenzenAnlLevel2.OptionsView.ShowIndicator = false;
			this.gridViewDifferenzenAnlLevel2.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
				new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridColumn1, DevExpress.Data.ColumnSortOrder.Ascending)});
			this.gridViewDifferenzenAnlLevel2.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
			this.gridViewDifferenzenAnlLevel2.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewDifferenzenFibuAnl_CustomDrawCell);
			this.gridViewDifferenzenAnlLevel2.MasterRowEmpty += new DevExpress.XtraGrid.Views.Grid.MasterRowEmptyEventHandler(this.gridViewDifferenzen_MasterRowEmpty);
			this.gridViewDifferenzenAnlLevel2.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridViewDifferenzenFibuAnl_CustomRowCellEdit);
			this.gridViewDifferenzenAnlLevel2.CustomRowCellEditForEditing += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridViewDifferenzenFibuAnl_CustomRowCellEditForEditing);
			this.gridViewDifferenzenAnlLevel2.DoubleClick += new System.EventHandler(this.gridViewDifferenzenFibuAnl_DoubleClick);
			// 
			// gridColumn1
			// 
			this.gridColumn1.Caption = "Wirtschaftsgut";
			this.gridColumn1.FieldName = "AnlWirtschaftsgut";
			this.gridColumn1.Name = "gridColumn1";
			this.gridColumn1.OptionsColumn.AllowEdit = false;
			this.gridColumn1.Visible = true;
			this.gridColumn1.VisibleIndex = 0;
			this.gridColumn1.Width = 100;
			// 
			// gridColumn2
			// 
			this.gridColumn2.Caption = "Datum";
			this.gridColumn2.FieldName = "AnlDatum";
			this.gridColumn2.Name = "gridColumn2";
			this.gridColumn2.OptionsColumn.AllowEdit = false;
			this.gridColumn2.Visible = true;
			this.gridColumn2.VisibleIndex = 0;
			this.gridColumn2.Width = 95;
			// 
			// gridColumn3
			// 
			this.gridColumn3.Caption = "Bewegung";
			this.gridColumn3.FieldName = "AnlBuchSchl";
			this.gridColumn3.Name = "gridColumn3";
			this.gridColumn3.OptionsColumn.AllowEdit = false;
			this.gridColumn3.Visible = true;
			this.gridColumn3.VisibleIndex = 1;
			this.gridColumn3.Width = 266;
			// 
			// gridColumn4
			// 
			this.gridColumn4.Caption = "Betrag";
			this.gridColumn4.DisplayFormat.FormatString = "c";
			this.gridColumn4.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.gridColumn4.FieldName = "AnlBetrag";
			this.gridColumn4.Name = "gridColumn4";
			this.gridColumn4.OptionsColumn.AllowEdit = false;
			this.gridColumn4.Visible = true;
			this.gridColumn4.VisibleIndex = 2;
			this.gridColumn4.Width = 215;
			// 
			// gridColumn5
			// 
			this.gridColumn5.Caption = "Buchungstext";
			this.gridColumn5.FieldName = "AnlBuchungstext";
			this.gridColumn5.Name = "gridColumn5";
			this.gridColumn5.OptionsColumn.AllowEdit = false;
			this.gridColumn5.Visible = true;
			this.gridColumn5.VisibleIndex = 3;
			this.gridColumn5.Width = 497;
			// 
			// colAnlAktionenLevel2
			// 
			this.colAnlAktionenLevel2.Caption = "Aktionen";
			this.colAnlAktionenLevel2.MaxWidth = 100;
			this.colAnlAktionenLevel2.Name = "colAnlAktionenLevel2";
			this.colAnlAktionenLevel2.Visible = true;
			this.colAnlAktionenLevel2.VisibleIndex = 4;
			this.colAnlAktionenLevel2.Width = 100;
			// 
			// barManagerMain
			// 
			this.barManagerMain.AllowCustomization = false;
			this.barManagerMain.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
				this.bar2,
				this.barMessage});
			this.barManagerMain.Controller = this.barAndDockingController;
			this.barManagerMain.DockControls.Add(this.barDockControlTop);
			this.barManagerMain.DockControls.Add(this.barDockControlBottom);
			this.barManagerMain.DockControls.Add(this.barDockControlLeft);
			this.barManagerMain.DockControls.Add(this.barDockControlRight);
			this.barManagerMain.Form = this;
			this.barManagerMain.Images = this.dorrinexImageCollection;
			this.barManagerMain.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
				this.chkNurDifferenzen,
				this.btnEinstellungen,
				this.barSubMenu,
				this.btnRefresh,
				this.btnSubRefresh,
				this.barComboAfAVarianten,
				this.barComboAuswertungskreis,
				this.barStaticItem1});
			this.barManagerMain.LargeImages = this.dorrinexImageCollection;
			this.barManagerMain.MainMenu = this.bar2;
			this.barManagerMain.MaxItemId = 18;
			this.barManagerMain.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
				this.repCheckNurDifferenzen,
				this.repositoryItemComboBoxGruppierung,
				this.comboAfAVarianten,
				this.comboAuswertungskreis,
				this.repositoryItemTextEdit1});
			// 
			// bar2
			// 
			this.bar2.BarName = "Main menu";
			this.bar2.DockCol = 0;
			this.bar2.DockRow = 0;
			this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(this.barSubMenu),
				new DevExpress.XtraBars.LinkPersistInfo(this.btnRefresh, true),
				new DevExpress.XtraBars.LinkPersistInfo(this.chkNurDifferenzen, true),
				new DevExpress.XtraBars.LinkPersistInfo(this.btnEinstellungen, true),
				new DevExpress.XtraBars.LinkPersistInfo(this.barComboAuswertungskreis),
				new DevExpress.XtraBars.LinkPersistInfo(this.barComboAfAVarianten)});
			this.bar2.OptionsBar.AllowQuickCustomization = false;
			this.bar2.OptionsBar.DrawDragBorder = false;
			this.bar2.OptionsBar.MultiLine = true;
			this.bar2.OptionsBar.UseWholeRow = true;
			this.bar2.Text = "Main menu";
			// 
			// barSubMenu
			// 
			this.barSubMenu.Id = 6;
			this.barSubMenu.ImageOptions.ImageIndex = 55;
			this.barSubMenu.ImageOptions.LargeImageIndex = 55;
			this.barSubMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(this.btnSubRefresh),
				new DevExpress.XtraBars.LinkPersistInfo(this.btnEinstellungen, true)});
			this.barSubMenu.Name = "barSubMenu";
			this.barSubMenu.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.barSubMenu.ShowMenuCaption = true;
			// 
			// btnSubRefresh
			// 
			this.btnSubRefresh.Caption = "Aktualisieren";
			this.btnSubRefresh.Id = 10;
			this.btnSubRefresh.ImageOptions.ImageIndex = 37;
			this.btnSubRefresh.Name = "btnSubRefresh";
			toolTipTitleItem1.Text = "Aktualisiert die Werte";
			superToolTip1.Items.Add(toolTipTitleItem1);
			this.btnSubRefresh.SuperTip = superToolTip1;
			this.btnSubRefresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRefresh_ItemClick);
			// 
			// btnEinstellungen
			// 
			this.btnEinstellungen.Caption = "Einstellungen";
			this.btnEinstellungen.Id = 4;
			this.btnEinstellungen.ImageOptions.ImageIndex = 84;
			this.btnEinstellungen.Name = "btnEinstellungen";
			toolTipTitleItem2.Text = "Erweiterte Einstellungen";
			superToolTip2.Items.Add(toolTipTitleItem2);
			this.btnEinstellungen.SuperTip = superToolTip2;
			this.btnEinstellungen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnEinstellungen_ItemClick);
			// 
			// btnRefresh
			// 
			this.btnRefresh.Caption = "Aktualisieren";
			this.btnRefresh.Id = 7;
			this.btnRefresh.ImageOptions.ImageIndex = 37;
			this.btnRefresh.Name = "btnRefresh";
			toolTipTitleItem3.Text = "Aktualisiert die Werte";
			superToolTip3.Items.Add(toolTipTitleItem3);
			this.btnRefresh.SuperTip = superToolTip3;
			this.btnRefresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRefresh_ItemClick);
			// 
			// chkNurDifferenzen
			// 
			this.chkNurDifferenzen.BindableChecked = true;
			this.chkNurDifferenzen.Caption = "Nur Differenzen";
			this.chkNurDifferenzen.Checked = true;
			this.chkNurDifferenzen.Id = 3;
			this.chkNurDifferenzen.Name = "chkNurDifferenzen";
			toolTipTitleItem4.Text = "Nur Konten mit Differenzen anzeigen ein/aus";
			superToolTip4.Items.Add(toolTipTitleItem4);
			this.chkNurDifferenzen.SuperTip = superToolTip4;
			this.chkNurDifferenzen.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.chkNurDifferenzen_CheckedChanged);
			// 
			// barComboAuswertungskreis
			// 
			this.barComboAuswertungskreis.Edit = this.comboAuswertungskreis;
			this.barComboAuswertungskreis.EditWidth = 167;
			this.barComboAuswertungskreis.Id = 13;
			this.barComboAuswertungskreis.ImageOptions.ImageIndex = 102;
			this.barComboAuswertungskreis.Name = "barComboAuswertungskreis";
			toolTipTitleItem5.Text = "Auswahl des Auswertungskreises";
			superToolTip5.Items.Add(toolTipTitleItem5);
			this.barComboAuswertungskreis.SuperTip = superToolTip5;
			this.barComboAuswertungskreis.EditValueChanged += new System.EventHandler(this.barComboAuswertungskreis_EditValueChanged);
			// 
			// comboAuswertungskreis
			// 
			this.comboAuswertungskreis.AutoHeight = false;
			this.comboAuswertungskreis.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboAuswertungskreis.Name = "comboAuswertungskreis";
			this.comboAuswertungskreis.SmallImages = this.dorrinexImageCollection16;
			// 
			// dorrinexImageCollection16
			// 
			this.dorrinexImageCollection16.ImageSize = new System.Drawing.Size(16, 16);
			this.dorrinexImageCollection16.ImageStream = null;
			this.dorrinexImageCollection16.IsDpiAware = DevExpress.Utils.DefaultBoolean.True;
			this.dorrinexImageCollection16.ListKey = "Images16";
			// 
			// barComboAfAVarianten
			// 
			this.barComboAfAVarianten.Caption = "barEditItem1";
			this.barComboAfAVarianten.Edit = this.comboAfAVarianten;
			this.barComboAfAVarianten.EditWidth = 131;
			this.barComboAfAVarianten.Id = 12;
			this.barComboAfAVarianten.Name = "barComboAfAVarianten";
			toolTipTitleItem6.Text = "Auswahl der AfA-Variante";
			superToolTip6.Items.Add(toolTipTitleItem6);
			this.barComboAfAVarianten.SuperTip = superToolTip6;
			this.barComboAfAVarianten.EditValueChanged += new System.EventHandler(this.barComboAfAVarianten_EditValueChanged);
			// 
			// comboAfAVarianten
			// 
			this.comboAfAVarianten.AutoHeight = false;
			this.comboAfAVarianten.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboAfAVarianten.Name = "comboAfAVarianten";
			this.comboAfAVarianten.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// barMessage
			// 
			this.barMessage.BarName = "MessageBar";
			this.barMessage.DockCol = 0;
			this.barMessage.DockRow = 1;
			this.barMessage.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.barMessage.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem1)});
			this.barMessage.OptionsBar.AllowQuickCustomization = false;
			this.barMessage.OptionsBar.DrawBorder = false;
			this.barMessage.OptionsBar.DrawDragBorder = false;
			this.barMessage.OptionsBar.RotateWhenVertical = false;
			this.barMessage.Text = "MessageBar";
			// 
			// barStaticItem1
			// 
			this.barStaticItem1.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.barStaticItem1.Caption = "Unter Beachtung der für die Auswertung hinterlegten Einstellungen liegen keine Differenzen zwischen den Konten laut Finanz- und Anlagenbuchhaltung vor.";
			this.barStaticItem1.Id = 17;
			this.barStaticItem1.Name = "barStaticItem1";
			// 
			// barAndDockingController
			// 
			this.barAndDockingController.PropertiesBar.DefaultGlyphSize = new System.Drawing.Size(16, 16);
			this.barAndDockingController.PropertiesBar.DefaultLargeGlyphSize = new System.Drawing.Size(32, 32);
			this.barAndDockingController.PropertiesBar.ScaleEditors = true;
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
			this.barDockControlTop.Manager = this.barManagerMain;
			this.barDockControlTop.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.barDockControlTop.Size = new System.Drawing.Size(1098, 61);
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.barDockControlBottom.Location = new System.Drawing.Point(0, 685);
			this.barDockControlBottom.Manager = this.barManagerMain;
			this.barDockControlBottom.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.barDockControlBottom.Size = new System.Drawing.Size(1098, 0);
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.barDockControlLeft.Location = new System.Drawing.Point(0, 61);
			this.barDockControlLeft.Manager = this.barManagerMain;
			this.barDockControlLeft.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.barDockControlLeft.Size = new System.Drawing.Size(0, 624);
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.barDockControlRight.Location = new System.Drawing.Point(1098, 61);
			this.barDockControlRight.Manager = this.barManagerMain;
			this.barDockControlRight.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.barDockControlRight.Size = new System.Drawing.Size(0, 624);
			// 
			// dorrinexImageCollection
			// 
			this.dorrinexImageCollection.ImageSize = new System.Drawing.Size(24, 24);
			this.dorrinexImageCollection.ImageStream = null;
			this.dorrinexImageCollection.IsDpiAware = DevExpress.Utils.DefaultBoolean.True;
			this.dorrinexImageCollection.ListKey = "Images24";
			// 
			// repCheckNurDifferenzen
			// 
			this.repCheckNurDifferenzen.Caption = "Check";
			this.repCheckNurDifferenzen.Name = "repCheckNurDifferenzen";
			// 
			// repositoryItemComboBoxGruppierung
			// 
			this.repositoryItemComboBoxGruppierung.AutoHeight = false;
			this.repositoryItemComboBoxGruppierung.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBoxGruppierung.Name = "repositoryItemComboBoxGruppierung";
			this.repositoryItemComboBoxGruppierung.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// repositoryItemTextEdit1
			// 
			this.repositoryItemTextEdit1.AllowFocused = false;
			this.repositoryItemTextEdit1.AutoHeight = false;
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			this.repositoryItemTextEdit1.ReadOnly = true;
			// 
			// AbstimmprogrammView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gridMain);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.Name = "AbstimmprogrammView";
			this.Size = new System.Drawing.Size(1098, 685);
			((System.ComponentModel.ISupportInitialize)(this.gridViewUrsachen)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridMain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewMain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditAfAVerbuchen)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditDifferenzAktionen)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewDifferenzenAnl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewDifferenzenFibu)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewDifferenzenFibuAnl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewDifferenzenAnlLevel2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManagerMain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboAuswertungskreis)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dorrinexImageCollection16)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboAfAVarianten)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barAndDockingController)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dorrinexImageCollection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repCheckNurDifferenzen)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxGruppierung)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
