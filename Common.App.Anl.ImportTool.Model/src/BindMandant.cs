/*
 * Holds the settable fields of one Mandant entry: a convert flag, number, name, ID and an optional
 * BeraterNummer.
 */
using System;
namespace Common.App.Anl.ImportTool.Model
{
    public class BindMandant
    {
        public bool Convert { get; set; }

        public ulong Number { get; set; }

        public string Name { get; set; }

        public ulong ID { get; set; }

        public ulong? BeraterNummer { get; set; }

        public BindMandant()
        {
        }
    }
}
