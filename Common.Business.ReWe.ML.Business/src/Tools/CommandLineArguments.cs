/*
 * Parses switch-style command-line arguments into one process-wide settings object and validates
 * them. Builder.SetArguments stores the raw array, then Build walks it, writes each recognized
 * value into the shared Instance, and runs Check, which throws ArgumentException for the first
 * required value that is missing. When no dir switch was given, Check reads a data path through
 * DBConnection and derives the directory from it. When a dir switch was given, Check derives
 * DataPath from it instead. SetArguments must be called before Build.
 */
using System;
using System.IO;
using Common.Business.ReWe.ML.Business.Tools;
using WeldeVia.Definitions;

namespace Common.Business.ReWe.ML.Business.Tools
{
    public class CommandLineArguments
    {
        /// <summary>
        /// Build changes this single instance in place, so everything reading Instance sees the
        /// values of the last Build.
        /// </summary>
        public static CommandLineArguments Instance { get; } = new CommandLineArguments();

        public string ClientType { get; private set; }
        public string ApplicationData { get; private set; }

        public string TargetSystem { get; private set; }
        public string Id1 { get; private set; }
        public string Directory { get; private set; }
        public string DataPath { get; private set; }

        /// <summary>
        /// TargetSystem and Directory start empty rather than null, and Check treats both states
        /// alike through IsNullOrEmpty.
        /// </summary>
        private CommandLineArguments() { TargetSystem = ""; Directory = ""; }

        private void Check()
        {
            if (string.IsNullOrEmpty(ClientType))    { throw new ArgumentException("Missing command line argument 'clienttype'");   }
            if (string.IsNullOrEmpty(ApplicationData)) { throw new ArgumentException("Missing command line argument 'appdata'");     }
            if (string.IsNullOrEmpty(TargetSystem))  { throw new ArgumentException("Missing command line argument 'target'");      }
            if (string.IsNullOrEmpty(Id1))           { throw new ArgumentException("Missing command line argument 'id1'");         }

            // Example: dir C:\Data\OfficeProfile\6\0\MachineLearning\ gives DataPath C:\Data,
            // after the subfolder is removed and the trailing backslash is trimmed.
            if (string.IsNullOrEmpty(Directory))
            {
                // The lookup uses ApplicationData and ClientType, which the checks above have
                // already required.
                if (!TryLoadDirFromDB()) { throw new ArgumentException("Missing command line argument 'dir'"); }
            }
            else { DataPath = Directory.Replace("OfficeProfile\\6\\0\\MachineLearning", "").TrimEnd('\\'); }
        }
        private bool TryLoadDirFromDB()
        {
            bool success = false;
            using (var db = DBConnection.GetInstance())
            {
                // Passing true for silent suppresses the success trace. The using block returns
                // this connection reference when the lookup is done.
                var boLibrary = db.GetBOLibrary(ApplicationData, ClientType, true);
                if (boLibrary != null)
                {
                    var dataPath = boLibrary.DataPath;
                    if (!string.IsNullOrEmpty(dataPath))
                    {
                        DataPath  = dataPath;
                        // Reverses the stripping done in Check by appending the fixed subfolder to
                        // the data path.
                        Directory = Path.Combine(dataPath, "OfficeProfile\\6\\0\\MachineLearning");
                        success   = true;
                    }
                }
            }
            return success;
        }

        public class Builder
        {
            private string[] _args;

            public Builder SetArguments(string[] args)
            {
                _args = args;
                return this;
            }

            public void Build()
            {
                foreach (var arg in _args)
                {
                    var value    = "";
                    var colonIdx = arg.IndexOf(':');
                    // The value is everything after the first colon, so /dir:C:\x keeps C:\x
                    // whole. No colon, or a colon as the last character, leaves the value empty,
                    // and Check then reports that key as missing.
                    if (colonIdx >= 0 && colonIdx < arg.Length - 1) { value = arg.Substring(colonIdx + 1); }
                    // Arguments without a leading slash or dash are ignored.
                    if (arg.StartsWith("/") || arg.StartsWith("-"))
                    {
                        // Keys are matched by prefix after lowercasing, so /ClientType:x and
                        // -clienttypeX:x both set ClientType. Unknown keys are ignored, and a
                        // repeated key overwrites the earlier value.
                        var key = arg.Substring(1).ToLower();
                        if (key.StartsWith("clienttype")) { Instance.ClientType = value; }
                        else if (key.StartsWith("appdata")) { Instance.ApplicationData = value; }
                        else if (key.StartsWith("target"))  { Instance.TargetSystem = value;     }
                        else if (key.StartsWith("id1"))     { Instance.Id1 = value;              }
                        else if (key.StartsWith("dir"))     { Instance.Directory = value;        }
                    }
                }
                Instance.Check();
            }
        }
    }
}
