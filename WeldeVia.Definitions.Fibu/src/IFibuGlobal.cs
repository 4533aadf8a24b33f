/*
 * Adds Offenlegung and Difin container access to the global project data factory.
 */
namespace WeldeVia.Definitions.Fibu
{
    public interface IFibuGlobal : IGlobalProjectDataFactory
    {
        IOffenlegungContainer GetOffenlegungContainer();

        IDifinContainer GetDifinContainer();
    }
}
