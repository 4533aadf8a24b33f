/*
 * Three-state value used for LandUndForstwirtschaft; Active is 0 and the default.
 */
namespace WeldeVia.Definitions.Fibu
{
    public enum State
    {
        Active = 0,
        Inactive,
        Undefined
    }
}
