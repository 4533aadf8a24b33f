/*
 * Extends the connection-tracked base with a reference-counted native TAnlObject pointer and a
 * transaction context, and forwards update-mode operations to native calls. BeginUpdate stores the
 * context and starts an update, and CommitUpdate or AbortUpdate end it; IsInUpdate reports the
 * native state. Each of these returns -1 or false when no native object is held. Disposal releases
 * the native reference first and then unregisters from the connection through the base class.
 */
using System;
using Dorrinex.BusinessModel.Anl.Common;


using ANL;
using Dorrinex.BusinessModel.Anl.AnlConnect;
using System.Runtime.ExceptionServices;

namespace Dorrinex.Cli.Anl
{
    public class CliAnlObject : CliAnlConnectionObject
    {
        /// <summary>
        /// Holds its own reference, taken by AddRef in the constructor and released through
        /// DestroyAndSetDanglingReference on dispose.
        /// </summary>
        protected unsafe ANL.TAnlObject* m_pTAnlObject;
        /// <summary>
        /// Set by BeginUpdate or lazily by GetContext; this class never disposes it.
        /// </summary>
        protected CliAnlTransactionContext m_Context;

        /// <summary>
        /// Guard for members that may only run during an update. It throws
        /// InvalidOperationException unless IsInUpdate reports true, which is also false when no
        /// native object is held.
        /// </summary>
        protected void RequireUpdateMode()
        {
            if (!this.IsInUpdate())
                throw new System.InvalidOperationException("Not in Updatemode");
        }

        /// <summary>
        /// A null pointer is accepted and leaves the object without native state. The base
        /// constructor has already registered the object, so if the body throws, the finally block
        /// unregisters it and the connection does not keep a half-built object.
        /// </summary>
        public unsafe CliAnlObject(AnlConnection anlConnection, ANL.TAnlObject* pTAnlObject) :
            base(anlConnection)
        {
            m_pTAnlObject = null;
            m_Context = null;
            bool bOkay = false;
            try
            {
                if (m_pTAnlObject != pTAnlObject)
                {
                    if (m_pTAnlObject != null)
                        TObject.DestroyAndSetDanglingReference(m_pTAnlObject);
                    m_pTAnlObject = pTAnlObject;
                    if (pTAnlObject != null)
                        TObject.AddRef(pTAnlObject);

                }

                GC.KeepAlive(this);

                bOkay = true;
            }
            finally
            {
                if (!bOkay)
                    base.Dispose(true);
            }
        }

        /// <summary>
        /// The context must be a CliAnlTransactionContext, or the cast throws InvalidCastException.
        /// It is stored even when no native object exists, in which case -1 is returned without a
        /// native call; otherwise the result code from ahw is returned unchanged.
        /// </summary>
        public virtual unsafe int BeginUpdate(IAnlTransactionContext context)
        {
            CliAnlTransactionContext CliContext = (CliAnlTransactionContext)context;
            m_Context = CliContext;
            ANL.TAnlObject* pTAnlObject = m_pTAnlObject;
            if (pTAnlObject != null)
            {
                int nRes = Module1.ahw(pTAnlObject, CliContext.GetTAnlContext());
                GC.KeepAlive(this);
                return nRes;
            }
            GC.KeepAlive(this);
            return -1;
        }

        /// <summary>
        /// Returns the native result code, or -1 when no native object is held.
        /// </summary>
        public virtual unsafe int CommitUpdate()
        {
            ANL.TAnlObject* pTAnlObject = m_pTAnlObject;
            if (pTAnlObject != null)
            {

                int nRes = Module1.ahk(pTAnlObject);
                GC.KeepAlive(this);
                return nRes;
            }
            GC.KeepAlive(this);
            return -1;
        }

        /// <summary>
        /// Same contract as CommitUpdate.
        /// </summary>
        public virtual unsafe int AbortUpdate()
        {
            ANL.TAnlObject* pTAnlObject = m_pTAnlObject;
            if (pTAnlObject != null)
            {

                int nRes = Module1.ahi(pTAnlObject);
                GC.KeepAlive(this);
                return nRes;
            }
            GC.KeepAlive(this);
            return -1;
        }

        public virtual unsafe bool IsInUpdate()
        {
            ANL.TAnlObject* pTAnlObject = m_pTAnlObject;
            if (pTAnlObject != null)
            {
                bool bRes = Module1.aoy(pTAnlObject);
                GC.KeepAlive(this);
                return bRes;
            }
            GC.KeepAlive(this);
            return false;
        }

        /// <summary>
        /// Returns the stored context if there is one. Otherwise it builds one from the native
        /// object's context and caches it for later calls. With neither a stored context nor a
        /// native object it throws.
        /// </summary>
        public virtual unsafe IAnlTransactionContext GetContext()
        {
            if (m_Context == null)
            {
                ANL.TAnlObject* pTAnlObject = m_pTAnlObject;
                if (pTAnlObject != null)
                {
                    m_Context = new CliAnlTransactionContext(Module1.ahv(pTAnlObject)); //Achtung: Rückgabewert hat RefCount 1
                }
                else
                {
                    throw new System.Exception("TODO: Context von Objekt ohne TObject aufgerufen, ggf. vom BO-Manager ziehen, siehe " +
                        "TAnlObject::GetContext");
                }
            }
            GC.KeepAlive(this);
            return m_Context;
        }

        /// <summary>
        /// Private and not virtual; the IDisposable entry point stays the base class's Dispose(),
        /// which routes to the override below.
        /// </summary>
        private void Dispose()
        {
            InternalDispose();
        }

        /// <summary>
        /// Nulling the pointer makes a second call skip the release.
        /// </summary>
        private unsafe void InternalDispose()
        {
            ANL.TAnlObject* pTAnlObject = m_pTAnlObject;
            if (pTAnlObject != null)
                TObject.DestroyAndSetDanglingReference(m_pTAnlObject);
            m_pTAnlObject = null;
        }
        #region IDisposable Members

        /// <summary>
        /// The try/finally makes the base unregister from the connection even if releasing the
        /// native reference throws.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool release)
        {
            if (release)
            {
                try
                {
                    Dispose();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    InternalDispose();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        #endregion


    }
}
