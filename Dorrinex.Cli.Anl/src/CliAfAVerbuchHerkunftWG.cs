/*
 * Presents one WG origin entry of a depreciation posting, built like the IAB entry but also
 * carrying the posting's cost-allocation list. The constructor reads that list pointer from the
 * native posting, stores the amount, flag and document pointer, and takes a counted reference to
 * the posting if it is non-null. Disposal first disposes the child allocation wrappers and then
 * releases the posting reference.
 */
using System;
using System.Collections.Generic;
using Dorrinex.Business.Anl.Auswertungen;
using ANL;
using MfcToCLITemporaryMarshaler;
using Fibu;

namespace Dorrinex.Cli.Anl
{
    public class CliAfAVerbuchHerkunftWG : AfAVerbuchHerkunftWG
    {
        #region public functions
        public unsafe CliAfAVerbuchHerkunftWG(TAnlFibuBuchungWG* pAnlFibuBuchung,
                                                TAnlFibuBuchungWG.DBBeleg* pDBBeleg,
                                                double dBetrag,
                                                bool bEnableChildNodes)
        {
            m_bEnableChildNodes = bEnableChildNodes;
            m_pDBBeleg = pDBBeleg;
            _aufteilungKost = null;
            // Read from the posting itself. This pointer gets no reference of its own and is never
            // released here, so it is tied to the posting that this object references.
            m_pKostAufteilungen = global::ANL.TAnlFibuBuchungWG.GetWGKostAufteilungPtr(pAnlFibuBuchung);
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
        /// The children in _aufteilungKost are disposed and the list cleared before the posting's
        /// reference is dropped, so each child releases its own native references first. Null
        /// entries and a null list are skipped.
        /// </summary>
        private unsafe void ___DisposeProtected()
        {
            if (null != _aufteilungKost)
            {
                foreach (var aufKost in _aufteilungKost)
                {
                    if (null != aufKost)
                        aufKost.Dispose();
                }
                _aufteilungKost.Clear();
            }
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
        private List<AfAVerbuchAufteilungKost> _aufteilungKost;
        private unsafe TAnlFibuBuchungWG.DBBeleg* m_pDBBeleg;
        private unsafe TAnlFibuKostAufteilungList* m_pKostAufteilungen;
        private unsafe TAnlFibuBuchungWG* m_pTAnlFibuBuchung;
        private double m_dBetrag;
        private bool m_bEnableChildNodes;
        #endregion
    }
}
