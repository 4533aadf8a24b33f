/*
 * Compares cost centres and cost objects held in the intermediate table with the software's cost
 * accounting, creates missing ones, and models the per-asset cost allocation entries. KostenStelle
 * looks up the entry of the same number in the Kostenkreis of the fiscal year. It then either
 * reports the entry as missing or turns the base class comparison's differences into master-data
 * lines. The looked-up entry is held in a field only during that call. KostenStellenHelper creates
 * an entry only when its number is absent. KostAufteilungItem is filled column by column from
 * external data, or from XML attributes of one stored cell, and compares itself with every
 * allocation the software holds for the asset in both Kostenkreise.
 */
namespace Common.Business.Anl.ImportTool.Convert
{
using WeldeVia.Definitions.Anl;
using System.Collections.Generic;
using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool.Validation;

/// <summary>
/// Eine Kostenstelle bzw. ein Kostenträger aus dem Zwischenspeicher, verglichen mit der Stelle gleicher
/// Nummer im Kostenkreis der Software (Gegenstück zu Standort).
/// </summary>
internal class KostenStelle : VistaDBObject
{
	public static string TABLE_NAME = "KostenStelle";
	/// <summary>
	/// Each column is linked to its property through nameof, so the base class reads, writes and
	/// compares these properties by reflection under the table column names given here.
	/// </summary>
	public static VistaDBCol[] COLUMNS = {
		new VistaDBCol("MDT_ID", nameof(MdtId), KnownTypes.BigInt),
		new VistaDBCol("WJ_ID", nameof(WjId), KnownTypes.BigInt),
		new VistaDBCol("KOST_KREIS", nameof(KostKreis), KnownTypes.Text),
		new VistaDBCol("KOST_STELLE_NUMMER", nameof(Nummer), KnownTypes.BigInt),
		new VistaDBCol("KOST_STELLE_BEZEICHNUNG", nameof(Bezeichnung), KnownTypes.Text),
	};

	/// <summary>
	/// Set only inside CompareToSoftware(wj, configuration, ...) and cleared at its end; while it
	/// is set, GetValueFromSoftware can deliver the software's description.
	/// </summary>
	private IKostenStelle _tmpKostenStelle;

	public override VistaDBCol[] GetCols()
	{
		return COLUMNS;
	}
	public override string TableName { get { return TABLE_NAME; } }

	public ulong MdtId { get; set; }
	public ulong WjId { get; set; }
	public string KostKreis { get; set; }
	public ulong Nummer { get; set; }
	public string Bezeichnung { get; set; }

	/// <summary>
	/// Supplies a software value only for KOST_STELLE_BEZEICHNUNG and only while an entry is looked
	/// up, so the base comparison checks the description alone; every other column returns false
	/// and is skipped there.
	/// </summary>
	public override bool GetValueFromSoftware(out object val, IAnlWirtschaftsjahr wj, IWirtschaftsgut wg, string dorrinexID, ref CompareOptions compareOptions)
	{
		val = _tmpKostenStelle?.Bezeichnung;
		return _tmpKostenStelle != null && dorrinexID == "KOST_STELLE_BEZEICHNUNG";
	}

	/// <summary>
	/// Returns false when the number is missing in the Kostenkreis (one line in
	/// fehlendeStammDatenLines) or when the description differs (one line per difference in
	/// stammDatenDiffLines); otherwise it returns true.
	/// </summary>
	public bool CompareToSoftware(IAnlWirtschaftsjahr wj, ImportConfigurationBase configuration, List<ValidationLineStammDaten> stammDatenDiffLines, List<ValidationLineStammDaten> fehlendeStammDatenLines)
	{
		// The stored text ID is turned back into the enum value; the label only separates
		// Kostenträger from every other Kostenkreis.
		var kostKreis = (WeldeVia.Definitions.Anl.KostKreis)EnumToDorrinexIDConverter.KostKreisConverter.GetEnumVal(KostKreis);
		string label = kostKreis == WeldeVia.Definitions.Anl.KostKreis.Kostentraeger ? "Kostenträger" : "Kostenstelle";
		// If the fiscal year returns no administration for the Kostenkreis, the lookup is skipped
		// and the entry counts as missing.
		using (IKostVerwaltung verwaltung = wj.GetKostVerwaltung(kostKreis))
		{
			verwaltung?.FindKostenStelle(out _tmpKostenStelle, Nummer);
		}
		if (_tmpKostenStelle == null)
		{
			fehlendeStammDatenLines.Add(new ValidationLineStammDaten(wj) { ValueSoftware = "nicht vorhanden", PruefFeld = $"{label} {Nummer}", ValueVistaDB = Bezeichnung });
			return false;
		}
		// The base comparison runs without an asset (wg null) and into its own info object, so its
		// lines can be rewritten with label and number, e.g. "Kostenstelle 4711 (caption)".
		ValidationInfoBase validationInfo = new ValidationInfoBase();
		bool result = CompareToSoftware(wj, null, configuration, validationInfo);
		foreach (ValidationLineBase diffLine in validationInfo.DiffLines)
		{
			stammDatenDiffLines.Add(new ValidationLineStammDaten(wj) { PruefFeld = $"{label} {Nummer} ({diffLine.GetPruefFeld()})", ValueSoftware = diffLine.GetValueSoftware(), ValueVistaDB = diffLine.GetValueExtern() });
		}
		// Cleared so that a later GetValueFromSoftware call outside this method yields no value.
		_tmpKostenStelle = null;
		return result;
	}
}

/// <summary>
/// Legt eine Kostenstelle/einen Kostenträger im Kostenkreis des Wirtschaftsjahres an, falls die Nummer fehlt.
/// </summary>
internal static class KostenStellenHelper
{
	/// <summary>
	/// Returns true if the number already exists or was created; returns false if the fiscal year
	/// gives no administration for the Kostenkreis or if creation does not return 0.
	/// </summary>
	public static bool CreateStammKostenStelle(IAnlWirtschaftsjahr wj, KostKreis kostKreis, ulong nummer, string bezeichnung)
	{
		using (IKostVerwaltung verwaltung = wj.GetKostVerwaltung(kostKreis))
		{
			if (verwaltung == null)
				return false;
			if (verwaltung.FindKostenStelle(out IKostenStelle stelle, nummer) == 0 && stelle != null)
				return true;
			// Without a description, the number itself is used as the text, e.g. 4711 becomes
			// "4711".
			return verwaltung.CreateKostenStelle(out stelle, nummer, bezeichnung ?? nummer.ToString()) == 0;
		}
	}
}

/// <summary>
/// Ein Eintrag der Kostenaufteilung eines Wirtschaftsguts (Kostenkreis, Zeitraum, Stelle, Prozent),
/// gebildet aus den Spalten WG_KOSTAUFTEILUNG_*.
/// </summary>
internal class KostAufteilungItem : IVistaDBListItem
{
	public string KostKreis { get; set; }
	public System.DateTime Beginn { get; set; }
	public System.DateTime Ende { get; set; }
	public ulong Kostenstelle { get; set; }
	public double Prozent { get; set; }

	public override bool IsMultiColumnInitializazion => true;

	/// <summary>
	/// Dates are written as dd.MM.yyyy and Prozent in the invariant culture, so the XML does not
	/// depend on the machine's culture; InitByDbXmlNode reads these attribute names back.
	/// </summary>
	public override void AddItemToVistaDBCell(System.Xml.XmlElement itemNode)
	{
		itemNode.SetAttribute("KostKreis", KostKreis);
		itemNode.SetAttribute("Beginn", Beginn.ToString("dd.MM.yyyy"));
		itemNode.SetAttribute("Ende", Ende.ToString("dd.MM.yyyy"));
		itemNode.SetAttribute("Stelle", Kostenstelle.ToString());
		itemNode.SetAttribute("Prozent", Prozent.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	public override void InitByDbXmlNode(System.Xml.XmlNode itemNode)
	{
		KostKreis = itemNode.Attributes["KostKreis"]?.Value;
		// Dates go through Set, which also accepts the dd.MM.yyyy form written above through its
		// de-DE attempt.
		Set("WG_KOSTAUFTEILUNG_BEGINN", itemNode.Attributes["Beginn"]?.Value);
		Set("WG_KOSTAUFTEILUNG_ENDE", itemNode.Attributes["Ende"]?.Value);
		Set("WG_KOSTAUFTEILUNG_STELLE", itemNode.Attributes["Stelle"]?.Value);
		// A missing or unreadable Prozent leaves 0.
		double.TryParse(itemNode.Attributes["Prozent"]?.Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double prozent);
		Prozent = prozent;
	}

	public override void InitByDataColumn(DataColumn dataColumn, object cellValue)
	{
		string value = cellValue?.ToString();
		// The Kostenkreis is replaced by its internal ID when the data field has a matching value
		// mapping, else it is kept as read; Prozent is parsed in the current culture and left
		// unchanged on failure; every other column goes to Set.
		if (dataColumn.DorrinexID == "WG_KOSTAUFTEILUNG_KOSTKREIS")
			KostKreis = dataColumn.AssignedDataField?.ValueMappings?.FindByExternalValue(value)?.DorrinexID ?? value;
		else if (dataColumn.DorrinexID == "WG_KOSTAUFTEILUNG_PROZENT" && double.TryParse(value, out double prozent))
			Prozent = prozent;
		else
			Set(dataColumn.DorrinexID, value);
	}

	private void Set(string dorrinexID, string value)
	{
		// A Stelle that does not parse as an unsigned number falls into the date branch, matches
		// neither BEGINN nor ENDE and is dropped. Dates are tried in the current culture first,
		// then in de-DE, and an unparseable date leaves the property at its previous value.
		if (dorrinexID == "WG_KOSTAUFTEILUNG_STELLE" && ulong.TryParse(value, out ulong stelle))
			Kostenstelle = stelle;
		else if (System.DateTime.TryParse(value, out System.DateTime datum) || System.DateTime.TryParse(value, System.Globalization.CultureInfo.GetCultureInfo("de-DE"), System.Globalization.DateTimeStyles.None, out datum))
		{
			if (dorrinexID == "WG_KOSTAUFTEILUNG_BEGINN")
				Beginn = datum;
			else if (dorrinexID == "WG_KOSTAUFTEILUNG_ENDE")
				Ende = datum;
		}
	}

	/// <summary>
	/// An item counts as present when the software has one with the same Kostenkreis, Beginn and
	/// Stelle and exactly the same Prozent; Ende is not compared. If none matches, one difference
	/// line without a software value is added.
	/// </summary>
	public override bool CompareToSoftware(IAnlWirtschaftsjahr wj, IWirtschaftsgut wg, ImportConfigurationBase configuration, ValidationInfoBase valInfo)
	{
		bool found = GetItemsFromSoftware(wj, wg).Exists(item => CompareIndex(item) && ((KostAufteilungItem)item).Prozent == Prozent);
		if (!found && GetDataForDiffLineEntry(out string caption, out string value))
			valInfo?.DiffLines.Add(new ValidationLineValueDiff(wg, wj, caption, value, null));
		return found;
	}

	public override bool GetDataForDiffLineEntry(out string caption, out string value)
	{
		// With Kostenstelle 4711 and Prozent 50, the caption ends in ", 4711)" and the value is
		// "50", formatted in the current culture.
		caption = $"Kostenaufteilung ({KostKreis} {Beginn:dd.MM.yyyy}-{Ende:dd.MM.yyyy}, {Kostenstelle})";
		value = Prozent.ToString();
		return true;
	}

	/// <summary>
	/// Collects every allocation line of the asset in both Kostenkreise for the period of the
	/// fiscal year. Each line becomes one item carrying Beginn and Ende of its distribution.
	/// </summary>
	public override List<IVistaDBListItem> GetItemsFromSoftware(IAnlWirtschaftsjahr wj, IWirtschaftsgut wg)
	{
		var result = new List<IVistaDBListItem>();
		foreach (WeldeVia.Definitions.Anl.KostKreis kreis in new[] { WeldeVia.Definitions.Anl.KostKreis.Kostenstellen, WeldeVia.Definitions.Anl.KostKreis.Kostentraeger })
		{
			foreach (IKostVerteilung verteilung in wg.GetKostVerteilungen(kreis, wj.Beginn, wj.Ende))
			{
				foreach (KostVerteilungItem aufteilung in verteilung)
				{
					// An open end (GueltigBis null) becomes DateTime.MaxValue.
					result.Add(new KostAufteilungItem { KostKreis = EnumToDorrinexIDConverter.KostKreisConverter.GetDorrinexID((int)kreis), Beginn = verteilung.GueltigVon, Ende = verteilung.GueltigBis ?? System.DateTime.MaxValue, Kostenstelle = aufteilung.Nummer, Prozent = aufteilung.Prozent });
				}
			}
		}
		return result;
	}

	public override bool CompareIndex(IVistaDBListItem compareItem)
	{
		// The index ignores Ende and Prozent, which is why CompareToSoftware checks Prozent on its
		// own.
		return compareItem is KostAufteilungItem item && item.KostKreis == KostKreis && item.Beginn == Beginn && item.Kostenstelle == Kostenstelle;
	}
}

}
