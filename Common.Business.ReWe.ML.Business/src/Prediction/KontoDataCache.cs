/*
 * Maps identifiers to account numbers for one client. It reads the client's last fiscal year
 * through the business-object library: VAT ID, IBAN and tax number for debtor and creditor
 * accounts, and taxonomy ID for ledger accounts. Each lookup method returns 0 for blank input
 * before any loading happens. Otherwise it asks a getter for the right dictionary; on first use
 * the getter runs the matching Initialize method, and then the lookup is a single TryGetValue. The
 * init flags and dictionaries are the state shared between getters and Initialize methods. A group
 * whose client data cannot be read stays unloaded and is tried again on the next lookup.
 */
using System.Collections.Generic;
using Common.Business.Global.QueueWatcher;
using Common.Business.ReWe.ML.Business.Model;
using Common.Business.ReWe.ML.Business.Tools;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Fibu;

namespace Common.Business.ReWe.ML.Business.Prediction
{
    /// <summary>
    /// Per-client lazy caches mapping VAT ID, IBAN, tax number or taxonomy to account numbers; each
    /// group loads once, on the first lookup for its account type.
    /// </summary>
    internal class KontoDataCache
    {
        /// <summary>
        /// Used only inside the Initialize methods, which fetch the library again on every load.
        /// </summary>
        private readonly DBConnection _dbConnection;
        /// <summary>
        /// Client number and office flag used to open the client in each Initialize method; fixed
        /// for this instance's lifetime.
        /// </summary>
        private readonly MandantIdent _mandantIdent;
        /// <summary>
        /// Each flag turns true only after its group's last fiscal year was read; while false, the
        /// next getter call reloads that group.
        /// </summary>
        private bool _sachkontenInitialized;
        private bool _debitorenInitialized;
        private bool _kreditorenInitialized;

        /// <summary>
        /// Ledger taxonomy ID to account number, from the client's own ledger accounts.
        /// </summary>
        private readonly Dictionary<string, ulong> _sachkontenKtotaxDict = new();
        /// <summary>
        /// Filled together by InitializeDebitoren. Keys use the default ordinal, case-sensitive
        /// comparer and are not trimmed, so a lookup must match the stored text exactly.
        /// </summary>
        private readonly Dictionary<string, ulong> _debitorUstIdDict = new();
        private readonly Dictionary<string, ulong> _debitorIbanDict = new();
        private readonly Dictionary<string, ulong> _debitorSteuernummerDict = new();
        /// <summary>
        /// Creditor counterparts, filled together by InitializeKreditoren.
        /// </summary>
        private readonly Dictionary<string, ulong> _kreditorUstIdDict = new();
        private readonly Dictionary<string, ulong> _kreditorIbanDict = new();
        private readonly Dictionary<string, ulong> _kreditorSteuernummerDict = new();

        /// <summary>
        /// Nothing is read here; all loading waits for the first lookup of each group.
        /// </summary>
        internal KontoDataCache(DBConnection dbConnection, MandantIdent mandantIdent)
        {
            _dbConnection = dbConnection;
            _mandantIdent = mandantIdent;
        }

        /// <summary>
        /// Any type other than KreditorKonto falls through to the debtor dictionaries, loaded only
        /// for DebitorKonto; other types get whatever is loaded so far, possibly empty.
        /// </summary>
        private Dictionary<string, ulong> GetPersKontoUStIdDict(Buchungskonto.KontoTyp buchungskontoTyp)
        {
            // Initialize runs before the return, so the caller gets a filled dictionary. The
            // fields are readonly and cleared in place, so the same reference is returned before
            // and after any reload.
            if (buchungskontoTyp == Buchungskonto.KontoTyp.KreditorKonto && !_kreditorenInitialized)
                InitializeKreditoren();
            if (buchungskontoTyp == Buchungskonto.KontoTyp.DebitorKonto && !_debitorenInitialized)
                InitializeDebitoren();
            if (buchungskontoTyp == Buchungskonto.KontoTyp.KreditorKonto)
                return _kreditorUstIdDict;
            return _debitorUstIdDict;
        }

        /// <summary>
        /// Same dispatch as the VAT ID getter. It is called once per IBAN by
        /// GetPersKontoNrViaIbans, but only the first call can trigger a load.
        /// </summary>
        private Dictionary<string, ulong> GetPersKontoIbanDict(Buchungskonto.KontoTyp buchungskontoTyp)
        {
            if (buchungskontoTyp == Buchungskonto.KontoTyp.KreditorKonto && !_kreditorenInitialized)
                InitializeKreditoren();
            if (buchungskontoTyp == Buchungskonto.KontoTyp.DebitorKonto && !_debitorenInitialized)
                InitializeDebitoren();
            if (buchungskontoTyp == Buchungskonto.KontoTyp.KreditorKonto)
                return _kreditorIbanDict;
            return _debitorIbanDict;
        }

        /// <summary>
        /// Same dispatch as the VAT ID getter, for tax numbers.
        /// </summary>
        private Dictionary<string, ulong> GetPersKontoSteuernummerDict(Buchungskonto.KontoTyp buchungskontoTyp)
        {
            if (buchungskontoTyp == Buchungskonto.KontoTyp.KreditorKonto && !_kreditorenInitialized)
                InitializeKreditoren();
            if (buchungskontoTyp == Buchungskonto.KontoTyp.DebitorKonto && !_debitorenInitialized)
                InitializeDebitoren();
            if (buchungskontoTyp == Buchungskonto.KontoTyp.KreditorKonto)
                return _kreditorSteuernummerDict;
            return _debitorSteuernummerDict;
        }

        /// <summary>
        /// Loads on the first call and again on later calls while the last load could not read a
        /// fiscal year.
        /// </summary>
        private Dictionary<string, ulong> GetSachKontoKtoTaxDict()
        {
            if (!_sachkontenInitialized)
                InitializeSachkonten();
            return _sachkontenKtotaxDict;
        }

        private void InitializeSachkonten()
        {
            Static.TraceInformation("Initializing cache for Mandanten-Sachkonten - Start");
            _sachkontenKtotaxDict.Clear();
            // Stays false if the client data cannot be read, so the next lookup loads again
            // instead of caching an empty result.
            _sachkontenInitialized = false;
            // A missing library or client leaves the project null, so the scan is skipped and the
            // flag stays false.
            var boLibrary = _dbConnection.GetBOLibrary();
            var mandant = boLibrary?.GetMandant(_mandantIdent.MandantenNr, _mandantIdent.IsKanzleiMandant);
            var project = mandant?.GetProject(ProjektSachgebiet.Fibu, 0);
            if (project != null && !project.IsAbstract)
            {
                if (project is IFibuProject fibuProject)
                {
                    // Only the last fiscal year is read; accounts that exist only in earlier years
                    // are never cached.
                    var lwj = fibuProject.GetLastWJ();
                    if (lwj != null)
                    {
                        foreach (IKonto konto in lwj.GetSachkonten())
                        {
                            // An account without ledger data is skipped but still disposed below.
                            var sachKonto = konto.GetSachKonto();
                            // First account wins per taxonomy; later duplicates are dropped
                            // without a warning, unlike the personal-account duplicates below.
                            if (sachKonto != null && !string.IsNullOrWhiteSpace(sachKonto.KtoTaxonomyID) && !_sachkontenKtotaxDict.ContainsKey(sachKonto.KtoTaxonomyID))
                            {
                                _sachkontenKtotaxDict.Add(sachKonto.KtoTaxonomyID, konto.Nummer);
                            }
                            // Each account object is disposed right after reading, so none are
                            // kept past the loop.
                            konto.Dispose();
                        }

                        // Set even when no account had a taxonomy, so once a year was read, an
                        // empty result is cached and not reloaded.
                        _sachkontenInitialized = true;
                    }
                }
            }

            Static.TraceInformation("Initializing cache for Mandanten-Sachkonten - End");
        }

        private void InitializeDebitoren()
        {
            Static.TraceInformation("Initializing cache for Mandanten-Debitorkonten - Start");
            // Clearing first means a reload after an interrupted scan does not report its own
            // leftover entries as duplicates.
            _debitorUstIdDict.Clear();
            _debitorIbanDict.Clear();
            _debitorSteuernummerDict.Clear();
            _debitorenInitialized = false;
            var boLibrary = _dbConnection.GetBOLibrary();
            var mandant = boLibrary?.GetMandant(_mandantIdent.MandantenNr, _mandantIdent.IsKanzleiMandant);
            var project = mandant?.GetProject(ProjektSachgebiet.Fibu, 0);
            if (project != null && !project.IsAbstract)
            {
                if (project is IFibuProject fibuProject)
                {
                    var lwj = fibuProject.GetLastWJ();
                    if (lwj != null)
                    {
                        // One pass fills all three debtor dictionaries. Each account adds at most
                        // one VAT ID, any number of IBANs and at most one tax number.
                        foreach (IKonto konto in lwj.GetDebitorkonten())
                        {
                            if (!string.IsNullOrWhiteSpace(konto.UStId))
                            {
                                // On a duplicate VAT ID the first account stays mapped and the
                                // clash is only traced, so lookups stay deterministic.
                                if (_debitorUstIdDict.TryGetValue(konto.UStId, out ulong nr))
                                {
                                    Static.TraceWarning($"UStId {konto.UStId} ist sowohl an Konto {nr} als auch an Konto {konto.Nummer} hinterlegt.");
                                }
                                else
                                {
                                    _debitorUstIdDict.Add(konto.UStId, konto.Nummer);
                                }
                            }

                            // Without personal-account data, the account still contributes its VAT
                            // ID but no IBAN or tax number.
                            var persKonto = konto.GetPersKonto();
                            if (persKonto != null)
                            {
                                // Example: account 10001 holds IBANs A and B, and account 10002
                                // holds B. Then A and B both map to 10001, and B on 10002 only
                                // produces a warning.
                                foreach (var bankverbindung in persKonto.Bankverbindungen)
                                {
                                    if (!string.IsNullOrWhiteSpace(bankverbindung.IBAN))
                                    {
                                        if (_debitorIbanDict.TryGetValue(bankverbindung.IBAN, out ulong nr))
                                        {
                                            Static.TraceWarning($"IBAN {bankverbindung.IBAN} ist sowohl an Konto {nr} als auch an Konto {konto.Nummer}   hinterlegt.");
                                        }
                                        else
                                        {
                                            _debitorIbanDict.Add(bankverbindung.IBAN, konto.Nummer);
                                        }
                                    }
                                }

                                // Same first-wins rule as the VAT ID, applied to the tax number.
                                if (!string.IsNullOrWhiteSpace(persKonto.Steuernummer))
                                {
                                    if (_debitorSteuernummerDict.TryGetValue(persKonto.Steuernummer, out ulong nr))
                                    {
                                        Static.TraceWarning($"Steuernummer {persKonto.Steuernummer} ist sowohl an Konto {nr} als auch an Konto {konto.Nummer} hinterlegt.");
                                    }
                                    else
                                    {
                                        _debitorSteuernummerDict.Add(persKonto.Steuernummer, konto.Nummer);
                                    }
                                }
                            }

                            // Disposed after every read, including those through persKonto, is
                            // done.
                            konto.Dispose();
                        }

                        // Set only after the full scan; an exception mid-scan leaves the
                        // dictionaries partial but marked uninitialized, so they are rebuilt.
                        _debitorenInitialized = true;
                    }
                }
            }

            // The end trace is written whether or not the debtor group was loaded.
            Static.TraceInformation("Initializing cache for Mandanten-Debitorkonten - End");
        }

        private void InitializeKreditoren()
        {
            Static.TraceInformation("Initializing cache for Mandanten-Kreditorkonten - Start");
            // Mirrors InitializeDebitoren for creditor accounts, with the same clear, scan and
            // flag order.
            _kreditorUstIdDict.Clear();
            _kreditorIbanDict.Clear();
            _kreditorSteuernummerDict.Clear();
            _kreditorenInitialized = false;
            var boLibrary = _dbConnection.GetBOLibrary();
            var mandant = boLibrary?.GetMandant(_mandantIdent.MandantenNr, _mandantIdent.IsKanzleiMandant);
            var project = mandant?.GetProject(ProjektSachgebiet.Fibu, 0);
            // Same as the non-null and not-abstract check in the other Initialize methods.
            if (project is {IsAbstract: false})
            {
                if (project is IFibuProject fibuProject)
                {
                    var lwj = fibuProject.GetLastWJ();
                    if (lwj != null)
                    {
                        // One pass fills all three creditor dictionaries with the same first-wins
                        // and warning rules as for debtors.
                        foreach (IKonto konto in lwj.GetKreditorkonten())
                        {
                            if (!string.IsNullOrWhiteSpace(konto.UStId))
                            {
                                if (_kreditorUstIdDict.TryGetValue(konto.UStId, out ulong nr))
                                {
                                    Static.TraceWarning($"UStId {konto.UStId} ist sowohl an Konto {nr} als auch an Konto {konto.Nummer} hinterlegt.");
                                }
                                else
                                {
                                    _kreditorUstIdDict.Add(konto.UStId, konto.Nummer);
                                }
                            }

                            var persKonto = konto.GetPersKonto();
                            if (persKonto != null)
                            {
                                foreach (var bankverbindung in persKonto.Bankverbindungen)
                                {
                                    if (!string.IsNullOrWhiteSpace(bankverbindung.IBAN))
                                    {
                                        if (_kreditorIbanDict.TryGetValue(bankverbindung.IBAN, out ulong nr))
                                        {
                                            Static.TraceWarning($"IBAN {bankverbindung.IBAN} ist sowohl an Konto {nr} als auch an Konto {konto.Nummer} hinterlegt.");
                                        }
                                        else
                                        {
                                            _kreditorIbanDict.Add(bankverbindung.IBAN, konto.Nummer);
                                        }
                                    }
                                }

                                if (!string.IsNullOrWhiteSpace(persKonto.Steuernummer))
                                {
                                    if (_kreditorSteuernummerDict.TryGetValue(persKonto.Steuernummer, out ulong nr))
                                    {
                                        Static.TraceWarning($"Steuernummer {persKonto.Steuernummer} ist sowohl an Konto {nr} als auch an Konto {konto.Nummer} hinterlegt.");
                                    }
                                    else
                                    {
                                        _kreditorSteuernummerDict.Add(persKonto.Steuernummer, konto.Nummer);
                                    }
                                }
                            }

                            konto.Dispose();
                        }

                        // Set only after the full scan; an interrupted scan leaves the flag false
                        // and the group is rebuilt on the next lookup.
                        _kreditorenInitialized = true;
                    }
                }
            }

            Static.TraceInformation("Initializing cache for Mandanten-Kreditorkonten - End");
        }

        /// <summary>
        /// Blank input returns 0 before the getter runs, so it never triggers a load. Because 0
        /// also means no match, callers treat only KontoNr &gt; 0 as resolved.
        /// </summary>
        internal ulong GetPersKontoNrViaUStId(Buchungskonto.KontoTyp buchungskontoTyp, string ustId)
        {
            ulong nr;
            return string.IsNullOrWhiteSpace(ustId) || !GetPersKontoUStIdDict(buchungskontoTyp).TryGetValue(ustId, out nr) ? 0 : nr;
        }

        /// <summary>
        /// Returns the first IBAN in list order that has a match; ibans must not be null.
        /// </summary>
        internal ulong GetPersKontoNrViaIbans(Buchungskonto.KontoTyp buchungskontoTyp, IList<string> ibans)
        {
            // Blank entries are skipped without loading, and an empty list returns 0 without
            // loading. Example: with ["", X, Y] where only Y is mapped, Y's account is returned;
            // if both are mapped, X's account wins.
            foreach (var iban in ibans)
            {
                if (!string.IsNullOrWhiteSpace(iban) && GetPersKontoIbanDict(buchungskontoTyp).TryGetValue(iban, out var nr))
                {
                    return nr;
                }
            }

            return 0;
        }

        /// <summary>
        /// Same blank-first and 0-on-miss rule as the VAT ID lookup.
        /// </summary>
        internal ulong GetPersKontoNrViaSteuernummer(Buchungskonto.KontoTyp buchungskontoTyp, string steuernummer)
        {
            ulong nr;
            return string.IsNullOrWhiteSpace(steuernummer) || !GetPersKontoSteuernummerDict(buchungskontoTyp).TryGetValue(steuernummer, out nr) ? 0 : nr;
        }

        /// <summary>
        /// Needs no client parameter, because the client is fixed at construction. A miss here lets
        /// KontoNrResolver fall back to the chart-wide cache.
        /// </summary>
        internal ulong GetSachKontoViaKtoTax(string ktoTaxonomy)
        {
            ulong nr;
            return string.IsNullOrWhiteSpace(ktoTaxonomy) || !GetSachKontoKtoTaxDict().TryGetValue(ktoTaxonomy, out nr) ? 0 : nr;
        }
    }
}
