// Example: what the booking engine does for the ML booking queue. The client's transfer is switched on
// in the given phase (what the ML dashboard saves), then for each booking of the client in the engine
// the engine's call after saving a booking is made: CppCallNetApi.JournalOneBuchung with client,
// fiscal-year start and booking id. The journal files (.learn, .predict) appear in the client's queue
// folder <%APPDATA%\DORRINEX>\OfficeProfile\6\0\MachineLearning\1\<client>\ToUpload.
// Usage: mono JournalOneBuchung.exe <client> <Learn|PredictAndValidate|PredictAndBook> [booking number ...]
using System;
using System.Linq;
using Common.Business.ReWe.ML.Business.Tools;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Fibu;

internal static class Program
{
    private static int Main(string[] args)
    {
        if (args.Length < 2 || !uint.TryParse(args[0], out uint mandantNr) || !Enum.TryParse(args[1], out MandantPhase phase))
        {
            Console.Error.WriteLine("Usage: JournalOneBuchung.exe <client> <Learn|PredictAndValidate|PredictAndBook> [booking number ...]");
            return 1;
        }
        var buchungsNummern = args.Skip(2).Select(ulong.Parse).ToList();
        var api = new CppCallNetApi();
        using (IBOLibrary library = ResourceConnection.ConnectToLibrary(ResourceConnection.ConnectionType.DORRINEX, "", ""))
        using (IMandant mandant = library.GetMandant(mandantNr, false))
        using (var projekt = (IFibuProject)mandant.GetProject(ProjektSachgebiet.Fibu, 0))
        {
            var mandantStates = MandantStates.GetMandantStates(new MandantIdent(mandantNr, false));
            var state = mandantStates.GetSystemState(MachineLearningSystem.Coraixx);
            state.SupplyState = MandantSupplyState.Active;
            state.MandantPhase = phase;
            state.SupplySinceWjBeginn = projekt.GetWJAt(0).Beginn;
            mandantStates.Write();

            for (int i = 0; i < projekt.AnzahlWJ; i++)
            {
                IWirtschaftsjahr wj = projekt.GetWJAt(i);
                foreach (IBuchung buchung in wj.GetBuchungen())
                {
                    if (buchungsNummern.Count > 0 && !buchungsNummern.Contains(buchung.BuchungsNr))
                        continue;
                    string errors = "", warnings = "", errorMessage = "", logFile = "";
                    Guid id = buchung.GetCreateBuchungsGuid(true);
                    api.JournalOneBuchung($"Mandant={mandantNr};Kanzleimandant=false;WJBeginn={wj.Beginn:d};BuchungsId={id}",
                        ref errors, ref warnings, ref errorMessage, ref logFile);
                    Console.WriteLine($"Buchung {buchung.BuchungsNr} ({id}): {(string.IsNullOrEmpty(errorMessage) ? "journalisiert" : errorMessage)}");
                }
            }
        }
        return 0;
    }
}
