using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Das Interface IAuftragHandler beschreibt eine Schnittstelle
    /// zu Übertragungskomponenten.
    /// </summary>
    public interface IAuftragHandler : IDisposable
    {
        /// <summary>
        /// Überträgt Aufträge zum zugehörigen Empfänger in Abhängigkeit vom jeweiligen Auftrags-Handling.
        /// </summary>
        /// <param name="auftraege">die IAuftrag-Liste</param>
        /// <param name="fehler">die string-Liste</param>
        /// <param name="options">Optionen der Übertragung</param>
        /// <param name="certificate">das zu verwendende Zertifikat</param>
		int Uebertragung(IList<IAuftrag> auftraege, ref IList<string> fehler, int options, CertInfo certificate);
		
        /// <summary>
        /// Überträgt Aufträge zum zugehörigen Empfänger in Abhängigkeit vom jeweiligen Auftrags-Handling.
        /// </summary>
        /// <param name="auftraege">die IAuftrag-Liste</param>
        /// <param name="fehler">die string-Liste</param>
        /// <param name="bImmediate">sofort übertragen</param>
		int UebertragungAds(IList<IAuftrag> auftraege, ref IList<string> fehler, bool bImmediate);
 	}
}
