/*
 * Represents one line of a reconciliation between asset bookings and ledger bookings, pairing an
 * optional ledger booking and its account line with an optional asset booking. Each constructor
 * passes null for the side it lacks into the shared _CliAbstimmProgrammFibuDetailLine. SetDiffType
 * turns the difference kind into corrective actions in Aktionen, in some cases reading the asset
 * booking's status or overwriting AnlBetrag. The ledger booking, the account line and the movement
 * GUID are freed on Dispose(true), after which the pointer from GetFibuBuchung is no longer valid.
 */
using System;

using Dorrinex.Business.Anl.Auswertungen;
using ANL;
using Fibu;
using MfcToCLITemporaryMarshaler;

namespace Dorrinex.Cli.Anl
{
    public partial class CliAbstimmProgrammFibuDetailLine : AbstimmProgrammFibuDetailLine
    {
        #region public functions
        public unsafe CliAbstimmProgrammFibuDetailLine(TAutomatBuchungen.Buchung* pFibuBuchung,
                                                       Fibu_KZGUID* pKontierzeile,
                                                       TAnlAbstimmFibuDiffLine.AnlBuchung* pAnlBuchung)
        {
            _CliAbstimmProgrammFibuDetailLine(pFibuBuchung, pKontierzeile, pAnlBuchung);
        }

        public unsafe CliAbstimmProgrammFibuDetailLine(TAutomatBuchungen.Buchung* pFibuBuchung,
                                                       Fibu_KZGUID* pKontierzeile)
        {
            _CliAbstimmProgrammFibuDetailLine(pFibuBuchung, pKontierzeile, null);
        }

        public unsafe CliAbstimmProgrammFibuDetailLine(TAnlAbstimmFibuDiffLine.AnlBuchung* pAnlBuchung)
        {
            _CliAbstimmProgrammFibuDetailLine(null, null, pAnlBuchung);
        }

        /// <summary>
        /// Only appends to Aktionen and never removes anything from it. Kinds with no case of their
        /// own, plus EH_FaBuchungFehltBetrag and EH_AnlVsAnlRelationsBuchung, add nothing.
        /// </summary>
        public unsafe void SetDiffType(TAnlAbstimmFibuDiffLine.eDiffType nDiffType)
        {
            switch (nDiffType)
            {
                case ANL.TAnlAbstimmFibuDiffLine.eDiffType.EH_AnlVsFaBuchung:
                    Aktionen.Add(new FibuAbstimmAktion
                        (FibuAbstimmAktion.eAktion.E_HinzufuegenFibu));
                    break;
                case ANL.TAnlAbstimmFibuDiffLine.eDiffType.EH_FaVsAnlBuchung:
                    Aktionen.Add(new FibuAbstimmAktion
                        (FibuAbstimmAktion.eAktion.E_IgnoriereFibuPos));
                    // E_LoscheAnlBuchung is added only when an asset booking exists and its status
                    // is none of the four listed. Example: status EN_AnlBuchungWachstum leaves
                    // just E_IgnoriereFibuPos, while any unlisted status appends
                    // E_LoscheAnlBuchung after it. With a null asset booking the status check is
                    // skipped entirely.
                    if (null != m_pAnlBuchung)
                    {
                        switch ((eAnlBuStatusBase)m_pAnlBuchung->nBuStatus)
                        {
                            case eAnlBuStatusBase.EN_AnlBuchung:
                            case eAnlBuStatusBase.EN_ZugangOhneFaBuchung:
                            case eAnlBuStatusBase.EN_AnlBuchungWachstum:
                            case eAnlBuStatusBase.EN_AbgangOhneFaBuchung:
                                break;
                            default:
                                Aktionen.Add(new FibuAbstimmAktion(FibuAbstimmAktion.eAktion.E_LoscheAnlBuchung));
                                break;
                        }
                    }
                    break;
                // Same three actions, in the same order, as EH_FaBuchungFehlt below.
                case ANL.TAnlAbstimmFibuDiffLine.eDiffType.EH_FaBuchungDiff:
                    Aktionen.Add(new FibuAbstimmAktion
                        (FibuAbstimmAktion.eAktion.E_IgnorierePos));
                    Aktionen.Add(new FibuAbstimmAktion
                        (FibuAbstimmAktion.eAktion.E_AendereZeit));
                    Aktionen.Add(new FibuAbstimmAktion
                        (FibuAbstimmAktion.eAktion.E_AendereBetrag));
                    break;
                case ANL.TAnlAbstimmFibuDiffLine.eDiffType.EH_BelegKeinAnlWert:
                    Aktionen.Add(new FibuAbstimmAktion
                        (FibuAbstimmAktion.eAktion.E_IgnorierePos));
                    // Same four-status rule as above, but the conditional action here is
                    // E_HinzufuegenAnl, and E_UebernehmeFibu is always appended last. An unlisted
                    // status gives E_IgnorierePos, E_HinzufuegenAnl, E_UebernehmeFibu; a listed
                    // status or a null booking gives E_IgnorierePos, E_UebernehmeFibu.
                    if (null != m_pAnlBuchung)
                    {
                        switch ((eAnlBuStatusBase)m_pAnlBuchung->nBuStatus)
                        {
                            case eAnlBuStatusBase.EN_AnlBuchung:
                            case eAnlBuStatusBase.EN_ZugangOhneFaBuchung:
                            case eAnlBuStatusBase.EN_AnlBuchungWachstum:
                            case eAnlBuStatusBase.EN_AbgangOhneFaBuchung:
                                break;
                            default:
                                Aktionen.Add(new FibuAbstimmAktion(FibuAbstimmAktion.eAktion.E_HinzufuegenAnl));
                                break;
                        }
                    }
                    Aktionen.Add(new FibuAbstimmAktion
                        (FibuAbstimmAktion.eAktion.E_UebernehmeFibu));
                    break;
                case ANL.TAnlAbstimmFibuDiffLine.eDiffType.EH_FaBuchungFehlt:
                    Aktionen.Add(new FibuAbstimmAktion
                        (FibuAbstimmAktion.eAktion.E_IgnorierePos));
                    Aktionen.Add(new FibuAbstimmAktion
                        (FibuAbstimmAktion.eAktion.E_AendereZeit));
                    Aktionen.Add(new FibuAbstimmAktion
                        (FibuAbstimmAktion.eAktion.E_AendereBetrag));
                    break;
                case ANL.TAnlAbstimmFibuDiffLine.eDiffType.EH_FaBuchungsKorrekturFehlt:
                    Aktionen.Add(new FibuAbstimmAktion
                        (FibuAbstimmAktion.eAktion.E_IgnoriereKorrektur));
                    break;
                case ANL.TAnlAbstimmFibuDiffLine.eDiffType.EH_FaBuchungsKorrekturAendertBetrag:
                    Aktionen.Add(new FibuAbstimmAktion
                        (FibuAbstimmAktion.eAktion.E_IgnoriereKorrektur));
                    break;
                case ANL.TAnlAbstimmFibuDiffLine.eDiffType.EH_FaBuchungFehltErfolgsKosten:
                    Aktionen.Add(new FibuAbstimmAktion
                        (FibuAbstimmAktion.eAktion.E_IgnoriereFibuPos));
                    Aktionen.Add(new FibuAbstimmAktion
                        (FibuAbstimmAktion.eAktion.E_LoscheAnlBuchung));
                    break;
                case ANL.TAnlAbstimmFibuDiffLine.eDiffType.EH_FaBuchungFehltBetrag:
                    break;
                case ANL.TAnlAbstimmFibuDiffLine.eDiffType.EH_FaBuchungFehltZeit:
                    Aktionen.Add(new FibuAbstimmAktion
                        (FibuAbstimmAktion.eAktion.E_UebernehmeAnl));
                    Aktionen.Add(new FibuAbstimmAktion
                        (FibuAbstimmAktion.eAktion.E_UebernehmeFibu));
                    break;
                case ANL.TAnlAbstimmFibuDiffLine.eDiffType.EH_AnlVsAnlRelationsBuchung:
                    break;
                case ANL.TAnlAbstimmFibuDiffLine.eDiffType.EH_AnlBuchungFehlt:
                    Aktionen.Add(new FibuAbstimmAktion
                        (FibuAbstimmAktion.eAktion.E_IgnorierePos));
                    break;
                // Both amount-difference kinds share one action set through case fall-through.
                case ANL.TAnlAbstimmFibuDiffLine.eDiffType.EH_AnlBetragDiff:
                case ANL.TAnlAbstimmFibuDiffLine.eDiffType.EH_AnlBetragDiffKorrektur:
                    Aktionen.Add(new FibuAbstimmAktion
                        (FibuAbstimmAktion.eAktion.E_IgnorierePos));
                    Aktionen.Add(new FibuAbstimmAktion
                        (FibuAbstimmAktion.eAktion.E_AendereBetrag));
                    break;
                // This correction case and the next replace AnlBetrag with m_dAnlErloes before
                // adding actions, so setting the type also changes the asset amount the line
                // shows.
                case ANL.TAnlAbstimmFibuDiffLine.eDiffType.EH_FaBuchungsKorrekturStattOriginal:
                    AnlBetrag = m_dAnlErloes;
                    Aktionen.Add(new FibuAbstimmAktion
                        (FibuAbstimmAktion.eAktion.E_IgnorierePos));
                    Aktionen.Add(new FibuAbstimmAktion
                        (FibuAbstimmAktion.eAktion.E_HinzufuegenAnl));
                    break;
                case ANL.TAnlAbstimmFibuDiffLine.eDiffType.EH_FaBuchungsOriginalStattKorrektur:
                    AnlBetrag = m_dAnlErloes;
                    Aktionen.Add(new FibuAbstimmAktion
                        (FibuAbstimmAktion.eAktion.E_IgnoriereFibuPos));
                    break;
                default:
                    break;
            }
            // Keeps the object reachable until the switch has finished reading the native asset
            // booking through m_pAnlBuchung.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Copies the account-line struct by value into the caller's storage and returns 0. When
        /// there is no account line it returns -1 and leaves *aKontierzeile untouched.
        /// </summary>
        public unsafe int GetKontierZeile(Fibu_KZGUID* aKontierzeile)
        {
            if (m_pKontierZeile != null)
            {
                *aKontierzeile = *m_pKontierZeile;
                GC.KeepAlive(this);
                return 0;
            }
            return -1;
        }

        public void SetErloesKonto(bool isErloesKonto)
        {
            m_bErloesKonto = isErloesKonto;
        }

        /// <summary>
        /// Plain flag set through SetErloesKonto and read back here; no other shown code reads it.
        /// </summary>
        public bool IsErloesKonto()
        {
            return m_bErloesKonto;
        }

        /// <summary>
        /// Borrowed pointer: this object stays the owner and deletes it in ___Desktruct, so the
        /// pointer is invalid after Dispose.
        /// </summary>
        public unsafe TAutomatBuchungen.Buchung* GetFibuBuchung()
        {
            return m_pFibuBuchung;
        }

        /// <summary>
        /// Returns the asset booking pointer as stored; SetDiffType dereferences this same pointer
        /// to read nBuStatus.
        /// </summary>
        public unsafe TAnlAbstimmFibuDiffLine.AnlBuchung* GetAnlBuchung()
        {
            return m_pAnlBuchung;
        }

        /// <summary>
        /// Native members are released only on the disposing path.
        /// </summary>
        protected virtual void Dispose(bool bDisposing)
        {
            if (bDisposing)
                ___Desktruct();
        }

        public sealed override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion

        #region private functions
        /// <summary>
        /// Releases each owned native object with its own teardown call: FuncEndGUID for the GUID,
        /// DtorBuchung for the booking and DtorGUID for the account line, each followed by delete.
        /// The field is then nulled, so a repeated call skips what is already gone.
        /// </summary>
        private unsafe void ___Desktruct()
        {
            if (m_pGUIDBewegung != null)
            {
                AdGUID *pGUID = m_pGUIDBewegung;
                Global2.FuncEndGUID(pGUID);
                delete(pGUID);
                m_pGUIDBewegung = null;
            }
            if (m_pFibuBuchung != null)
            {
                TAutomatBuchungen.Buchung* pFibuBuchung = m_pFibuBuchung;
                global::Fibu.TAutomatBuchungen.DtorBuchung(pFibuBuchung);
                delete(pFibuBuchung);
                m_pFibuBuchung = null;
            }
            if (m_pKontierZeile != null)
            {
                Fibu_KZGUID *pKontierZeile = m_pKontierZeile;
                global::Fibu.Fibu_KZGUID.DtorGUID(pKontierZeile);
                delete(pKontierZeile);
                m_pKontierZeile = null;
            }
        }
        #endregion

        #region private members
        private unsafe AdGUID* m_pGUIDBewegung;
        private unsafe TAutomatBuchungen.Buchung* m_pFibuBuchung;
        private unsafe Fibu_KZGUID* m_pKontierZeile;
        private unsafe TAnlAbstimmFibuDiffLine.AnlBuchung* m_pAnlBuchung;
        /// <summary>
        /// Amount that SetDiffType copies into AnlBetrag for the two correction kinds.
        /// </summary>
        private double m_dAnlErloes;
        private bool m_bErloesKonto;
        #endregion
    }
}
