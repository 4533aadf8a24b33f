// Stand-in for the engine's evaluation circles (Auswertungskreise) of a client: "Auswertungskreis"
// records of the client (Nummer, Bezeichnung); a client without them has the one standard circle.
using System.Collections.Generic;
using System.Linq;
using WeldeVia.Definitions;

namespace weldevia
{
    public partial class Mandant
    {
        public List<Auswertungskreis> LoadAuswertungskreise()
        {
            var kreise = _bestand.Alle("Auswertungskreis", _satz.Mandant).OrderBy(s => s.Get<int>("Nummer"))
                .Select(s => new Auswertungskreis(s["Bezeichnung"], s.Get<int>("Nummer"), new List<Buchungskreis>())).ToList();
            return kreise.Count > 0 ? kreise : new List<Auswertungskreis> { new Auswertungskreis() };
        }
    }
}
