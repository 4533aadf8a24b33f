using System;
using System.IO;
using Dorrinex.Configuration;

namespace Dorrinex.Framework.Base
{
    /// <summary>
    /// Art eines Profilordners.
    /// </summary>
    public enum ProfileType
    {
        TYASOFT,
        FileOut,
        Register,
        User,
        Root,
        Client,
        Directory,
        DataFile,
        ApplicationLocal
    }

    /// <summary>
    /// Beschreibt einen Profilordner: Art, Programmteil, Mandant (0 = ohne) und Name.
    /// </summary>
    public class ProfileContext
    {
        public ProfileContext(ProfileType type, ModuleNumber module, int mandant, string name)
        {
            Type = type;
            Module = module;
            Mandant = mandant;
            Name = name;
        }

        public ProfileType Type { get; }
        public ModuleNumber Module { get; }
        public int Mandant { get; }
        public string Name { get; }

        /// <summary>Name des Mandanten- oder Bereichsordners (Client: der Mandant, z. B. "K42").</summary>
        public string ContextName { get; set; }
    }

    /// <summary>
    /// Liefert (und legt an) den Profilordner eines ProfileContext unter %APPDATA%\DORRINEX\Profile.
    /// </summary>
    public static class ProfileHelper
    {
        public static string GetProfileLocation(ProfileContext context)
        {
            string path = Path.Combine(ConfigValues.GetConfigValue(KnownConfigElement.FolderApplicationData), "Profile",
                context.Type.ToString(), context.Module.ToString());
            if (context.Mandant != 0)
                path = Path.Combine(path, context.Mandant.ToString());
            path = Path.Combine(path, context.Name ?? "");
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
