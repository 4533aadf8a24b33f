/*
 * Orders directory paths by the date in their last path segment when both segments are exactly in
 * ddMMyyyy form, so 01022020 sorts before 15012021 even though it is larger as text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Common.Business.Anl.ImportTool.IndividualSoftwareHacks {
    class DirectorySortddmmyyyy : IComparer<string> {
        public int Compare(string x, string y) {
            string nameX = Path.GetFileName(x);
            DateTime dateX, dateY;
            string nameY = Path.GetFileName(y);

            if (DateTime.TryParseExact(nameX, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateX)
                && DateTime.TryParseExact(nameY, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateY)) {
                return DateTime.Compare(dateX, dateY);
            }

            // Reached when either name is not a valid ddMMyyyy date, for example "backup" against
            // "15012021"; then the full paths, not just the names, are compared as strings.
            return string.Compare(x, y);
        }
    }
}
