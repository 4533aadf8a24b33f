/*
 * Builds and creates a profile folder below the application data folder. The middle part of the
 * path is chosen by the context's type, and the context's Name is appended last.
 */
using System.IO;
using Dorrinex.Framework.Base;

namespace Dorrinex.Configuration
{
    /// <summary>
    /// Profilordner im Dateisystem unter dem Datenordner der Installation (%APPDATA%\DORRINEX):
    /// Directory → OfficeProfile\&lt;Modul&gt;\&lt;Mandant&gt;\&lt;Name&gt;, Root → Profile\Root\&lt;Name&gt;,
    /// Client → Profile\Client\&lt;ContextName&gt;\&lt;Name&gt;. Der Ordner wird angelegt.
    /// </summary>
    public class FileSystemProfileProvider
    {
        public string GetProfileLocation(ProfileContext context)
        {
            string root = ConfigValues.GetConfigValue(KnownConfigElement.FolderApplicationData);
            string path;
            switch (context.Type)
            {
                case ProfileType.Directory:
                    // Uses the module's number, not its name: ModuleNumber.Anl with Mandant 42 and
                    // Name "X" gives OfficeProfile\12\42\X.
                    path = Path.Combine(root, "OfficeProfile", ((int)context.Module).ToString(), context.Mandant.ToString());
                    break;
                case ProfileType.Client:
                    path = Path.Combine(root, "Profile", "Client", context.ContextName ?? "");
                    break;
                default:
                    path = Path.Combine(root, "Profile", context.Type.ToString());
                    break;
            }
            // A null Name adds an empty segment and leaves the path unchanged. CreateDirectory
            // also builds missing parent folders and does nothing if the folder exists.
            path = Path.Combine(path, context.Name ?? "");
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
