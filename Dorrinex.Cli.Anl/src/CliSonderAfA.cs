/*
 * Wraps a native TAnlSonderAfA for ISonderAfA. The constructor gives the object to the base class
 * and also takes its own reference on it. Dispose releases that reference and then calls the base
 * Dispose inside finally.
 */
using ANL;
using Dorrinex.BusinessModel.Anl.AnlConnect;
using System;
using System.Runtime.ExceptionServices;
using static ANL.NativeMethods;

namespace Dorrinex.Cli.Anl
{
    public class CliSonderAfA : CliAnlObject, Dorrinex.BusinessModel.Anl.AnlConnect.ISonderAfA
    {
        unsafe private TAnlKonto* m_pTAnlKonto;
        unsafe private TAnlAfA* m_pTAnlAfA;        //AfA Variante
        unsafe private TAnlSonderAfA* m_pTSonderAfA;

        unsafe public CliSonderAfA( AnlConnection connection,  TAnlKonto* pTAnlKonto,  TAnlAfA* pTAnlAfA,  TAnlSonderAfA* pTSonderAfA)
            : base(connection, (TAnlObject*)pTSonderAfA)
        {
            bool constructionCompleted = false;

            try
            {

                // The field is still null here, so the old-pointer release never fires during
                // construction. The block stores the new pointer and adds one reference if it is
                // not null.
                ANL.TAnlSonderAfA* pOld = this.m_pTSonderAfA;
                if (pOld != pTSonderAfA)
                {
                    if (pOld != null)
                    {
                        TObject_Release((TObject*)pOld);
                    }

                    this.m_pTSonderAfA = pTSonderAfA;
                    if (pTSonderAfA != null)
                    {
                        TObject_AddRef((TObject*)pTSonderAfA);
                    }

                }
                GC.KeepAlive(this);
                constructionCompleted = true;
            }
            finally
            {
                // If the block above threw, the base part, which already holds pTSonderAfA, is
                // disposed rather than left half built.
                if (!constructionCompleted)
                {
                    base.Dispose(true);
                }
            }

        }

        [HandleProcessCorruptedStateExceptions]
        unsafe protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // Both branches call ReleaseUnmanaged directly; only the flag passed to the base
            // Dispose differs.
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
                TAnlSonderAfA* pTemp = this.m_pTSonderAfA;
                if (pTemp != null)
                    TObject_Release((TObject*)pTemp);
            }
            // Cleared so that a second Dispose finds null and does not release again.
            m_pTSonderAfA = null;

        }

    }
}
