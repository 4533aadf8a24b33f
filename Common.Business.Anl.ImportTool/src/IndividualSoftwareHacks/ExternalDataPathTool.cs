/*
 * Searches depth-first for the first directory at or below a base path that directly holds a file
 * with the given extension, returning that directory or null when none exists.
 */
using System;
using System.IO;

namespace Common.Business.Anl.ImportTool.IndividualSoftwareHacks {
    class ExternalDataPathTool {
        public static string GetExternalDataPathFromSubFolder(string externalDataPathBase, string vistaDBFileExtension) {
            // GetFiles without a search option looks only at this directory itself; deeper matches
            // are reached through the recursion below.
            if (Directory.GetFiles(externalDataPathBase, "*." + vistaDBFileExtension).Length > 0) {
                // Wir haben schon das richtige Verzeichnis
                return externalDataPathBase;
            }

            // Subfolders are tried in enumeration order and the first hit is returned, so later
            // siblings are never searched.
            foreach (string offeneOrdner in Directory.EnumerateDirectories(externalDataPathBase)) {
                string externalDataPath = GetExternalDataPathFromSubFolder(offeneOrdner, vistaDBFileExtension);

                if (!String.IsNullOrEmpty(externalDataPath)) {
                    return externalDataPath;
                }
            }

            return null;
        }
    }
}
