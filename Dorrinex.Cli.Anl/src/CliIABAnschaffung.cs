/*
 * Wraps a native TAnlIabAnschaffung for IIabAnschaffung; disposing releases the wrapper's
 * reference on it and then disposes the base class.
 */
using ANL;
using Dorrinex.BusinessModel.Anl.AnlConnect;
using System.Runtime.ExceptionServices;
using static ANL.NativeMethods;

namespace Dorrinex.Cli.Anl
{
    public class CliIABAnschaffung : CliAnlObject, IIabAnschaffung
    {
        unsafe private TAnlIabAnschaffung* m_pTAnschaffung;
        private uint m_ulIABId;

        [HandleProcessCorruptedStateExceptions]
        unsafe protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // Both branches end in ReleaseUnmanaged, and the finally blocks run the base Dispose
            // even if the release throws.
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
                TAnlIabAnschaffung* pTemp = this.m_pTAnschaffung;
                if (pTemp != null)
                    TObject_Release((TObject*)pTemp);
            }
            // Cleared so that a repeated Dispose releases nothing twice.
            m_pTAnschaffung = null;
        }

    }
}
