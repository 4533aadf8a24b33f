/*
 * Presents a depreciation posting to the managed layer over a counted reference to a native
 * posting. BuchungsKreis and Betrag are read from the native posting on each access, while
 * BuchSchl and BuchKreisFarbe return stored fields. Kost1, Kost2 and KostAufteilungen each call
 * AnalyzeKostAufteilung before returning their field. Disposal frees the native reference and then
 * disposes every child wrapper held in the cost-allocation list and the two origin lists.
 */
using Dorrinex.Business.Anl.Auswertungen;
using ANL;
using Fibu;
using MfcToCLITemporaryMarshaler;
using System;
using System.Collections.Generic;

namespace Dorrinex.Cli.Anl
{
    public partial class CliAfAVerbuchBuchung : AfAVerbuchBuchung
    {
        #region private functions
        #region destructor
        private void ___Destruct()
        {
            ___DisposeProtected();
        }
        #endregion

        #region properties
        public override unsafe int BuchungsKreis
        {
            get
            {
                // Queried from the native posting every time rather than cached, so the value can
                // only be read while the reference is held.
                int retVal = global::ANL.TAnlFibuBuchungBase.GetBuchungsKreisNum(m_pTAnlFibuBuchung);
                GC.KeepAlive(this);
                return retVal;
            }
        }
        public override string BuchSchl { get { return _sFibuBuchSchl; } }
        public override unsafe double Betrag
        {
            get
            {
                double retVal = global::ANL.TAnlFibuBuchungBase.GetBetrag(m_pTAnlFibuBuchung);
                GC.KeepAlive(this);
                return retVal;
            }
        }
        public override string Kost1
        {
            get
            {
                // Each read calls AnalyzeKostAufteilung before returning _sKost1; Kost2 and
                // KostAufteilungen keep the same order of steps.
                AnalyzeKostAufteilung();
                return _sKost1;
            }
        }
        public override string Kost2
        {
            get
            {
                AnalyzeKostAufteilung();
                return _sKost2;
            }
        }
        public override Int64 BuchKreisFarbe { get { return _buchungsKreisFarbe; } }
        public override List<AfAVerbuchAufteilungKost> KostAufteilungen
        {
            get
            {
                AnalyzeKostAufteilung();
                return _kostAufteilungen;
            }
        }
        #endregion

        #region help functions
        /// <summary>
        /// The native reference is released first. Then each non-null entry of the three child
        /// lists is disposed and the list cleared, so a repeated Dispose finds empty lists and
        /// disposes no child twice. A list that is still null is skipped.
        /// </summary>
        private unsafe void ___DisposeProtected()
        {
            if (m_pTAnlFibuBuchung != null)
            {
                global::Fibu.TObject.FreeAn(m_pTAnlFibuBuchung);
            }
            m_pTAnlFibuBuchung = null;
            if (_kostAufteilungen != null)
            {
                foreach (var herkunft in _kostAufteilungen)
                {
                    if (null != herkunft)
                        herkunft.Dispose();
                }
                _kostAufteilungen.Clear();
            }
            if (_herkunftList != null)
            {
                foreach (var herkunft in _herkunftList)
                {
                    if (null != herkunft)
                        herkunft.Dispose();
                }
                _herkunftList.Clear();
            }
            if (_herkunftIABList != null)
            {
                foreach (var herkunft in _herkunftIABList)
                {
                    if (null != herkunft)
                        herkunft.Dispose();
                }
                _herkunftIABList.Clear();
            }
            GC.KeepAlive(this);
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
        private unsafe TAnlFibuBuchungBase* m_pTAnlFibuBuchung;
        private string _sFibuBuchSchl;
        private string _sKost1;
        private string _sKost2;
        private Int64 _buchungsKreisFarbe;
        private List<AfAVerbuchAufteilungKost> _kostAufteilungen;
        private bool m_bKostAnalyzed;
        private List<AfAVerbuchHerkunftWG> _herkunftList;
        private List<AfAVerbuchHerkunftIAB> _herkunftIABList;
        #endregion
    }
}
