/*
 * Holds native pointers to a TAnlWj, a TAnlFibuKontenVerwaltung and three TAnlFibuKontenSteuerung
 * objects (m_pStandardSteuerung, m_pKtoRahmenSteuerung, m_pMandantSteuerung). It exposes the
 * assignments from those sources as lazily built, cached lists of AnlFibuZuordnung. Each list is
 * filled on its first read through AddTKontenSteuerungToList and kept until SetDirty disposes its
 * entries and drops it; the next read then rebuilds it. Disposal destroys all five native pointers
 * once and then calls SetDirty, so cached wrappers are released too.
 */
using System;
using Dorrinex.Business.Anl;
using ANL;
using Dorrinex.Business.Anl.FibuAnbindung;
using System.Collections.Generic;

namespace Dorrinex.Cli.Anl
{
    public partial class CliAnlFibuZuordnungsManager : AnlFibuZuordnungsManager, IDisposable
    {
        private int m_nKontenrahmenNr;

        #region attributes

        /// <summary>
        /// Owned native pointers; InternalDispose destroys and nulls each one. A null pointer means
        /// that source is absent, and the list properties then add nothing from it.
        /// </summary>
        protected unsafe ANL.TAnlWj* m_pAnlWj;
        protected unsafe ANL.TAnlFibuKontenVerwaltung* m_pVerwaltung;
        protected unsafe ANL.TAnlFibuKontenSteuerung* m_pKtoRahmenSteuerung;
        protected unsafe ANL.TAnlFibuKontenSteuerung* m_pMandantSteuerung;
        protected unsafe ANL.TAnlFibuKontenSteuerung* m_pStandardSteuerung;
        /// <summary>
        /// Cache fields. Null means the list was not built yet or was invalidated by SetDirty; a
        /// non-null list is returned as is by its property.
        /// </summary>
        protected List<AnlFibuZuordnung> _zuordnungenKombiniert;
        protected List<AnlFibuZuordnung> _zuordnungenStandard;
        protected List<AnlFibuZuordnung> _zuordnungenIndividuell;
        protected List<AnlFibuZuordnung> _zuordnungenMandant;
        protected List<KontoItem> _mandantenKonten;
        #endregion

        #region private methods

        /// <summary>
        /// Maps a status to the matching pointer: Standard gives m_pStandardSteuerung,
        /// KontenrahmenIndividuell gives m_pKtoRahmenSteuerung, and Mandant gives
        /// m_pMandantSteuerung. Any other status yields null, so callers must check the result.
        /// </summary>
        private unsafe ANL.TAnlFibuKontenSteuerung* GetSteuerung(AnlEnums.ZuordnungsStatus status)
        {
            ANL.TAnlFibuKontenSteuerung* ps = null;
            switch (status)
            {
                case AnlEnums.ZuordnungsStatus.Standard:
                    ps = m_pStandardSteuerung;
                    break;
                case AnlEnums.ZuordnungsStatus.KontenrahmenIndividuell:
                    ps = m_pKtoRahmenSteuerung;
                    break;
                case AnlEnums.ZuordnungsStatus.Mandant:
                    ps = m_pMandantSteuerung;
                    break;
                default:
                    break;
            }

            return ps;
        }

        #endregion

        protected bool m_bDisposed;

        /// <summary>
        /// Starts with no native objects and no caches, and m_pVerwaltung keeps its default null.
        /// Until pointers are assigned, every list property returns an empty list and
        /// KontenrahmenHatStandardSteuerung returns false.
        /// </summary>
        public unsafe CliAnlFibuZuordnungsManager()
        {
            this._zuordnungenKombiniert = null;
            this._zuordnungenStandard = null;
            this._zuordnungenIndividuell = null;
            this._zuordnungenMandant = null;
            this._mandantenKonten = null;
            m_bDisposed = false;
            m_pAnlWj = null;
            m_pMandantSteuerung = null;
            m_pKtoRahmenSteuerung = null;
            m_pStandardSteuerung = null;
            m_nKontenrahmenNr = 0;
        }

        #region IDisposable Members

        /// <summary>
        /// Guarded by m_bDisposed, so the native objects are destroyed once. Each pointer is copied
        /// and checked, destroyed, then nulled, so later reads of the list properties find no
        /// sources.
        /// </summary>
        private unsafe void InternalDispose()
        {
            if (!m_bDisposed)
            {
                ANL.TAnlFibuKontenVerwaltung* pVerwaltung = m_pVerwaltung;
                if (pVerwaltung != null)
                    TObject.DestroyAndSetDanglingReference(m_pVerwaltung);

                m_pVerwaltung = null;

                ANL.TAnlFibuKontenSteuerung* pMandantSteuerung = m_pMandantSteuerung;
                if (pMandantSteuerung != null)
                    TObject.DestroyAndSetDanglingReference(m_pMandantSteuerung);

                m_pMandantSteuerung = null;

                ANL.TAnlFibuKontenSteuerung* pKtoRahmenSteuerung = m_pKtoRahmenSteuerung;
                if (pKtoRahmenSteuerung != null)
                    TObject.DestroyAndSetDanglingReference(m_pKtoRahmenSteuerung);

                m_pKtoRahmenSteuerung = null;

                ANL.TAnlFibuKontenSteuerung* pStandardSteuerung = m_pStandardSteuerung;
                if (pStandardSteuerung != null)
                    TObject.DestroyAndSetDanglingReference(m_pStandardSteuerung);

                m_pStandardSteuerung = null;

                ANL.TAnlWj* pAnlWj = m_pAnlWj;
                if (pAnlWj != null)
                    TObject.DestroyAndSetDanglingReference(m_pAnlWj);

                m_pAnlWj = null;

                // Disposes the cached CliAnlfibuZuordnung wrappers after the native objects are
                // gone. A list read after this builds an empty list, since every pointer is now
                // null.
                SetDirty();

                m_bDisposed = true;
            }
        }

        /// <summary>
        /// Dispose(false) does nothing in this class.
        /// </summary>
        protected virtual void Dispose(bool release)
        {
            if (release)
            {
                InternalDispose();
            }
        }

        public sealed override void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion

        #region IFibuAnbindungHandler Members

        public override unsafe System.Collections.Generic.ICollection<AnlFibuZuordnung> ZuordnungenKombiniert
        {
            get
            {
                // The field is assigned before the list is filled, and later reads return that
                // same list object.
                if (this._zuordnungenKombiniert == null)
                {
                    List<AnlFibuZuordnung> l = new List<AnlFibuZuordnung>();
                    _zuordnungenKombiniert = l;

                    // The order sets the combined list's layout: Mandant entries come first with
                    // false as the last argument, then Kontenrahmen and standard entries with
                    // true. Example: with only m_pStandardSteuerung set, the list holds just the
                    // standard entries.
                    ANL.TAnlFibuKontenSteuerung* ps = m_pMandantSteuerung;

                    if (ps != null)
                        this.AddTKontenSteuerungToList(ps, this._zuordnungenKombiniert, false);

                    ps = m_pKtoRahmenSteuerung;
                    if (ps != null)
                        this.AddTKontenSteuerungToList(ps, this._zuordnungenKombiniert, true);

                    ps = m_pStandardSteuerung;

                    if (ps != null)
                        this.AddTKontenSteuerungToList(ps, this._zuordnungenKombiniert, true);

                }

                return this._zuordnungenKombiniert;
            }
        }

        /// <summary>
        /// Filled from m_pStandardSteuerung alone, passing false. When that pointer is null the
        /// empty list is still cached, so a pointer set afterwards is only seen after SetDirty.
        /// </summary>
        public override unsafe System.Collections.Generic.ICollection<AnlFibuZuordnung> ZuordnungenStandard
        {
            get
            {
                if (_zuordnungenStandard == null)
                {
                    List<AnlFibuZuordnung> l = new List<AnlFibuZuordnung>();
                    _zuordnungenStandard = l;

                    ANL.TAnlFibuKontenSteuerung* ps = m_pStandardSteuerung;

                    if (ps != null)
                        this.AddTKontenSteuerungToList(ps, l, false);
                }

                return this._zuordnungenStandard;
            }
        }

        /// <summary>
        /// Same pattern as ZuordnungenStandard, sourced from m_pKtoRahmenSteuerung.
        /// </summary>
        public override unsafe System.Collections.Generic.ICollection<AnlFibuZuordnung> ZuordnungenIndividuell
        {
            get
            {
                if (this._zuordnungenIndividuell == null)
                {
                    List<AnlFibuZuordnung> l = new List<AnlFibuZuordnung>();
                    this._zuordnungenIndividuell = l;

                    ANL.TAnlFibuKontenSteuerung* ps = m_pKtoRahmenSteuerung;

                    if (ps != null)
                        this.AddTKontenSteuerungToList(ps, l, false);

                }

                return this._zuordnungenIndividuell;
            }
        }

        /// <summary>
        /// Same pattern as ZuordnungenStandard, sourced from m_pMandantSteuerung.
        /// </summary>
        public override unsafe System.Collections.Generic.ICollection<AnlFibuZuordnung> ZuordnungenMandant
        {
            get
            {
                if (this._zuordnungenMandant == null)
                {
                    List<AnlFibuZuordnung> l = new List<AnlFibuZuordnung>();
                    this._zuordnungenMandant = l;

                    ANL.TAnlFibuKontenSteuerung* ps = m_pMandantSteuerung;

                    if (ps != null)
                        this.AddTKontenSteuerungToList(ps, l, false);
                }

                return this._zuordnungenMandant;
            }
        }

        /// <summary>
        /// Invalidates all four caches. Each entry is cast to CliAnlfibuZuordnung and disposed,
        /// then the field is nulled so the next property read rebuilds it. An entry of another
        /// AnlFibuZuordnung type makes the cast throw InvalidCastException, and null entries are
        /// skipped.
        /// </summary>
        public override void SetDirty()
        {
            if (this._zuordnungenKombiniert != null)
            {
                foreach (AnlFibuZuordnung zuordnung in this._zuordnungenKombiniert)
                {
                    IDisposable disp = (CliAnlfibuZuordnung)zuordnung;
                    if (disp != null)
                        disp.Dispose();
                }

                IDisposable disp2 = this._zuordnungenKombiniert as IDisposable;
                if (disp2 != null)
                    disp2.Dispose();

                this._zuordnungenKombiniert = null;
            }

            if (this._zuordnungenStandard != null)
            {
                foreach (AnlFibuZuordnung zuordnung in this._zuordnungenStandard)
                {
                    IDisposable disp = (CliAnlfibuZuordnung)zuordnung;
                    if (disp != null)
                        disp.Dispose();
                }

                IDisposable disp2 = this._zuordnungenStandard as IDisposable;
                if (disp2 != null)
                    disp2.Dispose();

                this._zuordnungenStandard = null;
            }

            if (this._zuordnungenIndividuell != null)
            {
                foreach (AnlFibuZuordnung zuordnung in this._zuordnungenIndividuell)
                {
                    IDisposable disp = (CliAnlfibuZuordnung)zuordnung;
                    if (disp != null)
                        disp.Dispose();
                }

                IDisposable disp2 = this._zuordnungenIndividuell as IDisposable;
                if (disp2 != null)
                    disp2.Dispose();

                this._zuordnungenIndividuell = null;
            }

            if (this._zuordnungenMandant != null)
            {
                foreach (AnlFibuZuordnung zuordnung in this._zuordnungenMandant)
                {
                    IDisposable disp = (CliAnlfibuZuordnung)zuordnung;
                    if (disp != null)
                        disp.Dispose();
                }

                IDisposable disp2 = this._zuordnungenMandant as IDisposable;
                if (disp2 != null)
                    disp2.Dispose();
                this._zuordnungenMandant = null;
            }
        }
        #endregion

        /// <summary>
        /// Returns false when no Verwaltung pointer is held. Otherwise the answer for Kontenrahmen
        /// number nKr comes from Module1.aop.
        /// </summary>
        public override unsafe bool KontenrahmenHatStandardSteuerung(int nKr)
        {
            bool bHatStandardKontorahmen = false;
            ANL.TAnlFibuKontenVerwaltung* pDetailverwaltung = m_pVerwaltung;
            if (pDetailverwaltung != null)
            {
                bHatStandardKontorahmen = Module1.aop(pDetailverwaltung, nKr);
            }
            GC.KeepAlive(this);
            return bHatStandardKontorahmen;
        }
    }
}
