// The example's login UI for TelroVo.OneClick.Connector, which the caller hands in as IDialogService: typed input.
using System;
using System.IO;
using System.Threading.Tasks;
using TelroVo.OneClick.Connector.Model;
using TelroVo.OneClick.Connector.Services;

namespace Dorrinex.Examples.OneClick
{
    /// <summary>
    /// Dialog service and login view in one: asks for client number, user name and password until the validator
    /// accepts them, showing each error it reports; an empty user name (or the end of the input) cancels.
    /// </summary>
    public class ConsoleLoginView : IDialogService, ILoginView
    {
        private readonly string _url;

        private readonly TextReader _input;

        private readonly TextWriter _output;

        /// <param name="url">The `dorrinex online` instance the user signs in to, e.g. "dorrinex".</param>
        public ConsoleLoginView(string url, TextReader input, TextWriter output)
        {
            _url = url;
            _input = input;
            _output = output;
        }

        public ILoginView CreateLoginView()
        {
            return this;
        }

        public bool Show(Func<LoginData, Task<AuthorizationResponse>> authenticator)
        {
            while (true)
            {
                var loginData = new LoginData { Url = _url, ClientNumber = Ask("Client number"), UserName = Ask("User name") };
                if (string.IsNullOrEmpty(loginData.UserName))
                {
                    return false;
                }
                loginData.Password = Ask("Password");
                var response = Task.Run(() => authenticator(loginData)).Result;
                if (!response.IsError)
                {
                    return true;
                }
                _output.WriteLine(response.Error);
            }
        }

        private string Ask(string prompt)
        {
            _output.Write(prompt + ": ");
            return _input.ReadLine();
        }

        public void Dispose()
        {
        }
    }
}
