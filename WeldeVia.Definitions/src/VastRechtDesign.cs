/*
 * Implements IVastRecht as a plain data object: every member is an auto-property without checks or
 * side effects, so a value set on an instance reads back unchanged, and the Serializable attribute
 * lets the whole object be serialized with its field values.
 */
using System;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Ein VaSt-Recht ohne BO-Library, für Testdaten der Oberfläche und deren XML-Ablage;
    /// Store, Delete und Reorganize ändern nichts und melden 0.
    /// </summary>
    [Serializable]
    public class VastRechtDesign : IVastRecht
    {
        public int Aenderungstyp { get; set; }
        /// <summary>
        /// Antragsdatum and Gueltigkeitsdauer are nullable; the other dates, such as Geburtstag,
        /// hold DateTime.MinValue until they are set.
        /// </summary>
        public DateTime? Antragsdatum { get; set; }
        public string AntragsId { get; set; }
        public string ArtdesRechts { get; set; }
        public DateTime BearbeitetAm { get; set; }
        public string BearbeitetVon { get; set; }
        public string CertGuid { get; set; }
        public string Fehler { get; set; }
        public string Freischaltcode { get; set; }
        public DateTime Geburtstag { get; set; }
        public DateTime? Gueltigkeitsdauer { get; set; }
        public uint MandantNr { get; set; }
        public string Name { get; set; }
        public string Ordnungsbegriff { get; set; }
        public AntragsStatus Status { get; set; }
        public string SteuerId { get; set; }
        public string Transferticket { get; set; }
        public string Vorname { get; set; }
        public string ItemId { get; set; }
        public DateTime LetzterBelegabruf { get; set; }
        public bool IsKanzlei { get; set; }

        /// <summary>
        /// These three are virtual, so a derived class can override them; Dispose is not virtual
        /// and releases nothing.
        /// </summary>
        public virtual int Delete() => 0;
        public virtual int Store() => 0;
        public virtual int Reorganize() => 0;
        public void Dispose() { }
    }
}
