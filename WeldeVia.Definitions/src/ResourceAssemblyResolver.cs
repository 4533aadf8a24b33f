using System;
using System.IO;
using System.Reflection;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Resolves the connector's dependent assemblies from the connector's base folder when the
    /// normal probing fails.
    /// </summary>
    internal class ResourceAssemblyResolver
    {
        private readonly string _basePath;
        private static ResourceAssemblyResolver _instance;
        
        #region Konstruktoren

        /// <summary>
        /// Subscribes to AssemblyResolve at once, and nothing in this class ever unsubscribes, so
        /// the handler stays for the lifetime of the AppDomain.
        /// </summary>
        internal ResourceAssemblyResolver(string basePath)
        {
            _basePath = basePath;
            AppDomain.CurrentDomain.AssemblyResolve += AssemblyResolveEventHandler;
        }
        #endregion

        #region CreateInstance

        /// <summary>
        /// Zugriff auf den internen Konstruktor.
        /// </summary>
        internal static void CreateInstance(string basePath)
        {
            // Only the first call creates a resolver; later calls with a different basePath are
            // ignored, so the first base path found stays in effect.
            if (_instance == null) {
                _instance = new ResourceAssemblyResolver(basePath);
            }
        }
        #endregion

        #region AssemblyResolveEventHandler

        /// <summary>
        /// Zum Aufloesen der *.dll's der Resource
        /// </summary>
        private Assembly AssemblyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            // Only names with these lowercase prefixes are handled; anything else returns null so
            // other resolvers or default probing can try.
            if ((args.Name.ToLower().StartsWith("dorrinex") || 
                 args.Name.ToLower().StartsWith("microsoft.practises.") || 
                 args.Name.ToLower().StartsWith("sdn.") || 
                 args.Name.ToLower().StartsWith("weldevia"))) {
                // Wenn ein Assemblyname mit Version, Kultur etc. uebergeben wird, dann wird nur der Name und die Extension uebernommen.
                string resolveName = "";
                // A full name such as "weldevia, Version=..., Culture=neutral" becomes
                // "weldevia.dll"; a bare name just gets ".dll" appended.
                if (args.Name.IndexOf(',') != -1) {
                    resolveName = string.Format("{0}.dll", args.Name.Substring(0, args.Name.IndexOf(',')));
                } else {
                    resolveName = string.Format("{0}.dll", args.Name);
                }

                // Name wird kleingeschrieben.
                resolveName = resolveName.ToLower();
                // Search order: first the base path, then its "assemblies" subfolder; the second
                // path is only tried when the first file is missing.
                string fullName = "";
                // Zuerst wird im Resourcepfad gesucht.
                fullName = Path.Combine(_basePath, resolveName);
                // Wenn die gesuchte Assembly hier nicht zu finden ist, wird der Ordner Assemblies durchsucht.
                if (!File.Exists(fullName)) {
                    fullName = Path.Combine(_basePath, "assemblies");
                    fullName = Path.Combine(fullName, resolveName);
                }
                // Wenn die gesuchte Assembly gefunden wird wird sie geladen.
                if (File.Exists(fullName)) {
                    // LoadFrom loads into the load-from context, so the dependencies of the loaded
                    // assembly are also probed from its folder.
                    return Assembly.LoadFrom(fullName);
                }
            }
            // Returning null reports that the name is not resolved here; the runtime then raises
            // its usual load failure.
            return null;
        }
        #endregion

    }
}
