/*
 * Wraps a native TAnlInvestitionsabzugsbetrag for IIab and keeps one reference on it for the
 * wrapper's lifetime. The constructor swaps the pointer in with AddRef. Dispose releases it
 * through ReleaseUnmanaged before the base class cleans up, using finally blocks so the base runs
 * either way.
 */
using ANL;
using Dorrinex.BusinessModel.Anl.AnlConnect;
using System;
using System.Runtime.ExceptionServices;
using static ANL.NativeMethods;


namespace Dorrinex.Cli.Anl
{
    public class CliIAB : CliAnlObject, IIab
    {
        unsafe private TAnlInvestitionsabzugsbetrag* m_pTIAB;
        unsafe public CliIAB( AnlConnection connection, TAnlInvestitionsabzugsbetrag* pTIAB)
            : base(connection, (TAnlObject*)pTIAB)
        {
            // Stays false if the block throws, so the finally block disposes the base part that
            // already received pTIAB.
            bool constructionCompleted = false;

            try
            {
                // On a fresh instance m_pTIAB is still null, so the release branch does nothing;
                // the block stores pTIAB and adds a reference. A null argument leaves the field
                // null and adds no reference.
                if (m_pTIAB != pTIAB)
                {
                    if (m_pTIAB != null)
                    {
                        TObject_Release((TObject*)m_pTIAB);
                    }
                    m_pTIAB = pTIAB;
                    if (pTIAB != null)
                    {
                        TObject_AddRef((TObject*)pTIAB);
                    }
                }
                // Keeps the instance alive until the reference is taken, so finalization cannot
                // interleave with the constructor.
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
        unsafe protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // Both branches end in ReleaseUnmanaged, directly or through DisposeManaged; only the
            // flag passed to the base Dispose differs.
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
                TAnlInvestitionsabzugsbetrag* pTemp = this.m_pTIAB;
                if (pTemp != null)
                    TObject_Release((TObject*)pTemp);
            }
            // Cleared so that a second Dispose finds null and does not release twice.
            m_pTIAB = null;
        }


    }
}
