/*
 * Topic for IFibuProject.GetAuswertungskreise; SDN, with value 0, is its only member.
 */
namespace WeldeVia.Definitions.Fibu
{
    public enum TargetTopic
    {
        SDN = 0
    }
}
