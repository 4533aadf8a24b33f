/*
 * Holds one purchase row for an IAB, read from the external table through the column list, and
 * books it on a stored IAB. The IAB import calls ImportToSoftware once per row, after deleting
 * existing purchases, and stops at the first false.
 */
using System;
using Dorrinex.BusinessModel.Anl.AnlConnect;

namespace Common.Business.Anl.ImportTool.Convert
{
	/// <summary>
	/// Eine Anschaffung zu einem IAB (Gruppe IAB_Anschaffung), verbunden über IabId mit dem IAB.
	/// </summary>
	internal class IABAnschaffung : VistaDBObject
	{
		/// <summary>
		/// Each column is bound to its property through nameof, so renaming a property keeps the
		/// binding. The date column name also decides, in the IAB import, whether individual
		/// purchase rows are imported at all.
		/// </summary>
		static VistaDBCol[] _columns = new[]
		{
			new VistaDBCol("MDT_ID", nameof(MdtId), "BigInt"),
			new VistaDBCol("WJ_ID", nameof(WjId), "BigInt"),
			new VistaDBCol("IAB_ANSCHAFFUNG_ID", nameof(Id), "BigInt"),
			new VistaDBCol("IAB_ANSCHAFFUNG_IAB_ID", nameof(IabId), "Text"),
			new VistaDBCol("IAB_ANSCHAFFUNG_DATUM", nameof(Datum), "DateTime"),
			new VistaDBCol("IAB_ANSCHAFFUNG_AKHK", nameof(AKHK), "Money"),
			new VistaDBCol("IAB_ANSCHAFFUNG_BETRAG", nameof(Betrag), "Money"),
			new VistaDBCol("IAB_ANSCHAFFUNG_BETRAG_AM_WG", nameof(BetragAmWg), "Money"),
			new VistaDBCol("IAB_ANSCHAFFUNG_WG_ID", nameof(WgId), "BigInt"),
			new VistaDBCol("IAB_ANSCHAFFUNG_IS_BEWEGUNG_AM_WG", nameof(IsBewegungAmWg), "Text"),
			new VistaDBCol("IAB_ANSCHAFFUNG_KORREKTUREN_VORGENOMMEN", nameof(KorrekturenVorgenommen), "Text"),
			new VistaDBCol("IAB_ANSCHAFFUNG_NUTZUNGSAENDERUNG", nameof(Nutzungsaenderung), "Text")
		};

		internal static VistaDBCol[] Columns { get { return _columns; } }
		public static string TABLE_NAME { get { return "IABAnschaffung"; } }
		public override VistaDBCol[] GetCols() { return _columns; }
		public override string TableName { get { return TABLE_NAME; } }

		public ulong MdtId { get; set; }
		public ulong WjId { get; set; }
		public ulong? Id { get; set; }
		public string IabId { get; set; }
		public DateTime? Datum { get; set; }
		public decimal? AKHK { get; set; }
		public decimal? Betrag { get; set; }
		public decimal? BetragAmWg { get; set; }
		public ulong? WgId { get; set; }
		public string IsBewegungAmWg { get; set; }
		public string KorrekturenVorgenommen { get; set; }
		public string Nutzungsaenderung { get; set; }

		/// <summary>
		/// Wirtschaftsgut und Bewegung, mit denen die Anschaffung beim Import der Bewegungen schon verbucht wurde.
		/// </summary>
		public WeldeVia.Definitions.Anl.IWirtschaftsgut TempWirtschaftsgut { get; set; }
		/// <summary>
		/// When this is non-null, no movement is stored at the asset.
		/// </summary>
		public WeldeVia.Definitions.Anl.IBewegung TempBewegung { get; set; }

		/// <summary>
		/// Legt die Anschaffung am IAB an. Eine Bewegung am Wirtschaftsgut wird nur hinterlegt, wenn sie
		/// gewünscht und nicht schon mit den Bewegungen importiert ist.
		/// </summary>
		public bool ImportToSoftware(IIab dbIAB, IWirtschaftsgut wg)
		{
			// Only the exact marker string counts as true; null or any other text gives false.
			bool bewegungHinterlegen = IsBewegungAmWg == "IAB_ANSCHAFFUNG_IS_BEWEGUNG_AM_WG_TRUE" && TempBewegung == null;
			// A null date skips creation entirely. Missing amounts are passed as 0, for example
			// Betrag 500 with AKHK null books AKHK 0 and amount 500. A missing asset passes a null
			// ID.
			if (Datum == null || dbIAB.CreateAnschaffung(Datum.Value, wg?.Id, AKHK ?? 0m, Betrag ?? 0m, bewegungHinterlegen, BetragAmWg ?? 0m, out IIabAnschaffung anschaffung) != 0 || anschaffung == null)
			{
				TraceHelper.AddWarning("IAB " + IabId + ": Anschaffung " + Id + " konnte nicht angelegt werden");
				return false;
			}
			// These flags are set on the created purchase after creation, by exact string match,
			// so unknown values become false.
			anschaffung.KorrekturenVorgenommen = KorrekturenVorgenommen == "IAB_ANSCHAFFUNG_KORREKTUREN_VORGENOMMEN_TRUE";
			anschaffung.PrivateNutzung = Nutzungsaenderung == "IAB_ANSCHAFFUNG_NUTZUNGSAENDERUNG_TRUE";
			return true;
		}
	}
}
