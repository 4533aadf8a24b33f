namespace Common.Business.ReWe.ML.QueueWatcher
{
	using System;
	using System.Net;

	/// <summary>
	/// Forces TLS 1.2 for the process while an instance lives and restores the previous global
	/// setting on Dispose.
	/// </summary>
	public class SecurityProtocol : IDisposable
	{
		private SecurityProtocolType? _securityProtocolType = null;

		public SecurityProtocol()
		{
			// If reading the old value fails, nothing is saved and Dispose leaves the setting as
			// it is.
			try
			{
				// Save the old setting...
				this._securityProtocolType = new SecurityProtocolType?(ServicePointManager.SecurityProtocol);

				// Use TLS 1.2 for the connections...
				ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
			}
			catch (Exception ex)
			{
				Static.TraceError(ex);
			}
		}

		public void Dispose()
		{
			try
			{
				// Reset the value, if it was saved...
				if (this._securityProtocolType.HasValue)
					ServicePointManager.SecurityProtocol = this._securityProtocolType.Value;
			}
			catch (Exception ex)
			{
				Static.TraceError(ex);
			}
		}
	}
}
