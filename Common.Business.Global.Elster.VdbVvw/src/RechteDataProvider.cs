/*
 * Provides VdbVvw authorisation records to callers. It loads existing records from the library's
 * container, creates empty or prefilled new ones, and hands store, delete and reorganise calls to
 * each record. Each library access opens a fresh connection, takes a static lock, locks or
 * re-locks one context kept for the life of the instance, and unlocks in a finally block.
 * AddNewVdbVvwRechte checks each client's taxpayer, spouse, optional children and company, and
 * logs a message for each rejection. Tax numbers are narrowed by role, and a flag set by
 * LoadVdbVvwRechte switches that filter to the Steuerkonto mode.
 */
using WeldeVia.Definitions;
using static WeldeVia.Definitions.Enums;
using Static;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Common.Business.Global.Elster.VdbVvw
{
    /// <summary>
    /// Methods that touch the library share one pattern: take the static lock, open a connection,
    /// call Lock on the first use or ReLock afterwards, work inside try, then UnLock in finally.
    /// SaveRecht and ReorganisiereRecht take the lock but get no context. Dispose takes neither the
    /// lock nor a new context.
    /// </summary>
    public class RechteDataProvider : IRechteDataProvider, IDisposable
    {
        /// <summary>
        /// The lock is static, so every instance of this provider is serialised on it, not just
        /// this one.
        /// </summary>
        private static object _lockObject = new object();
        /// <summary>
        /// Stays null until the first method that needs the library calls Lock. After that, each
        /// call replaces it with the result of ReLock on that call's new connection. Dispose
        /// releases it.
        /// </summary>
        private IContext _context = null;
        /// <summary>
        /// In the shown code this helper is only used to format tax numbers in
        /// GetListeSteuernummerFinanzamt. That method replaces it with a new instance on every
        /// call, so this first instance is only a starting value.
        /// </summary>
        private VdbVvwHelper vdbVvwHelper = new VdbVvwHelper();

        /// <summary>
        /// Set to true by LoadVdbVvwRechte when the selection contains the key "StKto BRM", and
        /// never reset in this class. From then on every message and tax-number selection on this
        /// instance follows the Steuerkonto path.
        /// </summary>
        private bool isStKtoBRM;
        
        /// <summary>
        /// If no method ever obtained a context, this does nothing and opens no connection.
        /// </summary>
        public void Dispose()
        {
            if (_context != null)
            {
                // The using block closes this temporary connection only after the context has been
                // disposed inside it. The order of these steps matters for that reason.
                using (IBOLibrary bOLibrary = ResourceConnection.ConnectToLibrary(ResourceConnection.DetectConnectionType(), "", ""))
                {
                    // The library connection is opened fresh here, so the stored context is
                    // re-attached to it before disposal. Without the ReLock the context would
                    // belong to a connection that is already closed.
                    _context = bOLibrary.ReLock(_context);

                    ((IDisposable)_context).Dispose();
                }
            }
        }
     

        /// <summary>
        /// Aufruf der Methode "GetVdbVvwRechte(...)".
        /// </summary>
        /// <param name="variablen">Selektionskriterien</param>
        public IList<IVdbVvwRecht> LoadVdbVvwRechte(Dictionary<string, string> variablen)
        {
            // The start and end traces bracket the call. If the container call throws, only the
            // start line is written, because the end trace sits after the lock block.
            Trace.TraceInformation("Start {0}", MethodBase.GetCurrentMethod().ToString());

            // Stays null unless a context is obtained and the container returns a list. Callers
            // therefore see null both when the lock fails and when the container yields null.
            IList<IVdbVvwRecht> vdbVvwRechte = null;

            // All library access runs under the shared lock because the context is held in a field
            // and replaced on every call.
            lock (_lockObject)
            {
                // Each call gets its own connection, and the using block closes it even when the
                // work inside throws. Only the context field carries state from one call to the
                // next.
                using (IBOLibrary bOLibrary = ResourceConnection.ConnectToLibrary(ResourceConnection.DetectConnectionType(), "", ""))
                {
                    // Vom Repository die Liste aller Rechte holen mit den Selektionskriterien.
                    if (_context == null)
                    {
                        // On the first call a new context is taken. Later calls re-attach the
                        // existing one to the new connection, so one context lives across calls
                        // until Dispose.
                        _context = bOLibrary.Lock();
                    }
                    else
                    {
                        // The field takes whatever ReLock returns. A null result therefore also
                        // clears the stored context, and the next call on this instance starts
                        // again with Lock.
                        _context = bOLibrary.ReLock(_context);
                    }

                    // If Lock or ReLock returns null, nothing is loaded and the method returns
                    // null instead of an empty list.
                    if (_context != null)
                    {
                        // The try begins only after a context exists, so UnLock is called only for
                        // a library that was actually locked or re-locked in this call.
                        try
                        {
                            // Only the presence of the key matters here; its value is ignored.
                            if (variablen.ContainsKey("StKto BRM"))
                            {
                                // The flag is set before the container is asked for records. It
                                // stays set even if GetVdbVvwRechte then throws.
                                isStKtoBRM = true;
                            }

                            // The container comes from the library's global data factory and is
                            // disposed as soon as the list has been fetched, still under the lock.
                            using (IVdbVvwRechtContainer vdbVvwRechtContainer = bOLibrary.GetGlobalDataFactory().GetVdbVvwRechtContainer())
                            {
                                // The dictionary is passed on unchanged, including the "StKto BRM"
                                // key. Any filtering by selection criteria happens in the
                                // container.
                                vdbVvwRechte = vdbVvwRechtContainer.GetVdbVvwRechte(variablen); 
                            }
                        }
                        finally
                        {
                            // UnLock sits in finally so the library is released even when the
                            // container call throws. The stored context stays in the field for the
                            // next call.
                            bOLibrary.UnLock();
                        }
                    }
                }
            }

            // Reached only when no exception escaped the lock block.
            Trace.TraceInformation("Ende {0}", MethodBase.GetCurrentMethod().ToString());

            // Returns the container's list as is, or null when no context could be obtained.
            return vdbVvwRechte;
        }

        /// <summary>
        /// Aufruf der Methode "AddNewVdbVvwRecht()" für ein neues Recht.
        /// </summary>
        /// <returns>Die neue Instanz des Vebis Rechtes.</returns>
        public IVdbVvwRecht AddNewRecht()
        {
            IVdbVvwRecht vdbVvwRecht = null;

            // Follows the same lock, connect, context and unlock sequence as LoadVdbVvwRechte, so
            // a null context again yields a null result.
            lock (_lockObject)
            {
                using (IBOLibrary bOLibrary = ResourceConnection.ConnectToLibrary(ResourceConnection.DetectConnectionType(), "", ""))
                {
                    if (_context == null)
                    {
                        _context = bOLibrary.Lock();
                    }
                    else
                    {
                        _context = bOLibrary.ReLock(_context);
                    }

                    if (_context != null)
                    {
                        try
                        {
                            using (IVdbVvwRechtContainer vdbVvwRechtContainer = bOLibrary.GetGlobalDataFactory().GetVdbVvwRechtContainer())
                            {
                                // The entry is created by the container with whatever defaults it
                                // applies. Unlike AddNewVdbVvwRechte, no fields are filled in
                                // here.
                                vdbVvwRecht = vdbVvwRechtContainer.AddNewVdbVvwRecht();
                            }
                        }
                        finally
                        {
                            // Releases the library even when AddNewVdbVvwRecht throws. The context
                            // itself stays stored for later calls.
                            bOLibrary.UnLock();
                        }
                    }
                }
            }

            // This is null when no context could be obtained.
            return vdbVvwRecht;
        }

        /// <summary>
        /// Erstellt neue VdbVvw-Rechte aus übergebener Mandantenliste.
        /// </summary>
        /// <param name="mandantenListe">Liste der für VdbVvw ausgewählten Mandanten nach Vorselektion.</param>
        public IList<IVdbVvwRecht> AddNewVdbVvwRechte(IEnumerable<MandantOrKanzlei> mandantenListe, IEnumerable<IVdbVvwRecht> ignoreList)
        {
            // Select is deferred, so these view models are only built when the other overload
            // enumerates them inside its lock. The fifth constructor argument is null here.
            IEnumerable<PersonDataViewModel> personenListe = mandantenListe.Select(m => new PersonDataViewModel(m.MandantNr, "", "", "", null, 0));
            // The first entry decides IsKanzlei for the whole batch, so all entries must share the
            // same Kanzlei flag. An empty list yields an empty result. Only MandantNr is carried
            // over; the empty SteuerIdentnummer means no per-person filter is applied later.
            if (!mandantenListe.Any())
                return new List<IVdbVvwRecht>();
            // FirstOrDefault cannot return null at this point, because the Any check above has
            // already returned for an empty sequence.
            return AddNewVdbVvwRechte(personenListe, ignoreList, mandantenListe.FirstOrDefault().IsKanzlei);
        }

        /// <summary>
        /// Erstellt neue VdbVvw-Rechte aus übergebener Mandanten- bzw. Personenliste.
        /// </summary>
        /// <param name="personenListe">Liste der für VdbVvw ausgewählten Mandanten nach Vorselektion.</param>
        public IList<IVdbVvwRecht> AddNewVdbVvwRechte(IEnumerable<PersonDataViewModel> personenListe, IEnumerable<IVdbVvwRecht> ignoreList, bool isKanzlei)
        {
            // Entries are only added after every check has passed. Each rejected person produces a
            // message line and no entry.
            IList<IVdbVvwRecht> newVdbVvwRechtListe = new List<IVdbVvwRecht>();

            // The lock is held for the whole batch, so other calls on any instance of this
            // provider wait until every person has been processed.
            lock (_lockObject)
            {
                // One connection serves the whole batch. Messages are therefore written to the
                // message list of this connection's library.
                using (IBOLibrary bOLibrary = ResourceConnection.ConnectToLibrary(ResourceConnection.DetectConnectionType(), "", ""))
                {
                    if (_context == null)
                    {
                        _context = bOLibrary.Lock();
                    }
                    else
                    {
                        _context = bOLibrary.ReLock(_context);
                    }

                    // If no context is obtained, the method returns an empty list and writes no
                    // messages.
                    if (_context != null)
                    {
                        try
                        {
                            // Messages collect in the library's system message list. Callers read
                            // them afterwards through GetSystemMessages.
                            ISystemMessages systemMessages = bOLibrary.GetSystemMessages();
                            // This holds the taxpayer's surname for the current Mandant. Spouse
                            // and child messages fall back to it when their own name is empty. It
                            // is only updated when an address contact with person data exists, so
                            // it can still hold the previous Mandant's name.
                            string MandantenName = String.Empty;
                            // Set in each branch before GetListeSteuernummerFinanzamt is called.
                            // It tells that method which tax types the current person's entry may
                            // keep.
                            string rolle;
                            // A single container holds every entry created in this batch,
                            // including entries that are later rejected and left out of the
                            // returned list.
                            using (IVdbVvwRechtContainer vdbVvwRechtContainer = bOLibrary.GetGlobalDataFactory().GetVdbVvwRechtContainer())
                            {
                                // Each person is handled on its own. Messages and accepted entries
                                // from earlier persons stay in place when a later person fails a
                                // check.
                                foreach (var person in personenListe)
                                {
                                    // The Kanzlei flag is the same for every person in the batch.
                                    // With the MandantOrKanzlei overload, it comes from the first
                                    // list entry.
                                    using (IMandant mandant = bOLibrary.GetMandant(person.MandantNr, isKanzlei))
                                    {
                                        // The Mandant interface is read once per person and used
                                        // for the type, legal form, tax numbers, contacts and
                                        // children below.
                                        IMandantenDaten mandantInterface = (mandant).GetMandantenInterface(null);
                                        // Clients of type Company only get the company branch
                                        // below. Every other type gets taxpayer, spouse, optional
                                        // children and, for PrivateAndCompany with other legal
                                        // forms, a company entry.
                                        if (mandantInterface.MandantTyp != MandantenType.Company)
                                        {
                                            // The taxpayer comes from the Anschrift contact. The
                                            // spouse, children and company are read from their own
                                            // contact types further down.
                                            using (IKontakt kontakt = mandantInterface.GetKontaktInterface(KontaktType.Anschrift))
                                            {
                                                // If the address contact is missing or is not a
                                                // person, this Mandant gets neither a taxpayer entry
                                                // nor a taxpayer message. The spouse and later steps
                                                // still run.
                                                if (kontakt != null && kontakt.IsPerson)
                                                {
                                                    using (IKontaktPerson steuerpflichtigePerson = kontakt.PersonDaten)
                                                    {
                                                        // Set before the tax ID filter and the ignore list
                                                        // are checked, so the name is also available for a
                                                        // spouse or child when the taxpayer is skipped.
                                                        MandantenName = steuerpflichtigePerson.Name;

                                                        // For PrivateAndCompany with one of these legal
                                                        // forms, the business is handled under the
                                                        // taxpayer's own authorisation (role
                                                        // "StpflmitEinzelU"). For that reason the separate
                                                        // company entry below excludes exactly the same
                                                        // list. Both lists must be changed together.
                                                        if (mandantInterface.MandantTyp == MandantenType.PrivateAndCompany)
                                                        {
                                                            // Example: a PrivateAndCompany client with legal
                                                            // form Holding gets role StpflmitEinzelU.
                                                            // GetSteuerartRolle then also admits trade and
                                                            // corporation tax types for the taxpayer, and no
                                                            // separate company entry is made.
                                                            if (mandantInterface.Rechtsform == Rechtsform.Einzelunternehmen
                                                                || mandantInterface.Rechtsform == Rechtsform.EingetrageneOriginaerGenossenschaft
                                                                || mandantInterface.Rechtsform == Rechtsform.WoodmansCooperationPlan
                                                                || mandantInterface.Rechtsform == Rechtsform.Holding
                                                                || mandantInterface.Rechtsform == Rechtsform.KleinGartenbaugesellschaft
                                                                || mandantInterface.Rechtsform == Rechtsform.Brennereigenossenschaft
                                                                || mandantInterface.Rechtsform == Rechtsform.Anstalt
                                                                || mandantInterface.Rechtsform == Rechtsform.Verein
                                                                || mandantInterface.Rechtsform == Rechtsform.GemeinnuetzigeKGaA)
                                                            {
                                                                rolle = "StpflmitEinzelU";
                                                            }
                                                            else
                                                            {
                                                                // For PrivateAndCompany with any other legal form,
                                                                // the taxpayer keeps the plain role, and the company
                                                                // is handled as its own entry further down.
                                                                rolle = "Stpfl";
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Private clients and every other non-company type
                                                            // use the plain taxpayer role.
                                                            rolle = "Stpfl";
                                                        }

                                                        // Liste der zu ignorierenden Personen/Kinder überprüfen
                                                        if (String.IsNullOrEmpty(person.SteuerIdentnummer) || steuerpflichtigePerson.SteuerIdentnummer == person.SteuerIdentnummer)
                                                        {
                                                            // People whose tax ID already appears in the ignore
                                                            // list are skipped without a message.
                                                            if (ignoreList == null || !ignoreList.Any(x => x.SteuerId == steuerpflichtigePerson.SteuerIdentnummer))
                                                            {
                                                                // The checks run in a fixed order: tax ID, then
                                                                // birth date, then tax office. Only the first
                                                                // failing one is reported.
                                                                if (steuerpflichtigePerson.SteuerIdentnummer.Length == 0)
                                                                {
                                                                    // Reached when the tax ID is an empty string. The
                                                                    // filter above only compares tax IDs and does not
                                                                    // reject empty ones.
                                                                    systemMessages.AddLine("Der Steuerpflichtige " + steuerpflichtigePerson.Name + ", " + steuerpflichtigePerson.Vorname + " der Mandantennummer " + person.MandantNr + " hat keine Steueridentnummer und kann nicht hinzugefügt werden.");
                                                                }
                                                                else if (steuerpflichtigePerson.Geburtstag == null || (steuerpflichtigePerson.Geburtstag.Value.Year < 1900))
                                                                {
                                                                    // A year before 1900 counts as missing. For example,
                                                                    // DateTime.MinValue (year 1) or 1850-05-01 both
                                                                    // produce this message.
                                                                    systemMessages.AddLine("Der Steuerpflichtige " + steuerpflichtigePerson.Name + ", " + steuerpflichtigePerson.Vorname + " der Mandantennummer " + person.MandantNr + " hat kein Geburtsdatum und kann nicht hinzugefügt werden.");
                                                                }
                                                                else if (mandantInterface.SteuernummerFinanzamtListe.Count() == 0)
                                                                {
                                                                    // True only if LoadVdbVvwRechte was called earlier
                                                                    // on this same instance with the "StKto BRM" key.
                                                                    // The outcome of a batch therefore depends on the
                                                                    // order of calls on the provider.
                                                                    if (isStKtoBRM)
                                                                    {
                                                                        systemMessages.AddLine("Der Steuerpflichtige " + steuerpflichtigePerson.Name + ", " + steuerpflichtigePerson.Vorname + " der Mandantennummer " + person.MandantNr + " hat kein Finanzamt und keine Steuernummer hinterlegt oder es besteht keine Genehmigung das Steuerkonto abzufragen. Bitte prüfen Sie, ob im Mandantenstammblatt der Haken für die Steuerkontoabfrage gesetzt ist. Der Mandant wird nicht hinzugefügt.");
                                                                    }
                                                                    else
                                                                    {
                                                                        systemMessages.AddLine("Der Steuerpflichtige " + steuerpflichtigePerson.Name + ", " + steuerpflichtigePerson.Vorname + " der Mandantennummer " + person.MandantNr + " hat kein Finanzamt und Steuernummer und kann nicht hinzugefügt werden.");
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // The entry is created in the container before the
                                                                    // final tax-number check. If it is later rejected,
                                                                    // it is not added to the returned list.
                                                                    IVdbVvwRecht newRecht = vdbVvwRechtContainer.AddNewVdbVvwRecht();

                                                                    newRecht.SteuerId = steuerpflichtigePerson.SteuerIdentnummer;
                                                                    newRecht.MandantNr = person.MandantNr;
                                                                    // The entry records the same Kanzlei flag that was
                                                                    // used to look up the Mandant.
                                                                    newRecht.IsKanzlei = isKanzlei;
                                                                    newRecht.ArtdesRechts = "AbrufEBelegeStKto";
                                                                    // The person type is Private even for role
                                                                    // StpflmitEinzelU. The business part only shows up
                                                                    // in the kept tax types.
                                                                    newRecht.AuthorisationPersonType = MandantenType.Private;
                                                                    // Every person and company entry created in this
                                                                    // method gets Aenderungstyp 1 and VDB version 1.
                                                                    newRecht.Aenderungstyp = 1;
                                                                    newRecht.VdbVersion = VDBVersion.VDB_VERSION_1;

                                                                    // The title is stored on its own here and also
                                                                    // appears at the front of Name on the next line.
                                                                    newRecht.Titel = steuerpflichtigePerson.Titel;
                                                                    // A title is put in front of the surname, for
                                                                    // example "Dr." and "Muster" become "Dr. Muster".
                                                                    // Ordnungsbegriff below uses this combined name.
                                                                    newRecht.Name = (!String.IsNullOrEmpty(steuerpflichtigePerson.Titel)) ? steuerpflichtigePerson.Titel + " " + steuerpflichtigePerson.Name : steuerpflichtigePerson.Name;
                                                                    newRecht.Vorname = steuerpflichtigePerson.Vorname;
                                                                    // This is always true at this point, because a null
                                                                    // birthday was already turned away by the checks
                                                                    // above.
                                                                    if (steuerpflichtigePerson.Geburtstag != null)
                                                                    {
                                                                        newRecht.Geburtstag = steuerpflichtigePerson.Geburtstag.Value;
                                                                    }
                                                                    // Example: Mandant 1234, name "Dr. Muster", first
                                                                    // name "Anna" gives "1234 Dr. Muster, Anna".
                                                                    newRecht.Ordnungsbegriff = newRecht.MandantNr + " " + newRecht.Name + ", " + newRecht.Vorname;
                                                                    // Every entry created in this method has this flag
                                                                    // set, whether it is for the taxpayer, spouse, child
                                                                    // or company.
                                                                    newRecht.AuthorisationIsDeletePreviousAuthorisation = true;

                                                                    // This keeps only the tax types relevant for the
                                                                    // role and formats each tax number with the office
                                                                    // number.
                                                                    newRecht.SteuernummerFinanzamtListe = GetListeSteuernummerFinanzamt(mandantInterface.SteuernummerFinanzamtListe, rolle, person.MandantNr);

                                                                    // An empty filtered list is reported with the same
                                                                    // text as a missing tax office. It also covers tax
                                                                    // numbers that exist but have no matching tax type
                                                                    // or no Steuerkonto flag.
                                                                    if (newRecht.SteuernummerFinanzamtListe.Count() == 0)
                                                                    {
                                                                        if (isStKtoBRM)
                                                                        {
                                                                            systemMessages.AddLine("Der Steuerpflichtige " + steuerpflichtigePerson.Name + ", " + steuerpflichtigePerson.Vorname + " der Mandantennummer " + person.MandantNr + " hat kein Finanzamt und keine Steuernummer hinterlegt oder es besteht keine Genehmigung das Steuerkonto abzufragen. Bitte prüfen Sie, ob im Mandantenstammblatt der Haken für die Steuerkontoabfrage gesetzt ist. Der Mandant wird nicht hinzugefügt.");
                                                                        }
                                                                        else
                                                                        {
                                                                            systemMessages.AddLine("Der Steuerpflichtige " + steuerpflichtigePerson.Name + ", " + steuerpflichtigePerson.Vorname + " der Mandantennummer " + person.MandantNr + " hat kein Finanzamt und Steuernummer und kann nicht hinzugefügt werden.");
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        // Only entries with at least one kept tax number
                                                                        // reach the returned list.
                                                                        newVdbVvwRechtListe.Add(newRecht);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // The spouse is checked whether or not the taxpayer
                                            // was accepted, skipped or reported.
                                            using (IKontakt kontakt = mandantInterface.GetKontaktInterface(KontaktType.Ehepartner))
                                            {
                                                // A missing spouse contact, or one that is not a
                                                // person, produces neither an entry nor a message.
                                                if (kontakt != null && kontakt.IsPerson)
                                                {
                                                    using (IKontaktPerson ehefrauPerson = kontakt.PersonDaten)
                                                    {
                                                        // Liste der zu ignorierenden Personen/Kinder überprüfen
                                                        rolle = "Ehegatte";
                                                        // A spouse counts as having a tax number if either
                                                        // the Mandant or the spouse contact has one.
                                                        bool anyStNr = mandantInterface.SteuernummerFinanzamtListe.Any();
                                                        // Example: the Mandant has no tax numbers but the
                                                        // spouse contact has one. anyStNr then becomes true
                                                        // and the spouse passes the tax-office check.
                                                        if (!anyStNr && kontakt.SteuernummerFinanzamtListe != null)
                                                        {
                                                            anyStNr = kontakt.SteuernummerFinanzamtListe.Any();
                                                        }

                                                        // With an empty requested tax ID, as in the
                                                        // MandantOrKanzlei overload, every spouse passes
                                                        // this filter. Otherwise only a spouse with exactly
                                                        // that tax ID passes.
                                                        if (String.IsNullOrEmpty(person.SteuerIdentnummer) ||
                                                            ehefrauPerson.SteuerIdentnummer == person.SteuerIdentnummer)
                                                        {
                                                            if (ignoreList == null ||
                                                                !ignoreList.Any(x => x.SteuerId == ehefrauPerson.SteuerIdentnummer))
                                                            {
                                                                // A spouse without a first name is skipped silently
                                                                // and gets no message.
                                                                if (!String.IsNullOrWhiteSpace(ehefrauPerson.Vorname))
                                                                {
                                                                    // The surname fallback is used only in this message
                                                                    // and the birthday message. The tax-office messages
                                                                    // below print the spouse's own Name as it is.
                                                                    if (ehefrauPerson.SteuerIdentnummer.Length == 0)
                                                                    {
                                                                        // When the spouse has no surname, the taxpayer's
                                                                        // surname from above is used in the message.
                                                                        systemMessages.AddLine("Der Ehegatte " + (String.IsNullOrEmpty(ehefrauPerson.Name) ? (String)MandantenName : ehefrauPerson.Name) + ", " + ehefrauPerson.Vorname + " der Mandantennummer " + person.MandantNr + " hat keine Steueridentnummer und kann nicht hinzugefügt werden.");
                                                                    }
                                                                    else if (ehefrauPerson.Geburtstag == null || ehefrauPerson.Geburtstag.Value.Year < 1900)
                                                                    {
                                                                        // As for the taxpayer, a birth year before 1900
                                                                        // counts as missing.
                                                                        systemMessages.AddLine("Der Ehegatte " + (String.IsNullOrEmpty(ehefrauPerson.Name) ? (String)MandantenName : ehefrauPerson.Name) + ", " + ehefrauPerson.Vorname + " der Mandantennummer " + person.MandantNr + " hat kein Geburtdatum und kann nicht hinzugefügt werden.");
                                                                    }
                                                                    else if (!anyStNr)
                                                                    {
                                                                        // Uses the same instance-wide flag as the taxpayer
                                                                        // branch.
                                                                        if (isStKtoBRM)
                                                                        {
                                                                            systemMessages.AddLine("Der Ehegatte " + ehefrauPerson.Name + ", " + ehefrauPerson.Vorname + " der Mandantennummer " + person.MandantNr + " hat kein Finanzamt und keine Steuernummer hinterlegt oder es besteht keine Genehmigung das Steuerkonto abzufragen. Bitte prüfen Sie, ob im Mandantenstammblatt der Haken für die Steuerkontoabfrage gesetzt ist. Der Mandant wird nicht hinzugefügt.");
                                                                        }
                                                                        else
                                                                        {
                                                                            systemMessages.AddLine("Der Ehegatte " + ehefrauPerson.Name + ", " + ehefrauPerson.Vorname + " der Mandantennummer " + person.MandantNr + " hat kein Finanzamt und Steuernummer und kann nicht hinzugefügt werden.");
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        // Created only after the first-name, tax ID,
                                                                        // birthday and any-tax-number checks have passed.
                                                                        IVdbVvwRecht newRecht = vdbVvwRechtContainer.AddNewVdbVvwRecht();

                                                                        newRecht.SteuerId = ehefrauPerson.SteuerIdentnummer;
                                                                        newRecht.MandantNr = person.MandantNr;
                                                                        newRecht.IsKanzlei = isKanzlei;
                                                                        // Spouses get the same right type as the taxpayer.
                                                                        newRecht.ArtdesRechts = "AbrufEBelegeStKto";
                                                                        newRecht.AuthorisationPersonType = MandantenType.Private;
                                                                        newRecht.Aenderungstyp = 1;
                                                                        newRecht.VdbVersion = VDBVersion.VDB_VERSION_1;

                                                                        newRecht.Titel = ehefrauPerson.Titel;
                                                                        // Example: title "Dr." and name "Muster" give "Dr.
                                                                        // Muster". With no title, the name is used
                                                                        // unchanged.
                                                                        newRecht.Name = (!String.IsNullOrEmpty(ehefrauPerson.Titel) ? ehefrauPerson.Titel + " " + ehefrauPerson.Name : ehefrauPerson.Name);
                                                                        newRecht.Vorname = ehefrauPerson.Vorname;
                                                                        // Always true here, since a null birthday was
                                                                        // reported above.
                                                                        if (ehefrauPerson.Geburtstag != null)
                                                                        {
                                                                            newRecht.Geburtstag = ehefrauPerson.Geburtstag.Value;
                                                                        }
                                                                        // Example: Mandant 1234, "Dr. Muster" and "Anna"
                                                                        // give "1234 Dr. Muster, Anna".
                                                                        newRecht.Ordnungsbegriff = newRecht.MandantNr + " " + newRecht.Name + ", " + newRecht.Vorname;
                                                                        newRecht.AuthorisationIsDeletePreviousAuthorisation = true;

                                                                        // The spouse's filtered list is built from the
                                                                        // Mandant's entries plus the spouse contact's own
                                                                        // entries.
                                                                        var anyStNrList = mandantInterface.SteuernummerFinanzamtListe;
                                                                        if (kontakt.SteuernummerFinanzamtListe != null)
                                                                        {
                                                                            // The spouse contact's entries are appended to
                                                                            // anyStNrList, so the Ehegatte filter sees the
                                                                            // Mandant's and the spouse's tax numbers together.
                                                                            anyStNrList.AddRange(kontakt.SteuernummerFinanzamtListe);
                                                                        }
                                                                        // The Ehegatte role keeps ESt_Veranlagung plus the
                                                                        // common person types.
                                                                        newRecht.SteuernummerFinanzamtListe = GetListeSteuernummerFinanzamt(anyStNrList,
                                                                            rolle, person.MandantNr);

                                                                        // This can be empty even when anyStNr was true: the
                                                                        // tax numbers may all have other tax types, or, in
                                                                        // the Steuerkonto mode, lack the query flag.
                                                                        if (newRecht.SteuernummerFinanzamtListe.Count() == 0)
                                                                        {
                                                                            if (isStKtoBRM)
                                                                            {
                                                                                systemMessages.AddLine("Der Ehegatte " + ehefrauPerson.Name + ", " + ehefrauPerson.Vorname + " der Mandantennummer " + person.MandantNr + " hat kein Finanzamt und keine Steuernummer hinterlegt oder es besteht keine Genehmigung das Steuerkonto abzufragen. Bitte prüfen Sie, ob im Mandantenstammblatt der Haken für die Steuerkontoabfrage gesetzt ist. Der Mandant wird nicht hinzugefügt.");
                                                                            }
                                                                            else
                                                                            {
                                                                                systemMessages.AddLine("Der Ehegatte " + ehefrauPerson.Name + ", " + ehefrauPerson.Vorname + " der Mandantennummer " + person.MandantNr + " hat kein Finanzamt und Steuernummer und kann nicht hinzugefügt werden.");
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            // The accepted spouse entry follows the taxpayer
                                                                            // entry of the same Mandant in the returned list.
                                                                            newVdbVvwRechtListe.Add(newRecht);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // Children are only processed when the local setting
                                            // VdbVvwChildren in section "Early Access" of
                                            // todebug.ini is non-zero. The default is 0, which
                                            // means off.
                                            if (Dorrinex.Configuration.IniAccess.GetLokalenWert("Early Access", "VdbVvwChildren", 0, "todebug.ini", false) != 0)
                                            {
                                                // Children come only from the Mandant's child list.
                                                // Each child's contact and person data are disposed
                                                // at the end of its iteration.
                                                foreach (IKind kind in mandantInterface.GetKinder())
                                                {
                                                    // Unlike the taxpayer and spouse branches, the
                                                    // child's contact and person data are used without a
                                                    // null or IsPerson check.
                                                    using (IKontakt kontakt = kind.Kontakt)
                                                    {
                                                        using (IKontaktPerson kindPerson = kontakt.PersonDaten)
                                                        {
                                                            // Liste der zu ignorierenden Personen/Kinder überprüfen
                                                            rolle = "Kind";

                                                            // The same per-person tax ID filter is applied as
                                                            // for the taxpayer and spouse.
                                                            if (string.IsNullOrEmpty(person.SteuerIdentnummer) ||
                                                                kindPerson.SteuerIdentnummer == person.SteuerIdentnummer)
                                                            {
                                                                // A child without a tax ID, or without a birth date,
                                                                // or with DateTime.MinValue as birth date, is
                                                                // skipped without a message. A year from 2 to 1899
                                                                // still gets the birthday message below.
                                                                if (string.IsNullOrEmpty(kindPerson.SteuerIdentnummer) ||
                                                                    !kindPerson.Geburtstag.HasValue ||
                                                                    kindPerson.Geburtstag <= DateTime.MinValue)
                                                                {
                                                                    //Kind übergangen
                                                                    continue;
                                                                }

                                                                // Children in the ignore list are skipped without a
                                                                // message.
                                                                if (ignoreList != null &&
                                                                    ignoreList.Any(x => x.SteuerId == kindPerson.SteuerIdentnummer))
                                                                {
                                                                    // Only this child is skipped. The loop moves on to
                                                                    // the next child of the same Mandant.
                                                                    continue;
                                                                }

                                                                // Children are only checked against the Mandant's
                                                                // own tax numbers, not against any list on the child
                                                                // contact.
                                                                if (kindPerson.SteuerIdentnummer.Length == 0)
                                                                {
                                                                    systemMessages.AddLine("Das Kind " + (String.IsNullOrEmpty(kindPerson.Name) ? (String)MandantenName : kindPerson.Name) + ", " + kindPerson.Vorname + " der Mandantennummer " + person.MandantNr + " hat keine Steueridentnummer und kann nicht hinzugefügt werden.");
                                                                }
                                                                else if (kindPerson.Geburtstag == null || kindPerson.Geburtstag.Value.Year < 1900)
                                                                {
                                                                    // Example: a child born 1850-03-01 passes the silent
                                                                    // skip above and gets this message.
                                                                    systemMessages.AddLine("Das Kind " + (String.IsNullOrEmpty(kindPerson.Name) ? (String)MandantenName : kindPerson.Name) + ", " + kindPerson.Vorname + " der Mandantennummer " + person.MandantNr + " hat kein Geburtdatum und kann nicht hinzugefügt werden.");
                                                                }
                                                                else if (mandantInterface.SteuernummerFinanzamtListe.Count() == 0)
                                                                {
                                                                    // Children count as having a tax number only if the
                                                                    // Mandant's own list is non-empty. The child
                                                                    // contact's list is not consulted.
                                                                    if (isStKtoBRM)
                                                                    {
                                                                        systemMessages.AddLine("Das Kind " + (String.IsNullOrEmpty(kindPerson.Name) ? (String)MandantenName : kindPerson.Name) + ", " + kindPerson.Vorname + " der Mandantennummer " + person.MandantNr + " hat kein Finanzamt und keine Steuernummer hinterlegt oder es besteht keine Genehmigung das Steuerkonto abzufragen. Bitte prüfen Sie, ob im Mandantenstammblatt der Haken für die Steuerkontoabfrage gesetzt ist. Der Mandant wird nicht hinzugefügt.");
                                                                    }
                                                                    else
                                                                    {
                                                                        systemMessages.AddLine("Das Kind " + (String.IsNullOrEmpty(kindPerson.Name) ? (String)MandantenName : kindPerson.Name) + ", " + kindPerson.Vorname + " der Mandantennummer " + person.MandantNr + " hat kein Finanzamt und Steuernummer und kann nicht hinzugefügt werden.");
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // Created only after all child checks have passed,
                                                                    // in the same batch container as the other entries.
                                                                    IVdbVvwRecht newRecht = vdbVvwRechtContainer.AddNewVdbVvwRecht();

                                                                    newRecht.SteuerId = kindPerson.SteuerIdentnummer;
                                                                    newRecht.MandantNr = person.MandantNr;
                                                                    newRecht.IsKanzlei = isKanzlei;
                                                                    // Children get the same right type and person type
                                                                    // as the taxpayer and spouse.
                                                                    newRecht.ArtdesRechts = "AbrufEBelegeStKto";
                                                                    newRecht.AuthorisationPersonType = MandantenType.Private;
                                                                    newRecht.Aenderungstyp = 1;
                                                                    newRecht.VdbVersion = VDBVersion.VDB_VERSION_1;

                                                                    newRecht.Titel = kindPerson.Titel;
                                                                    newRecht.Name = (!String.IsNullOrEmpty(kindPerson.Titel) ? kindPerson.Titel + " " + kindPerson.Name : kindPerson.Name);
                                                                    newRecht.Vorname = kindPerson.Vorname;
                                                                    if (kindPerson.Geburtstag != null)
                                                                    {
                                                                        newRecht.Geburtstag = kindPerson.Geburtstag.Value;
                                                                    }
                                                                    newRecht.Ordnungsbegriff = newRecht.MandantNr + " " + newRecht.Name + ", " + newRecht.Vorname;
                                                                    newRecht.AuthorisationIsDeletePreviousAuthorisation = true;

                                                                    // The Kind role adds no types of its own, so only
                                                                    // the six common person types are kept.
                                                                    newRecht.SteuernummerFinanzamtListe = GetListeSteuernummerFinanzamt(mandantInterface.SteuernummerFinanzamtListe, rolle, person.MandantNr);

                                                                    if (newRecht.SteuernummerFinanzamtListe.Count() == 0)
                                                                    {
                                                                        if (isStKtoBRM)
                                                                        {
                                                                            systemMessages.AddLine("Das Kind " + (String.IsNullOrEmpty(kindPerson.Name) ? (String)MandantenName : kindPerson.Name) + ", " + kindPerson.Vorname + " der Mandantennummer " + person.MandantNr + " hat kein Finanzamt und keine Steuernummer hinterlegt oder es besteht keine Genehmigung das Steuerkonto abzufragen. Bitte prüfen Sie, ob im Mandantenstammblatt der Haken für die Steuerkontoabfrage gesetzt ist. Der Mandant wird nicht hinzugefügt.");
                                                                        }
                                                                        else
                                                                        {
                                                                            systemMessages.AddLine("Das Kind " + (String.IsNullOrEmpty(kindPerson.Name) ? (String)MandantenName : kindPerson.Name) + ", " + kindPerson.Vorname + " der Mandantennummer " + person.MandantNr + " hat kein Finanzamt und Steuernummer und kann nicht hinzugefügt werden.");
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        // Accepted children follow the taxpayer and spouse
                                                                        // entries of the same Mandant in the returned list.
                                                                        newVdbVvwRechtListe.Add(newRecht);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // This is the exact negation of the legal-form list
                                            // above. A company entry is only made when the
                                            // business was not already folded into the taxpayer's
                                            // authorisation.
                                            if (mandantInterface.MandantTyp == MandantenType.PrivateAndCompany
                                                && mandantInterface.Rechtsform != Rechtsform.Einzelunternehmen
                                                && mandantInterface.Rechtsform != Rechtsform.EingetrageneOriginaerGenossenschaft
                                                && mandantInterface.Rechtsform != Rechtsform.WoodmansCooperationPlan
                                                && mandantInterface.Rechtsform != Rechtsform.Holding
                                                && mandantInterface.Rechtsform != Rechtsform.KleinGartenbaugesellschaft
                                                && mandantInterface.Rechtsform != Rechtsform.Brennereigenossenschaft
                                                && mandantInterface.Rechtsform != Rechtsform.Anstalt
                                                && mandantInterface.Rechtsform != Rechtsform.Verein
                                                && mandantInterface.Rechtsform != Rechtsform.GemeinnuetzigeKGaA)
                                            {
                                                // Reached only for PrivateAndCompany clients whose
                                                // legal form is not in the list that gives
                                                // StpflmitEinzelU.
                                                using (IKontakt firma = mandantInterface.GetKontaktInterface(KontaktType.Firma))
                                                {
                                                    // A missing company contact, or one that is not a
                                                    // company, produces neither an entry nor a message.
                                                    if (firma != null && firma.IsFirma)
                                                    {
                                                        using (IKontaktFirma firmaDaten = firma.FirmenDaten)
                                                        {
                                                            // Liste der zu ignorierenden Personen/Kinder überprüfen
                                                            rolle = "Firma";

                                                            // Companies are matched against the ignore list by
                                                            // their long name, since they have no tax ID. The
                                                            // continue moves on to the next person; nothing else
                                                            // follows for this Mandant.
                                                            if (ignoreList != null && ignoreList.Any(x => x.AuthorisationCompanyName == firmaDaten.LangBezeichnung))
                                                            {
                                                                // This continue leaves the using blocks for the
                                                                // company data and the Mandant, so both are disposed
                                                                // before the next person is read.
                                                                continue;
                                                            }

                                                            // Tax office is checked before legal form. A company
                                                            // without either is only told about the tax office.
                                                            if (mandantInterface.SteuernummerFinanzamtListe.Count() == 0)
                                                            {
                                                                // Same message choice by mode as for persons, but
                                                                // worded for a company and showing its long name.
                                                                if (isStKtoBRM)
                                                                {
                                                                    systemMessages.AddLine("Das Unternehmen " + firmaDaten.LangBezeichnung + " mit der Mandantennummer " + person.MandantNr + " hat kein Finanzamt und keine Steuernummer hinterlegt oder es besteht keine Genehmigung das Steuerkonto abzufragen. Bitte prüfen Sie, ob im Mandantenstammblatt der Haken für die Steuerkontoabfrage gesetzt ist. Der Mandant wird nicht hinzugefügt.");
                                                                }
                                                                else
                                                                {
                                                                    systemMessages.AddLine("Das Unternehmen " + firmaDaten.LangBezeichnung + " mit der Mandantennummer " + person.MandantNr + " hat kein Finanzamt und Steuernummer und kann nicht hinzugefügt werden.");
                                                                }
                                                            }
                                                            else if (mandantInterface.Rechtsform == Rechtsform.Unbekannt)
                                                            {
                                                                // Checked only after the tax numbers, so a company
                                                                // with tax numbers but an unknown legal form gets
                                                                // this message.
                                                                systemMessages.AddLine("Das Unternehmen " + firmaDaten.LangBezeichnung + " mit der Mandantennummer " + person.MandantNr + " hat keine Rechtsform und kann nicht hinzugefügt werden.");
                                                            }
                                                            else
                                                            {
                                                                // Created only after the tax-number and legal-form
                                                                // checks have passed.
                                                                IVdbVvwRecht newRecht = vdbVvwRechtContainer.AddNewVdbVvwRecht();

                                                                // No SteuerId is set for company entries. The ignore
                                                                // list therefore matches them by company name.
                                                                newRecht.MandantNr = person.MandantNr;
                                                                newRecht.IsKanzlei = isKanzlei;
                                                                // Companies get right type "AbrufStKto". Persons get
                                                                // "AbrufEBelegeStKto".
                                                                newRecht.ArtdesRechts = "AbrufStKto";
                                                                // Marks the entry as a company authorisation, in
                                                                // contrast to the Private type used for every person
                                                                // entry.
                                                                newRecht.AuthorisationPersonType = MandantenType.Company;
                                                                newRecht.Aenderungstyp = 1;
                                                                newRecht.VdbVersion = VDBVersion.VDB_VERSION_1;

                                                                // The long name is used both for the ignore-list
                                                                // check and as the company name on the entry.
                                                                newRecht.AuthorisationCompanyName = firmaDaten.LangBezeichnung;
                                                                // The stored legal form is never Unbekannt here,
                                                                // since that case was rejected above.
                                                                newRecht.AuthorisationRechtsform = mandantInterface.Rechtsform;
                                                                // The VAT ID is copied from the Mandant as it is,
                                                                // without any check.
                                                                newRecht.AuthorisationUStId = mandantInterface.UmsatzsteuerIdentnummer;
                                                                // Company example: Mandant 1234 and "Muster GmbH"
                                                                // give "1234 Muster GmbH".
                                                                newRecht.Ordnungsbegriff = newRecht.MandantNr + " " + newRecht.AuthorisationCompanyName;
                                                                newRecht.AuthorisationIsDeletePreviousAuthorisation = true;
                                                                // Only company entries start with status Beantragt.
                                                                // Person entries keep whatever AddNewVdbVvwRecht
                                                                // sets.
                                                                newRecht.Status = AntragsStatus.Beantragt;
                                                                // The Firma role keeps Leer plus the trade and
                                                                // corporation tax types. A company that only has
                                                                // income tax numbers therefore ends up with an empty
                                                                // list here.
                                                                newRecht.SteuernummerFinanzamtListe = GetListeSteuernummerFinanzamt(mandantInterface.SteuernummerFinanzamtListe, rolle, person.MandantNr);

                                                                // Example: a company with only an ESt_VZ tax number
                                                                // passes the check above but gets an empty filtered
                                                                // list, and so receives this message.
                                                                if (newRecht.SteuernummerFinanzamtListe.Count() == 0)
                                                                {
                                                                    if (isStKtoBRM)
                                                                    {
                                                                        systemMessages.AddLine("Das Unternehmen " + firmaDaten.LangBezeichnung + " mit der Mandantennummer " + person.MandantNr + " hat kein Finanzamt und keine Steuernummer hinterlegt oder es besteht keine Genehmigung das Steuerkonto abzufragen. Bitte prüfen Sie, ob im Mandantenstammblatt der Haken für die Steuerkontoabfrage gesetzt ist. Der Mandant wird nicht hinzugefügt.");
                                                                    }
                                                                    else
                                                                    {
                                                                        systemMessages.AddLine("Das Unternehmen " + firmaDaten.LangBezeichnung + " mit der Mandantennummer " + person.MandantNr + " hat kein Finanzamt und Steuernummer und kann nicht hinzugefügt werden.");
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // An accepted company entry comes after any person
                                                                    // entries of the same Mandant.
                                                                    newVdbVvwRechtListe.Add(newRecht);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Pure company clients only get a company entry, with
                                            // the same checks as the company branch above.
                                            using (IKontakt firma = mandantInterface.GetKontaktInterface(KontaktType.Firma))
                                            {
                                                // For clients of type Company, no taxpayer, spouse
                                                // or child entries are made, whatever their contacts
                                                // hold.
                                                if (firma != null && firma.IsFirma)
                                                {
                                                    using (IKontaktFirma firmaDaten = firma.FirmenDaten)
                                                    {
                                                        // Liste der zu ignorierenden Personen/Kinder überprüfen
                                                        rolle = "Firma";

                                                        // The match uses the long name here as well. The
                                                        // continue skips to the next person.
                                                        if (ignoreList != null && ignoreList.Any(x => x.AuthorisationCompanyName == firmaDaten.LangBezeichnung))
                                                        {
                                                            // As in the other company branch, the continue
                                                            // disposes the company data and the Mandant before
                                                            // moving on.
                                                            continue;
                                                        }

                                                        // Checks the Mandant's list before filtering. The
                                                        // filtered result is checked again after the entry
                                                        // has been created.
                                                        if (mandantInterface.SteuernummerFinanzamtListe.Count() == 0)
                                                        {
                                                            if (isStKtoBRM)
                                                            {
                                                                systemMessages.AddLine("Das Unternehmen " + firmaDaten.LangBezeichnung + " mit der Mandantennummer " + person.MandantNr + " hat kein Finanzamt und keine Steuernummer hinterlegt oder es besteht keine Genehmigung das Steuerkonto abzufragen. Bitte prüfen Sie, ob im Mandantenstammblatt der Haken für die Steuerkontoabfrage gesetzt ist. Der Mandant wird nicht hinzugefügt.");
                                                            }
                                                            else
                                                            {
                                                                systemMessages.AddLine("Das Unternehmen " + firmaDaten.LangBezeichnung + " mit der Mandantennummer " + person.MandantNr + " hat kein Finanzamt und Steuernummer und kann nicht hinzugefügt werden.");
                                                            }
                                                        }
                                                        else if (mandantInterface.Rechtsform == Rechtsform.Unbekannt)
                                                        {
                                                            // Pure company clients with an unknown legal form
                                                            // are rejected with the same message as in the mixed
                                                            // branch.
                                                            systemMessages.AddLine("Das Unternehmen " + firmaDaten.LangBezeichnung + " mit der Mandantennummer " + person.MandantNr + " hat keine Rechtsform und kann nicht hinzugefügt werden.");
                                                        }
                                                        else
                                                        {
                                                            // Only this entry's fields differ from the mixed
                                                            // branch in where the data comes from, not in the
                                                            // values that are set.
                                                            IVdbVvwRecht newRecht = vdbVvwRechtContainer.AddNewVdbVvwRecht();

                                                            newRecht.MandantNr = person.MandantNr;
                                                            newRecht.IsKanzlei = isKanzlei;
                                                            newRecht.ArtdesRechts = "AbrufStKto";
                                                            newRecht.AuthorisationPersonType = MandantenType.Company;
                                                            newRecht.Aenderungstyp = 1;
                                                            newRecht.VdbVersion = VDBVersion.VDB_VERSION_1;

                                                            newRecht.AuthorisationCompanyName = firmaDaten.LangBezeichnung;
                                                            newRecht.AuthorisationRechtsform = mandantInterface.Rechtsform;
                                                            newRecht.AuthorisationUStId = mandantInterface.UmsatzsteuerIdentnummer;
                                                            newRecht.Ordnungsbegriff = newRecht.MandantNr + " " + newRecht.AuthorisationCompanyName;
                                                            newRecht.AuthorisationIsDeletePreviousAuthorisation = true;
                                                            // Company entries in both branches start as
                                                            // Beantragt.
                                                            newRecht.Status = AntragsStatus.Beantragt;
                                                            // The same Firma filter as in the mixed branch. In
                                                            // the Steuerkonto mode it keeps only flagged
                                                            // entries.
                                                            newRecht.SteuernummerFinanzamtListe = GetListeSteuernummerFinanzamt(mandantInterface.SteuernummerFinanzamtListe, rolle, person.MandantNr);

                                                            if (newRecht.SteuernummerFinanzamtListe.Count() == 0)
                                                            {
                                                                if (isStKtoBRM)
                                                                {
                                                                    systemMessages.AddLine("Das Unternehmen " + firmaDaten.LangBezeichnung + " mit der Mandantennummer " + person.MandantNr + " hat kein Finanzamt und keine Steuernummer hinterlegt oder es besteht keine Genehmigung das Steuerkonto abzufragen. Bitte prüfen Sie, ob im Mandantenstammblatt der Haken für die Steuerkontoabfrage gesetzt ist. Der Mandant wird nicht hinzugefügt.");
                                                                }
                                                                else
                                                                {
                                                                    systemMessages.AddLine("Das Unternehmen " + firmaDaten.LangBezeichnung + " mit der Mandantennummer " + person.MandantNr + " hat kein Finanzamt und Steuernummer und kann nicht hinzugefügt werden.");
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // An accepted pure-company entry is the only entry
                                                                // this Mandant contributes.
                                                                newVdbVvwRechtListe.Add(newRecht);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // UnLock runs even if a Mandant lookup throws. Entries already created
                            // stay in the container, but the returned list is lost.
                            bOLibrary.UnLock();
                        }
                    }
                }
            }

            // Holds only accepted entries, in order of persons and, within each person, taxpayer,
            // spouse, children, company. Rejected entries stay only in the container.
            return newVdbVvwRechtListe;
        }

        /// <summary>
        /// Liste mit Steuernummer/Finanzamt nach Rolle zusammenstellen
        /// </summary>
        public List<SteuernummerFinanzamtDaten> GetListeSteuernummerFinanzamt(List<SteuernummerFinanzamt> steuernummerFinanzamtListe, string rolle, uint mandantNr)
        {
            // Two lists are filled in one pass. Which one is returned depends on the Steuerkonto
            // mode.
            List<SteuernummerFinanzamtDaten> steuernummerFinanzamtDatenListe = new List<SteuernummerFinanzamtDaten>();
            // Filled only in the Steuerkonto mode. In the other mode it stays empty and is
            // discarded.
            List<SteuernummerFinanzamtDaten> steuernummerFinanzamtDatenStKtoBRMListe = new List<SteuernummerFinanzamtDaten>();
            // The role decides which tax types may pass. For example, "Stpfl" gives ESt_Lohnsteuer
            // plus the six common types, seven in all.
            List<Steuerart> steuerartList = GetSteuerartRolle(rolle);
            // A new helper is created on each call and overwrites the field.
            vdbVvwHelper = new VdbVvwHelper();

            // The result keeps the order of the source list. A source entry whose tax type is not
            // in the role list is dropped without notice.
            foreach (SteuernummerFinanzamt stNrFi in steuernummerFinanzamtListe)
            {
                // For each source entry the role list is scanned in full, so the work is the
                // source length times the role list length: at most 17 types, for StpflmitEinzelU.
                foreach (Steuerart steuerart in steuerartList)
                {
                    // One source entry matches at most one role type, because each type appears
                    // only once per role list. So no entry is duplicated.
                    if (stNrFi.Steuerart == steuerart)
                    {
                        // A new data object is built for each match, so the result never shares
                        // objects with the source list.
                        SteuernummerFinanzamtDaten steuernummerFinanzamtDaten = new SteuernummerFinanzamtDaten();

                        steuernummerFinanzamtDaten.Steuerart = stNrFi.Steuerart;
                        steuernummerFinanzamtDaten.FinanzamtsNr = stNrFi.FinanzamtsNr;
                        steuernummerFinanzamtDaten.FinanzamtsName = stNrFi.FinanzamtsName;
                        // The stored number is the formatted result from the helper, which
                        // receives the office number, the raw tax number and the Mandant number.
                        steuernummerFinanzamtDaten.Steuernummer = vdbVvwHelper.FormatierungSteuernummer(stNrFi.FinanzamtsNr, stNrFi.Steuernummer, mandantNr);
                        // Every kept entry starts with source Leer and an empty status message.
                        steuernummerFinanzamtDaten.Quelle = Quelle.Leer;
                        steuernummerFinanzamtDaten.TaxNumberStatusMessage = "";
                        // In the Steuerkonto mode only entries marked for account queries are
                        // kept. Otherwise every matching entry is kept, whatever its
                        // IsSteuerkontoabfrage flag says.
                        if (isStKtoBRM && stNrFi.IsSteuerkontoabfrage)
                        {
                            steuernummerFinanzamtDatenStKtoBRMListe.Add(steuernummerFinanzamtDaten);
                        }
                        else
                        {
                            // In the normal mode, every match ends up here. In the Steuerkonto
                            // mode, unflagged matches also end up here, but this list is then not
                            // returned.
                            steuernummerFinanzamtDatenListe.Add(steuernummerFinanzamtDaten);
                        }
                    }
                }
            }
            // Only one of the two lists is returned, chosen by the mode. An entry that matches a
            // tax type but lacks the Steuerkonto flag still leaves the result empty in that mode,
            // and callers then report a missing tax office.
            if (!isStKtoBRM)
            {
                // Example: the source holds ESt_Lohnsteuer without the flag and ESt_VZ with it,
                // and the role is Stpfl. The normal mode returns both.
                return steuernummerFinanzamtDatenListe;
            }
            else
            {
                // With the same example, the Steuerkonto mode returns only the ESt_VZ entry.
                return steuernummerFinanzamtDatenStKtoBRMListe;
            }
        }

        /// <summary>
        /// Liste mit relevanten Steuerarten nach Rolle zusammenstellen
        /// </summary>
        public List<Steuerart> GetSteuerartRolle(string rolle)
        {
            // A new list is built on every call, so callers may change the result freely.
            List<Steuerart> steuerArtList = new List<Steuerart>();

            // Company roles take business tax types and Leer. Any other role string falls through
            // to the person lists.
            if (rolle == "Firma")
            {
                // Leer is kept for both companies and persons, so tax numbers without a tax type
                // pass the filter for every role.
                steuerArtList.Add(Steuerart.Leer);
                steuerArtList.Add(Steuerart.GewSt_MessbescheidEinzel);
                steuerArtList.Add(Steuerart.GewSt_Vorauszahlung);
                steuerArtList.Add(Steuerart.GewSt_Steuerabrechnung);
                steuerArtList.Add(Steuerart.KSt_VZ);
                steuerArtList.Add(Steuerart.KSt_Steuerabrechnung);
                steuerArtList.Add(Steuerart.Zerlegungsstamm);
                steuerArtList.Add(Steuerart.Zerlegungshoehe);
                steuerArtList.Add(Steuerart.Erhebung_Gestundet_ER);
                steuerArtList.Add(Steuerart.Gewst_Zerlegung);
                steuerArtList.Add(Steuerart.KSt_Veranlagung);
            }
            else
            {
                // Each person role adds its own types, then all person roles share the common
                // types below. A role string that matches none of them gets only the common types.
                if (rolle == "Stpfl")
                {
                    // These role checks are not chained with else. Each one only compares the role
                    // string, and at most one of them can match.
                    steuerArtList.Add(Steuerart.ESt_Lohnsteuer);
                }
                if (rolle == "StpflmitEinzelU")
                {
                    // StpflmitEinzelU gets ESt_Lohnsteuer plus the same ten business types as
                    // Firma except Leer. With the common types that makes 17 in all.
                    steuerArtList.Add(Steuerart.ESt_Lohnsteuer);
                    steuerArtList.Add(Steuerart.GewSt_MessbescheidEinzel);
                    steuerArtList.Add(Steuerart.GewSt_Vorauszahlung);
                    steuerArtList.Add(Steuerart.GewSt_Steuerabrechnung);
                    steuerArtList.Add(Steuerart.KSt_VZ);
                    steuerArtList.Add(Steuerart.KSt_Steuerabrechnung);
                    steuerArtList.Add(Steuerart.Zerlegungsstamm);
                    steuerArtList.Add(Steuerart.Zerlegungshoehe);
                    steuerArtList.Add(Steuerart.Erhebung_Gestundet_ER);
                    steuerArtList.Add(Steuerart.Gewst_Zerlegung);
                    steuerArtList.Add(Steuerart.KSt_Veranlagung);
                }
                if (rolle == "Ehegatte")
                {
                    // Ehegatte gets ESt_Veranlagung plus the six common types, seven in all.
                    steuerArtList.Add(Steuerart.ESt_Veranlagung);
                }
                // These common types are added for every non-company role, including "Kind" and
                // unknown role strings.
                steuerArtList.Add(Steuerart.ESt_VZ);
                // GewSt_MessbescheidGruppe belongs to the common person types, while
                // GewSt_MessbescheidEinzel appears only for Firma and StpflmitEinzelU.
                steuerArtList.Add(Steuerart.GewSt_MessbescheidGruppe);
                steuerArtList.Add(Steuerart.Leer);
                steuerArtList.Add(Steuerart.Gewerblichkeit);
                steuerArtList.Add(Steuerart.vEWstLand);
                steuerArtList.Add(Steuerart.vEWst);
            }

            // Counts per role: Firma 11, StpflmitEinzelU 17, Stpfl 7, Ehegatte 7, Kind and any
            // unknown role 6.
            return steuerArtList;

        }

        /// <summary>
        /// Aufruf der Methode "Store()" für das Recht.
        /// </summary>
        /// <param name="vdbVvwRecht">Vebis Recht</param>
        /// <returns>Status der Operation.</returns>
        public int SaveRecht(IVdbVvwRecht vdbVvwRecht)
        {
            // -1 is returned only if Store throws before assigning. Otherwise the value from Store
            // is passed through unchanged.
            int ret = -1;
            // The static lock still keeps Store from running at the same time as other provider
            // calls on any instance.
            lock (_lockObject)
            {
                // Store runs under the lock but without a library context. It relies on the
                // entry's own connection.
                ret = vdbVvwRecht.Store();
            }
            // Only an end trace is written. If Store throws, nothing is traced and the exception
            // reaches the caller.
            Trace.TraceInformation("Ende {0}", MethodBase.GetCurrentMethod().ToString());
            return ret;
        }

        /// <summary>
        /// Aufruf der Methode "Delete()" für das Recht.
        /// </summary>
        /// <param name="vdbVvwRecht">Vebis Recht</param>
        /// <returns>Status der Operation.</returns>
        public int DeleteRecht(IVdbVvwRecht vdbVvwRecht)
        {
            int ret = -1;
            lock (_lockObject)
            {
                // The record's own Delete runs without a library context. Only the disposal below
                // needs one.
                ret = vdbVvwRecht.Delete();
                // The object is only disposed after a successful delete (0). On failure it stays
                // usable so the caller can retry or inspect it.
                if (ret == 0)
                {
                    // Disposal needs a locked context. If none can be obtained, the deleted object
                    // is left undisposed.
                    using (IBOLibrary bOLibrary = ResourceConnection.ConnectToLibrary(ResourceConnection.DetectConnectionType(), "", ""))
                    {
                        // The context is locked or re-locked here only after a successful delete,
                        // reusing the same field as the other methods.
                        if (_context == null)
                        {
                            _context = bOLibrary.Lock();
                        }
                        else
                        {
                            _context = bOLibrary.ReLock(_context);
                        }

                        if (_context != null)
                        {
                            // Disposal sits in try, so the library is unlocked even when Dispose
                            // throws.
                            try
                            {
                                ((IDisposable)vdbVvwRecht).Dispose();
                            }
                            finally
                            {
                                // The record is disposed before this unlock. Callers must not use
                                // it after a return value of 0.
                                bOLibrary.UnLock();
                            }
                        }
                    }
                }
            }

            Trace.TraceInformation("Ende {0}", MethodBase.GetCurrentMethod().ToString());
            return ret;
        }

        /// <summary>
        /// Aufruf der Methode "Reorganize()" für das Recht.
        /// </summary>
        /// <param name="vdbVvwRecht">Vebis Recht</param>
        /// <returns>Status der Operation.</returns>
        public int ReorganisiereRecht(IVdbVvwRecht vdbVvwRecht)
        {
            // Starts as -1 like SaveRecht. Any value from Reorganize replaces it.
            int ret = -1;
            lock (_lockObject)
            {
                // Like Store, Reorganize runs under the lock without acquiring a context.
                ret = vdbVvwRecht.Reorganize();
            }
            // As in SaveRecht, only the end is traced, and only when Reorganize does not throw.
            Trace.TraceInformation("Ende {0}", MethodBase.GetCurrentMethod().ToString());
            return ret;
        }

        /// <summary>
        /// Aufruf der Methode "GetSystemMessages()" für das Recht.
        /// </summary>
        /// <returns>Meldungen des Vorgangs.</returns>
        public IList<string> GetSystemMessages()
        {
            // This stays null when no context or no message object is available. Callers must
            // handle null as well as an empty list.
            IList<string> messages = null;
            // Holding the lock here keeps a running AddNewVdbVvwRechte batch from adding messages
            // while the list is being read.
            lock (_lockObject)
            {
                using (IBOLibrary bOLibrary = ResourceConnection.ConnectToLibrary(ResourceConnection.DetectConnectionType(), "", ""))
                {
                    if (_context == null)
                    {
                        _context = bOLibrary.Lock();
                    }
                    else
                    {
                        _context = bOLibrary.ReLock(_context);
                    }

                    if (_context != null)
                    {
                        try
                        {
                            // These are the messages collected by AddNewVdbVvwRechte and any other
                            // library operations on the same connection.
                            ISystemMessages systemMessages = bOLibrary.GetSystemMessages();
                            // If the library has no message object, the result stays null rather
                            // than becoming an empty list.
                            if (systemMessages != null)
                            {
                                // The returned list is whatever the message object provides.
                                // Nothing here clears it, so messages from earlier batches may
                                // still be included.
                                messages = systemMessages.GetMessageList(); 
                            }
                        }
                        finally
                        {
                            bOLibrary.UnLock();
                        }
                    }
                }
            }
            // Written even when no context was obtained and the result is null.
            Trace.TraceInformation("Ende {0}", MethodBase.GetCurrentMethod().ToString());
            return messages;
        }
    }
}
