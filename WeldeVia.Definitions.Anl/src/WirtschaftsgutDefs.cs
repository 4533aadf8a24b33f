using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// Interface für Förderer
    /// </summary>
    public interface IFoerdergeber
    {
        /// <summary>
        /// Nummer
        /// </summary>
        UInt64 Nummer { get; }

        /// <summary>
        /// SetName
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        int SetName(string name);

        /// <summary>
        /// GetName
        /// </summary>
        /// <returns></returns>
        string GetName();

        /// <summary>
        /// SetKurzName
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        int SetKurzName(string name);

        /// <summary>
        /// GetKurzName
        /// </summary>
        /// <returns></returns>
        string GetKurzName();

        /// <summary>
        /// SetFoerderArt
        /// </summary>
        /// <param name="art"></param>
        /// <returns></returns>
        int SetFoerderArt(FoerderArt art);

        /// <summary>
        /// GetFoerderArt
        /// </summary>
        /// <returns></returns>
        FoerderArt GetFoerderArt();

        /// <summary>
        /// SetAnschrift
        /// </summary>
        /// <param name="strasse"></param>
        /// <param name="land"></param>
        /// <param name="plz"></param>
        /// <param name="ort"></param>
        /// <param name="postfach"></param>
        /// <param name="plz_postfach"></param>
        /// <param name="plz_grossempf"></param>
        /// <returns></returns>
        int SetAnschrift(string strasse,
                         string land,
                         string plz,
                         string ort,
                         string postfach,
                         string plz_postfach,
                         string plz_grossempf);

        /// <summary>
        /// GetAnschrift
        /// </summary>
        /// <param name="strasse"></param>
        /// <param name="land"></param>
        /// <param name="plz"></param>
        /// <param name="ort"></param>
        /// <param name="postfach"></param>
        /// <param name="plz_postfach"></param>
        /// <param name="plz_grossempf"></param>
        /// <returns></returns>
        int GetAnschrift(out string strasse,
                         out string land,
                         out string plz,
                         out string ort,
                         out string postfach,
                         out string plz_postfach,
                         out string plz_grossempf);

        /// <summary>
        /// SetWeb
        /// </summary>
        /// <param name="email"></param>
        /// <param name="webAdresse"></param>
        /// <returns></returns>
        int SetWeb(string email, string webAdresse);

        /// <summary>
        /// GetWeb
        /// </summary>
        /// <param name="email"></param>
        /// <param name="webAdresse"></param>
        /// <returns></returns>
        int GetWeb(out string email, out string webAdresse);

        /// <summary>
        /// SetTelekommunikation
        /// </summary>
        /// <param name="art"></param>
        /// <param name="nummer"></param>
        /// <param name="kurzWahl"></param>
        /// <returns></returns>
        int SetTelekommunikation(FoerdergeberTelekommunikationArt art,
                                 string nummer,
                                 string kurzWahl);

        /// <summary>
        /// Telekommunikationsdaten
        /// </summary>
        /// <param name="art"></param>
        /// <param name="nummer"></param>
        /// <param name="kurzWahl"></param>
        /// <returns></returns>
        int GetTelekommunikation(FoerdergeberTelekommunikationArt art,
                                 out string nummer,
                                 out string kurzWahl);
    }

    /// <summary>
    /// FoerdergeberVerwaltung
    /// </summary>
    public interface IFoerdergeberVerwaltung : IDisposable, IEnumerable<IFoerdergeber>
    {
        /// <summary>
        /// Find
        /// </summary>
        /// <param name="nummer"></param>
        /// <returns></returns>
        IFoerdergeber Find(ulong nummer);

        /// <summary>
        /// CreateFoerdergeber
        /// </summary>
        /// <param name="nummer"></param>
        /// <param name="foerdergeber"></param>
        /// <returns></returns>
        int CreateFoerdergeber(UInt64 nummer, out IFoerdergeber foerdergeber);

        /// <summary>
        /// DeleteFoerdergeber
        /// </summary>
        /// <param name="nummer"></param>
        /// <returns></returns>
        int DeleteFoerdergeber(UInt64 nummer);
    }
}
