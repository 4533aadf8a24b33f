/*
 * Finds which member of one Mandant's household has a given tax identification number, and exposes
 * that person's contact data, role and family name. The constructor does all the work under a lock
 * shared by every instance. It connects to the library and locks a context, then checks the
 * Mandant contact, the spouse contact and each child in that order, stopping at the first match.
 * Rolle is "Stpfl", "Ehegatte" or "Kind" on a match and stays null otherwise. Dispose re-locks the
 * stored context and disposes it.
 */
using Dorrinex.Configuration;
using WeldeVia.Definitions;
using static WeldeVia.Definitions.Enums;
using System;
using System.Collections.Generic;

namespace Common.Business.Global.Elster.VastBRM
{
    /// <summary>
    /// Klasse, die die Personendaten eines Mandant ermittelt,
    /// die für die Antragsstellung im VastBRM erforderlich sind.
    /// </summary>
    public class PersonDataProvider : IDisposable
    {
        /// <summary>
        /// Context returned by Lock in the constructor; kept so that Dispose can re-lock and
        /// release it later.
        /// </summary>
        private IContext _context;
        private IMandantenDaten _mandantenDaten;
        private IKontakt _kontakt;
        private IKontaktPerson _kontaktPerson;
        private List<IKind> _kontaktKinder;
        /// <summary>
        /// Static, so constructions on all instances and threads run one after another.
        /// </summary>
        private static object _lockObject = new object();

        public IMandantenDaten MandantenDaten
        {
            get { return _mandantenDaten; }
        }

        public IKontakt Kontakt
        {
            get { return _kontakt; }
        }

        public IKontaktPerson KontaktPerson
        {
            get { return _kontaktPerson; }
        }

        /// <summary>
        /// Null when no household member carries the requested tax identification number.
        /// </summary>
        public string Rolle { get; private set; }

        /// <summary>
        /// First set from the Mandant person, then replaced by the spouse's name when that is
        /// non-empty; stays null when neither contact is a person.
        /// </summary>
        public string Familienname { get; private set; }

        /// <summary>
        /// Konstruktor der Klasse
        /// </summary>
        /// <param name="mandantNr"></param>
        /// <param name="steuerId"></param>
        /// <param name="isKanzlei"></param>
        public PersonDataProvider(uint mandantNr, string steuerId, bool isKanzlei)
        {
            lock (_lockObject)
            {
                using (var boLibrary = ResourceConnection.ConnectToLibrary(ResourceConnection.DetectConnectionType(), "", ""))
                {
                    // In a newly constructed instance _context is still null, so the constructor
                    // always takes the Lock branch.
                    if (_context == null)
                    {
                        _context = boLibrary.Lock();
                    }
                    else
                    {
                        _context = boLibrary.ReLock(_context);
                    }

                    // Without a context nothing is looked up and all properties stay null.
                    if (_context != null)
                    {
                        try
                        {
                            using (var mandant = boLibrary.GetMandant(mandantNr, isKanzlei))
                            {
                                // A missing Mandant leaves _mandantenDaten null and skips the
                                // whole search.
                                _mandantenDaten = mandant?.GetMandantenInterface();
                                if (_mandantenDaten != null)
                                {
                                    _kontakt = _mandantenDaten.GetKontaktInterface(KontaktType.Mandant);
                                    if (_kontakt != null)
                                    {
                                        if (_kontakt.IsPerson)
                                        {
                                            _kontaktPerson = _kontakt.PersonDaten;
                                            Familienname = _kontaktPerson.Name;
                                            // Plain string equality, so the tax numbers must match
                                            // exactly, and a null steuerId matches only a null tax
                                            // number.
                                            if (steuerId == _kontaktPerson.SteuerIdentnummer)
                                            {
                                                // Returning here leaves _kontakt and _kontaktPerson
                                                // undisposed so the properties can hand them out;
                                                // the using block still disposes the Mandant and the
                                                // finally block still unlocks.
                                                Rolle = "Stpfl";
                                                // Mandant ist gefunden, also verlassen
                                                return;
                                            }
                                            else
                                            {
                                                // No match: the person and then the contact are
                                                // released before the fields are reused for the
                                                // spouse.
                                                _kontaktPerson.Dispose();
                                            }
                                        }
                                        _kontakt.Dispose();
                                    }

                                    _kontakt = _mandantenDaten.GetKontaktInterface(KontaktType.Ehefrau);
                                    if (_kontakt != null)
                                    {
                                        if (_kontakt.IsPerson)
                                        {
                                            _kontaktPerson = _kontakt.PersonDaten;
                                            // An empty spouse name keeps the Mandant's name, so a
                                            // match on a spouse without her own name reports the
                                            // Mandant's family name.
                                            if (!string.IsNullOrEmpty(_kontaktPerson.Name))
                                            {
                                                Familienname = _kontaktPerson.Name;
                                            }
                                            if (steuerId == _kontaktPerson.SteuerIdentnummer)
                                            {
                                                Rolle = "Ehegatte";
                                                // Mandant ist gefunden, also verlassen
                                                return;
                                            }
                                            else
                                            {
                                                _kontaktPerson.Dispose();
                                            }
                                        }
                                        _kontakt.Dispose();

                                    }
                                    
                                    // Children are checked only when neither Mandant nor spouse
                                    // matched; a child match leaves Familienname as set above.
                                    _kontaktKinder = _mandantenDaten.GetKinder();
                                    if (_kontaktKinder != null)
                                    {
                                        foreach(var kind in _kontaktKinder)
                                        {
                                            _kontakt = kind.Kontakt;
                                            _kontaktPerson = _kontakt.PersonDaten;
                                            if (steuerId == _kontaktPerson.SteuerIdentnummer)
                                            {
                                                Rolle = "Kind";
                                                // Mandant ist gefunden, also verlassen
                                                return;
                                            }
                                            else
                                            {
                                                _kontaktPerson.Dispose();
                                            }
                                            _kontakt.Dispose();
                                        }
                                    }
                                    // Reached only when nobody matched; on a match the Mandanten
                                    // data stays referenced through MandantenDaten.
                                    _mandantenDaten.Dispose();
                                }
                            }
                        }
                        finally
                        {
                            // Runs on every path, including the early returns on a match.
                            boLibrary.UnLock();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-locks with the stored context before disposing it; does nothing when the constructor
        /// never obtained a context.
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
    }
}
