/*
 * Implements IVastHelper with a variant that returns fixed results instead of looking anything up:
 * the mandant lookups return null and the tax-id check returns false. AbrufRechteListe reads the
 * rights-list XML from the file path configured as ReturnXmlName in application settings, which
 * defaults to c:\tmp\returnxml.xml, and hands the text back through its ref parameter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common.Business.Global.Elster.VastBRM.Properties;
using WeldeVia.Definitions;
using Static;

namespace Common.Business.Global.Elster.VastBRM
{
    public class VastHelperDesign : IDisposable, IVastHelper
    {
        public CertInfo Certificate { get; set; }

        public VastHelperDesign()
        {

        }

        ~VastHelperDesign()
        {
        }

        public void Dispose()
        {
        }

        public int ElsterVastBRM(
            int options, IEnumerable<IVastRecht> antraege, IList<string> fehlerList, string datenart)
        {
            throw new NotImplementedException();
        }

        public void SelectCert(string certGuid)
        {
            throw new NotImplementedException();
        }

        public IList<CertInfo> SelectCert(string userName, CertScope scope)
        {
            throw new NotImplementedException();
        }

        public string ExportVdb(ref IList<IVastRecht> listVastRecht, String fileName)
        {
            throw new NotImplementedException();
        }

        public int AbholungPOZ(IList<AbholungAttribute> abholungAttribute, ref string returnXML, ref IList<string> fehler)
        {
            throw new NotImplementedException();
        }

        public int Beleganzeige(IEnumerable<IVastRecht> antraege, int veranlagungsjahr, Dictionary<string, string> variablen)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns null for every input, so callers must treat every lookup as finding no mandant.
        /// </summary>
        public IMandant GetMandantByNr(uint mandantNr, string steuerId, bool isKanzlei)
        {
            return null;
        }

        public IMandant GetMandantBySteuerId(string steuerId, bool isKanzlei)
        {
            return null;
        }

        /// <summary>
        /// Returns false for any mandant and tax id, so no match is ever reported.
        /// </summary>
        public bool LookupSteuerId(IMandant mandant, string steuerId)
        {
            return false;
        }

        /// <summary>
        /// Returns 0 on success and -1 when no file name is configured. The fehler list is never
        /// written to, and a missing or unreadable file surfaces as an exception from
        /// File.ReadAllText, not as a return code.
        /// </summary>
        public int AbrufRechteListe(ref string returnXml, IList<string> fehler)
        {
            string fileName = Settings.Default.ReturnXmlName;
            // An empty or null setting stops the method before any file access, leaving returnXml
            // as the caller passed it.
            if (String.IsNullOrEmpty(fileName))
            {
                Trace.TraceInformation(@"Es wurde kein Xml-Filename in den Properties hinterlegt!");
                return -1;
            }

            // Reads the whole file into one string, returning the XML text as it is stored.
            returnXml = File.ReadAllText(fileName);
            return 0;
        }

        public string GetDataPath()
        {
            throw new NotImplementedException();
        }

        public string CreateOfficeManagerEintrag(string fullPathName, string mandantNr, string veranlagungsjahr, string betreff)
        {
            throw new NotImplementedException();
        }
        private string FaNummer(IVastRecht vastRecht, out string steuerNummer, out string titel, out string wer)
        {
            throw new NotImplementedException();
        }

        public IList<PersonDataViewModel> GenerateNegativListe()
        {
            throw new NotImplementedException();
        }

        public int Reorganisieren(IVastRecht vastRecht)
        {
            throw new NotImplementedException();
        }
    }
}
