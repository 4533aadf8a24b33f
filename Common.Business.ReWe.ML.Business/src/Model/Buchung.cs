/*
 * Plain data model of a booking with its number, key, dates, document links and detail lines; it
 * has no logic and starts with empty link and detail lists.
 */
using System;
using System.Collections.Generic;

namespace Common.Business.ReWe.ML.Business.Model
{
	public class Buchung
	{
		public Guid BuchungsGuid { get; set; }
		public ulong BuchungsNr { get; set; }
		public List<string> BelegLinks { get; set; } = new List<string>();
		public int BuchungsschluesselNr { get; set; }
		public DateTime BelegDatum { get; set; }
		public DateTime BuchungsDatum { get; set; }
		public DateTime NettoFaelligkeit { get; set; }
		public List<Buchungsdetail> Buchungsdetails = new List<Buchungsdetail>();
	}
}
