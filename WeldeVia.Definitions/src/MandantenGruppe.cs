/*
 * Names a Mandant group by number and description, with no behavior.
 */
namespace WeldeVia.Definitions
{
    public class MandantenGruppe
    {
        #region Properties

        public int Nr { get; set; }
        public string Bezeichnung { get; set; }

        #endregion
    }
}
