/*
 * Exception carrying a message, thrown by the OAuth2 provider when sign-in, refresh or sign-out
 * fails.
 */
using System;

namespace TelroVo.OneClick.Connector.Exceptions
{
    public class PortalException : ApplicationException
    {
        public PortalException(string message)  : base (message)
        {

        }
    }
}
