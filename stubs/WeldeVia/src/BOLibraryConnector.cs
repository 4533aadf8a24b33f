// Stand-in for weldevia.BOLibraryConnector, the engine's own entry point for managed callers: hands
// out an opened BOLibrary over the same data as ResourceConnection.
using WeldeVia.Definitions;

namespace weldevia
{
    public class BOLibraryConnector
    {
        public IBOLibrary GetLibrary() => GetLibrary("", "");

        public IBOLibrary GetLibrary(string user, string passwort)
        {
            var library = new BOLibrary();
            return library.Open(user, passwort) ? library : null;
        }
    }
}
