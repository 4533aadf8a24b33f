namespace WeldeVia.Definitions.Fibu
{
    /// <summary>
    /// Genauere Herkunft einer Buchung (Stufe 1); der Zahlenwert geht in die Importdatei (Herkunft 1).
    /// </summary>
    public enum BuchungsherkunftDetail
    {
        keineBuchungsherkunftDetail = 0,
        CoraixxObs,
        AddionRcltIntern,
        CustomerCorrection
    }

    public static class WirtschaftsjahrExtensions
    {
        public static bool IsKreditorKonto(this IWirtschaftsjahr wj, ulong kontoNr)
        {
            using (IKonto konto = wj.GetKonto(kontoNr))
                return konto?.KontoArt == KontoArt.KreditorKonto;
        }
    }
}
