/*
 * Result of one login attempt, where a non-empty Error marks it as failed.
 */
namespace TelroVo.OneClick.Connector.Model
{
    public class AuthorizationResponse
    {
        public bool IsError => !string.IsNullOrEmpty(Error);

        public string Error { get; internal set; }
    }
}
