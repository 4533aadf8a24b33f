/*
 * One entry of an inventory filter list: either the "Alle Inventuren" entry with ShowAll set, or
 * one run with employee, UUID, capture date and location number, whose ToString gives the display
 * text.
 */
using System;
namespace Common.Business.Anl.Inventur
{
    public class InventurFilterItem
    {

        public bool ShowAll { get; private set; }

        public string Name { get; private set; }
        public string Mitarbeiter { get; private set; }
        public string UUID { get; set; }
        public ulong StandortNummer { get; set; }

        public DateTime DatumErfasst { get; set; }

        public InventurFilterItem()
        {
            Name = "Alle Inventuren";
            ShowAll = true;
        }

        public InventurFilterItem(string mitarbeiter, string name, string uuid, DateTime datumErfasst, ulong standortNummer)
        {
            ShowAll = false;
            Name = name;
            Mitarbeiter = mitarbeiter;
            UUID = uuid;
            DatumErfasst = datumErfasst;
            StandortNummer = standortNummer;
        }

        /// <summary>
        /// With an employee the text is name, "vom", the date and then the employee after a comma;
        /// without employee only name and date; with the date still at DateTime.MinValue, as for
        /// the "all" entry, just the name.
        /// </summary>
        public override string ToString()
        {
            if(!string.IsNullOrEmpty(Mitarbeiter))
            {
                return $"{Name} vom {DatumErfasst.ToString("dd.MM.yyyy")}, {Mitarbeiter}";
            }

            if(DatumErfasst > DateTime.MinValue)
            {
                return $"{Name} vom {DatumErfasst.ToString("dd.MM.yyyy")}";
            }

            return Name;
        }
    }
}
