/*
 * Collects Foerdergeber records into one in-memory list and moves that list between three places:
 * external rows, the intermediate VistaDB store and the target software through
 * SoftwareImportHelper. ReadFoerdergeber merges external rows so each Nummer appears once.
 * WriteDataToVistaDB stores the list, ReadFromVistaDB refills it from the store, and
 * ImportToSoftware hands it on. Both read methods append to the same list, so reading again on the
 * same instance adds entries to those already held.
 */
namespace Common.Business.Anl.ImportTool.Convert
{
using System.Collections.Generic;
using Common.Business.Anl.ImportTool.Configuration;
using VistaDB.Provider;


internal class StammDaten
{
	List<Foerdergeber> _foerdergeberList = new List<Foerdergeber>();

	internal List<Foerdergeber> FoerdergeberList { get { return _foerdergeberList; } }


	/// <returns>true bei erfolg</returns>
	public bool ReadFoerdergeber(List<DataRow> rows, IProgress progress)
	{
		bool retVal = true;

		foreach(DataRow row in rows)
		{
			progress?.Counter();

			Foerdergeber foerdergeber = new Foerdergeber();
			foerdergeber.ReadDataRow(row, 0, VistaDBObject.DataSource.ExternalData);

			// A row whose Nummer is already in the list is merged into the existing entry instead
			// of being added, e.g. two rows with Nummer 3 yield one entry.
			Foerdergeber foerdergeberExist = _foerdergeberList.Find(iter => iter.Nummer == foerdergeber.Nummer);
			if(foerdergeberExist != null)
			{
				foerdergeberExist.MergeFromDbObject(foerdergeber);
			}
			else
			{
				_foerdergeberList.Add(foerdergeber);
			}
		}
		return retVal;
	}

	public bool WriteDataToVistaDB(VistaDBConnection connection, IProgress progress)
	{
		bool retVal = true;

		using(VistaDBTransaction trans = connection.BeginTransaction())
		{
			if(trans != null)
			{
				foreach(Foerdergeber foerdergeberObject in _foerdergeberList)
				{
					foerdergeberObject.WriteToVistaDB(trans);
				}

				// Commit is reached only after every entry was written, so an exception from
				// WriteToVistaDB skips it.
				trans.Commit();
			}
		}

		return retVal;
	}

	public void ReadFromVistaDB(VistaDBConnection connection, ImportConfigurationBase configuration, IProgress progress)
	{
		ColumnList columnList = VistaDBHelper.GetDataColumnList(configuration, Foerdergeber.Columns, connection, Foerdergeber.TABLE_NAME);
		List<DataRow> rows = VistaDBHelper.GetDataRows(connection, Foerdergeber.TABLE_NAME, columnList, null);

		progress?.SetCaption("Lese Fördergeber aus Zwischenspeicher...");
		progress?.SetMax(rows.Count+1);


		foreach(DataRow row in rows)
		{
			progress?.Counter();

			Foerdergeber foerdergeber = new Foerdergeber();
			foerdergeber.ReadDataRow(row, 0, VistaDBObject.DataSource.VistaDb);
			_foerdergeberList.Add(foerdergeber);
		}
	}


	public bool ImportToSoftware(SoftwareImportHelper importHelper)
	{
		return importHelper.ImportFoerdergeber(_foerdergeberList);
	}
}

}
