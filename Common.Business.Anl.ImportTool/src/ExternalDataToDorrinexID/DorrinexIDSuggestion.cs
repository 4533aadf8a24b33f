/*
 * Learns which external column names belong to which DorrinexID data fields and suggests data
 * fields for a column by edit distance. Names are kept normalized, with spaces removed and in
 * lower case, in a SuggestionData dictionary. LoadFromJson reads that dictionary from a JSON file
 * and sets the path that SaveUpdates later writes to, so it must run first. UpdateByConfiguration
 * and AddDataColumn add names, and GetSortedDataFieldListForColumn ranks the stored fields against
 * a column name with CalcLevenshteinDistance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Common.Business.Anl.ImportTool.Configuration;
namespace Common.Business.Anl.ImportTool.ExternalDataToDorrinexID
{
   public class DorrinexIDSuggestion
   {
       private SuggestionData suggestionData = new SuggestionData();
       private string filePath;
       
       public void LoadFromJson(string filePath)
       {
           this.filePath = filePath;
           // Read or parse errors are only traced. The current data then stays as it was, just as
           // it does when the file is missing.
           try
           {
			   if (File.Exists(filePath))
			   {
					string jsonData = File.ReadAllText(filePath);
					suggestionData = JsonConvert.DeserializeObject<SuggestionData>(jsonData);
			   }
           }
           catch (Exception ex)
           {
               Static.Trace.TraceEvent(TraceEventType.Error, 0, ex.Message);
           }
       }

       public bool SaveUpdates()
       {
           Static.TraceMethodBegin();
           bool result = false;
           try
           {
               // Reads the file again into a second instance, so anything written to it since this
               // instance was loaded is taken into account.
               DorrinexIDSuggestion update = new DorrinexIDSuggestion();
               update.LoadFromJson(filePath);
               int isNewerVersion = Compare(update);
               // Compare returns -1 when the file holds a name or field missing here, even if this
               // instance also has new ones. It returns 1 when this instance only adds to the
               // file. It returns 0 when both match, which leaves the file untouched and returns
               // false.
               if (isNewerVersion < 0)
               {
					throw new Exception("SuggestionCriteria verringert");
               }
               else if (isNewerVersion > 0)
               {
					string jsonData = JsonConvert.SerializeObject(suggestionData, Formatting.Indented);

					File.WriteAllText(filePath, jsonData);
					Static.Trace.TraceInformation("SuggestionData aktualisiert");
                    result = true;
                }
           }
           catch (Exception ex)
           {
               // sowas wegwerfen ist zwar nicht die feine Art aber notwendig, da veraltete Definitionen sonst andere gute wegwerfen
               throw ex;
           }
           Static.TraceMethodEnd(result);
           return result;
       }

       public void AddDataColumn(string columnName, string dataFieldDorrinexId)
       {
			int tmp;
			/* bei Dateien mit Keinkopfbez ist der Spaltenname immer nur die Spaltennummer (1.,2.,...)
             * und damit soll kein Spaltenname als "gueltig" immer ignoriert werden*/
			if (String.IsNullOrWhiteSpace(columnName) 
					|| Int32.TryParse(columnName, out tmp))
			{
				return;
			}

			SuggestionCriteria suggestionObj;
           if (!suggestionData.DataFieldSuggestionCriterias.TryGetValue(dataFieldDorrinexId, out suggestionObj))
           {
               suggestionObj = new SuggestionCriteria();
               suggestionData.DataFieldSuggestionCriterias.Add(dataFieldDorrinexId, suggestionObj);
           }
           // Normalized before storing, so "Anl Nummer" and "anlnummer" end up as one entry, and
           // the HashSet drops repeats.
           suggestionObj.AddColumn(columnName.Replace(" ", "").ToLower());
       }

       public void UpdateByConfiguration(ImportConfigurationBase configuration)
       {
           foreach(SourceFile sourceFile in configuration.SourceFileList)
           {
                foreach(DataColumn column in sourceFile.DataColumns)
                {
                    // The name is looked up for every column, but only columns with an assigned
                    // data field and a DorrinexID are recorded.
                    string colName = GetColumnName(configuration, sourceFile, column);
	            	if ((column.AssignedDataField != null) && !string.IsNullOrEmpty(column.DorrinexID))
                    {
                        AddDataColumn(colName, column.DorrinexID);
                    }
                }
           }
       }
        /// <summary>
        /// Vergleicht zwei DorrinexIDSuggestion Objekte und gibt je nachdem an welches mehr hat
        /// </summary>
        /// <param name="obj2"></param>
        /// <returns>
        /// -1, wenn obj2 Daten hat, die hier fehlen
        /// 0, wenn beide gleich sind
        /// 1, wenn obj2 veraltet ist
        /// </returns>
        public int Compare(DorrinexIDSuggestion obj2)
        {
            // hasMoreFields marks data present here but not in obj2, and hasLessFields marks the
            // reverse. Both loops are needed because each one only sees the keys of one side.
            // hasLessFields decides first: if this has only field A and obj2 only field B, the
            // result is -1.
            bool hasMoreFields = false;
            bool hasLessFields = false;
            foreach (var obj1SuggestionCriteria in suggestionData.DataFieldSuggestionCriterias)
            {
                SuggestionCriteria obj2SuggestionCriteria;
                if (obj2.suggestionData.DataFieldSuggestionCriterias.TryGetValue(obj1SuggestionCriteria.Key, out obj2SuggestionCriteria))
                {
                    var compare = obj1SuggestionCriteria.Value.Compare(obj2SuggestionCriteria);
                    if (compare < 0)
                    {
                        hasLessFields = true;
                    } else if (compare > 0)
                    {
                        hasMoreFields = true;
                    }
                }
                else
                {
                    hasMoreFields = true;
                }
            }
            foreach (var obj1SuggestionCriteria in obj2.suggestionData.DataFieldSuggestionCriterias)
            {
                SuggestionCriteria obj2SuggestionCriteria;
                if (suggestionData.DataFieldSuggestionCriterias.TryGetValue(obj1SuggestionCriteria.Key, out obj2SuggestionCriteria))
                {
                    // The roles are swapped here, since obj1SuggestionCriteria comes from obj2, so
                    // a negative result means this instance has more names.
                    var compare = obj1SuggestionCriteria.Value.Compare(obj2SuggestionCriteria);
                    if (compare < 0)
                    {
                        hasMoreFields = true;
                    }
                    else if (compare > 0)
                    {
                        hasLessFields = true;
                    }
                } else
                {
                    hasLessFields = true;
                }
            }
            if (hasLessFields)
                return -1;
            else if (hasMoreFields)
                return 1;
            else
                return 0;
        }
       
       public IEnumerable<string> GetSortedDataFieldListForColumn(ImportConfigurationBase configuration, SourceFile sourceFile, DataColumn column)
       {
           // Stays null when the column has no usable name, so callers get null rather than an
           // empty sequence.
           IEnumerable<string> result = null;
           string colName = GetColumnName(configuration, sourceFile, column);
            List<Tuple<int, string>> distanceList = null;
            if (!String.IsNullOrWhiteSpace(colName))
           {
               colName = colName.Replace(" ", "").ToLower();
               distanceList = new List<Tuple<int, string>>();
                foreach (var iter in suggestionData.DataFieldSuggestionCriterias)
               {
                   // A field's distance is the smallest distance between the column name and any
                   // of its stored names.
                   var dist = iter.Value.Names.Min((name) =>
                   {
                       return CalcLevenshteinDistance(name.Replace(" ", "").ToLower(), colName);
                   });
                   // The allowed distance grows with name length, because dist must be below
                   // ceil(length / 10). A 10-character name has limit 1 and so needs an exact
                   // match. A 25-character name has limit 3 and accepts up to 2 edits.
                   if (dist < Math.Ceiling((double)colName.Length / 10))
                   {
                       distanceList.Add(new Tuple<int,string>(dist, iter.Key));
                   }
               }
				// Nearest data fields come first. The query is evaluated only when the caller
				// enumerates it.
				result =
					from iter in distanceList
					orderby iter.Item1
					select iter.Item2;
			}
            return result;
       }


       /// <summary>
       /// Calculates the Levenshtein distance between two strings,
       /// the integer result represents the number of single-character edits
       /// required to change one word into the other.
       /// </summary>
       /// <param name="s">The first string.</param>
       /// <param name="t">The second string.</param>
       /// <returns>The edit distance.</returns>
       public static int CalcLevenshteinDistance(string s, string t)
       {
           int n = s.Length;
           int m = t.Length;
           // d[i, j] holds the distance between the first i characters of s and the first j
           // characters of t, so d[n, m] is the result.
           int[,] d = new int[n + 1, m + 1];

           if (n == 0)
               return m;

           if (m == 0)
               return n;

           // Row and column zero hold the cost of building a prefix from nothing, that is i
           // deletions or j insertions.
           for (int i = 0; i <= n; d[i, 0] = i++) ;
           for (int j = 0; j <= m; d[0, j] = j++) ;


           for (int i = 1; i <= n; i++)             
               for (int j = 1; j <= m; j++)
               {                  
                   int cost = (t[j - 1] == s[i - 1]) ? 0 : 1;                   
                   // Takes the cheapest of deleting, inserting or substituting, where substituting
                   // equal characters is free. For "kitten" and "sitting" this gives 3.
                   d[i, j] = Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + cost);               
               }

           return d[n, m];
       }

       private string GetColumnName(ImportConfigurationBase configuration, SourceFile sourceFile, DataColumn column)
       {
            string colName = "";
            // File-system sources take the name from the column's value in the first row that
            // GetDataRows returns. Other sources use ExternalDataColumnName. The result is an
            // empty string when that row or its value is missing.
            if (configuration.ConfigSourceType == ImportConfigurationBase.SourceType.FileSystem || configuration.ConfigSourceType == ImportConfigurationBase.SourceType.FileSystemColDefined)
            {
                var columnRows = sourceFile.GetDataRows(0, 1, false);
                DataRow firstRow = columnRows?.FirstOrDefault();
                if(firstRow != null && firstRow.TryGetValue(column, out var nameObj) && nameObj != null)
                    colName = nameObj.ToString();
            } else
            {
                colName = column.ExternalDataColumnName;
            }
            return colName;
        }
    }

    /// <summary>
    /// Set of normalized column names seen for one data field. Compare returns -1 if obj2 has a
    /// name missing here, which is checked first. It returns 1 if only this set has extras and 0 if
    /// the sets are equal, so {a, b} against {a, c} gives -1.
    /// </summary>
    public class SuggestionCriteria
    {
        public HashSet<string> Names { get; private set; } = new HashSet<string>();
       public void AddColumn(string columnName)
       {
            Names.Add(columnName);
       }
        public int Compare(SuggestionCriteria obj2)
        {
            bool hasMoreFields = false;
            bool hasLessFields = false;
            foreach (var name in Names)
            {
                if(!obj2.Names.Contains(name))
                    hasMoreFields = true;
            }
            foreach (var name in obj2.Names)
            {
                if (!Names.Contains(name))
                    hasLessFields = true;
            }
            if (hasLessFields)
                return -1;
            else if (hasMoreFields)
                return 1;
            else
                return 0;
        }
    }

    public class SuggestionData
    {
        public Dictionary<string, SuggestionCriteria> DataFieldSuggestionCriterias { get; private set; } = new Dictionary<string, SuggestionCriteria>();
    }
}
