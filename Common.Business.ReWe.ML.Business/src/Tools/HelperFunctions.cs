/*
 * Turns command-line text into connection settings. It maps a client type string to a connection
 * type, splits an application-data string into a logical path and database name, and gives a
 * client type's legacy application folder. DBConnection's external path uses the first two.
 */
using System;
using System.IO;
using System.Reflection;
using WeldeVia.Definitions;

namespace Common.Business.ReWe.ML.Business.Tools
{
    class HelperFunctions
    {
        /// <summary>
        /// Case-insensitive; unknown client types fall back to Dorrinex.
        /// </summary>
        public static ResourceConnection.ConnectionType ResolveConnectionType(string clientType)
        {
            // clientType must not be null. Lowercasing lets mixed-case input match the entries
            // below. Anything unlisted, including an empty string, keeps the initial default.
            clientType = clientType.ToLower();
            ResourceConnection.ConnectionType result = ResourceConnection.ConnectionType.Dorrinex;
            if (clientType == "dorrinex")
            { result = ResourceConnection.ConnectionType.Dorrinex; }
            else if (clientType == "tsenit" ||
                     clientType == "akte"   ||
                     clientType == "csplus")
            { result = ResourceConnection.ConnectionType.Tsenit; }
            else if (clientType == "sbs" || clientType == "sbslohn")
            { result = ResourceConnection.ConnectionType.SBS; }

            return result;
        }

        public static bool ResolveConnectionString(string applicationData, out string logicalPath, out string dbName)
        {
            bool success = false;
            logicalPath  = string.Empty;
            dbName       = string.Empty;
            // Two formats are accepted. The pipe form must split into exactly two parts, so a|b|c
            // fails even if it contains DataPath=. Otherwise everything after the first DataPath=
            // becomes the logical path and dbName stays empty. For example,
            // Server=x;DataPath=D:\Data gives D:\Data.
            if (applicationData.Contains("|"))
            {
                var splitValues = applicationData.Split('|');
                if (splitValues.Length == 2)
                {
                    logicalPath = splitValues[0];
                    dbName      = splitValues[1];
                    success     = true;
                }
            }
            else if (applicationData.Contains("DataPath="))
            {
                logicalPath = applicationData.Substring(applicationData.IndexOf("DataPath=", StringComparison.Ordinal) + "DataPath=".Length);
                success     = true;
            }
            return success;
        }
        /// <summary>
        /// Only the "dorrinex" client type has a legacy path, the folder of the entry assembly; all
        /// others get an empty string.
        /// </summary>
        public static string ResolveLegacyApplicationPath(string clientType)
        {
            // The input is lowercased, so any casing matches.
            if (clientType.ToLower() == "dorrinex")
            {
                var file = new FileInfo(Assembly.GetEntryAssembly().Location);
                return file.DirectoryName;
            }
            return "";
        }
    }
}
