/*
 * Keeps portal member tokens in a dictionary keyed by member id, so they last only as long as this
 * store instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TelroVo.OneClick.Connector.Model;
using TelroVo.OneClick.Connector.Services;

namespace TelroVo.OneClick.Connector.Services.Default
{
    public class TransientTokenStore : ITokenStore
    {
        private Dictionary<Guid, PortalMemberToken> _tokenStorage;

        public TransientTokenStore()
        {
            _tokenStorage = new Dictionary<Guid, PortalMemberToken>();
        }

        /// <summary>
        /// Select is lazy, so the sequence reads the dictionary when it is enumerated, not when
        /// this task completes.
        /// </summary>
        public Task<IEnumerable<PortalMemberToken>> AllAsync()
        {
            return Task.FromResult(_tokenStorage.Select(x => x.Value));
        }

        /// <summary>
        /// Deleting an unknown id does nothing.
        /// </summary>
        public Task DeleteAsync(Guid memberId)
        {
            if (_tokenStorage.ContainsKey(memberId))
            {
                _tokenStorage.Remove(memberId);
            }
            return Task.FromResult(1);
        }

        /// <summary>
        /// An unknown id yields a null token rather than an exception.
        /// </summary>
        public Task<PortalMemberToken> ReadAsync(Guid memberId)
        {
            PortalMemberToken token = null;
            if (_tokenStorage.ContainsKey(memberId))
            {
                token = _tokenStorage[memberId];
            }
            return Task.FromResult(token);
        }

        public Task StoreAsync(Guid memberId, PortalMemberToken token)
        {
            // The indexer overwrites any existing token for the same member instead of throwing on
            // a duplicate.
            _tokenStorage[memberId] = token;
            return Task.FromResult(0);
        }
    }
}
