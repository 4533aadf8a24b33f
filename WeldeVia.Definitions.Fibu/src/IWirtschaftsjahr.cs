/*
 * One Wirtschaftsjahr of a client, with its Beginn to Ende span, booked period,
 * WirtschaftsjahrTyp, Kontenrahmen and flags. From it callers reach accounts, account searches,
 * Buchungen and the OP check. Bilanz, KKE, BWA and Kumulierung evaluations are built from a
 * parameter object. Callers first get a default parameter or a schema from the Get methods, then
 * pass it to the matching LoadInfo, GetKKE or GetKumulierung.
 */
using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Fibu
{
    public interface IWirtschaftsjahr : IDisposable
    {
        /// <summary>
        /// der Wirtschaftsjahresbeginn
        /// </summary>
        DateTime Beginn { get; }
        /// <summary>
        /// das Wirtschaftsjahresende
        /// </summary>
        DateTime Ende { get; }

        /// <summary>
        /// die gebuchte Periode
        /// </summary>
        int AktuellePeriode { get; }
        WirtschaftsjahrTyp Typ { get; }

        IKontenrahmen GetKontenrahmen();
        int KRNummer { get; }
        
        bool EinnahmeUeberschuss { get; }

        AbcAnalyseEinstellung GetAbcAnalyseEinstellung();
        State LandUndForstwirtschaft { get; }

        DateTime BuchenZeitstempel { get; }

        #region Bilanz

        /// <summary>
        /// The BilanzInfoParameter returned here is the type that both the Bilanz LoadInfo and
        /// GetKKE accept.
        /// </summary>
        BilanzInfoParameter GetDefaultBilanzparameter();
        AuswSchemaInfos GetBilanzSchema(string uIdAuswertung);
        List<AuswSchemaInfos> GetBilanzSchemen(bool mandantenspezifisch);
        List<AuswSchemaInfos> GetBilanzSchemenFiltered(BilanzSchemenFilter filter);
        IBilanzInfo LoadInfo(BilanzInfoParameter parameter);
        IBilanzOptionen GetBilanzOptionen();
        IKKEInfo GetKKE(BilanzInfoParameter parameter);
        #endregion
        #region BWA
        /// <summary>
        /// A default BWA parameter needs a schema first, for example one from GetBwaSchema or
        /// BwaSchemen.
        /// </summary>
        BwaInfoParameter GetDefaultBwaParameter(AuswSchemaInfos bwaSchema);
        AuswSchemaInfos GetBwaSchema(string uIdAuswertung);
        List<AuswSchemaInfos> BwaSchemen(bool mandantenspezifisch);
        /// <summary>
        /// LoadInfo is overloaded: a BilanzInfoParameter yields an IBilanzInfo and a
        /// BwaInfoParameter yields an IBwaInfo.
        /// </summary>
        IBwaInfo LoadInfo(BwaInfoParameter parameter);
        #endregion BWA

        IKonto GetKonto(ulong ktoNr);
        IKonten GetDebitorkonten();
        IKonten GetKreditorkonten();
        IKonten GetSachkonten();

        IKontoSuche GetKontoSuche();

        IBuchungen GetBuchungen();

        bool HasOPVerwaltung();

        /// <summary>
        /// Collects account numbers for a taxonomy string from the chosen Kontenpool: Kontenrahmen,
        /// Wirtschaftsjahr or Merged.
        /// </summary>
        List<ulong> GetKontonummernViaTaxonomie(string taxonomie, Kontenpool pool);


        IKumulierung GetKumulierung(KumulierungsInfoParameter parameter);
    }
}
