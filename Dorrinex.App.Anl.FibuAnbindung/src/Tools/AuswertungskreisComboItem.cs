/*
 * Wraps an Auswertungskreis so that anything displaying items through ToString shows its
 * Bezeichnung while the object itself stays reachable.
 */
namespace Dorrinex.App.Anl.FibuAnbindung.Tools
{
    class AuswertungskreisComboItem
    {
        public AuswertungskreisComboItem(WeldeVia.Definitions.Auswertungskreis auswertungskreis) : base()
        {
            AuswKreis = auswertungskreis;
        }

        public WeldeVia.Definitions.Auswertungskreis AuswKreis { get; set; }

        public override string ToString()
        {
            // A null AuswKreis, which the constructor and setter both accept, makes this throw
            // NullReferenceException.
            return AuswKreis.Bezeichnung;
        }
    }
}
