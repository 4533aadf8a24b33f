using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Factory-Interface für anwendungsübergreifenden mandanten- und projektunabhängigen Zugriff auf die Datenbank.
    /// </summary>
    public interface IGlobalDataFactory 
        : IGlobalProjectDataFactory
    {
        /// <summary>
        /// Factories for the business-information containers, the order container and the VaSt
        /// rights container.
        /// </summary>
        IWirtschaftsauskunftContainer GetWirtschaftsauskunftContainer();
        IWirtschaftsauftragContainer GetWirtschaftsauftragContainer();
        IWirtschaftsauskunftZugangsdaten GetWirtschaftsauskunftZugangsdaten();
        IAuftragContainer GetAuftragContainer();
        IVastRechtContainer GetVastRechtContainer();
        IVdbVvwRechtContainer GetVdbVvwRechtContainer();

        /// <summary>
        /// Liefert alle im System hinterlegten Zertifikate, welche die Filterkriterien erfüllen
        /// </summary>
        ///<param name="param">Liste von Filterkriterien</param>
        /// <returns>Zertifikatsinformationen</returns>
        IList<CertInfo> GetCertInfos(IDictionary<String, String> param = null);

        /// <summary>
        /// Handler for Elster transmission and key management.
        /// </summary>
        IElster GetElster();


        /// <summary>
        /// VaSt access.
        /// </summary>
        IVast GetVast();

        /// <summary>
        /// Liefert den IChangeLogEntryManager
        /// </summary>
        IChangeLogEntryManager GetChangeLogManager();

    };

}
