/*
 * Contract for a disposable helper that drives VdbVvw workflows on rights applications. It holds a
 * selected certificate and runs fetch, transmit and display steps that return int results. It also
 * exports, looks up clients by number or tax ID, and manages certificate selection.
 */
using WeldeVia.Definitions;
using System;
using System.Collections.Generic;

namespace Common.Business.Global.Elster.VdbVvw
{
    public interface IVdbVvwHelper : IDisposable
    {
        /// <summary>
        /// Settable, so callers can swap the certificate that later calls use.
        /// </summary>
        CertInfo Certificate { get; set; }
        int AbholungPOZ(IEnumerable<IVdbVvwRecht> antraege);
        int AbrufRechteListe(IEnumerable<IVdbVvwRecht> antraege);
        int Beleganzeige(IEnumerable<IVdbVvwRecht> antraege, Dictionary<string, string> variablen);
        int UebertragungVdbVvwBRM(IEnumerable<IVdbVvwRecht> antraege);
        string CreateOfficeManagerEintrag(string fullPathName, string mandantNr, string veranlagungsjahr, string betreff);
        /// <summary>
        /// The list is passed by ref, so an implementation may replace the caller's list.
        /// </summary>
        string ExportVdb(ref IList<IVdbVvwRecht> listVdbVvwRecht, string fileName);
        IList<PersonDataViewModel> GenerateNegativListe();
        string GetDataPath();
        IMandant GetMandantByNr(uint mandantNr, string steuerId, bool isKanzlei);
        IMandant GetMandantBySteuerId(string steuerId, bool isKanzlei);
        bool LookupSteuerId(IMandant mandant, string steuerId);
        int Reorganisieren(IVdbVvwRecht vdbVvwRecht);
        void SelectCert(string certGuid);
        /// <summary>
        /// Overload that returns candidate certificates for a user and scope. The other overload
        /// selects one by its GUID.
        /// </summary>
        IList<CertInfo> SelectCert(string userName, CertScope scope);
    }
}
