/*
 * Wraps a native TAnlContext pointer, taking its own reference in the constructor and releasing it
 * on disposal, so the context stays valid while this wrapper is undisposed. CliAnlObject passes
 * the raw pointer from GetTAnlContext to the native call that starts an update.
 */
using System;
using Dorrinex.BusinessModel.Anl.AnlConnect;
using Dorrinex.BusinessModel.Anl.Common;
using Dorrinex.Business.Anl;
using System.Runtime.ExceptionServices;


namespace Dorrinex.Cli.Anl
{
    public class CliAnlTransactionContext : IAnlTransactionContext
    {

        private unsafe ANL.TAnlContext* m_pTContext;
        private int m_nUpdateCounter;

        /// <summary>
        /// A null pointer is accepted and leaves the wrapper empty, and GetTAnlContext then returns
        /// null.
        /// </summary>
        public unsafe CliAnlTransactionContext(ANL.TAnlContext* pTContext)
        {
            m_pTContext = null;
            m_nUpdateCounter = 0;
            if (m_pTContext != pTContext)
            {
                if (m_pTContext != null)
                    TObject.DestroyAndSetDanglingReference(m_pTContext);
                m_pTContext = pTContext;
                if (pTContext != null)
                    TObject.AddRef(pTContext);
            }

            GC.KeepAlive(this);
        }

        #region IDisposable Members
        private void DisposeManaged()
        {
            InternalDispose();
        }

        /// <summary>
        /// Nulling the pointer after release makes repeated Dispose calls do nothing.
        /// </summary>
        private unsafe void InternalDispose()
        {
            if (m_pTContext != null)
                TObject.DestroyAndSetDanglingReference(m_pTContext);
            m_pTContext = null;
        }

        /// <summary>
        /// Returns the raw pointer without adding a reference; it is valid only until this wrapper
        /// is disposed.
        /// </summary>
        public unsafe ANL.TAnlContext* GetTAnlContext()
        {
            return m_pTContext;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool release)
        {
            // Both argument values end in InternalDispose.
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

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        #endregion

        #endregion
    }
}
