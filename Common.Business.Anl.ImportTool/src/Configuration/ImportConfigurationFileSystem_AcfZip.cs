using Ionic.Zip;
using System;
using System.IO;
using System.Text;
using System.Xml;
using Dorrinex.Security.Cryptography;

namespace Common.Business.Anl.ImportTool.Configuration
{
    /// <summary>
    /// Quelle als ZIP-Archiv, datei ist im ACF Format verschlüsselt
    /// </summary>
    public class ImportConfigurationFileSystem_AcfZip : ImportConfigurationBase
    {
        #region Props

        /// <summary>
        /// provides the Access to the source-zipped files
        /// </summary>
        public string ZipFilePath { get; set; }

        #endregion

        #region Construction

        /// <summary>
        /// Ctor
        /// </summary>
        public ImportConfigurationFileSystem_AcfZip(XmlDocument defaultDataFields) : base(SourceType.ACFZipFile, defaultDataFields)
        {
        }

       
        #endregion

        #region Overrrides

        /// <summary>
        /// ProvideReadableZipFile caches its archive, so every entry receives the same instance.
        /// Once the archive is cached, a new ZipFilePath does not reopen it.
        /// </summary>
        public override void SetExternalDataPath(string externalDataPath)
        {
            ZipFilePath = externalDataPath;
            foreach (SourceFile sf in SourceFileList)
            {
                ZipFile? zf = ProvideReadableZipFile();
                if (zf != null)
                {
                    ((SourceFileCsv_AcfZip)sf).SetFileAccess(zf);
                }
            }
        }

        /// <summary>
        /// constructs the list of files which are represented by the configuration
        /// </summary>
        public override SourceFiles SourceFileList
        {
            get
            {
                if (_sourceItems == null)
                {
                    // An empty list results when the path is empty, the file does not exist, or
                    // decryption fails.
                    LoadSourceFiles();
                }
                return _sourceItems;
            }
        }

        public override bool BeginReading()
        {
            return true;
        }

        public override bool EndReading()
        {
            return true;
        }

        protected override bool SaveConfiguration(XmlDocument document, XmlElement rootElement)
        {
            //ACF Spezific
            XmlElement acfConfiguration = document.CreateElement("ACFConfiguration");
            rootElement.AppendChild(acfConfiguration);

            return base.SaveConfiguration(document, rootElement);
        }

        #endregion

        #region Methods

        private void LoadSourceFiles()
        {
            _sourceItems = new SourceFiles();
            if (!string.IsNullOrEmpty(ZipFilePath)  && File.Exists(ZipFilePath))
            {
                ZipFile? zipFile = ProvideReadableZipFile();
                if (zipFile != null)
                {
                    foreach (ZipEntry ze in zipFile.Entries)
                    {
                        _sourceItems.Add(new SourceFileCsv_AcfZip(zipFile, ze));
                    }
                }
            }
        }

        /// <summary>
        /// Opens the archive once and keeps it. The file is read as text in ISO-8859-1, one character a byte.
        /// Everything before ";Lck" is written to a temp file and opened as the archive. The text
        /// after the ';' is decrypted to give the password. Returns null when the path is empty,
        /// the file is missing or decryption fails.
        /// </summary>
        public ZipFile? ProvideReadableZipFile()
        {
            if (zipFile == null && !string.IsNullOrEmpty(ZipFilePath) && File.Exists(ZipFilePath))
            {
                string tempname = Path.GetTempFileName();

                using (FileStream fs =
                        new FileStream(ZipFilePath,
                                        FileMode.Open, FileAccess.Read))
                {
                    StreamReader sr = new StreamReader(fs, Encoding.GetEncoding(28591));
                    string str = sr.ReadToEnd();
                    int pos = str.IndexOf(";Lck");
                    // pos + 1 drops only the ';', so the encrypted text starts at "Lck".
                    string encStr = str.Substring(pos + 1);
                    string? decString;
                    TextEncryption textEncryption = new TextEncryption(new AcfKeys());
                    if (textEncryption.DecryptStringToString(encStr, out decString))
                    {
                        //write zip-content to temp file
                        using (StreamWriter sw = new StreamWriter(tempname, false, Encoding.GetEncoding(28591)))
                        {
                            sw.Write(str.Substring(0, pos));
                        }

                        zipFile = new ZipFile(tempname);
                        // The password is set on the archive and on every entry so that each entry
                        // can be extracted.
                        zipFile.Password = decString;
                        foreach (ZipEntry ze in zipFile.Entries)
                        {
                            ze.Password = decString;
                        }
                    }
                }
                
            }
            return zipFile;
        }

        /// <summary>
        /// Returns the decrypted password found in the archive file, or null when the path is empty
        /// or decryption fails.
        /// </summary>
        public static string? GetVdbEncryptionPassword(string zipFile)
        {
            string? decString = null;

            if (!string.IsNullOrEmpty(zipFile))
            {
                using (FileStream fs =
                        new FileStream(zipFile,
                                        FileMode.Open, FileAccess.Read))
                {
                    StreamReader sr = new StreamReader(fs, Encoding.Default);

                    // Zip file missing last 100 character
                    sr.BaseStream.Seek(-100, SeekOrigin.End);
                    string str = sr.ReadToEnd();
                    int pos = str.IndexOf(";Lck");
                    string encStr = str.Substring(pos + 1);
                    TextEncryption textEncryption = new TextEncryption(new AcfKeys());
                    textEncryption.DecryptStringToString(encStr, out decString);

                }

            }
            return decString;
        }

        public override string? GetVdbEncryptionPassword()
        {
            return GetVdbEncryptionPassword(ZipFilePath);
        }

        /// <summary>
        /// Encryption Key 256 Bit
        /// </summary>
        /// <returns></returns>
        private static string GetKey()
        {
            return "<ACF_ENCRYPTION_KEY>";
        }

        /// <summary>
        /// Encryption IV 128 Bit
        /// </summary>
        /// <returns></returns>
        private static string GetIV()
        {
            return "<ACF_ENCRYPTION_IV>";
        }

        /// <summary>
        /// Supplies the fixed key and IV to TextEncryption for the ACF format.
        /// </summary>
        public class AcfKeys : Keys
        {
            public AcfKeys()
            {
                IV = GetIV();
                Key = GetKey();
            }
        }

        #endregion

        #region Fields
        private ZipFile? zipFile;
        #endregion
    }

}
