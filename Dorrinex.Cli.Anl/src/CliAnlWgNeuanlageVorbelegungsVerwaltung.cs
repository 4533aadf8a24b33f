/*
 * Tears down a native Vorbelegung manager and a TAnlWj reference for
 * CliAnlWgNeuanlageVorbelegungsVerwaltung, then disposes the base class inside finally. It also
 * routes the non-generic IEnumerable.GetEnumerator to the generic one.
 */
using ANL;
using Dorrinex.BusinessModel.Anl.AnlConnect;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using static ANL.NativeMethods;

namespace Dorrinex.Cli.Anl
{
    public partial class CliAnlWgNeuanlageVorbelegungsVerwaltung : CliAnlConnectionObject, IAnlWgNeuanlageVorbelegungsVerwaltung
    {
        /// <summary>
        /// Owned outright rather than reference counted: ReleaseUnmanaged deletes its descendants
        /// and then frees it with delete.
        /// </summary>
        unsafe protected  AnlWgNeuanlageVorbelegungsVerwaltung* m_pVerwaltung;
        /// <summary>
        /// Reference counted; this wrapper holds one reference, which ReleaseUnmanaged drops.
        /// </summary>
        unsafe protected  TAnlWj* m_pTAnlWj;

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool Disposing)
        {
            if (Disposing) 
            {
                try
                {
		            this.DisposeManaged();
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
			        this.ReleaseUnmanaged();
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
                AnlWgNeuanlageVorbelegungsVerwaltung* pTemp = this.m_pVerwaltung;
		        if (pTemp != null)
                {
                    AnlWgNeuanlageVorbelegungsVerwaltung* pWork = pTemp;
                    // The descendants are removed while pWork is still valid; after the delete
                    // below, the pointer must not be used.
                    TAnlWgNeuanlageVorbelegungsVerwaltung_DeleteAllDescendants(pWork);
			        delete((void*)pWork, 28u);
                    // Cleared inside the null check, so a repeated Dispose skips both the
                    // descendant removal and the delete.
                    this.m_pVerwaltung = null;
		        }
	        }

	        {
		        TAnlWj* pTemp = this.m_pTAnlWj;
                if (pTemp != null)
			        TObject_Release((TObject*) pTemp);
	        }
	        // Cleared so that a second call does not release the TAnlWj again.
	        this.m_pTAnlWj = null;
        }

#region IEnumerable implementation

	    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
	        // The non-generic call forwards to the generic GetEnumerator, so both return the same
	        // kind of enumerator.
	        return this.GetEnumerator();
        }

#endregion
    }
}
