/*
 * Loads the SachKonten of one Kontenrahmen into a taxonomy-to-number dictionary on the first
 * request, then returns that same dictionary on every later call.
 */
using System.Collections.Generic;
using WeldeVia.Definitions.Fibu;

namespace Common.Business.ReWe.ML.Business.Prediction
{
    internal class KRKontoDataCache
    {
        private readonly IKontenrahmen _kontenRahmen;
        private bool _krSachkontenInitialized;
        private readonly Dictionary<string, ulong> _krSachkontenKtoTaxDict = new();

        internal KRKontoDataCache(IKontenrahmen kontenRahmen)
        {
            _kontenRahmen = kontenRahmen;
        }
        
        /// <summary>
        /// Returns the internal dictionary itself rather than a copy, so all callers share it.
        /// </summary>
        internal Dictionary<string, ulong> GetSachKontoKtoTaxDict()
        {
            if (!_krSachkontenInitialized)
                InitializeKrSachkonten();
            return _krSachkontenKtoTaxDict;
        }
        private void InitializeKrSachkonten()
        {
            Static.TraceInformation("Initializing cache for KR-Sachkonten - Start");
            _krSachkontenKtoTaxDict.Clear();
            // If GetSachKonten or the loop throws, the flag stays false and the next call rebuilds
            // from a cleared dictionary.
            _krSachkontenInitialized = false;
            // Keeps the accounts valid on the day of the first load; a later change of date does
            // not refresh the cache.
            var sachkonten = _kontenRahmen.GetSachKonten(System.DateTime.Today);
            foreach (IKRKonto konto in sachkonten)
            {
                // Blank taxonomies are skipped. For a duplicate taxonomy, the first account
                // enumerated keeps the entry.
                if (!string.IsNullOrWhiteSpace(konto.KtoTaxonomyID) && !_krSachkontenKtoTaxDict.ContainsKey(konto.KtoTaxonomyID))
                {
                    _krSachkontenKtoTaxDict.Add(konto.KtoTaxonomyID, konto.Nummer);
                }
                // Each konto is disposed after its fields are read; the dictionary keeps only the
                // taxonomy string and the number.
                konto.Dispose();
            }

            _krSachkontenInitialized = true;
            Static.TraceInformation("Initializing cache for KR-Sachkonten - End");
        }
    }
}
