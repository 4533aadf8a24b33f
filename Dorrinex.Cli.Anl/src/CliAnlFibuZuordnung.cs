/*
 * Wraps a native TAnlFibuKontenZuordnung pointer for the AnlFibuZuordnung base class. Its property
 * overrides read or write the pointed-to record through Module1 calls, and disposal destroys the
 * pointer once. CliAnlFibuZuordnungsManager.SetDirty disposes these instances when it drops its
 * cached lists.
 */
using System;
using Dorrinex.Business.Anl;

using Dorrinex.Business.Anl.FibuAnbindung;


using System.Windows.Forms;



using Dorrinex.BusinessModel.Anl.Common;

using ANL;

namespace Dorrinex.Cli.Anl
{
    public class CliAnlfibuZuordnung : AnlFibuZuordnung, IDisposable
    {
        private ValueType m_dtWJ;

        /// <summary>
        /// Public raw pointer; once it is set, this wrapper destroys it on Dispose.
        /// </summary>
        public unsafe ANL.TAnlFibuKontenZuordnung* _zuordnung;


        #region IDisposable Members

        protected bool m_bDisposed;

        /// <summary>
        /// m_bDisposed makes the release run once, and later calls do nothing. The pointer is
        /// nulled so that getters which check it return defaults afterwards.
        /// </summary>
        private unsafe void InternalDispose()
        {
            if (!m_bDisposed)
            {
                ANL.TAnlFibuKontenZuordnung* pZuordnung = _zuordnung;
                if (pZuordnung != null)
                    TObject.DestroyAndSetDanglingReference(_zuordnung);

                _zuordnung = null;

                m_bDisposed = true;
            }
        }

        #endregion
        /// <summary>
        /// Only Dispose(true) releases the pointer; Dispose(false) leaves it untouched.
        /// </summary>
        protected virtual void Dispose(bool release)
        {
            if (release)
            {
                InternalDispose();
            }
        }
        #region IDisposable Members

        public sealed override void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }


        #endregion

        public override unsafe AnlEnums.Bewegung Bewegung
        {
            get
            {
                // Without a pointer the result is the enum value for 0; the same holds for
                // ZuordnungsStatus.
                int bewegung = 0;
                if (GetZuordnung() != null)
                {
                    bewegung = Module1.apj(GetZuordnung());
                }
                GC.KeepAlive(this);
                return (AnlEnums.Bewegung)bewegung;
            }
        }

        public override unsafe AnlEnums.ZuordnungsStatus ZuordnungsStatus
        {
            get
            {
                int status = 0;

                if (GetZuordnung() != null)
                {
                    status = Module1.apa(GetZuordnung());
                }

                GC.KeepAlive(this);
                return (AnlEnums.ZuordnungsStatus)status;
            }
        }

        public override unsafe bool StandardZuordnung
        {
            get
            {
                bool res = Module1.aow(GetZuordnung());
                GC.KeepAlive(this);
                return res;
            }
            set
            {
                Module1.aov(GetZuordnung(), value);
                GC.KeepAlive(this);
            }
        }

        public unsafe ANL.TAnlFibuKontenZuordnung* GetZuordnung()
        {
            return _zuordnung;
        }

        public override unsafe bool IsInUpdate
        {
            get
            {
                // Parsed as (aoy(...) && IsLocked) ? true : false, so the result is true only when
                // both hold.
                return Module1.aoy((ANL.TAnlObject*)_zuordnung) && IsLocked ? (true) : (false);
            }
        }
    }

}
