/*
 * Holds a signing certificate's configuration and fills it from a job's XML payload. Initialize
 * parses AuftragDat and reads the owner, device type, scope and protection flag. It then picks the
 * keystore source by device type: a certificate file or PSE bytes for a hard disk, a driver DLL
 * for a stick, or a smart card whose driver comes from a static lookup table. Setting SmartCardID
 * also sets PathToKeystore, and StickID is derived back from PathToKeystore. IsValid checks only
 * that an owner is set and that the device type lies within range.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;


namespace WeldeVia.Definitions
{
    public class CertInfo
    {
        #region Variablen


        /// <summary>
        /// Shared by all instances: maps each SmartCardId to the driver DLL name that is written
        /// into PathToKeystore.
        /// </summary>
        static Dictionary<SmartCardId, string> dictSmartCardDrivers = null;
        private SmartCardId _smartCardId;

        #endregion


        #region Konstruktor

        public CertInfo()
        {
            this.DeviceType = 0;

            #region SmartCardDrivers
            // Built once, by the first instance constructed; later instances reuse the same table.
            if (dictSmartCardDrivers == null)
            {
                dictSmartCardDrivers = new Dictionary<SmartCardId, string>();
                dictSmartCardDrivers.Add(SmartCardId.SMARTCARD_ID_DORRINEX, "siqP11.dll");
                dictSmartCardDrivers.Add(SmartCardId.SMARTCARD_ID_BND_NOTARKAMMER, "dvccsap11002.dll");
                dictSmartCardDrivers.Add(SmartCardId.SMARTCARD_ID_DB_SIGNATURCARD, "aetpkss1.dll");
                dictSmartCardDrivers.Add(SmartCardId.SMARTCARD_ID_DTRUST_2048, "personal.dll");
                dictSmartCardDrivers.Add(SmartCardId.SMARTCARD_ID_DTRUST, "SmartP11.dll");
                dictSmartCardDrivers.Add(SmartCardId.SMARTCARD_ID_MEDISIGN, "kpkcs11hash.dll");
                dictSmartCardDrivers.Add(SmartCardId.SMARTCARD_ID_SIGNTRUST, "siqP11.dll");
                dictSmartCardDrivers.Add(SmartCardId.SMARTCARD_ID_STRUST, "aetpkss1.dll");
                dictSmartCardDrivers.Add(SmartCardId.SMARTCARD_ID_SPARKASSENCARD, "siqp11.dll");
                dictSmartCardDrivers.Add(SmartCardId.SMARTCARD_ID_TORDEREL_CLASSIC, "dvccsap11002.dll");
                dictSmartCardDrivers.Add(SmartCardId.SMARTCARD_ID_TORDEREL_MIDENTITY, "dvccsap11002.dll");
                dictSmartCardDrivers.Add(SmartCardId.SMARTCARD_ID_TORDEREL_ZERT, "siqp11.dll");
                dictSmartCardDrivers.Add(SmartCardId.SMARTCARD_ID_STB_KAMMER, "dvccsap11002.dll");
                dictSmartCardDrivers.Add(SmartCardId.SMARTCARD_ID_TELESEC, "siqp11.dll");
                dictSmartCardDrivers.Add(SmartCardId.SMARTCARD_ID_TELESEC_PKS, "P11TCOS3Elster.dll");
                dictSmartCardDrivers.Add(SmartCardId.SMARTCARD_ID_NONE, "");
            }
            #endregion
        }

        #endregion


        #region Properties


        public int BBSSchutz { get; set; }
        public int DeviceType { get; set; }
        public int Info_Pin_Support { get; set; }
        public CertScope Scope { get; set; }
        public uint HandleToken { get; set; }
        public string Id { get; set; }
        public string Owner { get; set; }
        public string PathToKeystore { get; set; }
        public string Pin { get; set; }
        public string Abrufcode { get; set; }
        public string Notiz { get; set; }
        public Byte[] PSE { get; set; }
        public Byte[] PublicKey { get; set; }



        /// <summary>
        /// Assigning a value also sets PathToKeystore from the driver table; an ID with no entry in
        /// the table throws KeyNotFoundException.
        /// </summary>
        public SmartCardId SmartCardID
        {
            get
            {
                return _smartCardId;
            }
            set
            {
                _smartCardId = value;
                PathToKeystore = dictSmartCardDrivers[value];
            }
        }



        /// <summary>
        /// Computed, not stored: it is STICK_ID_CRYPTO only when PathToKeystore is exactly
        /// "aetpkss1.dll" (case-sensitive), and STICK_ID_SICHERHEITSSTICK otherwise, including for
        /// null. SMARTCARD_ID_DB_SIGNATURCARD and SMARTCARD_ID_STRUST also map to that DLL, so they
        /// report CRYPTO as well.
        /// </summary>
        public StickId StickID
        {
            get
            {
                if (this.PathToKeystore == "aetpkss1.dll")
                    return StickId.STICK_ID_CRYPTO;
                else
                    return StickId.STICK_ID_SICHERHEITSSTICK;
            }
        }


        /// <summary>
        /// Reads AuftragDat as XML. The root must contain Owner, DeviceType, Scope and BBSSchutz,
        /// because their Value is read without a null check; if one is missing, a
        /// NullReferenceException is thrown.
        /// </summary>
        public void Initialize(IAuftrag certAuftrag)
        {
            // --------------------------------------------------------
            // Konfiguration ueber XML
            // --------------------------------------------------------
            XDocument cfgXmlDoc = XDocument.Load(new MemoryStream(certAuftrag.AuftragDat));
            if (cfgXmlDoc != null && cfgXmlDoc.Root != null)
            {
                XElement ownerElem = cfgXmlDoc.Root.Element("Owner");
                Owner = ownerElem.Value;

                int i;
                // A value that does not parse as an int leaves the property at its current value;
                // Scope is cast to CertScope without any range check.
                if (int.TryParse(cfgXmlDoc.Root.Element("DeviceType").Value, out i))
                    DeviceType = i;
                if (int.TryParse(cfgXmlDoc.Root.Element("Scope").Value, out i))
                    Scope = (CertScope)i;
                if (int.TryParse(cfgXmlDoc.Root.Element("BBSSchutz").Value, out i))
                    BBSSchutz = i;
                // Chooses the keystore source by device type; any other DeviceType leaves
                // PathToKeystore as it was.
                switch (DeviceType)
                {
                    case (int)WeldeVia.Definitions.DeviceType.DEVICE_HARDDISC:
                        // The explicit string cast yields null when Certfilename is absent, so
                        // PathToKeystore can become null here.
                        string keystore = (string)cfgXmlDoc.Root.Element("Certfilename");
                        PathToKeystore = keystore;

                        Tuple<byte[], byte[]> sendParam;
                        // When the job carries SEND_PARAM data, the path is cleared and the first
                        // byte array becomes the PSE. The PSE is filled only if it is still null
                        // and the array is non-empty, so a second Initialize keeps the first
                        // bytes.
                        if (certAuftrag.VerarbAuftragData.TryGetValue((uint)VERARB_AUFTRAG_PARAM_TYPE.SEND_PARAM, out sendParam))
                        {
                            PathToKeystore = string.Empty;
                            if (this.PSE == null && sendParam.Item1.Length > 0)
                            {
                                this.PSE = new byte[sendParam.Item1.Length];
                                if (this.PSE.Length > 0)
                                    Array.Copy(sendParam.Item1, this.PSE, this.PSE.Length);
                            }
                        }
                        else
                        {
                            // Without send data, a missing keystore file only ends the switch
                            // early; no error is raised and the path stays set.
                            if (!File.Exists(this.PathToKeystore))
                                // Datei nicht vorhanden, Aktion abbrechen
                                break;
                        }
                        break;

                    // Stick is an index into stickDrivers: 0 gives an empty path, 1 gives
                    // aetpkss1.dll and 2 gives starsignpkcs11_w32.dll. Any other number throws
                    // ArgumentOutOfRangeException.
                    case (int)WeldeVia.Definitions.DeviceType.DEVICE_STICK:
                        int Stick;
                        List<string> stickDrivers = new List<string>();
                        stickDrivers.Add("");
                        stickDrivers.Add("aetpkss1.dll");
                        stickDrivers.Add("starsignpkcs11_w32.dll");
                        if (int.TryParse(cfgXmlDoc.Root.Element("Stick").Value, out Stick))
                            PathToKeystore = (string)stickDrivers[Stick];
                        break;

                    // A Smartcard value above 0 is cast to SmartCardId, and the setter then fills
                    // PathToKeystore. A value of 0 or below falls back to SMARTCARD_ID_DORRINEX,
                    // which gives siqP11.dll.
                    case (int)WeldeVia.Definitions.DeviceType.DEVICE_STARCOS:
                        int Card;
                        if (int.TryParse(cfgXmlDoc.Root.Element("Smartcard").Value, out Card))
                        {
                            if (Card > 0)
                                SmartCardID = (SmartCardId)Card;
                            else
                                SmartCardID = SmartCardId.SMARTCARD_ID_DORRINEX;
                        }
                        break;
                }
                // Pin, Abrufcode and Notiz are optional; if an element is absent, its property
                // keeps its previous value.
                if (cfgXmlDoc.Root.Element("Pin") != null)
                    Pin = (string)cfgXmlDoc.Root.Element("Pin").Value;
                XElement tmp;
                tmp = cfgXmlDoc.Root.Element("Abrufcode");
                if (tmp != null)
                    Abrufcode = (string)tmp.Value;
                tmp = cfgXmlDoc.Root.Element("Notiz");
                if (tmp != null)
                    Notiz = (string)tmp.Value;
            }
            // Id is taken from the job itself, not from the XML.
            this.Id = certAuftrag.Id;
        }


        public bool IsValid()
        {
            if (string.IsNullOrEmpty(Owner)) return false;
            // Valid means numerically between DEVICE_HARDDISC and DEVICE_STARCOS inclusive; the
            // keystore path, pin and scope are not checked.
            if (DeviceType < (int)WeldeVia.Definitions.DeviceType.DEVICE_HARDDISC || DeviceType > (int)WeldeVia.Definitions.DeviceType.DEVICE_STARCOS) return false;

            return true;
        }



        #endregion
    }
}
