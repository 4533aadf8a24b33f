/*
 * Caches Wirtschaftsjahr lists per Mandant, and lists of KostenStelle, Standort, IAB and
 * VariantenStamm keyed by Mandant and wjId, plus IABAnschaffung lists keyed additionally by iabId.
 * ReadFromVistaDB loads them from a VistaDB database, and the ReadExternal methods add rows from
 * another source, some merging with matching entries and others appending. WriteDataToVistaDB
 * stores everything back in one transaction. ImportToSoftware filters the years by the import
 * options and passes them, with their dependent data, to SoftwareImportHelper, and ImportIABs does
 * the same for IABs. Every Get accessor creates and stores an empty list for an unknown key and
 * returns the live list, so adding to that list changes the cache.
 */
using Common.Business.Anl.ImportTool.Configuration;
using Dorrinex.Configuration;
using Dorrinex.Diagnostics;
using Dorrinex.Framework.Base;
using Dorrinex.Sys.Win32;
using System;
using System.Collections.Generic;
using System.Data.Common;
using VistaDB.Provider;
using System.IO;

namespace Common.Business.Anl.ImportTool.Convert
{
    public class WirtschaftsjahrVerwaltung
    {
        /// <summary>
        /// Debug log file path. It stays null unless the constructor finds logging enabled, and
        /// WriteDataToVistaDB writes log lines only when it is set.
        /// </summary>
        private string _wirtschaftsjahrVerwaltungWriteDebugFilePath;

        /// <summary>
        /// Wirtschaftsjahr lists per Mandant number. The number of keys matters, because
        /// GetWirtschaftsjahreCurrentMandant, ImportToSoftware and ImportIABs act only when exactly
        /// one Mandant is present.
        /// </summary>
        private Dictionary<ulong, List<Wirtschaftsjahr>> _wirtschaftsJahre = new Dictionary<ulong, List<Wirtschaftsjahr>>();
        /// <summary>
        /// Keyed by (Mandant, wjId). KeyValuePair has no own Equals, so the default value-type
        /// comparison treats two keys as equal when both numbers match. ImportToSoftware gives a
        /// wjId of 0 its own meaning.
        /// </summary>
        private Dictionary<KeyValuePair<ulong, ulong>, List<KostenStelle>> _kostenStellen = new Dictionary<KeyValuePair<ulong, ulong>, List<KostenStelle>>();
        private Dictionary<KeyValuePair<ulong, ulong>, List<Standort>> _standorte = new Dictionary<KeyValuePair<ulong, ulong>, List<Standort>>();
        private Dictionary<KeyValuePair<ulong, ulong>, List<IAB>> _iabDict = new Dictionary<KeyValuePair<ulong, ulong>, List<IAB>>();
        /// <summary>
        /// Keyed by Mandant, wjId and the IAB id string. Tuple compares all three parts by value,
        /// so the string must match exactly, including case.
        /// </summary>
        private Dictionary<Tuple<ulong, ulong, string>, List<IABAnschaffung>> iabAnschaffungen = new Dictionary<Tuple<ulong, ulong, string>, List<IABAnschaffung>>();
        private Dictionary<KeyValuePair<ulong, ulong>, List<VariantenStamm>> _variantenStammDict = new Dictionary<KeyValuePair<ulong, ulong>, List<VariantenStamm>>();

        public WirtschaftsjahrVerwaltung()
        {
            // The enabling setting lives in an ini file in a subfolder of the user's roaming
            // application-data folder; without that file, logging stays off.
            var iniPath = System.IO.Path.Combine(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DORRINEX"), "Todebug.ini");
            if (File.Exists(iniPath))
            {
                var iniFile = new IniFile(iniPath);
                // A missing entry reads as 0 and leaves logging off; any non-zero value turns it
                // on.
                var tInt = iniFile.ReadIniInt32("ANL", "ImportToolDebugLog", 0);
                if (tInt!=0)
                {
                    _wirtschaftsjahrVerwaltungWriteDebugFilePath = ProfileHelper.GetProfileLocation(new ProfileContext(ProfileType.User, ModuleNumber.Anl, 0, "ImportToolDebugLog"));
                    // The file name is joined to the profile folder with a forward slash.
                    _wirtschaftsjahrVerwaltungWriteDebugFilePath += "/importtooldebug.log";
                }
            }
        }

        /// <summary>
        /// Searches the Mandant's years for one whose Von..Bis range contains the date, with both
        /// ends inclusive. The loop does not stop at a hit, so if ranges overlap, the last matching
        /// year in list order is returned. An unknown Mandant or no hit gives null, and no list is
        /// created.
        /// </summary>
        public Wirtschaftsjahr FindWirtschaftsjahr(ulong mdtID, DateTime dtInWj)
        {
            Wirtschaftsjahr foundWj = null;

            List<Wirtschaftsjahr> wjs = null;
            if (_wirtschaftsJahre.TryGetValue(mdtID, out wjs))
            {
                foreach (var wjIter in wjs)
                {
                    if (wjIter.Von <= dtInWj && wjIter.Bis >= dtInWj)
                    {
                        foundWj = wjIter;
                    }
                }
            }

            return foundWj;
        }
        /// <summary>
        /// Returns the first year of the Mandant with the given WjId, or null. It uses TryGetValue
        /// only, so an unknown Mandant adds no key.
        /// </summary>
        public Wirtschaftsjahr FindWirtschaftsjahr(ulong mdtID, ulong wjID)
        {
            Wirtschaftsjahr foundWj = null;
            List<Wirtschaftsjahr> wjs = null;
            if (_wirtschaftsJahre.TryGetValue(mdtID, out wjs))
            {
                foundWj = wjs.Find(wjIter =>
                {
                    if (wjIter.WjId == wjID)
                    {
                        return true;
                    }
                    return false;
                });
            }
            return foundWj;
        }

        /// <summary>
        /// Get-or-create: an unknown Mandant gets a new empty list stored under its number, which
        /// raises the key count checked by the import methods. The list is sorted in place by Von
        /// on every call and returned itself, so anything a caller adds goes into the cache.
        /// </summary>
        public List<Wirtschaftsjahr> GetWirtschaftsjahre(ulong mdtId)
        {
            List<Wirtschaftsjahr> wirtschaftsjahre = null;
            if (!_wirtschaftsJahre.TryGetValue(mdtId, out wirtschaftsjahre))
            {
                wirtschaftsjahre = new List<Wirtschaftsjahr>();
                _wirtschaftsJahre.Add(mdtId, wirtschaftsjahre);
            }
            // List.Sort is not stable, so years with equal Von may change places between calls.
            wirtschaftsjahre.Sort((wj1, wj2) => { return wj1.Von.CompareTo(wj2.Von); });
            return wirtschaftsjahre;
        }

        /// <summary>
        /// Returns the sorted list of the only Mandant present, or null when there are none or
        /// several.
        /// </summary>
        public List<Wirtschaftsjahr> GetWirtschaftsjahreCurrentMandant()
        {
            if (_wirtschaftsJahre.Count == 1)
            {
                foreach (var mandantIter in _wirtschaftsJahre)
                {
                    mandantIter.Value.Sort((wj1, wj2) => { return wj1.Von.CompareTo(wj2.Von); });
                    return mandantIter.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Get-or-create for the KostenStellen of one Mandant and wjId. The returned list is the
        /// stored one, which is how ReadFromVistaDB and ReadExtenalKostData fill the cache.
        /// </summary>
        internal List<KostenStelle> GetKostenStellen(ulong mandant, ulong wjId)
        {
            List<KostenStelle> notenstellen = null;
            var key = new KeyValuePair<ulong, ulong>(mandant, wjId);
            if (!_kostenStellen.TryGetValue(key, out notenstellen))
            {
                notenstellen = new List<KostenStelle>();
                _kostenStellen.Add(key, notenstellen);
            }
            return notenstellen;
        }

        /// <summary>
        /// Builds a new list from every key's entries in dictionary enumeration order; adding to or
        /// removing from the result leaves the cache unchanged.
        /// </summary>
        internal List<KostenStelle> GetAllKostenStellen()
        {
            var all = new List<KostenStelle>();
            foreach (var iter in _kostenStellen.Values)
            {
                all.AddRange(iter);
            }
            return all;
        }

        internal List<Standort> GetAllStandorte()
        {
            var all = new List<Standort>();
            foreach (var iter in _standorte.Values)
            {
                all.AddRange(iter);
            }
            return all;
        }

        internal List<IAB> GetAllIABs()
        {
            var all = new List<IAB>();
            foreach (var iter in _iabDict.Values)
            {
                all.AddRange(iter);
            }
            return all;
        }

        internal List<Standort> GetStandorte(ulong mandant, ulong wjId)
        {
            List<Standort> standorte = null;
            var key = new KeyValuePair<ulong, ulong>(mandant, wjId);
            if (!_standorte.TryGetValue(key, out standorte))
            {
                standorte = new List<Standort>();
                _standorte.Add(key, standorte);
            }
            return standorte;
        }

        /// <summary>
        /// Get-or-create like GetKostenStellen. ReadExternalIABData also searches the returned list
        /// for duplicate ids.
        /// </summary>
        internal List<IAB> GetIABs(ulong mandant, ulong wjId)
        {
            List<IAB> iabList = null;
            var key = new KeyValuePair<ulong, ulong>(mandant, wjId);
            if (!_iabDict.TryGetValue(key, out iabList))
            {
                iabList = new List<IAB>();
                _iabDict.Add(key, iabList);
            }
            return iabList;
        }

        /// <summary>
        /// Get-or-create for the IABAnschaffungen of one IAB id within a Mandant and wjId.
        /// </summary>
        internal List<IABAnschaffung> GetIABAnschaffungen(ulong mandant, ulong wjId, string iabId)
        {
            var key = new Tuple<ulong, ulong, string>(mandant, wjId, iabId);
            List<IABAnschaffung> list;
            if (!iabAnschaffungen.TryGetValue(key, out list))
            {
                list = new List<IABAnschaffung>();
                iabAnschaffungen.Add(key, list);
            }
            return list;
        }

        internal List<VariantenStamm> GetAfAVarianten(ulong mandant, ulong wjId)
        {
            List<VariantenStamm> afaVariantenStamm = null;
            var key = new KeyValuePair<ulong, ulong>(mandant, wjId);
            if (!_variantenStammDict.TryGetValue(key, out afaVariantenStamm))
            {
                afaVariantenStamm = new List<VariantenStamm>();
                _variantenStammDict.Add(key, afaVariantenStamm);
            }
            return afaVariantenStamm;
        }
        public List<VariantenStamm> GetAllAfAVarianten()
        {
            var all = new List<VariantenStamm>();
            foreach (var entry in _variantenStammDict)
            {
                all.AddRange(entry.Value);
            }
            return all;
        }

        /// <summary>
        /// Reads Wirtschaftsjahr rows from external data into the per-Mandant lists. A row is
        /// merged into an existing year with the same Von and Bis and added otherwise. Because
        /// matching uses only the dates, a year loaded earlier by ReadFromVistaDB with the same
        /// range is updated rather than duplicated.
        /// </summary>
        public void ReadExternalData(List<DataRow> rows, VistaDBConnection connection)
        {
            foreach (var row in rows)
            {
                ulong mdtId;
                // Rows without a readable MDT_ID are filed under Mandant 0.
                if (!row.GetValue(out mdtId, "MDT_ID"))
                    mdtId = 0;

                var wj = new Wirtschaftsjahr();
                wj.ReadDataRow(row, 0, VistaDBObject.DataSource.ExternalData);
                // Rows whose Von is still DateTime.MinValue after reading are skipped and create
                // no Mandant key.
                if (wj.Von != DateTime.MinValue)
                {
                    // This call also re-sorts the list by Von and creates the Mandant key on first
                    // use.
                    var wirtschaftsjahre = GetWirtschaftsjahre(mdtId);
                    var comparison = wirtschaftsjahre.Find(wjIter =>
                    {
                        if (wjIter.Von.Equals(wj.Von))
                        {
                            if (wjIter.Bis.Equals(wj.Bis))
                            {
                                return true;
                            }
                        }
                        return false;
                    });
                    if (comparison == null)
                    {
                        wirtschaftsjahre.Add(wj);
                    }
                    else
                    {
                        // The existing object stays in the list and the freshly read one is not
                        // added.
                        comparison.MergeFromDbObject(wj);
                    }
                }
            }
        }


        /// <summary>
        /// Reads VariantenStamm rows and files each under its own MdtId and WjId. An entry with the
        /// same ID under that key is merged; otherwise the row is appended.
        /// </summary>
        public void ReadExternalAfAVarStammData(List<DataRow> rows)
        {
            foreach (var row in rows)
            {
                var afaVar = new VariantenStamm();
                afaVar.ReadDataRow(row, 0, VistaDBObject.DataSource.ExternalData);
                var varList=GetAfAVarianten(afaVar.MdtId, afaVar.WjId);
                if (varList != null)
                {
                    var var = varList.Find(iter => { return iter.ID == afaVar.ID; });
                    if (var != null)
                    {
                        var.MergeFromDbObject(afaVar);
                    }
                    else
                    {
                        varList.Add(afaVar);
                    }
                }
            }
        }

        /// <summary>
        /// Reads KostenStelle rows and keeps only those with Nummer above 0. They are appended
        /// under their MdtId and WjId without comparing against entries already there, so reading
        /// the same Nummer twice stores it twice.
        /// </summary>
        public void ReadExtenalKostData(List<DataRow> rows)
        {
            foreach (var row in rows)
            {
                var ks = new KostenStelle();
                ks.ReadDataRow(row, 0, VistaDBObject.DataSource.ExternalData);
                if (ks.Nummer > 0)
                {
                    GetKostenStellen(ks.MdtId, ks.WjId).Add(ks);
                }
            }
        }


        /// <summary>
        /// Same rule as ReadExtenalKostData: Standorte with Nummer 0 are dropped and the rest are
        /// appended without a duplicate check.
        /// </summary>
        public void ReadExtenalStandortData(List<DataRow> rows)
        {
            foreach (var row in rows)
            {
                var standort = new Standort();
                standort.ReadDataRow(row, 0, VistaDBObject.DataSource.ExternalData);
                if (standort.Nummer > 0)
                {
                    GetStandorte(standort.MdtId, standort.WjId).Add(standort);
                }
            }
        }

        /// <summary>
        /// Reads IAB rows and appends each under its MdtId and WjId, unless an entry with the same
        /// non-empty Id already exists there. In that case the existing entry is kept unchanged,
        /// not merged.
        /// </summary>
        public void ReadExternalIABData(List<DataRow> rows)
        {
            foreach(var row in rows)
            {
                var iab = new IAB();
                iab.ReadDataRow(row, 0, VistaDBObject.DataSource.ExternalData);
                var ok = true;
                var existingIabs = GetIABs(iab.MdtId, iab.WjId);
                // A null or empty Id skips the comparison, so such rows are always appended.
                if (!string.IsNullOrEmpty(iab.Id))
                {
                    var comparison = existingIabs.Find(iabIter => { return (iabIter.Id == iab.Id); });
                    if (comparison != null)
                    {
                        ok = false;
                    }
                }
                if (ok)
                    existingIabs.Add(iab);
            }
        }

        /// <summary>
        /// Reads IABAnschaffung rows and appends each under its MdtId, WjId and IabId with no
        /// filter or duplicate check.
        /// </summary>
        public void ReadExternalIABAnschaffungData(List<DataRow> rows)
        {
            foreach(var row in rows)
            {
                var iab = new IABAnschaffung();
                iab.ReadDataRow(row, 0, VistaDBObject.DataSource.ExternalData);
                GetIABAnschaffungen(iab.MdtId, iab.WjId, iab.IabId).Add(iab);
            }
        }

        /// <summary>
        /// Writes every cached list to VistaDB inside one transaction, in this order:
        /// Wirtschaftsjahre, KostenStellen, Standorte, IABs, IABAnschaffungen, VariantenStamm. If
        /// any WriteToVistaDB call throws, Commit is not reached.
        /// </summary>
        public void WriteDataToVistaDB(VistaDBConnection dbConnection, IProgress progress)
        {
            if (_wirtschaftsjahrVerwaltungWriteDebugFilePath != null)
            {
                // The file is opened in append mode and closed again for each message, so the log
                // grows across runs and each line is written out immediately.
                using (var sw = new StreamWriter(_wirtschaftsjahrVerwaltungWriteDebugFilePath, true))
                {
                    sw.WriteLine("Schreibe " + _wirtschaftsJahre.Count.ToString() + " Wirtschaftsjahr(e) in die VistaDB.");
                }
            }
            var transaction = dbConnection.BeginTransaction();
            foreach (var wjIter in _wirtschaftsJahre)
            {
                foreach (var iter in wjIter.Value)
                {
                    if (_wirtschaftsjahrVerwaltungWriteDebugFilePath != null)
                    {
                        using (var sw = new StreamWriter(_wirtschaftsjahrVerwaltungWriteDebugFilePath, true))
                        {
                            sw.WriteLine("Schreibe Wirtschaftsjahr " + iter.Von.ToString() + "-" + iter.Bis.ToString() + " in die VistaDB.");
                        }
                    }
                    iter.WriteToVistaDB(transaction);
                }
            }
            foreach (var ksIter in _kostenStellen)
            {
                foreach (var iter in ksIter.Value)
                {
                    iter.WriteToVistaDB(transaction);
                }
            }
            foreach (var standortIter in _standorte)
            {
                foreach (var entry in standortIter.Value)
                {
                    entry.WriteToVistaDB(transaction);
                }
            }
            foreach (var iabListe in _iabDict)
            {
                foreach (var iter in iabListe.Value)
                {
                    iter.WriteToVistaDB(transaction);
                }
            }
            foreach (var iabListe in iabAnschaffungen.Values)
            {
                foreach (var iter in iabListe)
                {
                    iter.WriteToVistaDB(transaction);
                }
            }
            foreach (var varStammList in _variantenStammDict)
            {
                foreach (var iter in varStammList.Value)
                {
                    iter.WriteToVistaDB(transaction);
                }
            }
            // Commits only after all six groups have been written, so the writes of one call are
            // stored together.
            transaction.Commit();
        }

        /// <summary>
        /// Loads cached data from VistaDB tables. Wirtschaftsjahre are filtered by the
        /// configuration; the other tables are read in full and appended without merging, so a
        /// second call adds every row again.
        /// </summary>
        public void ReadFromVistaDB(VistaDBConnection connection, ImportConfigurationBase configuration)
        {
            // The years set in the import configuration decide below which database years are
            // kept.
            List<ConfigWirtschaftsjahr> configWjs = configuration.GetWirtschaftsjahre(false, 0, null);
            ColumnList columnList = VistaDBHelper.GetDataColumnList(configuration, Wirtschaftsjahr.Columns, connection, Wirtschaftsjahr.TABLE_NAME);
            foreach (var iter in VistaDBHelper.GetDataRows(connection, Wirtschaftsjahr.TABLE_NAME, columnList, null))
            {
                var wj = new Wirtschaftsjahr();
                wj.ReadDataRow(iter, 0, VistaDBObject.DataSource.VistaDb);

                var comparison = configWjs.Find(configWjIter =>
                {
                    if (configWjIter.Von.Equals(wj.Von))
                    {
                        if (configWjIter.Bis.Equals(wj.Bis))
                        {
                            return true;
                        }
                    }
                    return false;
                });

                // A database year is kept when the configured year with the same Von and Bis has
                // TransferWj set to true, or otherwise when the configuration is standalone. For
                // example, a year with no configured counterpart survives only in standalone mode.
                // Kept years are filed under the year's own MandantenId.
                if (comparison != null && comparison.TransferWj.HasValue && comparison.TransferWj.Value)
                {
                    GetWirtschaftsjahre(wj.MandantenId).Add(wj);
                }
                else
                {
                    if (configuration.IsStandalone)
                    {
                        GetWirtschaftsjahre(wj.MandantenId).Add(wj);
                    }
                }
            }

            columnList = VistaDBHelper.GetDataColumnList(configuration, Standort.COLUMNS, connection, Standort.TABLE_NAME);
            foreach (var iter in VistaDBHelper.GetDataRows(connection, Standort.TABLE_NAME, columnList, null))
            {
                var standort = new Standort();
                standort.ReadDataRow(iter, 0, VistaDBObject.DataSource.VistaDb);
                GetStandorte(standort.MdtId, standort.WjId).Add(standort);
            }

            columnList = VistaDBHelper.GetDataColumnList(configuration, KostenStelle.COLUMNS, connection, KostenStelle.TABLE_NAME);
            foreach (var iter in VistaDBHelper.GetDataRows(connection, KostenStelle.TABLE_NAME, columnList, null))
            {
                var ks = new KostenStelle();
                ks.ReadDataRow(iter, 0, VistaDBObject.DataSource.VistaDb);
                GetKostenStellen(ks.MdtId, ks.WjId).Add(ks);
            }
            columnList = VistaDBHelper.GetDataColumnList(configuration, IAB.Columns, connection, IAB.TABLE_NAME);
            foreach (var iter in VistaDBHelper.GetDataRows(connection, IAB.TABLE_NAME, columnList, null))
            {
                var iab = new IAB();
                iab.ReadDataRow(iter, 0, VistaDBObject.DataSource.VistaDb);
                GetIABs(iab.MdtId, iab.WjId).Add(iab);
            }
            columnList = VistaDBHelper.GetDataColumnList(configuration, IABAnschaffung.Columns, connection, IABAnschaffung.TABLE_NAME);
            foreach (var iter in VistaDBHelper.GetDataRows(connection, IABAnschaffung.TABLE_NAME, columnList, null))
            {
                var iabAnsch = new IABAnschaffung();
                iabAnsch.ReadDataRow(iter, 0, VistaDBObject.DataSource.VistaDb);
                GetIABAnschaffungen(iabAnsch.MdtId, iabAnsch.WjId, iabAnsch.IabId).Add(iabAnsch);
            }
            columnList = VistaDBHelper.GetDataColumnList(configuration, VariantenStamm.COLUMNS, connection, "VariantenStamm");
            foreach (var iter in VistaDBHelper.GetDataRows(connection, "VariantenStamm", columnList, null))
            {
                var afaVar = new VariantenStamm();
                afaVar.ReadDataRow(iter, 0, VistaDBObject.DataSource.VistaDb);
                GetAfAVarianten(afaVar.MdtId, afaVar.WjId).Add(afaVar);
            }
        }

        /// <summary>
        /// Passes the selected Wirtschaftsjahre, then KostenStellen and Standorte, to the import
        /// helper; nothing happens unless exactly one Mandant key exists. success is never set to
        /// false here, so the method returns true.
        /// </summary>
        internal bool ImportToSoftware(SoftwareImportHelper importHelper, ImportConfigurationBase configuration)
        {
            var success = true;

            if (_wirtschaftsJahre.Count == 1)
            {
                if (_wirtschaftsJahre.Values.Count > 1)
                {
                    TraceHelper.AddWarning("Wirtschaftsjahrdaten wurden nicht eindeutig gefunden");
                }

                foreach (var entry in _wirtschaftsJahre.Values)
                {
                    // wjsToImport is the cached list itself, so the removals below are permanent.
                    // Later calls such as ImportIABs or WriteDataToVistaDB see only the kept
                    // years.
                    var wjsToImport = entry;
                    // Iterates from the end so that RemoveAt does not shift the indexes still to
                    // be visited.
                    for (int i = wjsToImport.Count - 1; i >= 0; i--)
                    {
                        // A year is kept only if the import options contain one with the same Von
                        // and Bis whose TransferWj is true. A missing match, or a TransferWj that
                        // is null or false, removes it.
                        var compareJahr = configuration.ImportOptions.Wirtschaftsjahre.Find(jahr => { return (jahr.Von == wjsToImport[i].Von) && (jahr.Bis == wjsToImport[i].Bis); });
                        if (compareJahr == null)
                        {
                            wjsToImport.RemoveAt(i);
                        }
                        else
                        {
                            if (!compareJahr.TransferWj.GetValueOrDefault())
                            {
                                wjsToImport.RemoveAt(i);
                            }
                        }
                    }
                    importHelper.ImportWirtschaftsjahre(wjsToImport);

                    // Each KostenStellen key is tied to a kept year. A wjId above 0 must equal a
                    // kept year's WjId, and a wjId of 0 falls back to the single kept year if
                    // exactly one remains. For example, with kept years of WjId 5 and 7, key wjId
                    // 7 goes to year 7, key wjId 3 is skipped, and key wjId 0 is skipped because
                    // two years remain. Only the wjId half of the key is compared.
                    foreach (var iter in _kostenStellen)
                    {
                        Wirtschaftsjahr wj = null;
                        if (iter.Key.Value > 0)
                        {
                            wj = wjsToImport.Find(wjIter => { return (wjIter.WjId == iter.Key.Value); });
                        }
                        else if (wjsToImport.Count == 1)
                        {
                            wj = wjsToImport[0];
                        }
                        if (wj != null)
                            importHelper.ImportKostenstellen(iter.Value, wj);
                    }
                    // Standorte follow the same year-matching rule as the KostenStellen above.
                    foreach (var iter in _standorte)
                    {
                        Wirtschaftsjahr wj = null;
                        if (iter.Key.Value > 0)
                        {
                            wj = wjsToImport.Find(wjIter => { return (wjIter.WjId == iter.Key.Value); });
                        }
                        else if (wjsToImport.Count == 1)
                        {
                            wj = wjsToImport[0];
                        }
                        if (wj != null)
                            importHelper.ImportStandorte(iter.Value, wj);
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Imports IABs with the same year-matching rule as ImportToSoftware, again only when
        /// exactly one Mandant key exists, and returns true.
        /// </summary>
        internal bool ImportIABs(SoftwareImportHelper importHelper)
        {
            if (_wirtschaftsJahre.Count == 1)
            {
                if (_wirtschaftsJahre.Values.Count > 1)
                {
                    TraceHelper.AddWarning("Wirtschaftsjahrdaten wurden nicht eindeutig gefunden");
                }

                foreach (var entry in _wirtschaftsJahre.Values)
                {
                    // The year list is not filtered here. If ImportToSoftware ran before, the list
                    // holds only the years that passed its filter, since both methods work on the
                    // same cached list.
                    var wjsToImport = entry;
                    foreach (var iter in _iabDict)
                    {
                        Wirtschaftsjahr wj = null;
                        if (iter.Key.Value > 0)
                        {
                            wj = wjsToImport.Find(wjIter => { return (wjIter.WjId == iter.Key.Value); });
                        }
                        else if (wjsToImport.Count == 1)
                        {
                            wj = wjsToImport[0];
                        }
                        if (wj != null)
                            importHelper.ImportIABs(iter.Value, wj);
                    }
                }
            }
            return true;
        }
    }
}
