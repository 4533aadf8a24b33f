using System;

namespace WeldeVia.Definitions.Fibu
{
    /// <summary>
    /// Account of one fiscal year, ledger or personal. Balances are asked per period.
    /// </summary>
    public interface IKonto : IDisposable
    {
        ulong Nummer { get; }
        string Kurzbezeichnung { get; }
        string Langbezeichnung { get; }

        /// <summary>
        /// With createIfNotExist false there may be no Guid yet.
        /// </summary>
        Guid GetCreateKontoGuid(bool createIfNotExist);

        KontoArt KontoArt { get; }

        /// <summary>
        /// Works together with KontoArt; GetPersKonto returns null for ledger accounts.
        /// </summary>
        ISachKonto GetSachKonto();

        ///<summary> DebKre-Stamm holen, falls das Konto ein Personenkonto ist.</summary>
        /// <returns>DebKreStamm oder null falls Konto kein Personenkonto ist.</returns>
        IPersKonto GetPersKonto();

        /// <summary>
        /// das unterliegende Wj
        /// </summary>
        IWirtschaftsjahr GetWJ();

        /// <summary>
        /// das Datum der letzten Stammdatenänderung
        /// <para>null, falls keine Stammdatenänderung stattgefunden hat!</para>
        /// </summary>
        DateTime? LetzteStammdatenAenderungAm { get; }

        /// <summary>
        /// das Datum der Kontoanlage
        /// </summary>
        DateTime KontenanlageAm { get; }

        /// <summary>
        /// die USt-ID für Reverse Charge, Dreieckgsgeschäft
        /// </summary>
        string UStId { get; }

        /// <summary>
        /// einzeln chooses between the single-period value and the cumulative one.
        /// </summary>
        decimal AB(int periode, bool einzeln);
        decimal Soll(int periode, bool einzeln);
        decimal Haben(int periode, bool einzeln);
        decimal Saldo(int periode, bool einzeln);

        /// <summary>
        /// Same figures restricted to one evaluation circle.
        /// </summary>
        decimal AB(int periode, bool einzeln, Auswertungskreis info);
        decimal Soll(int periode, bool einzeln, Auswertungskreis info);
        decimal Haben(int periode, bool einzeln, Auswertungskreis info);
        decimal Saldo(int periode, bool einzeln, Auswertungskreis info);

        IKontierungen GetKontierungen();

        /// <summary>
        /// Ist dieses Konto ein Vortragskonto (Bilanz- und Erfolgskonten-Diff)
        /// </summary>
        bool Vortrag { get; }
    }
}
