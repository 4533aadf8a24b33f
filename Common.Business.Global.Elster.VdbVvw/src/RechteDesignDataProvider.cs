/*
 * Supplies rights entries for the Elster VdbVvw screens without a real back end. LoadVdbVvwRechte
 * reads an XML list from the temp folder, or builds a fixed set of sample entries when no such
 * file exists. AddNewVdbVvwRechte opens the library connection under a static lock and reads each
 * client's contact data. It turns each client into one to three draft entries: taxpayer, partner
 * and firm. Each entry gets the tax numbers that GetListeSteuernummerFinanzamt keeps for its role,
 * using the tax types that GetSteuerartRolle returns.
 */
using Common.UI.Global.Elster.VdbVvw;
using WeldeVia.Definitions;
using static WeldeVia.Definitions.Enums;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Common.Business.Global.Elster.VdbVvw
{
    /// <summary>
    /// Implements the rights data provider by returning VdbVvwRechtDesign objects, which callers
    /// see only as IVdbVvwRecht.
    /// </summary>
    public class RechteDesignDataProvider : IRechteDataProvider, IDisposable
    {
        #region public

        /// <summary>
        /// Formats tax numbers in GetListeSteuernummerFinanzamt, which replaces it with a fresh
        /// instance on every call.
        /// </summary>
        private VdbVvwHelper vdbVvwHelper = new VdbVvwHelper();
        public void Dispose()
        {
        }

        /// <summary>
        /// Returns either the deserialized temp-file list or the built-in samples. In both cases
        /// each element is cast to IVdbVvwRecht and copied into a new list.
        /// </summary>
        public IList<IVdbVvwRecht> LoadVdbVvwRechte(Dictionary<string, string> variablen)
        {
            IList<VdbVvwRechtDesign> liste;
            // The file must hold a BindingList<VdbVvwRechtDesign> written by XmlSerializer, or
            // Deserialize throws InvalidOperationException. The same path is built again below to
            // open the file.
            if (File.Exists(System.IO.Path.GetTempPath() + "\\VdbVvwRechteListe.xml"))
            {
                // The serializer's root type must match what was written, which is BindingList and
                // not List, for the file to be read back.
                var serializer = new XmlSerializer(typeof(BindingList<VdbVvwRechtDesign>));
                // FileMode.Open throws FileNotFoundException if the file disappears between the
                // existence check and this call. The stream is closed by the using block even if
                // deserialization fails.
                using (var file = new FileStream(System.IO.Path.GetTempPath() + "\\VdbVvwRechteListe.xml", FileMode.Open))
                {
                    // BindingList<T> implements IList<T>, so this cast succeeds whenever
                    // deserialization does.
                    liste = (IList<VdbVvwRechtDesign>)serializer.Deserialize(file);
                }
            }
            else
            {
                // Sample set used when no file exists. It covers several application statuses, one
                // entry with an error text, and one company entry.
                liste = new List<VdbVvwRechtDesign>();
                var vdb1 = new VdbVvwRechtDesign
                {
                    Antragsdatum = DateTime.Now,
                    AntragsId = "br1272xf3i59m2323ft9qtk7iqzxzke4",
                    ArtdesRechts = "keinAbruf",
                    BearbeitetAm = DateTime.Now,
                    BearbeitetVon = "Admin",
                    Fehler = string.Empty,
                    Geburtstag = new DateTime(1968, 04, 02),
                    Gueltigkeitsdauer = null,
                    MandantNr = 10,
                    Ordnungsbegriff = "Test, Huber",
                    Status = AntragsStatus.AntragVorbereitend,
                    SteuerId = "06927603627",
                    Transferticket = "br1275iwk24jwn3jiyaru0ffj3h8aqa6",
                    Name = "Huber",
                    Vorname = "Hubert",
                    AuthorisationPersonType = MandantenType.Privatperson
                };
                if (vdb1 != null) liste.Add(vdb1);

                // Uses DateTime.Today, so both timestamps fall at midnight. It shares client
                // number and tax ID with the first sample but has a rejected status.
                var vdb2 = new VdbVvwRechtDesign
                {
                    Antragsdatum = DateTime.Today,
                    AntragsId = "br1271mrfht6w750vcjwkhfd4qvgv7hf",
                    ArtdesRechts = "AbrufEBelegeStKto",
                    BearbeitetAm = DateTime.Today,
                    BearbeitetVon = "Mustermann",
                    Fehler = string.Empty,
                    Geburtstag = new DateTime(1968, 01, 31),
                    Gueltigkeitsdauer = null,
                    MandantNr = 10,
                    Ordnungsbegriff = "Test, Huber",
                    Status = AntragsStatus.AntragAbgelehnt,
                    SteuerId = "06927603627",
                    Transferticket = "br127463ubr28o4ikgufv0y69h35ofvo",
                    Name = "Huber",
                    Vorname = "Else",
                    AuthorisationPersonType = MandantenType.Privatperson
                };
                if (vdb2 != null) liste.Add(vdb2);

                // Sample with an active status for client 11.
                var vdb3 = new VdbVvwRechtDesign
                {
                    Antragsdatum = DateTime.Now,
                    AntragsId = "br1271mrfht6w750vcjwkhfd4qvgv7hf",
                    ArtdesRechts = "AbrufEBelegeStKto",
                    BearbeitetAm = DateTime.Now,
                    BearbeitetVon = "Mustermann",
                    Fehler = string.Empty,
                    Geburtstag = new DateTime(2002, 06, 12),
                    Gueltigkeitsdauer = null,
                    MandantNr = 11,
                    Ordnungsbegriff = "Test, Schmidt",
                    Status = AntragsStatus.AntragAktiv,
                    SteuerId = "06927603627",
                    Transferticket = "2476147404011240253",
                    Name = "Schmidt",
                    Vorname = "Max",
                    AuthorisationPersonType = MandantenType.Privatperson
                };
                if (vdb3 != null) liste.Add(vdb3);

                // Rejected sample whose Fehler field carries a validation message, so the list
                // shows an entry with error text.
                var vdb4 = new VdbVvwRechtDesign
                {
                    Antragsdatum = DateTime.Now,
                    AntragsId = "2441071408083450253",
                    ArtdesRechts = "AbrufEBelegeStKto",
                    BearbeitetAm = DateTime.Now,
                    BearbeitetVon = "Mustermann",
                    Fehler = "Kombination aus DI-IdNr und Geburtstag stimmt nicht. Nur noch ein Versuch zur Validierung des Dateninhabers möglich",
                    Geburtstag = new DateTime(2002, 06, 12),
                    Gueltigkeitsdauer = null,
                    MandantNr = 44,
                    Ordnungsbegriff = "Test, Schulze",
                    Status = AntragsStatus.AntragAbgelehnt,
                    SteuerId = "06927603627",
                    Transferticket = "2476147404011240253",
                    Name = "Schulze",
                    Vorname = "Michael",
                    AuthorisationPersonType = MandantenType.Privatperson
                };
                if (vdb4 != null) liste.Add(vdb4);

                // Sample with a fixed past application date instead of the current time.
                var vdb5 = new VdbVvwRechtDesign
                {
                    Antragsdatum = new System.DateTime(2013, 10, 22, 16, 23, 56, 602),
                    AntragsId = "br29502uw5624y13j1ip0hk4d43zk88t",
                    ArtdesRechts = "AbrufEBelegeStKto",
                    BearbeitetAm = DateTime.Now,
                    BearbeitetVon = "Mustermann",
                    Fehler = "",
                    Geburtstag = new DateTime(1985, 01, 01),
                    Gueltigkeitsdauer = null,
                    MandantNr = 34,
                    Ordnungsbegriff = "Vast_09952417688",
                    Status = AntragsStatus.AntragVorbereitend,
                    SteuerId = "09952417688",
                    Transferticket = "2545703207061490353",
                    Name = "Vastel",
                    Vorname = "Fritz",
                    AuthorisationPersonType = MandantenType.Privatperson
                };
                if (vdb5 != null) liste.Add(vdb5);
                // Company sample: the person fields are left unset, and the name, VAT ID and a
                // status message are filled in instead.
                var vdb6 = new VdbVvwRechtDesign
                {
                    Antragsdatum = new System.DateTime(2013, 10, 22, 16, 23, 56, 602),
                    ArtdesRechts = "AbrufStKto",
                    BearbeitetAm = DateTime.Now,
                    BearbeitetVon = "Mustermann",
                    Fehler = "",
                    Gueltigkeitsdauer = null,
                    MandantNr = 134,
                    Ordnungsbegriff = "Unternehmen",
                    AuthorisationUStId = "DE2417688",
                    AuthorisationCompanyName = "Testunternehmen",
                    AuthorisationOverviewPrefilled_tax_return_status_message = "Hier die Message",
                    AuthorisationPersonType = MandantenType.Firma
                };
                if (vdb5 != null) liste.Add(vdb6);
            }

            // ToList makes a new list, so changes by the caller do not touch liste.
            return liste.Cast<IVdbVvwRecht>().ToList();
        }

        /// <summary>
        /// Returns a new empty design entry that is not added to any list held here.
        /// </summary>
        public IVdbVvwRecht AddNewRecht()
        {
            return new VdbVvwRechtDesign();
        }

        /// <summary>
        /// Wraps each client number in a PersonDataViewModel that carries only the number; the
        /// other fields are blank, MinValue or 0. The Select is lazy and runs inside the overload.
        /// </summary>
        public IList<IVdbVvwRecht> AddNewVdbVvwRechte(IEnumerable<MandantOrKanzlei> mandantNrListe, IEnumerable<IVdbVvwRecht> ignoreList)
        {
            IEnumerable<PersonDataViewModel> personenListe = mandantNrListe.Select(m => new PersonDataViewModel(m.MandantNr, "", "", "", DateTime.MinValue, 0));
            // The first entry's IsKanzlei applies to every number in the list, so mixed client and
            // firm numbers are all looked up the same way. An empty list yields an empty result.
            if (!mandantNrListe.Any())
                return new List<IVdbVvwRecht>();
            return AddNewVdbVvwRechte(personenListe, ignoreList, mandantNrListe.FirstOrDefault().IsKanzlei);
        }
        /// <summary>
        /// Builds draft entries per person, in input order. A non-firm client yields a taxpayer
        /// entry, then a partner entry if the partner is a person, then a firm entry if the type is
        /// PrivatpersonMitDimRubrik. A Firma client yields one firm entry. Example: a
        /// PrivatpersonMitDimRubrik client with a person partner adds three entries in that order.
        /// </summary>
        public IList<IVdbVvwRecht> AddNewVdbVvwRechte(IEnumerable<PersonDataViewModel> personenListe, IEnumerable<IVdbVvwRecht> ignoreList, bool isKanzlei)
        {
            var ret = new List<IVdbVvwRecht>();
            // The lock object is static, so only one thread at a time, across all instances, opens
            // and uses the library here.
            lock (_lockObject)
            {
                // The connection and its lock context stay open until every person is processed,
                // and are disposed in reverse order afterwards.
                using (var l = ResourceConnection.ConnectToLibrary(ResourceConnection.DetectConnectionType(), "", ""))
                using (var ctx = l.Lock())
                {
                    foreach (var p in personenListe)
                    {
                        // The same isKanzlei flag is used for every number in the batch.
                        using (var mnt = l.GetMandant(p.MandantNr, isKanzlei))
                        {
                            var kontaktDaten = mnt.GetMandantenInterface(null);
                            string rolle;
                            // Every type other than Firma takes this branch, including
                            // PrivatpersonMitDimRubrik.
                            if (kontaktDaten.MandantTyp != MandantenType.Firma)
                            {
                                var r = new VdbVvwRechtDesign { Antragsdatum = DateTime.Now };
                                rolle = "Stpfl";
                                // Unlike the partner lookup below, this result is used directly,
                                // so every non-firm client is expected to have a taxpayer contact.
                                var kps = kontaktDaten.GetKontaktInterface(KontaktType.Stpfl).PersonDaten;
                                r.Name = kps.Name;
                                r.Vorname = kps.Vorname;
                                // A taxpayer with no birthday stored gets the default date, so
                                // the rest of the batch is still built.
                                r.Geburtstag = kps.Geburtstag.GetValueOrDefault();
                                r.SteuerId = kps.SteuerIdentnummer;
                                r.MandantNr = p.MandantNr;
                                r.ArtdesRechts = "AbrufEBelegeStKto";
                                // The role "Stpfl" keeps income tax numbers plus the general tax
                                // types that GetSteuerartRolle adds for non-firm roles.
                                r.SteuernummerFinanzamtListe = GetListeSteuernummerFinanzamt(kontaktDaten.SteuernummerFinanzamtListe, rolle, p.MandantNr);
                                r.AuthorisationPersonType = MandantenType.Privatperson;
                                ret.Add(r);
                                // The partner entry is added only when a partner contact exists
                                // and is a person.
                                var partner = kontaktDaten.GetKontaktInterface(KontaktType.Partner);
                                if (partner != null && partner.IsPerson)
                                {
                                    var r2 = new VdbVvwRechtDesign { Antragsdatum = DateTime.Now };
                                    // The role "Ehegatte" selects the spouse's income tax type
                                    // instead of the taxpayer's.
                                    rolle = "Ehegatte";
                                    r2.Name = partner.PersonDaten.Name;
                                    r2.Vorname = partner.PersonDaten.Vorname;
                                    // As with the taxpayer, a partner without a birthday
                                    // gets the default date.
                                    r2.Geburtstag = partner.PersonDaten.Geburtstag.GetValueOrDefault();
                                    r2.SteuerId = partner.PersonDaten.SteuerIdentnummer;
                                    r2.MandantNr = p.MandantNr;
                                    r2.ArtdesRechts = "AbrufEBelegeStKto";
                                    r2.SteuernummerFinanzamtListe = GetListeSteuernummerFinanzamt(kontaktDaten.SteuernummerFinanzamtListe, rolle, p.MandantNr);
                                    r2.AuthorisationPersonType = MandantenType.Privatperson;
                                    // Only the partner and firm entries set the tax return status
                                    // to unknown; the taxpayer entry leaves it unset.
                                    r2.AuthorisationOverviewPrefilled_tax_return_status = TaxReturnStatus.unknown;
                                    ret.Add(r2);
                                }
                                // Only clients of this type get a further firm entry. For all
                                // others, continue moves to the next person, and the using block
                                // still disposes mnt.
                                if (kontaktDaten.MandantTyp != MandantenType.PrivatpersonMitDimRubrik)
                                {
                                    continue;
                                }
                                var r3 = new VdbVvwRechtDesign { Antragsdatum = DateTime.Now };
                                rolle = "Firma";
                                var k = kontaktDaten.GetKontaktInterface(KontaktType.Firma).FirmenDaten;
                                r3.AuthorisationCompanyName = k.Bezeichnung;
                                // Legal form and VAT ID come from the client record, not from the
                                // firm contact.
                                r3.AuthorisationRechtsform = kontaktDaten.Rechtsform;
                                r3.AuthorisationUStId = kontaktDaten.UmsatzsteuerIdentnummer;
                                r3.MandantNr = p.MandantNr;
                                r3.ArtdesRechts = "AbrufStKto";
                                r3.SteuernummerFinanzamtListe = GetListeSteuernummerFinanzamt(kontaktDaten.SteuernummerFinanzamtListe, rolle, p.MandantNr);
                                r3.AuthorisationPersonType = MandantenType.Firma;
                                ret.Add(r3);
                            }
                            else
                            {
                                // Firm-only client: a single entry filtered by the "Firma" tax
                                // types.
                                var rf = new VdbVvwRechtDesign { Antragsdatum = DateTime.Now };
                                rolle = "Firma";
                                var f = kontaktDaten.GetKontaktInterface(KontaktType.Firma);
                                var fd = f.FirmenDaten;
                                rf.AuthorisationCompanyName = fd.Bezeichnung;
                                rf.AuthorisationRechtsform = kontaktDaten.Rechtsform;
                                rf.AuthorisationUStId = kontaktDaten.UmsatzsteuerIdentnummer;
                                rf.MandantNr = p.MandantNr;
                                rf.ArtdesRechts = "AbrufStKto";
                                rf.SteuernummerFinanzamtListe = GetListeSteuernummerFinanzamt(kontaktDaten.SteuernummerFinanzamtListe, rolle, p.MandantNr);
                                rf.AuthorisationPersonType = MandantenType.Firma;
                                rf.AuthorisationOverviewPrefilled_tax_return_status = TaxReturnStatus.unknown;
                                ret.Add(rf);
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Copies each input entry whose tax type is allowed for the role, keeping input order,
        /// with the number formatted per tax office and client. No role list repeats a type, so
        /// each input entry appears at most once. An empty input yields an empty list.
        /// </summary>
        public List<SteuernummerFinanzamtDaten> GetListeSteuernummerFinanzamt(List<SteuernummerFinanzamt> steuernummerFinanzamtListe, string rolle, uint mandantNr)
        {
            var ergebnis = new List<SteuernummerFinanzamtDaten>();
            var steuerarten = GetSteuerartRolle(rolle);
            vdbVvwHelper = new VdbVvwHelper();
            foreach (var eintrag in steuernummerFinanzamtListe)
            {
                foreach (var steuerart in steuerarten)
                {
                    if (eintrag.Steuerart != steuerart)
                    {
                        continue;
                    }
                    ergebnis.Add(new SteuernummerFinanzamtDaten
                    {
                        Steuerart = eintrag.Steuerart,
                        FinanzamtsNr = eintrag.FinanzamtsNr,
                        FinanzamtsName = eintrag.FinanzamtsName,
                        Steuernummer = vdbVvwHelper.FormatierungSteuernummer(eintrag.FinanzamtsNr, eintrag.Steuernummer, mandantNr),
                        Quelle = Quelle.Stammdaten,
                        TaxNumberStatusMessage = ""
                    });
                }
            }
            return ergebnis;
        }

        /// <summary>
        /// Maps a role string to its allowed tax types; the string comparison is exact and
        /// case-sensitive. Example: "Ehegatte" gives EinkommensteuerEhegatte plus the seven general
        /// types, 8 in all. An unknown role gets only the seven general types.
        /// </summary>
        public List<Steuerart> GetSteuerartRolle(string rolle)
        {
            var steuerarten = new List<Steuerart>();
            if (rolle == "Firma")
            {
                steuerarten.AddRange(new[]
                {
                    Steuerart.Sonstige, Steuerart.Umsatzsteuer, Steuerart.Gewerbesteuer, Steuerart.Koerperschaftsteuer,
                    Steuerart.Lohnsteuer, Steuerart.Kapitalertragsteuer, Steuerart.Feststellung, Steuerart.Bauabzugsteuer,
                    Steuerart.Versicherungsteuer, Steuerart.Energiesteuer, Steuerart.Stromsteuer
                });
                // The early return keeps firms from receiving the general personal types added at
                // the end, such as inheritance or church tax.
                return steuerarten;
            }

            if (rolle == "Stpfl")
            {
                steuerarten.Add(Steuerart.Einkommensteuer);
            }
            if (rolle == "StpflmitEinzelU")
            {
                steuerarten.AddRange(new[]
                {
                    Steuerart.Einkommensteuer, Steuerart.Umsatzsteuer, Steuerart.Gewerbesteuer, Steuerart.Koerperschaftsteuer,
                    Steuerart.Lohnsteuer, Steuerart.Kapitalertragsteuer, Steuerart.Feststellung, Steuerart.Bauabzugsteuer,
                    Steuerart.Versicherungsteuer, Steuerart.Energiesteuer, Steuerart.Stromsteuer
                });
            }
            if (rolle == "Ehegatte")
            {
                steuerarten.Add(Steuerart.EinkommensteuerEhegatte);
            }
            // Appended for every role except "Firma", including unknown ones.
            steuerarten.AddRange(new[]
            {
                Steuerart.Erbschaftsteuer, Steuerart.Schenkungsteuer, Steuerart.Sonstige, Steuerart.Grunderwerbsteuer,
                Steuerart.Grundsteuer, Steuerart.Kirchensteuer, Steuerart.Kraftfahrzeugsteuer
            });
            return steuerarten;
        }

        public int DeleteRecht(IVdbVvwRecht vdbVvwRecht)
        {
            return 0;
        }

        public int SaveRecht(IVdbVvwRecht vdbVvwRecht)
        {
            return 0;
        }
        public int ReorganisiereRecht(IVdbVvwRecht vdbVvwRecht)
        {
            return 0;
        }
        public IList<string> GetSystemMessages()
        {
            return null;
        }
        #endregion
        /// <summary>
        /// Static, so the lock in AddNewVdbVvwRechte covers all instances of this provider.
        /// </summary>
        private static readonly object _lockObject = new object();

    }
}
