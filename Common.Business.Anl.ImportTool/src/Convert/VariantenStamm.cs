/*
 * Maps the VariantenStamm table: COLUMNS pairs each external column ID with a property name and a
 * VistaDB type, and GetCols and TableName expose that mapping to the base VistaDBObject.
 * ReadDataRow lets the base fill the properties, then keeps the later of the previous and new
 * VormonateAbschluss. The two Get methods resolve a display option from the import configuration.
 * They fall back to the stored text codes only when the configured option is NichtDefiniert.
 */
using Dorrinex.Diagnostics;
using Common.Business.Anl.ImportTool.Configuration;
using System;

namespace Common.Business.Anl.ImportTool.Convert
{
    public class VariantenStamm : VistaDBObject
    {

        public const string TABLE_NAME = "VariantenStamm";

        /// <summary>
        /// Each entry gives the external ID, the property name, the VistaDB type and version 1, in
        /// that order. For example, AFAVARSTAMM_ID fills the ulong ID property as a BigInt column.
        /// </summary>
        public static readonly VistaDBCol[] COLUMNS =  {
            new VistaDBCol("AFAVARSTAMM_ID", "ID",                    "BigInt",1),
            new VistaDBCol("MDT_ID",  "MdtId",                        "BigInt",1),
            new VistaDBCol("WJ_ID",  "WjId",                          "BigInt",1),
            new VistaDBCol("AFAVARSTAMM_GWG_IN_AUSWERTUNGEN", "GWGInAuswertungen","Text",1),
            new VistaDBCol("AFAVARSTAMM_ZUSCHUSS_IN_AUSWERTUNGEN", "ZuschussInAuswertungen", "Text",1),
            new VistaDBCol("AFAVARSTAMM_VORMONATE_ABSCHLUSS", "VormonateAbschluss", "DateTime",1),
            new VistaDBCol("AFAVARSTAMM_ERINNERUNGSWERT","Erinnerungswert","Money",1),
        };

        public override VistaDBCol[] GetCols()
        {
            return COLUMNS;
        }
        public override string TableName => TABLE_NAME;

        public ulong ID { get;set;}
        public ulong MdtId { get;set;}
        public ulong WjId { get;set;}
        public string GWGInAuswertungen { get;set;}
        public string ZuschussInAuswertungen { get;set;}

        public DateTime? VormonateAbschluss { get; set; }

        public decimal? Erinnerungswert { get; set; }


        public override void ReadDataRow(DataRow row, ulong afaVariante, DataSource dataSource)
        {
            // Saved before the base call, which overwrites the property from the row.
            DateTime? backup = VormonateAbschluss;

            base.ReadDataRow(row, afaVariante, dataSource);

            // If the earlier value is later than the one just read, the earlier value is restored,
            // so repeated reads keep the latest date. A null on either side leaves the newly read
            // value, even when that value is null.
            if (backup != null && VormonateAbschluss != null && (DateTime)backup > VormonateAbschluss)
                VormonateAbschluss = backup;

        }

        /// <summary>
        /// A configured option wins. Any text other than the two codes, including null, leaves the
        /// result at NichtDefiniert.
        /// </summary>
        public ImportOptions.GWGAbgangsfiktionEnum GetGWGInAuswertungen(ImportConfigurationBase configuration)
        {
            ImportOptions.GWGAbgangsfiktionEnum ret = configuration.ImportOptions.GWGAbgangsfiktion;

            if (ret == ImportOptions.GWGAbgangsfiktionEnum.NichtDefiniert)
            {
                switch (GWGInAuswertungen)
                {
                    case "GWG_IN_AUSWERTUNGEN_ABGANG":
                        ret = ImportOptions.GWGAbgangsfiktionEnum.Abgangsfiktion;
                        break;
                    case "GWG_IN_AUSWERTUNGEN_KEIN_ABGANG":
                        ret = ImportOptions.GWGAbgangsfiktionEnum.Keine;
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Follows the same rule as GetGWGInAuswertungen: the configuration comes first, and the
        /// ZuschussInAuswertungen text is used only when the configured value is NichtDefiniert.
        /// </summary>
        public ImportOptions.AKHKAbzugDarstellung GetDarstellungZuschuss(ImportConfigurationBase configuration)
        {
            ImportOptions.AKHKAbzugDarstellung ret = configuration.ImportOptions.DarstellungZuschuss;

            if (ret == ImportOptions.AKHKAbzugDarstellung.NichtDefiniert)
            {
                switch (ZuschussInAuswertungen)
                {
                    case "ZUSCHUSS_IN_AUSWERTUNGEN_ABGANG":
                        ret = ImportOptions.AKHKAbzugDarstellung.Abgang;
                        break;
                    case "ZUSCHUSS_IN_AUSWERTUNGEN_ZUGANG":
                        ret = ImportOptions.AKHKAbzugDarstellung.Zugang;
                        break;
                }
            }

            return ret;
        }
    }
}
