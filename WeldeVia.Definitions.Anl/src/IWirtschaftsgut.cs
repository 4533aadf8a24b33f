/*
 * Declares what a caller can read or change on one Wirtschaftsgut: its key numbers, StammDaten,
 * AfA settings, values per Wirtschaftsjahr, Bewegungen, Sonderposten, SonderAfA, SchichtNutzung
 * and KostVerteilungen. Changes go through setters that return an int code, bracketed by
 * BeginUpdate with CommitUpdate or AbortUpdate. Time-dependent settings are addressed either by a
 * date inside the Wirtschaftsjahr or by an IAnlWirtschaftsjahr object. The sub-objects fetched
 * here are themselves IDisposable.
 */
using System;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// Zu einem Wirtschaftsgut gehörige Informationen.
    /// </summary>
    public interface IWirtschaftsgut : IDisposable
    {
        #region update

        int BeginUpdate();     
        int CommitUpdate();    
        int AbortUpdate();    

        #endregion
        #region weitere Properties

        /// <summary>
        /// FibuKonto, Nummer and ZusatzNummer are read-only properties; they are changed through
        /// the matching Set methods, which return an int code.
        /// </summary>
        ulong FibuKonto { get; }

        ulong Nummer { get; }

        ulong ZusatzNummer { get; }

        int SetFibuKonto(ulong nummer);

        int SetNummer(ulong nummer);

        int SetZusatzNummer(ulong nummer);

        IWirtschaftsgutStammDaten StammDaten { get; }

        /// <summary>
        /// This property has the uint type of the kreisOderVariante argument that
        /// IWirtschaftsgutVerwaltung takes to create or find a Wirtschaftsgut.
        /// </summary>
        UInt32 BuchungsKreisOderVariante { get; }
        #endregion

        #region Einzelne Bestandteile

        /// <summary>
        /// Either bound may be passed as null.
        /// </summary>
        int BerechneNeu(DateTime? von, DateTime? bis);

        int TrageEinstellungenInFolgejahreVor(DateTime dateInStartWj);

        int SetAfAArt(AfAArt afaArt, DateTime wjVon);

        /// <summary>
        /// GetAfAArt returns an int code and passes the AfAArt out for the given wjVon, whereas
        /// GetAfAVerteilung and GetAfAAusweis return their values directly.
        /// </summary>
        int GetAfAArt(DateTime wjVon, out AfAArt afaArt);

        int SetAfAVerteilung(AfAVerteilung verteilung);

        AfAVerteilung GetAfAVerteilung();

        int SetAfAAusweis(AfAAusweis afaAusweis);

        AfAAusweis GetAfAAusweis();

        int SetAnschaffungsDatum(DateTime dtAnschaffung);

        int SetAbgangsDatum(DateTime dtAbgang);

        int SetBezeichnung(string bezeichnung);

        int SetKurzBezeichnung(string kurzBezeichnung);

        DateTime GetAnschaffungsDatum();

        /// <summary>
        /// Unlike GetAnschaffungsDatum, this returns a nullable DateTime, so callers must handle
        /// null.
        /// </summary>
        DateTime? GetAbgangsDatum();

        string GetBezeichnung();

        string GetKurzBezeichnung();

        /// <summary>
        /// Takes one KostKreis and a von to bis range, and returns an IKostVerteilungList that the
        /// caller disposes.
        /// </summary>
        IKostVerteilungList GetKostVerteilungen(KostKreis kostKreis, DateTime von, DateTime bis);

        /// <summary>
        /// Nutzdauer is a single value per Wirtschaftsgut, while RestNutzdauer and AfASatz are set
        /// and read per IAnlWirtschaftsjahr.
        /// </summary>
        int SetNutzdauer(UInt32 nutzDauer);

        UInt32 GetNutzdauer();

        int SetRestNutzdauer(UInt32 restNutzDauer, IAnlWirtschaftsjahr wj);

        UInt32 GetRestNutzdauer(IAnlWirtschaftsjahr wj);

        int SetAfASatz(double afaSatz, IAnlWirtschaftsjahr wj);

        double GetAfASatz(IAnlWirtschaftsjahr wj);

        int SetAbschreibungsBeginn(DateTime abschreibungsBeginn);

        DateTime GetAbschreibungsBeginn();

        /// <summary>
        /// Erinnerungswert, Rundung, AKHKAbzugDarstellung, the AfA manual settings and the
        /// LeistungSubstanz settings are addressed by a dateInWj rather than an IAnlWirtschaftsjahr
        /// object.
        /// </summary>
        int SetErinnerungswert(decimal erinnerungsWert, DateTime dateInWj);

        decimal GetErinnerungswert(DateTime dateInWj);

        /// <summary>
        /// SetWert and GetWert have the same shape as ISonderPosten.SetWert and GetWert: an AnlWert
        /// kind plus an IAnlWirtschaftsjahr.
        /// </summary>
        int SetWert(AnlWert wertArt, decimal wert, IAnlWirtschaftsjahr wj);

        decimal GetWert(AnlWert wertArt, IAnlWirtschaftsjahr wj);

        /// <summary>
        /// The returned IBewegungenVerwaltung, ISonderPostenVerwaltung and SonderAfA objects are
        /// IDisposable.
        /// </summary>
        IBewegungenVerwaltung GetBewegungenVerwaltung(BewegungenFilter filter);

        ISonderPostenVerwaltung GetSonderpostenVerwaltung();

        int SetSonderAfAArt(SonderAfAArt sonderAfAArt);

        ISonderAfA SonderAfA { get; }

        bool IsNegativ();

        int SetNegativ(bool isNegativesWg);

        int Festschreiben(bool festschreibung, DateTime von, DateTime bis);

        int SetRundung(RundungsArt rundung, DateTime dateInWj);

        RundungsArt GetRundung(DateTime dateInWj);

        int GetUebergangDegressivToLinear(out DateTime uebergang);

        int SetUebergangDegressivToLinear(DateTime uebergang);

        ISchichtNutzung SchichtNutzung { get; }

        AKHKAbzugDarstellung GetAKHKAbzugDarstellung(AKHKAbzugArt akhkAbzugArt, DateTime dateInWj);

        int SetAKHKAbzugDarstellung(AKHKAbzugDarstellung darstellung, AKHKAbzugArt akhkAbzugArt, DateTime dateInWj);

        
        /// <summary>
        /// Setzt die Hauptdaten für den manuellen Berechnungsschlüssel
        /// </summary>
        int SetAfAManuellSettings(AfAManuellBerechnung berechnung, bool beiJahreswechselVortragen, DateTime dateInWj);

        /// <summary>
        /// Holt die Hauptdaten für den manuellen Berechnungsschlüssel
        /// </summary>
        int GetAfAManuellSettings(out AfAManuellBerechnung berechnung, out bool beiJahreswechselVortragen, DateTime dateInWj);

        int SetLeistungSubstanzSettings(DateTime dateInWj, decimal gesamtMenge, decimal abbauMenge, string einheit, bool automatischerWechselZuLinear);

        /// <summary>
        /// After dateInWj, each out parameter mirrors one argument of SetLeistungSubstanzSettings,
        /// in the same order.
        /// </summary>
        int GetLeistungSubstanzSettings(DateTime dateInWj, out decimal gesamtMenge, out decimal abbauMenge, out string einheit, out bool automatischerWechselZuLinear);

        #endregion

        #region Sondermethoden fuer Importanwendungen


        /// <summary>
        /// BeginNoCalcMode and EndNoCalcMode form a pair, like BeginUpdate and CommitUpdate, and
        /// both return an int code.
        /// </summary>
        int BeginNoCalcMode();

        int EndNoCalcMode();

        #endregion
    }
}
