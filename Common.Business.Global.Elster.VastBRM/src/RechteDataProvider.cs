/*
 * Creates, reads and maintains VastRecht records, one for each household member who may be
 * included in a Vast application. Every method that works with the library takes the static lock
 * shared by all instances and connects. It locks the instance's context on first use or re-locks
 * it on later calls, does its work and unlocks in a finally block. AddNewVastRechte goes through
 * each Mandant's own contact, the spouse and, when a local setting enables it, the children. Each
 * person with a tax identification number and a plausible birth date becomes a new record, and a
 * message line is written for persons who are left out. GetSystemMessages reads those lines back;
 * SaveRecht, DeleteRecht and ReorganisiereRecht act on single records, and Dispose re-locks the
 * kept context and disposes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dorrinex.Configuration;
using WeldeVia.Definitions;
using static WeldeVia.Definitions.Enums;

namespace Common.Business.Global.Elster.VastBRM
{
    /// <summary>
    /// Klasse, die die Gruppe der Antragsteller ermittelt,
    /// die für den Antrag im VastBRM aufgenommen werden.
    /// Dies gilt für den Vastantrag einer einzelnen Steuernummer,
    /// wenn beispielsweise eine Person mehrere Steuernummern besitzt.
    /// </summary>
    public class RechteDataProvider : IRechteDataProvider, IDisposable
    {
        /// <summary>
        /// Obtained by the first method that needs it, then reused through ReLock by later calls
        /// and by Dispose.
        /// </summary>
        private IContext _context;
        /// <summary>
        /// Static, so calls on all instances and threads are serialized, not only calls on the same
        /// provider.
        /// </summary>
        private static object _lockObject = new object();

        /// <summary>
        /// Does nothing if no method ever obtained a context.
        /// </summary>
        public void Dispose()
        {
            if (_context != null)
            {
                using (var boLibrary = ResourceConnection.ConnectToLibrary(ResourceConnection.DetectConnectionType(), "", ""))
                {
                    _context = boLibrary.ReLock(_context);
                    _context.Dispose();
                }
            }
        }

        /// <summary>
        /// Passes the variables unchanged to the container and returns its list; returns null when
        /// no context could be obtained.
        /// </summary>
        public IList<IVastRecht> LoadVastRechte(Dictionary<string, string> variablen)
        {
            Static.Trace.TraceInformation("Start {0}", MethodBase.GetCurrentMethod().ToString());

            IList<IVastRecht> result = null;
            lock (_lockObject)
            {
                using (var boLibrary = ResourceConnection.ConnectToLibrary(ResourceConnection.DetectConnectionType(), "", ""))
                {
                    // The first call on this instance locks a fresh context; later calls re-lock
                    // the one kept from before.
                    if (_context == null)
                    {
                        _context = boLibrary.Lock();
                    }
                    else
                    {
                        _context = boLibrary.ReLock(_context);
                    }

                    if (_context != null)
                    {
                        try
                        {
                            // The container is disposed after the call, while the records it
                            // returned are handed to the caller.
                            using (var vastRechtContainer = boLibrary.GetGlobalDataFactory().GetVastRechtContainer())
                            {
                                result = vastRechtContainer.GetVastRechte(variablen);
                            }
                        }
                        finally
                        {
                            // Runs also when the container call throws, so the library is unlocked
                            // on every path.
                            boLibrary.UnLock();
                        }
                    }
                }
            }

            Static.Trace.TraceInformation("Ende {0}", MethodBase.GetCurrentMethod().ToString());

            return result;
        }

        /// <summary>
        /// Creates one empty record through the container, without filling or storing it; returns
        /// null when no context could be obtained.
        /// </summary>
        public IVastRecht AddNewRecht()
        {
            IVastRecht result = null;
            lock (_lockObject)
            {
                using (var boLibrary = ResourceConnection.ConnectToLibrary(ResourceConnection.DetectConnectionType(), "", ""))
                {
                    if (_context == null)
                    {
                        _context = boLibrary.Lock();
                    }
                    else
                    {
                        _context = boLibrary.ReLock(_context);
                    }

                    if (_context != null)
                    {
                        try
                        {
                            using (var vastRechtContainer = boLibrary.GetGlobalDataFactory().GetVastRechtContainer())
                            {
                                result = vastRechtContainer.AddNewVastRecht();
                            }
                        }
                        finally
                        {
                            boLibrary.UnLock();
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Erstellt für eine Liste von Mandanten- oder Kanzleinummern und einer Ignore-Liste
        /// die VastRecht-Datensätze und speichert sie in einer temporären Tabelle
        /// </summary>
        /// <param name="mandantenListe"></param>
        /// <param name="ignoreList"></param>
        /// <returns></returns>
        public IList<IVastRecht> AddNewVastRechte(IEnumerable<MandantOrKanzlei> mandantenListe, IEnumerable<IVastRecht> ignoreList)
        {
            // Each Mandant becomes a person entry with an empty tax number, which makes the
            // overload accept every household member of that Mandant. The Select is lazy and is
            // only enumerated inside the overload, under the lock.
            var personenListe = mandantenListe.Select(m => new PersonDataViewModel(m.MandantNr, "", "", null, 0));
            // The IsKanzlei flag of the first entry applies to the whole list. An empty list yields
            // an empty result.
            if (!mandantenListe.Any())
                return new List<IVastRecht>();
            return AddNewVastRechte(personenListe, ignoreList, mandantenListe.FirstOrDefault().IsKanzlei);
        }

        /// <summary>
        /// Erstellt für eine Liste von Personen und einer Ignore-Liste
        /// die VastRecht-Datensätze und speichert sie in einer temporären Tabelle
        /// </summary>
        public IList<IVastRecht> AddNewVastRechte(IEnumerable<PersonDataViewModel> personenListe, IEnumerable<IVastRecht> ignoreList, bool isKanzlei)
        {
            // Starts as an empty list rather than null, so a failed context lock returns an empty
            // result.
            IList<IVastRecht> result = new List<IVastRecht>();
            lock (_lockObject)
            {
                using (var boLibrary = ResourceConnection.ConnectToLibrary(ResourceConnection.DetectConnectionType(), "", ""))
                {
                    if (_context == null)
                    {
                        _context = boLibrary.Lock();
                    }
                    else
                    {
                        _context = boLibrary.ReLock(_context);
                    }

                    if (_context != null)
                    {
                        try
                        {
                            // Messages for left-out persons are written to this object; callers
                            // read them back through GetSystemMessages.
                            ISystemMessages systemMessages = boLibrary.GetSystemMessages();
                            // Declared outside the loop, so it keeps the last Mandant person's
                            // name. If the current Mandant contact is not a person, a spouse or
                            // child without a name is reported under the previous Mandant's family
                            // name, or under an empty name for the first entry.
                            string familiname = string.Empty;
                            using (var vastRechtContainer = boLibrary.GetGlobalDataFactory().GetVastRechtContainer())
                            {
                                foreach (var person in personenListe)
                                {
                                    // The single isKanzlei flag applies to every entry in the
                                    // list.
                                    using (var mandant = boLibrary.GetMandant(person.MandantNr, isKanzlei))
                                    {
                                        var mandantenDaten = mandant.GetMandantenInterface();
                                        using (var kontakt = mandantenDaten.GetKontaktInterface(KontaktType.Mandant))
                                        {
                                            if (kontakt != null && kontakt.IsPerson)
                                            {
                                                using (var stpflPerson = kontakt.PersonDaten)
                                                {
                                                    familiname = stpflPerson.Name;
                                                    // An empty tax number in the entry means this
                                                    // Mandant is taken; a non-empty one selects only the
                                                    // household member with exactly that number. For
                                                    // example, an entry with tax number X and a Mandant
                                                    // whose own number is Y skips the Mandant, but the
                                                    // spouse or a child may still match.
                                                    if (string.IsNullOrEmpty(person.SteuerIdentnummer) || stpflPerson.SteuerIdentnummer == person.SteuerIdentnummer)
                                                    {
                                                        // A tax number already in the ignore list gets
                                                        // neither a record nor a message; a null list
                                                        // ignores nobody.
                                                        if (ignoreList == null ||
                                                            !ignoreList.Any(x => x.SteuerId == stpflPerson.SteuerIdentnummer))
                                                        {
                                                            // An empty tax number only produces a message, and
                                                            // no record is created.
                                                            if (stpflPerson.SteuerIdentnummer.Length == 0)
                                                            {
                                                                systemMessages.AddLine("Der Steuerpflichtige " + stpflPerson.Name + ", " + stpflPerson.Vorname +
                                                                    " der Mandantennummer " + person.MandantNr + " hat keine Steueridentnummer. Es wurde kein Antrag erstellt.");
                                                            }
                                                            else if (stpflPerson.Geburtstag == null ||
                                                                stpflPerson.Geburtstag.Value.Year < 1900)
                                                            {
                                                                // A missing birth date or one before 1900 counts as
                                                                // no birth date; for example, DateTime.MinValue has
                                                                // year 1 and lands here.
                                                                systemMessages.AddLine("Der Steuerpflichtige " + stpflPerson.Name + ", " + stpflPerson.Vorname +
                                                                    " der Mandantennummer " + person.MandantNr + " hat kein Geburtsdatum. Es wurde kein Antrag erstellt.");
                                                            }
                                                            else
                                                            {
                                                                // The container creates the record, which is filled
                                                                // below and collected in the result.
                                                                var vastRechtStpfl = vastRechtContainer.AddNewVastRecht();
                                                                vastRechtStpfl.SteuerId = stpflPerson.SteuerIdentnummer;
                                                                vastRechtStpfl.MandantNr = person.MandantNr;
                                                                vastRechtStpfl.IsKanzlei = isKanzlei;
                                                                // The title goes in front of the surname, e.g. Titel
                                                                // "Dr." and Name "B" give "Dr. B"; without a title
                                                                // the name stands alone.
                                                                vastRechtStpfl.Name = (!string.IsNullOrEmpty(stpflPerson.Titel) ? stpflPerson.Titel + " " + stpflPerson.Name : stpflPerson.Name);
                                                                vastRechtStpfl.Vorname = stpflPerson.Vorname;
                                                                if (stpflPerson.Geburtstag != null)
                                                                {
                                                                    vastRechtStpfl.Geburtstag = stpflPerson.Geburtstag.Value;
                                                                }
                                                                // Key made of Mandant number, title-prefixed name
                                                                // and first name; e.g. 12, "Dr. B" and "A" give "12
                                                                // Dr. B, A".
                                                                vastRechtStpfl.Ordnungsbegriff = vastRechtStpfl.MandantNr + " " + vastRechtStpfl.Name + ", " + vastRechtStpfl.Vorname;

                                                                result.Add(vastRechtStpfl);
                                                            }
                                                        }
                                                    }
                                                }

                                            }
                                        }

                                        // The spouse is checked for every entry, also when the
                                        // Mandant has already become a record.
                                        using (var kontakt = mandantenDaten.GetKontaktInterface(KontaktType.Ehefrau))
                                        {
                                            if (kontakt != null && kontakt.IsPerson)
                                            {
                                                using (var ehefrauPerson = kontakt.PersonDaten)
                                                {
                                                    // Same selection rule as for the Mandant: an empty
                                                    // tax number in the entry takes the spouse,
                                                    // otherwise only an exact match is taken.
                                                    if (string.IsNullOrEmpty(person.SteuerIdentnummer) || ehefrauPerson.SteuerIdentnummer == person.SteuerIdentnummer)
                                                    {
                                                        if (ignoreList == null || 
                                                            !ignoreList.Any(x => x.SteuerId == ehefrauPerson.SteuerIdentnummer))
                                                        {
                                                            // A blank first name ends the spouse check without a
                                                            // record or a message.
                                                            if (string.IsNullOrWhiteSpace(ehefrauPerson.Vorname))
                                                            {
                                                                // Offenbar hat der Mandant keinen Ehepartner erfasst
                                                                // deshalb wird die Kontaktkarte nicht als Ehefrau sondern als Partner angesehen
                                                            }
                                                            else if (ehefrauPerson.SteuerIdentnummer.Length == 0)
                                                            {
                                                                // Uses the spouse's own name when it is set,
                                                                // otherwise the family name read from the Mandant
                                                                // above.
                                                                systemMessages.AddLine("Die Ehefrau " + (string.IsNullOrEmpty(ehefrauPerson.Name) ? familiname : ehefrauPerson.Name) +
                                                                    ", " + ehefrauPerson.Vorname + " der Mandantennummer " + person.MandantNr + " hat keine Steueridentnummer. Es wurde kein Antrag erstellt.");
                                                            }
                                                            else if (ehefrauPerson.Geburtstag == null ||
                                                                ehefrauPerson.Geburtstag.Value.Year < 1900)
                                                            {
                                                                systemMessages.AddLine("Die Ehefrau " + (string.IsNullOrEmpty(ehefrauPerson.Name) ? familiname : ehefrauPerson.Name) + 
                                                                    ", " + ehefrauPerson.Vorname + " der Mandantennummer " + person.MandantNr + " hat kein Geburtdatum. Es wurde kein Antrag erstellt.");
                                                            }
                                                            else
                                                            {
                                                                // Filled the same way as the Mandant record,
                                                                // including the title prefix and the key.
                                                                var vastRechtEhefrau = vastRechtContainer.AddNewVastRecht();
                                                                vastRechtEhefrau.SteuerId = ehefrauPerson.SteuerIdentnummer;
                                                                vastRechtEhefrau.MandantNr = person.MandantNr;
                                                                vastRechtEhefrau.IsKanzlei = isKanzlei;
                                                                vastRechtEhefrau.Name = (!string.IsNullOrEmpty(ehefrauPerson.Titel) ? ehefrauPerson.Titel + " " + ehefrauPerson.Name : ehefrauPerson.Name);
                                                                vastRechtEhefrau.Vorname = ehefrauPerson.Vorname;
                                                                if (ehefrauPerson.Geburtstag != null)
                                                                {
                                                                    vastRechtEhefrau.Geburtstag = ehefrauPerson.Geburtstag.Value;
                                                                }
                                                                vastRechtEhefrau.Ordnungsbegriff = vastRechtEhefrau.MandantNr + " " + vastRechtEhefrau.Name + ", " + vastRechtEhefrau.Vorname;

                                                                result.Add(vastRechtEhefrau);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // Children are processed only when the value
                                        // VastBRMChildren in section "Early Access" of the local
                                        // todebug.ini is non-zero; with the default of 0, no child
                                        // records are created.
                                        if (IniAccess.GetLokalenWert("Early Access", "VastBRMChildren", 0, "todebug.ini") != 0)
                                        {
                                            foreach (var mandantenKind in mandantenDaten.GetKinder())
                                            {
                                                // Each child's contact and person data are disposed
                                                // at the end of its iteration, also when continue
                                                // leaves it early.
                                                using (var kontakt = mandantenKind.Kontakt)
                                                {
                                                    using (var kindPerson = kontakt.PersonDaten)
                                                    {
                                                        if (string.IsNullOrEmpty(person.SteuerIdentnummer) || kindPerson.SteuerIdentnummer == person.SteuerIdentnummer)
                                                        {
                                                            // Children without a tax number or birth date, or
                                                            // with DateTime.MinValue as birth date, are skipped
                                                            // without a message, unlike the Mandant and the
                                                            // spouse.
                                                            if (string.IsNullOrEmpty(kindPerson.SteuerIdentnummer) ||
                                                                kindPerson.Geburtstag == null ||
                                                                kindPerson.Geburtstag.Value == DateTime.MinValue)
                                                            {
                                                                continue;
                                                            }

                                                            // Same ignore rule as for the Mandant and the
                                                            // spouse, so a null list ignores nobody.
                                                            if (ignoreList != null &&
                                                                ignoreList.Any(x => x.SteuerId == kindPerson.SteuerIdentnummer))
                                                            {
                                                                continue;
                                                            }

                                                            if (kindPerson.SteuerIdentnummer.Length == 0)
                                                            {
                                                                systemMessages.AddLine("Das Kind " + (string.IsNullOrEmpty(kindPerson.Name) ? familiname : kindPerson.Name) +
                                                                    ", " + kindPerson.Vorname + " der Mandantennummer " + person.MandantNr + " hat keine Steueridentnummer. Es wurde kein Antrag erstellt.");
                                                                continue;
                                                            }

                                                            // Reached for birth dates after DateTime.MinValue
                                                            // but before 1900, e.g. a year of 1850, which
                                                            // produce a message and no record.
                                                            if (kindPerson.Geburtstag == null ||
                                                                kindPerson.Geburtstag.Value.Year < 1900)
                                                            {
                                                                systemMessages.AddLine("Das Kind " + (string.IsNullOrEmpty(kindPerson.Name) ? familiname : kindPerson.Name) +
                                                                    ", " + kindPerson.Vorname + " der Mandantennummer " + person.MandantNr + " hat kein Geburtdatum. Es wurde kein Antrag erstellt.");
                                                                continue;
                                                            }

                                                            // Created and filled the same way as the Mandant and
                                                            // spouse records.
                                                            var vastRechtKind = vastRechtContainer.AddNewVastRecht();
                                                            vastRechtKind.SteuerId = kindPerson.SteuerIdentnummer;
                                                            vastRechtKind.MandantNr = person.MandantNr;
                                                            vastRechtKind.IsKanzlei = isKanzlei;
                                                            vastRechtKind.Name = (!string.IsNullOrEmpty(kindPerson.Titel) ? kindPerson.Titel + " " + kindPerson.Name : kindPerson.Name);
                                                            vastRechtKind.Vorname = kindPerson.Vorname;
                                                            if (kindPerson.Geburtstag != null)
                                                            {
                                                                vastRechtKind.Geburtstag = kindPerson.Geburtstag.Value;
                                                            }
                                                            vastRechtKind.Ordnungsbegriff = vastRechtKind.MandantNr + " " + vastRechtKind.Name + ", " + vastRechtKind.Vorname;

                                                            result.Add(vastRechtKind);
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
                            // Unlocks on every path, including exceptions from the library or from
                            // the ini access.
                            boLibrary.UnLock();
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Stores the record under the shared lock and returns the value from Store; no library
        /// connection or context lock is taken here.
        /// </summary>
        public int SaveRecht(IVastRecht vastRecht)
        {
            int result = -1;
            lock (_lockObject)
            {
                result = vastRecht.Store();
            }

            Static.Trace.TraceInformation("Ende {0}", MethodBase.GetCurrentMethod().ToString());

            return result;
        }

        /// <summary>
        /// Deletes the record. Only a result of 0 leads to disposing the record inside a locked
        /// context; any other value is returned with the record left undisposed.
        /// </summary>
        public int DeleteRecht(IVastRecht vastRecht)
        {
            int result = -1;
            lock (_lockObject)
            {
                result = vastRecht.Delete();
                if (result == 0)
                {
                    using (var boLibrary = ResourceConnection.ConnectToLibrary(ResourceConnection.DetectConnectionType(), "", ""))
                    {
                        if (_context == null)
                        {
                            _context = boLibrary.Lock();
                        }
                        else
                        {
                            _context = boLibrary.ReLock(_context);
                        }

                        if (_context != null)
                        {
                            try
                            {
                                // The record is disposed while the context is locked and cannot be
                                // used by the caller afterwards.
                                vastRecht.Dispose();
                            }
                            finally
                            {
                                boLibrary.UnLock();
                            }
                        }
                    }
                }
            }

            Static.Trace.TraceInformation("Ende {0}", MethodBase.GetCurrentMethod().ToString());

            return result;
        }

        /// <summary>
        /// Runs Reorganize on the record under the shared lock and returns its result unchanged,
        /// without connecting to the library.
        /// </summary>
        public int ReorganisiereRecht(IVastRecht vastRecht)
        {
            int result = -1;
            lock (_lockObject)
            {
                result = vastRecht.Reorganize();
            }

            Static.Trace.TraceInformation("Ende {0}", MethodBase.GetCurrentMethod().ToString());

            return result;
        }

        /// <summary>
        /// Returns the message list, e.g. the lines AddNewVastRechte wrote for left-out persons;
        /// null when no context or no message object is available.
        /// </summary>
        public IList<string> GetSystemMessages()
        {
            IList<string> result = null;
            lock (_lockObject)
            {
                using (var boLibrary = ResourceConnection.ConnectToLibrary(ResourceConnection.DetectConnectionType(), "", ""))
                {
                    if (_context == null)
                    {
                        _context = boLibrary.Lock();
                    }
                    else
                    {
                        _context = boLibrary.ReLock(_context);
                    }

                    if (_context != null)
                    {
                        try
                        {
                            var systemMessages = boLibrary.GetSystemMessages();
                            if (systemMessages != null)
                            {
                                result = systemMessages.GetMessageList();
                            }
                        }
                        finally
                        {
                            boLibrary.UnLock();
                        }
                    }
                }
            }

            Static.Trace.TraceInformation("Ende {0}", MethodBase.GetCurrentMethod().ToString());

            return result;
        }
    }
}
