using System;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// Interface für WirtschaftsjahrItem
    /// </summary>
    public interface IAnlWirtschaftsjahr : IDisposable
    {
        /// <summary>
        /// Beginn WJ
        /// </summary>
        DateTime Beginn { get; }

        /// <summary>
        /// Ende des WJ
        /// </summary>
        DateTime Ende { get; }

        /// <summary>
        /// Festschreibungsstatus des Wj.
        /// </summary>
        bool IsFestgeschrieben { get; }

        /// <summary>
        /// StatusWj
        /// </summary>
        StatusWj Status { get; }

        /// <summary>
        /// LoadAuswertung
        /// </summary>
        /// <param name="parameter">Auswertungsparameter.</param>
        IAnlAuswertung LoadAuswertung(AuswertungsParameter parameter);

        /// <summary>
        /// LoadAfAVorschau
        /// </summary>
        /// <param name="parameter">Auswertungsparameter.</param>
        IAnlAfAVorschau LoadAfAVorschau(AuswertungsParameter parameter);

        /// <summary>
        /// SteuerrechtlicheAfAVariante
        /// </summary>
        /// <returns>Steuerliche AfA-Variante</returns>
        int GetSteuerrechtlicheAfAVariante();

        /// <summary>
        /// Methode zum Holen der FibuZuordnungsverwaltung.
        /// </summary>
        IAnlFibuZuordnungsVerwaltung FibuZuordnungsVerwaltung { get; }

        /// <summary>
        /// Die Methode gibt die WirtschaftsgutVerwaltung zurück.
        /// </summary>
        /// <returns></returns>
        IWirtschaftsgutVerwaltung WirtschaftsgutVerwaltung { get; }

        /// <summary>
        /// GetKostVerwaltung
        /// </summary>
        /// <returns></returns>
        IKostVerwaltung GetKostVerwaltung(KostKreis kostKreis);

        /// <summary>
        /// Standortverwaltung abrufen
        /// </summary>
        /// <returns></returns>
        IAnlStandortVerwaltung StandortVerwaltung { get; }

        /// <summary>
        /// Inventurverwaltung abrufen
        /// </summary>
        /// <returns></returns>
        IAnlInventurVerwaltung GetInventurVerwaltung();
    }
}
