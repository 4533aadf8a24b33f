/*
 * Exposes a native TAnlBewegung through IBewegung. Each property reads or writes the native object
 * through a TBewegung accessor and converts the type on the way. LfdNr, Betrag and
 * InBeginnWertenBeruecksichtigen pass the pointer cast to BelegDaten*, while BuchungsSchl and
 * AfAKorrektur pass it as is. Dispose runs DisposeManaged or ReleaseUnmanaged and then the base
 * Dispose inside finally.
 */
using ANL;
using Dorrinex.BusinessModel.Anl.AnlConnect;
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using static ANL.NativeMethods;

namespace Dorrinex.Cli.Anl
{
    public partial class CliBewegung : CliAnlConnectionObject, Dorrinex.BusinessModel.Anl.AnlConnect.IBewegung
    {
        /// <summary>
        /// The native movement that every property works on; GetTAnlBewegung hands it out without
        /// adding a reference.
        /// </summary>
        unsafe private TAnlBewegung* m_pBewegung;
        unsafe private TAnlKonto* m_pTAnlKonto;
        unsafe private TAnlAfA* m_pTAnlAfA;

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Either path goes through the release step first; the finally block still
                    // disposes the base class if that step throws.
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

        #region IAnlBewegung Members

        unsafe public virtual ulong LfdNr
        {
            get
            {
                ulong Rc = TBewegung_GetLfdNr((BelegDaten*)m_pBewegung);
                GC.KeepAlive(this);
                return Rc;
            }
        }

        unsafe public virtual Dorrinex.BusinessModel.Anl.AnlConnect.BuSchl BuchungsSchl
        {
            get
            {
                // Only eBuSchl.Zugang maps to 1. Every other native key maps to 0, so keys other
                // than Zugang are not told apart here.
                Dorrinex.BusinessModel.Anl.AnlConnect.BuSchl buSchl = (Dorrinex.BusinessModel.Anl.AnlConnect.BuSchl)0;
                if (TBewegung_GetBuSchl(m_pBewegung) == eBuSchl.Zugang)
                    buSchl = (Dorrinex.BusinessModel.Anl.AnlConnect.BuSchl)1;
                GC.KeepAlive(this);
                return buSchl;
            }

        }

        unsafe public virtual decimal Betrag
        {
            get
            {
                // Read fresh on each access and converted with Convert.ToDecimal; nothing is
                // cached on the managed side.
                decimal Rc = System.Convert.ToDecimal(TBewegung_GetBetrag((BelegDaten*)m_pBewegung));
                GC.KeepAlive(this);
                return Rc;
            }

        }

        unsafe public virtual decimal AfAKorrektur
        {
            get
            {
                decimal Rc = System.Convert.ToDecimal(TBewegung_GetAfaKorrektur(m_pBewegung));
                GC.KeepAlive(this);
                return Rc;
            }
        }

        unsafe public virtual bool InBeginnWertenBeruecksichtigen
        {
            // MarshalAs U1 marshals the bool as a single byte, on the getter's return value and on
            // the setter's value alike.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool Rc = TBewegung_BeginnwerteAngerechnet((BelegDaten*)m_pBewegung);
                GC.KeepAlive(this);
                return Rc;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                // The value is written straight into the native movement, with no managed copy
                // kept.
                TBewegung_SetBeginnwerteAngerechnet((BelegDaten*)m_pBewegung, value);
                GC.KeepAlive(this);
            }
        }

        #endregion

        /// <summary>
        /// No AddRef is done here, so the caller does not own a reference and must not release this
        /// pointer.
        /// </summary>
        unsafe public TAnlBewegung* GetTAnlBewegung()
        {
            return m_pBewegung;
        }
    }
}
