using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

using static WeldeVia.Definitions.Enums;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Detects the host process and opens an IBOLibrary from the connector DLL that matches it,
    /// finding that DLL through registry paths.
    /// </summary>
    public class ResourceConnection
    {
        /// <summary>
        /// Set only by SetTypeToCreate; nothing shown here reads these values.
        /// </summary>
        private static string _typeToCreate;
        private static string _assemblyOfType;


        /// <summary>
        /// Defaults to "Standard"; ActivateKonfiguration overwrites it without any check.
        /// </summary>
        private string _currentKonfiguration = "Standard";

        #region EnumKonfigurationen

        /// <summary>
        /// Ermittelt alle Konfigurationen fuer die aktuelle Resource.
        /// </summary>
        private List<string> EnumKonfigurationen()
        {
            // Always returns an empty list.
            var result = new List<string>();





            return result;
        }


        #endregion

        #region ActivateKonfiguration

        /// <summary>
        /// Setzt die aktuell verwendete Konfiguration.
        /// </summary>
        private void ActivateKonfiguration(string activierung)
        {


            _currentKonfiguration = activierung;
        }
        #endregion

        public enum ConnectionType
        {
            DORRINEX,
            Akte,
            SBS,
            Client,
            // Name, unter dem der Import (Common.Business.Anl.ImportTool) die Arbeitsplatz-Verbindung anspricht
            ctWorkStation = DORRINEX,
            // Namen, unter denen der ML-Warteschlangendienst (Common.Business.ReWe.ML.Business) die Verbindungen anspricht
            Dorrinex = DORRINEX,
            Tsenit = Akte,
            // Namen, unter denen die ELSTER-Sichten (Common.App.Global.Elster) die Verbindung ansprechen
            LocalConnection = DORRINEX,
            WebConnection = Akte,
            MehrfachRest = SBS,
            // Namen, unter denen der Vollmachtsverwalter (Common.App.Global.Elster.VdbVvw) die Verbindung anspricht
            Local = DORRINEX,
            Offline = DORRINEX,
            Online = Akte,
            Server = Akte,
            API = SBS,
            ConnectionString = SBS
        }
        /// <summary>
        /// Must be set before the parameterless ConnectToLibrary overload is called, which throws
        /// while it is null.
        /// </summary>
        public static ConnectionType? CurrentConnectionType { get; set; }


        /// <summary>
        /// Methode zum Setzen des zu erstellenden Typen.
        /// Typ-Konstruktor wird nicht aufgerufen.
        /// </summary>
        public static void SetTypeToCreate(string assemblyName, string typeName)
        {
            // Only stores the names; nothing is loaded or checked here.
            _assemblyOfType = assemblyName;
            _typeToCreate = typeName;
        }

        #region ConnectionTyp

        /// <summary>
        /// Methode zur Ermittlung der Art des Connection-TYPs.
        /// </summary>
        public static ConnectionType DetectConnectionType()
        {
            // Aktuellen Prozessnamen ermitteln.
            string curProcessName = Process.GetCurrentProcess().ProcessName.ToLowerInvariant();

            // Prozess ist Dorrinex
            if (curProcessName.StartsWith("dorrinex")) {
                // The checks use ToLowerInvariant with prefixes, so for example "DORRINEX.Client"
                // matches; order matters only if one name could match several prefixes.
                return ConnectionType.DORRINEX;
            }
            // Prozess ist Akte
            if (curProcessName.StartsWith("10it")) {
                return ConnectionType.Akte;
            }
            // Prozess ist SBS
            if (curProcessName.StartsWith("srp")) {
                return ConnectionType.SBS;
            }

            // Thrown for any process name without a known prefix, so callers running outside the
            // three hosts must set CurrentConnectionType themselves.
            if (CurrentConnectionType.HasValue)
                return CurrentConnectionType.Value;
            throw new ApplicationException("WeldeVia: ResourceConnection.ConnectionType konnte nicht bestimmt werden.");
        }


        /// <summary>
        /// Methode prueft ob der laufende Prozess ein Akte ist.
        /// </summary>
        public static bool IsTsenitProcess()
        {
            // Uses the same prefix test as DetectConnectionType, so the two stay in agreement.
            return Process.GetCurrentProcess().ProcessName.ToLowerInvariant().StartsWith("10it");
        }


        /// <summary>
        /// Methode prueft ob der laufende Prozess ein Dorrinex ist.
        /// </summary>
        public static bool IsDorrinexProcess()
        {
            return Process.GetCurrentProcess().ProcessName.ToLowerInvariant().StartsWith("dorrinex");
        }


        /// <summary>
        /// Methode prueft ob der laufende Prozess ein SBS ist.
        /// </summary>
        public static bool IsSBSProcess()
        {
            return Process.GetCurrentProcess().ProcessName.ToLowerInvariant().StartsWith("srp");
        }
        #endregion

        #region ConnectToLibrary

        /// <summary>
        /// Zugriff auf eine Connectionliste ueber CurrentConnectionType.
        /// </summary>
        public static IBOLibrary ConnectToLibrary()
        {
            // A NullReferenceException is raised on purpose so a missing setup is reported with a
            // clear message.
            if (CurrentConnectionType == null) {
                throw new NullReferenceException("WeldeVia: ResourceConnection.CurrentConnectionType ist null.");
            }

            // Defaults: empty user and password, a new DatabaseInformation, and OpenMode.Normal.
            return ConnectToLibrary(CurrentConnectionType.Value,
                "", "",
                new DatabaseInformation(), OpenMode.Normal);
        }

        public static IBOLibrary ConnectToLibrary(ConnectionType type)
        {
            return ConnectToLibrary(type, "", "");
        }

        /// <summary>
        /// Zugriff auf eine Connectionliste.
        /// </summary>
        public static IBOLibrary ConnectToLibrary(ConnectionType type, string user, string pwd)
        {
            return ConnectToLibrary(type, user, pwd, new DatabaseInformation(), OpenMode.Normal);
        }

        /// <summary>
        /// Zugriff auf eine Connectionliste.
        /// </summary>
        public static IBOLibrary ConnectToLibrary(ConnectionType type, string user, string pwd,
            DatabaseInformation database, OpenMode openMode)
        {
            return ConnectToLibrary(type, user, pwd, database, openMode, false);
        }

        /// <summary>
        /// Zugriff auf eine Connectionliste.
        /// </summary>
        public static IBOLibrary ConnectToLibrary(ConnectionType type, string user, string pwd,
            DatabaseInformation database, OpenMode openMode, bool useSchedulerPath)
        {
            return ConnectToLibrary(type, user, pwd, database, openMode, useSchedulerPath, null);
        }

        /// <summary>
        /// Zugriff auf eine Connectionliste.
        /// </summary>
        /// <param name="zmisPathExtern">den ZMISpfad immer uebergeben, falls die Funktion von extern aufgerufen wird (ermittelt sonst den falschen ZMIS-Pfad)</param>
        public static IBOLibrary ConnectToLibrary(ConnectionType type, string user, string pwd,
            DatabaseInformation database, OpenMode openMode, bool useSchedulerPath, string zmisPathExtern)
        {
            // Returns null whenever the library cannot be created or Open returns false; failures
            // while locating it throw instead.
            switch (type)
            {
                // Legt eine neue IBO-Library fuer eine Dorrinex-Datenbank an.
                case ConnectionType.DORRINEX:
                    Assembly weldeViaAssembly = null;
                    // Fuer Dorrinex-Prozesse wird die weldevia.dll ueblicherweise im GAC geladen.
                    if (IsDorrinexProcess()) {
                        // Inside the host process, the assembly is loaded by its simple name
                        // through the normal binding rules.
                        weldeViaAssembly = Assembly.Load("weldevia");
                    }
                    // Fuer andere Prozesse muss die weldevia.dll gesucht werden.
                    else {
                        // Precedence: an existing zmisPathExtern first; then the Scheduler Server
                        // key, but only when useSchedulerPath is set; then the setup Destinations
                        // keys.
                        object basePathObj = zmisPathExtern;
                        if ((basePathObj == null || string.IsNullOrEmpty(basePathObj.ToString()) || !Directory.Exists(basePathObj.ToString())) 
                            && useSchedulerPath) {
                            // The Wow6432Node view is tried before the native view, which covers
                            // both 32-bit and 64-bit registrations.
                            basePathObj = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\DORRINEX\Scheduler Server", "ZMISUNC", "");
                            if (basePathObj == null || string.IsNullOrEmpty(basePathObj.ToString())) {
                                basePathObj = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\DORRINEX\Scheduler Server", "ZMISUNC", "");
                                if (basePathObj == null || string.IsNullOrEmpty(basePathObj.ToString())) {
                                    // When useSchedulerPath is set and both Scheduler keys are
                                    // empty, this throws without falling back to the Destinations
                                    // keys.
                                    throw new Exception("ZMIS-Pfad konnte aus Registry nicht gelesen werden!");
                                }
                            }
                        }
                        // A Scheduler path that is present but not an existing directory still
                        // falls through to the Destinations lookup.
                        if (basePathObj == null || string.IsNullOrEmpty(basePathObj.ToString()) || !Directory.Exists(basePathObj.ToString())) {
                            // For each registry view, ZMISPATH is tried before ZMIS.
                            basePathObj = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\DORRINEX\setup\Destinations", "ZMISPATH", "");
                            if (basePathObj == null || string.IsNullOrEmpty(basePathObj.ToString())) {
                                basePathObj = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\DORRINEX\setup\Destinations", "ZMIS", "");
                                if (basePathObj == null || string.IsNullOrEmpty(basePathObj.ToString())) {
                                    basePathObj = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\DORRINEX\setup\Destinations",
                                            "ZMISPATH", "");
                                    if (basePathObj == null || string.IsNullOrEmpty(basePathObj.ToString())) {
                                        basePathObj = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\DORRINEX\setup\Destinations",
                                                "ZMIS",   "");
                                        if (basePathObj == null || string.IsNullOrEmpty(basePathObj.ToString())) {
                                            throw new Exception("ZMIS-Pfad konnte aus Registry nicht gelesen werden!");

                                        }
                                    }
                                }
                            }
                        }
                        // Existence is checked a second time because a registry value can point to
                        // a folder that does not exist or cannot be reached.
                        if (Directory.Exists(basePathObj.ToString())) {
                            // The resolver must be registered before LoadFrom so the weldevia
                            // dependencies can be resolved from the same folder.
                            ResourceAssemblyResolver.CreateInstance(basePathObj.ToString());
                            weldeViaAssembly = Assembly.LoadFrom(Path.Combine(basePathObj.ToString(), "weldevia.dll"));
                        }
                        else {
                            throw new Exception(string.Format("Auf den ZMIS-Pfad <{0}> kann nicht zugegriffen werden!", basePathObj));
                        }
                    }
                    
                    // Aufruf der weldevia.dll
                    if (weldeViaAssembly != null) {
                        // The hard cast throws InvalidCastException if the created type does not
                        // implement this IBOLibrary.
                        var boLibrary = (IBOLibrary)weldeViaAssembly.CreateInstance("weldevia.BOLibrary");
                        if (boLibrary != null) {
                            // OpenMode setzen.
                            boLibrary.OpenMode = openMode;

                            // Verbindung wird geoeffnet.
                            if (boLibrary.Open(user, pwd, database)) {
                                // Rueckgabe der weldevia.BOLibrary
                                return boLibrary;
                            }


                            // When Open fails, the instance is closed and disposed here and null
                            // is returned, so callers never get an unopened library.
                            boLibrary.Close();
                            boLibrary.Dispose();
                        }
                    }
                    // Falls out of the switch to the null return.
                    break;

                // Legt eine neue IBO-Library fuer eine Akten-Datenbank ueber die WAC.Business.WeldeVia.Base.dll an.
                case ConnectionType.Akte:

                    // Zugriff auf die WAC.Business.WeldeVia.Base.dll im Akte-Pfad.
                    var regAkteBasePath = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\App Paths\10it.exe", "Path", "");
                    // A missing value or an empty string from the WOW64 view causes the native App
                    // Paths view to be tried.
                    if (regAkteBasePath == null || string.IsNullOrEmpty(regAkteBasePath.ToString())) {
                        regAkteBasePath = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\10it.exe", "Path", "");
                    }

                    // If both views are empty, the path becomes relative to the "Assemblies"
                    // folder, and LoadFrom throws when the file is missing.
                    var akteAssembly = Assembly.LoadFrom(Path.Combine(regAkteBasePath.ToString(), @"Assemblies\WAC.Business.WeldeVia.Base.dll"));
                    if (akteAssembly != null) {
                        var boLibrary = (IBOLibrary)akteAssembly.CreateInstance("WAC.Business.WeldeVia.Base.BOLibrary");
                        if (boLibrary != null) {
                            // OpenMode setzen.
                            boLibrary.OpenMode = openMode;

                            // Verbindung wird geoeffnet.
                            if (boLibrary.Open(user, pwd, database)) {
                                // Rueckgabe der Akte.BOLibrary
                                return boLibrary;
                            }


                            boLibrary.Close();
                            boLibrary.Dispose();
                        }
                    }
                    break;

                // Legt eine neue IBO-Library fuer eine SBS-Datenbank ueber die WAC.Business.WeldeVia.Base.dll an.
                case ConnectionType.SBS:

                    // Zugriff auf die WAC.Business.WeldeVia.Base.dll im SBS-Pfad.
                    var regSBSBasePath = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\App Paths\SRP.exe", "Path", "");
                    if (regSBSBasePath == null || string.IsNullOrEmpty(regSBSBasePath.ToString())) {
                        regSBSBasePath = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\SRP.exe", "Path", "");
                    }

                    // This path uses the same relative DLL and type name as the Akte branch; only
                    // the registry key differs.
                    var sbsAssembly = Assembly.LoadFrom(Path.Combine(regSBSBasePath.ToString(), @"Assemblies\WAC.Business.WeldeVia.Base.dll"));
                    if (sbsAssembly != null)
                    {
                        var boLibrary = (IBOLibrary)sbsAssembly.CreateInstance("WAC.Business.WeldeVia.Base.BOLibrary");
                        if (boLibrary != null)
                        {
                            // OpenMode setzen.
                            boLibrary.OpenMode = openMode;

                            // Verbindung wird geoeffnet.
                            if (boLibrary.Open(user, pwd, database))
                            {
                                // Rueckgabe der SBS.BOLibrary
                                return boLibrary;
                            }


                            boLibrary.Close();
                            boLibrary.Dispose();
                        }
                    }
                    break;
            }


            // Reached for an unknown type and after any failed Open.
            return null;
        }
        #endregion


        #region ConnectToType

        /// <summary>
        /// Returns null when the file, the type, or the created instance is missing or does not
        /// match IResourceType.
        /// </summary>
        public static IResourceType ConnectToType(String PathToLib, String Typename, String Servername)
        {
            if (!File.Exists(PathToLib))
                return null;

            // LoadFile takes the path exactly as given and does not resolve dependencies from its
            // folder.
            var anAssembly = Assembly.LoadFile(PathToLib);
            if (anAssembly == null)
                return null;

            // The type name is matched without regard to case, and a missing type returns null
            // instead of throwing.
            var someType = anAssembly.GetType(Typename, false, true);
            if (someType == null)
                return null;

            // Tries a constructor that takes a server name first; on any exception it falls back
            // to the parameterless constructor.
            try
            {
                return Activator.CreateInstance(someType, new object[] { Servername }) as IResourceType;
            }
            catch (Exception)
            {
                // This fallback is not guarded, so an exception here reaches the caller.
                return Activator.CreateInstance(someType, new object[] { }) as IResourceType;
            }
        }

        #endregion
    }
}
