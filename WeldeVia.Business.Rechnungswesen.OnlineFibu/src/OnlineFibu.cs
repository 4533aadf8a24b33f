/*
 * Resolves the Fibu project of a Mandant for one assessment year. It reports whether the project
 * holds usable fiscal years and hands out the Wirtschaftsjahr that covers a given date. Both
 * constructors leave _FibuProject null for a missing or abstract project, and the members then
 * return false or null.
 */
using System;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Fibu;

namespace WeldeVia.Business.Rechnungswesen.OnlineFibu
{
    public class OnlineFibu
    {
        private readonly IMandant _Mandant;
        private readonly IFibuProject _FibuProject;

        public OnlineFibu(IBOLibrary boLibrary, uint mandantNr, bool isKanzlei, int veranlagungsJahr)
        {
            _Mandant = boLibrary.GetMandant(mandantNr, isKanzlei);
            IProject project = _Mandant.GetProject(ProjektSachgebiet.Fibu, veranlagungsJahr);
            if (project != null)
            {
                // The explicit cast throws InvalidCastException when a non-abstract project is not
                // an IFibuProject.
                _FibuProject = project.IsAbstract ? null : (IFibuProject)project;
            }
        }

        public OnlineFibu(IMandant mandant, int veranlagungsJahr)
        {
            _Mandant = mandant;
            IProject project = _Mandant.GetProject(ProjektSachgebiet.Fibu, veranlagungsJahr);
            _FibuProject = project == null || project.IsAbstract ? null : (IFibuProject)project;
        }

        public bool HasData
        {
            get
            {
                if (_FibuProject == null)
                    return false;

                using (IWirtschaftsjahr currentWj = _FibuProject.GetLastWJ())
                {
                    if (currentWj != null)
                    {
                        try
                        {
                            // Beginn is read only as a probe: any exception makes HasData false. A
                            // null last fiscal year skips the probe, and the result then depends
                            // on AnzahlWJ.
                            DateTime beginn = currentWj.Beginn;
                        }
                        catch
                        {
                            return false;
                        }
                    }
                }

                return _FibuProject.AnzahlWJ > 0;
            }
        }

        public Wirtschaftsjahr GetWirtschaftsjahr(DateTime date)
        {
            if (_FibuProject == null)
                return null;
            IWirtschaftsjahr wj = _FibuProject.GetWJ(date);
            if (wj == null)
                return null;

            // A date that lies in no fiscal year has already returned null above; otherwise the
            // wrapper gets the project, the Mandant and the found year.
            return new Wirtschaftsjahr(_FibuProject, _Mandant, wj);
        }
    }
}
