/*
 * Exposes one movement record to the managed layer on top of two native objects, an account and a
 * depreciation object, each held as a counted reference. It also reports the stored sequence
 * number and booking key, and builds a display text from the depreciation variants added to it.
 * Both Dispose paths end in ___DisposeProtected, which drops each native reference with
 * TObject.FreeAn and nulls the field, so a second Dispose finds nothing left to release.
 */
using Dorrinex.Business.Anl.Auswertungen;
using ANL;
using MfcToCLITemporaryMarshaler;
using System;
using System.Collections.Generic;

namespace Dorrinex.Cli.Anl
{
    public class CliAbstimmProgrammAnlBewegung : AnlBewegung
    {
        #region private functions
        #region destructor
        private void ___Destruct()
        {
            ___DisposeProtected();
        }
        #endregion

        #region help functions
        /// <summary>
        /// Hands out the native depreciation pointer and, when it is non-null, adds a reference for
        /// the caller, who then holds a count of its own to drop with TObject.FreeAn. The result is
        /// 0 when there is a pointer and -1 when the field is null, in which case *pTAnlAfA is set
        /// to null.
        /// </summary>
        public unsafe int GetTAnlAfA(TAnlAfA** pTAnlAfA)
        {
            *pTAnlAfA = m_pTAnlAfA;
            if (*pTAnlAfA != null)
            {
                global::Fibu.TObject.TAddRef(*pTAnlAfA);
            }
            GC.KeepAlive(this);
            return (*pTAnlAfA == null) ? -1 : 0;
        }

        public uint GetLfdNr()
        {
            return m_ulLfdNr;
        }

        public eBuSchl GetBuSchl()
        {
            return m_nBuSchl;
        }

        public void AddAfAVariante(uint ulAfAVar)
        {
            m_AfAVarianten.Add(ulAfAVar);
            // The text is rebuilt from the whole list on each call, and only once two or more
            // variants exist; with a single variant AfAVariante keeps whatever value it had.
            // Example: adding 3 and then 7 yields "AfA-Varianten 3, 7".
            if (m_AfAVarianten.Count > 1)
            {
                AfAVariante = "AfA-Varianten ";
                bool bFirst = true;
                foreach (ulong nAfAVar in m_AfAVarianten)
                {
                    if (false == bFirst)
                        AfAVariante = AfAVariante + ", ";
                    bFirst = false;
                    string sAfAVar = nAfAVar.ToString();
                    AfAVariante = AfAVariante + sAfAVar;
                }
            }
            GC.KeepAlive(this);
        }
        #endregion
        #region help functions
        private unsafe void ___DisposeProtected()
        {
            if (m_pTAnlKonto != null)
            {
                global::Fibu.TObject.FreeAn(m_pTAnlKonto);
            }
            m_pTAnlKonto = null;
            if (m_pTAnlAfA != null)
            {
                global::Fibu.TObject.FreeAn(m_pTAnlAfA);
            }
            m_pTAnlAfA = null;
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
        private unsafe TAnlKonto* m_pTAnlKonto;
        private unsafe TAnlAfA* m_pTAnlAfA;
        private uint m_ulLfdNr;
        private eBuSchl m_nBuSchl;
        private List<ulong> m_AfAVarianten;
        #endregion
    }
}
