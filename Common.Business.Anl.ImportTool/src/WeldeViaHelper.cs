/*
 * Gives the import access to one mandant's Anl and Fibu projects through a library connection
 * opened at construction. The constructor connects and locks, and keeps the context until Dispose
 * releases the context and then the library. Every lookup starts from GetMandant with the stored
 * mandant number. GetSoftwareFibuWjDict turns the Fibu fiscal years into ConfigWirtschaftsjahr
 * entries keyed by start date and can set each one's state from its current period.
 */
using Common.Business.Anl.ImportTool.Configuration;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Anl;
using WeldeVia.Definitions.Fibu;
using System;
using System.Collections.Generic;

namespace Common.Business.Anl.ImportTool
{
    public class WeldeViaHelper : IWeldeViaHelper
    {
        private IBOLibrary _boLibrary;
        private IContext _context;
        private uint _mandantenNummer;

        public WeldeViaHelper(uint mandantNummer)
        {
            _mandantenNummer = mandantNummer;
            _boLibrary = ResourceConnection.ConnectToLibrary(ResourceConnection.ConnectionType.ctWorkStation, "", "");
            LockLibrary();
        }

        public void Dispose()
        {
            _context?.Dispose();
            _boLibrary?.Dispose();
        }


        /// <summary>
        /// The first call locks and stores a new context; later calls renew the existing one with
        /// ReLock.
        /// </summary>
        private IContext LockLibrary()
        {
            if (_context == null)
                _context = _boLibrary.Lock();
            else
                _context = _boLibrary.ReLock(_context);
            return _context;
        }

        public IMandant GetMandant()
        {
            return _boLibrary.GetMandant(_mandantenNummer, false);
        }

        public IAnlProject GetAnlProject(IMandant mandant)
        {
            // Takes the prSgAnl project at index 0; as yields null when it isn't an IAnlProject.
            return mandant.GetProject(ProjektSachgebiet.prSgAnl, 0) as IAnlProject;
        }

        public IAnlProject GetAnlProject()
        {
            var mandant = GetMandant();
            if (mandant != null)
                return mandant.GetProject(ProjektSachgebiet.prSgAnl, 0) as IAnlProject;

            // Unlike the overload taking a mandant, this one throws when the mandant can't be
            // found.
            throw new Exception($"Mandant {_mandantenNummer} konnte nicht ermittelt werden");
        }

        public IFibuProject GetFibuProject(IMandant mandant)
        {
            return mandant.GetProject(ProjektSachgebiet.prSgFibu, 0) as IFibuProject;
        }

        public IWirtschaftsjahr GetCurrentFibuWJ()
        {
            // Expects the mandant and its Fibu project to exist; neither is checked for null
            // before use.
            var fibuProject = GetFibuProject(GetMandant());
            return fibuProject.AktuellesWJ;
        }

        /// <summary>
        /// Finds the Anl year by the start of the current Fibu year. Returns null when there is no
        /// Anl project, and throws when there is no current Fibu year.
        /// </summary>
        public IAnlWirtschaftsjahr GetCurrentAnlWirtschaftsjahr()
        {
            IAnlWirtschaftsjahr wj = null;
            var fibuWj = GetCurrentFibuWJ();
            if (fibuWj != null)
            {
                var anlProject = GetAnlProject();
                if (anlProject != null)
                    wj = anlProject.FindWJ(fibuWj.Beginn);
            }
            else
            {
                throw new Exception("Das aktuelle Wirtschaftsjahr in der Fibu konnte nicht ermittelt werden");
            }

            return wj;
        }

        public Dictionary<DateTime, ConfigWirtschaftsjahr> GetSoftwareFibuWjDict(bool stateFromSoftware)
        {
            var wjDict = new Dictionary<DateTime, ConfigWirtschaftsjahr>();
            var mandant = GetMandant();
            if (mandant != null)
            {
                var fibuProject = GetFibuProject(mandant);
                if (fibuProject != null)
                {
                    var openWjList = new List<ConfigWirtschaftsjahr>();

                    var count = fibuProject.AnzahlWJ;
                    for (var i = 0; i < count; i++)
                    {
                        var wj = fibuProject.GetWJAt(i);
                        if (wj != null)
                        {
                            // Years whose begin equals their end are skipped and get no entry.
                            if (wj.Beginn == wj.Ende)
                                continue;

                            var config = new ConfigWirtschaftsjahr(wj.Beginn, wj.Ende, wj.AktuellePeriode);
                            if (stateFromSoftware)
                            {
                                // A current period above 12 marks this year Done, along with every
                                // year still held in openWjList. With periods 5, 13, 8 in index
                                // order, the first two end up Done and the third Open.
                                if (wj.AktuellePeriode > 12)
                                {
                                    config.State = ConfigWirtschaftsjahr.WjState.Done;
                                    foreach (var configWj in openWjList)
                                    {
                                        configWj.State = ConfigWirtschaftsjahr.WjState.Done;
                                    }

                                    openWjList.Clear();
                                }
                                else
                                {
                                    config.State = ConfigWirtschaftsjahr.WjState.Open;
                                }
                            }

                            // Dictionary.Add throws when two years share a start date.
                            wjDict.Add(wj.Beginn, config);
                            // Open years are remembered so that a later Done year can close them;
                            // without stateFromSoftware, the state is whatever the
                            // ConfigWirtschaftsjahr constructor set.
                            if (config.State == ConfigWirtschaftsjahr.WjState.Open)
                                openWjList.Add(config);
                        }
                    }
                }
                else
                {
                    // A missing Fibu project or mandant is reported through TraceHelper and yields
                    // an empty dictionary, not an exception.
                    TraceHelper.AddError(
                        $"Beim Mandanten {_mandantenNummer} ist keine Finanzbuchhaltung vorhanden.");
                }
            }
            else
            {
                TraceHelper.AddError($"Mandant {_mandantenNummer} ist nicht vorhanden.");
            }

            return wjDict;
        }
    }

    /// <summary>
    /// Implements IWeldeViaHelper without any library: every lookup returns null and the dictionary
    /// is empty, so callers must handle null results.
    /// </summary>
    public class WeldeViaMockStandalone : IWeldeViaHelper
    {
        public void Dispose()
        {
        }

        public IMandant GetMandant()
        {
            return null;
        }

        public IAnlProject GetAnlProject(IMandant mandant)
        {
            return null;
        }

        public IAnlProject GetAnlProject()
        {
            return null;
        }

        public IFibuProject GetFibuProject(IMandant mandant)
        {
            return null;
        }

        public IWirtschaftsjahr GetCurrentFibuWJ()
        {
            return null;
        }

        public IAnlWirtschaftsjahr GetCurrentAnlWirtschaftsjahr()
        {
            return null;
        }

        public Dictionary<DateTime, ConfigWirtschaftsjahr> GetSoftwareFibuWjDict(bool stateFromSoftware)
        {
            return new Dictionary<DateTime, ConfigWirtschaftsjahr>();
        }
    }
}
