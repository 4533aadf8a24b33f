/*
 * Abstract converter from InvoiceAccountingData to a list of Buchung models, with a factory that
 * picks a concrete mapper by source implementation.
 */
using System.Collections.Generic;
using Common.Business.ReWe.ML.Business.Model;
using Common.Business.ReWe.ML.Business.Download.Model;
using WeldeVia.Definitions;

namespace Common.Business.ReWe.ML.Business.Prediction
{
	abstract class DtoBuchungsMapper
	{
		internal abstract List<Buchung> ConvertPredictionToBuchungen(InvoiceAccountingData invoiceAccountingData);

		/// <summary>
		/// The two listed Implementierung values share one mapper; any other value returns null,
		/// which callers must check.
		/// </summary>
		internal static DtoBuchungsMapper GetSuitableDtoBuchungsMapper(Implementierung sourceType)
		{
			DtoBuchungsMapper dtoBuchungsMapper = null;
			switch (sourceType)
			{
				case Implementierung.DORRINEX:
				case Implementierung.Akte:
					dtoBuchungsMapper = new DtoBuchungsMapperEinfachBuchungOrBruttoAtb();
					break;
			}
			return dtoBuchungsMapper;
		}
	}
}
