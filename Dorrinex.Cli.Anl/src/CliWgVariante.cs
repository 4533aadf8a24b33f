/*
 * Wraps a TAnlKonto and a TAnlAfA for IWgVariante and holds one reference on each. It creates
 * movements on the variant and sets or reads a Sanierung Umbuchung target Wirtschaftsgut. Setting
 * the target requires update mode and records the target's id on the native AfA. It then finds the
 * target's variant with the same number, moves that variant's FiskNr and AnlGr into this context
 * and gives it this Konto's id. The int result tells which step failed.
 */
using ANL;
using Dorrinex.BusinessModel.Anl.AnlConnect;
using System;
using System.Runtime.ExceptionServices;
using static ANL.NativeMethods;

namespace Dorrinex.Cli.Anl
{
    public class CliWgVariante : CliAnlObject, Dorrinex.BusinessModel.Anl.AnlConnect.IWgVariante
    {
        unsafe private TAnlKonto* m_pTAnlKonto;
        unsafe private TAnlAfA* m_pTAnlAfA;

        unsafe public CliWgVariante( AnlConnection connection, TAnlKonto* pTAnlKonto, TAnlAfA* pTAnlAfA)
            : base(connection, (TAnlObject*)pTAnlAfA)
        {
            bool constructionCompleted = false;

            try
            {
                {
                    // Same swap pattern for both pointers: release any old one, store the new one,
                    // and AddRef it if it is not null. Both fields start null, so only the store
                    // and AddRef steps take effect during construction.
                    TAnlKonto* pOld = this.m_pTAnlKonto;
                    if (pOld != pTAnlKonto)
                    {

                        if (pOld != null)
                        {
                            TObject_Release((TObject*)pOld);
                        }

                        this.m_pTAnlKonto = pTAnlKonto;
                        if (pTAnlKonto != null)
                        {
                            TObject_AddRef((TObject*)pTAnlKonto);
                        }
                    }
                }

                {
                    TAnlAfA* pOld = this.m_pTAnlAfA;
                    if (pOld != pTAnlAfA)
                    {

                        if (pOld != null)
                        {
                            TObject_Release((TObject*)pOld);
                        }
                        this.m_pTAnlAfA = pTAnlAfA;

                        if (pTAnlAfA != null)
                        {
                            TObject_AddRef((TObject*)pTAnlAfA);
                        }
                    }

                }

                GC.KeepAlive(this);
                constructionCompleted = true;
            }
            finally
            {
                // Runs only when a step above threw; it disposes the base part that already
                // received pTAnlAfA.
                if (!constructionCompleted)
                {
                    base.Dispose(true);
                }
            }

        }

        [HandleProcessCorruptedStateExceptions]
        unsafe protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // Both branches release the Konto and AfA references before the base Dispose, which
            // the finally blocks guarantee.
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
                // Each pointer is released and cleared on its own. A null Konto does not stop the
                // AfA from being released, and a second call releases nothing.
                TAnlKonto* pTemp = this.m_pTAnlKonto;
                if (pTemp != null)
                    TObject_Release((TObject*)pTemp);
            }
            m_pTAnlKonto = null;

            {
                TAnlAfA* pTemp = this.m_pTAnlAfA;
                if (pTemp != null)
                    TObject_Release((TObject*)pTemp);
            }
            m_pTAnlAfA = null;

        }

        public virtual Dorrinex.BusinessModel.Anl.AnlConnect.IBewegung CreateBewegung(System.DateTime date, Dorrinex.BusinessModel.Anl.AnlConnect.BuSchl buchungsSchl, decimal betrag, Dorrinex.BusinessModel.Anl.AnlConnect.BewStatus status, string buchungsText, ulong stornoOriginalBelegLaufendeNummer)
        {
            // Builds a new CliBewegung on each call from this variant, the connection and the
            // given booking data.
            return new CliBewegung(GetCliConnection(), this, date, buchungsSchl, betrag, status, buchungsText, stornoOriginalBelegLaufendeNummer);

        }

        unsafe virtual public int SetSanierungUmbuchungsWg(Dorrinex.BusinessModel.Anl.AnlConnect.IWirtschaftsgut umbuchungsWirtschaftsgut)
        {
            // Checked before the native setter runs, so no native state changes until this call
            // returns.
            RequireUpdateMode();

            // Result codes: 0 on success; the setter's own nonzero code if it fails; -2 if the
            // target Wirtschaftsgut has no variant with this number; -3 if moving FiskNr and AnlGr
            // fails. The setter's change stays in place on -2 and -3.
            int Rc;

            // The argument must be a CliWirtschaftsgut; any other implementation makes this cast
            // throw InvalidCastException. A null argument passes the cast but makes cliWg.Id throw
            // NullReferenceException.
            CliWirtschaftsgut cliWg = (CliWirtschaftsgut)umbuchungsWirtschaftsgut;
            uint lUmbuchungsWgId = (uint) cliWg.Id;
            Rc = TAnlAfA_SetSanierungsUmbuchungsWg(m_pTAnlAfA, lUmbuchungsWgId);
            // The follow-up steps run only when the setter returns 0; any other code is returned
            // unchanged.
            if (0 == Rc)
            {

                {
                    Dorrinex.BusinessModel.Anl.AnlConnect.IWgVariantenContainer wgVarianten;
                    wgVarianten = cliWg.Varianten;
                    unsafe
                    {
                        UInt64 ulId;
                        ulId = TAnlAfA_GetNummer(this.m_pTAnlAfA);
                        // The lookup uses this variant's own number, so it finds the variant with
                        // the same number on the target Wirtschaftsgut.
                        Dorrinex.BusinessModel.Anl.AnlConnect.IWgVariante tmpVariante = wgVarianten.Find(ulId);
                        if (tmpVariante != null)
                        {
                            CliWgVariante cVariante = (CliWgVariante)tmpVariante;
                            unsafe
                            {

                                ANL.TAnlContext* anlContext = null;
                                anlContext = TAnlObject_GetAnlContext((TAnlObject*)m_pTAnlAfA);
                                // Moves FiskNr and AnlGr of the found variant into the context of
                                // this variant's TAnlAfA; a nonzero result becomes -3 below.
                                Rc = TAnlObject_MoveFiskNrAndAnlGrToContext((TAnlObject*)cVariante.m_pTAnlAfA, anlContext);
                            }
                            if (Rc == 0)
                            {
                                unsafe
                                {
                                    System.UInt32 anlKontoId = 0;
                                    // On success the found variant takes this object's Konto id
                                    // and has its context reset; Rc stays 0 from the move call.
                                    anlKontoId = TAnlKonto_GetAnlId(m_pTAnlKonto);
                                    TAnlAfA_SetKontoId(cVariante.m_pTAnlAfA, anlKontoId);
                                    TAnlObject_ResetAnlContext((TAnlObject*)cVariante.m_pTAnlAfA);
                                }
                            }
                            else
                            {
                                Rc = -3;
                            }



                        }
                        else
                        {
                            Rc = -2;

                        }

                    }
                }
            }
            GC.KeepAlive(this);
            return Rc;
        }

        unsafe virtual public System.Nullable<ulong> GetSanierungUmbuchungsWgId()
        {
            System.Nullable<ulong> Result;
            System.UInt32 ulSanierungUmbuchungsWgId;
            Result = new System.Nullable<ulong>();
            ulSanierungUmbuchungsWgId = TAnlAfA_GetSanierungsUmbuchungsWg(this.m_pTAnlAfA);
            // 0 means no target is set and gives null; a stored id of 17 comes back as 17 widened
            // to ulong.
            if (ulSanierungUmbuchungsWgId > 0)
            {
                Result = ulSanierungUmbuchungsWgId;
            }
            GC.KeepAlive(this);
            return Result;
        }

        /// <summary>
        /// Returned without AddRef, so the caller must not release it; the same holds for
        /// GetTAnlAfA.
        /// </summary>
        unsafe public TAnlKonto* GetTAnlKonto()
        {
            return this.m_pTAnlKonto;
        }

        unsafe public TAnlAfA* GetTAnlAfA()
        {
            return this.m_pTAnlAfA;
        }

    }

}
