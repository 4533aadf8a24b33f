/*
 * Provides the base for objects stored as rows of the intermediate tables. Each subclass names its
 * columns, and reading, merging, writing, updating and comparing all walk those columns and the
 * properties they name. ReadDataRow fills properties from external data (with value mappings and
 * added columns) or from a stored row, and keeps the raw values. TakeInitialVistaDbValueSnapshot
 * records a baseline, so UpdateToVistaDB sends only changed columns. CompareToSoftware asks
 * subclasses for each column's software value through GetValueFromSoftware and sorts differences
 * into errors, warnings or deferred lines; IsSelectedForImport builds on it. Columns holding a
 * VistaDBList are handed to the list and its IVistaDBListItem entries throughout.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool.IndividualSoftwareHacks;
using Common.Business.Anl.ImportTool.Validation;
using VistaDB.Provider;
using WeldeVia.Definitions.Anl;

namespace Common.Business.Anl.ImportTool.Convert
{
    /// <summary>
    /// Basis der Objekte, die als Zeile einer Tabelle der Zwischendatei (vdb) stehen. Die Spalten
    /// (GetCols) nennen je eine Eigenschaft des Objekts, über die per Reflection gelesen, geschrieben
    /// und mit der Software verglichen wird.
    /// </summary>
    public abstract class VistaDBObject
    {
        public enum DataSource
        {
            ExternalData,
            VistaDb,
            /// <summary>
            /// An alias with the same value as VistaDb, so both spellings compare equal.
            /// </summary>
            VistaDB = VistaDb,
            CsvFile,
            OneFile
        }

        private static readonly CultureInfo German = CultureInfo.GetCultureInfo("de-DE");
        private ulong _primaryKey;
        /// <summary>
        /// The values as last written, keyed by column ID; while it is null, GetValues(true) treats
        /// every value as changed.
        /// </summary>
        private Dictionary<string, object> _snapshot;
        /// <summary>
        /// Raw values before value mapping and addition, keyed by column ID, read back by
        /// GetSourceOriginalDecimalValue.
        /// </summary>
        private Dictionary<string, object> _sourceValues = new Dictionary<string, object>();

        public abstract VistaDBCol[] GetCols();
        public abstract string TableName { get; }
        public virtual ulong PrimaryKey { get { return _primaryKey; } set { _primaryKey = value; } }
        /// <summary>
        /// Null by default; UpdateToVistaDB relies on a subclass naming its key column here.
        /// </summary>
        public virtual string PrimaryKeyColumn { get { return null; } }

        /// <summary>
        /// Subclasses return false to keep WriteToVistaDB from inserting the row.
        /// </summary>
        protected virtual bool IsDataComplete()
        {
            return true;
        }

        /// <summary>
        /// Füllt die Eigenschaften aus der Zeile. Bei Fremddaten gelten Bedingungen und Wertzuordnungen
        /// der Spalte; weitere Spalten mit der Bedingung "Addieren" werden zum Wert addiert.
        /// </summary>
        public virtual void ReadDataRow(DataRow row, ulong afaVariante, DataSource dataSource)
        {
            bool external = dataSource == DataSource.ExternalData;
            foreach (VistaDBCol col in GetCols())
            {
                PropertyInfo prop = GetProperty(col);
                // Columns without a matching property are skipped; from external data, columns not
                // allowed for external reading are skipped as well.
                if (prop == null || (external && !col.AllowReadFromExternalData))
                    continue;
                // A list property is filled as a whole by ReadList rather than through Parse.
                if (prop.GetValue(this) is VistaDBList list)
                {
                    ReadList(list, col, row, afaVariante, dataSource);
                    continue;
                }
                object raw = row.GetValue(col.DorrinexID, afaVariante, external, null, out IColumn column, out DataFieldCondition condition);
                if (raw == null && external && col.DorrinexID == "WG_AFA_VARIANTE")
                    raw = afaVariante; // ohne Spalte gilt die Variante, für die die Zeile gelesen wird
                // The value is mapped and parsed before the emptiness check, but it is used only
                // when the raw cell held something; an empty cell leaves the property as it was.
                object value = Parse(MapValue(raw, column, external), prop.PropertyType);
                if (raw == null || raw is DBNull)
                    continue;
                // Only non-empty raw values are remembered.
                _sourceValues[col.DorrinexID] = raw;
                TypeCode typeCode = value == null ? TypeCode.Empty : Type.GetTypeCode(value.GetType());
                // For numeric values from external data, further columns of the same ID are
                // fetched one after another while a column comes back. Those with condition
                // Addieren and a number are added, e.g. 100 plus a second column of 20 gives 120,
                // converted back to the property type; other conditions are fetched and ignored.
                while (external && typeCode >= TypeCode.SByte && typeCode <= TypeCode.Decimal && column != null)
                {
                    object next = row.GetValue(col.DorrinexID, afaVariante, true, column, out column, out condition);
                    object nextValue = Parse(next, typeof(decimal));
                    if (column != null && condition != null && condition.Modus == DataFieldCondition.ModusEnum.Addieren && nextValue != null)
                        value = Parse(System.Convert.ToDecimal(value) + (decimal)nextValue, prop.PropertyType);
                }
                // A value that Parse could not convert (null) keeps the previous property value.
                if (value != null)
                    prop.SetValue(this, value);
            }
        }

        /// <summary>
        /// From a stored row, the list is one XML string in the cell, read for variant 0; an empty
        /// string leaves the list unchanged. From external data, every cell of the row is scanned.
        /// </summary>
        private static void ReadList(VistaDBList list, VistaDBCol col, DataRow row, ulong afaVariante, DataSource dataSource)
        {
            if (dataSource != DataSource.ExternalData)
            {
                object cell = row.GetValue(col.DorrinexID, 0, false, out IColumn column);
                if (cell is string xml && xml.Length > 0)
                    list.InitByVistaDBCellString(xml);
                return;
            }
            foreach (KeyValuePair<IColumn, object> cell in row)
            {
                // A cell is used only if its column has a data field and a value, its ID is listed
                // for this property (DorrinexIDList, else the single DorrinexID), and its
                // AfA-Variante matches; 0 on either side matches every variant.
                if (cell.Key is DataColumn dataColumn && dataColumn.AssignedDataField != null && cell.Value != null && !(cell.Value is DBNull)
                    && (col.DorrinexIDList ?? new[] { col.DorrinexID }).Contains(dataColumn.DorrinexID)
                    && (afaVariante == 0 || dataColumn.AssignedDataField.AfAVariante == 0 || dataColumn.AssignedDataField.AfAVariante == afaVariante))
                {
                    // If the list returns an item for this row, it is reused; otherwise a new one
                    // is added. This lets several cells of one row build a single item.
                    IVistaDBListItem item = list.FindItemByDataRow(row) ?? list.CreateAndAddNewItem(row);
                    item.InitByDataColumn(dataColumn, cell.Value);
                }
            }
        }

        private static object MapValue(object raw, IColumn column, bool external)
        {
            // Only external values with a mapping whose DorrinexID is non-empty are replaced;
            // anything else passes through unchanged.
            if (external && raw != null && column is DataColumn dataColumn && dataColumn.AssignedDataField?.ValueMappings != null)
            {
                ValueMapping mapping = dataColumn.AssignedDataField.ValueMappings.FindByExternalValue(raw);
                if (mapping != null && !string.IsNullOrEmpty(mapping.DorrinexID))
                    return mapping.DorrinexID;
            }
            return raw;
        }

        /// <summary>
        /// Wandelt einen gelesenen Wert in den Typ der Eigenschaft; leere oder unlesbare Werte ergeben null.
        /// </summary>
        private static object Parse(object raw, Type type)
        {
            // Nullable targets are handled as their underlying type, so int? parses like int.
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (raw == null || raw is DBNull)
                return null;
            if (type.IsInstanceOfType(raw))
                return raw;
            string text = raw.ToString().Trim();
            // Strings are returned untrimmed and may be empty; for every other type, an empty or
            // blank text gives null.
            if (type == typeof(string))
                return raw.ToString();
            if (text.Length == 0)
                return null;
            // Dates are tried in the current culture first, then in German.
            if (type == typeof(DateTime))
                return DateTime.TryParse(text, out DateTime date) || DateTime.TryParse(text, German, DateTimeStyles.None, out date) ? (object)date : null;
            // Only "1", "true" and "ja" (in any case) count as true; every other non-empty text
            // gives false, not null.
            if (type == typeof(bool))
                return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase) || text.Equals("ja", StringComparison.OrdinalIgnoreCase);
            try
            {
                // Non-string convertible values are converted directly. A failing conversion, e.g.
                // -1 into ulong, ends in the catch and yields null.
                if (raw is IConvertible && !(raw is string))
                    return System.Convert.ChangeType(raw, type);
                // Text is read as a number in the current culture first, then as its digits only
                // in the invariant culture, so "Nr. 0480" gives 480.
                if (decimal.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out decimal number)
                    || decimal.TryParse(TrimToNumericString(text), NumberStyles.Any, CultureInfo.InvariantCulture, out number))
                    return System.Convert.ChangeType(number, type);
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Lässt nur Ziffern (und ein führendes Minus) stehen, z.B. "0480 " oder "4.800" für Konto-Nummern.
        /// </summary>
        public static string TrimToNumericString(string value)
        {
            // Every non-digit is dropped, separators included, so "4.800" becomes "4800" and
            // "-1,5" becomes "-15". A text without digits becomes "" (or "-" with a leading
            // minus).
            string digits = new string(value.Where(char.IsDigit).ToArray());
            return value.TrimStart().StartsWith("-") ? "-" + digits : digits;
        }

        private PropertyInfo GetProperty(VistaDBCol col)
        {
            // Properties are found by name, public or not; a column with no name or an unknown
            // name gives null, and both callers skip it.
            return string.IsNullOrEmpty(col.ObjectPropertyName) ? null : GetType().GetProperty(col.ObjectPropertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        private IEnumerable<KeyValuePair<VistaDBCol, PropertyInfo>> Properties()
        {
            // Pairs each column with its property and drops columns that have none; it is
            // evaluated anew on every enumeration.
            return GetCols().Select(col => new KeyValuePair<VistaDBCol, PropertyInfo>(col, GetProperty(col))).Where(p => p.Value != null);
        }

        /// <summary>
        /// Übernimmt alle gesetzten Werte von obj2; Listeneinträge werden angehängt.
        /// </summary>
        public virtual void MergeFromDbObject(VistaDBObject obj2)
        {
            // Null scalars of obj2 keep this object's value; a list of obj2 is appended unless it
            // is this object's own list instance.
            foreach (var p in Properties())
            {
                object value = p.Value.GetValue(obj2), own = p.Value.GetValue(this);
                if (value is VistaDBList list)
                {
                    if (list != own)
                        ((VistaDBList)own).AddRange(list);
                }
                else if (value != null && p.Value.CanWrite)
                    p.Value.SetValue(this, value);
            }
        }

        /// <summary>
        /// Überschreibt dieses Objekt mit den Daten von source; was template gesetzt hat (z.B. die
        /// eindeutige WG-ID), bleibt.
        /// </summary>
        public void FillByDbObject(VistaDBObject source, VistaDBObject template)
        {
            foreach (var p in Properties().Where(p => p.Value.CanWrite && !typeof(VistaDBList).IsAssignableFrom(p.Value.PropertyType)))
            {
                object value = p.Value.GetValue(template);
                // The template value counts as unset when it is null or the default of its type,
                // e.g. 0 or false; then source's value is taken, even if that is null.
                if (value == null || (value.GetType().IsValueType && value.Equals(Activator.CreateInstance(value.GetType()))))
                    value = p.Value.GetValue(source);
                p.Value.SetValue(this, value);
            }
        }

        /// <summary>
        /// Übernimmt die bisher gelesenen Werte von other, damit weitere Zeilen darauf aufbauen.
        /// </summary>
        public void InitializeReadState(VistaDBObject other)
        {
            // Copies every writable non-list property, nulls included; lists are left as they are.
            foreach (var p in Properties().Where(p => p.Value.CanWrite && !typeof(VistaDBList).IsAssignableFrom(p.Value.PropertyType)))
                p.Value.SetValue(this, p.Value.GetValue(other));
            // A copy, so values read into this object later do not appear in other.
            _sourceValues = new Dictionary<string, object>(other._sourceValues);
        }

        public void TakeInitialVistaDbValueSnapshot()
        {
            // Stores every non-null writable value in the form GetValues writes it, so later
            // updates compare like with like.
            _snapshot = GetValues(false).ToDictionary(v => v.ColumnName, v => v.Value);
        }

        public decimal? GetSourceOriginalDecimalValue(string dorrinexID)
        {
            // Gives the raw source value as a decimal, or null when the column was not read or
            // does not parse as a number.
            return _sourceValues.TryGetValue(dorrinexID, out object raw) ? (decimal?)Parse(raw, typeof(decimal)) : null;
        }

        private List<VistaDBValue> GetValues(bool onlyChanged)
        {
            var values = new List<VistaDBValue>();
            // IDENTITY columns are never written; their value comes from the insert.
            foreach (var p in Properties().Where(p => p.Key.CanWriteToVistaDB && !p.Key.Type.Contains("IDENTITY")))
            {
                object value = p.Value.GetValue(this);
                // Lists are written as their cell value, and unsigned numbers as long.
                if (value is VistaDBList list)
                    value = list.ConvertListToVistaDBCellValue();
                else if (value is ulong || value is uint)
                    value = System.Convert.ToInt64(value);
                // Null values are never written. With onlyChanged, a value is kept when there is
                // no snapshot, no snapshot entry for it, or a different snapshot entry.
                if (value != null && (!onlyChanged || _snapshot == null || !_snapshot.TryGetValue(p.Key.DorrinexID, out object old) || !value.Equals(old)))
                    values.Add(new VistaDBValue(p.Key.DorrinexID, value));
            }
            return values;
        }

        public bool WriteToVistaDB(VistaDBTransaction transaction)
        {
            if (!IsDataComplete())
                return false;
            bool result = VistaDBHelper.InsertRow(TableName, GetValues(false), transaction.Connection, transaction, out long rowId);
            // The generated id goes into PrimaryKey only when some column is IDENTITY and the
            // insert reported a positive id.
            if (result && rowId > 0 && GetCols().Any(col => col.Type.Contains("IDENTITY")))
                PrimaryKey = (ulong)rowId;
            return result;
        }

        /// <summary>
        /// Schreibt die seit dem Lesen geänderten Werte in die Zeile mit dem Primärschlüssel.
        /// </summary>
        public bool UpdateToVistaDB(VistaDBConnection connection)
        {
            // The key column itself is never part of the update.
            List<VistaDBValue> values = GetValues(true).Where(v => v.ColumnName != PrimaryKeyColumn).ToList();
            // With no changed values, nothing is sent and the method still returns true.
            if (values.Count > 0 && !VistaDBHelper.UpdateRow(TableName, values, PrimaryKeyColumn, PrimaryKey, connection))
                return false;
            // The new snapshot makes the written values the baseline for the next update; after a
            // failed update, the old snapshot stays, so the same values are sent again next time.
            TakeInitialVistaDbValueSnapshot();
            return true;
        }

        /// <summary>
        /// The base class has no software values, so CompareToSoftware reports no scalar
        /// differences unless a subclass overrides this.
        /// </summary>
        public virtual bool GetValueFromSoftware(out object val, IAnlWirtschaftsjahr wj, IWirtschaftsgut wg, string dorrinexID, ref CompareOptions compareOptions)
        {
            val = null;
            return false;
        }

        /// <summary>
        /// A hook to reformat the caption and both values of a difference before it is recorded; it
        /// does nothing here.
        /// </summary>
        protected virtual void FormatDiffLineValues(ref string caption, ref object vistaDBVal, ref object dorrinexVal)
        {
        }

        /// <summary>
        /// Vergleicht jede Spalte, deren Wert die Software liefert (GetValueFromSoftware), mit dem
        /// eigenen Wert. Abweichungen werden je nach ValidationType Fehler (DiffLines), Hinweise
        /// (Warnings) oder nur bei weiteren Fehlern gemeldet. Rückgabe false bei einem Fehler.
        /// </summary>
        public virtual bool CompareToSoftware(IAnlWirtschaftsjahr wj, IWirtschaftsgut wg, ImportConfigurationBase configuration, ValidationInfoBase valInfo = null)
        {
            // Without a caller's info object, lines go into a local one that is discarded and only
            // the result counts, as in IsSelectedForImport.
            valInfo = valInfo ?? new ValidationInfoBase();
            bool result = true;
            var onOtherErrors = new List<ValidationLineBase>();
            foreach (var p in Properties())
            {
                object own = p.Value.GetValue(this);
                // List properties are compared by the list itself; any failure there makes the
                // result false.
                if (own is VistaDBList list)
                {
                    result &= list.CompareToSoftware(wj, wg, configuration, valInfo);
                    continue;
                }
                // Starts from the column's validation type; GetValueFromSoftware may change it, or
                // set a warning text or the date mode, through ref.
                var options = new CompareOptions { ValidationType = p.Key.ValidationType };
                // Was die Quelle leer lässt (aus der .vdb5 gelesen: null oder ""), kann nicht abweichen: die Engine hält
                // dafür ihren eigenen Wert, berechnet oder beim Import vorbelegt (OverwriteDataIfImportDataIsEmpty).
                if (own == null || own as string == ""
                    || !GetValueFromSoftware(out object software, wj, wg, p.Key.DorrinexID, ref options) || IsEqual(own, software, options))
                    continue;
                // The caption comes from the configured data field, else from the column ID.
                DataField field = configuration?.DefaultDataFields?.FindDataFieldByDorrinexID(p.Key.DorrinexID);
                string caption = field?.Caption ?? p.Key.DorrinexID;
                // Werte mit Anzeigenamen im Datenfeld-Katalog (z.B. WG_ZUGANGSART_KEINE: "Keine") erscheinen unter ihm.
                own = field?.AvailableValueMappings?.FindByDorrinexID(own as string)?.Caption ?? own;
                // Both values are shown under their display names where the data field has a value
                // mapping for them.
                software = field?.AvailableValueMappings?.FindByDorrinexID(software as string)?.Caption ?? software;
                FormatDiffLineValues(ref caption, ref own, ref software);
                // Warnings never change the result, and deferred differences are recorded only if
                // some other column is an error.
                switch (options.ValidationType)
                {
                    case VistaDBCol.ValidationTypeEnum.DifferenceCausesWarning:
                        valInfo.Warnings.Add(new ValidationLineWarning(options.WarningMessage ?? $"{caption}: {own} / {software}", wj, wg));
                        break;
                    case VistaDBCol.ValidationTypeEnum.DifferenceOnlyOnOtherErrors:
                        onOtherErrors.Add(new ValidationLineValueDiff(wg, wj, caption, own, software));
                        break;
                    default:
                        valInfo.DiffLines.Add(new ValidationLineValueDiff(wg, wj, caption, own, software));
                        result = false;
                        break;
                }
            }
            // Deferred lines are added after all columns, so an error in a later column still
            // releases them.
            if (!result)
                valInfo.DiffLines.AddRange(onOtherErrors);
            return result;
        }

        private static bool IsEqual(object own, object software, CompareOptions options)
        {
            // Dates compare by day, or by year and month when requested, so times of day are
            // ignored.
            if (own is DateTime date && software is DateTime other)
                return options.DateTimeCompareMonthAndYearOnly ? date.Year == other.Year && date.Month == other.Month : date.Date == other.Date;
            object ownNumber = Parse(own, typeof(decimal)), softwareNumber = Parse(software, typeof(decimal));
            // A numeric comparison is used only when own is not a string and both sides parse, so
            // 5 and 5.0 are equal; otherwise the exact texts are compared, with null treated as
            // "".
            if (!(own is string) && ownNumber != null && softwareNumber != null)
                return (decimal)ownNumber == (decimal)softwareNumber;
            return string.Equals(own?.ToString() ?? "", software?.ToString() ?? "");
        }

        /// <summary>
        /// Entscheidet, ob die Daten in die Software übernommen werden: neue Wirtschaftsgüter immer,
        /// bestehende je nach Importmodus (nur neue, neue und abweichende, alle).
        /// </summary>
        internal bool IsSelectedForImport(SoftwareImportHelper.NeuesWirtschaftsgutEnum neuesWg, ImportOptions.WirtschaftsgutImportModus modus, IAnlWirtschaftsjahr wj, IWirtschaftsgut wg, ImportConfigurationBase configuration)
        {
            // Every state other than BestehendesWg counts as new and is imported.
            if (neuesWg != SoftwareImportHelper.NeuesWirtschaftsgutEnum.BestehendesWg)
                return true;
            switch (modus)
            {
                case ImportOptions.WirtschaftsgutImportModus.NeueWg:
                    return false;
                case ImportOptions.WirtschaftsgutImportModus.NeueWgUndDifferenzen:
                    // Imported only when the comparison reports an error; warnings and deferred
                    // lines alone do not select it.
                    return !CompareToSoftware(wj, wg, configuration);
                default:
                    // Every other mode imports every existing asset.
                    return true;
            }
        }
    }

    /// <summary>
    /// Einstellungen eines Feldvergleichs, die GetValueFromSoftware je Feld anpassen kann.
    /// </summary>
    public class CompareOptions
    {
        public VistaDBCol.ValidationTypeEnum ValidationType { get; set; }
        public string WarningMessage { get; set; }
        /// <summary>
        /// When true, dates compare by year and month only.
        /// </summary>
        public bool DateTimeCompareMonthAndYearOnly { get; set; }
    }

    /// <summary>
    /// Ein Spaltenwert für INSERT/UPDATE.
    /// </summary>
    public class VistaDBValue
    {
        public VistaDBValue(string columnName, object value)
        {
            ColumnName = columnName;
            Value = value;
        }

        public string ColumnName { get; }
        public object Value { get; }
    }

    /// <summary>
    /// Spaltentypen der vdb-Tabellen.
    /// </summary>
    public static class KnownTypes
    {
        public const string BigInt = VistaDBHelper.TYPE_BIGINT;
        public const string Text = VistaDBHelper.TYPE_TEXT;
        public const string DateTime = VistaDBHelper.TYPE_DATETIME;
        public const string Money = VistaDBHelper.TYPE_CURRENCY;
    }

    /// <summary>
    /// Ein Eintrag einer VistaDBList (eine Zelle mit mehreren Einträgen als XML).
    /// </summary>
    public abstract class IVistaDBListItem
    {
        public DataRow SourceDataRow { get; set; }
        public abstract bool IsMultiColumnInitializazion { get; }
        public abstract void AddItemToVistaDBCell(XmlElement itemNode);
        public abstract void InitByDbXmlNode(XmlNode itemNode);
        public abstract void InitByDataColumn(DataColumn dataColumn, object cellValue);
        /// <summary>
        /// Returns true when the software holds a matching entry and adds its own difference lines
        /// to valInfo.
        /// </summary>
        public abstract bool CompareToSoftware(IAnlWirtschaftsjahr wj, IWirtschaftsgut wg, ImportConfigurationBase configuration, ValidationInfoBase valInfo);
        public abstract bool GetDataForDiffLineEntry(out string caption, out string value);
        public abstract List<IVistaDBListItem> GetItemsFromSoftware(IAnlWirtschaftsjahr wj, IWirtschaftsgut wg);
        public abstract bool CompareIndex(IVistaDBListItem compareItem);
    }
}
