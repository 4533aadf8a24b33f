/*
 * Presents one IAB origin entry of a depreciation posting. The constructor stores the amount, the
 * child-node flag and the document pointer, and takes a counted reference to the native posting if
 * it is non-null. Betrag returns the amount fixed at construction. Both Dispose paths release that
 * single reference with TObject.FreeAn and null the field.
 */
using System;
using Dorrinex.Business.Anl.Auswertungen;
using ANL;
using MfcToCLITemporaryMarshaler;
using Fibu;

namespace Dorrinex.Cli.Anl
{
    public class CliAfAVerbuchHerkunftIAB : AfAVerbuchHerkunftIAB
    {
        #region public functions
        public unsafe CliAfAVerbuchHerkunftIAB(TAnlFibuBuchungIAB* pAnlFibuBuchung,
                                                TAnlFibuBuchungIAB.DBBeleg* pDBBeleg,
                                                double dBetrag,
                                                bool bEnableChildNodes)
        {
            m_bEnableChildNodes = bEnableChildNodes;
            m_pDBBeleg = pDBBeleg;
            m_dBetrag = dBetrag;
            m_pTAnlFibuBuchung = pAnlFibuBuchung;
            if (pAnlFibuBuchung != null)
                TObject.TAddRef(pAnlFibuBuchung);
            GC.KeepAlive(this);
        }

        #endregion
        #region private functions
        #region destructor
        private void ___Destruct()
        {
            ___DisposeProtected();
        }
        #endregion

        #region properties
        public override double Betrag { get { return m_dBetrag; } }
        #endregion

        #region help functions
        /// <summary>
        /// Only the posting reference is freed here; the null assignment keeps a second call from
        /// freeing it again.
        /// </summary>
        private unsafe void ___DisposeProtected()
        {
            if (m_pTAnlFibuBuchung != null)
            {
                global::Fibu.TObject.FreeAn(m_pTAnlFibuBuchung);
            }
            m_pTAnlFibuBuchung = null;
        }
        #endregion
        #endregion
        #region protected functions
        protected virtual void Dispose(bool bDisposing)
        {
            if (bDisposing)
                ___Destruct();
            else
            {
                ___DisposeProtected();
            }
        }
        #endregion
        #region public functions
        public sealed override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion

        #region private members
        /// <summary>
        /// Stored as passed in: no reference is taken on it and nothing in this class releases it,
        /// so whoever supplied it governs its lifetime.
        /// </summary>
        private unsafe TAnlFibuBuchungIAB.DBBeleg* m_pDBBeleg;
        private unsafe TAnlFibuBuchungIAB* m_pTAnlFibuBuchung;
        private double m_dBetrag;
        private bool m_bEnableChildNodes;
        #endregion
    }
}
