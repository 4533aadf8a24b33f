namespace WeldeVia.Definitions.Fibu
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// One client with its fiscal years; enumerable and disposable, so dispose objects it hands
    /// out.
    /// </summary>
    public interface IFibuProject : IProject, IDisposable, IEnumerable
    {
        /// <summary>
        /// das aktuelle Wirtschaftsjahr
        /// </summary>
        IWirtschaftsjahr AktuellesWJ { get; }

        /// <summary>
        /// wieviele Wirtschaftsjahre bestehen im Mandanten
        /// </summary>
        int AnzahlWJ { get; }

        /// <summary>
        /// liefert das Wirtschaftsjahr an der Position pos
        /// </summary>
        /// <see cref="AnzahlWJ"/>
        IWirtschaftsjahr GetWJAt(int pos);

        /// <summary>
        /// liefert das Wirtschaftsjahr in welches das Datum fällt
        /// </summary>
        IWirtschaftsjahr GetWJ(DateTime date);

        /// <summary>
        /// liefert das letzte Wirtschaftsjahr des Mandanten
        /// </summary>
        IWirtschaftsjahr GetLastWJ();

        /// <summary>
        /// liefert das letzte Wirtschaftsjahr des Mandanten mit den angegebenen Veranlagungsjahr .
        /// </summary>
        /// <param name="jahr">int Veranlagungsjahr</param>
        /// <returns>IWirtschaftsjahr?</returns>
        /// <remarks>R-Connect vermeidet die Umstellung von WJ auf KJ, daher kann
        /// mehr als ein Wirtschaftsjahr pro Veranlagungsjahr verwendet werden...</remarks>
        IWirtschaftsjahr GetLastWJFuerVeranlagungsjahr(int jahr);

        /// <summary>
        /// die projektspezifische UStVersteuerungsart
        /// </summary>
        UStVersteuerungsart GetUStVersteuerungsart(DateTime gueltigAm);
        /// <summary>
        /// Each getter returns a new disposable object; the caller owns it.
        /// </summary>
        IBuchungsImport GetBuchungsImport();
        IOPs GetOPs();
        IOPRinge GetOPRinge();

        /// <summary>
        /// Gets an instance of the <see cref="IFibuActionJournalManager"/>
        /// </summary>
        IFibuActionJournalManager GetFibuActionJournalManager();
        /// <summary>
        /// Evaluation circles available for the given target topic.
        /// </summary>
        List<Auswertungskreis> GetAuswertungskreise(TargetTopic topic);
        /// <summary>
        /// Die Belegverwaltung des Projekts.
        /// </summary>
        IFibuDokumentVerwaltung GetFibuDokumentVerwaltung();
        /// <summary>
        /// Alle Buchungen zum Beleg der Buchung mit dieser Guid (die Buchung selbst eingeschlossen).
        /// </summary>
        List<IBuchung> GetBuchungenForBeleg(Guid buchungsGuid);
    }
}
