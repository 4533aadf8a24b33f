/*
 * Presents one cost-allocation share of a depreciation posting. The constructor stores the amount
 * and the child-node flag and takes a counted reference to the native cost allocation and to the
 * native posting, each only if it is non-null. Nummer and KostKreisBez query the native cost
 * allocation on every read, while Betrag returns the amount fixed at construction. Disposal drops
 * both references with TObject.FreeAn and nulls the fields, matching the two TAddRef calls one for
 * one.
 */
using System;
using System.Collections.Generic;
using Dorrinex.Business.Anl.Auswertungen;
using ANL;
using MfcToCLITemporaryMarshaler;
using Fibu;

namespace Dorrinex.Cli.Anl
{
    public class CliAfAVerbuchAufteilungKost : AfAVerbuchAufteilungKost
    {
        #region public functions
        public unsafe CliAfAVerbuchAufteilungKost(TAnlFibuBuchungWG* pBuchungWG, TAnlFibuKostAufteilung* pKostAufteilung,
            double dBetrag, bool bEnableChildNodes)
        {
            m_bEnableChildNodes = bEnableChildNodes;
            m_dBetrag = dBetrag;

            m_pTKostAufteilung = pKostAufteilung;
            if (pKostAufteilung != null)
                TObject.TAddRef(pKostAufteilung);
            _herkunftList = null;
            _herkunftIABList = null;
            m_pTBuchungWG = pBuchungWG;
            if (pBuchungWG != null)
                TObject.TAddRef(pBuchungWG);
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
        public override unsafe UInt64 Nummer
        {
            get
            {
                // Read from native data on each access, so the value follows any change to the
                // cost allocation made after construction.
                UInt64 retVal = global::ANL.TAnlFibuKostAufteilung.GetKostenteilung(m_pTKostAufteilung);
                GC.KeepAlive(this);
                return retVal;
            }
        }
        public override double Betrag { get { return m_dBetrag; } }
        public override unsafe string KostKreisBez
        {
            get
            {
                string pBez = null;

                // Maps the cost-circle kind to a label: EK_Stelle gives "Kostenstellen" and
                // EK_Traeger gives "Kostenträger". Any other kind returns null, so callers have to
                // handle a null label.
                switch (global::ANL.TAnlFibuKostAufteilung.GetKostKreisNum(m_pTKostAufteilung))
                {
                    case eKostKreis.EK_Stelle:
                        pBez = "Kostenstellen";
                        break;
                    case eKostKreis.EK_Traeger:
                        pBez = "Kostenträger";
                        break;
                    default:
                        break;
                }
                GC.KeepAlive(this);
                return pBez;
            }
        }
        #endregion

        #region help functions
        /// <summary>
        /// Releases each reference taken in the constructor; nulling the fields afterwards makes a
        /// second Dispose release nothing.
        /// </summary>
        private unsafe void ___DisposeProtected()
        {
            if (m_pTKostAufteilung != null)
            {
                global::Fibu.TObject.FreeAn(m_pTKostAufteilung);
            }
            m_pTKostAufteilung = null;
            if (m_pTBuchungWG != null)
            {
                global::Fibu.TObject.FreeAn(m_pTBuchungWG);
            }
            m_pTBuchungWG = null;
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
        private List<AfAVerbuchHerkunftWG> _herkunftList;
        private List<AfAVerbuchHerkunftIAB> _herkunftIABList;
        private unsafe TAnlFibuKostAufteilung* m_pTKostAufteilung;
        private double m_dBetrag;
        private unsafe TAnlFibuBuchungWG* m_pTBuchungWG;
        private bool m_bEnableChildNodes;
        #endregion
    }
}
