/*
 * Reads a delimited text file into LineInfoList and writes such a list back, using
 * Encoding.Default both ways. Each non-empty line becomes one CsvLineInfo, and each field one
 * CsvFieldInfo holding its value and whether it was wrapped in the text delimiter. ReadCsv walks
 * each line with a shared start index and asks CheckTextDelimiter which marker ends the current
 * field. BuildLine rebuilds one line and is used by WriteCsv.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Common.Business.Anl.Inventur
{
    /// <summary>
    /// Verwendung von CsvReader
    /// </summary>
    public class CsvReader
    {
        private readonly string csvFile;
        /// <summary>
        /// Replaced wholesale by the setter and cleared at the start of every ReadCsv, so a read
        /// discards earlier content.
        /// </summary>
        private List<CsvLineInfo> lineInfoList = new List<CsvLineInfo>();

        public List<CsvLineInfo> LineInfoList
        {
            get { return lineInfoList; }
            set { lineInfoList = value; }
        }

        /// <summary>
        /// Class Constructor
        /// </summary>
        public CsvReader(string file)
        {
            csvFile = file;
        }

        /// <summary>
        /// Read .csv file
        /// </summary>
        /// <param name="fieldDelimiter">Field delimiter</param>
        /// <param name="textDelimiter">Text delimiter</param>
        public void ReadCsv(char fieldDelimiter, char textDelimiter)
        {
            lineInfoList.Clear();
            // FileShare.ReadWrite lets the file be read while another process holds it open for
            // writing.
            var fileStream = new FileStream(csvFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            var sr = new StreamReader(fileStream, Encoding.Default);
            // Index of the next unread character in the current line.
            int readStartIndex = 0;
            while (!sr.EndOfStream)
            {
                string line = sr.ReadLine();
                // Empty lines produce no CsvLineInfo.
                if (line.Length != 0)
                {
                    var lineInfo = new CsvLineInfo();
                    bool isEndOfField = false;
                    while (!isEndOfField)
                    {
                        var fieldInfo = new CsvFieldInfo();
                        string strField;
                        // With ; and " as delimiters, "a;b";c starts with a quote, so the start
                        // moves to 1 and the end marker is "; found at 4, giving a;b and start 6;
                        // the next field has no quote, no further ; is found, and the rest c ends
                        // the line.
                        string txtDel = CheckTextDelimiter(ref fieldInfo, line, ref readStartIndex, fieldDelimiter, textDelimiter);
                        int fieldDelimiterIndex = line.IndexOf(txtDel, readStartIndex, StringComparison.Ordinal);

                        if (fieldDelimiterIndex != -1)
                        {
                            strField = line.Substring(readStartIndex, fieldDelimiterIndex - readStartIndex);
                            readStartIndex = fieldDelimiterIndex + txtDel.Length;
                            isEndOfField = false;
                        }
                        else
                        {
                            // A quoted last field has no marker with a following field delimiter,
                            // so its value ends at the next text delimiter: for x;"y" the second
                            // field is y.
                            int indexOfLastTextDelimiter = fieldInfo.TextDelimiter ? line.IndexOf(textDelimiter, readStartIndex) : -1;
                            if (indexOfLastTextDelimiter >= 0)
                                strField = line.Substring(readStartIndex, indexOfLastTextDelimiter - readStartIndex);
                            else
                                strField = line.Substring(readStartIndex);
                            isEndOfField = true;
                        }
                        fieldInfo.FieldValue = strField;
                        lineInfo.Add(fieldInfo);


                        // Add last empty field
                        if (readStartIndex >= line.Length && fieldDelimiterIndex != -1)
                        {
                            fieldInfo = new CsvFieldInfo();
                            fieldInfo.FieldValue = string.Empty;
                            fieldInfo.TextDelimiter = false;
                            lineInfo.Add(fieldInfo);
                            isEndOfField = true;
                        }

                    }
                    lineInfoList.Add(lineInfo);
                    // readStartIndex lives outside the line loop, so it must be reset for the next
                    // line.
                    readStartIndex = 0;
                }
            }
            sr.Close();
        }

        /// <summary>
        /// Create .csv file
        /// </summary>
        /// <param name="path">path</param>
        /// <param name="textDelimiter">Text delimiter</param>
        /// <param name="fieldDelimiter">Field delimiter</param>
        public void WriteCsv(string path, char textDelimiter, char fieldDelimiter)
        {
            // The target file is overwritten, not appended to; an empty formula is passed so
            // fields are written unchanged apart from trimming.
            var sw = new StreamWriter(path, false, Encoding.Default);
            foreach (var lineInfo in lineInfoList)
            {
                sw.WriteLine(BuildLine(lineInfo, textDelimiter, fieldDelimiter, string.Empty,string.Empty));
            }
            sw.Close();
        }

        /// <summary>
        /// Takes CsvLineInfo and return a CSV format line
        /// </summary>
        /// <param name="lineInfo">CsvLineInfo to read from</param>
        /// <param name="textDelimiter">Text delimiter</param>
        /// <param name="fieldDelimiter">Field delimiter</param>
        /// <param name="newFormula">Update or new Formula</param>
        /// <param name="accountRange">Account Range</param>
        /// <returns>String - a line of a CSV</returns>
        public string BuildLine(CsvLineInfo lineInfo, char textDelimiter, char fieldDelimiter, string newFormula, string accountRange)
        {
            // Trailing whitespace is trimmed from each value and written back into its
            // CsvFieldInfo, so building a line changes the stored data. Fields a and quoted b with
            // ; and " give a;"b".
            string strLine = string.Empty;
            string textDelStart = string.Empty;
            string textDelEnd = string.Empty;
            int count = 1;
            foreach (var fieldInfo in lineInfo)
            {
                if(!string.IsNullOrEmpty(fieldInfo.FieldValue))
                    fieldInfo.FieldValue = fieldInfo.FieldValue.TrimEnd();
                if (fieldInfo.TextDelimiter)
                {
                    textDelStart = textDelimiter.ToString();
                    textDelEnd = textDelimiter.ToString();
                }
                else
                {
                    textDelStart = string.Empty;
                    textDelEnd = string.Empty;
                }

                // With a non-empty newFormula the third field's value is replaced by newFormula
                // and the fourth by accountRange, keeping each field's quoting; newFormula must
                // not be null.
                if (!newFormula.Equals(string.Empty))
                {
                    if (count == 3)
                        strLine = strLine + textDelStart + newFormula + textDelEnd;
                    else if (count == 4)
                        strLine = strLine + textDelStart + accountRange + textDelEnd;
                    else
                        strLine = strLine + textDelStart + fieldInfo.FieldValue + textDelEnd;
                }
                else
                    strLine = strLine + textDelStart + fieldInfo.FieldValue + textDelEnd;

                // Add Field delimiter if not end of line
                if (lineInfo.Count > count)
                    strLine += fieldDelimiter.ToString();

                count++;
            }

            return strLine;
        }

        /// <summary>
        /// Check if field value have a TextDelimiter
        /// </summary>
        /// <param name="fieldInfo">CsvFieldInfo refrence</param>
        /// <param name="line">Line of text to check for TextDelimiter</param>
        /// <param name="readStartIndex">Start index to read from</param>
        /// <param name="fieldDelimiter">Field delimiter</param>
        /// <param name="textDelimiter">Text delimiter</param>
        /// <returns></returns>
        private string CheckTextDelimiter(ref CsvFieldInfo fieldInfo, string line, ref int readStartIndex, char fieldDelimiter,
                                          char textDelimiter)
        {
            // Looks at the single character at readStartIndex, which must lie inside the line; a
            // leading text delimiter is skipped and the field must then end with text delimiter
            // plus field delimiter, otherwise with the field delimiter alone.
            if (Convert.ToChar(line.Substring(readStartIndex, 1)).Equals(textDelimiter))
            {
                fieldInfo.TextDelimiter = true;
                readStartIndex = readStartIndex + 1;

                return textDelimiter + fieldDelimiter.ToString();
            }
            fieldInfo.TextDelimiter = false;
            return fieldDelimiter.ToString();
        }
    }

    /// <summary>
    /// CsvFieldInfo contain field info
    /// </summary>
    public class CsvFieldInfo
    {
        public CsvFieldInfo()
        {
        }

        public CsvFieldInfo(string fValue, bool tDelimiter)
        {
            FieldValue = fValue;
            TextDelimiter = tDelimiter;
        }

        /// <summary>
        /// Field value
        /// </summary>
        public string FieldValue { get; set; }

        /// <summary>
        /// If field have a start and an end delimiter
        /// </summary>
        public bool TextDelimiter { get; set; }
    }

    /// <summary>
    /// CsvLineInfo contain Field info
    /// </summary>
    public class CsvLineInfo : List<CsvFieldInfo>
    {
    }

}
