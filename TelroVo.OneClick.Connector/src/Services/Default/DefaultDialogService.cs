/*
 * Fallback with no login UI: asking it for a login view always throws PortalException.
 */
using TelroVo.OneClick.Connector.Exceptions;

namespace TelroVo.OneClick.Connector.Services.Default
{
    internal class DefaultDialogService : IDialogService
    {
        public ILoginView CreateLoginView()
        {
            throw new PortalException("no login view available!");
        }
    }
}
