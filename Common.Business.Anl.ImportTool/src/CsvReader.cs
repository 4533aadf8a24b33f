/*
 * Reads a delimited text file into LineInfoList, one CsvLineInfo per non-empty line, and writes
 * such lines back out. ReadCsv walks each line with a read index. At each field,
 * CheckTextDelimiter looks at the next character, skips an opening text delimiter and returns the
 * sequence that ends the field; ReadCsv then cuts the field up to that sequence. BuildLine turns
 * one line back into text and wraps flagged fields, and WriteCsv calls it for every stored line.
 * LineInfoList is the state that reading and writing share, and each ReadCsv call replaces its
 * contents.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Common.Business.Anl.ImportTool
{
    public class CsvReader
    {
        /// <summary>
        /// Cleared and refilled by every ReadCsv call; the setter lets lines built elsewhere be
        /// written by WriteCsv.
        /// </summary>
        private List<CsvLineInfo> lineInfoList = new List<CsvLineInfo>();
        public List<CsvLineInfo> LineInfoList
        {
            get { return lineInfoList; }
            set { lineInfoList = value; }
        }

        public CsvReader()
        {

        }

        public void ReadCsv(string csvFile, char fieldDelimiter, char textDelimiter)
        {
            // FileShare.ReadWrite lets the file be opened while another process still has it open
            // for writing.
            using (var file = new FileStream(csvFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                ReadCsv(file, fieldDelimiter, textDelimiter);
            }
        }

        public void ReadCsv(Stream fileStream, char fieldDelimiter, char textDelimiter)
        {
            lineInfoList.Clear();
            // Rewinds so the whole stream is parsed whatever its current position; the stream must
            // support seeking.
            fileStream.Seek(0, SeekOrigin.Begin);
            var reader = new StreamReader(fileStream, System.Text.Encoding.Default);
            // Position within the current line; CheckTextDelimiter may move it past an opening
            // text delimiter, and it is reset after every line.
            var readStartIndex = 0;

            var fieldDel = fieldDelimiter.ToString();
            while (!reader.EndOfStream)
            {
                var line = reader.ReadLine();

                if (line.Length == 0)
                    continue;

                // Appending a trailing field delimiter means every field, including the last, is
                // ended by a delimiter the search below can find.
                if (!line.EndsWith(fieldDel))
                    line += fieldDel;

                var lineInfo = new CsvLineInfo();
                var noField = false;
                while (!noField)
                {
                    var fieldInfo = new CsvFieldInfo();
                    // tDel is the sequence that ends this field: the field delimiter alone, or the
                    // text delimiter followed by it when the field opened with a text delimiter.
                    var tDel = CheckTextDelimiter(ref fieldInfo, line, ref readStartIndex, fieldDelimiter, textDelimiter);

                    // Example with ';' and '"': a;"b;c";d becomes a;"b;c";d; and yields a, then
                    // b;c (flagged), then d, then an empty field, because inside quotes only the
                    // quote-plus-delimiter pair ends a field.
                    var lastIndex = line.IndexOf(tDel, readStartIndex, StringComparison.Ordinal);
                    string fieldValue;
                    if (lastIndex != -1)
                    {
                        fieldValue = line.Substring(readStartIndex, lastIndex - readStartIndex);

                        readStartIndex = lastIndex + tDel.Length;
                        noField = false;
                    }
                    else
                    {
                        // Reached when a field opened with a text delimiter has no closing pair;
                        // the field then runs to the next field delimiter, keeps the opening
                        // delimiter as text and is stored unflagged.
                        var index = line.IndexOf(fieldDelimiter, readStartIndex);
                        if (fieldInfo.TextDelimiter || index >= 0)
                        {
                            fieldInfo.TextDelimiter = false;
                            // For "x the line becomes "x; with readStartIndex 1 and index 2, so
                            // Substring(0, 2) gives "x and readStartIndex moves to 3, the end of
                            // the line.
                            if (index - readStartIndex + 1 > 0)
                                fieldValue = line.Substring(readStartIndex - 1, index - readStartIndex + 1);
                            else
                                fieldValue = line.Substring(readStartIndex - 1);

                            readStartIndex += fieldValue.Length;
                        }
                        else
                        {
                            fieldValue = line.Substring(readStartIndex);
                        }

                        // Ends the line when no field delimiter remains or the read index has
                        // reached the end.
                        if (index < 0 || readStartIndex >= line.Length)
                            noField = true;
                    }

                    fieldInfo.FieldValue = fieldValue;
                    lineInfo.Add(fieldInfo);
                    // When the cut consumed the appended final delimiter, an empty field is added
                    // and the line ends: a;b yields a, b and an empty third field, which BuildLine
                    // writes back as a;b; .
                    if (readStartIndex >= line.Length && lastIndex != -1)
                    {
                        fieldInfo = new CsvFieldInfo();
                        fieldInfo.FieldValue = string.Empty;

                        fieldInfo.TextDelimiter = false;
                        lineInfo.Add(fieldInfo);

                        noField = true;
                    }
                }

                lineInfoList.Add(lineInfo);
                // readStartIndex is declared outside the line loop, so it must start at 0 again
                // for the next line.
                readStartIndex = 0;
            }
            // Closing the StreamReader also closes the underlying stream, including one passed in
            // by the caller.
            reader.Close();
        }

        /// <summary>
        /// Overwrites path with every stored line, with no formula substitution; the text delimiter
        /// comes first here, the reverse of ReadCsv's parameter order.
        /// </summary>
        public void WriteCsv(string path, char textDelimiter, char fieldDelimiter)
        {
            var stream = new StreamWriter(path, false, System.Text.Encoding.Default);
            foreach (var line in lineInfoList)
            {
                stream.WriteLine(BuildLine(line, textDelimiter, fieldDelimiter, string.Empty, string.Empty));
            }

            stream.Close();
        }

        /// <summary>
        /// Joins the fields with fieldDelimiter and wraps flagged fields in textDelimiter. When
        /// newFormula is non-empty, the third field is replaced by newFormula and the fourth by
        /// accountRange, and each keeps that field's wrapping.
        /// </summary>
        public string BuildLine(CsvLineInfo lineInfo, char textDelimiter, char fieldDelimiter, string newFormula, string accountRange)
        {
            var lineString = string.Empty;
            var tDel = string.Empty;

            var rangeFormulaString = string.Empty;
            var i = 1;
            foreach (var fieldInfo in lineInfo)
            {
                // Trims trailing whitespace in place, so building a line also changes the stored
                // field values.
                if (!string.IsNullOrEmpty(fieldInfo.FieldValue))
                    fieldInfo.FieldValue = fieldInfo.FieldValue.TrimEnd();
                if (fieldInfo.TextDelimiter)
                {
                    tDel = textDelimiter.ToString();
                    rangeFormulaString = textDelimiter.ToString();
                }
                else
                {
                    tDel = string.Empty;
                    rangeFormulaString = string.Empty;
                }

                if (!newFormula.Equals(string.Empty))
                {
                    if (i == 3)
                        lineString += tDel + newFormula + rangeFormulaString;
                    else if (i == 4)
                    {
                        lineString += tDel + accountRange + rangeFormulaString;
                    }
                    else
                        lineString += tDel + fieldInfo.FieldValue + rangeFormulaString;
                }
                else
                    lineString += tDel + fieldInfo.FieldValue + rangeFormulaString;

                // i is the 1-based position, so every field except the last is followed by a
                // delimiter: three fields give two delimiters.
                if (lineInfo.Count > i)
                    lineString += fieldDelimiter.ToString();

                i++;
            }

            return lineString;
        }

        /// <summary>
        /// On a text delimiter this flags the field, steps the index past it and returns text
        /// delimiter plus field delimiter as the field's end; otherwise it returns the field
        /// delimiter alone. readStartIndex must point inside the line.
        /// </summary>
        private string CheckTextDelimiter(ref CsvFieldInfo fieldInfo, string line, ref int readStartIndex, char fieldDelimiter, char textDelimiter)
        {
            var txd = System.Convert.ToChar(line.Substring(readStartIndex, 1));
            if (txd.Equals(textDelimiter))
            {
                fieldInfo.TextDelimiter = true;
                readStartIndex = readStartIndex + 1;
                return textDelimiter + fieldDelimiter.ToString();
            }

            fieldInfo.TextDelimiter = false;
            return fieldDelimiter.ToString();
        }
    }
}
