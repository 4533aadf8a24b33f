/*
 * Wraps a native TAfAVariante object for the IAnlAfAVariante interface and holds one reference
 * count on it for the wrapper's lifetime. The constructor takes that reference through
 * TObject_AddRef. ReleaseUnmanaged gives it back through TObject_Release on both Dispose paths,
 * before the base class disposes. Nummer reads the value straight from the native object on each
 * call.
 */
using System;
using ANL;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using static ANL.NativeMethods;

namespace Dorrinex.Cli.Anl
{
    public class CliAfAVariante : CliAnlObject, Dorrinex.BusinessModel.Anl.AnlConnect.IAnlAfAVariante
    {
        unsafe private TAfAVariante* m_pTAfAVariante;

        unsafe public CliAfAVariante(AnlConnection connection, TAfAVariante* pTVariante)
            : base(connection, (TAnlObject*)pTVariante)
        {
            // Stays false if anything below throws, so the finally block disposes the base part,
            // which was already given the pointer, instead of leaving a half-built object.
            bool constructionCompleted = false;

            try
            {
                this.m_pTAfAVariante = pTVariante;
                if (pTVariante != null)
                {
                    TObject_AddRef((TObject*)pTVariante);
                }

                // Keeps this instance reachable until the reference has been counted, so
                // finalization cannot run while the constructor is still working on the pointer.
                GC.KeepAlive(this);
                constructionCompleted = true;
            }
            finally
            {
                if (!constructionCompleted)
                {
                    base.Dispose(true);
                }
            }

        }

        [HandleProcessCorruptedStateExceptions]
        unsafe protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches release the native reference first and then let the base class clean
            // up. The finally blocks run the base Dispose even if the release throws.
            if (disposing)
            {
                try
                {
                    ReleaseUnmanaged();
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
                    ReleaseUnmanaged();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        private void DisposeManaged()
        {
            ReleaseUnmanaged();
        }
        unsafe private void ReleaseUnmanaged()
        {
	        {
		        TAfAVariante* pTemp = this.m_pTAfAVariante;
                if (pTemp != null)
			        TObject_Release((TObject*)pTemp);
	        }
            // Clearing the pointer means a second Dispose finds null and releases nothing twice.
            m_pTAfAVariante = null;
        }

        #region IAnlAfAVariante Members

        unsafe public virtual ulong Nummer
        {
            get
            {
                // Nothing is cached; every read goes to the native object.
                ulong Rc = TAfAVariante_GetLfdNr(m_pTAfAVariante);
                GC.KeepAlive(this);
                return Rc;
            }
        }

        #endregion
    }
}
