namespace Common.Business.ReWe.ML.QueueWatcher
{
	using System;
	using System.Net;

	/// <summary>
	/// Forces TLS 1.2 for the process while an instance lives and restores the previous global
	/// setting when the last live instance is disposed.
	/// </summary>
	public class SecurityProtocol : IDisposable
	{
		private SecurityProtocolType? _securityProtocolType = null;

		private static readonly object _securityProtocolLock = new object();
		private static int _securityProtocolUsers = 0;
		private static SecurityProtocolType _savedSecurityProtocolType;

		public SecurityProtocol()
		{
			// If reading the old value fails, nothing is saved and Dispose leaves the setting as
			// it is.
			lock (_securityProtocolLock)
			{
				try
				{
					// Save the old setting...
					if (_securityProtocolUsers == 0)
						_savedSecurityProtocolType = ServicePointManager.SecurityProtocol;
					_securityProtocolUsers++;
					this._securityProtocolType = new SecurityProtocolType?(_savedSecurityProtocolType);

					// Use TLS 1.2 for the connections...
					ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
				}
				catch (Exception ex)
				{
					Static.TraceError(ex);
				}
			}
		}

		public void Dispose()
		{
			try
			{
				// Reset the value, if it was saved...
				lock (_securityProtocolLock)
				{
					if (this._securityProtocolType.HasValue)
					{
						this._securityProtocolType = null;
						if (--_securityProtocolUsers == 0)
							ServicePointManager.SecurityProtocol = _savedSecurityProtocolType;
					}
				}
			}
			catch (Exception ex)
			{
				Static.TraceError(ex);
			}
		}
	}
}
