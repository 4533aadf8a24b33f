/*
 * Collects fixed-asset records from imported rows into in-memory dictionaries, together with the
 * variant data, period data, movements and subsidies that belong to each asset. Every reader turns
 * a row into an ExternalWGKey with GetRowKey and resolves it through GetWGStamm, so a key seen for
 * the first time in any stage creates a new master record with the next running internal ID. All
 * other data is then filed under that internal ID, usually paired with an AfA variant number. The
 * collected state can be written to a VistaDB staging database and read back from it, written as
 * CSV record lines through SaveToDta, or imported year by year and variant by variant into the
 * accounting software through ImportToSoftware. Several passes rewrite account numbers, asset
 * numbers and additional numbers in place and keep the earlier values in Original* properties so
 * the Un* methods can restore them.
 */
namespace Common.Business.Anl.ImportTool.Convert
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;

  using Dorrinex.BusinessModel.Anl.AnlConnect;
  using Dorrinex.Configuration;
  using Dorrinex.Diagnostics;
  using Dorrinex.Sys.Win32;

  using Common.Business.Anl.ImportTool.Configuration;
  using Common.Business.Anl.ImportTool.Helper;
  using Common.Business.Anl.ImportTool.IndividualSoftwareHacks;

  using WeldeVia.Definitions.Anl;
  using WeldeVia.Definitions.Fibu;

  using Dorrinex.Framework.Base;

  using VistaDB.Provider;

  using Configuration = Common.Business.Anl.ImportTool.Configuration;


  /// <summary>
  /// Holds all state for one import run. Instances are not shared between runs, because the ID
  /// counter and every dictionary only ever grow or get rewritten in place.
  /// </summary>
  class WirtschaftsgutVerwaltung
  {
    /// <summary>
    /// External key to master record, compared by ExternalWGKeyComparer. GetWGStamm always adds to
    /// this map and to _wgDictByUniqueID together. ReadFromVistaDB fills only the by-ID map, so
    /// records read back from staging cannot be found here.
    /// </summary>
    private readonly Dictionary<ExternalWGKey, WirtschaftsgutStamm> _wgDict = new Dictionary<ExternalWGKey, WirtschaftsgutStamm> (new ExternalWGKeyComparer ());

    /// <summary>
    /// Internal running ID to master record. This is the map that SaveToDta,
    /// ImportVariantenToSoftware and the number and account conversions walk.
    /// </summary>
    private readonly Dictionary<ulong, WirtschaftsgutStamm> _wgDictByUniqueID = new Dictionary<ulong, WirtschaftsgutStamm>();

    /// <summary>
    /// Variant data of each asset, keyed by internal ID. A list may stay empty, because
    /// GetVariantenDatenList creates it on first access.
    /// </summary>
    private readonly Dictionary<ulong, List<VariantenDaten>> _variantenDaten = new Dictionary<ulong, List<VariantenDaten>>();

    /// <summary>
    /// Period data keyed by the pair (internal asset ID, AfA variant number). The variant number is
    /// 0 when a row names no single variant.
    /// </summary>
    private readonly Dictionary<KeyValuePair<ulong, ulong>, List<PeriodenDaten>> _periodenDaten = new Dictionary<KeyValuePair<ulong, ulong>, List<PeriodenDaten>>();

    /// <summary>
    /// Movements keyed by internal asset ID and variant, with a null variant stored as 0 by
    /// GetBewegungenList.
    /// </summary>
    private readonly Dictionary<BewegungenKey, List<Bewegung>> _bewegungen = new Dictionary<BewegungenKey, List<Bewegung>>(new BewegungenKeyComparer());

    /// <summary>
    /// Subsidies keyed like the period data, by the pair of internal ID and variant, with null
    /// mapped to 0.
    /// </summary>
    private readonly Dictionary<KeyValuePair<ulong, ulong>, List<Foerderung>> _foerderungenDict = new Dictionary<KeyValuePair<ulong, ulong>, List<Foerderung>>();

    /// <summary>
    /// Number of source files carrying user data. HandleDoppelteWgNummer computes it lazily on the
    /// first duplicate it sees and then reuses it.
    /// </summary>
    private int? _sourceFileCount;

    /// <summary>
    /// Last internal ID handed out. GetWGStamm increments it before use, so the first asset gets 1
    /// and 0 is never issued by this class.
    /// </summary>
    private ulong _currentUniqueWgId = 0;

    /// <summary>
    /// Target of the optional debug log. It stays null unless the constructor finds the debug
    /// switch enabled.
    /// </summary>
    private String _wirtschaftsgutVerwaltungWriteDebugFilePath = null;

    // Wenn diese Liste gefüllt ist, werden nur die angegebenen WGs importiert
    public WgNummernListe<bool> WgImportSelection { get; set; }

    /// <summary>
    /// Assets whose WG_NUMMER text began with "0" after trimming. KorrigiereAnlNummernMit0 uses
    /// them before writing to staging, because "0815" and "815" form different keys but can parse
    /// to the same number.
    /// </summary>
    private List<WirtschaftsgutStamm> _wgNummernStartenMit0List = new List<WirtschaftsgutStamm>();

    /// <summary>
    /// Only turns on debug logging. The switch is read from section ANL, key ImportToolDebugLog of
    /// an ini file in the user's roaming application data folder. A missing file or key, or a value
    /// of 0, leaves logging off.
    /// </summary>
    public WirtschaftsgutVerwaltung ()
    {
      String debugGrundeinstellungenPfad = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DORRINEX", "Todebug.ini");
      if (File.Exists(debugGrundeinstellungenPfad))
      {
        var iniFile = new IniFile(debugGrundeinstellungenPfad);
        int isDebug = iniFile.ReadIniInt32("ANL", "ImportToolDebugLog", 0);

        if (isDebug != 0)
        {
          // The log file sits in the module's profile location. WriteDataToVistaDB appends one
          // summary line to it per call.
          _wirtschaftsgutVerwaltungWriteDebugFilePath = ProfileHelper.GetProfileLocation(new ProfileContext(ProfileType.Register, ModuleNumber.Anlagen, 0, "ImportToolDebugLog"));
          _wirtschaftsgutVerwaltungWriteDebugFilePath += "/importtooldebug.log";
        }
      }
    }

    /// <summary>
    /// Builds the lookup key for a row from the client ID, the asset ID, the account, the asset
    /// number, the additional number and a single AfA variant. Columns that are absent or
    /// unparsable simply leave their part of the key unset.
    /// </summary>
    private ExternalWGKey GetRowKey (Configuration.DataRow row)
    {
      var key = new ExternalWGKey();

      if (row.GetValue(out ulong mdtID, "MDT_ID"))
      {
        key.MdtId = mdtID;
      }

      if (row.GetValue(out ulong wgId, "WG_ID"))
      {
        key.WgId = wgId;
      }
      else
      {
        // WG_ID exists but did not parse as ulong. The method returns an empty key; GetWGStamm
        // maps that to null, so every reader skips such a row instead of filing it under a key
        // without an ID.
        var val = row.GetValue("WG_ID", 0ul);
        if (val != null && !string.IsNullOrEmpty(val.ToString()))
        {
          // Wert gesetzt, aber nicht korrekt
          return new ExternalWGKey();
        }
      }

      // sonderlocke "wechselnde wg_nummern in einer datei"...
      if (IndividualSoftwareHacksBase.Instance.HatWechselndeWgNummern())
      {
        // With changing asset numbers, account and number join the key only if no WG_ID was read,
        // or if mixing ID and number is allowed. Otherwise the key rests on WG_ID alone, so a row
        // whose number changed still reaches the same asset.
        if ((key.WgId == null) || (IndividualSoftwareHacksBase.Instance.CanMixWgIdAndNummer()))
        {
          if (row.GetValue(out ulong fibuKonto, "WG_FIBUKONTO"))
          {
            key.FibuKonto = fibuKonto;
          }

          if (row.GetValue(out String anlagenNummer, "WG_NUMMER"))
          {
            // Trimmed so that padded and unpadded numbers give the same key. Leading zeros are
            // kept and are handled later through _wgNummernStartenMit0List.
            key.WgNummer = anlagenNummer.Trim();
          }
        }
      }
      else
      {
        if (row.GetValue(out ulong fibuKonto, "WG_FIBUKONTO"))
        {
          key.FibuKonto = fibuKonto;
        }

        if (row.GetValue(out String anlagenNummer, "WG_NUMMER"))
        {
          key.WgNummer = anlagenNummer.Trim();
        }
      }

      if (row.GetValue(out ulong zusatzNummer, "WG_ZUSATZNUMMER"))
      {
        key.WgZusatznummer = zusatzNummer;
      }

      // ggf. AfA-Variante berücksichtigen
      IList<ulong> varList = row.GetAfAVarianten();
      // The variant joins the key only when the row names exactly one. A row carrying several
      // variant columns yields a variant-less key, so all its variants hang on one master record.
      if (varList.Count == 1)
      {
        key.ExterneAfAVariante = varList[0];
      }

      return key;
    }

    /// <summary>
    /// Get-or-create: the method never returns null. A lookup alone already adds an empty list, and
    /// that list counts in _periodenDaten.Count when WriteDataToVistaDB sizes its progress.
    /// </summary>
    public List<PeriodenDaten> GetPeriodenDatenList (ulong uniqueID, ulong afaVar)
    {
      List<PeriodenDaten> periodenDatenList;

      var key = new KeyValuePair<ulong, ulong>(uniqueID, afaVar);
      if (!_periodenDaten.TryGetValue(key, out periodenDatenList))
      {
        periodenDatenList = new List<PeriodenDaten>();
        _periodenDaten.Add (key, periodenDatenList);
      }

      return periodenDatenList;
    }

    /// <summary>
    /// Picks the period record valid at a date for one asset and variant. Dated records are
    /// searched by range, undated records only resolve when exactly one exists, and the method
    /// returns null when nothing fits.
    /// </summary>
    public PeriodenDaten FindPeriodenDaten (ulong uniqueWgId, ulong afaVar, DateTime datum)
    {
      var periodenDatenList = GetPeriodenDatenList(uniqueWgId, afaVar);

      PeriodenDaten periodenDaten = null;

      // If at least one record has both bounds set, the method takes the first record whose
      // inclusive range contains datum. A missing bound counts as the default DateTime, the
      // earliest possible value, so a record missing its begin only needs its end to reach datum.
      if (periodenDatenList.Any(daten => (daten.PeriodenBeginn != null) && (daten.PeriodenEnde != null)))
      {
        periodenDaten = periodenDatenList.FirstOrDefault(daten => (((daten.PeriodenBeginn ?? new DateTime()) <= datum) && ((daten.PeriodenEnde ?? new DateTime()) >= datum)));
      }
      else if (periodenDatenList.Any(daten => daten.WirtschaftsJahrID != 0))
      {
        // Wann ist das?
        throw new NotImplementedException("Periodendaten nach WJ-ID suchen");
      }
      else if (periodenDatenList.Count == 1)
      {
        // Without dates or fiscal-year IDs, one record is taken to cover every date. With zero
        // records, or two or more undated ones, the result stays null.
        periodenDaten = periodenDatenList[0];
      }

      return periodenDaten;
    }

    /// <summary>
    /// Resolves a key to its master record and creates one on first sight. Creating means taking
    /// the next ID and registering the new record under the key and under the ID. An empty key
    /// gives null with newStamm false, which every caller treats as "skip this row".
    /// </summary>
    private WirtschaftsgutStamm GetWGStamm (ExternalWGKey rowKey, out Boolean newStamm)
    {
      newStamm = false;

      WirtschaftsgutStamm wirtschaftsgutStamm = null;

      if (!rowKey.IsEmpty())
      {
        if (!_wgDict.TryGetValue(rowKey, out wirtschaftsgutStamm))
        {
          _currentUniqueWgId++;

          wirtschaftsgutStamm = new WirtschaftsgutStamm(_currentUniqueWgId);
          _wgDict.Add(rowKey, wirtschaftsgutStamm);
          _wgDictByUniqueID.Add (_currentUniqueWgId, wirtschaftsgutStamm);

          newStamm = true;
        }
      }

      return wirtschaftsgutStamm;
    }

    private WirtschaftsgutStamm GetWGStammByUniqueWgId(ulong uniqueWgId)
    {
      WirtschaftsgutStamm wirtschaftsgutStamm = null;
      _wgDictByUniqueID.TryGetValue(uniqueWgId, out wirtschaftsgutStamm);
      return wirtschaftsgutStamm;
    }

    /// <summary>
    /// Linear scan over all masters for a matching external ID. It returns the first match in
    /// dictionary order and null if no master has that ID. Masters with no external ID are ignored.
    /// </summary>
    public WirtschaftsgutStamm FindWirtschaftsgutStamm(ulong externalWgId)
    {
      foreach (var wgStamm in _wgDictByUniqueID.Values)
      {
        if (wgStamm.ExternalWGId != null)
        {
          if (wgStamm.ExternalWGId.Value == externalWgId)
          {
            return wgStamm;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Rebuilds the key under which the counter asset of a transfer-out would have been read. It
    /// keeps the client and variant of the outgoing asset but uses the movement's target account.
    /// The number is the movement's target number when that is set and non-zero, otherwise the
    /// outgoing asset's own number.
    /// </summary>
    public WirtschaftsgutStamm FindGegenWgStamm (WirtschaftsgutStamm abgangsWg, Bewegung umbuchungAb)
    {
      var key = new ExternalWGKey
      {
        MdtId = abgangsWg.MandantID,
        ExterneAfAVariante = abgangsWg.Variante == null ? (ulong?)null : (ulong)abgangsWg.Variante,
        FibuKonto = umbuchungAb.UmbuchKonto
      };

      if (umbuchungAb.UmbuchAnlagennummer != null && umbuchungAb.UmbuchAnlagennummer != 0)
      {
        // The number goes into the key as its plain decimal text, so it only finds assets whose
        // trimmed WG_NUMMER text was written the same way.
        key.WgNummer = umbuchungAb.UmbuchAnlagennummer.ToString();
      }
      else
      {
        key.WgNummer = abgangsWg.Nummer.GetValueOrDefault().ToString();
      }

      key.WgZusatznummer = abgangsWg.ZusatzNummer;

      WirtschaftsgutStamm gegenWg = null;
      _wgDict.TryGetValue(key, out gegenWg);
      return gegenWg;
    }

    public List<VariantenDaten> GetVariantenDatenList (ulong uniqueWgId)
    {
      List<VariantenDaten> variantenDatenList = null;

      if (!_variantenDaten.TryGetValue(uniqueWgId, out variantenDatenList))
      {
        variantenDatenList = new List<VariantenDaten>();
        _variantenDaten.Add (uniqueWgId, variantenDatenList);
      }

      return variantenDatenList;
    }

    /// <summary>
    /// Returns the first entry whose Id (null read as 0) equals afaVarId. A null afaVarId matches
    /// nothing, because comparing a value with a null nullable yields false.
    /// </summary>
    public VariantenDaten FindVariantenDaten (ulong uniqueWgId, ulong? afaVarId)
    {
      return GetVariantenDatenList(uniqueWgId).FirstOrDefault(daten => daten.Id.GetValueOrDefault() == afaVarId);
    }

    /// <summary>
    /// Exposes the live dictionary, not a copy. Changes made through it affect this instance
    /// directly.
    /// </summary>
    internal Dictionary<ulong, List<VariantenDaten>> VariantenDatenDict
    {
      get { return _variantenDaten; }
    }

    /// <summary>
    /// Also live: DoAdditionalNumberAssignment and the conversion methods iterate and mutate the
    /// records behind it.
    /// </summary>
    internal Dictionary<ulong, WirtschaftsgutStamm> WgDictByUniqueID
    {
      get { return _wgDictByUniqueID; }
    }

    /// <summary>
    /// Finds the variant data that belongs to a configured variant. An entry matches when its Id
    /// equals the configured external ID. A non-null Nummer that differs from that ID cancels the
    /// match, so Id 2 with Nummer 3 does not match external ID 2, and an entry with a null Id never
    /// matches.
    /// </summary>
    private VariantenDaten GetVariantenDaten (ulong uniqueWgId, Configuration.ConfigAfAVariante configVariante)
    {
      VariantenDaten varFound = null;
      List<VariantenDaten> variantenDatenList = GetVariantenDatenList(uniqueWgId);
      if (variantenDatenList != null)
      {
        varFound = variantenDatenList.Find(delegate (VariantenDaten varDatIter)
        {
          bool isSame = false;
          if (varDatIter.Id != null)
          {
            if (varDatIter.Id == configVariante.ExternalID)
            {
              isSame = true;
            }
          }
          if (varDatIter.Nummer != null)
          {
            if (varDatIter.Nummer.Value != configVariante.ExternalID)
            {
              isSame = false;
            }
          }
          return isSame;
        });
      }
      return varFound;
    }

    /// <summary>
    /// Reports a repeated asset number when IndividualSoftwareHacksBase allows duplicates. It reads
    /// the row into a throw-away record with the same ID and compares it with the existing asset,
    /// and it only writes to the error trace. The caller merges the row afterwards.
    /// </summary>
    private void HandleDoppelteWgNummer(Configuration.DataRow row, WirtschaftsgutStamm asset, Configuration.ImportConfigurationBase configuration)
    {
      if (IndividualSoftwareHacksBase.Instance.SindDoppelteWgNummernMoeglich())
      {
        WirtschaftsgutStamm asset2 = new WirtschaftsgutStamm(asset.UniqueID);
        asset2.ReadDataRow(row, 0, VistaDBObject.DataSource.ExternalData);

        bool unterschiedlich = false;
        // A difference only counts when both sides have a description, or both have an acquisition
        // date. An empty value on either side is never a conflict.
        if (!String.IsNullOrEmpty(asset2.Bezeichnung) && !String.IsNullOrEmpty(asset.Bezeichnung))
        {
          if (!asset2.Bezeichnung.Equals(asset.Bezeichnung))
          {
            unterschiedlich = true;
          }
        }
        if (asset2.AnschaffungsDatum != null && asset.AnschaffungsDatum != null)
        {
          if (asset2.AnschaffungsDatum != asset.AnschaffungsDatum)
          {
            unterschiedlich = true;
          }
        }

        bool istDoppelteWgNummer = true;
        if (!unterschiedlich)
        {
          // ist eine Quelldatei und keine der beiden Bestandsdateien im Original? 
          // Bestandsdaten enthalten immer AfA-Feld, Original-Quelldatei nur wenn eine AfA-Variante vorhanden ist

          if (!_sourceFileCount.HasValue)
          {
            // Computed once per instance: the number of source files with user data.
            _sourceFileCount = configuration.SourceFileList.Count(iter => iter.HasUserData);
          }

          // Same description and date, a single source file, and no AfA variant column in the row:
          // the row is a real repeat of the asset number rather than a second variant. The short
          // message without details is reported.
          if (_sourceFileCount == 1)
          {
            if (!row.Columns.Exists(col => col.DorrinexID.Equals("AFAVAR_NUMMER") || col.DorrinexID.Equals("AFAVAR_ID")))
            {
              istDoppelteWgNummer = false;
              unterschiedlich = true;
            }
          }
        }

        if (unterschiedlich)
        {
          // Identifies the asset as account-number/additional number, with missing parts written
          // as 0, for example "4800-12/0". The detailed variant adds both descriptions and
          // acquisition dates.
          String fehlermeldung = String.Format("Die Wirtschaftsgutnummer {0}-{1}/{2} ist mehrfach vorhanden", asset.FibuKonto ?? 0, asset.Nummer, asset.ZusatzNummer ?? 0);

          if (istDoppelteWgNummer)
          {
            fehlermeldung += String.Format(": {0} ({1}) und {2} ({3})", asset.Bezeichnung, (asset.AnschaffungsDatum ?? new DateTime()).ToString("dd.MM.yyyy"), asset2.Bezeichnung, (asset2.AnschaffungsDatum ?? new DateTime()).ToString("dd.MM.yyyy"));
          }
          TraceHelper.AddError(fehlermeldung);
        }
      }
    }

    /// <summary>
    /// First reading stage: creates or completes master records from asset rows, advancing progress
    /// once per row. A row for a known key does not overwrite the record; only the values present
    /// in that row are merged in. The method always returns true.
    /// </summary>
    public bool ReadAssetFile(List<Configuration.DataRow> rows, VistaDBConnection connection, WirtschaftsjahrVerwaltung wjVerwaltung, IProgress progress, Configuration.ImportConfigurationBase configuration)
    {
      progress.SetMax(rows.Count);

      foreach (Configuration.DataRow row in rows)
      {
        progress.Counter();

        // Wenn alle Werte leer sind, überspringen
        bool isEmpty = true;
        foreach (KeyValuePair<IColumn, object> elem in row)
        {
          if (elem.Value != "")
          {
            isEmpty = false;
            break;
          }
        }
        // Rows judged empty create no record and do not advance the internal ID counter.
        if (isEmpty)
        {
          continue;
        }

        ExternalWGKey wgKey = GetRowKey(row);
        // 0 stands for "no single variant" and is the number later used to file data of
        // variant-less rows.
        ulong afaVar = 0ul;
        IList<ulong> varList = row.GetAfAVarianten();
        if (varList.Count == 1)
        {
          afaVar = varList[0];
        }

        Boolean neuerStamm = false;
        WirtschaftsgutStamm asset = GetWGStamm(wgKey, out neuerStamm);

        if (asset != null)
        {
          if (neuerStamm)
          {
            // das erste mal, nur eine AfA-Variante möglich
            asset.ReadDataRow(row, afaVar, VistaDBObject.DataSource.ExternalData);
          }
          else
          {
            // AfAVar aus dem WG-Stamm, der bereits existiert
            afaVar = (ulong)asset.Variante.Value;

            // neuen Stamm nur mit Daten der aktuellen Zeile füllen
            WirtschaftsgutStamm assetread = new WirtschaftsgutStamm(asset.UniqueID);
            // The row goes into a fresh record primed with the existing record's read state and is
            // merged afterwards. The duplicate check in between therefore still sees the record as
            // it was before this row.
            assetread.InitializeReadState(asset);
            assetread.ReadDataRow(row, afaVar, VistaDBObject.DataSource.ExternalData);

            HandleDoppelteWgNummer(row, asset, configuration);

            // danach mit dem schon vorhandenen Stamm mergen
            asset.MergeFromDbObject(assetread);
          }

          // prüfen, ob Nummer mit 0 beginnt, damit ggf. am Ende entsprechend korrigiert werden kann
          if (row.GetValue(out String wgNummer, "WG_NUMMER"))
          {
            // "0815" qualifies, "815" does not. Each asset is listed at most once, however many
            // rows mention it.
            if (wgNummer.Trim().StartsWith("0"))
            {
              if (!_wgNummernStartenMit0List.Contains(asset))
              {
                _wgNummernStartenMit0List.Add(asset);
              }
            }
          }
        }
      }

      return true;
    }

    // #6202 AfA-Varianten immer auslesen, auch leere Varianten
    public bool ReadVariantenDaten (List<Configuration.DataRow> rows, VistaDBConnection connection, IProgress progress)
    {
      bool bRetval = true;

      progress.SetMax(rows.Count + 1);

      IList<ulong> varList = null;

      foreach (Configuration.DataRow row in rows)
      {
        varList = row.GetAfAVarianten();

        ExternalWGKey wgKey = GetRowKey(row);

        Boolean neuerStamm = false;
        WirtschaftsgutStamm asset = GetWGStamm(wgKey, out neuerStamm);

        if (asset != null)
        {
          // nur eine Variante pro Gut ohne AfA-Spalte möglich
          List<VariantenDaten> variantenDatenList = GetVariantenDatenList(asset.UniqueID);
          if (variantenDatenList != null)
          {
            // Without an AfA column, the row's values go to the variant number of the asset's sole
            // existing entry. If the asset has no entry, or several, or that entry has no Nummer,
            // they go to variant 0.
            if (varList.Count == 0)
            {
              // keine AfA-Spalte vorhanden
              if (variantenDatenList.Count == 1)
              {
                VariantenDaten varDat = variantenDatenList[0];
                if (varDat.Nummer != null)
                {
                  varList.Add(varDat.Nummer.Value);
                }
              }

              if (varList.Count == 0)
              {
                varList.Add(0);
              }
            }

            // One entry per variant named by the row, each read from the same row for its own
            // variant number.
            foreach (ulong varNr in varList)
            {
              VariantenDaten newVarDat = new VariantenDaten(asset.UniqueID);
              newVarDat.ReadDataRow(row, varNr, VistaDBObject.DataSource.ExternalData);

              VariantenDaten varFound = variantenDatenList.Find(delegate (VariantenDaten varDatIter)
              {
                return ((varDatIter.Id == newVarDat.Id && varDatIter.Nummer == newVarDat.Nummer));
              });
              if (varFound != null)
              {
                varFound.MergeFromDbObject(newVarDat);
              }
              else
              {
                variantenDatenList.Add(newVarDat);
              }
            }
          }
        }
      }

      return bRetval;

    }

    /// <summary>
    /// Collects period values per asset and variant, merging rows that describe the same period. It
    /// returns true once at least one period record has been merged or added, and false when no row
    /// resolved to an asset.
    /// </summary>
    public bool ReadValues(List<Configuration.DataRow> rows, VistaDBConnection connection, WirtschaftsjahrVerwaltung wjVerwaltung, IProgress progress)
    {
      bool bRetval = false;

      progress.SetMax(rows.Count + 1);

      IList<ulong> varList = null;

      foreach (Configuration.DataRow row in rows)
      {
        progress.Counter();

        varList = row.GetAfAVarianten();

        ExternalWGKey wgKey = GetRowKey(row);

        Boolean neuerStamm = false;
        WirtschaftsgutStamm asset = GetWGStamm(wgKey, out neuerStamm);

        if (asset != null)
        {
          // man kann ohne AfA-Spalte theoretisch auch nicht AfAFeld-abhängige Werte importieren, allerdings geht man dabei aus einem irrtum hervor.
          // bspw. nur ein BW-Beginnwert und 2 Varianten => dann(!!!) wird man nicht AfAVar abhängig sein.
          if (varList.Count == 0)
          {
            // Variant-less rows are filed as variant 0, the same number that GetPeriodenDatenList
            // callers such as SaveToDta use.
            varList.Add(0);
          }

          foreach (ulong varNr in varList)
          {
            PeriodenDaten newPerDatum = new PeriodenDaten(asset.UniqueID);
            newPerDatum.ReadDataRow(row, varNr, VistaDBObject.DataSource.ExternalData);

            List<PeriodenDaten> periodenDatenList = GetPeriodenDatenList(asset.UniqueID, varNr);
            if (periodenDatenList != null)
            {
              PeriodenDaten perDatFound = periodenDatenList.Find(delegate (PeriodenDaten perDatIter)
              {
                bool isSame = false;
                // When both records carry a fiscal-year ID, equal IDs mean the same period. If
                // both also have a begin date, the year and month must agree as well, so two
                // begins in the same month but on different days still count as one period.
                if (newPerDatum.WirtschaftsJahrID != 0 && perDatIter.WirtschaftsJahrID != 0)
                {
                  if (perDatIter.WirtschaftsJahrID == newPerDatum.WirtschaftsJahrID)
                  {
                    isSame = true;
                    if (perDatIter.PeriodenBeginn != null && newPerDatum.PeriodenBeginn != null)
                    {
                      isSame = false;
                      if (perDatIter.PeriodenBeginn.Value.Year == newPerDatum.PeriodenBeginn.Value.Year)
                      {
                        if (perDatIter.PeriodenBeginn.Value.Month == newPerDatum.PeriodenBeginn.Value.Month)
                        {
                          isSame = true;
                        }
                      }
                    }
                  }
                }
                else if (newPerDatum.WirtschaftsJahrID == 0 && perDatIter.WirtschaftsJahrID == 0)
                {
                  isSame = true;

                  if (newPerDatum.PeriodenBeginn != null)
                  {
                    if (perDatIter.PeriodenBeginn != null)
                    {
                      isSame = (newPerDatum.PeriodenBeginn == perDatIter.PeriodenBeginn);
                    }
                  }

                  if (newPerDatum.PeriodenEnde != null)
                  {
                    if (perDatIter.PeriodenEnde != null)
                    {
                      isSame = (newPerDatum.PeriodenEnde == perDatIter.PeriodenEnde);
                    }
                  }
                }

                if (isSame)
                {
                  // Even matching periods stay separate when their variants differ.
                  if (perDatIter.Variante != newPerDatum.Variante)
                  {
                    isSame = false;
                  }
                }
                return isSame;
              });

              if (perDatFound != null)
              {
                perDatFound.MergeFromDbObject(newPerDatum);
              }
              else
              {
                periodenDatenList.Add(newPerDatum);
              }

              bRetval = true;
            }
          }
        }
      }

      return bRetval;
    }

    /// <summary>
    /// Adds a movement to its list, or merges it into an equal one already there. Movements with no
    /// posting key and an external ID are equal when their external ID and date agree. Movements
    /// under the five listed keys are equal when they have a positive external ID and their key and
    /// date also agree. Everything else is always appended.
    /// </summary>
    private void AddBewegungToList(Bewegung bewegung, List<Bewegung> bewegungList)
    {
      Bewegung bewegungExisting = null;

      // The date is part of the match because one disposal can carry two reversals with the same
      // external ID: the disposal reversal and the split depreciation shown as a reversal.
      if (bewegung.BuSchl == null)
      {
        // #15956 Storno benötigt sowohl die externe ID als auch das Datum, da bei einem Abgang zwei Stornos vorhanden sein können (Abgangs-Storno
        // sowie gesplittete Abschreibungen, welche als Storno dargestellt werden müssen).
        if (bewegung.ExterneID != null)
        {
          bewegungExisting = bewegungList.FirstOrDefault(bewIter => (bewIter.ExterneID == bewegung.ExterneID) && (bewIter.Datum == bewegung.Datum));
        }
      }

      if (bewegung.BuSchl == "BUSCHL_IAB" || bewegung.BuSchl == "BUSCHL_INDIVAKHKABZUG" || bewegung.BuSchl == "BUSCHL_STILLERESERVEN" || bewegung.BuSchl == "BUSCHL_ZUSCHUSS" || bewegung.BuSchl == "BUSCHL_FOERDERUNG")
      {
        // ExterneId vorhanden => ok für Import
        if (bewegung.ExterneID != null)
        {
          if (bewegung.ExterneID.Value > 0)
          {
            bewegungExisting = bewegungList.FirstOrDefault(bewIter => (bewIter.ExterneID == bewegung.ExterneID) && (bewIter.BuSchl == bewegung.BuSchl) && (bewIter.Datum == bewegung.Datum));
          }
        }
      }

      if (bewegungExisting != null)
      {
        bewegungExisting.MergeFromDbObject(bewegung);
      }
      else
      {
        bewegungList.Add(bewegung);
      }
    }

    public List<Bewegung> GetBewegungenList (ulong uniqueWgID, ulong? variante)
    {
      List<Bewegung> bewegungList = null;

      // A null variant and variant 0 share one list.
      var key = new BewegungenKey(uniqueWgID, variante == null ? 0ul : variante.Value);
      if (!_bewegungen.TryGetValue(key, out bewegungList))
      {
        bewegungList = new List<Bewegung>();
        _bewegungen.Add(key, bewegungList);
      }

      return bewegungList;
    }

    public List<Foerderung> GetFoerderungenList (ulong uniqueWgID, ulong? variante)
    {
      List<Foerderung> foerderungList = null;
      var kv = new KeyValuePair<ulong, ulong>(uniqueWgID, variante == null ? 0ul : variante.Value);
      if (!_foerderungenDict.TryGetValue(kv, out foerderungList))
      {
        foerderungList = new List<Foerderung>();
        _foerderungenDict.Add(kv, foerderungList);
      }

      return foerderungList;
    }

    /// <summary>
    /// Files movements per asset and variant. A variant-less row is read for variant 0 but filed
    /// under the variant the movement itself reports, while a row with variants yields one movement
    /// per named variant. Equal movements are merged by AddBewegungToList.
    /// </summary>
    public void ReadBewegungen(List<Configuration.DataRow> rows, IProgress progress)
    {
      progress.SetMax(rows.Count + 1);

      IList<ulong> varList = null;

      foreach (Configuration.DataRow row in rows)
      {
        varList = row.GetAfAVarianten();

        ExternalWGKey wgKey = GetRowKey(row);

        Boolean neuerStamm = false;
        WirtschaftsgutStamm asset = GetWGStamm(wgKey, out neuerStamm);

        if (asset != null)
        {
          if (varList.Count == 0)
          {
            Bewegung newBewegung = new Bewegung(asset.UniqueID);
            newBewegung.ReadDataRow(row, 0, VistaDBObject.DataSource.ExternalData);

            List<Bewegung> bewList = GetBewegungenList(asset.UniqueID, newBewegung.VarianteID);

            AddBewegungToList(newBewegung, bewList);
          }
          else
          {
            foreach (ulong varNr in varList)
            {
              Bewegung newBewegung = new Bewegung(asset.UniqueID);
              newBewegung.ReadDataRow(row, varNr, VistaDBObject.DataSource.ExternalData);

              List<Bewegung> bewList = GetBewegungenList(asset.UniqueID, varNr);

              AddBewegungToList(newBewegung, bewList);
            }
          }
        }
      }
    }

    /// <summary>
    /// Files subsidies per asset and variant. Variant-less rows follow the same fallback as
    /// ReadVariantenDaten: the sole existing variant's Nummer, else 0. Every row adds a new subsidy
    /// for each variant; nothing is merged.
    /// </summary>
    public void ReadFoerderungen(List<Configuration.DataRow> rows, IProgress progress)
    {
      progress.SetMax(rows.Count + 1);

      foreach (Configuration.DataRow row in rows)
      {
        progress.Counter();

        ExternalWGKey wgKey = GetRowKey(row);

        var varList = row.GetAfAVarianten();
        Boolean neuerStamm = false;
        WirtschaftsgutStamm asset = GetWGStamm(wgKey, out neuerStamm);

        if (asset != null)
        {
          if (varList.Count == 0)
          {
            var varDatenList = GetVariantenDatenList(asset.UniqueID);
            if (varDatenList != null && varDatenList.Count == 1)
            {
              VariantenDaten varDat = varDatenList[0];
              if (varDat.Nummer != null)
              {
                varList.Add(varDat.Nummer.Value);
              }
            }

            if (varList.Count == 0)
            {
              varList.Add(0);
            }
          }

          foreach (ulong iter in varList)
          {
            // The variant number is narrowed to uint before it is used as the list key and the
            // read variant.
            uint var = (uint)iter;
            List<Foerderung> foerderungenList = GetFoerderungenList(asset.UniqueID, var);

            Foerderung newFoerderung = new Foerderung();
            newFoerderung.ReadDataRow(row, var, VistaDBObject.DataSource.ExternalData);
            foerderungenList.Add(newFoerderung);
          }
        }
      }
    }

    /// <summary>
    /// Shortens an account number when the default account length exceeds the fiscal year's length,
    /// by dropping the surplus trailing digits. With default 6, year length 4 and account 480000,
    /// the factor is 0.01 and the result is 4800. The number is returned unchanged when there is no
    /// year, no length, or no surplus.
    /// </summary>
    private ulong GetCorrectFibuKonto(ulong originalFibuKonto, int defaultLengthSachkonten, Wirtschaftsjahr wj)
    {
      var fibuKonto = originalFibuKonto;

      if (wj != null)
      {
        if (wj.LaengeSachkonten != null)
        {
          int laenge = defaultLengthSachkonten; // wird als letzter Rettungsanker neu berechnet, danach kann keine Warnung gesetzt werden, falls bspw. 4000 als 6 Stellen existiert

          if (laenge > (int)wj.LaengeSachkonten)
          {
            var fac = 1.0 / Math.Pow(10, laenge - (int)wj.LaengeSachkonten.Value);
            fibuKonto = (ulong)(fibuKonto * fac);
            // A result of 0 means the number had fewer digits than were dropped, for example 12
            // with factor 0.01. The original is kept and a warning is logged.
            if (fibuKonto <= 0)
            {
              fibuKonto = originalFibuKonto;
              TraceHelper.AddWarning("WirtschaftsgutVerwaltung.GetCorrectFibuKonto: " + originalFibuKonto + " konnte nicht konvertiert werden");
            }
          }
        }
      }

      return fibuKonto;
    }

    /// <summary>
    /// An asset whose number was written with a leading zero can collide with another asset after
    /// parsing. When its account, number and additional number occur more than once among the keyed
    /// masters, it gets the highest additional number in that group plus 1. Two assets 4800-815/0
    /// make the leading-zero one 4800-815/1.
    /// </summary>
    private void KorrigiereAnlNummernMit0()
    {
      if (_wgNummernStartenMit0List.Count > 0)
      {
        foreach (var wgStamm in _wgNummernStartenMit0List)
        {
          IEnumerable<WirtschaftsgutStamm> list = _wgDict.Values.Where(iter => wgStamm.FibuKonto == iter.FibuKonto && wgStamm.Nummer == iter.Nummer && wgStamm.ZusatzNummer == iter.ZusatzNummer);
          if (list.Count() > 1)
          {
            ulong maxZusatzNr = list.OrderBy(iter => iter.ZusatzNummer).Last().ZusatzNummer.GetValueOrDefault() + 1;
            wgStamm.ZusatzNummer = maxZusatzNr;
          }
        }
      }
    }
    /// <summary>
    /// Shortens every stored account to the account length of the fiscal years, but only when the
    /// current client has fiscal years and a default length is configured. Masters use the last
    /// year in the list. Period data uses the year found by fiscal-year ID, else by begin date. A
    /// transfer's target account uses the year containing the movement date.
    /// </summary>
    private void CorrectFibuKonten (VistaDBConverter converter)
    {
      List<Wirtschaftsjahr> wjList = converter.WirtschaftsjahrVerwaltung.GetWirtschaftsjahreCurrentMandant();

      if (wjList != null && wjList.Count > 0)
      {
        var wj = wjList.Last();

        int? defaultLengthSachkonten = IndividualSoftwareHacksBase.Instance.GetDefaultLaengeSachkonten();

        if (defaultLengthSachkonten != null)
        {
          foreach (WirtschaftsgutStamm wg in _wgDict.Values)
          {
            if (wg.FibuKonto != null)
            {
              wg.FibuKonto = GetCorrectFibuKonto(wg.FibuKonto.GetValueOrDefault(), defaultLengthSachkonten.Value, wj);
              // Original values are overwritten with the shortened account, so
              // UnDoAccountConversion later restores to this form and not to the raw imported
              // number.
              wg.OriginalFibuKonto = wg.FibuKonto;
            }
          }

          foreach (List<PeriodenDaten> pdList in _periodenDaten.Values)
          {
            foreach (PeriodenDaten daten in pdList)
            {
              // Requires ExterneMandantId to be set whenever period data exists.
              var wj2 = converter.WirtschaftsjahrVerwaltung.FindWirtschaftsjahr(converter.ExterneMandantId.Value, daten.WirtschaftsJahrID);
              if (wj2 == null)
              {
                wj2 = converter.WirtschaftsjahrVerwaltung.FindWirtschaftsjahr(converter.ExterneMandantId.Value, daten.PeriodenBeginn.GetValueOrDefault());
              }

              if (wj2 != null)
              {
                if (daten.FibuKonto != null)
                {
                  daten.FibuKonto = GetCorrectFibuKonto(daten.FibuKonto.Value, defaultLengthSachkonten.Value, wj2);
                  daten.OriginalFibuKonto = daten.FibuKonto;
                }

                if (daten.Lieferant != null)
                {
                  daten.Lieferant = GetCorrectFibuKonto(daten.Lieferant.Value, defaultLengthSachkonten.Value, wj2);
                }
              }
            }
          }

          foreach (List<Bewegung> bewList in _bewegungen.Values)
          {
            foreach (Bewegung bew in bewList)
            {
              // Gegenkonto korrigieren
              // Zur internen Bestimmung des WJ wird jeweils nur das Jahr des Bewegungsdatums herangezogen
              // #3685 Bewegungsdatum kann null sein, wenn Sie das BuKreisbzw.NutzerBuKz-Feld importieren, die Datum-Spalte aber vergessen haben
              if (bew.Datum != null)
              {
                if (bew.UmbuchKonto != null)
                {
                  var wj2 = converter.WirtschaftsjahrVerwaltung.FindWirtschaftsjahr(converter.ExterneMandantId.Value, bew.Datum.Value);
                  if (wj2 != null)
                  {
                    bew.UmbuchKonto = GetCorrectFibuKonto(bew.UmbuchKonto.Value, defaultLengthSachkonten.Value, wj2);
                    bew.OriginalUmbuchKonto = bew.UmbuchKonto;
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Drops masters lacking an account or a number from both maps. The ToList copies make removal
    /// during iteration possible. Variant, period, movement and subsidy data of the removed assets
    /// stay in their own dictionaries.
    /// </summary>
    public void RemoveEmptyWgStammItems()
    {
      // remove empty data in wgstamm
      foreach (KeyValuePair<ExternalWGKey, WirtschaftsgutStamm> item in _wgDict.Where(iter => !iter.Value.FibuKonto.HasValue || !iter.Value.Nummer.HasValue).ToList())
      {
        _wgDict.Remove (item.Key);
      }

      foreach (KeyValuePair<ulong, WirtschaftsgutStamm> item in _wgDictByUniqueID.Where(iter => !iter.Value.FibuKonto.HasValue || !iter.Value.Nummer.HasValue).ToList())
      {
        _wgDictByUniqueID.Remove(item.Key);
      }
    }

    /// <summary>
    /// Prepares the collected data and writes it to staging in a fixed order, and always returns
    /// true. The leading-zero fix runs first, while accounts are still unshortened. The account
    /// correction runs before the virtual transfers are completed, so the asset account and the
    /// target account are compared in the same shortened form.
    /// </summary>
    public bool WriteDataToVistaDB (VistaDBConverter converter, IProgress progress)
    {
      // Progress counts one step per master, one per list of each kind, and one final step, not
      // one per written record.
      int dataCount = _wgDict.Count + _variantenDaten.Count + _periodenDaten.Count + _bewegungen.Count + _foerderungenDict.Count + 1;
      if (_wirtschaftsgutVerwaltungWriteDebugFilePath != null)
      {
        using (var writer = new StreamWriter(_wirtschaftsgutVerwaltungWriteDebugFilePath, true))
        {
          writer.WriteLine("Schreibe " + _wgDict.Count.ToString() + " Wirtschaftsgüter, " + _variantenDaten.Count.ToString() + " Daten abhängig von einer AfA-Variante, " + _periodenDaten.Count.ToString() + " Perioden-Daten und " + _bewegungen.Count.ToString() + " + 1 Bewegungen in die Vista-DB.");
        }
      }

      progress.SetCaption("Schreibe Daten...");
      progress.SetMax(dataCount);

      KorrigiereAnlNummernMit0();
      CorrectFibuKonten(converter);

      CompleteVirtuellesUmbuchungsWg();

      // All writes share the transaction of one helper, which closes the connection when the block
      // ends.
      using (var conn = new VistaDBAutoCloseHelper(converter))
      {
        foreach (WirtschaftsgutStamm wgStamm in _wgDict.Values)
        {
          progress.Counter ();

          // Masters without account or number are not written, but their dependent lists below are
          // written regardless.
          if (wgStamm.FibuKonto != null && wgStamm.Nummer != null)
          {
            wgStamm.WriteToVistaDB(conn.GetTransaction());
          }
        }

        foreach (List<VariantenDaten> varList in _variantenDaten.Values)
        {
          progress.Counter();

          foreach (VariantenDaten varDat in varList)
          {
            varDat.WriteToVistaDB(conn.GetTransaction());
          }
        }

        foreach (List<PeriodenDaten> perList in _periodenDaten.Values)
        {
          progress.Counter ();

          foreach (PeriodenDaten perDat in perList)
          {
            perDat.WriteToVistaDB(conn.GetTransaction());
          }
        }

        foreach (List<Bewegung> bewList in _bewegungen.Values)
        {
          progress.Counter ();

          foreach (Bewegung bew in bewList)
          {
            bew.WriteToVistaDB(conn.GetTransaction());
          }
        }

        foreach (List<Foerderung> foerderungsList in _foerderungenDict.Values)
        {
          progress.Counter();

          foreach (Foerderung foer in foerderungsList)
          {
            foer.WriteToVistaDB(conn.GetTransaction());
          }
        }
      }
      progress.Counter ();

      return true;
    }

    /// <summary>
    /// For transfers out to another account that name no target asset, the asset of the same number
    /// on the target account takes over the outgoing asset's data. Its master data, its period data
    /// at the transfer date and its variant data are copied, and its acquisition and AfA start
    /// dates are set to the transfer date. This only happens when IndividualSoftwareHacksBase
    /// reports virtual transfers.
    /// </summary>
    private void CompleteVirtuellesUmbuchungsWg()
    {
      if (IndividualSoftwareHacksBase.Instance.HasVirtuelleUmbuchungen())
      {
        // Selects full and partial transfers out that have a target account but a target number of
        // 0 or none.
        var allVirtuelleUmbuchungenWith0Gegenwg = from list in _bewegungen.Values from bewegung in list where ("BUSCHL_VOLLUMBUCHAB".Equals(bewegung.BuSchl) || "BUSCHL_TEILUMBUCHAB".Equals(bewegung.BuSchl)) && bewegung.UmbuchAnlagennummer.GetValueOrDefault() == 0 && bewegung.UmbuchKonto != null  select bewegung;

        foreach (Bewegung umbuchungAb in allVirtuelleUmbuchungenWith0Gegenwg)
        {
          WirtschaftsgutStamm abgangsWg;
          if (_wgDictByUniqueID.TryGetValue(umbuchungAb.UniqueWGId, out abgangsWg))
          {
            // The outgoing account is the asset's own, replaced by the account of the period valid
            // on the transfer date when that one is set and non-zero. A transfer to the same
            // account needs no counter asset.
            var konto = abgangsWg.FibuKonto.GetValueOrDefault();
            VariantenDaten varDat = FindVariantenDaten(abgangsWg.UniqueID, umbuchungAb.VarianteID);
            var periodenDaten = FindPeriodenDaten(umbuchungAb.UniqueWGId, umbuchungAb.VarianteID.GetValueOrDefault(), umbuchungAb.Datum.GetValueOrDefault());
            if (periodenDaten != null)
            {
              if ((periodenDaten.FibuKonto != null) && (periodenDaten.FibuKonto != 0))
              {
                konto = periodenDaten.FibuKonto.Value;
              }
            }
            if (konto != umbuchungAb.UmbuchKonto.Value)
            {
              // Gegen-WG zum Abgangs-WG (Vista) suchen
              var gegenWgKey = new ExternalWGKey
              {
                MdtId = abgangsWg.MandantID,
                ExterneAfAVariante = (ulong?)abgangsWg.Variante,
                FibuKonto = umbuchungAb.UmbuchKonto,
                WgNummer = abgangsWg.Nummer.GetValueOrDefault().ToString(),
                WgZusatznummer = abgangsWg.ZusatzNummer
              };

              WirtschaftsgutStamm gegenWgStamm;
              if (_wgDict.TryGetValue(gegenWgKey, out gegenWgStamm))
              {
                // FillByDbObject overwrites the external ID too, so it is saved here and restored
                // right after the copy.
                var gegenWgExternalId = gegenWgStamm.ExternalWGId;

                gegenWgStamm.FillByDbObject(abgangsWg, new WirtschaftsgutStamm(gegenWgStamm.UniqueID));

                gegenWgStamm.ExternalWGId = gegenWgExternalId;
                gegenWgStamm.AnschaffungsDatum = umbuchungAb.Datum;

                if (periodenDaten != null)
                {
                  var periodenDatenGegenWg = FindPeriodenDaten(gegenWgStamm.UniqueID, gegenWgStamm.Variante.GetValueOrDefault(), umbuchungAb.Datum.GetValueOrDefault());
                  if (periodenDatenGegenWg != null)
                  {
                    periodenDatenGegenWg.FillByDbObject(periodenDaten, new PeriodenDaten(gegenWgStamm.UniqueID));
                  }
                }

                if (varDat != null)
                {
                  VariantenDaten varDatGegenWg = FindVariantenDaten(gegenWgStamm.UniqueID, umbuchungAb.VarianteID);
                  if (varDatGegenWg != null)
                  {
                    varDatGegenWg.FillByDbObject(varDat, new VariantenDaten(gegenWgStamm.UniqueID));
                    varDatGegenWg.AfABeginnDatum = gegenWgStamm.AnschaffungsDatum;
                  }
                }
              }
            }
          }
          else 
          {
            TraceHelper.AddWarning($"Virtuelle Umbuchungsbewegung, allerdings konnte das Wirtschaftsgut mit der ID {umbuchungAb.UniqueWGId} nicht gefunden werden");
          }
        }
      }
    }

    /// <summary>
    /// Returns the account valid for a movement: the asset's account, replaced by the account of
    /// the matching period record when that one is set. With several period records the first whose
    /// inclusive range contains the movement date is used, with missing bounds read as the default
    /// DateTime. A single record is used whatever its dates.
    /// </summary>
    private ulong GetFibuKonto(WirtschaftsgutStamm wgStamm, Bewegung bewegung)
    {
      var konto = wgStamm.FibuKonto.GetValueOrDefault();

      var key = new KeyValuePair<ulong, ulong>(bewegung.UniqueWGId, bewegung.VarianteID.GetValueOrDefault());

      List<PeriodenDaten> periodenDatenList;
      if (_periodenDaten.TryGetValue(key, out periodenDatenList))
      {
        PeriodenDaten periodenDaten = null;
        if (periodenDatenList.Count > 1)
        {
          periodenDaten = periodenDatenList.FirstOrDefault((PeriodenDaten daten) => (daten.PeriodenBeginn.GetValueOrDefault() <= bewegung.Datum && daten.PeriodenEnde.GetValueOrDefault() >= bewegung.Datum));
        }
        else if (periodenDatenList.Count == 1)
        {
          periodenDaten = periodenDatenList[0];
        }

        if (periodenDaten != null)
        {
          if (periodenDaten.FibuKonto != null)
          {
            konto = periodenDaten.FibuKonto.Value;
          }
        }
      }

      return konto;
    }

    /// <summary>
    /// Appends one asset line, record type "1", to the CSV output. Field order is fixed by
    /// position. Fields not filled from data are written as empty strings or as literal placeholder
    /// texts such as "AfAKorrWj". The carried totals are passed in by SaveToDta.
    /// </summary>
    private void WriteDtaWGSatz(CsvReader reader, WirtschaftsgutStamm wg, VariantenDaten variantenDaten, PeriodenDaten perDat, decimal dSonderAfAAufgelaufen, decimal dIABAufgelaufen, decimal dIndivAKHKAbzugAufgelaufen, decimal dStilleReservenAufgelaufen, decimal dZuschussAufgelaufen)
    {
      CsvLineInfo lineInfo = new CsvLineInfo();
      lineInfo.Add(new CsvFieldInfo("1"));                       //0
      lineInfo.Add(new CsvFieldInfo(wg.Nummer.ToString()));
      lineInfo.Add(new CsvFieldInfo(wg.ZusatzNummer.ToString()));
      lineInfo.Add(new CsvFieldInfo(""));
      lineInfo.Add(new CsvFieldInfo(wg.FibuKonto.ToString()));
      lineInfo.Add(new CsvFieldInfo(wg.Bezeichnung));
      lineInfo.Add(new CsvFieldInfo(wg.KurzBezeichnung));
      if (wg.Baujahr != null)
      {
        lineInfo.Add(new CsvFieldInfo((wg.Baujahr.Value).ToString("dd.MM.yyyy")));
      }
      else
      {
        lineInfo.Add(new CsvFieldInfo(""));
      }

      if (wg.AnschaffungsDatum != null)
      {
        lineInfo.Add(new CsvFieldInfo((wg.AnschaffungsDatum.Value).ToString("dd.MM.yyyy")));
      }
      else
      {
        lineInfo.Add(new CsvFieldInfo(""));
      }

      lineInfo.Add(new CsvFieldInfo(wg.EinheitsWert == null ? "0" : wg.EinheitsWert.Value.ToString()));

      lineInfo.Add(new CsvFieldInfo(wg.Menge == null ? "" : wg.Menge.Value.ToString()));

      // Zugangsart
      string sZugangsArt = "";
      // Maps the acquisition type to its output code. Unknown or null types leave the field empty.
      switch (wg.Zugangsart)
      {
        case "WG_ZUGANGSART_BESTANDSUEBERNAHME":
          sZugangsArt = "2";
          break;
        case "WG_ZUGANGSART_EIGENFERTIGUNG":
          sZugangsArt = "6";
          break;
        case "WG_ZUGANGSART_KAUF":
          sZugangsArt = "1";
          break;
        case "WG_ZUGANGSART_KEINE":
          sZugangsArt = "0";
          break;
        case "WG_ZUGANGSART_NACHBELASTUNG":
          sZugangsArt = "5";
          break;
        case "WG_ZUGANGSART_PRIVATVERMOEGEN":
          sZugangsArt = "7";
          break;
        case "WG_ZUGANGSART_SCHENKUNG":
          sZugangsArt = "3";
          break;
        case "WG_ZUGANGSART_TEILZUGANG":
          sZugangsArt = "4";
          break;
      }
      lineInfo.Add(new CsvFieldInfo (sZugangsArt));
      lineInfo.Add(new CsvFieldInfo(""));

      if (wg.AbgangsDatum != null)
      {
        lineInfo.Add(new CsvFieldInfo((wg.AbgangsDatum.Value).ToString("dd.MM.yyyy")));
      }
      else
      {
        lineInfo.Add(new CsvFieldInfo(""));
      }

      if (perDat.StandortNummer != null)
      {
        lineInfo.Add(new CsvFieldInfo(perDat.StandortNummer.Value.ToString()));
      }
      else
      {
        lineInfo.Add(new CsvFieldInfo(""));
      }

      if (!String.IsNullOrEmpty(perDat.StandortBezeichnung))
      {
        lineInfo.Add(new CsvFieldInfo (perDat.StandortBezeichnung.ToString()));
      }
      else
      {
        lineInfo.Add(new CsvFieldInfo(""));
      }

      if (perDat.KostenStelleNummer != null)
      {
        lineInfo.Add(new CsvFieldInfo(perDat.KostenStelleNummer.Value.ToString()));
      }
      else
      {
        lineInfo.Add(new CsvFieldInfo(""));
      }

      if (!String.IsNullOrEmpty(perDat.KostenStelleBezeichnung))
      {
        lineInfo.Add(new CsvFieldInfo(perDat.KostenStelleBezeichnung));
      }
      else
      {
        lineInfo.Add(new CsvFieldInfo(""));
      }

      // Güterklasse
      string sGrpType = "";
      // Maps the asset class to its output code. Unknown or null classes leave the field empty.
      switch (wg.Gueterklasse)
      {
        case "WG_GUETERKLASSE_FESTWERTE":
          sGrpType = "4";
          break;
        case "WG_GUETERKLASSE_GWG":
          sGrpType = "8";
          break;
        case "WG_GUETERKLASSE_GWG_MEHRERE_JAHRE":
          sGrpType = "9";
          break;
        case "WG_GUETERKLASSE_KEINE":
          sGrpType = "0";
          break;
        case "WG_GUETERKLASSE_NICHT_ABGESCHRIEBENE_WG":
          sGrpType = "6";
          break;
        case "WG_GUETERKLASSE_RECHTE_PATENTE_LIZENZEN":
          sGrpType = "5";
          break;
        case "WG_GUETERKLASSE_SONSTIGE":
          sGrpType = "2";
          break;
        case "WG_GUETERKLASSE_GRUND_GEBAEUDE":
          sGrpType = "1";
          break;
      }
      lineInfo.Add(new CsvFieldInfo(sGrpType));
      lineInfo.Add(new CsvFieldInfo(""));
      lineInfo.Add(new CsvFieldInfo(""));
      lineInfo.Add(new CsvFieldInfo(""));

      // AfABeginnDatum evtl. hier noch einlesen falls vorhanden
      String sAfADate = "";
      if (variantenDaten != null)
      {
        if (variantenDaten.AfABeginnDatum != null)
        {
          sAfADate = (variantenDaten.AfABeginnDatum.Value).ToString("dd.MM.yyyy");
        }
      }
      lineInfo.Add(new CsvFieldInfo(sAfADate));

      lineInfo.Add(new CsvFieldInfo(perDat.AfASatz.ToString()));

      // AfaArt
      int iAfAType = 0;
      // Maps the AfA method to its numeric output code. Unknown or null methods write 0.
      switch (perDat.AfAArt)
      {
        case "AFAART_DEGR_AUTOM":
          iAfAType = 2;
          break;
        case "AFAART_DEGR_MAN":
          iAfAType = 3;
          break;
        case "AFAART_LINEAR_FREI_PROZ":
          iAfAType = 8;
          break;
        case "AFAART_DEGR_GEB_1":
          iAfAType = 263;
          break;
        case "AFAART_DEGR_GEB_2":
          iAfAType = 519;
          break;
        case "AFAART_DEGR_GEB_3":
          iAfAType = 775;
          break;
        case "AFAART_DEGR_GEB_4":
          iAfAType = 1031;
          break;
        case "AFAART_DEGR_GEB_5":
          iAfAType = 1287;
          break;
        case "AFAART_FESTWERT_DEGR":
          iAfAType = 10;
          break;
        case "AFAART_FESTWERT_LINEAR":
          iAfAType = 11;
          break;
        case "AFAART_GWG":
          iAfAType = 270;
          break;
        case "AFAART_GWG_ABGANGSFIKTION":
          iAfAType = 14;
          break;
        case "AFAART_GWG_POOL":
          iAfAType = 272;
          break;
        case "AFAART_GWG_POOL_ABGANGSFIKTION":
          iAfAType = 16;
          break;
        case "AFAART_LEISTUNGS_AFA":
          iAfAType = 12;
          break;
        case "AFAART_LINEAR":
          iAfAType = 1;
          break;
        case "AFAART_SUBSTANZ_AFA":
          iAfAType = 13;
          break;
        case "AFAART_KEINE_AFA":
          iAfAType = 5;
          break;
        case "AFAART_LIN_GEB_1":
          iAfAType = 262;
          break;
        case "AFAART_LIN_GEB_2":
          iAfAType = 518;
          break;
        case "AFAART_LIN_GEB_3":
          iAfAType = 774;
          break;
        case "AFAART_LIN_GEB_4":
          iAfAType = 1030;
          break;
        case "AFAART_MANUELL":
          iAfAType = 9;
          break;
        case "AFAART_LINEAR_VOLL":
          iAfAType = 4;
          break;
      }
      lineInfo.Add(new CsvFieldInfo(iAfAType.ToString()));

      // Total useful life in months is the month part plus the year part times 12, rounded. 4.5
      // years and 0 months give 54. The remaining life is built the same way; a missing part
      // counts as 0.
      UInt64 iNDMonate = 0;
      if (perDat.NutzungsdauerMonate != null)
      {
        iNDMonate += perDat.NutzungsdauerMonate.Value;
      }
      if (perDat.NutzungsdauerJahre != null)
      {
        iNDMonate += System.Convert.ToUInt64(Math.Round(perDat.NutzungsdauerJahre.Value * 12));
      }
      UInt32 iRestNDMonate = 0;
      if (perDat.RestNutzungsdauerJahre != null)
      {
        iRestNDMonate += System.Convert.ToUInt32(Math.Round(perDat.RestNutzungsdauerJahre.Value * 12));
      }
      if (perDat.RestNutzungsdauerMonate != null)
      {
        iRestNDMonate += perDat.RestNutzungsdauerMonate.Value;
      }

      lineInfo.Add(new CsvFieldInfo(iNDMonate.ToString()));
      lineInfo.Add(new CsvFieldInfo(iRestNDMonate.ToString()));

      // AfaVerteilung
      string sAfAVert = "";
      // Only three distribution rules map to codes. No variant data, or any other rule, leaves the
      // field empty.
      if (variantenDaten != null)
      {
        switch (variantenDaten.AfAVerteilung)
        {
          case "AFAVERTEILUNG_JAHRESREGEL":
            sAfAVert = "3";
            break;
          case "AFAVERTEILUNG_PRO_RATA_TEMPORIS":
            sAfAVert = "2";
            break;
          case "AFAVERTEILUNG_VEREINFACHUNG":
            sAfAVert = "1";
            break;
        }
      }
      lineInfo.Add(new CsvFieldInfo(sAfAVert));
      lineInfo.Add(new CsvFieldInfo(perDat.BWBeginn.ToString()));
      lineInfo.Add(new CsvFieldInfo(perDat.AKHKBeginn.ToString()));
      lineInfo.Add(new CsvFieldInfo(perDat.AfAZugang.ToString()));
      lineInfo.Add(new CsvFieldInfo(perDat.BWZugang.ToString()));
      lineInfo.Add(new CsvFieldInfo(perDat.BWAbgang.ToString()));
      lineInfo.Add(new CsvFieldInfo(perDat.BWUmbuchAb.ToString()));
      lineInfo.Add(new CsvFieldInfo(perDat.BWZuschr.ToString()));
      lineInfo.Add(new CsvFieldInfo(""));
      lineInfo.Add(new CsvFieldInfo(perDat.AfAManuell.HasValue ? perDat.AfAManuell.GetValueOrDefault().ToString() : null));
      lineInfo.Add(new CsvFieldInfo("AfAKorrWj"));
      lineInfo.Add(new CsvFieldInfo("WG_AfAKorrAb"));
      lineInfo.Add(new CsvFieldInfo("WG_AfAKorrUm"));
      lineInfo.Add(new CsvFieldInfo("WG_AfAKum"));
      lineInfo.Add(new CsvFieldInfo(dSonderAfAAufgelaufen.ToString()));
      lineInfo.Add(new CsvFieldInfo("WG_Waehrung")); 
      lineInfo.Add(new CsvFieldInfo("WG_Uebergang"));
      lineInfo.Add(new CsvFieldInfo(perDat.Lieferant != null ? perDat.Lieferant.Value.ToString() : ""));
      lineInfo.Add(new CsvFieldInfo(""));
      lineInfo.Add(new CsvFieldInfo("WG_AfAAusweis"));
      lineInfo.Add(new CsvFieldInfo("WG_BWEndWj"));
      lineInfo.Add(new CsvFieldInfo("WG_BWEndVj"));
      lineInfo.Add(new CsvFieldInfo("WG_AfARundung"));
      lineInfo.Add(new CsvFieldInfo("WG_Leistung"));
      lineInfo.Add(new CsvFieldInfo("WG_Leistung_Gesamt"));
      lineInfo.Add(new CsvFieldInfo("WG_Leistung_Wj"));
      lineInfo.Add(new CsvFieldInfo("WG_Leistung_Kum"));
      lineInfo.Add(new CsvFieldInfo("WG_Substanz"));
      lineInfo.Add(new CsvFieldInfo("WG_Substanz_Gesamt"));
      lineInfo.Add(new CsvFieldInfo("WG_Substanz_Wj"));
      lineInfo.Add(new CsvFieldInfo("WG_Festwert"));
      if (perDat.KostenTraegerNummer != null)
      {
        lineInfo.Add(new CsvFieldInfo(perDat.KostenTraegerNummer.Value.ToString()));
      }
      else
      {
        lineInfo.Add(new CsvFieldInfo("WG_KTrNr"));
      }
      if (!String.IsNullOrEmpty(perDat.KostenTraegerBezeichnung))
      {
        lineInfo.Add(new CsvFieldInfo(perDat.KostenTraegerBezeichnung));
      }
      else
      {
        lineInfo.Add(new CsvFieldInfo("WG_KTrBez"));
      }
      lineInfo.Add(new CsvFieldInfo("WG_KTrPrz"));
      lineInfo.Add(new CsvFieldInfo("WG_KStPrz"));

      // #2631 Teilwert-AfA sollte nicht negativ angegeben werden
      decimal korrigiertTeilwertAfABeginn = decimal.Zero;
      if (perDat.TeilwertAfABeginn != null)
      {
        korrigiertTeilwertAfABeginn = perDat.TeilwertAfABeginn.Value;
        if (korrigiertTeilwertAfABeginn < 0)
        {
          korrigiertTeilwertAfABeginn = -korrigiertTeilwertAfABeginn;
        }
      }
      
      lineInfo.Add(new CsvFieldInfo(korrigiertTeilwertAfABeginn.ToString()));
      lineInfo.Add(new CsvFieldInfo("WG_TAfAUngekuerzt"));
      lineInfo.Add(new CsvFieldInfo("WG_Fremdsystem"));
      lineInfo.Add(new CsvFieldInfo("WG_BMGBegWj"));
      lineInfo.Add(new CsvFieldInfo("WG_AfAEndeWj"));
      lineInfo.Add(new CsvFieldInfo("WG_Id"));
      lineInfo.Add(new CsvFieldInfo(dIABAufgelaufen.ToString()));
      lineInfo.Add(new CsvFieldInfo(dIndivAKHKAbzugAufgelaufen.ToString()));
      lineInfo.Add(new CsvFieldInfo(dStilleReservenAufgelaufen.ToString()));
      lineInfo.Add(new CsvFieldInfo(dZuschussAufgelaufen.ToString()));
      lineInfo.Add(new CsvFieldInfo(wg.Inventarnummer, true));
      reader.LineInfoList.Add(lineInfo);
    }

    /// <summary>
    /// Appends additional-info lines, record type "4", for one asset. One line carries the
    /// additional text when it is non-empty. Free fields follow either as one line using the
    /// asset's own field name and category, or as one line per stored value, so both kinds can
    /// appear for the same asset.
    /// </summary>
    private void WriteDtaZusatzInfo(CsvReader reader, WirtschaftsgutStamm wgStamm)
    {
      if (!string.IsNullOrEmpty(wgStamm.Zusatztext))
      {
        CsvLineInfo lineInfo = new CsvLineInfo();
        lineInfo.Add(new CsvFieldInfo("4"));
        lineInfo.Add(new CsvFieldInfo(wgStamm.Nummer.ToString()));
        lineInfo.Add(new CsvFieldInfo(wgStamm.ZusatzNummer.ToString()));
        lineInfo.Add(new CsvFieldInfo("Bilanzposition"));
        lineInfo.Add(new CsvFieldInfo(wgStamm.FibuKonto.ToString()));
        lineInfo.Add(new CsvFieldInfo(wgStamm.Zusatztext));

        reader.LineInfoList.Add(lineInfo);
      }
      // The single-line form needs a category, a name and exactly one value; its value comes from
      // that value entry.
      if (!string.IsNullOrEmpty (wgStamm.FreiesFeldKategorie) && !string.IsNullOrEmpty (wgStamm.FreiesFeldName) && (wgStamm.FreiesFeldValueList.Count == 1))
      {
        CsvLineInfo lineInfo = new CsvLineInfo ();
        lineInfo.Add(new CsvFieldInfo("4"));
        lineInfo.Add(new CsvFieldInfo(wgStamm.Nummer.ToString()));
        lineInfo.Add(new CsvFieldInfo(wgStamm.ZusatzNummer.ToString()));
        lineInfo.Add(new CsvFieldInfo("Bilanzposition"));
        lineInfo.Add(new CsvFieldInfo(wgStamm.FibuKonto.ToString()));
        lineInfo.Add(new CsvFieldInfo(wgStamm.FreiesFeldName));
        lineInfo.Add(new CsvFieldInfo((wgStamm.FreiesFeldValueList[0] as FreiesFeld).Wert, true));
        lineInfo.Add(new CsvFieldInfo(wgStamm.FreiesFeldKategorie));

        reader.LineInfoList.Add(lineInfo);
      }
      else if (wgStamm.FreiesFeldValueList.Count > 0)
      {
        // Here each line takes name, value and category from its own entry.
        foreach (FreiesFeld iter in wgStamm.FreiesFeldValueList)
        {
          CsvLineInfo lineInfo = new CsvLineInfo ();
          lineInfo.Add(new CsvFieldInfo("4"));
          lineInfo.Add(new CsvFieldInfo(wgStamm.Nummer.ToString()));
          lineInfo.Add(new CsvFieldInfo(wgStamm.ZusatzNummer.ToString()));
          lineInfo.Add(new CsvFieldInfo("Bilanzposition"));
          lineInfo.Add(new CsvFieldInfo(wgStamm.FibuKonto.ToString()));
          lineInfo.Add(new CsvFieldInfo(iter.Name));
          lineInfo.Add(new CsvFieldInfo(iter.Wert, true));
          lineInfo.Add(new CsvFieldInfo(iter.Kategorie));

          reader.LineInfoList.Add(lineInfo);
        }
      }
    }

    /// <summary>
    /// Appends one movement line, record type "99", for a movement whose posting key has an output
    /// code. The amount is taken from BWBetrag, else AKHKBetrag. Keys that post depreciation use
    /// AfABetrag instead, full disposals and full transfers out write 0, and credits, partial
    /// disposals and partial transfers out are negated.
    /// </summary>
    public void WriteDtaBewegung(CsvReader reader, WirtschaftsgutStamm wgStamm, Bewegung bewegung)
    {
      Int32 nBWSchl = 0;  // Bewegungsschlüssel TORDEREL
      decimal dBetrag = 0;

      if (bewegung.BWBetrag != null)
      {
        dBetrag = bewegung.BWBetrag.Value;
      }
      else if (bewegung.AKHKBetrag != null)
      {
        dBetrag = bewegung.AKHKBetrag.Value;
      }

      switch (bewegung.BuSchl)
      {
        case "BUSCHL_AUSSERPLANM_AFA":
          nBWSchl = 26;
          break;
        case "BUSCHL_BETRPRUEFUNG":
          nBWSchl = 27;
          break;
        case "BUSCHL_FOERDERUNG":
          nBWSchl = 24;
          break;
        case "BUSCHL_GUTSCHRIFT":
          nBWSchl = 8;
          dBetrag = dBetrag * -1;
          break;
        case "BUSCHL_IAB":
          dBetrag = bewegung.AfABetrag != null ? bewegung.AfABetrag.Value : 0;
          nBWSchl = 31;
          break;
        case "BUSCHL_INDIVAKHKABZUG":
          nBWSchl = 21;
          break;
        case "BUSCHL_NACHBELASTUNG":
          nBWSchl = 3;
          break;
        case "BUSCHL_STILLERESERVEN":
          dBetrag = bewegung.AfABetrag != null ? bewegung.AfABetrag.Value : 0;
          nBWSchl = 15;
          break;
        case "BUSCHL_TEILABGANG":
          nBWSchl = 6;
          dBetrag = dBetrag * -1;
          break;
        case "BUSCHL_TEILUMBUCHAB":
          nBWSchl = 4;
          dBetrag = dBetrag * -1;
          break;
        case "BUSCHL_TEILUMBUCHZU":
          nBWSchl = 13;
          break;
        case "BUSCHL_TEILWERTAFA":
          dBetrag = bewegung.AfABetrag != null ? bewegung.AfABetrag.Value : 0;
          nBWSchl = 25;
          break;
        case "BUSCHL_TEILZUGANG":
          nBWSchl = 2;
          break;
        case "BUSCHL_VOLLABGANG":
          nBWSchl = 7;
          dBetrag = 0;
          break;
        case "BUSCHL_VOLLUMBUCHAB":
          nBWSchl = 5;
          dBetrag = 0;
          break;
        case "BUSCHL_VOLLUMBUCHZU":
          nBWSchl = 13;
          break;
        case "BUSCHL_VOLLZUGANG":
          nBWSchl = 1;
          break;
        case "BUSCHL_ZUSCHREIBUG":
          dBetrag = bewegung.AfABetrag != null ? bewegung.AfABetrag.Value : 0;
          nBWSchl = 14;
          break;
        case "BUSCHL_ZUSCHREIBUNGSAFA":
          nBWSchl = 22;
          break;
        case "BUSCHL_ZUSCHUSS":
          nBWSchl = 20;
          break;
        case "BUSCHL_SAFA":
          dBetrag = bewegung.AfABetrag != null ? bewegung.AfABetrag.Value : 0;
          nBWSchl = 10;
          break;
        case "BUSCHL_AFA":
          dBetrag = bewegung.AfABetrag != null ? bewegung.AfABetrag.Value : 0;
          nBWSchl = 9;
          break;
        default:
          nBWSchl = 0;
          break;
      }
      // Codes in the output count from 0, so each mapped value is written one lower: a partial
      // addition maps to 2 and is written as 1. Unmapped keys become -1 and the movement is not
      // written.
      nBWSchl = nBWSchl - 1;

      if (nBWSchl < 0)
      {
        return;
      }
      CsvLineInfo lineInfo = new CsvLineInfo();
      lineInfo.Add(new CsvFieldInfo("99"));
      lineInfo.Add(new CsvFieldInfo(wgStamm.Nummer.ToString()));
      lineInfo.Add(new CsvFieldInfo(wgStamm.ZusatzNummer.ToString()));
      lineInfo.Add(new CsvFieldInfo("Bilanzposition"));
      lineInfo.Add(new CsvFieldInfo(wgStamm.FibuKonto.ToString()));

      if (bewegung.Datum != null)
      {
        lineInfo.Add(new CsvFieldInfo((bewegung.Datum.Value).ToString("dd.MM.yyyy")));
      }
      else
      {
        lineInfo.Add(new CsvFieldInfo(""));
      }
      lineInfo.Add(new CsvFieldInfo(nBWSchl.ToString()));

      lineInfo.Add(new CsvFieldInfo(""));
      lineInfo.Add(new CsvFieldInfo("Belegnummer"));
      lineInfo.Add(new CsvFieldInfo(dBetrag.ToString()));
      lineInfo.Add(new CsvFieldInfo("AfAAnteilig"));
      lineInfo.Add(new CsvFieldInfo(bewegung.AfABetrag.ToString()));

      lineInfo.Add(new CsvFieldInfo(bewegung.BuchungsText));

      lineInfo.Add(new CsvFieldInfo("UmbuchGegenNr"));
      lineInfo.Add(new CsvFieldInfo("Beleg_UmbuchGegenZusatz"));
      lineInfo.Add(new CsvFieldInfo("Beleg_UmbuchGegenFeld"));
      lineInfo.Add(new CsvFieldInfo("Beleg_UmbuchGegenStatus"));

      lineInfo.Add(new CsvFieldInfo(bewegung.SAfABetrag.ToString()));

      lineInfo.Add(new CsvFieldInfo("Beleg_Abgeschlossen"));
      lineInfo.Add(new CsvFieldInfo("Beleg_SoPoArt"));
      lineInfo.Add(new CsvFieldInfo("Beleg_SoPoNr"));

      lineInfo.Add(new CsvFieldInfo(bewegung.BWBetrag.ToString()));
      lineInfo.Add(new CsvFieldInfo("Beleg_Erloes"));
      lineInfo.Add(new CsvFieldInfo("Beleg_ErloesBuchung"));
      lineInfo.Add(new CsvFieldInfo(bewegung.AfABetrag.ToString()));

      lineInfo.Add(new CsvFieldInfo("Beleg_ProzentAKHK"));
      lineInfo.Add(new CsvFieldInfo("Beleg_SoPoAnsicht"));

      reader.LineInfoList.Add(lineInfo);
    }

    /// <summary>
    /// Appends a special-AfA line, record type "2". A variant with any unsupported special AfA
    /// type, a missing one included, logs an internal message and writes nothing. Without variant
    /// data the line is still written, with type 0 and empty texts.
    /// </summary>
    public void WriteDtaSonderAfASatz(CsvReader reader, WirtschaftsgutStamm wgStamm, VariantenDaten variantenDaten, decimal safaAufgelaufen)
    {
      CsvLineInfo lineInfo = new CsvLineInfo();
      lineInfo.Add(new CsvFieldInfo("2"));
      lineInfo.Add(new CsvFieldInfo(wgStamm.Nummer.ToString()));
      lineInfo.Add(new CsvFieldInfo (wgStamm.ZusatzNummer.ToString ()));
      lineInfo.Add(new CsvFieldInfo("BilPos"));
      lineInfo.Add(new CsvFieldInfo (wgStamm.FibuKonto.ToString()));

      Int32 nSonderAfAType = 0;
      if (variantenDaten != null)
      {
        switch (variantenDaten.SonderAfAArt)
        {
          case "SAFAART_ANSTELLE_NORMAL_AFA":
            nSonderAfAType = 1;
            break;
          case "SAFAART_ZUSAETZLICH_NORMAL_AFA":
            nSonderAfAType = 2;
            break;
          case "SAFAART_PAR7G":
            nSonderAfAType = 3;
            break;
          case "SAFAART_PAR7B_ESTG_MIETWOHNUNGSNEUBAU":
            nSonderAfAType = 18;
            break;
          case "SAFAART_PAR7C_ESTG_ELEKTRO_NUTZFAHRZEUGE":
            nSonderAfAType = 19;
            break;
          default:
            SoftwareImportHelper.ANLINTERNALLOG("Typ wird nicht unterstützt.");
            return;
        }
      }
      lineInfo.Add(new CsvFieldInfo(nSonderAfAType.ToString()));

      String sSonderAfAName = "";
      String sSonderAfAText = "";
      String sSonderAfABGZ = "";
      String sSonderAfASatz = "";

      if (variantenDaten != null)
      {
        sSonderAfAName = variantenDaten.SonderAfAName;
        sSonderAfAText = variantenDaten.SonderAfAText;
        sSonderAfABGZ = variantenDaten.SonderAfABGZ.ToString();
        sSonderAfASatz = variantenDaten.SonderAfASatz.ToString();
      }

      lineInfo.Add(new CsvFieldInfo(sSonderAfAName));
      lineInfo.Add(new CsvFieldInfo(sSonderAfAText));  // Übernahmewert
      lineInfo.Add(new CsvFieldInfo("SoAfA_Beginn"));  // Beginn der Sonder-AfA
      lineInfo.Add(new CsvFieldInfo(sSonderAfABGZ));   // Übernahmewert
      lineInfo.Add(new CsvFieldInfo("SoAfA_Bemessung"));  // Bemessungsgrundlage
      lineInfo.Add(new CsvFieldInfo("SoAfA_Wj"));
      lineInfo.Add(new CsvFieldInfo(safaAufgelaufen.ToString()));
      lineInfo.Add(new CsvFieldInfo(sSonderAfASatz));      // Übernahmewert
      lineInfo.Add(new CsvFieldInfo("SoAfA_AuflWj"));
      lineInfo.Add(new CsvFieldInfo("SoAfA_AuflKum"));
      lineInfo.Add(new CsvFieldInfo("SoAfA_Wechsel"));

      reader.LineInfoList.Add(lineInfo);
    }

    /// <summary>
    /// Month distance without regard to the day or to argument order. November of one year to
    /// February of the next gives 3.
    /// </summary>
    private int MonthBetween(DateTime date1, DateTime date2)
    {
      DateTime minDate = date1;
      DateTime maxDate = date2;
      if (date2 < date1)
      {
        minDate = date2;
        maxDate = date1;
      }

      return (maxDate.Year - minDate.Year)*12 + (maxDate.Month - minDate.Month);
    }

    /// <summary>
    /// Writes every asset as CSV records: the asset line, additional info, special AfA and
    /// movements. Only assets with exactly one variant-0 period record produce output. More than
    /// one such record throws; none means the asset writes nothing.
    /// </summary>
    public void SaveToDta(CsvReader reader, WirtschaftsjahrVerwaltung wjVerwaltung)
    {
      Wirtschaftsjahr jahr = null;
      if (wjVerwaltung != null)
      {
        // The year to export is the sole fiscal year of client 0. If there is none, or there are
        // several, a fixed calendar year built here is used instead, so jahr is never null below.
        List<Wirtschaftsjahr> wjList = wjVerwaltung.GetWirtschaftsjahre(0);
        if (wjList != null && wjList.Count == 1)
        {
          jahr = wjList[0];
        }
      }

      if (jahr == null)
      {
        jahr = new Wirtschaftsjahr();
        jahr.Von = new DateTime(2012, 1, 1);
        jahr.Bis = new DateTime(2012, 12, 31);
      }

      foreach (WirtschaftsgutStamm wg in _wgDictByUniqueID.Values)
      {
        List<PeriodenDaten> periodenDatenList = GetPeriodenDatenList(wg.UniqueID, 0);
        PeriodenDaten periodenDaten = null;
        List<Bewegung> hasBewegung = new List<Bewegung>();

        decimal sAfAAufgelaufen = 0;
        decimal IABAufgelaufen = 0;
        decimal IndivAKHKAbzugAufgelaufen = 0;
        decimal StilleReservenAufgelaufen = 0;
        decimal ZuschussAufgelaufen = 0;
        if (periodenDatenList != null && periodenDatenList.Count == 1)
        {
          DateTime? vollAbgangOderUmbuchAbDatum = null;
          var bewegungsList = GetBewegungenList(wg.UniqueID, 0);

          if (jahr != null)
          {
            foreach (Bewegung bew in bewegungsList)
            {
              // Special-depreciation-type movements inside the year are written. Those before the
              // year only add their AfABetrag to carried totals. Those after the year are dropped.
              // All other movements are always written.
              if (bew.BuSchl == "BUSCHL_SAFA" || bew.BuSchl == "BUSCHL_IAB" || bew.BuSchl == "BUSCHL_INDIVAKHKABZUG" || bew.BuSchl == "BUSCHL_STILLERESERVEN" || bew.BuSchl == "BUSCHL_ZUSCHUSS")
              {
                if (bew.Datum >= jahr.Von && bew.Datum <= jahr.Bis)
                {
                  hasBewegung.Add(bew);
                }
                else if (bew.Datum < jahr.Von)
                {
                  switch (bew.BuSchl)
                  {
                    case "BUSCHL_SAFA":
                      sAfAAufgelaufen += bew.AfABetrag == null ? 0 : bew.AfABetrag.Value;
                      break;
                    case "BUSCHL_IAB":
                      IABAufgelaufen += bew.AfABetrag == null ? 0 : bew.AfABetrag.Value;
                      break;
                    case "BUSCHL_INDIVAKHKABZUG":
                      IndivAKHKAbzugAufgelaufen += bew.AfABetrag == null ? 0 : bew.AfABetrag.Value;
                      break;
                    case "BUSCHL_STILLERESERVEN":
                      StilleReservenAufgelaufen += bew.AfABetrag == null ? 0 : bew.AfABetrag.Value;
                      break;
                    case "BUSCHL_ZUSCHUSS":
                      ZuschussAufgelaufen += bew.AfABetrag == null ? 0 : bew.AfABetrag.Value;
                      break;
                    default:
                      break;
                  }
                }
              }
              else
              {
                hasBewegung.Add(bew);
              }

              // The last full disposal or transfer out in list order sets the date used for the
              // synthetic AfA movement below.
              if ("BUSCHL_VOLLABGANG".Equals(bew.BuSchl) || "BUSCHL_VOLLUMBUCHAB".Equals(bew.BuSchl))
              {
                vollAbgangOderUmbuchAbDatum = bew.Datum;
              }
            }
          }
          else
          {
            hasBewegung = bewegungsList;
          }

          periodenDaten = periodenDatenList[0];
          if (jahr != null)
          {
            // An asset acquired within the export year cannot have an opening value. A stored
            // opening cost, for example AKHKBeginn 5000, is moved to the addition fields, giving
            // BWZugang 5000 and AKHKZugang 5000, and both opening values become 0.
            if (wg.AnschaffungsDatum != null && jahr.Von <= wg.AnschaffungsDatum && jahr.Bis >= wg.AnschaffungsDatum)
            {
              if (periodenDaten.AKHKBeginn != 0)
              {
                periodenDaten.BWZugang = periodenDaten.AKHKBeginn;
                periodenDaten.AKHKZugang = periodenDaten.AKHKBeginn;
                periodenDaten.BWBeginn = 0;
                periodenDaten.AKHKBeginn = 0;
              }
            }

            // vereinfachte AfA-Berechnung-Spalten rücksetzen (wird für TORDEREL-AfA-List Check benötigt)
            if (periodenDaten.RestNutzungsdauerJahre == 0 && periodenDaten.RestNutzungsdauerMonate == 0)
            {
              if (wg.AnschaffungsDatum != null)
              {
                var monthBetweenAktuellesWJAndWgAnschaffungsdatum = MonthBetween(wg.AnschaffungsDatum.Value, jahr.Von);
                var monthBetweenNutzungsdauerWg = ((int)(periodenDaten.NutzungsdauerJahre.Value) * 12) + (int)periodenDaten.NutzungsdauerMonate.Value;
                var restMonthBetweenAktuellesWJAndWgAnschaffungsdatum = monthBetweenNutzungsdauerWg - monthBetweenAktuellesWJAndWgAnschaffungsdatum;
                if (restMonthBetweenAktuellesWJAndWgAnschaffungsdatum > 0)
                {
                  periodenDaten.RestNutzungsdauerMonate = System.Convert.ToUInt32(restMonthBetweenAktuellesWJAndWgAnschaffungsdatum);
                }
              }
            }
          }


          // Only the first variant's data is written; more than one variant triggers a warning.
          List<VariantenDaten> varDatList = GetVariantenDatenList(wg.UniqueID);
          if (varDatList.Count>1)
          {
            TraceHelper.AddWarning("Mehr als eine AfA-Variante gefunden");
          }

          VariantenDaten varDat = null;
          if (varDatList.Count > 0)
          {
            varDat = varDatList[0];
          }

          WriteDtaWGSatz(reader, wg, varDat, periodenDaten, sAfAAufgelaufen, IABAufgelaufen, IndivAKHKAbzugAufgelaufen, StilleReservenAufgelaufen, ZuschussAufgelaufen);
          WriteDtaZusatzInfo(reader, wg);
          WriteDtaSonderAfASatz(reader, wg, varDat, sAfAAufgelaufen);

          DateTime vollAbgangOderUmbuchAbLetztesDatumImWj = DateTime.MinValue;
          if (jahr != null)
          {
            // A full disposal inside the year dates the synthetic movement; otherwise the year end
            // does.
            if (vollAbgangOderUmbuchAbDatum != null && vollAbgangOderUmbuchAbDatum >= jahr.Von && vollAbgangOderUmbuchAbDatum <= jahr.Bis)
            {
              vollAbgangOderUmbuchAbLetztesDatumImWj = vollAbgangOderUmbuchAbDatum.Value;
            }
            else
            {
              vollAbgangOderUmbuchAbLetztesDatumImWj = jahr.Bis;
            }
          }

          // Entweder Zugang oder Gutschrift möglich. Wenn Zugang, dann eigene Bewegung für Zugang hinzufügen
          if (periodenDaten.AfAZugang != 0)
          {
            Bewegung bewAfaZugang = new Bewegung(wg.UniqueID);
            bewAfaZugang.BuSchl = "BUSCHL_AFA";
            if (periodenDaten.AfAZugang != null)
            {
              bewAfaZugang.AfABetrag = periodenDaten.AfAZugang.Value;
            }

            // Wenn kein vollständiger Abgang ermittelt werden konnte, dann eben das Ende des Wirtschaftsjahres
            bewAfaZugang.Datum = vollAbgangOderUmbuchAbLetztesDatumImWj;
            hasBewegung.Insert(0, bewAfaZugang);
          }

          // #3687 VISTA-Dateien: Wirtschaftsgut ist vollständig vor Schluss des WJ ausgeschieden
          // manche VISTA-Dateien speichern den Abgang nicht, sondern nur über den abgegangenen AKHK-Betrag
          if (periodenDaten.AKHKAbgang != 0)
          {
            if (wg.AbgangsDatum != null)
            {
              if (hasBewegung.Find((Bewegung iter) => { return "BUSCHL_VOLLABGANG".Equals(iter.BuSchl); }) == null)
              {
                Bewegung bewAfaZugang = new Bewegung(wg.UniqueID);
                bewAfaZugang.BuSchl = "BUSCHL_VOLLABGANG";
                bewAfaZugang.Datum = wg.AbgangsDatum.Value;
                hasBewegung.Add(bewAfaZugang);
              }
            }
          }
        }
        else if (periodenDatenList.Count > 0)
        {
          throw new Exception("Zu viele Periodendaten");
        }

        foreach (Bewegung bew in hasBewegung)
        {
          WriteDtaBewegung(reader, wg, bew);
        }
      }
    }

    // Datenbank wg., vor evtl Updates
    public void ReadVariantenDatenFromVistaDB(VistaDBConnection connection, ImportConfigurationBase configuration, FilterItemList filterList, IProgress progress)
    {
      ColumnList columnList = VistaDBHelper.GetDataColumnList(configuration, VariantenDaten.Columns, connection, VariantenDaten.TABLE_NAME);
      var rowList = VistaDBHelper.GetDataRows(connection, VariantenDaten.TABLE_NAME, columnList, filterList);

      if (progress != null)
      {
        progress.SetCaption("Lese Variantendaten aus Zwischenspeicher...");
        progress.SetMax(rowList.Count + 1);
      }

      foreach (Configuration.DataRow row in rowList)
      {
        if (progress != null)
        {
          progress.Counter();
        }

        VariantenDaten varDaten = new VariantenDaten(0);
        varDaten.ReadDataRow(row, 0, VistaDBObject.DataSource.VistaDb);

        List<VariantenDaten> varDatList = GetVariantenDatenList(varDaten.UniqueDorrinexWgId);
        if (varDatList != null)
        {
          varDatList.Add(varDaten);
        }
      }
    }
    
    // Datenbank wg., vor evtl Updates
    public void ReadFromVistaDB (VistaDBConnection connection, ImportConfigurationBase configuration, FilterItemList filterList, IProgress progress)
    {
      ColumnList columnList = VistaDBHelper.GetDataColumnList(configuration, WirtschaftsgutStamm.Columns, connection, WirtschaftsgutStamm.TABLE_NAME);
      var rowList = VistaDBHelper.GetDataRows(connection, WirtschaftsgutStamm.TABLE_NAME, columnList, filterList);

      progress.SetCaption("Lese Wirtschaftsgutdaten aus Zwischenspeicher...");
      progress.SetMax(rowList.Count + 1);

      foreach (Configuration.DataRow row in rowList)
      {
        progress.Counter ();

        WirtschaftsgutStamm wg = new WirtschaftsgutStamm(0);
        wg.ReadDataRow(row, 0, VistaDBObject.DataSource.VistaDb);

        // The first master per ID wins; later rows with the same ID only produce a warning.
        if (_wgDictByUniqueID.ContainsKey(wg.UniqueID))
        {
          TraceHelper.AddWarning("Wirtschaftsgut mit ID " + wg.UniqueID + " mehrfach vorhanden.");
        }
        else
        {
          _wgDictByUniqueID.Add(wg.UniqueID, wg);
        }
      }

      columnList = VistaDBHelper.GetDataColumnList(configuration, PeriodenDaten.Columns, connection, PeriodenDaten.TABLE_NAME);
      rowList = VistaDBHelper.GetDataRows (connection, PeriodenDaten.TABLE_NAME, columnList, filterList);

      progress.SetCaption("Lese Periodendaten aus Zwischenspeicher...");
      progress.SetMax(rowList.Count + 1);

      foreach (Configuration.DataRow row in rowList)
      {
        progress.Counter();

        PeriodenDaten newPerDat = new PeriodenDaten(0);
        newPerDat.ReadDataRow(row, 0, VistaDBObject.DataSource.VistaDb);

        // Period data from staging is filed under its stored variant, 0 when none.
        ulong afaVar = 0;
        if (newPerDat.Variante != null)
        {
          afaVar = newPerDat.Variante.Value;
        }

        var perDatList = GetPeriodenDatenList(newPerDat.UniqueWGId, afaVar);
        if (perDatList != null)
        {
          perDatList.Add(newPerDat);
        }
      }

      ReadVariantenDatenFromVistaDB(connection, configuration, filterList, progress);

      columnList = VistaDBHelper.GetDataColumnList(configuration, Bewegung.Columns, connection, Bewegung.TABLE_NAME);
      rowList = VistaDBHelper.GetDataRows(connection, Bewegung.TABLE_NAME, columnList, filterList);

      progress.SetCaption("Lese Bewegungen aus Zwischenspeicher...");
      progress.SetMax(rowList.Count + 1);

      foreach (Configuration.DataRow row in rowList)
      {
        progress.Counter();

        Bewegung newBewegung = new Bewegung(0);
        newBewegung.ReadDataRow(row, 0, VistaDBObject.DataSource.VistaDb);

        var bewList = GetBewegungenList(newBewegung.UniqueWGId, newBewegung.VarianteID);
        if (bewList != null)
        {
          bewList.Add(newBewegung);
        }
      }

      columnList = VistaDBHelper.GetDataColumnList (configuration, Foerderung.Columns, connection, Foerderung.TABLE_NAME);
      rowList = VistaDBHelper.GetDataRows (connection, Foerderung.TABLE_NAME, columnList, filterList);

      progress.SetCaption("Lese Förderungen aus Zwischenspeicher...");
      progress.SetMax(rowList.Count + 1);

      foreach (Configuration.DataRow row in rowList)
      {
        progress.Counter ();

        Foerderung newFoerderung = new Foerderung();
        newFoerderung.ReadDataRow(row, 0, VistaDBObject.DataSource.VistaDb);
        var varList = GetFoerderungenList(newFoerderung.UniqueWgId, newFoerderung.Variante);
        if (varList != null)
        {
          varList.Add(newFoerderung);
        }
      }
    }

    // Diese Funktion analysiert die Bewegungen auf Updates. Derzeit wird nur davor gewarnt wenn ein WJ übersprungen wurde.
    public void ImportToSoftware(SoftwareImportHelper importHelper, List<Configuration.ConfigAfAVariante> varianten, Configuration.ImportConfigurationBase configuration, IProgress progressBar)
    {
      // Wirtschaftsjahr in der Software
      var wjVonToSearch = importHelper.ImportWjVon;
      var wjBisToSearch = importHelper.ImportWjBis;

      // Wirtschaftsjahr aus den einzulesenden Daten
      IndividualSoftwareHacksBase.Instance.PrepareImportData(configuration, this, importHelper.WjVerwaltung);

      var wirtschaftsjahreList = importHelper.WjVerwaltung.GetWirtschaftsjahreCurrentMandant();
      var createAsPlausibilityCheckWj = false;
      // Without fiscal years in the software, the configured years serve for the plausibility
      // check, with WjId 0 and sorted ascending by begin date.
      if (wirtschaftsjahreList == null)
      {
        wirtschaftsjahreList = new List<Wirtschaftsjahr>();
        createAsPlausibilityCheckWj = true;
      }
      else if (wirtschaftsjahreList.Count <= 0)
      {
        createAsPlausibilityCheckWj = true;
      }

      if (createAsPlausibilityCheckWj && configuration.ImportOptions.Wirtschaftsjahre != null)
      {
        foreach (ConfigWirtschaftsjahr item in configuration.ImportOptions.Wirtschaftsjahre)
        {
          var jahr = new Wirtschaftsjahr();
          jahr.Bis = item.Bis;
          jahr.Von = item.Von;
          jahr.WjId = 0;
          wirtschaftsjahreList.Add (jahr);
        }
        wirtschaftsjahreList.Sort((lhs, rhs) => 
        {
          int retVal = 0;
          if (lhs.Von > rhs.Von)
          {
            retVal = 1;
          }
          else if (lhs.Von < rhs.Von)
          {
            retVal = -1;
          }
          return retVal;
        });        
      }

      if (wjVonToSearch != null && wjBisToSearch != null)
      {
        var warnings = AnalyzeBewegungen(wjVonToSearch.Value, wjBisToSearch.Value, wirtschaftsjahreList);
        foreach (String warnung in warnings)
        {
          TraceHelper.AddProtokollMessage(warnung, TraceHelper.BuchungsKreisOderVarianteKeine);
        }
      }
      else
      {
        foreach (Wirtschaftsjahr wirtschaftsjahr in wirtschaftsjahreList)
        {
          // A year also listed in the configuration is only used when its transfer flag is true. A
          // year not listed is skipped for client-type configurations and used otherwise.
          var importWJ = configuration.ImportOptions.Wirtschaftsjahre.Find(wj => wj.Von == wirtschaftsjahr.Von && wj.Bis == wirtschaftsjahr.Bis);
          if (importWJ != null)
          {
            if (importWJ.TransferWj != true)
            {
              continue;
            }
          }
          else if (configuration.ConfigType == ImportConfigurationBase.ConfigurationType.Mandant)
          {
            continue;
          }

          var warnings = AnalyzeBewegungen(wirtschaftsjahr.Von, wirtschaftsjahr.Bis, wirtschaftsjahreList);
          foreach (String warnung in warnings)
          {
            TraceHelper.AddProtokollMessage(warnung, TraceHelper.BuchungsKreisOderVarianteKeine);
          }
        }
      }

      if (wjVonToSearch != null && wjBisToSearch != null)
      {
        foreach (var wirtschaftsjahr in wirtschaftsjahreList)
        {
          // With an explicit range, only years lying completely inside it are imported. Whether
          // they are closed depends on the helper's close flag, false when it is unset.
          if (wirtschaftsjahr.Von >= wjVonToSearch.Value && wirtschaftsjahr.Bis <= wjBisToSearch.Value)
          {
            bool abschluss = false;
            if (importHelper.GetAktuellesJahrFestschreiben() != null)
            {
              abschluss = importHelper.GetAktuellesJahrFestschreiben().Value;
            }
            
            var afaVarStammList = importHelper.WjVerwaltung.GetAllAfAVarianten();
            ImportVariantenToSoftware(importHelper, varianten, afaVarStammList, wirtschaftsjahr, progressBar, abschluss);
          }
        }
      }
      else
      {
        foreach (var wirtschaftsjahr in wirtschaftsjahreList)
        {
          var importAbschliessen = false;

          var importWJ = configuration.ImportOptions.Wirtschaftsjahre.Find(wj => wj.Von == wirtschaftsjahr.Von && wj.Bis == wirtschaftsjahr.Bis);
          if (importWJ != null)
          {
            if (importWJ.TransferWj != true)
            {
              continue;
            }

            // A configured year in state Done is imported and closed, an Open one is imported and
            // left open. Any other state leaves it open.
            switch (importWJ.State)
            {
              case ConfigWirtschaftsjahr.WjState.Done:
                importAbschliessen = true;
                break;
              case ConfigWirtschaftsjahr.WjState.Open:
                importAbschliessen = false;
                break;
            }
          }
          else if (configuration.ConfigType == ImportConfigurationBase.ConfigurationType.Mandant)
          {
            continue;
          }

          var afaVarStammList = importHelper.WjVerwaltung.GetAllAfAVarianten();

          TraceHelper.AddProtokollMessageBold(String.Format("Import von WJ {0}-{1}", wirtschaftsjahr.Von.ToString ("dd.MM.yyyy"), wirtschaftsjahr.Bis.ToString ("dd.MM.yyyy")), TraceHelper.BuchungsKreisOderVarianteKeine);

          ImportVariantenToSoftware(importHelper, varianten, afaVarStammList, wirtschaftsjahr, progressBar, importAbschliessen);
        }
      }

      if (wjVonToSearch != null)
      {
        if (importHelper.GetAktuellesJahrFestschreiben() != null)
        {
          if (importHelper.GetAktuellesJahrFestschreiben().Value)
          {
            importHelper.AktuellesJahrFestschreiben();
          }
        }
      }

      progressBar.Hide();
    }

    /// <summary>
    /// Returns at most one warning: one is added when any stored movement falls outside every
    /// fiscal year lying completely inside the given range. A movement without a date also counts
    /// as outside, because all its comparisons are false. If no year lies inside the range, any
    /// movement at all triggers the warning.
    /// </summary>
    public List<String> AnalyzeBewegungen(DateTime importWjVon, DateTime importWjBis, List<Wirtschaftsjahr> wirtschaftsjahre)
    {
      List<String> retList = new List<string>();

      // liegt eine Buchung außerhalb der ausgewählten Wirtschaftsjahre, dann wird eine Warnung ausgegeben
      List<Wirtschaftsjahr> filteredWjList = new List<Wirtschaftsjahr>();
      bool warningExists;

      foreach (Wirtschaftsjahr iter in wirtschaftsjahre)
      {
        if (iter.Von >= importWjVon && iter.Bis <= importWjBis)
        {
          filteredWjList.Add(iter);
        }
      }

      warningExists = false;
      foreach (List<Bewegung> bewegungList in _bewegungen.Values)
      {
        foreach (Bewegung bew in bewegungList)
        {
          bool found = false;
          for (int i = 0, count = filteredWjList.Count; i < count; i++)
          {
            if (bew.Datum >= filteredWjList[i].Von && bew.Datum <= filteredWjList[i].Bis)
            {
              found = true;
              break;
            }
          }
          if (!found)
          {
            retList.Add("In den Quelldaten existieren Bewegungen, die außerhalb der aktuellen Wirtschaftsjahr-Selektion liegen.");
            warningExists = true;
            break;
          }
        }
        if (warningExists)
        {
          // damit nicht für jedes Wirtschaftsgut eine Meldung ausgegeben wird
          break;
        }
      }

      return retList;
    }

    /// <summary>
    /// Opens a software connection and finds the fiscal year beginning at the given date. For each
    /// variant entry that names a restoration-area transfer asset by external ID, it looks up the
    /// entry's owner asset and the named asset in memory and hands both to
    /// CompleteSanierungsGebietUmbuchungWg. Each lookup failure is traced as an error.
    /// </summary>
    private void CompleteSanierungsAfAWg(Configuration.ConfigAfAVariante afaVariante, Wirtschaftsjahr wirtschaftsjahr)
    {
      using (IAnlConnection conn = AnlConnectionManager.CreateConnection())
      {
        var anlWJ = conn.GetAnlProject().FindWj(wirtschaftsjahr.Von);

        if (anlWJ != null)
        {
          foreach (var kv in _variantenDaten)
          {
            foreach (var variantenDaten in kv.Value.Where(variantenDaten => variantenDaten.SanierungsGebietUmbuchungWgId != null))
            {
              var wgStammUmbuchung = GetWGStammByUniqueWgId(kv.Key);
              if (wgStammUmbuchung != null)
              {
                var wgStammSanierung = FindWirtschaftsgutStamm(variantenDaten.SanierungsGebietUmbuchungWgId.GetValueOrDefault());
                if (wgStammSanierung != null)
                {
                  CompleteSanierungsGebietUmbuchungWg(afaVariante, anlWJ, wgStammSanierung, wgStammUmbuchung);
                }
                else
                {
                  Static.TraceError($"Umbuchungs-wgStamm mit ID {kv.Key} nicht gefunden");
                }
              }
              else
              {
                Static.TraceError($"wgStamm mit ID {kv.Key} nicht gefunden");
              }
            }
          }
        }
        else
        {
          Static.TraceError($"Wirtschaftsjahr zu Beginn {wirtschaftsjahr.Von} nicht gefunden");
        }
      }
    }

    /// <summary>
    /// Finds both assets in the software year by account, number and additional number (missing
    /// parts as 0), takes the configured variant of the second one and sets the first as its
    /// restoration transfer asset. A result of 0 from the update call commits; any other result
    /// aborts and logs that code. If BeginUpdate does not return 0, nothing is changed and nothing
    /// is logged.
    /// </summary>
    private static void CompleteSanierungsGebietUmbuchungWg(Configuration.ConfigAfAVariante afaVariante, Dorrinex.BusinessModel.Anl.AnlConnect.IAnlWirtschaftsjahr anlWJ,
                                                            WirtschaftsgutStamm wgStammUmbuchung, WirtschaftsgutStamm wgStammSanierung)
    {
      var wgUmbuchung = anlWJ.WirtschaftsgutVerwaltung.FindWirtschaftsgut(wgStammUmbuchung.FibuKonto.GetValueOrDefault(),
                                                                          wgStammUmbuchung.Nummer.GetValueOrDefault(),
                                                                          wgStammUmbuchung.ZusatzNummer.GetValueOrDefault());

      if (wgUmbuchung != null)
      {
        var wgSanierung = anlWJ.WirtschaftsgutVerwaltung.FindWirtschaftsgut(wgStammSanierung.FibuKonto.GetValueOrDefault(),
                                                                            wgStammSanierung.Nummer.GetValueOrDefault(),
                                                                            wgStammSanierung.ZusatzNummer.GetValueOrDefault());
        if (wgSanierung != null)
        {
          var wgVariante = wgSanierung.Varianten.Find(afaVariante.DorrinexNumber);
          if (wgVariante != null)
          {
            if (wgVariante.BeginUpdate(wgVariante.GetContext()) == 0)
            {
              var retVal = wgVariante.SetSanierungUmbuchungsWg(wgUmbuchung);
              if (retVal == 0)
              {
                wgVariante.CommitUpdate();
              }
              else
              {
                wgVariante.AbortUpdate();
                Static.TraceError($"Sanierungs-Umbuchungs-Wg konnte nicht gesetzt werden ({retVal}), " +
                                  $"SanierungsWg: {GetWgStammLogString(wgStammSanierung)} (Variante {afaVariante.DorrinexNumber}," +
                                   "UmbuchungsWg: " + GetWgStammLogString(wgStammUmbuchung));
              }
            }
          }
          else
          {
            Static.TraceError($"AfA-Variante {afaVariante.DorrinexNumber} des Sanierungs-WG nicht gefunden: {GetWgStammLogString(wgStammSanierung)}");
          }
        }
        else
        {
          Static.TraceError($"Sanierungs-Wirtschaftsgut nicht gefunden: {GetWgStammLogString(wgStammSanierung)}");
        }
      }
      else
      {
        Static.TraceError("Umbuchungs-Wirtschaftsgut nicht gefunden: " + GetWgStammLogString(wgStammUmbuchung));
      }
    }

    /// <summary>
    /// Formats an asset as " account-number/additional", with missing parts as 0, for example "
    /// 4800-12/0".
    /// </summary>
    private static string GetWgStammLogString(WirtschaftsgutStamm wgStamm)
    {
      return $" {wgStamm.FibuKonto.GetValueOrDefault()}-{wgStamm.Nummer.GetValueOrDefault()}/{wgStamm.ZusatzNummer.GetValueOrDefault()}";
    }

    /// <summary>
    /// Imports every asset into one fiscal year, once for each configured variant with a positive
    /// target number and the transfer flag set. Master data of repeated asset numbers is aligned
    /// first. Created movements are collected per variant so that reversals can afterwards be
    /// repeated in the variant where their original movement was created.
    /// </summary>
    private void ImportVariantenToSoftware(SoftwareImportHelper importHelper, List<Configuration.ConfigAfAVariante> varianten, List<VariantenStamm> afaVarStammList, Wirtschaftsjahr wirtschaftsjahr, IProgress progressBar, bool bFestschreiben)
    {

      var anlWJ = importHelper.GetWirtschaftsjahr(wirtschaftsjahr.Von, wirtschaftsjahr.Bis);

      // Groups by account, number and additional number only to report how many distinct assets
      // were read.
      IEnumerable<IGrouping<Tuple<ulong?, ulong?, ulong?>, WirtschaftsgutStamm>> foundWgStamme = _wgDictByUniqueID.Values.GroupBy(wgStamm => Tuple.Create(wgStamm.FibuKonto, wgStamm.Nummer, wgStamm.ZusatzNummer)).Where(g => g.Count() > 0);
      TraceHelper.AddProtokollMessage(string.Format("{0} gelesene Wirtschaftsgüter", foundWgStamme.Count()), TraceHelper.BuchungsKreisOderVarianteKeine);

      if (importHelper.WgImportModus == Configuration.ImportOptions.WirtschaftsgutImportModus.NeueWg)
      {
        TraceHelper.AddProtokollMessage("Die Option 'Nur neue Wirtschaftsgüter importieren' ist aktiv", TraceHelper.BuchungsKreisOderVarianteKeine);
      }

      // Workaround
      // Verbesserung: Merge in Vista-DB
      MergeWgStammdatenAusAfAVariantenDuplikaten();

      Dictionary<Configuration.ConfigAfAVariante, Dictionary<Bewegung, BewegungAngelegt>> angelegteBewegungenAllerVarianten = new Dictionary<Configuration.ConfigAfAVariante, Dictionary<Bewegung, BewegungAngelegt>>();

      foreach (var varianteConfig in varianten)
      {
        if ((varianteConfig.DorrinexNumber > 0) && varianteConfig.Uebernehmen)
        {
          var enthaeltSchon = angelegteBewegungenAllerVarianten.ContainsKey(varianteConfig);

          angelegteBewegungenAllerVarianten.Add(varianteConfig, new Dictionary<Bewegung, BewegungAngelegt>());

          Dictionary<Bewegung, BewegungAngelegt> angelegteBewegungenEinerVariante = new Dictionary<Bewegung, BewegungAngelegt>();

          progressBar.SetCaption(string.Format("WJ {0} - {1}: Importiere Wirtschaftsgüter - AfA-Variante {2}", wirtschaftsjahr.Von.ToString("dd.MM.yyy"), wirtschaftsjahr.Bis.ToString("dd.MM.yyyy"), varianteConfig.DorrinexNumber));
          progressBar.SetMax(_wgDictByUniqueID.Values.Count + 1);

          TraceHelper.AddProtokollMessage(string.Format("Import AfA-Variante {0}:", varianteConfig.DorrinexNumber), varianteConfig.DorrinexNumber);
          // The helper counters are reset per variant, so the reported counts cover that variant
          // alone.
          importHelper.AnzahlNeueWg = 0;
          importHelper.AnzahlNeueAfAVarianten = 0;
          importHelper.AnzahlUpdatedWg = 0;

          var anzahlWgVorher = importHelper.GetAnzahlWgInSoftware(wirtschaftsjahr.Von, wirtschaftsjahr.Bis, varianteConfig.DorrinexNumber);

          using (new BenchmarkLogHelper(BenchmarkLogger.BenchmarkLogId.ImportToSoftware))
          {
            foreach (var wgStamm in _wgDictByUniqueID.Values)
            {
              progressBar.Counter();

              using (new BenchmarkLogHelper(BenchmarkLogger.BenchmarkLogId.ImportToSoftwareWg))
              {
                ImportWgStamm(importHelper, varianten, afaVarStammList, wirtschaftsjahr, bFestschreiben, wgStamm, varianteConfig, out angelegteBewegungenEinerVariante);
              }
              if (angelegteBewegungenEinerVariante != null)
              {
                foreach (var bewAnlKV in angelegteBewegungenEinerVariante)
                {
                  // The first created entry per original movement is kept for each variant.
                  if (!angelegteBewegungenAllerVarianten[varianteConfig].ContainsKey(bewAnlKV.Key))
                  {
                    angelegteBewegungenAllerVarianten[varianteConfig].Add(bewAnlKV.Key, bewAnlKV.Value);
                  }
                }
              }
            }
          }
          CompleteSanierungsAfAWg(varianteConfig, wirtschaftsjahr);
          if (importHelper.AnzahlNeueWg > 0)
          {
            TraceHelper.AddProtokollMessage(String.Format("{0} Wirtschaftsgüter angelegt", importHelper.AnzahlNeueWg), varianteConfig.DorrinexNumber);
          }
          if (importHelper.AnzahlNeueAfAVarianten > 0)
          {
            TraceHelper.AddProtokollMessage(String.Format("{0} AfA-Varianten an Wirtschaftsgütern angelegt", importHelper.AnzahlNeueAfAVarianten), TraceHelper.BuchungsKreisOderVarianteKeine);
          }
          TraceHelper.AddProtokollMessage(String.Format("{0} Wirtschaftsgüter aktualisiert", importHelper.AnzahlUpdatedWg), varianteConfig.DorrinexNumber);

          if ((importHelper.AnzahlUpdatedWg > 0) && (importHelper.WgImportModus == Configuration.ImportOptions.WirtschaftsgutImportModus.NeueWg))
          {
            TraceHelper.AddError("Es wurden Wirtschaftsgüter aktualisiert, obwohl die Option 'Nur neue Wirtschaftsgüter importieren' aktiv ist");
          }

          var anzahlWgNachher = importHelper.GetAnzahlWgInSoftware(wirtschaftsjahr.Von, wirtschaftsjahr.Bis, varianteConfig.DorrinexNumber);
          if (anzahlWgVorher > 0)
          {
            TraceHelper.AddProtokollMessage(String.Format("{0} Wirtschaftsgüter vor Import", anzahlWgVorher), varianteConfig.DorrinexNumber);
          }
          TraceHelper.AddProtokollMessage(String.Format("{0} Wirtschaftsgüter nach Import", anzahlWgNachher), varianteConfig.DorrinexNumber);
        }
      }

      // #7521 Wenn AfA-Varianten gesplittet werden, bleiben in den Buchungen der Headervariante die Bewegungen "vor Update" an Trümmer'n überall verstreut liegen
      // wird oben absichtlich die ConfigAfAVariante als Key genommen #12156
      foreach (var config2BewegungAngelegtDict in angelegteBewegungenAllerVarianten)
      {
        foreach (var bewegung2BewegungAngelegtKv in config2BewegungAngelegtDict.Value)
        {
          var originalBewegung = bewegung2BewegungAngelegtKv.Key;
          // For each reversal, movements created in other variants are searched for the one whose
          // sequence number equals the reversal's original sequence number. The copy then points
          // to the sequence number of the movement created from it. When several variants match,
          // the last one searched supplies the number. Only a found match leads to a repeated
          // import.
          if (originalBewegung.BuSchl == "BUSCHL_STORNO")
          {
            // wird dann nochmal in der richtigen Configvariante angelegt damit die richtige Zielvariante in 
            // der Vistadatenbank bei OriginalStornoBelegLaufendeNummer gefunden wird und die in der Vistadatenbank
            // liegende Bewegung korrigiert werden kann
            Bewegung zusatzWg = new Bewegung(originalBewegung.UniqueWGId);
            zusatzWg.BuSchl = "BUSCHL_STORNO";
            zusatzWg.Datum = originalBewegung.Datum;
            zusatzWg.Betrag = originalBewegung.Betrag;
            zusatzWg.Status = originalBewegung.Status;
            zusatzWg.BuchungsText = originalBewegung.BuchungsText;

            // die Bewegung in den Configvarianten mit abweichender Zielvariante suchen
            bool found = false;
            foreach (var config2BewegungAngelegtDict2 in angelegteBewegungenAllerVarianten)
            {
              if (config2BewegungAngelegtDict2.Key.DorrinexNumber != config2BewegungAngelegtDict.Key.DorrinexNumber)
              {
                foreach (var bewegung2BewegungAngelegtKv2 in config2BewegungAngelegtDict2.Value)
                {
                  if (bewegung2BewegungAngelegtKv2.Value != null)
                  {
                    if (bewegung2BewegungAngelegtKv2.Key.LaufendeNummer == originalBewegung.OriginalStornoBelegLaufendeNummer)
                    {
                      // Bewegung wurde nochmal in einer anderen Zielvariante gefunden
                      zusatzWg.OriginalStornoBelegLaufendeNummer = bewegung2BewegungAngelegtKv2.Value.LaufendeNummer;
                      found = true;
                      break;
                    }
                  }
                }
              }
            }

            if (found)
            {
              importHelper.ImportBewegungenStorno(config2BewegungAngelegtDict.Key, anlWJ, zusatzWg);
            }
          }
        }
      }
    }

    /// <summary>
    /// Decides whether one asset belongs in this year and variant, gathers its data for that
    /// variant and hands it to the helper. The asset is skipped when acquired after the year end,
    /// disposed before the year start, bound to another non-zero variant, deselected, or when its
    /// earliest dated movement lies after the year end. angelegteBewegungen is null for a skipped
    /// asset.
    /// </summary>
    private void ImportWgStamm(SoftwareImportHelper importHelper, List<Configuration.ConfigAfAVariante> varianten, List<VariantenStamm> afaVarStammList, Wirtschaftsjahr wirtschaftsjahr, bool bFestschreiben, WirtschaftsgutStamm wgStamm, Configuration.ConfigAfAVariante variante, out Dictionary<Bewegung, BewegungAngelegt> angelegteBewegungen)
    {
      bool bImport = true;

      // Nur relevante Wirtschaftsgüter importieren
      if (wgStamm.AnschaffungsDatum != null)
      {
        if (wgStamm.AnschaffungsDatum > wirtschaftsjahr.Bis)
        {
          bImport = false;
        }
      }
      if (wgStamm.AbgangsDatum != null)
      {
        if (wgStamm.AbgangsDatum < wirtschaftsjahr.Von)
        {
          bImport = false;
        }
      }

      if (wgStamm.Variante != null)
      {
        if (wgStamm.Variante.Value != 0)
        {
          if (wgStamm.Variante.Value != variante.ExternalID)
          {
            bImport = false;
          }
        }
      }

      if (WgImportSelection != null)
      {
        if (bImport)
        {
          if (IndividualSoftwareHacksBase.Instance.HatWechselndeWgNummern())
          {
            TraceHelper.AddWarning("Die Selektion der zu importierenden Wirtschaftsgütern wird für diesen Importtyp nicht unterstützt");
          }
          else
          {
            Boolean bData = false;
            // The selection only decides when GetData finds an entry for the asset; otherwise the
            // asset keeps its current decision.
            if (WgImportSelection.GetData(wgStamm.FibuKonto.GetValueOrDefault(), wgStamm.Nummer.GetValueOrDefault(), wgStamm.ZusatzNummer.GetValueOrDefault(), variante.DorrinexNumber, out bData))
            {
              bImport = bData;
            }
          }
        }
      }

      VariantenDaten variantenDaten = GetVariantenDaten(wgStamm.UniqueID, variante);
      // Without matching variant data, a configuration with a single variant takes the asset's
      // first variant entry.
      if ((variantenDaten == null) && (varianten.Count == 1))
      {
        List<VariantenDaten> variantenDatenList = GetVariantenDatenList(wgStamm.UniqueID);
        if (variantenDatenList != null && variantenDatenList.Count > 0)
        {
          variantenDaten = variantenDatenList[0];
        }
      }

      List<PeriodenDaten> periodenDatenList = GetPeriodenDatenList(wgStamm.UniqueID, variante.ExternalID);
      List<Bewegung> bewegungenList = GetBewegungenList(wgStamm.UniqueID, variante.ExternalID);
      List<Foerderung> foerderungenList = GetFoerderungenList(wgStamm.UniqueID, variante.ExternalID);
      // Movements with the key BUSCHL_KEIN are neither imported nor considered for the
      // earliest-date check. Min over nullable dates yields null when no dated movement remains.
      bewegungenList = bewegungenList.Where(bewegung => bewegung.BuSchl != "BUSCHL_KEIN").ToList();
      var minBewegungsDatum = bewegungenList.Where(bewegung => bewegung.Datum != null).Min(bewegung => bewegung.Datum);
      if (minBewegungsDatum != null)
      {
        if (minBewegungsDatum.Value > wirtschaftsjahr.Bis)
        {
          bImport = false;
        }
      }

      VariantenStamm afaVarStamm = null;
      if (afaVarStammList != null)
      {
        if (variantenDaten != null)
        {
          afaVarStamm = afaVarStammList.Find(delegate (VariantenStamm afaVarStammIter)
          {
            return afaVarStammIter.ID == variantenDaten.Id && afaVarStammIter.WjId == wirtschaftsjahr.WjId;
          });
        }
      }

      if (bImport)
      {
        // Every movement enters as a key with a null value, and the helper receives this
        // dictionary together with the data.
        angelegteBewegungen = new Dictionary<Bewegung, BewegungAngelegt>();
        foreach (Bewegung bew in bewegungenList)
        {
          angelegteBewegungen.Add(bew, null);
        }
        importHelper.ImportWirtschaftsgut(wgStamm, variante, variantenDaten, afaVarStamm, periodenDatenList, angelegteBewegungen, foerderungenList, wirtschaftsjahr, bFestschreiben);
      }
      else
      {
        angelegteBewegungen = null;
      }
    }

    /// <summary>
    /// Gives a fresh number to every asset after the first within each group sharing account,
    /// number, additional number and variant (missing parts as 0). Numbering starts at the larger
    /// of the highest in-memory number on that account plus 1 and the software's next free number,
    /// so with 20 in memory and 25 free the repeats become 25, 26 and so on. Groups renumbered
    /// earlier raise the in-memory maximum for later ones.
    /// </summary>
    public void GenerateNewNumbersForDuplicateAssets(DateTime dateInWj)
    {
      using (IAnlConnection conn = AnlConnectionManager.CreateConnection())
      {
        var anlWj = conn.GetAnlProject().FindWj(dateInWj);
        if (anlWj != null)
        {
          // Find wg-stammdaten with duplicated inventory numbers.
          var duplicatedWgList = _wgDictByUniqueID.Values
            .GroupBy(stamm => Tuple.Create(stamm.FibuKonto.GetValueOrDefault(), stamm.Nummer.GetValueOrDefault(), stamm.ZusatzNummer.GetValueOrDefault(), stamm.Variante.GetValueOrDefault()))
            .Where(group => group.Count() > 1)
            .Select(group => group.ToList());

          foreach (var duplicatedWgStammGroup in duplicatedWgList)
          {
            var firstWg = duplicatedWgStammGroup.First();

            // Determine the next valid inventory number.
            var lastStamm = _wgDictByUniqueID.Values.Where(stamm => stamm.FibuKonto == firstWg.FibuKonto).Max(stamm => stamm.Nummer.GetValueOrDefault());
            var nextNumber = anlWj.WirtschaftsgutVerwaltung.GetNextFreeWirtschaftsgutNummer(firstWg.FibuKonto.GetValueOrDefault());
            nextNumber = Math.Max(lastStamm + 1, nextNumber);

            foreach (var wgStamm in duplicatedWgStammGroup.Skip(1))
            {
              // Only the first renumbering records the original, so UnDoAccountConversion returns
              // to the imported number.
              if (wgStamm.OriginalNummer == null)
              {
                wgStamm.OriginalNummer = wgStamm.Nummer;
              }
              wgStamm.Nummer = nextNumber;
              ++nextNumber;
            }
          }
        }
      }
    }

    /// <summary>
    /// Sets the same additional number on every asset, and on every movement that has both a target
    /// account and a target number. No original values are stored here;
    /// UnDoAdditionalNumberAssignment restores only where OriginalZusatzNummer or
    /// OriginalUmbuchZusatznummer is already set.
    /// </summary>
    public void DoAdditionalNumberAssignment (ulong additionalNumber)
    {
      foreach (WirtschaftsgutStamm iter in WgDictByUniqueID.Values)
      {
        iter.ZusatzNummer = additionalNumber;
      }

      // #14141 Zusatznummer in Bewegungen setzen
      foreach (var iter in _bewegungen.Values.SelectMany(iter => iter))
      {
        if (iter.UmbuchKonto != null)
        {
          if (iter.UmbuchAnlagennummer != null)
          {
            iter.UmbuchZusatznummer = additionalNumber;
          }
        }
      }
    }

    /// <summary>
    /// Entries without a stored original keep the assigned additional number.
    /// </summary>
    public void UnDoAdditionalNumberAssignment()
    {
      foreach (WirtschaftsgutStamm wg in WgDictByUniqueID.Values)
      {
        if (wg.OriginalZusatzNummer != null)
        {
          wg.ZusatzNummer = wg.OriginalZusatzNummer;
        }
      }

      // #14141 Zusatznummer in Bewegungen wiederherstellen
      foreach (var iter in _bewegungen.Values.SelectMany(iter => iter))
      {
        if (iter.OriginalUmbuchZusatznummer != null)
        {
          iter.UmbuchZusatznummer = iter.OriginalUmbuchZusatznummer;
        }
      }
    }

    /// <summary>
    /// Restores account, asset number, period account, target account and target number wherever an
    /// original is stored. After CorrectFibuKonten the stored original account is the shortened
    /// one, and after GenerateNewNumbersForDuplicateAssets the stored number is the imported one.
    /// </summary>
    public void UnDoAccountConversion()
    {
      foreach (WirtschaftsgutStamm wg in WgDictByUniqueID.Values)
      {
        if (wg.OriginalFibuKonto != null)
        {
          wg.FibuKonto = wg.OriginalFibuKonto;
        }
        if (wg.OriginalNummer != null)
        {
          wg.Nummer = wg.OriginalNummer;
        }
      }

      foreach (var pdList in _periodenDaten.Values.SelectMany(iter => iter))
      {
        if (pdList.OriginalFibuKonto != null)
        {
          pdList.FibuKonto = pdList.OriginalFibuKonto;
        }
      }
      foreach (var ba in _bewegungen.Values.SelectMany(iter => iter))
      {
        if (ba.OriginalUmbuchKonto != null)
        {
          ba.UmbuchKonto = ba.OriginalUmbuchKonto;
        }
        if (ba.OriginalUmuchAnlagennummer != null)
        {
          ba.UmbuchAnlagennummer = ba.OriginalUmuchAnlagennummer;
        }
      }
    }

    /// <summary>
    /// Maps accounts and asset numbers through kontoMappingList. Master accounts are converted from
    /// their stored original, so repeating the call does not compound. Period and transfer accounts
    /// are converted from their current value. Asset numbers are replaced by old number alone,
    /// whatever the account: the first asset with number 12 fixes what every later 12, including
    /// transfer targets, becomes.
    /// </summary>
    public void DoAccountConversion (KontoMappingList kontoMappingList, Configuration.ImportOptions.WgNummerVergabeEnum wgNummernVergabe)
    {
      var anlagennummerReplaceDict = new Dictionary<ulong, ulong>();
      foreach (WirtschaftsgutStamm stamm in WgDictByUniqueID.Values)
      {
        if (stamm.FibuKonto != null)
        {
          var oldKonto = stamm.OriginalFibuKonto.GetValueOrDefault();
          stamm.FibuKonto = kontoMappingList.ConvertKonto(oldKonto);
          // #7499 darf für mehrere WGs (der gleichen AfA) nur die gleiche Nummer vergeben werden
          var oldNummer = stamm.Nummer.GetValueOrDefault();
          ulong replNummer;
          if (!anlagennummerReplaceDict.TryGetValue(oldNummer, out replNummer))
          {
            stamm.Nummer = kontoMappingList.ConvertWgNummer(oldKonto, stamm.FibuKonto.GetValueOrDefault(), oldNummer, wgNummernVergabe);
            anlagennummerReplaceDict.Add(oldNummer, stamm.Nummer.GetValueOrDefault());
          }
          else
          {
            stamm.Nummer = replNummer;
          }
        }
      }
      foreach (var pdList in _periodenDaten.Values.SelectMany(iter => iter))
      {
        if (pdList.FibuKonto != null)
        {
          pdList.FibuKonto = kontoMappingList.ConvertKonto(pdList.FibuKonto.Value);
        }
      }
      foreach (var ba in _bewegungen.Values.SelectMany(iter => iter))
      {
        if (ba.UmbuchKonto != null)
        {
          ba.UmbuchKonto = kontoMappingList.ConvertKonto(ba.UmbuchKonto.Value);
        }

        if (ba.UmbuchAnlagennummer != null)
        {
          ulong newUmbuchAnlagennummer;
          // A target number that belongs to no asset seen above keeps its value and only a warning
          // is logged.
          if (anlagennummerReplaceDict.TryGetValue(ba.UmbuchAnlagennummer.Value, out newUmbuchAnlagennummer))
          {
            ba.UmbuchAnlagennummer = newUmbuchAnlagennummer;
          }
          else
          {
            TraceHelper.AddWarning($"Die neue Umbuchungs-Wg-Nummer {ba.UmbuchAnlagennummer.GetValueOrDefault()} " +
                                   $"für die Bewegung {ba.BuSchl} {ba.BuchungsText} zum " +
                                   $"{ba.Datum.GetValueOrDefault():dd.MM.yyyy}) konnte nicht ermittelt werden");
          }
        }
      }
    }

    /// <summary>
    /// Aligns cost-distribution and free-field lists of keyed masters that share number and
    /// additional number, whatever their account, for example key "12-0", or "12" when the
    /// additional number is missing. The first record seen per key is the reference and later ones
    /// take over its lists. A later record that has a list where the reference has none keeps it
    /// and logs an internal message. Records without a number are skipped with a log entry.
    /// </summary>
    private void MergeWgStammdatenAusAfAVariantenDuplikaten ()
    {
      var wgStammNummerDict = new Dictionary<String, WirtschaftsgutStamm>();
      foreach (var iter in _wgDict.Values)
      {
        if (!iter.Nummer.HasValue)
        {
          // kommt normalerweise nicht vor, ist aber im Debbuger mal aufgetreten...
          SoftwareImportHelper.ANLINTERNALLOG("Unerwartetes Ereignis.");
          continue;
        }

        String wgNummer = iter.Nummer.Value.ToString();
        if (iter.ZusatzNummer.HasValue)
        {
          wgNummer += String.Format("-{0}", iter.ZusatzNummer.Value);
        }

        if (!wgStammNummerDict.ContainsKey(wgNummer))
        {
          wgStammNummerDict.Add(wgNummer, iter);
        }
        else
        {
          if (iter.KostAufteilungList != null && wgStammNummerDict[wgNummer].KostAufteilungList == null)
          {
            SoftwareImportHelper.ANLINTERNALLOG("Unerwartetes Ereignis.");
          }
          else
          {
            iter.KostAufteilungList = wgStammNummerDict[wgNummer].KostAufteilungList;
          }

          if (iter.FreiesFeldValueList != null && wgStammNummerDict[wgNummer].FreiesFeldValueList == null)
          {
            SoftwareImportHelper.ANLINTERNALLOG("Unerwartetes Ereignis.");
          }
          else
          {
            iter.FreiesFeldValueList = wgStammNummerDict[wgNummer].FreiesFeldValueList;
          }
        }
      }
    }
  }
}
