using System;
using System.Collections.Generic;
using System.Linq;
using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool.Convert;

namespace Common.Business.Anl.ImportTool.IndividualSoftwareHacks
{
	/// <summary>
	/// Import rules for one source system: fiscal years before the oldest booking are not
	/// transferred, rows flagged as deleted or lacking account and asset number are dropped, and
	/// fiscal years are built from the configuration instead of the external system.
	/// </summary>
	public class IndividualHMDHoch3 : IndividualSoftwareHacksBase
	{
		public override void InitWjTransferSettings(
			ImportConfigurationBase configuration,
			ulong externeMandantenNr,
			ulong dorrinexMandantenNr)
		{

			/* HMD - Hack
                jetzt die aelteste Bewegung in jeweils beiden Anlagenverwaltungen auslesen
                und alles aelter als diese ab/bis Jahre egal ob gefuellt oder nicht auf NEIN setzen
             */
			if (configuration.ConfigType == ImportConfigurationBase.ConfigurationType.Mandant && !configuration.IsStandalone)
            {
                // Client-level configurations in integration mode are left alone; only standalone
                // or non-client configurations get their fiscal year flags reset.
                return;
            }
			// MaxValue means "no booking found"; the loop below is then skipped, so no fiscal year
			// is switched off.
			System.DateTime dAeltesteBewegung = System.DateTime.MaxValue;
			if (configuration.IsStandalone)
            {
                dAeltesteBewegung = ReadDatumAeltesteBewegungFromVistaDB(configuration);
            }
			else
			{
				// With no variations list at all, no variation's bookings are read, so no year is
				// switched off; only a list without any selected variation ends the method early.
				if (configuration.ImportOptions.Variations != null)
				{
					ConfigAfAVariante variante = configuration.ImportOptions.Variations.Where(
						(variation) =>
						{
							return (variation.Uebernehmen);
						}).FirstOrDefault();
					if (variante == null)
					{
                        // keine Variante, die uebernommen werden soll, gewaehlt
                        // => folglich muessen wir uns um die Wj-Auswahl auch nicht kuemmern
                        return;
					}
				}
				// Reads the earliest booking date across the selected variations, so a fiscal year
				// is only dropped if it ends before all of them.
				dAeltesteBewegung = ReadDatumAeltesteBewegungFromPostgre(configuration, externeMandantenNr);
			}

			if (dAeltesteBewegung < System.DateTime.MaxValue)
			{
				for (int i = 0; (i < configuration.ImportOptions.Wirtschaftsjahre.Count); ++i)
				{
					// Only years whose end lies strictly before the oldest booking are switched
					// off; a year containing that date stays as it was. Example: oldest booking
					// 2015-03-01, year ending 2014-12-31 is set to false, year ending 2015-12-31
					// is untouched.
					if (dAeltesteBewegung > configuration.ImportOptions.Wirtschaftsjahre[i].Bis)
					{
						configuration.ImportOptions.Wirtschaftsjahre[i].TransferWj = false;
					}
				}
			}
		}

		/// <summary>
		/// Returns MaxValue whenever the date cannot be read; every failure path only adds a trace
		/// warning and never throws.
		/// </summary>
		private static System.DateTime ReadDatumAeltesteBewegungFromPostgre(
			ImportConfigurationBase configuration,
			ulong externeMandantenNr)
        {
			System.DateTime dAeltesteBewegung = System.DateTime.MaxValue;
			ImportConfigurationODBC odbcConfiguration = (configuration as ImportConfigurationODBC);
			if (odbcConfiguration != null)
			{
				ulong mandantenId = externeMandantenNr;
				// The external client number has to be mapped to the source system's internal ID;
				// without a mapping no query is run.
				ulong? tmp = configuration.GetSourceMandantIdByNumber(externeMandantenNr);
				if (tmp != null)
				{
					mandantenId = (ulong)tmp;
					if (odbcConfiguration.BeginReading())
					{
						// Variation 1 reads from afabuchung and variation 2 from afabuchungestg;
						// each is queried only if that variation is selected, and the smaller date
						// wins.
						if ((configuration.ImportOptions.Variations != null) && configuration.ImportOptions.Variations.Where(
							(variation) =>
							{ return ((variation.DorrinexNumber == 1) && variation.Uebernehmen); }).FirstOrDefault() != null)
						{
							// Deleted bookings and deleted assets are excluded so that removed
							// data cannot push the cut-off date back.
							List<Configuration.DataRow> dbRows = odbcConfiguration.ODBCConnection.ExecuteStatement(
								@"SELECT afabuchung.buchungsdatum "
								+ @"FROM afabuchung, wirtschaftsgut, wgkontowgliste, wgpositionwgkonten, wgposition "
								+ @"WHERE "
								+ @"afabuchung.geloescht=false "
								+ @"AND afabuchung.wirtschaftsgutid=wirtschaftsgut.id "
								+ @"AND wirtschaftsgut.geloescht=false "
								+ @"AND wirtschaftsgut.id=wgkontowgliste.wglisteid "
								+ @"AND wgkontowgliste.wgkontoid=wgpositionwgkonten.id "
								+ @"AND wgpositionwgkonten.wgpositionid=wgposition.id "
								+ @"AND wgposition.mandantid=" + mandantenId.ToString() + " "
								+ @"ORDER BY afabuchung.buchungsdatum ASC "
								+ @"LIMIT 1"
							);
							if (dbRows != null)
							{
								// An empty result (client without bookings) is not an error and
								// leaves the date at MaxValue.
								if (dbRows.Count > 0)
								{
									object value = dbRows[0].Values.FirstOrDefault();
									if (value != null)
									{
										// Only a DateTime value is accepted; a date delivered as
										// text is ignored with a warning.
										if (value is System.DateTime)
										{
											System.DateTime dtmp = (System.DateTime)value;
											if (dtmp < dAeltesteBewegung)
											{
												dAeltesteBewegung = dtmp;
											}
										}
										else
										{
											TraceHelper.AddWarning(
												@"Unbekannter Datentyp für das Datum der ältesten Bewegung in HMD Rewe³.");
										}
									}
									else
									{
										TraceHelper.AddWarning(
											@"Kein Attribut im Ergebnis der Datenbankabfrage zum Auslesen des Datums der ältesten Bewegung aus HMD Rewe³.");
									}
								}
							}
							else
							{
								TraceHelper.AddWarning(
									@"Fehler in der Abfrage zum Auslesen des Datums der ältesten Bewegung aus HMD Rewe³.");
							}
						}
						if ((configuration.ImportOptions.Variations != null) && configuration.ImportOptions.Variations.Where(
							(variation) =>
							{ return ((variation.DorrinexNumber == 2) && variation.Uebernehmen); }).FirstOrDefault() != null)
						{
							List<Configuration.DataRow> dbRows = odbcConfiguration.ODBCConnection.ExecuteStatement(
								@"SELECT afabuchungestg.buchungsdatum "
								+ @"FROM afabuchungestg, wirtschaftsgut, wgkontowgliste, wgpositionwgkonten, wgposition "
								+ @"WHERE "
								+ @"afabuchungestg.geloescht=false "
								+ @"AND afabuchungestg.wirtschaftsgutid=wirtschaftsgut.id "
								+ @"AND wirtschaftsgut.geloescht=false "
								+ @"AND wirtschaftsgut.id=wgkontowgliste.wglisteid "
								+ @"AND wgkontowgliste.wgkontoid=wgpositionwgkonten.id "
								+ @"AND wgpositionwgkonten.wgpositionid=wgposition.id "
								+ @"AND wgposition.mandantid=" + mandantenId.ToString() + " "
								+ @"ORDER BY afabuchungestg.buchungsdatum ASC "
								+ @"LIMIT 1"
							);
							if (dbRows != null)
							{
								if (dbRows.Count > 0)
								{
									object value = dbRows[0].Values.FirstOrDefault();
									if (value != null)
									{
										if (value is System.DateTime)
										{
											System.DateTime dtmp = (System.DateTime)value;
											if (dtmp < dAeltesteBewegung)
											{
												dAeltesteBewegung = dtmp;
											}
										}
										else
										{
											TraceHelper.AddWarning(
												@"Unbekannter Datentyp für das Datum der ältesten Bewegung in HMD Rewe³.");
										}
									}
									else
									{
										TraceHelper.AddWarning(
											@"Kein Attribut im Ergebnis der Datenbankabfrage zum Auslesen des Datums der ältesten Bewegung aus HMD Rewe³.");
									}
								}
							}
							else
							{
								TraceHelper.AddWarning(
									@"Fehler in der Abfrage zum Auslesen des Datums der ältesten Bewegung aus HMD Rewe³.");
							}
						}
						// Reached only after BeginReading succeeded, so reading is always closed
						// when it was opened.
						odbcConfiguration.EndReading();
					}
					else
					{
						TraceHelper.AddWarning(
							@"Auslesen des Datums der ältesten Bewegung für HMD Rewe³ ist nicht möglich, da der ODBC-Zugriff auf die Datenbank nicht hergestellt werden konnte.");
					}
				}
				else
				{
					TraceHelper.AddWarning(
						@"Auslesen des Datums der ältesten Bewegung für HMD Rewe³ ist nicht möglich, da die ID des Mandanten nicht im Fremdsystem aufgefunden werden konnte.");
				}
			}
			else
			{
				TraceHelper.AddWarning(
					@"Auslesen des Datums der ältesten Bewegung für HMD Rewe³ ist nur für PostgreSQL via ODBC implementiert.");
			}
			return (dAeltesteBewegung);
		}

		/// <summary>
		/// Takes the earliest movement date from the standalone VistaDB file.
		/// </summary>
		private static System.DateTime ReadDatumAeltesteBewegungFromVistaDB(
			ImportConfigurationBase configuration)
        {
			System.DateTime dAeltesteBewegung = System.DateTime.MaxValue;
			VistaDBConverter converter = new VistaDBConverter(configuration.VistaDBFilePath);
			if (converter.ConnectToVistaDb())
			{
				VistaDB.Provider.VistaDBTransaction tr = converter.BeginTransaction();

				VistaDB.Provider.VistaDBCommand cmd = new VistaDB.Provider.VistaDBCommand(
					@"SELECT MIN(BEW_DATUM) FROM "
					+ Bewegung.TABLE_NAME,
					tr.Connection);
				// ExecuteScalar returns DBNull when the table is empty; the date then stays at
				// MaxValue.
				object scalar = cmd.ExecuteScalar();
				if ((scalar != null) && !(scalar is System.DBNull))
				{
					dAeltesteBewegung = System.Convert.ToDateTime(scalar);
				}

				converter.DisconnectFromVistaDb();
			}
			return (dAeltesteBewegung);
		}

		/// <summary>
		/// Filters the rows before analysis; both loops run backwards so RemoveAt does not shift
		/// rows still to be visited.
		/// </summary>
		public override void OnBeforeAnalyzeRows(DataField.AnlType type, List<DataRow> rows)
		{
			switch (type)
			{
				case DataField.AnlType.Wirtschaftsgut:
					for (int i = rows.Count - 1; (i >= 0); --i)
					{
						if (rows[i].Columns.Find(
							new Predicate<IColumn>(
								(col) =>
								{ return (col.DorrinexID == "WG_GELOESCHT"); })) != null)
						{
							string wgGeloescht = "";
							// Only the text "1" counts as deleted; any other value, or a row
							// without the column, is kept.
							if (rows[i].GetValue(out wgGeloescht, "WG_GELOESCHT"))
							{
								if (wgGeloescht == "1")
								{
									rows.RemoveAt(i);
								}
							}
						}
					}
					// An asset without account column or asset number column is removed, because
					// the account and asset number form its key.
					for (int i = rows.Count - 1; (i >= 0); --i)
					{
						if ((rows[i].Columns.Find(
								new Predicate<IColumn>(
									(col) =>
									{ return (col.DorrinexID == "WG_FIBUKONTO"); })) != null)
							&& (rows[i].Columns.Find(
								new Predicate<IColumn>(
									(col) =>
									{ return (col.DorrinexID == "WG_NUMMER"); })) != null))
						{
							// es ist alles okay, nix wegschmeissen
						}
						else
						{
							// wichtige Daten fehlen, Wirtschaftsgut bitte wegschmeissen
							rows.RemoveAt(i);
						}
					}
					break;
				case DataField.AnlType.Bewegung:
					for (int i = rows.Count - 1; (i >= 0); --i)
					{
						if (rows[i].Columns.Find(
							new Predicate<IColumn>(
								(col) =>
								{ return (col.DorrinexID == "BEW_GELOESCHT"); })) != null)
						{
							string bewGeloescht = "";
							if (rows[i].GetValue(out bewGeloescht, "BEW_GELOESCHT"))
							{
								if (bewGeloescht == "1")
								{
									rows.RemoveAt(i);
								}
							}
						}
					}
					break;
			}
		}

		public override bool UseExternalWjData()
		{
            /* bei HMD Hoch³ nur die WJ aus der Fibu verwenden, um hier bei
             * Hoch³ etwas zu optimieren
             */
			return (false);
		}

		/// <summary>
		/// Picks the latest carry-forward movement dated before the fiscal year start and moves it
		/// onto that start date. Movements without a date or dated on or after the start are
		/// ignored.
		/// </summary>
		public override void HandleFehlendeVortragsbewegung(
			List<Bewegung> bewegungen,
			System.DateTime wjBeginn)
		{
			Bewegung latestBeginnbewegung = null;
			foreach (Bewegung bew in bewegungen)
			{
				if (bew.BuSchl == @"BUSCHL_VORTRAG")
				{
					if ((bew.Datum != null) && (bew.Datum < wjBeginn))
					{
						if (latestBeginnbewegung != null)
						{
							// Of several carry-forwards dated before the start, only the most
							// recent one is moved; the others keep their dates.
							if ((latestBeginnbewegung.Datum != null) && (bew.Datum != null)
								&& (latestBeginnbewegung.Datum < bew.Datum))
							{
								// wG wurde bereits mit einer BEginnbewegung in unser WJ geholt und
								// das ist jung genug
								latestBeginnbewegung = bew;
							}
						}
						else
						{
							latestBeginnbewegung = bew;
						}
					}
				}
			}

			if (latestBeginnbewegung != null)
			{
				// in Ahnlehnung an die generelke Beginnbewegungen-Suche also anpassen
				// und schon sind wir zufrieden
				latestBeginnbewegung.Datum = wjBeginn;
			}
		}

		public override bool VerwendeWirtschaftsjahreAusFibu()
		{
			return (false);
		}

        /// <summary>
        /// In standalone mode the fiscal years come from the configuration; otherwise the request
        /// is passed on to the general instance.
        /// </summary>
        public override List<ConfigWirtschaftsjahr> InitAvailableWirtschaftsjahre(
			ImportConfigurationBase configuration,
			ulong externeMandantNr,
			bool useExternalData,
			ulong zielMandantenNr,
			bool statusVorbelegen,
			string vistaDbFile)
        {
			List<ConfigWirtschaftsjahr> result = null;
			/* Basiswirtschaftsjahre sind bei Hoch³-HMDs (SINA-Anlv-Schnittstelle in den HMDs)
             * anders herum definiert wie bei Hoch³-Finanzbuchhaltungsintegration in den HMDs

             * gleiches Vorgehen muss an dieser Stelle gewaehlt werden wie bei der Integration der Finanzbuchhaltung
             * => Vorbelegung via globaler Wj-Einstellung bzw. Min/Max aus den Anlagenverwaltungen heraus
             */
			if (configuration.IsStandalone)
			{
				// The global default is applied only to an empty list and only when defaults are
				// asked for.
				if (((configuration.ImportOptions.Wirtschaftsjahre == null)
					|| (configuration.ImportOptions.Wirtschaftsjahre.Count == 0))
					&& statusVorbelegen)
				{
					// besser via globaler Wj-Definition wie bei der Einrichtung der Finanzbuchhaltungsintegration
					// vorbelegen, da hier zwar die Anlagenverwaltung bzw. der ANLV-Import nicht selbst
					// die Wirtschaftsjahre anlegt, wir aber trotzdem die globale Definition in der Vorbelegung
					// vorfinden wollen
					configuration.WirtschaftsjahreStatusVorbelegungAnwenden();
				}

				// doppelte zusammenfuehren
				result = configuration.ImportOptions.Wirtschaftsjahre.GroupBy((jahr) => { return (jahr.Von); }).Select(
					(grouping) => { return (grouping.First()); }).ToList();
				// altes WJ-Gruppierung geht damit verloren und wird von daher wieder
				// neu aufgebaut
				configuration.ImportOptions.Wirtschaftsjahre.Clear();
				// Duplicates by start date are merged, keeping the first entry for each start
				// date; the list is rebuilt in place so the configuration and the result share the
				// same entries.
				configuration.ImportOptions.Wirtschaftsjahre.AddRange(result);

				// bei fehlender Vorbelegung Standardvorbelegung vornehmen
				foreach (ConfigWirtschaftsjahr wj in result.Where(
					(wirtschaftsjahr) => { return (!wirtschaftsjahr.TransferWj.HasValue); }))
				{
					// Only years with no flag yet are set to transfer and open; existing choices
					// stay.
					wj.TransferWj = true;
					wj.State = ConfigWirtschaftsjahr.WjState.Open;
				}

				// Runs after the defaults so the cut-off by oldest booking can override the
				// transfer flags that were just set.
				InitWjTransferSettings(configuration, externeMandantNr, zielMandantenNr);
			}
			else
			{
				/* wenn wir das Ganze im Integrationsmodus haben, ist das Ganze viel einfacher,
				 * da wir dann einfach die Wirtschaftsjahre durchreichen können */
				result = base.InitAvailableWirtschaftsjahre(
					configuration,
					externeMandantNr,
					useExternalData,
					zielMandantenNr,
					statusVorbelegen,
					vistaDbFile);
			}

			return (result);
        }
	}
}
