/*
 * Enumerates inventories of a native TAnlInventurVerwaltung as IAnlInventur wrappers. The
 * constructor stores the manager pointer with one added reference, together with the connection.
 * Current wraps whatever m_pTCurrentInventur points to, and Reset puts the position back to -1.
 * Dispose releases both the manager reference and the current-inventory reference and suppresses
 * finalization.
 */
using ANL;
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using static ANL.NativeMethods;

namespace Dorrinex.Cli.Anl
{
    public class CliAnlInventurverwaltungEnumerator : IEnumerator<Dorrinex.BusinessModel.Anl.AnlConnect.IAnlInventur>
    {
        unsafe private TAnlInventurVerwaltung* m_pTInventurVerwaltung;
        /// <summary>
        /// Enumerator position. -1 means before the first element, which is the state set by the
        /// constructor and by Reset.
        /// </summary>
        private int m_lCurrentPos;
        /// <summary>
        /// Native inventory behind Current; null makes Current return null. ReleaseUnmanaged drops
        /// a reference on it, so whoever sets it must hold one.
        /// </summary>
        unsafe private TAnlInventur* m_pTCurrentInventur;
        private AnlConnection m_connection;

        unsafe public  CliAnlInventurverwaltungEnumerator( AnlConnection connection,  TAnlInventurVerwaltung* pTInventurVerwaltung) 
        {
            // The fields start empty, so the swap below finds no old pointer to release. A null
            // argument skips the block and leaves the manager null.
            m_pTInventurVerwaltung = ((TAnlInventurVerwaltung*) 0);
            m_lCurrentPos = -1;
            m_pTCurrentInventur = ((TAnlInventur*) 0);
            m_connection = ((AnlConnection) null);

	        if (m_pTInventurVerwaltung != pTInventurVerwaltung) 
            {
		        if (m_pTInventurVerwaltung != null) 
                {
			        TObject_Release((TObject*) m_pTInventurVerwaltung);
		        }
		        m_pTInventurVerwaltung = pTInventurVerwaltung;
		        if (pTInventurVerwaltung != null) 
                {
                    TObject_AddRef((TObject*) pTInventurVerwaltung);
		        }
	        }	
            m_connection = connection;	
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
	        // Both branches end in ReleaseUnmanaged, so explicit disposal and the non-disposing
	        // path free the same references.
	        if (disposing) 
            {
		        this.DisposeManaged();
	        }
	        else 
            {
		        this.ReleaseUnmanaged();
	        }
        }

        public void Dispose()
        {
	        this.Dispose(true);
            // Finalization is suppressed because the native references have already been released
            // above.
            System.GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        private void DisposeManaged()
        {
            ReleaseUnmanaged();
        }

        unsafe private void ReleaseUnmanaged()
        {
	        {
		        TAnlInventurVerwaltung* pTemp = this.m_pTInventurVerwaltung;
                if (pTemp != null)
			        TObject_Release((TObject*) pTemp);
	        }
            m_pTInventurVerwaltung = null;

	        {
                TAnlInventur* pTemp = this.m_pTCurrentInventur;
		        if (pTemp != null)
			        TObject_Release((TObject*) pTemp);
	        }
	        // Both pointers are cleared so that a repeated Dispose releases nothing twice.
	        m_pTCurrentInventur = ((TAnlInventur*) 0);
        }

    #region IEnumerator implementation

        Object System.Collections.IEnumerator.Current
        {
	        get 
            {
		        return this.Current;
	        }
        }

        unsafe public virtual Dorrinex.BusinessModel.Anl.AnlConnect.IAnlInventur Current
        {
	        get 
            {
		        // A new CliAnlInventur is built on every access, so two reads of Current give
		        // different wrapper objects over the same native inventory. It is null when no
		        // item is current.
		        CliAnlInventur Rc = ((CliAnlInventur)(null));
		        TAnlInventur* pInventur = this.m_pTCurrentInventur;
		        if (pInventur != null)
			        Rc = new CliAnlInventur(m_connection, pInventur);


                return Rc;
	        }
        }

        public virtual void Reset()
        {
	        // Only the position is reset; the current-inventory pointer and its reference stay as
	        // they are.
	        m_lCurrentPos = -1;
        }

    #endregion
    }
}
