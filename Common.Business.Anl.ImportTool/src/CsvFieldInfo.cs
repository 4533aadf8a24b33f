/*
 * Holds one CSV field's text and whether it was enclosed in the text delimiter.
 */
namespace Common.Business.Anl.ImportTool
{
    public class CsvFieldInfo
    {
        public CsvFieldInfo()
        {
        }

        public CsvFieldInfo(string fValue, bool tDelimiter = false)
        {
            FieldValue = fValue;
            TextDelimiter = tDelimiter;
        }

        public string FieldValue { get; set; }
        public bool TextDelimiter { get; set; }
    }
}
