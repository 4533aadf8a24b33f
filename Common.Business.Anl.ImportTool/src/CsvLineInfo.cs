/*
 * One CSV line, as its fields in column order.
 */
using System.Collections.Generic;

namespace Common.Business.Anl.ImportTool
{
    public class CsvLineInfo : List<CsvFieldInfo>
    {
    }
}
