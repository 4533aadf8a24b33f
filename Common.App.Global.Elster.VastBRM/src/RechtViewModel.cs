/*
 * Holds a list of rights records loaded from a data provider and routes every add, save, delete
 * and reorganize call through that provider, reporting nonzero save codes in a message box.
 * UpdateBerechtigungen parses a returned XML document and runs two passes over it: Antrag elements
 * matched by AntragsId, then Vollmachtsdaten elements matched by VollmachtsID and then by
 * SteuerId. Each pass either updates the status of a known record or creates a new one for a
 * resolved Mandant, saves it, and adds it to one shared list of changed records. The constructor
 * calls Refresh, so the list is loaded before any other member runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Dorrinex.Framework.Base;
using Common.Business.Global.Elster.VastBRM;
using Common.UI.Global.Elster;
using DevExpress.XtraEditors.DXErrorProvider;
using WeldeVia.Definitions;

namespace Common.App.Global.Elster.VastBRM
{
    internal class RechtViewModel : ViewModelBase, IDXDataErrorInfo, IDisposable
    {
        /// <summary>
        /// Replaced by Refresh and appended to by AddNew; both sync passes search this list, so
        /// records created earlier in a pass are found by later lookups.
        /// </summary>
        private IList<IVastRecht> vastRechteListe;

        /// <summary>
        /// Passed to LoadVastRechte; if it holds a "mandant" key, that value is parsed as uint and
        /// both sync passes create new records only for that Mandant number.
        /// </summary>
        private Dictionary<string, string> variablen;

        /// <summary>
        /// Chosen once in the constructor: the real provider at runtime, the design provider at
        /// design time.
        /// </summary>
        private IRechteDataProvider rechteDataProvider;

        public IList<IVastRecht> VastRechteListe => vastRechteListe;

        /// <summary>
        /// Refresh runs last because it needs the provider assigned just before it.
        /// </summary>
        public RechtViewModel(Dictionary<string, string> variablen)
        {
            this.variablen = variablen;
            if (!IsDesignTime)
            {
                rechteDataProvider = new RechteDataProvider();
            }
            else
            {
                rechteDataProvider = new RechteDesignDataProvider();
            }
            Refresh();
        }

        /// <summary>
        /// Checks the whole list, not one row: if any record has a null or empty SteuerId, a
        /// critical error is reported for the SteuerId property. Other property names leave info
        /// untouched.
        /// </summary>
        public void GetPropertyError(string propertyName, ErrorInfo info)
        {
            if (propertyName == "SteuerId" && vastRechteListe.Any((IVastRecht x) => string.IsNullOrEmpty(x.SteuerId)))
            {
                info.ErrorText = $"The '{propertyName}' field cannot be empty";
                info.ErrorType = ErrorType.Critical;
            }
        }

        /// <summary>
        /// Probes the SteuerId check into a scratch ErrorInfo, so the caller's info only gets a
        /// generic summary and never the field-specific message.
        /// </summary>
        public void GetError(ErrorInfo info)
        {
            ErrorInfo errorInfo = new ErrorInfo();
            GetPropertyError("SteuerId", errorInfo);
            if (errorInfo.ErrorText != "")
            {
                info.ErrorText = "This object has errors";
            }
        }

        /// <summary>
        /// Declared with new, so it replaces the base Dispose for this class's own IDisposable
        /// mapping; only the data provider is disposed here.
        /// </summary>
        public new void Dispose()
        {
            ((IDisposable)rechteDataProvider).Dispose();
        }

        /// <summary>
        /// Casts every record to VastRechtDesign, so a record of any other type throws
        /// InvalidCastException. The file in the temp folder is overwritten on each call.
        /// </summary>
        internal void Serialize()
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<VastRechtDesign>));
            using StreamWriter streamWriter = new StreamWriter(Path.GetTempPath() + "\\VastRechteListe.xml");
            xmlSerializer.Serialize(streamWriter, vastRechteListe.Cast<VastRechtDesign>().ToList());
            streamWriter.Close();
        }

        /// <summary>
        /// Finds existing records whose MandantNr and IsKanzlei both match a requested Mandant. If
        /// the user answers Yes, the match list is set to null before it reaches the provider;
        /// otherwise the matches are passed along. Each returned record is appended and saved
        /// through AddNew, and the returned count includes records whose save failed.
        /// </summary>
        internal int AddNewVastRechte(IEnumerable<MandantOrKanzlei> mandantenListe)
        {
            IEnumerable<IVastRecht> enumerable = vastRechteListe.Where((IVastRecht Recht) => mandantenListe.Any((MandantOrKanzlei mandant) => Recht.MandantNr == mandant.MandantNr && Recht.IsKanzlei == mandant.IsKanzlei));
            if (enumerable != null && enumerable.Any() && MessageBox.Show("Für einen oder mehrere Mandanten wurden bereits Rechte beantragt. Sollen diese Mandanten noch einmal in die Liste eingefügt werden?", "Recht bereits vorhanden", MessageBoxButtons.YesNo) != DialogResult.No)
            {
                enumerable = null;
            }
            IList<IVastRecht> list = rechteDataProvider.AddNewVastRechte(mandantenListe, enumerable);
            foreach (IVastRecht item in list)
            {
                AddNew(item);
            }
            // Messages collected by the provider are shown once, after all new records have been
            // added.
            IList<string> systemMessages = rechteDataProvider.GetSystemMessages();
            if (systemMessages != null && systemMessages.Count > 0)
            {
                new FehlerDialog("Vast Rechte hinzufügen", systemMessages).ShowDialog();
            }
            return list.Count;
        }

        /// <summary>
        /// Replaces the list reference, so records a caller took from the previous list are no
        /// longer the ones the sync passes search.
        /// </summary>
        internal void Refresh()
        {
            Static.Trace.TraceInformation("RechteViewModel.Refresh()");
            if (rechteDataProvider != null)
            {
                vastRechteListe = rechteDataProvider.LoadVastRechte(variablen);
            }
        }

        /// <summary>
        /// Returns the provider's result code unchanged and does not remove the record from the
        /// list.
        /// </summary>
        public int DeleteRecht(IVastRecht vastRecht)
        {
            return rechteDataProvider.DeleteRecht(vastRecht);
        }

        public int ReorganisiereRecht(IVastRecht vastRecht)
        {
            return rechteDataProvider.ReorganisiereRecht(vastRecht);
        }

        /// <summary>
        /// Clears the certificate id and marks the record as genehmigt before saving; returns the
        /// save code.
        /// </summary>
        public int SwitchToVdb(IVastRecht vastRecht)
        {
            vastRecht.CertGuid = string.Empty;
            vastRecht.Status = AntragsStatus.genehmigt;
            return SaveRecht(vastRecht);
        }

        /// <summary>
        /// The record is appended before saving, so it stays in the list even when the save returns
        /// a nonzero code.
        /// </summary>
        public int AddNew(IVastRecht vastRecht)
        {
            VastRechteListe.Add(vastRecht);
            return SaveRecht(vastRecht);
        }

        /// <summary>
        /// Zero means success. Any other code is shown and returned, e.g. a provider result of 5
        /// shows "Fehler: 5" and returns 5.
        /// </summary>
        public int SaveRecht(IVastRecht vastRecht)
        {
            Static.Trace.TraceInformation("Speichern: {0}", vastRecht.Ordnungsbegriff);
            int num = rechteDataProvider.SaveRecht(vastRecht);
            if (num != 0)
            {
                MessageBox.Show("Fehler: " + num, "Fehler beim Speichern der Berechtigung");
            }
            return num;
        }

        /// <summary>
        /// Returns null when the helper or the XML is missing; otherwise returns the records
        /// changed or created by the Antrag pass followed by the Vollmachtsdaten pass. The same
        /// record can appear twice if both passes change it.
        /// </summary>
        public List<IVastRecht> UpdateBerechtigungen(string returnXml, IVastHelper vastHelper)
        {
            if (vastHelper == null || string.IsNullOrEmpty(returnXml))
            {
                return null;
            }
            List<IVastRecht> list = new List<IVastRecht>();
            using (XmlReader reader = XmlReader.Create(new StringReader(returnXml)))
            {
                // Malformed XML throws here and the exception reaches the caller.
                XDocument xDoc = XDocument.Load(reader);
                UpdateAntragStatus(vastHelper, list, xDoc);
                UpdateVollmachtsdatenStatus(vastHelper, list, xDoc);
            }
            return list;
        }

        private void UpdateAntragStatus(IVastHelper vastHelper, List<IVastRecht> changedItems, XDocument xDoc)
        {
            // Element names are built from the root's namespace, so matching elements in any other
            // namespace are ignored.
            XNamespace defaultNs = xDoc.Root.Name.Namespace;
            Static.Trace.TraceInformation("Ermittle Antragsliste");
            List<XElement> list = xDoc.Root.Descendants().Where((XElement el) => el.Name == defaultNs + "Antrag").ToList();
            // One progress object is reused for every item, and the final raise sets MaxCount to
            // 0.
            ProgressEventArgs e = new ProgressEventArgs(string.Empty, "XXX", "Abgleich mit vorhandenen Berechtigungen", 0, list.Count);
            if (list == null)
            {
                return;
            }
            int num = 0;
            Static.Trace.TraceInformation($"Anzahl Einträge:{list.Count}");
            foreach (XElement item in list)
            {
                num++;
                Static.Trace.TraceInformation($"--- START --- Item:{num}");
                ApplicationFactory.Application.OnRaiseProgress(this, e);
                // Antrag elements without an AntragsID are skipped before any lookup.
                XElement xElement = item.Descendants(defaultNs + "AntragsID").FirstOrDefault();
                if (xElement == null)
                {
                    continue;
                }
                // First() throws if AntragsStatus or AntragsDatum is missing. DateTime.Parse uses
                // the current culture.
                AntragsStatus antragsStatus = GetAntragsStatus(item.Descendants(defaultNs + "AntragsStatus").First().Value);
                DateTime date = DateTime.Parse(item.Descendants(defaultNs + "AntragsDatum").First().Value);
                IVastRecht vastRecht = vastRechteListe.FirstOrDefault((IVastRecht v) => v.AntragsId == xElement.Value);
                Static.Trace.TraceInformation($"Item:{num} - AntragsId:{xElement.Value} - Status:{antragsStatus}");
                if (vastRecht != null)
                {
                    // A parsed status whose underlying enum value is 0 never overwrites the stored
                    // status.
                    if (antragsStatus != vastRecht.Status && antragsStatus != 0)
                    {
                        Static.Trace.TraceInformation("Status changed for: {0}", vastRecht.Ordnungsbegriff);
                        vastRecht.Status = antragsStatus;
                        if (SaveRecht(vastRecht) != 0)
                        {
                            // Throwing aborts the whole update: records saved so far stay saved,
                            // but the caller never receives the changed list.
                            throw new Exception("Store nicht erfolgreich");
                        }
                        changedItems.Add(vastRecht);
                    }
                } 
                else if(antragsStatus == AntragsStatus.offen || antragsStatus == AntragsStatus.genehmigt)
                {
                    // Only unmatched Antrag elements in state offen or genehmigt lead to a new
                    // record; all other states are dropped.
                    IMandant mandant = null;
                    // The xsi prefix is resolved from the namespaces in scope for the element,
                    // including declarations on its ancestors.
                    XNamespace xNamespace = item.GetNamespaceOfPrefix("xsi") ?? XNamespace.Get(System.Xml.Schema.XmlSchema.InstanceNamespace);
                    // Reading .Value requires an xsi:type attribute on the Antrag, otherwise a
                    // NullReferenceException is thrown; DateninhaberAntragCType entries are
                    // skipped.
                    if (item.Attribute(xNamespace + "type").Value == "DateninhaberAntragCType")
                    {
                        Static.Trace.TraceInformation("DateninhaberAntrag in Rechteliste!");
                        continue;
                    }
                    else
                    {
                        // First() throws when the Antrag has no DateninhaberIdNr.
                        string steuerId = item.Descendants(defaultNs + "DateninhaberIdNr").First().Value;
                        XElement xElement2 = item.Descendants(defaultNs + "DateninhaberOrdnungsbegriff").FirstOrDefault();
                        if (xElement2 != null)
                        {
                            Static.Trace.TraceInformation("Mandant suchen über Ordnungsbegriff:" + xElement2.Value);
                            // Takes only the leading digits, e.g. "12345-K" gives 12345, which is
                            // looked up with inRelease false and, on a MehrfachRest connection,
                            // retried with inRelease true.
                            string text = new string(xElement2.Value.TakeWhile((char c) => char.IsDigit(c)).ToArray());
                            if (!string.IsNullOrEmpty(text))
                            {
                                mandant = vastHelper.GetMandantByNr(uint.Parse(text), steuerId, inRelease: false);
                                if (mandant == null && WeldeVia.Definitions.ResourceConnection.DetectConnectionType() == WeldeVia.Definitions.ResourceConnection.ConnectionType.MehrfachRest)
                                {
                                    mandant = vastHelper.GetMandantByNr(uint.Parse(text), steuerId, inRelease: true);
                                }
                            }
                            else
                            {
                                // Reached when the Ordnungsbegriff starts with a non-digit, and
                                // only on MehrfachRest. Example: "K0042" gives "0042", parsed as
                                // 42, with isKanzlei true because of the leading K; that flag is
                                // passed as the third argument. A digit run too large for uint
                                // throws OverflowException.
                                if (xElement2.Value != null && mandant == null && WeldeVia.Definitions.ResourceConnection.DetectConnectionType() == WeldeVia.Definitions.ResourceConnection.ConnectionType.MehrfachRest)
                                {
                                    string text2 = new string(xElement2.Value.SkipWhile((char c) => !char.IsDigit(c)).TakeWhile((char c) => char.IsDigit(c)).ToArray());
                                    if (!string.IsNullOrEmpty(text2))
                                    {
                                        uint num2 = uint.Parse(text2);
                                        bool isKanzlei = xElement2.Value.StartsWith("K");
                                        mandant = vastHelper.GetMandantByNr(num2, steuerId, isKanzlei);
                                    }
                                }
                            }
                        }
                        // Falls back to a SteuerId lookup whenever the Ordnungsbegriff did not
                        // yield a Mandant, with the same MehrfachRest retry.
                        if (mandant == null)
                        {
                            Static.Trace.TraceInformation("Mandant suchen über SteuerId:" + steuerId);
                            mandant = vastHelper.GetMandantBySteuerId(steuerId, inRelease: false);
                            if (mandant == null && WeldeVia.Definitions.ResourceConnection.DetectConnectionType() == WeldeVia.Definitions.ResourceConnection.ConnectionType.MehrfachRest)
                            {
                                mandant = vastHelper.GetMandantBySteuerId(steuerId, inRelease: true);
                            }
                        }
                        if (mandant != null)
                        {
                            // uint.Parse throws if the "mandant" variable is not numeric.
                            if (variablen.TryGetValue("mandant", out var value) && mandant.MandantNr != uint.Parse(value))
                            {
                                continue;
                            }
                            Static.Trace.TraceInformation("AddNew for: {0}", mandant.MandantNr);
                            // A null result from the provider skips the item without a trace.
                            vastRecht = rechteDataProvider.AddNewRecht();
                            if (vastRecht != null)
                            {
                                Static.Trace.TraceInformation("Neues Recht angelegt");
                                XElement xElement3 = item.Descendants(defaultNs + "AntragsDatum").FirstOrDefault();
                                vastRecht.Status = antragsStatus;
                                vastRecht.Antragsdatum = XmlConvert.ToDateTime(xElement3.Value, XmlDateTimeSerializationMode.Unspecified);
                                vastRecht.SteuerId = steuerId;
                                vastRecht.MandantNr = mandant.MandantNr;
                                vastRecht.AntragsId = xElement.Value;
                                // CertGuid becomes null when the helper has no certificate.
                                vastRecht.CertGuid = vastHelper.Certificate?.Id;
                                vastRecht.Antragsdatum = date;
                                vastRecht.IsKanzlei = mandant.IsKanzlei();
                                if (AddNew(vastRecht) != 0)
                                {
                                    throw new Exception("Store nicht erfolgreich");
                                }
                                changedItems.Add(vastRecht);
                            }
                        }
                    }
                }
                // Lets the UI process pending messages between items, so UI event handlers can run
                // in the middle of this loop.
                Application.DoEvents();
                Static.Trace.TraceInformation($"--- ENDE --- Item:{num}");
            }
            e.MaxCount = 0;
            ApplicationFactory.Application.OnRaiseProgress(this, e);
        }

        private void UpdateVollmachtsdatenStatus(IVastHelper vastHelper, List<IVastRecht> changedItems, XDocument xDoc)
        {
            XNamespace defaultNs = xDoc.Root.Name.Namespace;
            // The query is lazy: Count() below enumerates it once and the foreach enumerates it
            // again.
            IEnumerable<XElement> enumerable = xDoc.Root.Descendants().Where((XElement el) => el.Name == defaultNs + "Vollmachtsdaten");
            if (enumerable == null)
            {
                return;
            }
            ProgressEventArgs e = new ProgressEventArgs(string.Empty, "YYY", "Abgleich mit Vollmachtsdatenbank", 0, enumerable.Count());
            foreach (XElement item in enumerable)
            {
                ApplicationFactory.Application.OnRaiseProgress(this, e);
                XElement xElement = item.Descendants(defaultNs + "VollmachtsID").FirstOrDefault();
                if (xElement == null)
                {
                    continue;
                }
                // Entries without a DateninhaberIdNr are traced with the Vollmachtgeber name, if
                // present, and skipped.
                var steuerid = item.Descendants(defaultNs + "DateninhaberIdNr")?.FirstOrDefault();
                if (steuerid == null)
                {
                    Static.Trace.TraceInformation("Vollmacht für '{0}' ohne SteuerId!", item?.Element(defaultNs + "Vollmachtgeber")?.Element(defaultNs + "Name")?.Value);
                    continue;
                }
                // May be null; MapVDBVollmachtStatus then throws, but only once a record is
                // matched or a Mandant is found.
                var status = item.Descendants(defaultNs + "Status")?.FirstOrDefault();

                // The VollmachtsID is compared with stored AntragsIds first; the SteuerId is used
                // only if that finds nothing. The first match wins.
                IVastRecht vastRecht = vastRechteListe.FirstOrDefault((IVastRecht v) => v.AntragsId == xElement.Value);
                if (vastRecht == null)
                {
                    vastRecht = vastRechteListe.FirstOrDefault((IVastRecht v) => v.SteuerId == steuerid.Value);
                }
                if (vastRecht != null)
                {
                    AntragsStatus antragsStatus = MapVDBVollmachtStatus(status);
                    // Unlike the Antrag pass, any mapped status, including Unknown, replaces the
                    // stored one.
                    if (antragsStatus != vastRecht.Status)
                    {
                        Static.Trace.TraceInformation("Status changed for: {0} to {1}", vastRecht.Ordnungsbegriff, antragsStatus);
                        vastRecht.Status = antragsStatus;
                        if (SaveRecht(vastRecht) != 0)
                        {
                            throw new Exception("Store nicht erfolgreich");
                        }
                        changedItems.Add(vastRecht);
                    }
                } 
                else
                {
                    // Unlike the Antrag pass, a record is created here whatever the Vollmacht
                    // status is, provided a Mandant is found.
                    IMandant mandant = vastHelper.GetMandantBySteuerId(steuerid.Value, inRelease: false);
                    if (mandant == null && WeldeVia.Definitions.ResourceConnection.DetectConnectionType() == WeldeVia.Definitions.ResourceConnection.ConnectionType.MehrfachRest)
                    {
                        mandant = vastHelper.GetMandantBySteuerId(steuerid.Value, inRelease: true);
                    }
                    if (mandant == null)
                    {
                        continue;
                    }
                    if (variablen.TryGetValue("mandant", out var value) && mandant.MandantNr != uint.Parse(value))
                    {
                        continue;
                    }
                    Static.Trace.TraceInformation("AddNew for: {0}", mandant.MandantNr);
                    vastRecht = rechteDataProvider.AddNewRecht();
                    if (vastRecht != null)
                    {
                        // Only status, ids and the Kanzlei flag are set here; Antragsdatum and
                        // CertGuid keep whatever AddNewRecht gave them.
                        vastRecht.Status = MapVDBVollmachtStatus(status);
                        vastRecht.SteuerId = steuerid.Value;
                        vastRecht.MandantNr = mandant.MandantNr;
                        vastRecht.AntragsId = xElement.Value;
                        vastRecht.IsKanzlei = mandant.IsKanzlei();
                        if (AddNew(vastRecht) != 0)
                        {
                            throw new Exception("Store nicht erfolgreich");
                        }
                        changedItems.Add(vastRecht);
                    }
                }
            }
            e.MaxCount = 0;
            ApplicationFactory.Application.OnRaiseProgress(this, e);
        }

        /// <summary>
        /// Matching is exact and case-sensitive, e.g. "aktiv" gives genehmigt, while "Aktiv" or any
        /// other text gives Unknown.
        /// </summary>
        private AntragsStatus MapVDBVollmachtStatus(XElement status)
        {
            if (status == null)
            {
                throw new ArgumentNullException();
            }
            return status.Value switch
            {
                "aktiv" => AntragsStatus.genehmigt,
                "storniert" => AntragsStatus.storniert,
                "in Stornierung" => AntragsStatus.storniert,
                "gesperrt" => AntragsStatus.abgelaufen,
                _ => AntragsStatus.Unknown,
            };
        }

        /// <summary>
        /// The same provider call whose result AddNewVastRechte shows after adding records.
        /// </summary>
        public IList<string> GetMessages()
        {
            return rechteDataProvider.GetSystemMessages();
        }

        /// <summary>
        /// The input is lowercased with the current culture before matching, so "Genehmigt" gives
        /// genehmigt. Unmatched text gives Unknown, and null input throws.
        /// </summary>
        private static AntragsStatus GetAntragsStatus(string antragsStatus)
        {
            AntragsStatus result = AntragsStatus.Unknown;
            switch (antragsStatus.ToLower())
            {
                case "offen":
                    result = AntragsStatus.offen;
                    break;
                case "ignoriert":
                    result = AntragsStatus.ignoriert;
                    break;
                case "abgelaufen":
                    result = AntragsStatus.abgelaufen;
                    break;
                case "abgelehnt":
                    result = AntragsStatus.Abgelehnt;
                    break;
                case "genehmigt":
                    result = AntragsStatus.genehmigt;
                    break;
                case "storniert":
                    result = AntragsStatus.storniert;
                    break;
                case "veraltet":
                    result = AntragsStatus.veraltet;
                    break;
                case "widerrufen":
                    result = AntragsStatus.widerrufen;
                    break;
            }
            return result;
        }
    }
}
