/*
 * One IOP entry of an account. It holds the document numbers, amount, due and value dates,
 * Ausgeziffert state, tax rate, payment terms, Zahlstatus and Mahnstufe. Its methods give the
 * Mahnung date per stage, the Mahnung lock at a base date, the remaining amount per BelegNr1 and
 * the computed due date. They also link to its IBuchung, IBuchungsDetail and IOPRing.
 */
using System;

namespace WeldeVia.Definitions.Fibu
{
    public interface IOP : IDisposable
    {
        ulong KontoNr { get; }
        string BelegNr1 { get; }
        string BelegNr2 { get; }
        decimal Betrag { get; }
        /// <summary>
        /// The booking date is stored as separate int month and year, not as a DateTime; the
        /// Auszifferung date is stored the same way.
        /// </summary>
        int BuchungsdatumMonat { get; }
        int BuchungsdatumJahr { get; }
        DateTime Nettodatum { get; }
        DateTime Valutadatum { get; }
        bool Ausgeziffert { get; }
        int AuszifferungsdatumMonat { get; }
        int AuszifferungsdatumJahr { get; }
        Steuersatz? SteuerSatz { get; }
        IZahlungsKondition ZahlungsKondition { get; }
        OP_Zahlungsstatus Zahlstatus { get; }
        int Mahnstufe { get; }
        DateTime DatumLetzteMahnung { get; }

        DateTime GetDatumLetzteMahnung(int mahnstufe);
        bool IsMahnungGesperrt(DateTime basisDatum);
        decimal GetRestbetragProBelegNr1();
        DateTime GetErrechneteFaelligkeit();

        IBuchung GetBuchung();
        IBuchungsDetail GetBuchungsDetail();
        IOPRing GetOPRing();
    }
}
