/*
 * Plain data holder for one inventory run: its identifiers, status code, mandant, fiscal year
 * bounds, creator, and the lists of counted entries, assets without label and entries not counted.
 */
using System;
using System.Collections.Generic;

namespace Common.Business.Anl.Inventur
{
    public class DataInventur
    {
        public string GUID { get; set; }

        public ulong Id { get; set; }

        public ulong? StandortNummer { get; set; }

        public int Status { get; set; }

        public ulong Mandant { get; set; }

        public DateTime WjBeginn { get; set; }

        public DateTime WjEnde { get; set; }

        public string Mitarbeiter { get; set; }

        public DateTime ErstelltDatum { get; set; }

        /// <summary>
        /// None of the three lists is created here; a new instance holds null until they are
        /// assigned.
        /// </summary>
        public List<DataInventurEntry> InventurEntryList { get; set; }

        public List<DataWirtschaftsgut> WgOhneEtikett { get; set; }

        public List<DataInventurEntry> NichtErfasstList { get; set; }

        // Externe Daten
        public string FilePath { get; set; }

        public bool BereitsVorhanden { get; set; }

        public string StandortBezeichnung { get; set; }

        public bool Import { get; set; }
    }
}
