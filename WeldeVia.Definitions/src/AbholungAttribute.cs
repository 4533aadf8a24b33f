/*
 * Holds the attributes of one Abholung as a plain property bag: an unsigned MandantNr and string
 * fields for everything else. There is no logic or validation, so any string stays null until a
 * caller sets it.
 */
using System;

namespace WeldeVia.Definitions
{
    public class AbholungAttribute
    {
        public UInt32 MandantNr { get; set; }
        public string Einschraenkung { get; set; }
        public string BuLa { get; set; }
        public string FaNr { get; set; }
        /// <summary>
        /// Von and Bis are plain strings; nothing here parses or compares them.
        /// </summary>
        public string Von { get; set; }
        public string Bis { get; set; }
        public string PeriodOfAssessment { get; set; }
        public string KindOfTax { get; set; }
        public string Anforderungsticket { get; set; }
        public string Agstnr { get; set; }
        public string Schemaversion { get; set; }
        public string Lieferticket { get; set; }
        public string Idnr { get; set; }
        public string Belegart { get; set; }
        public string ItemId { get; set; }
    }
}
