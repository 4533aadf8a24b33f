/*
 * States of a single Inventur entry, numbered implicitly, so Vorhanden is 0 and Mehrfachzuordnung
 * is 4.
 */
namespace WeldeVia.Definitions.Anl
{
    public enum InventurEintragStatusEnum
    {
        Vorhanden, 
        Verschrottet,
        NichtVorhanden,
        Erfasst,
        Mehrfachzuordnung
    }
}
