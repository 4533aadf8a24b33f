/*
 * Wraps a native TAnlKonto for IWgVariantenContainer and enumerates its variants. The constructor
 * stores the pointer with one added reference. Each GetEnumerator call builds a new
 * CliWgVariantenEnumerator over the connection and that pointer, and the non-generic GetEnumerator
 * forwards to it. Dispose drops the reference and then disposes the base class.
 */
using ANL;
using Dorrinex.BusinessModel.Anl.AnlConnect;
using System;
using System.Runtime.ExceptionServices;
using static ANL.NativeMethods;

namespace Dorrinex.Cli.Anl
{
    public class CliWgVariantenContainer : CliAnlConnectionObject, Dorrinex.BusinessModel.Anl.AnlConnect.IWgVariantenContainer
    {
        unsafe private TAnlKonto* m_pTAnlKonto;

        /// <summary>
        /// The base class receives only the connection, so the TAnlKonto reference is held by this
        /// class alone.
        /// </summary>
        public unsafe CliWgVariantenContainer( AnlConnection connection, TAnlKonto* pTAnlKonto)
            : base(connection)
        {
            bool constructionCompleted = false;

            try
            {
                // Set to null first so the swap below never releases a stale value. A null
                // argument leaves the field null, with no AddRef.
                this.m_pTAnlKonto = ((TAnlKonto*)(0));
                {
                    TAnlKonto* pOld = this.m_pTAnlKonto;
                    if (pOld != pTAnlKonto)
                    {
                        if (pOld != null)
                        {
                            TObject_Release((TObject*)pOld);
                        }

                        this.m_pTAnlKonto = pTAnlKonto;
                        if (pTAnlKonto != null)
                        {
                            TObject_AddRef((TObject*)pTAnlKonto);
                        }
                    }

                }

                GC.KeepAlive(this);
                constructionCompleted = true;
            }
            finally
            {
                // Runs only when the block above threw, so a failed construction still disposes
                // the base part.
                if (!constructionCompleted)
                {
                    base.Dispose(true);
                }
            }
        }

        [HandleProcessCorruptedStateExceptions]
        unsafe protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // Both branches end in ReleaseUnmanaged, and the finally blocks still run the base
            // Dispose if the release throws.
            if (disposing)
            {
                try
                {
                    DisposeManaged();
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
		        TAnlKonto* pTemp = this.m_pTAnlKonto;
                if (pTemp != null)
			        TObject_Release((TObject*)pTemp);
	        }
	        // Cleared so that a second Dispose releases nothing; after disposal, GetEnumerator
	        // passes a null pointer.
	        m_pTAnlKonto = null;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Forwards to the generic overload, so non-generic callers get the same enumerator
            // type.
            return GetEnumerator();
        }

        unsafe public virtual System.Collections.Generic.IEnumerator<IWgVariante> GetEnumerator()
        {
            // A new enumerator is built on every call, so two loops over the container do not
            // share a position.
            return new CliWgVariantenEnumerator(m_Connection, m_pTAnlKonto);
        }
    }
}
