/*
 * Wraps a native TAnlWj for IAnlWirtschaftsjahr and hands out managed views built on the same
 * pointer. A new AfA variant list is built on every read. The Wirtschaftsgut and inventory
 * managers are created on first access and then cached. Dispose drops this wrapper's reference on
 * the native object and then disposes the base class. GetBo gives callers the raw pointer with an
 * extra reference.
 */
using System;
using ANL;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using static ANL.NativeMethods;

namespace Dorrinex.Cli.Anl
{
    public class CliAnlWirtschaftsjahr : CliAnlObject, Dorrinex.BusinessModel.Anl.AnlConnect.IAnlWirtschaftsjahr
    {
        unsafe private TAnlWj* m_pTAnlWj;

        /// <summary>
        /// Filled by the matching property on first read and returned unchanged by every later
        /// read.
        /// </summary>
        private CliWirtschaftsgutVerwaltung _wirtschaftsgutVerwaltung;
        private CliAnlInventurVerwaltung _inventurVerwaltung;
        private CliAnlStandortVerwaltung _standortVerwaltung;

        [HandleProcessCorruptedStateExceptions]
        unsafe protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Both branches end in ReleaseUnmanaged; the finally blocks make sure the base
                    // Dispose runs even if the release throws.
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
		        TAnlWj* pTemp = this.m_pTAnlWj;
                if (pTemp != null)
			        TObject_Release((TObject*) pTemp);
	        }
            // Cleared so that a repeated Dispose does not release twice.
            m_pTAnlWj = null;
        }

        #region IAnlWirtschaftsjahr implementation

        unsafe virtual public Dorrinex.BusinessModel.Anl.AnlConnect.IAnlAfAVariantenList AfAVarianten
        {
            get
            {
                // Not cached: each read builds a new CliAfAVariantenList over m_pTAnlWj, so two
                // reads give different objects.
                return new CliAfAVariantenList(m_Connection, m_pTAnlWj);
            }
        }

        unsafe virtual public Dorrinex.BusinessModel.Anl.AnlConnect.IWirtschaftsgutVerwaltung WirtschaftsgutVerwaltung
        {
            get
            {
                // Created on the first read only; later reads return the same instance built over
                // the same connection and TAnlWj pointer.
                if (_wirtschaftsgutVerwaltung == null)
                    _wirtschaftsgutVerwaltung = new CliWirtschaftsgutVerwaltung(m_Connection, m_pTAnlWj);

                return _wirtschaftsgutVerwaltung;
            }
        }

        unsafe virtual public Dorrinex.BusinessModel.Anl.AnlConnect.IAnlInventurVerwaltung InventurVerwaltung
        {
            get
            {
                if (_inventurVerwaltung == null)
                    _inventurVerwaltung = new CliAnlInventurVerwaltung(m_Connection, m_pTAnlWj);

                return _inventurVerwaltung;
            }
        }

        /// <summary>
        /// The returned pointer carries one added reference that the caller owns and must release.
        /// A null pointer is returned without AddRef.
        /// </summary>
        unsafe public TAnlWj* GetBo()
        {
            {
                TAnlWj* pTemp = m_pTAnlWj;
		        if (pTemp != null)
			        TObject_AddRef((TObject*) pTemp);
	        }
            GC.KeepAlive(this);
            return m_pTAnlWj;
        }

        #endregion
    }
}
