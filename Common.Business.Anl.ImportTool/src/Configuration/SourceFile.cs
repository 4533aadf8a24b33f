/*
 * Provides the common base for import data sources: each source holds a list of columns, and
 * columns may be assigned to data fields that carry an ID, a group type and connection settings.
 * Subclasses supply the actual row reading, while this class resolves connections between sources
 * by filtering the connected source on the key value of each row and merging the single match back
 * into that row. It also looks columns up by ID, optionally following those connections without
 * looping back, and re-filters and drops ignored rows after reading. Column assignments are saved
 * to and loaded from XML, and CompareTo orders sources so that those with more structure fields
 * come first.
 */
using WeldeVia.Definitions;
using Dorrinex.Diagnostics;
using Dorrinex.Framework.Base;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using Dorrinex.Configuration;
using Dorrinex.BusinessModel.Anl.AnlConnect;
using Common.Business.Anl.ImportTool.Configuration;

namespace Common.Business.Anl.ImportTool.Configuration
{
  /// <summary>
  /// Abstrakte Basisklasse zum Zugriff auf eine Datenquelle mit Auswahl von Spalten
  /// </summary>
  public abstract class SourceFile : IComparable
  {
    private const string XML_ELEMENT_DATAFIELDS = "DataFields";
    private const string XML_ELEMENT_DATAFIELD = "DataField";
    private const string XML_ELEMENT_DATAFIELD_COLNAME = "AssignedColumnName";
    private const string XML_ELEMENT_DATAFIELD_COLINDEX = "AssignedColumnIndex";

    /// <summary>
    /// Created lazily by the DataColumns getter; Reload resets it to null to force a rebuild.
    /// </summary>
    protected ColumnList _dataColumns = null;
    protected List<DataRow> _dataRows = null;
    /// <summary>
    /// Recursion guard for GetColByDorrinexID: while this instance is following a reference, a
    /// lookup that comes back to it does not follow references again, which stops cycles such as A
    /// to B to A.
    /// </summary>
    private bool _inReferenceLookup = false;

    /// <summary>
    /// Definiert den Titel des Ressourcen-Namens, der in der Oberfläche der AnlImportTool angezeigt wird
    /// </summary>
    public abstract string Title { get; }

    /// <summary>
    /// Definiert den ID-Namen, der verwendet wird, um auf die Datenquelle innerhalb der AnlImportToolOberfläche zu referenzieren
    /// </summary>
    public abstract string NameID { get; }
    #region Data Handling

    /// <summary>
    /// Liefert eine Anzahl von DataRows, beginnend mit dem nStartRowIndex
    /// bezogen auf das Element von DataColumn
    /// </summary>
    /// <param name="nStartRowIndex"></param>
    /// <param name="nCount"></param>
    /// <returns></returns>
    public abstract List<DataRow> GetDataRows(int nStartRowIndex, int nCount, bool bRefresh);


    /// <summary>
    /// Aufruf für eine spezielle Quelle zur Berstimmung, welche Daten relevant sind, ferner als Übergabe der informationen
    /// welche anderen SourceFiles verwendet werden, falls ein Vergleich stattfinden soll
    /// </summary>
    /// <param name="filterItems"></param>
    /// <param name="allSourceFiles"></param>
    /// <returns></returns>
    protected abstract List<DataRow> GetRelevantDataRecursive(FilterItemList filterItems, SourceFiles allUsedSourceFiles, IProgress progress, out bool zeileIrrelevant);


    /// <summary>
    /// Liefert die Werte einer Serie der angegebenen Spalten, jedoch alle Werte
    /// </summary>
    /// <param name="colList"></param>
    /// <returns></returns>
    public abstract List<DataRow> GetData(ColumnList colList);


    /// <summary>
    /// Liefert die Werte einer Serie der angegebenen Spalten, Filterung nach den angegebenen Filtern
    /// </summary>
    /// <param name="colList"></param>
    /// <param name="filterItems"></param>
    /// <returns></returns>
    public abstract List<DataRow> GetData(ColumnList colList, FilterItemList filterItems);

    /// <summary>
    /// Zugriff prüfen
    /// </summary>
    public abstract bool CanAccess();


    #endregion

    #region Accessors

    /// <summary>
    /// Uses the dictionary only as a set of keys, so each group type is recorded once.
    /// </summary>
    private void AddTypeIfNotExists(ref Dictionary<DataField.AnlType, object> dict, DataField.AnlType type)
    {
      if (!dict.ContainsKey(type))
        dict.Add(type, null);
    }

    /// <summary>
    /// Returns the distinct group types of all assigned data fields; an empty array means no column
    /// is assigned, which GetLevel treats as the lowest rank.
    /// </summary>
    public DataField.AnlType[] GetAnlTypes()
    {
      Dictionary<DataField.AnlType, object> dict = new Dictionary<DataField.AnlType, object>();

      if (null != _dataColumns)
      {
        foreach (DataColumn col in _dataColumns)
        {
          if (null != col.AssignedDataField)
          {
            AddTypeIfNotExists(ref dict, col.AssignedDataField.GroupType);
          }
        }
      }

      return dict.Keys.ToArray();
    }

    public string ReadingErrorMessage { get; set; }

    /// <summary>
    /// True as soon as one DataColumn has an assigned field with a StandardXMLDefinition; columns
    /// of other IColumn types are never counted.
    /// </summary>
    public bool HasUserData
    {
      get
      {
        bool bRetVal = false;
        if (null != DataColumns)
        {
          if (DataColumns.FindIndex(colIter =>
          {
            DataColumn dataColumn = colIter as DataColumn;
            bool bUserdata = false;
            if ((null != dataColumn) && (null != dataColumn.AssignedDataField) &&
                (null != dataColumn.AssignedDataField.StandardXMLDefinition))
              bUserdata = true;
            return bUserdata;
          }) >= 0)
            bRetVal = true;
        }

        return bRetVal;
      }
    }

    public string Identification { get; set; }

    /// <summary>
    /// Never returns null: a missing list is created on first access, which Reload relies on to
    /// rebuild the columns after clearing them.
    /// </summary>
    public virtual ColumnList DataColumns
    {
      get
      {
        if (null == _dataColumns)
          _dataColumns = new ColumnList();
        return _dataColumns;
      }
    }
    public ColumnList ConfiguredDataColumnList { get; } = new ColumnList();


    /// <summary>
    /// Liefert Daten anhand der übergebenen AddiisonIDs
    /// DataRows enthalten die Spalten (DataColumn)
    /// </summary>
    /// <param name="dorrinexIDs"></param>
    /// <returns></returns>
    public List<DataRow> GetData(string[] dorrinexIDs)
    {
      // IDs that match no column are silently skipped, so the result may have fewer columns than
      // IDs were passed in.
      ColumnList colList = new ColumnList();
      foreach (string addID in dorrinexIDs)
      {
        IColumn col = DataColumns.GetColByDorrinexID(addID);
        if (null != col)
        {
          colList.Add(col);
        }
      }

      return GetData(colList);
    }


    public IColumn GetColByDorrinexID(string dorrinexID, bool allowReferencedColumns, bool bTransferFieldsOnly, List<SourceFile> allSourceFiles)
    {
      // Returns the first column that matches. Only DataColumns with an assigned field can match,
      // either directly by ID or, when allowReferencedColumns is set, through the source named in
      // the column's connection settings.
      return this.DataColumns.Find(colIter =>
      {
        bool bRetVal = false;
        DataColumn datCol = colIter as DataColumn;
        if (null != datCol)
        {
          if (null != datCol.AssignedDataField)
          {
            if (colIter.DorrinexID.Equals(dorrinexID))
            {
              bRetVal = true;
            }
            else if (allowReferencedColumns)
            {
              if (!String.IsNullOrEmpty(datCol.AssignedDataField.ConnectedColumnKey) &&
                  !String.IsNullOrEmpty(datCol.AssignedDataField.ConnectedSourceFile))
              {
                SourceFile sf = allSourceFiles.Find(sourceFileIter =>
                {
                  if (sourceFileIter.NameID.Equals(datCol.AssignedDataField.ConnectedSourceFile))
                    return true;
                  return false;
                });

                // A reference to this source itself is not followed, and neither is one reached
                // while this instance is already in a lookup.
                if ((null != sf) && (!sf.NameID.Equals(NameID)) && !_inReferenceLookup)
                {
                  _inReferenceLookup = true;
                  try
                  {
                    bRetVal = (null != sf.GetColByDorrinexID(dorrinexID, allowReferencedColumns, bTransferFieldsOnly, allSourceFiles));
                  }
                  finally
                  {
                    // The guard is reset in finally, so an exception in the nested lookup does not
                    // leave this source permanently blocked from following references.
                    _inReferenceLookup = false;
                  }
                }
              }
            }

            // The transfer-only check applies to this column's own field even when the match was
            // found in a connected source, so a non-transfer column is rejected either way.
            if (bTransferFieldsOnly && false == datCol.AssignedDataField.IsTransferField)
              bRetVal = false;
          }
        }
        return bRetVal;
      });
    }


    /// <summary>
    /// Erneutes Laden der Struktur aus dem Definitionslayer
    /// </summary>
    public virtual void Reload()
    {
      // Keeps the current columns so their assignments can be merged back after the column list is
      // rebuilt.
      ColumnList usedColumns = new ColumnList();
      if (null != _dataColumns)
      {
        usedColumns.AddRange(_dataColumns);
      }

      _dataColumns = null;
      _dataRows = null;

      // Goes through the virtual DataColumns getter, so a subclass can rebuild the columns from
      // its definition before the old assignments are merged in.
      if (null != DataColumns)
      {
        foreach (DataColumn dataColumn in usedColumns)
        {
          DataColumns.AddMerged(dataColumn);
        }
      }
    }
    #endregion

    #region Data Analysis

    /// <summary>
    /// Aggregiert die relevanten Zeilen aus der Ursprungsdatenquelle, insbesondere Strukturkriterium und Periode
    /// </summary>
    /// <param name="filterItems"></param>
    /// <returns></returns>
    public List<DataRow> GetRelevantData(FilterItemList filterItems, SourceFiles allUsedSourceFiles, IProgress progress)
    {
      bool zeileIrrelevant;
      List<DataRow> relevantData = GetRelevantDataRecursive(filterItems, allUsedSourceFiles, progress, out zeileIrrelevant);

      // The ignore check runs only if the first row has an IGNORE_ROW column; rows whose mapped
      // value equals "IGNORE_ROW_TRUE" are removed.
      if ((relevantData.Count > 0) && (null != relevantData[0].Columns.GetColByDorrinexID("IGNORE_ROW")))
      {
        relevantData.RemoveAll(rowIter => 
        {
          bool bRetVal = false;
          string oValue = null;
          if (rowIter.GetValueMapped(out oValue, "IGNORE_ROW") && oValue.ToString().Equals("IGNORE_ROW_TRUE"))
            bRetVal = true;
          return bRetVal;
        });
      }

      //
      // Filter erneut anwenden
      //
      List<int> zeilenIdxToRemove = new List<int>();
      // The row count is taken after the ignored rows were removed, so the indices queued below
      // refer to the current list.
      int iZeilen = relevantData.Count;

      // A row is queued for removal when it has no DataColumn whose ID equals a filter's ID.
      // Example: with filters X and Y and a row that has only X, the row is queued once, by Y, and
      // removed.
      foreach (FilterItem filterItem in filterItems)
      {
        for (int iI = 0; iI < iZeilen; iI++)
        {
          bool newColumnFound = false;
          foreach (KeyValuePair<IColumn, object> kvEntry in relevantData[iI])
          {
            DataColumn colEntry = kvEntry.Key as DataColumn;
            if (null != colEntry)
            {
              if (colEntry.DorrinexID.Equals(filterItem.DorrinexID))
              {
                newColumnFound = true;
                break;
              }
            }
          }
          if (!newColumnFound)
            zeilenIdxToRemove.Add(iI);
        }
      }
      // Removal runs from the highest distinct queued index so that earlier indices stay valid while
      // later ones are removed.
      foreach (int idxToRemove in zeilenIdxToRemove.Distinct().OrderByDescending(idx => idx))
      {
        relevantData.RemoveAt(idxToRemove);
      }

      return relevantData;
    }


    /// <summary>
    /// Die Methode Prüft für alle Spalten der übergenenen DataColumns, ob eine Verbundfunktion zu einer
    /// anderen Datenquelle vorliegt und fügt die relevanten Spalten der anderen Datenquelle den übergenenen DataColumns hinzu 
    /// </summary>
    /// <param name="relevantData"></param>
    /// <param name="allSourceFiles"></param>
    protected void ResolveSourceFileConnectionsRecursive(ref List<DataRow> relevantData, SourceFiles allSourceFiles, FilterItemList filterItems, IProgress progress, ref bool zeileIrrelevant)
    {
      // Only columns with connection settings are processed; without them the rows are returned
      // unchanged.
      List<IColumn> connectedDataColumns = this.DataColumns.GetConnectionColumns();
      if (connectedDataColumns.Count > 0)
      {
        int iZeilen = relevantData.Count;

        if (null != progress)
        {
          progress.SetCaption(String.Format("Lese {0} ...", Title));
          // The maximum is one higher than the row count, and the counter advances once per row.
          progress.SetMax(iZeilen + 1);
        }

        // Rows are walked from the last to the first so that RemoveAt on the current row does not
        // shift rows that have not been visited yet.
        for (int iZeile = iZeilen - 1; iZeile >= 0; iZeile--)
        {
          object oData = null;
          // Reset for each row; it is set only by the recursive call into the connected source.
          zeileIrrelevant = false;

          if (null != progress)
          {
            progress.Counter();
          }

          DataRow addDataRow = relevantData[iZeile];
          DataRow mergeDataRow = new DataRow(new ColumnList());
          foreach (IColumn col in connectedDataColumns)
          {
            DataColumn srcColumn = col as DataColumn;
            if (null != srcColumn)
            {
              if (!String.IsNullOrEmpty(srcColumn.AssignedDataField.ConnectedSourceFile) &&
                  !String.IsNullOrEmpty(srcColumn.AssignedDataField.ConnectedColumnKey))
              {
                SourceFile searchSourceFile = allSourceFiles.FindSourceFileByName(srcColumn.AssignedDataField.ConnectedSourceFile);
                if (null != searchSourceFile)
                {
                  IColumn searchColumn = searchSourceFile.DataColumns.GetColByName(srcColumn.AssignedDataField.ConnectedColumnKey);

                  if (null != searchColumn)
                  {
                    oData = addDataRow[col];
                    // A DBNull key has nothing to join on, so this connection is skipped for the
                    // row.
                    if (oData.GetType() == typeof(DBNull))
                      continue;

                    // The connected source is filtered on its key column equal to this row's
                    // value, plus any of the caller's filters that have no column, so those
                    // filters reach every level of the recursion.
                    FilterItemList newFilterItems = new FilterItemList();
                    newFilterItems.Add(new FilterItem(searchColumn, oData));

                    foreach (FilterItem filterItem in filterItems)
                    {
                      if (null == filterItem.Column)
                        newFilterItems.Add(filterItem);
                    }

                    List<DataRow> externalData = searchSourceFile.GetRelevantDataRecursive(newFilterItems, allSourceFiles, null, out zeileIrrelevant);
                    if (externalData.Count > 0)
                    {
                      // Only exactly one match is merged. Several matches only produce a warning,
                      // and no match leaves the row without the connected columns.
                      if (externalData.Count == 1)
                      {
                        mergeDataRow.AppendDataRow(externalData[0]);
                      }
                      else
                      {
                        TraceHelper.AddWarning(String.Format("{0} - Spalte {1}: Mehr als eine Verknüpfung gefunden für Wert {2}",
                                               Title, srcColumn.ExternalDataColumnName, oData.ToString()));
                      }
                    }
                  }
                }
              }
            }

            // Once a connected source marks the row irrelevant, its remaining connections are not
            // queried and the row is dropped below.
            if (zeileIrrelevant)
              break;
          }
          if (!zeileIrrelevant)
            addDataRow.AppendDataRow(mergeDataRow);
          else
          {
            // Removing at the current index is safe because only rows with smaller indices are
            // still to be visited.
            relevantData.RemoveAt(iZeile);
            iZeilen--;
          }
        }
      }
    }

    #endregion

    #region Configuration

    /// <summary>
    /// Returns true only if at least one assigned column was written; columns without an assigned
    /// field are not saved.
    /// </summary>
    public virtual bool SaveConfiguration(XmlDocument document, XmlElement rootElement)
    {
      bool bAnItemSaved = false;

      // es wird immer ein Datafields-Element angelegt, auch wenn keine Spalten zugeordnet sind
      // Somit erkennt der Loader, dass er für dieses SourceFile-Element auch initialisiert wird
      XmlElement rootDataElement = document.CreateElement(XML_ELEMENT_DATAFIELDS);
      rootElement.AppendChild(rootDataElement);

      if (null != _dataColumns)
      {
        foreach (DataColumn dataColumn in _dataColumns)
        {
          if (null != dataColumn.AssignedDataField)
          {
            bAnItemSaved = true;
            XmlElement xmlElement = document.CreateElement(XML_ELEMENT_DATAFIELD);

            // Indexed columns are stored by position and all other columns by their external name,
            // matching what LoadConfiguration reads for file-based and database-based source
            // types.
            IndexedDataColumn idxColumn = dataColumn as IndexedDataColumn;
            if (null == idxColumn)
            {
              XmlElement nameElement = document.CreateElement(XML_ELEMENT_DATAFIELD_COLNAME);
              nameElement.InnerText = dataColumn.ExternalDataColumnName;
              xmlElement.AppendChild(nameElement);
            }
            else
            {
              XmlElement indexElement = document.CreateElement(XML_ELEMENT_DATAFIELD_COLINDEX);
              indexElement.InnerText = idxColumn.Index.ToString();
              xmlElement.AppendChild(indexElement);
            }

            dataColumn.AssignedDataField.SaveConfiguration(document, xmlElement);

            rootDataElement.AppendChild(xmlElement);
          }
        }
      }

      return bAnItemSaved;
    }

    public virtual bool LoadConfiguration(ImportConfigurationBase configuration, XmlNode fileNode)
    {
      DataFields defaultDataFields = configuration.DefaultDataFields;
      // Requires fileNode to contain a DataFields element; each child describes one assigned
      // column.
      foreach (XmlNode dataFieldNode in fileNode[XML_ELEMENT_DATAFIELDS].ChildNodes)
      {
        DataColumn dataColumn = null;

        switch (configuration.ConfigSourceType)
        {
          case ImportConfigurationBase.SourceType.SQLDataBase:
          case ImportConfigurationBase.SourceType.ODBCDataBase:
            XmlNode columnNameNode = dataFieldNode[XML_ELEMENT_DATAFIELD_COLNAME];
            if (null != columnNameNode)
              dataColumn = new DataColumn(columnNameNode.InnerText, NameID);
            break;

          case ImportConfigurationBase.SourceType.FileSystem:
          case ImportConfigurationBase.SourceType.FileSystemColDefined:
          case ImportConfigurationBase.SourceType.ACFZipFile:
            XmlNode columnIndexNode = dataFieldNode[XML_ELEMENT_DATAFIELD_COLINDEX];
            if (null != columnIndexNode)
            {
              int columnIdx = 0;
              // An index that cannot be parsed leaves columnIdx at 0, so the field is bound to the
              // first column.
              int.TryParse(columnIndexNode.InnerText, out columnIdx);
              dataColumn = new IndexedDataColumn(columnIdx, NameID);
            }
            
            break;
        }

        dataColumn.AssignedDataField = new DataField();
        // The column is added only if its data field loads; it is merged into DataColumns and also
        // recorded as a configured column.
        if (dataColumn.AssignedDataField.LoadConfiguration(defaultDataFields, dataFieldNode))
        {
          DataColumns.AddMerged(dataColumn);
          ConfiguredDataColumnList.Add(dataColumn);
        }
      }

      Static.Trace.TraceInformation(String.Format("Loaded Sourcefile {0}: DataFields = {1}",
        NameID, DataColumns.Count));

      return true;
    }

    /// <summary>
    /// Sorts in descending order of level, so the source with the higher level comes first.
    /// Example: levels 3 and 1 compare as -1, placing the level-3 source earlier.
    /// </summary>
    public int CompareTo(object obj)
    {
      SourceFile other = obj as SourceFile;
      int thisweight = this.GetLevel(this);
      int otherweight = this.GetLevel(other);
      if (thisweight < otherweight)
        return 1;
      else if (thisweight > otherweight)
        return -1;
      else
        return 0;
    }

    /// <summary>
    /// Level is 1 plus the count of non-identification WG fields. Example: WG_ID and WG_NUMMER
    /// assigned as ordinary fields give 3; a source with no assigned fields gets -999 and sorts
    /// last.
    /// </summary>
    private int GetLevel(SourceFile sourceFile)
    {
      int iLevel = 0;

      if (sourceFile.GetAnlTypes().Length > 0)
      {
        iLevel = 1;
        iLevel += sourceFile.GetWGStammIDCount();
      }
      else
      {
        iLevel = -999;
      }
      return iLevel;
    }

    private int GetWGStammIDCount()
    {
      int iLevel = 0;
      foreach (DataColumn dataField in DataColumns)
      {
        if (null != dataField.AssignedDataField)
        {
          string anlID = dataField.AssignedDataField.DorrinexID;
          if ((anlID == "WG_ID") ||
              (anlID == "WG_NUMMER") ||
              (anlID == "WG_ZUSATZNUMMER"))
          {
            if (!dataField.AssignedDataField.IsIdentificationField)
              iLevel++;
          }
        }
      }
      return iLevel;
    }

    /// <summary>
    /// Copies the identification and merges both column lists from the other source.
    /// </summary>
    public virtual void MergeConfigFrom(SourceFile mergeFrom)
    {
      this.Identification = mergeFrom.Identification;

      DataColumns.MergeFrom(mergeFrom.DataColumns);
      ConfiguredDataColumnList.MergeFrom(mergeFrom.ConfiguredDataColumnList);
    }
    #endregion
  }
}
