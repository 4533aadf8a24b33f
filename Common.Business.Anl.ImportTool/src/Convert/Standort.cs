/*
 * Holds one imported location row and checks it against the locations of a fiscal year in the
 * target software. CompareToSoftware looks up the software location by Nummer and keeps it in
 * _tmpStandort while the base-class comparison runs. Each difference that comparison reports
 * becomes a master-data validation line. A location not found in the software becomes a line in
 * the missing list instead. GetValueFromSoftware supplies the software-side values for that
 * comparison from _tmpStandort.
 */
namespace Common.Business.Anl.ImportTool.Convert
{
using WeldeVia.Definitions.Anl;
using System;
using System.Collections.Generic;
using Common.Business.Anl.ImportTool.Properties;
using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool.Validation;



internal class Standort : VistaDBObject
{
	public static string TABLE_NAME = "Standort";
	public static VistaDBCol[] COLUMNS = {
		new VistaDBCol("MDT_ID", nameof(MdtId), KnownTypes.BigInt,1 ),
		new VistaDBCol("WJ_ID", nameof(WjId), KnownTypes.BigInt,1 ),
		new VistaDBCol("STANDORT_NUMMER", nameof(Nummer), KnownTypes.BigInt,1 ),
		new VistaDBCol("STANDORT_BEZEICHNUNG", nameof(Bezeichnung), KnownTypes.Text,1 ),
		new VistaDBCol("STANDORT_EBENE", nameof(Ebene), KnownTypes.BigInt,1 ),
	};

	/// <summary>
	/// Set only inside CompareToSoftware and reset to null afterwards; while it is null,
	/// GetValueFromSoftware returns true with a null value.
	/// </summary>
	private IAnlStandort _tmpStandort = null;

	public override VistaDBCol[] GetCols()
	{
		return COLUMNS;
	}
	public override string TableName { get { return TABLE_NAME; } }

	public ulong MdtId { get; set; }
	public ulong WjId { get; set; }
	public ulong Nummer { get; set; }
	public string Bezeichnung { get; set; }
	public ulong Ebene { get; set; }


	public override bool GetValueFromSoftware(out object val, IAnlWirtschaftsjahr wj, IWirtschaftsgut wg, string dorrinexID, ref CompareOptions compareOptions)
	{
		val = null;
		bool retVal = true;

		if(_tmpStandort != null)
		{
			switch(dorrinexID)
			{
				case "STANDORT_BEZEICHNUNG": val = _tmpStandort.GetBezeichnung(); break;
				// The import stores the imported level as the parent location number
				// (SetParentStandort), so that number is compared with it.
				case "STANDORT_EBENE": val = _tmpStandort.GetParentStandort(); break;

				// Any other column id is reported as not comparable from the software side.
				default: retVal = false; break;
			}
		}

		return retVal;
	}

	public bool CompareToSoftware(IAnlWirtschaftsjahr wj, ImportConfigurationBase configuration, List<ValidationLineStammDaten> stammDatenDiffLines, List<ValidationLineStammDaten> fehlendeStammDatenLines)
	{
		bool retVal = false;

		_tmpStandort = wj.StandortVerwaltung.FindStandort(Nummer);
		string label = "Standort";

		if(_tmpStandort != null)
		{
			ValidationInfoBase validationInfo = new ValidationInfoBase();
			// Passing null as the asset runs the base-class comparison, which collects its
			// differences in the local ValidationInfoBase.
			CompareToSoftware(wj, null, configuration, validationInfo);

			foreach(ValidationLineValueDiff diffLine in validationInfo.DiffLines)
			{
				ValidationLineStammDaten newDiffLine = new ValidationLineStammDaten(wj);
				// The label joins type, number and field name, e.g. Standort 12 followed by the
				// field name in brackets.
				newDiffLine.PruefFeld = $"{label} {Nummer} ({diffLine.GetPruefFeld()})";
				newDiffLine.ValueSoftware = diffLine.GetValueSoftware();
				newDiffLine.ValueVistaDB = diffLine.GetValueExtern();

				stammDatenDiffLines.Add(newDiffLine);
			}

			_tmpStandort = null;
		}
		else
		{
			ValidationLineStammDaten newDiffLine = new ValidationLineStammDaten(wj);
			// For a missing location the imported Bezeichnung is shown against the software side's
			// "nicht vorhanden".
			newDiffLine.ValueSoftware = "nicht vorhanden";
			newDiffLine.PruefFeld = $"{label} {Nummer}";
			newDiffLine.ValueVistaDB = Bezeichnung;

			fehlendeStammDatenLines.Add(newDiffLine);
		}

		return retVal;
	}
}

}
