using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Interface für einen einzelnen Eintrag im ChangeLog.
    /// </summary>
    public interface IChangeLogEntry: IDisposable
    {
        /// <summary>
        /// Projektnr
        /// </summary>
        UInt32 PrjId { get; }
        
        /// <summary>
        /// Projektname
        /// </summary>
        string PrjName { get; }
        
        /// <summary>
        /// Veranlagungszeitraum
        /// </summary>
        DateTime Period { get; }

        /// <summary>
        /// Mandant-Nr.
        /// </summary>
        UInt32 ClientNr { get; }

        /// <summary>
        /// Windows-Benutzername
        /// </summary>
        string WinUsername { get; }

        /// <summary>
        /// Programm-Benutzername
        /// </summary>
        string BbsUsername { get; }

        /// <summary>
        /// Zeitstempel des Eintrags
        /// </summary>
        DateTime MessageDate { get; }

        /// <summary>
        /// Numeric action; None is -1.
        /// </summary>
        ChangeLogEntryAction ActionNr { get; }
        /// <summary>
        /// Numeric entry type; None is -1.
        /// </summary>
        ChangeLogEntryType TypeNr { get; }

        /// <summary>
        /// Bezeichnung der Aktion (ACTION)
        /// </summary>
        string ActionName { get; }

        /// <summary>
        /// Bezeichnung der Eintragsart (TYPE)
        /// </summary>
        string TypeName { get; }
        
        /// <summary>
        /// (Fehler-) Meldung
        /// </summary>
        string LogMessage { get; }

        /// <summary>
        /// Parameter
        /// </summary>
        Dictionary<ChangeLogEntryParam, string> Params { get; }

        /// <summary>
        /// 1. KEY.Element
        /// </summary>
        string KeyNode1 { get; }

        /// <summary>
        /// 2. KEY.Element
        /// </summary>
        string KeyNode2 { get; }

        /// <summary>
        /// 3. KEY.Element
        /// </summary>
        string KeyNode3 { get; }

        /// <summary>
        /// 4. KEY.Element
        /// </summary>
        string KeyNode4        { get; }

        /// <summary>
        /// Gibt den Namen (Bezeichnung) des Parameters zurück.
        /// </summary>
        /// <param name="paramKey">der abzufragende Parameter-Schlüssel</param>
        string GetParamName(ChangeLogEntryParam paramKey);
        
        /// <summary>
        /// Erweiterte Daten des Eintrags.
        /// </summary>
        string GetExtendedData();

        /// <summary>
        /// Erweiterte Daten des Eintrags im XElement-Format.
        /// </summary>
        XElement GetExtendedDataXElement();

    }

}
