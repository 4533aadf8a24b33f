/*
 * Contract for response handlers: LoadSourceData stores and parses one response, then
 * GetPredictedInvoiceAccountingData converts it.
 */
using System;
using Common.Business.ReWe.ML.Business.Download.Model;

namespace Common.Business.ReWe.ML.Business.Download.EtlHandler
{
    internal abstract class EtlMlHandler
    {
        internal abstract bool LoadSourceData(Tuple<Guid, string> responsePerBuchung);
        internal abstract InvoiceAccountingData GetPredictedInvoiceAccountingData();
    }
}
