/*
 * Wraps an optional date for display; ToString gives two-digit month, dot, four-digit year, or an
 * empty string when no date.
 */
using System;
namespace Common.App.Anl.ImportTool.Model
{
    public class BindMonthItem
    {
        public DateTime? Date { get; private set; }

        public BindMonthItem(DateTime? date)
        {
            this.Date = date;
        }

        public override string ToString()
        {
            return (!this.Date.HasValue) ? "" : this.Date.Value.ToString("MM.yyyy");
        }
    }
}
