/*
 * Holds one report line: its text, whether it is shown bold, and its BuchungsKreisOderVariante
 * number, all set only in the constructor.
 */
using System;

namespace Common.Business.Anl.ImportTool.Convert.Protokoll
{
    public class ProtokollItem
    {
        public ProtokollItem(string message, bool bold, ulong buchungsKreisOderVariante)
        {
            Message = message;
            Bold = bold;
            BuchungsKreisOderVariante = buchungsKreisOderVariante;
        }
        public string Message { get; private set; }
        public bool Bold { get; private set; }
        public ulong BuchungsKreisOderVariante { get; private set; }
    }
}
