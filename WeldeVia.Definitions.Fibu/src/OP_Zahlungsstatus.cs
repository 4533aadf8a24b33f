/*
 * Payment state of an IOP; Offen is 0 and so the default.
 */
namespace WeldeVia.Definitions.Fibu
{
    public enum OP_Zahlungsstatus
    {
        Offen = 0,
        Bezahlt,
        Gesperrt,
        ZurZahlungFreigegeben
    }
}
