/*
 * Collects warnings, errors and protocol entries in static lists shared by the whole process until
 * a caller reads or clears them. The string-only AddWarning and AddError also trace the message
 * and skip duplicates. Protocol entries are de-duplicated per message and
 * buchungsKreisOderVariante.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Common.Business.Anl.ImportTool.Convert;
using Common.Business.Anl.ImportTool.Convert.Protokoll;
using WeldeVia.Definitions.Anl;

namespace Common.Business.Anl.ImportTool
{
    public static class TraceHelper
    {
        private static readonly List<string> _warning = new List<string>();
        private static readonly List<string> _error = new List<string>();
        private static readonly List<ProtokollItem> protokoll = new List<ProtokollItem>();

        public static readonly ulong BuchungsKreisOderVarianteKeine = 0;

        private static void AddToListIfNew(List<string> list, string message)
        {
            if (!list.Contains(message))
                list.Add(message);
        }

        public static void AddWarning(string warning)
        {
            Static.Trace.TraceEvent(TraceEventType.Warning, 0, warning);
            AddToListIfNew(_warning, warning);
        }

        /// <summary>
        /// Appends to the warning list, prefixed with the item's number, additional number and
        /// variante, without tracing and without the duplicate check.
        /// </summary>
        internal static void AddWarning(string warning, WirtschaftsgutStamm wgStamm)
        {
            _warning.Add($"Wirtschaftsgut {wgStamm.Nummer}/{wgStamm.ZusatzNummer}-{wgStamm.Variante}: {warning}");
        }

        public static void AddError(string error)
        {
            Static.Trace.TraceEvent(TraceEventType.Error, 0, error);
            AddToListIfNew(_error, error);
        }

        /// <summary>
        /// Both item-qualified AddError overloads append to the warning list, not the error list,
        /// so their messages are returned by GetWarnings.
        /// </summary>
        internal static void AddError(string error, WirtschaftsgutStamm wgStamm)
        {
            _warning.Add($"Wirtschaftsgut {wgStamm.Nummer}/{wgStamm.ZusatzNummer}-{wgStamm.Variante}: {error}");
        }
        internal static void AddError(string error, IWirtschaftsgut wg)
        {
            _warning.Add($"Wirtschaftsgut {wg.Nummer}/{wg.ZusatzNummer}-{wg.BuchungsKreisOderVariante}: {error}");
        }


        public static List<string> GetWarnings(bool clear = true)
        {
            // The copy is taken before clearing, so the caller keeps the messages while the shared
            // list starts empty.
            var sendWarnings = new List<string>(_warning);
            if (clear) _warning.Clear();
            return sendWarnings;
        }

        public static List<string> GetErrors(bool clear = true)
        {
            var sendErrors = new List<string>(_error);
            if (clear) _error.Clear();
            return sendErrors;
        }

        public static void ClearWarnings()
        {
            _warning.Clear();
        }

        public static void ClearErrors()
        {
            _error.Clear();
        }

        public static void ClearProtokoll()
        {
            protokoll.Clear();
        }

        public static void AddProtokollMessageBold(string message, ulong buchungsKreisOderVariante)
        {
            // An entry is a duplicate only when both message and buchungsKreisOderVariante match,
            // so the same text can appear once per value; the first call for a pair fixes its Bold
            // flag.
            if (protokoll.Find(item => (item.Message.Equals(message) && item.BuchungsKreisOderVariante == buchungsKreisOderVariante)) == null)
                protokoll.Add(new ProtokollItem(message, true, buchungsKreisOderVariante));
        }

        public static void AddProtokollMessage(string message, ulong buchungsKreisOderVariante)
        {
            if (protokoll.Find(item => (item.Message.Equals(message) && item.BuchungsKreisOderVariante == buchungsKreisOderVariante)) == null)
                protokoll.Add(new ProtokollItem(message, false, buchungsKreisOderVariante));
        }

        public static string GetProtokoll()
        {
            var retVal = "";
            foreach (var info in protokoll)
            {
                // Entries not added as bold get the prefix WARNUNG:, and each entry ends with a
                // newline.
                if (!info.Bold)
                    retVal += "WARNUNG: ";
                retVal += info.Message;
                retVal += "\n";
            }

            return retVal;
        }

        public static List<ProtokollItem> GetProtokollItems()
        {
            // Returns the live list, so changes the caller makes alter the stored protocol.
            return protokoll;
        }
    }
}
