using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// IBOLibrary beinhaltet alle grundlegenden Verwaltungsobjekte für die PelmeRa-Datenbankanbindung.
    /// </summary>
    public interface IBOLibrary : IDisposable
    {

        //=========================================================================================
        //
        /// <summary>
        /// Aktuellen Status der Datenbankverbindung ermitteln.
        /// </summary>
        /// <returns>true, wenn Verbindung offen</returns>
        bool IsOpen();

        /// <summary>
        /// Datenbankverbindung öffnen, wenn keine existiert.
        /// </summary>
        /// <param name="user">Benutzername</param>
        /// <param name="passwort">Passwort</param>
        /// <param name="database">Zu öffnende Datenbank</param>
        /// <returns>true, wenn erfolgreich geöffnet</returns>
        bool Open(String user, String passwort, DatabaseInformation database);

        /// <summary>
        /// Datenbankverbindung öffnen, wenn keine existiert.
        /// </summary>
        /// <param name="database">Zu öffnende Datenbank</param>
        /// <returns>true, wenn erfolgreich geöffnet</returns>
        bool Open(DatabaseInformation database);

        
        /// <summary>
        /// Datenbankverbindung öffnen, wenn keine existiert.
        /// </summary>
        /// <param name="user">Benutzername</param>
        /// <param name="passwort">Passwort</param>
        /// <returns>true, wenn erfolgreich geöffnet</returns>
        bool Open(String user, String passwort);

        /// <summary>
        /// Datenbankverbindung schließen, wenn eine geöffnet ist.
        /// </summary>
        /// <returns>true, wenn erfolgreich geschlossen</returns>
        bool Close();

        /// <summary>
        /// Reports whether the database is used in embedded mode.
        /// </summary>
        bool IsEmbedded();

        /// <summary>
        /// Modus für Zugriffe auf die Datenbank setzen.
        /// </summary>
        Enums.OpenMode OpenMode { get; set; }


        /// <summary>
        /// Aktuellen Systempfad der Anwendung ermitteln.
        /// </summary>
        string RootPath { get; }


        /// <summary>
        /// Aktuellen Pfad des Datenbankinterfaces ermitteln.
        /// </summary>
        String DataPath { get; }

        /// <summary>
        /// Path setting, exposed next to RootPath and DataPath.
        /// </summary>
        String CMSPath { get; }
 
        /// <summary>
        ///  Das IBOLibrary kennt nur ein Context zu einem Zeitpunkt.
        /// </summary>
        /// <param name="context">Vorhandener Kontext</param>
        /// <returns>Kontext mit exklusivem Zugriff</returns>
        IContext ReLock(IContext context);

        /// <summary>
        /// Zugriffskontext erstellen.
        /// </summary>
        /// <remarks>
        /// Das IBOLibrary kennt nur ein Context zu einem Zeitpunkt.
        /// </remarks>
        IContext Lock();

        /// <summary>
        /// Aktuellen Zugriff freigeben.
        /// das IBOLibrary kennt nur ein Context zu einem Zeitpunkt.
        /// </summary>
        void UnLock();

        /// <summary>
        /// Den Mandanten zur Nummer ermitteln.
        /// </summary>
        /// <param name="mandnr">Nummer des Mandanten</param>
        /// <param name="kanzlei">Klasse Kanzlei oder Mandant</param>
        /// <returns>IMandant, oder null im Fehlerfall</returns>
        IMandant GetMandant(UInt32 mandnr, bool kanzlei);

        /// <summary>
        /// Die Menge der Mandanten ermitteln.
        /// </summary>
        /// <returns>IMandanten oder null im Fehlerfall</returns>
        /// <param name="kanzlei">Klasse Kanzlei oder Mandant</param>
        IMandanten GetMandanten(bool kanzlei);

        /// <summary>
        /// Den Mandanten zur Id ermitteln.
        /// </summary>
        /// <param name="id">Id des Mandanten</param>
        /// <returns>IMandant, oder null im Fehlerfall</returns>
        IMandant GetMandantById(int id);

        /// <summary>
        /// Holt die projektbezogenen Daten.
        /// </summary>
        /// <param name="projekt">Projekt, für welches der Container erstellt werden soll</param>
        /// <param name="veranlagungsjahr">Veranlagungsjahr</param>
        /// <returns>IGlobalProjectDataFactory, oder null im Fehlerfall</returns>
        IGlobalProjectDataFactory GetGlobalProjectData(ProjektSachgebiet projekt, int veranlagungsjahr);

        /// <summary>
        /// Gibt die IFactory zum Zugriff auf die anwendungübergreifenden Bereiche unabhängig vom Projekt.
        /// </summary>
        /// <returns>IGlobalDataFactory, oder null im Fehlerfall</returns>
        IGlobalDataFactory GetGlobalDataFactory();

        /// <summary>
        /// Liefert die Datenbankimplementierung.
        /// </summary>
        Implementierung SourceType { get; }

        /// <summary>
        /// Liefert eine Verwaltungsklasse für die Kanzleistempel.
        /// </summary>
        /// <returns>Erfolg = IKanzleistempelContainer, Misserfolg = null</returns>
        IKanzleistempelContainer KanzleistempelContainer { get; }


        /// <summary>
        /// Liefert eine Klasse, die Zugriff auf die verschiedenen Systemmeldungen in der Datenbank gibt.
        /// </summary>
        /// <returns>Klasse für Systemmeldungen oder null im Fehlerfall</returns>
        ISystemMessages GetSystemMessages();

        /// <summary>
        /// Liefert das Kanzleiobjekt
        /// </summary>
        /// <param name="Nr">Die Kanzleinummer, für die das Objekt geholt werden soll</param>
        /// <returns>Kanzleiobjekt oder null im Fehlerfalll</returns>
        IKanzlei GetKanzlei(UInt32 Nr);

        /// <summary>
        /// Liefert den Mitarbeiter.
        /// </summary>
        /// <param name="KanzleiNr">Kanzlei, in der der Mitarbeiter gesucht werden soll.</param>
        /// <param name="MitarbeiterNr">Nr des Mitarbeiters, der gesucht wird</param>
        /// <returns>Das Mitarbeiterobjekt oder null im Fehlerfall</returns>
        Mitarbeiter GetMitarbeiter(UInt32 KanzleiNr, UInt32 MitarbeiterNr);

        /// <summary>
        /// Like the other Get methods here, the returned managers all work through this one library
        /// connection.
        /// </summary>
        IPortalMessageProcessing GetPortalMessageProcessing();

        IPortalNachrichtenVerwaltung GetPortalNachrichtenVerwaltung();

        IPortalInformation GetPortalInformation();

        IPortalSettingsManager GetPortalSettingsManager();

        IPostkorb GetPostkorb();

        /// <summary>
        /// Returns the reconciliation items for one area.
        /// </summary>
        List<AbgleichItem> GetAbgleichListe(AbgleichItemBereich Bereich);

        /// <summary>
        /// An item is addressed by five identifier parts together with its area; the result reports
        /// whether the status was set.
        /// </summary>
        bool SetAbgleichItemStatus(UInt32 Indent1, UInt32 Indent2, UInt32 Indent3, UInt32 Indent4, UInt32 Indent5, AbgleichItemStatus Status, AbgleichItemBereich Bereich);

        /// <summary>
        /// Identifies this database instance.
        /// </summary>
        Guid GetDatenbankGuid();

        List<IKanzlei> GetKanzleiListe();

        /// <summary>
        /// Liefert eine Klasse zur Prüfung der freigeschalteten Beta-Funktionen.
        /// </summary>
        /// <returns>Klasse für Beta-Funktionen oder null im Fehlerfall</returns>
        IBetaFeatures GetBetaFeatures();

        /// <summary>
        /// Bank master data with sort code, name and BIC.
        /// </summary>
        List<IBank> GetBanken();

        /// <summary>
        /// Same lookup keys as GetMitarbeiter, returning the extended record type.
        /// </summary>
        MitarbeiterEx GetMitarbeiterEx(UInt32 KanzleiNr, UInt32 MitarbeiterNr);
    };
}
