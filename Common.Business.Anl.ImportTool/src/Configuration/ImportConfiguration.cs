/*
 * Keeps the list of import sources (CSV files, column-defined files or SQL tables) and saves and
 * loads their configuration as XML. For file systems, the constructor scans the directory through
 * RefreshSourceFiles; LoadConfiguration then merges saved entries into the files already found,
 * matching them by NameID without regard to case. SourceFileSQL reads a table through an
 * IDbConnector: it loads columns lazily, and it resolves filter items against its assigned columns
 * plus the columns of connected source files before it queries rows. _sourceType picks the XML
 * element name, so it must be the same for saving and loading.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Collections.Generic;
namespace Common.Business.Anl.ImportTool.Configuration
{
	public class SourceFiles : List<SourceFile>
	{
		private ImportConfigurationBase.SourceType _sourceType;

		/// <summary>
		/// Maps each assigned DorrinexID to true. Only the keys matter, since lookups use
		/// ContainsKey. The map is built on the first IsDataFieldAssigned call and reused by later
		/// calls.
		/// </summary>
		private Dictionary<string, bool> _isDataFieldAssignedCache;
		#region XML Constants
		private const string XML_ELEMENT_ROOT = "SourceFiles";
		private const string XML_ELEMENT_ITEM = "SourceFile";
		/// <summary>
		/// Used instead of "SourceFile" in both save and load when the source type is
		/// FileSystemColDefined.
		/// </summary>
		private const string XML_ELEMENT_ITEM_COLDEFINED = "SourceFileColumnDefined";
		#endregion

		/// <summary>
		/// Default constructor
		/// </summary>
		public SourceFiles()
		{
		}

		/// <summary>
		/// Constructor for SQL Systens
		/// </summary>
		/// <param name="connector"></param>
		public SourceFiles(IDbConnector connector)
		{
			// The connector supplies one SourceFileSQL per table; a null result leaves the list
			// empty.
			List<SourceFileSQL> bConnections = connector.GetTableNames();
			if (bConnections != null)
				AddRange(bConnections);

			// With Undefined, RefreshSourceFiles adds no new files, and save and load use the
			// plain "SourceFile" element.
			_sourceType = ImportConfigurationBase.SourceType.Undefined;
		}

		/// <summary>
		/// Constructor for FileSystems only
		/// </summary>
		/// <param name="filePath"></param>
		public SourceFiles(string filePath, ImportConfigurationBase.SourceType sourceType, string csvSeparator)
		{
			_sourceType = sourceType;

			// An empty or missing path leaves the list empty and raises no error.
			if (!string.IsNullOrEmpty(filePath) && Directory.Exists(filePath))
				RefreshSourceFiles(filePath, csvSeparator);
		}

		/// <summary>
		/// Überprüft ob irgendeine Spalte bereits das entsprechende Datenfeld belegt, wenn ja wird true zurückgeliefert
		/// </summary>
		/// <param name="dataFieldDorrinexID"></param>
		/// <returns></returns>
		public bool IsDataFieldAssigned(string dataFieldDorrinexID)
		{
			// Zu beginn prüfen ob das DataFieldAssigned Object schon erstellt wurde, wenn nicht, erstellen wir diese List mit den richtigen Assignment Datenfeldern
			if (_isDataFieldAssignedCache == null)
			{
				_isDataFieldAssignedCache = new Dictionary<string, bool>();

				// Only files with user data count, so columns of unconfigured files never mark a
				// field as assigned.
				foreach (SourceFile file in this.Where(file => file.HasUserData))
				{
					foreach (IColumn dataColumn in file.DataColumns)
					{
						if (!string.IsNullOrEmpty(dataColumn.DorrinexID))
						{
							if (!_isDataFieldAssignedCache.ContainsKey(dataColumn.DorrinexID))
								_isDataFieldAssignedCache.Add(dataColumn.DorrinexID, true);

							// Condition targets count as assigned too. For example, a column
							// assigned to X whose condition targets Y makes both X and Y return
							// true. Columns that are not DataColumn add only their own ID.
							var curDataColumn = dataColumn as DataColumn;
							if (curDataColumn != null && curDataColumn.AssignedDataField.ConditionList != null)
							{
								foreach (var filterItem in curDataColumn.AssignedDataField.ConditionList)
								{
									if (!string.IsNullOrEmpty(filterItem.TargetDorrinexID))
									{
										if (!_isDataFieldAssignedCache.ContainsKey(filterItem.TargetDorrinexID))
											_isDataFieldAssignedCache.Add(filterItem.TargetDorrinexID, true);
									}
								}
							}
						}
					}
				}
			}
			return _isDataFieldAssignedCache.ContainsKey(dataFieldDorrinexID);
		}

		public SourceFiles GetUsedSourceItems()
		{
			// Sorts this list in place. The returned list holds the same SourceFile instances, not
			// copies.
			this.Sort();

			var usedSourceFiles = new SourceFiles();
			foreach (var cur in this)
			{
				if (cur.HasUserData)
					usedSourceFiles.Add(cur);
			}

			return usedSourceFiles;
		}

		/// <summary>
		/// Only configured files are reloaded; files without user data are left as they are.
		/// </summary>
		public void RefreshConfiguredSourceFiles()
		{
			foreach (var sf in this)
			{
				if (sf.HasUserData)
					sf.Reload();
			}
		}

		public void RefreshSourceFiles(string filePath, string csvSeparator)
		{
			// If GetFiles throws, files stays null. Existing entries are still reloaded and
			// pruned, but no new ones are added.
			string[] files = null;
			try
			{
				files = Directory.GetFiles(filePath);
			}
			catch (Exception) { }

			// Every entry is reloaded first. Unconfigured files that report a reading error are
			// removed, while configured files with errors are kept so their settings survive.
			RemoveAll(iter =>
			{
				// Reload aller ausgewählten Dateien
				iter.Reload();
				// Lösche alle nicht konfigurierten Dateien, bei denen ein Lesefehler gemeldet wurde
				if (!iter.HasUserData && !string.IsNullOrEmpty(iter.ReadingErrorMessage))
					return true;

				return false;
			});

			if (files != null)
			{
				foreach (var nameIter in files)
				{
					if (_sourceType == ImportConfigurationBase.SourceType.FileSystem)
					{
						// A new instance is built on every refresh. AddIfNotExists keeps the
						// existing entry when the NameID is already present, and SetDirty is
						// called on the new instance either way.
						var colDefFile = new SourceFileCSV(nameIter, csvSeparator);

						AddIfNotExists(colDefFile);
						colDefFile.SetDirty();
					}
					else if (_sourceType == ImportConfigurationBase.SourceType.FileSystemColDefined)
					{
						var colDefFile = new SourceFileColumnDefined(nameIter);

						// Only newly added column-defined files are reloaded here, because
						// existing ones were reloaded in the RemoveAll pass.
						if (AddIfNotExists(colDefFile))
							colDefFile.Reload();
					}
				}
			}
		}

		private int FindSourceFileIndex(SourceFile file)
		{
			// Compares NameID with a case-insensitive current-culture match and returns -1 when
			// nothing matches.
			return FindIndex(sourceIter =>
			{
				if (String.Equals(file.NameID, sourceIter.NameID, StringComparison.CurrentCultureIgnoreCase))
					return true;
				return false;
			});
		}

		public SourceFile FindSourceFileByName(string name)
		{
			// Exact, case-sensitive match on Title; for SQL tables this is "Schema.Table".
			return Find(sourceFileIter =>
			{
				if (sourceFileIter.Title.Equals(name))
					return true;
				return false;
			});
		}

		/// <summary>
		/// Returns true only when no entry with the same NameID existed and newFile was appended.
		/// </summary>
		private bool AddIfNotExists(SourceFile newFile)
		{
			var bAddedNewSourceFile = false;

			var foundIndex = FindSourceFileIndex(newFile);
			if (foundIndex >= Count || foundIndex < 0)
			{
				Add(newFile);
				bAddedNewSourceFile = true;
			}

			return bAddedNewSourceFile;
		}

		/// <summary>
		/// An existing entry keeps its identity and takes the saved configuration. For
		/// column-defined sources both objects must be SourceFileColumnDefined; otherwise the
		/// loaded one is dropped without merging. Unmatched files are appended.
		/// </summary>
		private void AddMerged(SourceFile newFile)
		{
			var foundIndex = FindSourceFileIndex(newFile);
			if ((foundIndex < Count) && (foundIndex >= 0))
			{
				if (_sourceType == ImportConfigurationBase.SourceType.FileSystemColDefined)
				{
					var curFileDef = this[foundIndex] as SourceFileColumnDefined;
					var newFileDef = newFile as SourceFileColumnDefined;

					if ((curFileDef != null) && (newFileDef != null))
					{
						curFileDef.MergeConfigFrom(newFileDef);
					}
				}
				else
					this[foundIndex].MergeConfigFrom(newFile);
			}
			else
				Add(newFile);
		}

		/// <summary>
		/// Save current configuration to XML file
		/// </summary>
		/// <param name="document">XmlDocument a new list will be created in here</param>
		/// <param name="rootElement">XMLElement the node where the list will be appended</param>
		public bool SaveConfiguration(XmlDocument document, XmlElement rootElement)
		{
			// Create the node which will hold all tables
			XmlElement listElement = document.CreateElement(SourceFiles.XML_ELEMENT_ROOT);

			// Each source writes into its own element; a source whose SaveConfiguration returns
			// false is left out. The list element is appended even when it is empty.
			foreach (var curTable in this)
			{
				string element_Item = XML_ELEMENT_ITEM;
				if (_sourceType == ImportConfigurationBase.SourceType.FileSystemColDefined)
					element_Item = SourceFiles.XML_ELEMENT_ITEM_COLDEFINED;

				var tableElement = document.CreateElement(element_Item);

				if (curTable.SaveConfiguration(document, tableElement))
					listElement.AppendChild(tableElement);
			}

			// Append the whole object list to the rootElement that is provided
			rootElement.AppendChild(listElement);

			return true;
		}

		/// <summary>
		/// Loads current configuration from given file.
		/// </summary>
		/// <param name="document"></param>
		public bool LoadConfiguration(ImportConfigurationBase configuration, XmlDocument document)
		{
			// The element name must match what SaveConfiguration wrote under the same _sourceType.
			string element_Item = XML_ELEMENT_ITEM;
			if (_sourceType == ImportConfigurationBase.SourceType.FileSystemColDefined)
				element_Item = SourceFiles.XML_ELEMENT_ITEM_COLDEFINED;

			// Create XML documents for all files
			var xmlFiles = document.GetElementsByTagName(element_Item);
			foreach (XmlNode file in xmlFiles)
			{
				SourceFile sourceFile = null;

				// The concrete type follows the configuration's ConfigSourceType, not _sourceType,
				// and each cast assumes the matching configuration subclass. SQL and ODBC tables
				// start with empty names that LoadConfiguration fills in.
				switch (configuration.ConfigSourceType)
				{
					case ImportConfigurationBase.SourceType.SQLDataBase:
						sourceFile = new SourceFileSQL((configuration as ImportConfigurationSQL).SQLConnection, "", "");
						break;
					case ImportConfigurationBase.SourceType.FileSystem:
						{
							var confFS = configuration as ImportConfigurationFileSystem;
							sourceFile = new SourceFileCSV(confFS.SourcePath, file, confFS.CsvSeparator);
						}
						break;
					case ImportConfigurationBase.SourceType.ODBCDataBase:
						sourceFile = new SourceFileSQL((configuration as ImportConfigurationODBC).ODBCConnection, "", "");
						break;
					case ImportConfigurationBase.SourceType.FileSystemColDefined:
						sourceFile = new SourceFileColumnDefined((configuration as ImportConfigurationFileSystem_ColumnDefined).SourcePath, file);
						break;
					case ImportConfigurationBase.SourceType.ACFZipFile:
						sourceFile = new SourceFileCsv_AcfZip((configuration as ImportConfigurationFileSystem_AcfZip).ProvideReadableZipFile());
						break;
				}

				sourceFile.LoadConfiguration(configuration, file);
				// Merging rather than adding lets a file found on disk keep its instance while
				// taking over its saved settings.
				this.AddMerged(sourceFile);
			}

			return true;
		}
	}
}

/*
 * This class represents a sql table provided by the source
 */
namespace Common.Business.Anl.ImportTool.Configuration
{
	public class SourceFileSQL : SourceFile
	{
		private const string XML_ELEMENT_TABLENAME = "TableName";
		private const string XML_ELEMENT_SCHEMANAME = "SchemaName";

		/// <summary>
		/// Every column and row query of this table goes through this connector.
		/// </summary>
		IDbConnector _connector = null;

		public SourceFileSQL(IDbConnector connector, string tableName, string schemaName)
		{
			TableName = tableName;
			SchemaName = schemaName;
			_connector = connector;
		}

		#region Properties
		/// <summary>
		/// Name of the Table
		/// </summary>
		public string TableName { get; set; }
		/// <summary>
		/// Name of the Schema (if the Provider is Micorsoft SQL Server, it is equal to MSSQL_Schema)
		/// </summary>
		public string SchemaName { get; set; }
		#endregion

		public override bool CanAccess()
		{
			return true;
		}

		#region Column/DataRow Handling
		public override ColumnList DataColumns
		{
			get
			{
				// Columns are fetched once and cached. Reading the base property is relied on to
				// create the empty _dataColumns list that the server columns are added to.
				if (_dataColumns == null)
				{
					var dummy = base.DataColumns;

					// Despite its name, the flag means the connection was opened here. Only such a
					// connection is closed afterwards, so a connection the caller already had
					// stays open.
					var bWasConnected = false;
					if (_connector.IsConnected() == false)
					{
						_connector.ConnectToServer();
						bWasConnected = true;
					}

					if (_connector.IsConnected() == true)
					{
						var serverColumns = _connector.GetColumns(TableName);
						_dataColumns.AddRange(serverColumns);
					}

					if (bWasConnected == true)
						_connector.DisconnectFromServer();

				}

				return _dataColumns;
			}
		}

		public override List<DataRow> GetDataRows(int nStartRowIndex, int nCount, bool bRefresh)
		{
			// Rows are queried on the first call or when bRefresh is set. Later calls return the
			// cached rows whatever start index and count they pass.
			if ((_dataRows == null) || bRefresh)
			{
				_dataRows = _connector.GetDataRows(SchemaName, TableName, nStartRowIndex, nCount, DataColumns, null);
			}

			return _dataRows;
		}
		#endregion

		#region Filter Calculation
		/// <summary>
		/// For each assigned column whose data field names a connected source file (looked up by
		/// Title), this adds that file's assigned columns. It then recurses over all of that file's
		/// columns to follow further connections.
		/// </summary>
		protected ColumnList CalculateConnetedColumns(ColumnList assignedColumns, SourceFiles sourceFileList)
		{
			var resultColList = new ColumnList();

			foreach (DataColumn column in assignedColumns)
			{
				if ((column.AssignedDataField != null) && (!String.IsNullOrEmpty(column.AssignedDataField.ConnectedSourceFile)))
				{
					var conSourceFile = sourceFileList.FindSourceFileByName(column.AssignedDataField.ConnectedSourceFile);

					if (conSourceFile != null)
					{
						var conSFColumns = new ColumnList();

						conSFColumns.AddRange(conSourceFile.DataColumns.GetOnlyAssignedColumns());

						// Rekursiv noch abhängige Dateien anhand der ConnectionInfo finden
						conSFColumns.AddRange(CalculateConnetedColumns(conSourceFile.DataColumns, sourceFileList));
						resultColList.AddRange(conSFColumns);
					}
				}
			}

			return resultColList;
		}

		/// <summary>
		/// Returns how many filters got a column here. Filters that already had a column, or that
		/// matched none, are passed through unchanged.
		/// </summary>
		private int ResolveFilterItems(FilterItemList filterItems, ColumnList colList, ref FilterItemList resolvedItems)
		{
			var nNumResolvedItems = 0;

			foreach (var filter in filterItems)
			{
				// Ignorieren von filter.Column = existiert schon, ist ja sowieso das richtige
				// Wichtig ist aber filter.ColumnName oder filterDorrinexID und m_ColList
				if (filter.Column == null)
				{
					// Finden der zugehörigen Spalten
					var columns = colList.Where(i => i.DorrinexID != "GEN_CONNECTION" && i.DorrinexID == filter.DorrinexID);

					DataColumn foundColumn = null;

					// A single match is used directly. With several matches, the first one flagged
					// as transfer field wins; if none is flagged, this throws.
					if (columns.Count() == 1)
						foundColumn = columns.First() as DataColumn;
					// Else Exception
					else if (columns.Count() > 0)
					{
						foreach (DataColumn col in columns)
						{
							if ((col != null) && (col.AssignedDataField != null) && col.AssignedDataField.IsTransferField == true)
							{
								foundColumn = col;
								break;
							}
						}
						if (foundColumn == null)
							throw new Exception("Zu dem Filteritem wurden mehrere passende Spalten gefunden, allerdings ist keine davon als Übernahmespalte gekennzeichnet");
					}

					if (foundColumn != null)
					{
						// For example, FilterValue "42" becomes ulong 42. A value that fails to
						// parse is logged and dropped, not passed through.
						if (filter.ValueType == typeof(ulong))
						{
							ulong val = 0;
							if (UInt64.TryParse(filter.FilterValue, out val))
							{
								resolvedItems.Add(new FilterItem(foundColumn, filter.DorrinexID, val));
								nNumResolvedItems++;
							}
							else
							{
								TraceHelper.AddError("Wert eines Filterkriteriums konnte nicht konvertiert werden.");
							}
						}
						else if (filter.ValueType == typeof(string))
						{
							resolvedItems.Add(new FilterItem(foundColumn, filter.DorrinexID, filter.FilterValue));
							nNumResolvedItems++;
						}
						else
						{
							TraceHelper.AddError("Filtertyp nicht implementiert.");
						}
					}
					else
						resolvedItems.Add(filter);
				}
				else
					resolvedItems.Add(filter);
			}

			return nNumResolvedItems;
		}

		protected override List<DataRow> GetRelevantDataRecursive(FilterItemList filterItems, SourceFiles allUsedSourceFiles, IProgress progress, out bool zeileIrrelevant)
		{
			// Zu beginn, die verwendeten Spalten
			ColumnList colList = this.DataColumns.GetOnlyAssignedColumns();

			FilterItemList recFilterItems = new FilterItemList();
			int nNumResolvedFilters = 0;

			// Rekursiv alle abhängigen Spalten anhand der ConnectionInfo finden
			var connectedCols = CalculateConnetedColumns(colList, allUsedSourceFiles);
			// Connected columns are added before resolving, so filters can bind to columns of
			// related sources.
			colList.AddRange(connectedCols);

			nNumResolvedFilters = ResolveFilterItems(filterItems, colList, ref recFilterItems);

			var collectedItemsFromSource = _connector.GetDataRows(SchemaName, TableName, 0, 0, colList, recFilterItems);

			// A row is marked irrelevant only when at least one filter was resolved here and the
			// query returned nothing. With no resolved filters, an empty result does not exclude
			// it.
			if (collectedItemsFromSource.Count == 0 && nNumResolvedFilters > 0)
				zeileIrrelevant = true;
			else
				zeileIrrelevant = false;

			return collectedItemsFromSource;
		}

		public override List<DataRow> GetData(ColumnList colList)
		{
			return _connector.GetDataRows(SchemaName, TableName, 0, 0, colList, null);
		}

		public override List<DataRow> GetData(ColumnList colList, FilterItemList filterItems)
		{
			return _connector.GetDataRows(SchemaName, TableName, 0, 0, colList, filterItems);
		}
		#endregion

		/// <summary>
		/// NameID is the table name alone, so tables with the same name in different schemas match
		/// each other in FindSourceFileIndex.
		/// </summary>
		public override string NameID
		{
			get { return TableName; }
		}

		public override string Title
		{
			get { return SchemaName + "." + TableName; }
		}

		#region XML Functionality
		/// <summary>
		/// Files gets saved to xml file for later use
		/// </summary>
		/// <param name="document"></param>
		/// <param name="rootElement"></param>
		public override bool SaveConfiguration(XmlDocument document, XmlElement rootElement)
		{
			// Table's schema
			XmlElement schemaElement = document.CreateElement(XML_ELEMENT_SCHEMANAME);
			schemaElement.InnerText = SchemaName;
			rootElement.AppendChild(schemaElement);

			// Table's name 
			XmlElement tableNameElement = document.CreateElement(XML_ELEMENT_TABLENAME);
			tableNameElement.InnerText = TableName;
			rootElement.AppendChild(tableNameElement);

			// The base writes the remaining configuration into the same element, after the schema
			// and table elements.
			return base.SaveConfiguration(document, rootElement);
		}

		/// <summary>
		/// Loads the file configuration from an XML file.
		/// </summary>
		/// <param name="fileNode"></param>
		public override bool LoadConfiguration(ImportConfigurationBase configuration, XmlNode fileNode)
		{
			// Missing elements leave the names passed to the constructor, which are empty strings
			// when the table is created by SourceFiles.LoadConfiguration.
			XmlNode tableNode = fileNode[XML_ELEMENT_TABLENAME];
			if (tableNode != null)
				TableName = tableNode.InnerText;
			XmlNode schemaNode = fileNode[XML_ELEMENT_SCHEMANAME];
			if (schemaNode != null)
				SchemaName = schemaNode.InnerText;

			// Base data will be read by base function.
			return base.LoadConfiguration(configuration, fileNode);
		}
		#endregion

	}
}
