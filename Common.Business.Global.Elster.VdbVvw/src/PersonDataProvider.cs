/*
 * Finds which contact of a Mandant carries a given tax ID and records that contact's Rolle and
 * name. The constructor connects to the library under a static lock and takes a context. It then
 * checks the Mandant's contacts in a fixed order: main contact, spouse, children, firm. It stops
 * at the first person whose SteuerIdentnummer equals steuerId. Dispose reconnects, relocks the
 * stored context and disposes it.
 */
using System;
using System.Collections.Generic;
using WeldeVia.Definitions;
using static WeldeVia.Definitions.Enums;

namespace Common.Business.Global.Elster.VdbVvw;
public class PersonDataProvider : IDisposable
{
    /// <summary>
    /// Static, so every instance shares it and constructors run one at a time across threads.
    /// </summary>
    private static object _lockObject = new();

    private IContext? _context;
    private IMandantenDaten? _mandantenDaten;
    private IKontakt? _kontakt;
    private List<IKind>? _kontaktKinder;
    private IKontaktPerson? _kontaktPerson;
    private IKontaktFirma? _kontaktFirma;

    public IMandantenDaten? MandantenDaten => _mandantenDaten;
    public IKontakt? Kontakt => _kontakt;
    public IKontaktPerson? KontaktPerson => _kontaktPerson;
    public IKontaktFirma? KontaktFirma => _kontaktFirma;

    public string? Rolle { get; private set; }

    public string? Familienname { get; private set; }

    public string? Firmenname { get; private set; }


    public PersonDataProvider(uint mandantNr, string steuerId, bool isKanzlei)
    {
        lock (_lockObject)
        {
            using var library = ResourceConnection.ConnectToLibrary(ResourceConnection.DetectConnectionType(), "", "");
            if (_context == null)
            {
                _context = library.Lock();
            }
            else
            {
                _context = library.ReLock(_context);
            }

            if (_context != null)
            {


                // The finally block runs UnLock on every exit from the try, including the early
                // returns after a match.
                try
                {
                    using var mandant = library.GetMandant(mandantNr, isKanzlei);

                    _mandantenDaten = mandant.GetMandantenInterface();

                    // Familienname is taken from the main person even when the IDs differ, so it
                    // can survive as the result of a later match.
                    _kontakt = _mandantenDaten.GetKontaktInterface(KontaktType.Hauptkontakt);
                    if (_kontakt != null)
                    {
                        if (_kontakt.IsPerson)
                        {
                            _kontaktPerson = _kontakt.PersonDaten;

                            Familienname = _kontaktPerson.Name;

                            if (steuerId == _kontaktPerson.SteuerIdentnummer)
                            {
                                // Example: a Pers Mandant with Rechtsform Kg gets
                                // "StpflmitEinzelU". Any other type or form whose main person
                                // matches gets "Stpfl".
                                if (_mandantenDaten.MandantTyp == MandantenType.Pers)
                                {
                                    if (_mandantenDaten.Rechtsform == Rechtsform.Kg
                                        || _mandantenDaten.Rechtsform == Rechtsform.Kg_co_KG
                                        || _mandantenDaten.Rechtsform == Rechtsform.KG_mit_OHG_als_Komplementaer
                                        || _mandantenDaten.Rechtsform == Rechtsform.KG_mit_GbR_als_Komplementaer
                                        || _mandantenDaten.Rechtsform == Rechtsform.KG_Zugewinngemeinschaft
                                        || _mandantenDaten.Rechtsform == Rechtsform.KG_Guetergemeinschaft
                                        || _mandantenDaten.Rechtsform == Rechtsform.Oeffentliche_Gesellschaft_oG
                                        || _mandantenDaten.Rechtsform == Rechtsform.GmbH_und_Co_KG
                                        || _mandantenDaten.Rechtsform == Rechtsform.Einzelunternehmen)
                                    {
                                        Rolle = "StpflmitEinzelU";

                                        // Each early return skips the Dispose calls below, so the
                                        // matched contact objects stay reachable through the
                                        // Kontakt and KontaktPerson properties.
                                        return;
                                    }
                                }
                                Rolle = "Stpfl";

                                return;
                            }
                            else
                            {
                                _kontaktPerson.Dispose();
                            }
                        }
                        _kontakt.Dispose();
                    }

                    _kontakt = _mandantenDaten.GetKontaktInterface(KontaktType.Ehepartner);
                    if (_kontakt != null)
                    {
                        if (_kontakt.IsPerson)
                        {
                            _kontaktPerson = _kontakt.PersonDaten;

                            // An empty spouse name keeps the main contact's Familienname.
                            if (!String.IsNullOrEmpty(_kontaktPerson.Name))
                            {
                                Familienname = _kontaktPerson.Name;
                            }

                            if (steuerId == _kontaktPerson.SteuerIdentnummer)
                            {
                                Rolle = "Ehegatte";

                                return;
                            }
                            else
                            {
                                _kontaktPerson.Dispose();
                            }
                        }

                        _kontakt.Dispose();
                    }

                    _kontaktKinder = _mandantenDaten.GetKinder();
                    if (_kontaktKinder != null)
                    {
                        // Children are checked in list order, and the first one whose tax ID
                        // matches gets "Kind".
                        foreach (var kontaktKind in _kontaktKinder)
                        {
                            _kontakt = kontaktKind.Kontakt;
                            _kontaktPerson = _kontakt.PersonDaten;

                            if (steuerId == _kontaktPerson.SteuerIdentnummer)
                            {
                                Rolle = "Kind";

                                return;
                            }
                            _kontaktPerson.Dispose();
                            _kontakt.Dispose();
                        }
                    }

                    // This step sets Rolle to "Firma" whenever the firm contact IsFirma, without
                    // comparing any tax ID. If no firm contact exists either, Rolle stays null.
                    _kontakt = _mandantenDaten.GetKontaktInterface(KontaktType.Firma);
                    if (_kontakt != null)
                    {
                        if (_kontakt.IsFirma)
                        {
                            _kontaktFirma = _kontakt.FirmenDaten;

                            Firmenname = _kontaktFirma.Bezeichnung;

                            Rolle = "Firma";

                            _kontaktFirma.Dispose();
                        }

                        _kontakt.Dispose();
                    }

                    // Reached only when no person matched, because every match returns first.
                    _mandantenDaten.Dispose();
                }
                finally
                {
                    library.UnLock();
                }
            }
        }
    }

    /// <summary>
    /// Does nothing when the constructor got no context. Otherwise it must relock the context on a
    /// new connection before disposing it.
    /// </summary>
    public void Dispose()
    {
        if (_context != null)
        {
            using var library = ResourceConnection.ConnectToLibrary(ResourceConnection.DetectConnectionType(), "", "");
            _context = library.ReLock(_context);

            _context.Dispose();
        }
    }
}
