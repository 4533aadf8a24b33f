/*
 * Maps a client and an account taxonomy to a SachKonto number in that client's Kontenrahmen. Each
 * call looks up the client's Fibu project and the Kontenrahmen of its last WJ through the database
 * connection. It then reuses one KRKontoDataCache per Kontenrahmen number, so clients that share a
 * Kontenrahmen share one loaded table.
 */
using System.Collections.Generic;
using Common.Business.Global.QueueWatcher;
using Common.Business.ReWe.ML.Business.Tools;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Fibu;

namespace Common.Business.ReWe.ML.Business.Prediction
{
    internal class GlobalKontoDataCache
    {
        private readonly DBConnection _dbConnection;
        /// <summary>
        /// Keyed by Kontenrahmen.Nummer. Entries are never removed, so a table stays loaded for the
        /// life of this object once it has been built.
        /// </summary>
        private readonly Dictionary<int, KRKontoDataCache> _krKontoDataCaches = new();

        internal GlobalKontoDataCache(DBConnection dbConnection)
        {
            _dbConnection = dbConnection;
        }

        /// <summary>
        /// Returns 0 for a blank taxonomy, for an unknown taxonomy and when no Kontenrahmen is
        /// found; KontoNrResolver treats 0 as not resolved.
        /// </summary>
        internal ulong GetKrSachKontoViaKtoTax(MandantIdent mandantIdent, string ktoTaxonomy)
        {
            ulong nr;
            return string.IsNullOrWhiteSpace(ktoTaxonomy) || !GetKrSachKontoKtoTaxDict(mandantIdent).TryGetValue(ktoTaxonomy, out nr) ? 0 : nr;
        }

        private Dictionary<string, ulong> GetKrSachKontoKtoTaxDict(MandantIdent mandantIdent)
        {
            KRKontoDataCache krKontoDataCache = null;
            // The Kontenrahmen itself is not cached, so every lookup opens the client and project
            // again.
            var kontenRahmen = GetKontenRahmenOfLastWj(mandantIdent);
            if (kontenRahmen != null)
            {
                if (!_krKontoDataCaches.ContainsKey(kontenRahmen.Nummer))
                {
                    krKontoDataCache = new KRKontoDataCache(kontenRahmen);
                    _krKontoDataCaches.Add(kontenRahmen.Nummer, krKontoDataCache);
                }
                else
                {
                    _krKontoDataCaches.TryGetValue(kontenRahmen.Nummer, out krKontoDataCache);
                }
            }

            if (krKontoDataCache != null)
                return krKontoDataCache.GetSachKontoKtoTaxDict();
            // With no Kontenrahmen, an empty dictionary makes every lookup miss, which gives 0.
            return new Dictionary<string, ulong>();
        }

        /// <summary>
        /// Returns null when the BO library, the client, the project or the last WJ is missing, or
        /// when the project is abstract or is not an IFibuProject.
        /// </summary>
        private IKontenrahmen GetKontenRahmenOfLastWj(MandantIdent mandantIdent)
        {
            IKontenrahmen result = null;
            var boLibrary = _dbConnection.GetBOLibrary();
            if (boLibrary != null)
            {
                // mandant may be null for an unknown client; then project is null as well.
                using (var mandant = boLibrary.GetMandant(mandantIdent.MandantenNr, mandantIdent.IsKanzleiMandant))
                using (var project = mandant?.GetProject(ProjektSachgebiet.Fibu, 0))
                {
                    if (project != null && !project.IsAbstract)
                    {
                        if (project is IFibuProject fibuProject)
                        {
                            using (var lwj = fibuProject.GetLastWJ())
                            {
                                result = lwj?.GetKontenrahmen();
                            }
                        }
                    }
                }
            }
            return result;
        }
    };
}
