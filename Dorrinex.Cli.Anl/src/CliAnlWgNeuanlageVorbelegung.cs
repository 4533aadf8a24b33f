/*
 * Wraps a native TAnlWgNeuanlageVorbelegung for IAnlWgNeuanlageVorbelegung. Each getter calls a
 * native accessor on m_pTVorbelegung and converts the result to a managed type. GetBo hands out
 * the raw pointer with an extra reference, and Dispose drops this wrapper's own reference.
 */
using ANL;
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using static ANL.NativeMethods;

namespace Dorrinex.Cli.Anl
{
    public class CliAnlWgNeuanlageVorbelegung : Dorrinex.BusinessModel.Anl.AnlConnect.IAnlWgNeuanlageVorbelegung, IDisposable
    {
        unsafe protected TAnlWgNeuanlageVorbelegung* m_pTVorbelegung;

        unsafe public virtual WeldeVia.Definitions.Anl.AfAArt Art
        {
            get
            {
                // Starts at the enum's zero value; ConvertCppAfAArtToNetAfAArt writes the
                // converted kind through the ref argument.
                WeldeVia.Definitions.Anl.AfAArt Art = (WeldeVia.Definitions.Anl.AfAArt)0;
                CliWeldeViaAnlConnectHelper.ConvertCppAfAArtToNetAfAArt(TAnlWgNeuanlageVorbelegung_GetAnlAfAArt(m_pTVorbelegung), ref Art);
                
                GC.KeepAlive(this);
                return Art;
            }
    
        }

        unsafe public virtual uint Nutzungsdauer
        {
            get
            {
                // The native value is a signed int that is cast to uint. In the default unchecked
                // context, -1 would come out as 4294967295.
                int Result = TAnlWgNeuanlageVorbelegung_GetAnlNd(m_pTVorbelegung);
                GC.KeepAlive(this);
                return (uint)Result;
            }
        }

        /// <summary>
        /// The returned pointer carries one added reference, so the caller owns it and must release
        /// it with TObject_Release. A null pointer is returned without AddRef.
        /// </summary>
        unsafe public TAnlWgNeuanlageVorbelegung* GetBo()
	    {
            {
		        TAnlWgNeuanlageVorbelegung* pTemp = this.m_pTVorbelegung;
		        if (pTemp != null) 
			        TObject_AddRef((TObject*) pTemp);
	        }
	        GC.KeepAlive(this);
            return m_pTVorbelegung;
	    }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool Disposing)
	    {
	        // Both branches end in ReleaseUnmanaged, so either path drops the same native
	        // reference.
	        if (Disposing) 
            {
		        this.DisposeManaged();
	        }
	        else 
            {
		        this.ReleaseUnmanaged();
	        }
	    }

        private void DisposeManaged()
        {
            ReleaseUnmanaged();
        }

        private unsafe void ReleaseUnmanaged()
        {
	        {
		        TAnlWgNeuanlageVorbelegung* pTemp = this.m_pTVorbelegung;
                if (pTemp != null)
			        TObject_Release((TObject*) pTemp);
	        }
            // Cleared so that a second Dispose finds null and does not release again.
            m_pTVorbelegung = null;
        }

        public void Dispose()
	    {
	        this.Dispose(true);
            System.GC.SuppressFinalize(this);
            GC.KeepAlive(this);
	    }
    }
}
