/*
 * Serves fixed test records for Vast rights to the interface through IRechteDataProvider.
 * LoadVastRechte reads a saved list from an XML file in the temp folder when one exists, and
 * otherwise builds five records in memory. AddNewVastRechte makes new, mostly empty rights by
 * reading tax IDs from Mandant data in a library, with a process-wide lock around that access.
 * Delete, save and reorganise perform no work and return 0, and GetSystemMessages returns null.
 */
using System;
using System.Collections.Generic;
using WeldeVia.Definitions;
using System.Xml.Serialization;
using System.Linq;
using System.IO;
using System.ComponentModel;
using System.Xml;
using System.Collections;


namespace Common.Business.Global.Elster.VastBRM
{
    /// <summary>
    /// Stellt Testdaten für die Oberfläche zur Verfügung
    /// </summary>
    public class RechteDesignDataProvider : Common.Business.Global.Elster.VastBRM.IRechteDataProvider, IDisposable
    {
        /// <summary>
        /// Static, so it is shared by every instance. It lets only one thread at a time run the
        /// library connection and Mandant reads in AddNewVastRechte.
        /// </summary>
        private static object _lockObject = new object();

        #region IRechteDataProvider Member

        /// <summary>
        /// Releases nothing. The library connection opened in AddNewVastRechte is closed by its own
        /// using blocks.
        /// </summary>
        public void Dispose()
        {

        }

        /// <summary>
        /// Lädt die Vast-Rechte
        /// </summary>
        /// <param name="variablen">Dictionary der benötigten Variablen</param>
        /// <returns>Eine Liste der geladenen Rechte</returns>
        public IList<IVastRecht> LoadVastRechte(Dictionary<string, string> variablen)
        {
            IList<VastRechtDesign> lst;
            // When the file exists, its contents replace the built-in records completely, so
            // nothing from the else branch is mixed in.
            if (File.Exists(Path.GetTempPath() + "\\VastRechteListe.xml"))
            {
                // The serializer type must match the file's root, a BindingList of
                // VastRechtDesign. A file with a different root makes Deserialize throw
                // InvalidOperationException.
                XmlSerializer ser = new XmlSerializer(typeof(BindingList<VastRechtDesign>));
                // The reader prohibits DTDs and has no resolver, so a file that contains a DTD
                // makes deserialization throw instead of being processed.
                using (FileStream fs = new FileStream(Path.GetTempPath() + "\\VastRechteListe.xml", FileMode.Open))
                using (XmlReader reader = XmlReader.Create(fs, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    // BindingList<T> implements IList<T>, so this cast succeeds for any result the
                    // serializer returns.
                    lst = (IList<VastRechtDesign>)ser.Deserialize(reader);
                }
            }
            else
            {
                // Five fallback records cover the statuses Gestellt, Freigegeben and Abgelehnt,
                // four different MandantNr values, and records with and without Fehler text.
                lst = new List<VastRechtDesign>();

                VastRechtDesign recht1 = new VastRechtDesign();
                if (recht1 != null)
                {
                    recht1.Antragsdatum = System.DateTime.Now;
                    recht1.AntragsId = "br1272xf3i59m2323ft9qtk7iqzxzke4";
                    recht1.ArtdesRechts = "AbrufEBelege";
                    recht1.BearbeitetAm = System.DateTime.Now;
                    recht1.BearbeitetVon = "Admin";
                    recht1.Fehler = string.Empty;
                    recht1.Geburtstag = new DateTime(1968, 04, 02);
                    recht1.Gueltigkeitsdauer = null;
                    recht1.MandantNr = 10;
                    recht1.Ordnungsbegriff = "Test, Mustermann";
                    recht1.Status = AntragsStatus.Gestellt;
                    recht1.SteuerId = "06927603627";
                    recht1.Transferticket = "br1275iwk24jwn3jiyaru0ffj3h8aqa6";
                    
                    lst.Add(recht1);
                }

                VastRechtDesign recht2 = new VastRechtDesign();
                if (recht2 != null)
                {
                    // Today has a time part of midnight, while the other records use Now, so only
                    // this record shows 00:00 for both dates.
                    recht2.Antragsdatum = System.DateTime.Today;
                    recht2.AntragsId = "br1271mrfht6w750vcjwkhfd4qvgv7hf";
                    recht2.ArtdesRechts = "AbrufEBelege";
                    recht2.BearbeitetAm = System.DateTime.Today;
                    recht2.BearbeitetVon = "Bearbeiter";
                    recht2.Fehler = string.Empty;
                    recht2.Geburtstag = new System.DateTime(1968,01,31);
                    recht2.Gueltigkeitsdauer = null;
                    recht2.MandantNr = 10;
                    recht2.Ordnungsbegriff = "Test, Mustermann";
                    recht2.Status = AntragsStatus.Freigegeben;
                    recht2.SteuerId = "06927603627";
                    recht2.Transferticket = "br127463ubr28o4ikgufv0y69h35ofvo";

                    lst.Add(recht2);
                }

                VastRechtDesign recht3 = new VastRechtDesign();
                if (recht3 != null)
                {
                    recht3.Antragsdatum = System.DateTime.Now;
                    // This AntragsId is the same as recht2's, so code that treats AntragsId as
                    // unique will meet a duplicate here.
                    recht3.AntragsId = "br1271mrfht6w750vcjwkhfd4qvgv7hf";
                    recht3.ArtdesRechts = "AbrufEBelege";
                    recht3.BearbeitetAm = System.DateTime.Now;
                    recht3.BearbeitetVon = "Bearbeiter";
                    recht3.Fehler = string.Empty;
                    recht3.Geburtstag = new System.DateTime(2002, 06, 12);
                    recht3.Gueltigkeitsdauer = null;
                    recht3.MandantNr = 11;
                    recht3.Ordnungsbegriff = "Test, Beispiel";
                    recht3.Status = AntragsStatus.Abgelehnt;
                    recht3.SteuerId = "06927603627";
                    recht3.Transferticket = "2476147404011240253";

                    lst.Add(recht3);
                }

                VastRechtDesign recht4 = new VastRechtDesign();
                if (recht4 != null)
                {
                    recht4.Antragsdatum = System.DateTime.Now;
                    recht4.AntragsId = "2441071408083450253";
                    recht4.ArtdesRechts = "AbrufEBelege";
                    recht4.BearbeitetAm = System.DateTime.Now;
                    recht4.BearbeitetVon = "Bearbeiter";
                    // This is the only built-in record with a non-empty Fehler text.
                    recht4.Fehler = "Kombination aus DI-IdNr und Geburtstag stimmt nicht. Nur noch ein Versuch zur Validierung des Dateninhabers möglich";
                    recht4.Geburtstag = new System.DateTime(2002, 06, 12);
                    recht4.Gueltigkeitsdauer = null;
                    recht4.MandantNr = 44;
                    recht4.Ordnungsbegriff = "Test, Probe";
                    recht4.Status = AntragsStatus.Freigegeben;
                    recht4.SteuerId = "06927603627";
                    recht4.Transferticket = "2476147404011240253";

                    lst.Add(recht4);
                }

                VastRechtDesign recht5 = new VastRechtDesign();
                if (recht5 != null)
                {
                    // This is the only Antragsdatum that does not depend on the current clock, so
                    // it stays the same on every call.
                    recht5.Antragsdatum = new System.DateTime(2013, 10, 22, 16, 23, 56, 602);
                    recht5.AntragsId = "br29502uw5624y13j1ip0hk4d43zk88t";
                    recht5.ArtdesRechts = "AbrufEBelege";
                    recht5.BearbeitetAm = System.DateTime.Now;
                    recht5.BearbeitetVon = "Bearbeiter";
                    recht5.Fehler = "";
                    recht5.Geburtstag = new System.DateTime(1985, 1, 1);
                    recht5.Gueltigkeitsdauer = null;
                    recht5.MandantNr = 34;
                    recht5.Ordnungsbegriff = "Vast_01234567890";
                    recht5.Status = AntragsStatus.Gestellt;
                    recht5.SteuerId = "01234567890";
                    recht5.Transferticket = "2545703207061490353";

                    lst.Add(recht5);
                }
            }
            // Builds a new list on each call. The elements are the same VastRechtDesign objects,
            // now seen through the interface.
            return lst.Cast<IVastRecht>().ToList();
        }

        /// <summary>
        /// Returns a fresh record with nothing set and keeps no reference to it. The caller fills
        /// it in.
        /// </summary>
        public IVastRecht AddNewRecht()
        {
            return new VastRechtDesign();
        }
        public IList<IVastRecht> AddNewVastRechte(IEnumerable<MandantOrKanzlei> mandantNrListe, IEnumerable<IVastRecht> ignoreList)
        {
            // The projection is deferred and runs only when the overload enumerates it. Only
            // MandantNr is read later, so the other constructor arguments are placeholders.
            var personen = mandantNrListe.Select(s => new PersonDataViewModel(s.MandantNr, "", "", DateTime.MinValue, 0));
            // The Kanzlei flag of the first entry applies to the whole list. An empty list yields
            // an empty result.
            if (!mandantNrListe.Any())
                return new List<IVastRecht>();
            return AddNewVastRechte(personen, ignoreList, mandantNrListe.FirstOrDefault().IsKanzlei);
        }
        /// <summary>
        /// Creates one right per person for the Mandant contact, plus a second right when the
        /// Kanzlei contact is a person. For three persons of whom one has such a contact, four
        /// entries result. Only Antragsdatum, SteuerId and MandantNr are set.
        /// </summary>
        public IList<IVastRecht> AddNewVastRechte(IEnumerable<PersonDataViewModel> personenListe, IEnumerable<IVastRecht> ignoreList, bool isKanzlei)
        {
            IList<IVastRecht> result = new List<IVastRecht>();
            // Locks are taken in this order: the process lock, then the connection, then the
            // library lock. The using blocks release them in reverse order.
            lock (_lockObject)
            {
                using (IBOLibrary l = ResourceConnection.ConnectToLibrary(ResourceConnection.DetectConnectionType(), "", ""))
                {
                    using (l.Lock())
                    {
                        foreach (var person in personenListe)
                        {
                            // The same isKanzlei flag is used for every person in the list. Each
                            // Mandant is disposed before the next one is fetched.
                            using (IMandant mandant = l.GetMandant(person.MandantNr, isKanzlei))
                            {
                                IMandantenDaten md = mandant.GetMandantenInterface(null);

                                IVastRecht mandantRecht = new VastRechtDesign();
                                mandantRecht.Antragsdatum = DateTime.Now;

                                // The Mandant right takes its SteuerId from the person data of the
                                // Mandant contact.
                                IKontaktPerson di = md.GetKontaktInterface(Enums.KontaktType.Mandant).PersonDaten;
                                mandantRecht.SteuerId = di.SteuerIdentnummer;
                                mandantRecht.MandantNr = person.MandantNr;

                                result.Add(mandantRecht);

                                var kanzleiKontakt = md.GetKontaktInterface(Enums.KontaktType.Kanzlei);
                                // A missing Kanzlei contact, or one that is not a person, adds no
                                // second entry. The Mandant entry has already been added either
                                // way.
                                if (kanzleiKontakt != null && kanzleiKontakt.IsPerson)
                                {
                                    IVastRecht kanzleiRecht = new VastRechtDesign();
                                    kanzleiRecht.Antragsdatum = DateTime.Now;
                                    kanzleiRecht.SteuerId = kanzleiKontakt.PersonDaten.SteuerIdentnummer;
                                    // The Kanzlei right carries the Mandant's number, so both
                                    // entries for one person share the same MandantNr.
                                    kanzleiRecht.MandantNr = person.MandantNr;

                                    result.Add(kanzleiRecht);
                                }
                            }
                        }
                    }
                }
            }
            
            return result;
        }

        /// <summary>
        /// Performs no action and returns 0 for any argument, including null.
        /// </summary>
        public int DeleteRecht(IVastRecht r)
        {
            return 0;
        }

        /// <summary>
        /// Nothing is written anywhere. The method always returns 0.
        /// </summary>
        public int SaveRecht(IVastRecht r)
        {
            return 0;
        }

        /// <summary>
        /// Performs no reorganisation and returns 0 for any argument.
        /// </summary>
        public int ReorganisiereRecht(IVastRecht vastRecht)
        {
            return 0;
        }

        public IList<string> GetSystemMessages()
        {
            // Returns null, not an empty list, so callers must check for null before enumerating.
            return null;
        }
        #endregion


    }
}
