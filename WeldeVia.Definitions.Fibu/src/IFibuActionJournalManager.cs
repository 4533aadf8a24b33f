/*
 * Hides the base GetContainer with `new` so it returns the Fibu journal container.
 */
namespace WeldeVia.Definitions.Fibu
{
    public interface IFibuActionJournalManager : IActionJournalManager
    {

        new IFibuActionJournalContainer GetContainer(ActionJournalCriteria criteria);
    }
}
