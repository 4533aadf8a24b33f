/*
 * Declares the disposable contract for ELSTER VaSt-BRM work: sending and showing requests,
 * choosing certificates, exporting, fetching results, finding clients and tidying stored data.
 */
using System;
using System.Collections.Generic;
using WeldeVia.Definitions;

namespace Common.Business.Global.Elster.VastBRM
{
    /// <summary>
    /// ELSTER-Aufrufe des VaSt-BRM über die BO-Library (IVast), Zertifikatsauswahl, VDB-Export und Mandantensuche.
    /// </summary>
    public interface IVastHelper : IDisposable
    {
        CertInfo Certificate { get; set; }
        int ElsterVastBRM(int options, IEnumerable<IVastRecht> antraege, IList<string> fehlerList, string datenart);
        void SelectCert(string certGuid);
        IList<CertInfo> SelectCert(string userName, CertScope scope);
        /// <summary>
        /// Because the list is passed by ref, an implementation can replace the caller's list, not
        /// just change its contents.
        /// </summary>
        string ExportVdb(ref IList<IVastRecht> listVastRecht, string fileName);
        /// <summary>
        /// Both returnXML and the error list are ref, so the caller may get new objects back.
        /// </summary>
        int AbholungPOZ(IList<AbholungAttribute> abholungAttribute, ref string returnXML, ref IList<string> fehler);
        int Beleganzeige(IEnumerable<IVastRecht> antraege, int veranlagungsjahr, Dictionary<string, string> variablen);
        /// <summary>
        /// inRelease: die zweite Suche im freigegebenen Bestand; die Implementierung sucht dann unter den Kanzleien.
        /// </summary>
        IMandant GetMandantByNr(uint mandantNr, string steuerId, bool inRelease);
        IMandant GetMandantBySteuerId(string steuerId, bool inRelease);
        bool LookupSteuerId(IMandant mandant, string steuerId);
        /// <summary>
        /// Unlike AbholungPOZ, only returnXML is ref here, so any errors land in the caller's own
        /// list.
        /// </summary>
        int AbrufRechteListe(ref string returnXML, IList<string> fehler);
        string GetDataPath();
        string CreateOfficeManagerEintrag(string fullPathName, string mandantNr, string veranlagungsjahr, string betreff);
        IList<PersonDataViewModel> GenerateNegativListe();
        int Reorganisieren(IVastRecht vastRecht);
    }
}
