using System;
using System.Net.Http;
using System.Threading.Tasks;
using TelroVo.OneClick.Connector.Model;

namespace TelroVo.OneClick.Connector.Services
{
    /// <summary>
    /// Interface to provide the required UI components for the authentication process.
    /// </summary>
    public interface IDialogService
    {
        /// <summary>
        /// Create a login UI component that interacts between the end user and the platform.
        /// </summary>
        ILoginView CreateLoginView();
    }

    /// <summary>
    /// Defines methods how the login process should react.
    /// </summary>
    public interface ILoginView : IDisposable
    {
        /// <summary>
        ///  This Method Shows the view and validates the content if the clicks the ok button.
        /// </summary>
        Boolean Show(Func<LoginData, Task<AuthorizationResponse>> authenticator);
    }
}
