/*
 * Matches import keys for fixed-asset groups and their movements, for use in hashed collections
 * such as dictionaries. ExternalWGKeyComparer compares only the fields both keys carry, so keys
 * holding different subsets can still match. Its hash is constant, so every lookup falls through
 * to Equals. BewegungenKeyComparer requires both WgId and Variante to agree.
 */
namespace Common.Business.Anl.ImportTool.Convert
{
	class ExternalWGKey
	{
		public ulong? MdtId { get; set; }
		public ulong? WgId { get; set; }
		public ulong? FibuKonto { get; set; }
		public string WgNummer { get; set; }
		public ulong? WgZusatznummer { get; set; }
		public ulong? ExterneAfAVariante { get; set; }

		/// <summary>
		/// returns true if no filter-relevant value (MDT_ID, WG_ID, FIBU-Konto or WG-Nummer/-Zusatz) is set
		/// </summary>
		public bool IsEmpty()
		{
			if (MdtId.HasValue) return false;
			if (WgId.HasValue) return false;
			if (FibuKonto.HasValue) return false;
			if (WgNummer != null) return false;
			if (WgZusatznummer.HasValue) return false;
			return true;
		}
	}

	class ExternalWGKeyComparer : System.Collections.Generic.IEqualityComparer<ExternalWGKey>
	{
		private bool BothValuesPresent(ulong? val1, ulong? val2)
		{
			return val1.HasValue && val2.HasValue;
		}
		private bool BothValuesPresent(string val1, string val2)
		{
			return val1 != null && val2 != null;
		}
		
		public bool Equals(ExternalWGKey x, ExternalWGKey y)
		{
			bool match = true;
			bool allValuesPresent = false;
			bool desiredValueFound = false;

			// A shared WgId sets allValuesPresent, which makes the later WgZusatznummer and
			// ExterneAfAVariante checks apply only when both sides have a value.
			if (match && x.WgId.HasValue && y.WgId.HasValue)
			{
				match = (x.WgId == y.WgId);
				desiredValueFound = true;
				allValuesPresent = true;
			}
			if (match && (!allValuesPresent || BothValuesPresent(x.MdtId, y.MdtId)) && BothValuesPresent(x.MdtId, y.MdtId))
			{
				match = (x.MdtId == y.MdtId);
				desiredValueFound = true;
			}
			if (match && (!allValuesPresent || BothValuesPresent(x.FibuKonto, y.FibuKonto)) && BothValuesPresent(x.FibuKonto, y.FibuKonto))
			{
				match = (x.FibuKonto == y.FibuKonto);
				desiredValueFound = true;
			}
			if (match && (!allValuesPresent || BothValuesPresent(x.WgNummer, y.WgNummer)) && BothValuesPresent(x.WgNummer, y.WgNummer))
			{
				match = (x.WgNummer == y.WgNummer);
				desiredValueFound = true;
			}

			// Without a shared WgId, this fires when either side has a value, so 3 against null
			// fails the match.
			if (match && (!allValuesPresent || BothValuesPresent(x.WgZusatznummer, y.WgZusatznummer)) && (x.WgZusatznummer.HasValue || y.WgZusatznummer.HasValue))
			{
				match = (x.WgZusatznummer == y.WgZusatznummer);
				desiredValueFound = true;
			}
			// AS/400-Variante: wird nur für Afa-Kopien benutzt
			if ((match && (!allValuesPresent || BothValuesPresent(x.ExterneAfAVariante, y.ExterneAfAVariante))) && desiredValueFound && (x.ExterneAfAVariante.HasValue || y.ExterneAfAVariante.HasValue))
			{
				// Reached only after some earlier field was compared, so the variant alone never
				// makes two keys equal.
				match = (x.ExterneAfAVariante == y.ExterneAfAVariante);
				desiredValueFound = true;
			}


			// Keys with no field present on both sides never match, e.g. x with only WgId=5 and y
			// with only MdtId=1.
			if (!desiredValueFound) match = false;

			return match;
		}

		public int GetHashCode(ExternalWGKey obj)
		{
			// A constant hash puts every key in one bucket, which is needed because keys matching
			// on different fields would otherwise hash apart.
			return 0; // vereinfachter Hashcode: soll immer equals ausführen
		}
	}

	class BewegungenKey
	{
		public BewegungenKey(ulong wgId, ulong? variante)
		{
			_wgId = wgId;
			_variante = variante;
		}

		private ulong _wgId;
		private ulong? _variante;

		public ulong? Variante
		{
			get { return _variante; }
			set { _variante = value; }
		}

		public ulong WgId
		{
			get { return _wgId; }
			set { _wgId = value; }
		}
	}

	class BewegungenKeyComparer : System.Collections.Generic.IEqualityComparer<BewegungenKey>
	{
		public bool Equals(BewegungenKey x, BewegungenKey y)
		{
			bool match = false;

			if (x.WgId == y.WgId) match = true;
			// Nullable comparison: two null variants count as equal; null against a value does
			// not.
			if (x.Variante != y.Variante) match = false;


			return match;
		}

		public int GetHashCode(BewegungenKey obj)
		{
			// Convert.ToInt32 throws OverflowException when WgId exceeds int.MaxValue.
			return System.Convert.ToInt32(obj.WgId);
		}
	}
}
