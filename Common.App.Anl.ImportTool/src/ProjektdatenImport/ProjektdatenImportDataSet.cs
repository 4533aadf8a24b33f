/*
 * Holds the master data of a project data import in three untyped DataTables that are created and
 * added in the constructor. The typed properties and the named tables point to the same instances.
 * The column order in each table's constructor fixes the order of the values its Add…Row method
 * passes to Rows.Add.
 */
using System;
using System.Data;

namespace Common.App.Anl.ImportTool.ProjektdatenImport
{
    /// <summary>
    /// Stammdaten einer Projektdatenübernahme, die CreateStammDataSet dem Rahmenprogramm als benanntes
    /// Objekt übergibt: die zu übernehmenden Wirtschaftsjahre, die AfA-Varianten und das Fremdsystem.
    /// </summary>
    public class ProjektdatenImportDataSet : DataSet
    {
        public ProjektdatenImportDataSet()
        {
            DataSetName = "ProjektdatenImportDataSet";
            // Each table is created once and exposed through a getter-only property, so callers
            // fill it through the property instead of looking it up by name.
            Wirtschaftsjahre = new WirtschaftsjahreDataTable();
            AfAVarianten = new AfAVariantenDataTable();
            Settings = new SettingsDataTable();
            Tables.Add(Wirtschaftsjahre);
            Tables.Add(AfAVarianten);
            Tables.Add(Settings);
        }

        public WirtschaftsjahreDataTable Wirtschaftsjahre { get; }

        public AfAVariantenDataTable AfAVarianten { get; }

        public SettingsDataTable Settings { get; }

        public class WirtschaftsjahreDataTable : DataTable
        {
            public WirtschaftsjahreDataTable() : base("Wirtschaftsjahre")
            {
                // Columns: start, end, and two integer flags for grant display and the low-value
                // asset disposal fiction.
                Columns.Add("Beginn", typeof(DateTime));
                Columns.Add("Ende", typeof(DateTime));
                Columns.Add("DarstellungZuschuss", typeof(int));
                Columns.Add("GWGAbgangsfiktion", typeof(int));
            }

            public DataRow AddWirtschaftsjahreRow(DateTime beginn, DateTime ende, int darstellungZuschuss, int gwgAbgangsfiktion)
            {
                // Rows.Add(params object[]) assigns values by position, so the argument order must
                // match the column order above.
                return Rows.Add(beginn, ende, darstellungZuschuss, gwgAbgangsfiktion);
            }
        }

        public class AfAVariantenDataTable : DataTable
        {
            public AfAVariantenDataTable() : base("AfAVarianten")
            {
                Columns.Add("Nummer", typeof(int));
                Columns.Add("Bezeichnung", typeof(string));
                Columns.Add("Erinnerungswert", typeof(decimal));
                Columns.Add("AfAAusweis", typeof(int));
                Columns.Add("ExterneID", typeof(int));
                Columns.Add("ErinnerungswertGWG", typeof(decimal));
            }

            /// <summary>
            /// Shortcut for Rows.Count; it counts deleted rows too until AcceptChanges.
            /// </summary>
            public int Count => Rows.Count;

            /// <summary>
            /// afaAusweis: 0 nicht gesetzt, 1 Jahresrate, 2 Erinnerungswert.
            /// </summary>
            public DataRow AddAfAVariantenRow(int nummer, string bezeichnung, decimal erinnerungswert, int afaAusweis, int externeId, decimal erinnerungswertGwg)
            {
                // The six values follow the column order Nummer, Bezeichnung, Erinnerungswert,
                // AfAAusweis, ExterneID, ErinnerungswertGWG.
                return Rows.Add(nummer, bezeichnung, erinnerungswert, afaAusweis, externeId, erinnerungswertGwg);
            }
        }

        public class SettingsDataTable : DataTable
        {
            public SettingsDataTable() : base("Settings")
            {
                // One integer column for the external system type. Nothing here limits the table
                // to one row.
                Columns.Add("FremdsystemTyp", typeof(int));
            }

            public DataRow AddSettingsRow(int fremdsystemTyp)
            {
                return Rows.Add(fremdsystemTyp);
            }
        }
    }
}
