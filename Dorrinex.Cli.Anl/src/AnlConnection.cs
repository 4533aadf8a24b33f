/*
 * Tracks each CliAnlConnectionObject built on this connection and disposes whatever is still
 * registered when the connection itself is disposed. Objects add themselves through RegisterObject
 * in their constructor and remove themselves through UnRegisterObject when disposed, so the list
 * holds only undisposed objects. Helpers handed out by GetWeldeViaAnlConnectHelper join the same
 * list.
 */
using System;
using System.Collections.Generic;
using Dorrinex.BusinessModel.Anl.AnlConnect;
using System.Runtime.ExceptionServices;

namespace Dorrinex.Cli.Anl
{
    public class AnlConnection : IAnlConnection
    {
        readonly List<CliAnlConnectionObject> m_Objects = new List<CliAnlConnectionObject>();

        public AnlConnection()
        {
        }

        private void InternalDispose()
        {
            // Always takes element 0 and relies on that object's Dispose calling UnRegisterObject,
            // which shrinks the list; the loop ends once every registered object has removed
            // itself.
            for (; 0 < m_Objects.Count; )
            {
                CliAnlConnectionObject obj = m_Objects[0];

                if (obj != null)
                    ((IDisposable)obj).Dispose();

            }

            m_Objects.Clear(); //depends on Unregister, so if loop will be rewritten carefully refactor
        }
        #region AnlConnection Members
        /// <summary>
        /// Duplicates are ignored, so an object is listed once however often it registers.
        /// </summary>
        public void RegisterObject(CliAnlConnectionObject obj)
        {
            if (!m_Objects.Contains(obj))
                m_Objects.Add(obj);
        }

        /// <summary>
        /// List.Remove does nothing for an object that is not listed, so a second unregister is
        /// harmless.
        /// </summary>
        public void UnRegisterObject(CliAnlConnectionObject obj)
        {
            m_Objects.Remove(obj);
        }

        public virtual IWeldeViaAnlConnectHelper GetWeldeViaAnlConnectHelper()
        {
            return new CliWeldeViaAnlConnectHelper(this);
        }
        #endregion

        #region IDisposable Members

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool release)
        {
            // Either argument value disposes all registered objects.
            if (release)
            {
                InternalDispose();
            }
            else
            {
                InternalDispose();
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #endregion
    }
}
