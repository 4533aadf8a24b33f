/*
 * Holds four AfAVerbuchBuchung lists for the AfAVerbuchAnalyzer base class, one behind each
 * overridden property, and owns the entries in them. The properties hand out the lists themselves.
 * Disposal walks each list, disposes every non-null entry and then empties the list. Dispose(true)
 * reaches the same cleanup as Dispose(false), going through DisposeManaged.
 */
using System;
using System.Collections.Generic;
using Dorrinex.Business.Anl.Auswertungen;
using System.Windows.Forms;

using Dorrinex.Business.Anl;
using Dorrinex.BusinessModel.Anl.Common;
using System.Runtime.ExceptionServices;

namespace Dorrinex.Cli.Anl
{
    public class CliAfAVerbuchAnalyzer : AfAVerbuchAnalyzer, IDisposable
    {
        /// <summary>
        /// Each list owns its entries: InternalDispose disposes them, so an entry taken from one of
        /// these lists must not be used after the analyzer is disposed.
        /// </summary>
        private List<AfAVerbuchBuchung> _listBuchungen;
        private List<AfAVerbuchBuchung> _listBuchungenMitAlterFibuAnbindung;
        private List<AfAVerbuchBuchung> _listBuchungenNichtGefundenInFibu;
        private List<AfAVerbuchBuchung> _listBuchungenFailed;


        #region IDisposable Members


        private void DisposeManaged()
        {
            InternalDispose();
        }
        /// <summary>
        /// Returns the field itself, not a copy. After Dispose a caller holding it sees the same
        /// list, now empty, or null if the field was never set.
        /// </summary>
        public override List<AfAVerbuchBuchung> Buchungen
        {
            get
            {
                return _listBuchungen;
            }
        }

        public override List<AfAVerbuchBuchung> BuchungenMitAlterFibuAnbindung
        {
            get
            {
                return _listBuchungenMitAlterFibuAnbindung;
            }
        }

        public override List<AfAVerbuchBuchung> BuchungenNichtGefundenInFibu
        {
            get
            {
                return _listBuchungenNichtGefundenInFibu;
            }
        }

        public override List<AfAVerbuchBuchung> BuchungenFehlgeschlagen
        {
            get
            {
                return _listBuchungenFailed;
            }
        }


        /// <summary>
        /// A null list is skipped, and so is a null entry inside a list. Each list is cleared after
        /// its entries are disposed, so a second call finds empty lists and disposes nothing again.
        /// </summary>
        private void InternalDispose()
        {
            if (_listBuchungen != null)
            {
                foreach (AfAVerbuchBuchung buchung in _listBuchungen)
                {
                    if (buchung != null)
                        buchung.Dispose();
                }
                _listBuchungen.Clear();
            }

            if (_listBuchungenMitAlterFibuAnbindung != null)
            {
                foreach (AfAVerbuchBuchung buchung in _listBuchungenMitAlterFibuAnbindung)
                {
                    if (buchung != null)
                        buchung.Dispose();
                }
                _listBuchungenMitAlterFibuAnbindung.Clear();
            }
            if (_listBuchungenNichtGefundenInFibu != null)
            {
                foreach (AfAVerbuchBuchung buchung in _listBuchungenNichtGefundenInFibu)
                {
                    if (buchung != null)
                        buchung.Dispose();
                }
                _listBuchungenNichtGefundenInFibu.Clear();
            }
            if (_listBuchungenFailed != null)
            {
                foreach (AfAVerbuchBuchung buchung in _listBuchungenFailed)
                {
                    if (buchung != null)
                        buchung.Dispose();
                }

                _listBuchungenFailed.Clear();
            }

            // Keeps the analyzer reachable until every entry has been disposed.
            GC.KeepAlive(this);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool release)
        {
            // Both branches end in InternalDispose; the managed path only adds the DisposeManaged
            // step.
            if (release)
            {
                DisposeManaged();
            }
            else
            {
                InternalDispose();
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Sealed, so subclasses take part in disposal through Dispose(bool) rather than by
        /// replacing this public entry point.
        /// </summary>
        public sealed override void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }


        #endregion

        #endregion


    }

}
