/*
 * Collects the data of one WA order: the mode, Mandant, project, account and reference number, the
 * queried party's name and address, company or personal details, request options and monitoring
 * settings.
 */
using System;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// As a struct it is copied on assignment and when passed by value, so setting a property on a
    /// copy leaves the original unchanged.
    /// </summary>
    public struct WA_AuftragsData
    {

        public WA_Modus Modus { get; set; }
        public uint Mandant { get; set; }

        public ProjektSachgebiet Projekt { get; set; }
        public double Kontonummer { get; set; }
        public string Referencenumber { get; set; }
        public bool Firma { get; set; }
        public string Land { get; set; }
        public string Name { get; set; }
        public string Strasse { get; set; }
        public string Hausnummer { get; set; }
        public string Zusatz { get; set; }
        public string PLZ { get; set; }
        public string Ort { get; set; }

        // Firma
        public string Rechtsform { get; set; }

        // Natuerliche Person
        public string BerechtigtesInteresse { get; set; }

        public string Auskunftssprache { get; set; }
        public string Geschaeftszeichen { get; set; }
        public string Produkttyp { get; set; }
        public string Waehrung { get; set; }
        public string Kreditabfrage { get; set; }
        public string Erledigung { get; set; }
        public string Sonstiges { get; set; }

        public bool MonitoringAuftrag { get; set; }

        /// <summary>
        /// In a default value all flags are false and MonitoringZeitraumBis is DateTime.MinValue,
        /// so any end date must be set explicitly.
        /// </summary>
        public bool MonitoringZeitraum { get; set; }
        public DateTime MonitoringZeitraumBis { get; set; }
        public bool MonitoringPlus { get; set; }
    }
}
