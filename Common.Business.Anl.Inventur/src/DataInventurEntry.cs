/*
 * Holds one counted inventory entry and can check whether a stored IAnlInventurEintrag carries the
 * same content.
 */
using System;
using WeldeVia.Definitions.Anl;

namespace Common.Business.Anl.Inventur
{
    public class DataInventurEntry
    {
        public bool IsGeprueft { get; set; }

        public enum StatusEnum
        {
            NichtVorhanden = 0,
            Gescannt = 1
        };

        public int InventurId { get; set; }

        public string Inventarnummer { get; set; }

        public ulong? Standortnummer { get; set; }

        public int Menge { get; set; }

        public StatusEnum Status { get; set; }

        public string Kommentar { get; set; }

        public DateTime DatumErfasst { get; set; }

        public ulong Fibukonto { get; set; }

        public ulong Anlagennummer { get; set; }

        public ulong Zusatznummer { get; set; }

        public ulong ID { get; set; }

        /// <summary>
        /// Compares eight fields; IsGeprueft, Status, InventurId and ID are not compared. A null
        /// Standortnummer counts as 0, the string comparisons treat two nulls as equal, and
        /// DatumErfasst must match exactly, time included. entry must not be null.
        /// </summary>
        public bool HasEqualContent(IAnlInventurEintrag entry)
        {

            bool hasEqualContent = true;
            if (!string.Equals(Inventarnummer, entry.GetInventarnummer()) ||
                Standortnummer.GetValueOrDefault() != entry.GetStandortnummer() ||
                Menge != entry.GetMenge() ||
                !string.Equals(Kommentar, entry.GetKommentar()) ||
                DatumErfasst != entry.GetDatumErfasst() ||
                Fibukonto != entry.GetFibukonto() ||
                Anlagennummer != entry.GetAnlagennummer() ||
                Zusatznummer != entry.GetZusatznummer())
            {
                hasEqualContent = false;
            }

            return hasEqualContent;
        }
    }
}
