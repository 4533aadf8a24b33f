/*
 * Holds a native automatic booking and a native account-line GUID and frees both on disposal.
 * Unlike the reference-counted objects in the other wrappers, these two are owned outright:
 * ___DisposeProtected runs each one's native destructor, deletes the memory and nulls the field,
 * so repeated Dispose calls release nothing twice.
 */
using ANL;
using Fibu;
using System;

using Dorrinex.Business.Anl.Auswertungen;
using MfcToCLITemporaryMarshaler;

namespace Dorrinex.Cli.Anl
{
    public class CliAbstimmProgrammFibuBuchung : FibuBuchung
    {
        #region private functions
        #region destructor
        private void ___Destruct()
        {
            ___DisposeProtected();
        }
        #endregion

        /// <summary>
        /// Returns the owned pointer without transferring ownership; Dispose deletes it, so a
        /// caller must not use it after that.
        /// </summary>
        public unsafe TAutomatBuchungen.Buchung* GetBuchung()
        {
            return m_pAutomatBuchung;
        }

        #region help functions
        private unsafe void ___DisposeProtected()
        {
            if (m_pAutomatBuchung != null)
            {
                global::Fibu.TAutomatBuchungen.DtorBuchung(m_pAutomatBuchung);
                delete(m_pAutomatBuchung);
            }
            m_pAutomatBuchung = null;
            if (m_pKzGUID != null)
            {
                global::Fibu.Fibu_KZGUID.DtorGUID(m_pKzGUID);
                delete(m_pKzGUID);
            }
            m_pKzGUID = null;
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
        private unsafe TAutomatBuchungen.Buchung* m_pAutomatBuchung;
        private unsafe Fibu_KZGUID* m_pKzGUID;
        #endregion
    }
}
