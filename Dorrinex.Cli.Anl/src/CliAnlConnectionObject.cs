/*
 * Base for objects tied to an AnlConnection. The constructor stores the connection and registers
 * the new object with it, and disposal unregisters it again; Dispose(true) and Dispose(false) do
 * the same thing here. Subclasses override Dispose(bool) to release their own native pointers and
 * then call this base version so the connection stops tracking them.
 */
using System;
using Dorrinex.BusinessModel.Anl.AnlConnect;
using System.Runtime.ExceptionServices;

namespace Dorrinex.Cli.Anl
{
    public class CliAnlConnectionObject : System.IDisposable
    {
        protected AnlConnection m_Connection;

        /// <summary>
        /// A null connection makes RegisterObject throw, so every constructed instance has a
        /// connection.
        /// </summary>
        public CliAnlConnectionObject(AnlConnection anlConnection)
        {
            m_Connection = null;

            m_Connection = anlConnection;
            anlConnection.RegisterObject(this);
        }

        private void DisposeManaged()
        {
            m_Connection.UnRegisterObject(this);
        }

        private void InternalDispose()
        {
            m_Connection.UnRegisterObject(this);
        }
        #region IAnlConnectionObject Members

        /// <summary>
        /// Returns the same stored connection as GetCliConnection, typed as the interface.
        /// </summary>
        public virtual IAnlConnection Connection
        {
            get
            {
                return m_Connection;
            }
        }

        public AnlConnection GetCliConnection()
        {
            return m_Connection;
        }
        #endregion

        #region IDisposable Members

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool release)
        {
            if (release)
            {
                DisposeManaged();
            }
            else
            {
                InternalDispose();
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Calls the virtual Dispose(bool), so a subclass override runs first and then chains down
        /// to this class. This is also the method AnlConnection reaches through its IDisposable
        /// cast.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);

        }

        #endregion

        #endregion
    }
}
