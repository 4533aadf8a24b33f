/*
 * Fills in the missing account numbers of predicted bookings for one client. TryResolve walks
 * every detail and resolves Konto and then GegenKonto while their KontoNr is still 0, writing each
 * number straight into the Buchungskonto objects. Personal accounts are resolved through the
 * client's KontoDataCache by UStId, then Ibans, then Steuernummer. SachKonten are resolved by
 * taxonomy, first from the client cache and then from the shared GlobalKontoDataCache.
 */
using System.Collections.Generic;
using Common.Business.Global.QueueWatcher;
using Common.Business.ReWe.ML.Business.Model;
using Common.Business.ReWe.ML.Business.Tools;

namespace Common.Business.ReWe.ML.Business.Prediction
{
    internal class KontoNrResolver
    {
        private readonly DBConnection _dbConnection;
        private readonly GlobalKontoDataCache _globalKontoDataCache;
        private readonly MandantIdent _mandantIdent;
        /// <summary>
        /// Created per resolver for this one client, while the GlobalKontoDataCache is passed in
        /// and can be shared across clients.
        /// </summary>
        private readonly KontoDataCache _kontoDataCache;

        internal KontoNrResolver(DBConnection dbConnection, GlobalKontoDataCache globalKontoDataCache, MandantIdent mandantIdent)
        {
            _dbConnection = dbConnection;
            _globalKontoDataCache = globalKontoDataCache;
            _mandantIdent = mandantIdent;
            _kontoDataCache = new KontoDataCache(_dbConnection, _mandantIdent);
        }

        /// <summary>
        /// The result reflects the last resolution attempted. The first failure stops both loops
        /// and returns false, leaving any numbers resolved so far in place. A list where no account
        /// needed resolving also returns false, because success starts false.
        /// </summary>
        internal bool TryResolve(List<Buchung> predictedBuchungen)
        {
            var success = false;
            var failed = false;
            foreach (var buchung in predictedBuchungen)
            {
                foreach (var buchungsdetail in buchung.Buchungsdetails)
                {
                    if (buchungsdetail.Konto.KontoNr == 0)
                    {
                        success = ResolveKonto(buchungsdetail);
                        failed = !success;
                        if (failed)
                            break;
                    }

                    // An Undefined GegenKonto stays at 0 and is not counted as a failure; the
                    // mapper sets one for a first Kreditor line without a counter taxonomy.
                    if (buchungsdetail.GegenKonto.KontoNr == 0 && buchungsdetail.GegenKonto.BuchungskontoTyp != Buchungskonto.KontoTyp.Undefined)
                    {
                        success = ResolveGegenKonto(buchungsdetail);
                        failed = !success;
                        if (failed)
                            break;
                    }
                }

                if (failed)
                    break;
            }
            return success;
        }

        /// <summary>
        /// Any account type other than SachKonto, DebitorKonto or KreditorKonto makes this return
        /// false.
        /// </summary>
        private bool ResolveKonto(Buchungsdetail buchungsdetail)
        {
            if (buchungsdetail.Konto.BuchungskontoTyp == Buchungskonto.KontoTyp.SachKonto)
            {
                return ResolveSachKonto(buchungsdetail.Konto);
            }
            if (buchungsdetail.Konto.BuchungskontoTyp == Buchungskonto.KontoTyp.DebitorKonto
                || buchungsdetail.Konto.BuchungskontoTyp == Buchungskonto.KontoTyp.KreditorKonto)
            {
                return ResolvePersKonto(buchungsdetail.Konto);
            }
            return false;
        }

        private bool ResolveGegenKonto(Buchungsdetail buchungsdetail)
        {
            if (buchungsdetail.GegenKonto.BuchungskontoTyp == Buchungskonto.KontoTyp.SachKonto)
            {
                return ResolveSachKonto(buchungsdetail.GegenKonto);
            }
            if (buchungsdetail.GegenKonto.BuchungskontoTyp == Buchungskonto.KontoTyp.DebitorKonto
                || buchungsdetail.GegenKonto.BuchungskontoTyp == Buchungskonto.KontoTyp.KreditorKonto)
            {
                return ResolvePersKonto(buchungsdetail.GegenKonto);
            }

            return false;
        }

        /// <summary>
        /// Each lookup runs only while KontoNr is still 0, so the first hit wins; for example, a
        /// match by UStId means Ibans and Steuernummer are never consulted. The mapper in this
        /// document does not set Steuernummer.
        /// </summary>
        private bool ResolvePersKonto(Buchungskonto buchungskonto)
        {
            if (buchungskonto.KontoNr == 0)
                buchungskonto.KontoNr = _kontoDataCache.GetPersKontoNrViaUStId(buchungskonto.BuchungskontoTyp, buchungskonto.UStId);
            if (buchungskonto.KontoNr == 0)
                buchungskonto.KontoNr = _kontoDataCache.GetPersKontoNrViaIbans(buchungskonto.BuchungskontoTyp, buchungskonto.Ibans);
            if (buchungskonto.KontoNr == 0)
                buchungskonto.KontoNr = _kontoDataCache.GetPersKontoNrViaSteuernummer(buchungskonto.BuchungskontoTyp, buchungskonto.Steuernummer);
            // Keine andere Identifikationsmöglichkeit gefunden.
            return buchungskonto.KontoNr > 0;
        }

        /// <summary>
        /// The client's own cache takes priority; the Kontenrahmen lookup runs only when the client
        /// cache returns 0.
        /// </summary>
        private bool ResolveSachKonto(Buchungskonto buchungskonto)
        {
            if (buchungskonto.KontoNr == 0)
                buchungskonto.KontoNr = _kontoDataCache.GetSachKontoViaKtoTax(buchungskonto.KontoTaxonomy);
            if (buchungskonto.KontoNr == 0)
                buchungskonto.KontoNr = _globalKontoDataCache.GetKrSachKontoViaKtoTax(_mandantIdent, buchungskonto.KontoTaxonomy);
            // Keine andere Identifikationsmöglichkeit gefunden.
            return buchungskonto.KontoNr > 0;
        }
    }
}
