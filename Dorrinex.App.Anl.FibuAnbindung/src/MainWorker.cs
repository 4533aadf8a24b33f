/*
 * Wraps one assignment manager for a single Mandant, Kontenrahmen number and version, and passes
 * its assignment collections, locks and account-name lookup on to callers. The constructor only
 * stores these values. The first access to Manager builds the manager from them, so changing
 * MandantNr after that has no effect on the existing manager. The bMandantenspezifisch flag
 * decides whether Lock, UnLock and IsLocked use the Mandant control status or the combined one.
 * Dispose releases the manager, and a later Manager access builds a new one.
 */
using System;
using Dorrinex.App.Anl.FibuAnbindung.Properties;
using Dorrinex.Business.Anl.FibuAnbindung;
using Dorrinex.Business.Global.Base;
using Dorrinex.Diagnostics;
using Dorrinex.Sys.Win32;
using WeldeVia.Definitions;
using System.Collections.Generic;
using System.IO;

namespace Dorrinex.App.Anl.FibuAnbindung
{
    public class MainWorker : IDisposable
    {
        #region Konstanten und Enumerationen

        /// <summary>
        /// Ordered levels from 0 to 2. Each BBS property below holds one of them, and this class
        /// never reads those properties itself.
        /// </summary>
        public enum ProgrammVerbindungBBSRecht
        {
            keinRecht = 0,
            Anzeigen = 1,
            Bearbeiten = 2,
        } ;

        #endregion

        #region Member

        private IBOLibrary _boLibrary;
        private IContext _boContext;
        /// <summary>
        /// Stays null until IsStandardAdmin finds the ini file. While the file is missing, every
        /// call checks the disk again.
        /// </summary>
        private bool? _standardAdmin = null;
        private int _mandantNr = 0;
        private int _krNummer = 0;
        private int _version = 1;
        private bool _mandantenSpezifisch = false;

        private AnlFibuZuordnungsManager _manager = null;

        #endregion

        public MainWorker.ProgrammVerbindungBBSRecht BBSStandard { get; set; }

        public MainWorker.ProgrammVerbindungBBSRecht BBSMandant { get; set; }

        public MainWorker.ProgrammVerbindungBBSRecht BBSKontenrahmen { get; set; }

        public bool KontenrahmenSteuerungVorhanden { get; set; }
        public bool EditMode { get; set; }
        public int KrNummer { get { return _krNummer; } }

        public MainWorker(int nMandantNr, int nKRNr, int nVersion, bool bMandantenspezifisch)
        {
            this._mandantNr = nMandantNr;
            this._krNummer = nKRNr;
            this._mandantenSpezifisch = bMandantenspezifisch;
            this._version = nVersion;
        }

        /// <summary>
        /// Matches sEbene against resource strings with exact Equals, and any unmatched text falls
        /// back to the combined collection. A null sEbene throws before any comparison. Every
        /// branch goes through Manager, so the first call may create the manager.
        /// </summary>
        public ICollection<AnlFibuZuordnung> GetZuordnungen(string sEbene)
        {
            if (sEbene.Equals(Properties.Resources.EBENE_KOMBINIERT))
                return Manager.ZuordnungenKombiniert;
            if (sEbene.Equals(Properties.Resources.EBENE_INDIVIDUELL))
                return Manager.ZuordnungenIndividuell;
            if (sEbene.Equals(Properties.Resources.EBENE_MANDANT))
                return Manager.ZuordnungenMandant;
            if (sEbene.Equals(Properties.Resources.EBENE_STANDARD))
                return Manager.ZuordnungenStandard;

            return Manager.ZuordnungenKombiniert;
        }

        public int MandantNr
        {
            get
            {
                return this._mandantNr;
            }
            set
            {
                this._mandantNr = value;
            }
        }

        /// <summary>
        /// Created on first access from the Mandant, Kontenrahmen and version values held at that
        /// moment, then reused until Dispose.
        /// </summary>
        public AnlFibuZuordnungsManager Manager
        {
            get
            {
                if (_manager == null)
                {
                    _manager = AnlFibuZuordnungsFactory.CreateZuordnungsManager(_mandantNr, _krNummer, _version);
                }

                return _manager;
            }
        }

        /// <summary>
        /// A second call does nothing because the field is cleared after disposal.
        /// </summary>
        public void Dispose()
        {
            if (_manager != null)
            {
                _manager.Dispose();
                _manager = null;
            }
        }

        /// <summary>
        /// Reads StandardProgrammVerbindungAdmin in section ANL of Todebug.ini under
        /// ApplicationData\DORRINEX, with a default of 0. Any nonzero value counts as true, for
        /// example 1 or -1. The result is cached only once the file has been found; a missing file
        /// returns false through GetValueOrDefault and is not cached.
        /// </summary>
        public bool IsStandardAdmin()
        {
            if (!_standardAdmin.HasValue)
            {
                string gfs_DirPathShared = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DORRINEX");
                string tdtIni = Path.Combine(gfs_DirPathShared, "Todebug.ini");

                if (File.Exists(tdtIni))
                {
                    IniFile test = new IniFile(tdtIni);

                    int nValue = test.ReadIniInt32("ANL", "StandardProgrammVerbindungAdmin", 0);

                    if (nValue == 0)
                    {
                        _standardAdmin = false;
                    }
                    else
                    {
                        _standardAdmin = true;
                    }
                }
            }

            return _standardAdmin.GetValueOrDefault();
        }

        /// <summary>
        /// Returns the manager's integer result unchanged. Which status gets locked depends only on
        /// the constructor flag.
        /// </summary>
        public int Lock()
        {
            int nResult = 0;

            if (_mandantenSpezifisch)
            {
                nResult = this.Manager.Lock(AnlEnums.ZuordnungsStatus.Steuerung_Mandant);
            }
            else
            {
                nResult = this.Manager.Lock(AnlEnums.ZuordnungsStatus.Steuerung_Kombiniert);
            }

            return nResult;
        }

        public int UnLock()
        {
            int nResult = 0;

            if (_mandantenSpezifisch)
            {
                nResult = this.Manager.UnLock(AnlEnums.ZuordnungsStatus.Steuerung_Mandant);
            }
            else
            {
                nResult = this.Manager.UnLock(AnlEnums.ZuordnungsStatus.Steuerung_Kombiniert);
            }

            return nResult;
        }

        public bool IsLocked()
        {
            bool bResult = false;

            if (_mandantenSpezifisch)
            {
                bResult = this.Manager.IsLocked(AnlEnums.ZuordnungsStatus.Steuerung_Mandant);
            }
            else
            {
                bResult = this.Manager.IsLocked(AnlEnums.ZuordnungsStatus.Steuerung_Kombiniert);
            }

            return bResult;
        }

        /// <summary>
        /// Deletes the Mandant-level control only when it holds no assignments. Calling it again
        /// after deletion depends on how the manager handles an empty collection.
        /// </summary>
        public void RemoveEmptyMandantenSteuerung()
        {
            if (this.Manager.ZuordnungenMandant.Count == 0)
            {
                this.Manager.DeleteMandantenSteuerung();
            }
        }

        /// <summary>
        /// Turns the manager's status code into a bool, where 0 means success. bezeichnung is
        /// passed by ref, so whatever the manager writes reaches the caller.
        /// </summary>
        public bool GetKontoBezeichnung(double konto, ref string bezeichnung)
        {
            bool bResult = false;

            if (this.Manager.GetKontoBezeichnung(konto, ref bezeichnung) == 0)
            {
                bResult = true;
            }

            return bResult;
        }
    }
}
