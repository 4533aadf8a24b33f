/*
 * Opens the controlling project of a Mandant for one assessment year and turns its first two
 * Kostkreise into KostenstelleStammdaten lists. The constructor resolves the project once.
 * Abstract projects and projects that are not IControllingProject leave the field null, and every
 * member then reports no data or an empty list. The first Kostkreis is read as Kostenstellen and
 * tagged with number 1, the second as Kostenträger and tagged with number 2. Before GetKostkreisAt
 * is called, each one is checked against the Kostkreis count.
 */
using System;
using System.Collections.Generic;
using WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.DataObjects;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Controlling;
using WeldeVia.Definitions.Fibu;

namespace WeldeVia.Business.Rechnungswesen.OnlineFibu
{
    public class OnlineControlling
    {
        private readonly IMandant _Mandant;
        private readonly IControllingProject _ControllingProject;

        public OnlineControlling(IBOLibrary boLibrary, uint mandantNr, bool isKanzlei, int veranlagungsjahr)
        {
            _Mandant = boLibrary.GetMandant(mandantNr, isKanzlei);
            IProject project = _Mandant.GetProject(ProjektSachgebiet.Controlling, veranlagungsjahr);
            if (project != null)
            {
                // The as cast gives null rather than throwing when the project is not an
                // IControllingProject.
                _ControllingProject = project.IsAbstract ? null : project as IControllingProject;
            }
        }

        public bool HasData
        {
            get
            {
                if (_ControllingProject == null)
                    return false;

                try
                {
                    // The value is read only to see whether the access throws: a
                    // NotImplementedException is swallowed, and any other exception reaches the
                    // caller.
                    var WJJahr = _ControllingProject.AnzahlWJ;
                }
                catch (NotImplementedException)
                {
                    //Wenn das Property nicht implmentiert ist ist das okay.
                }

                // Data counts as present as soon as at least one Kostkreis exists.
                return _ControllingProject.AnzahlKostkreise > 0;
            }
        }

        public List<KostenstelleStammdaten> KostenstellenStammdaten
        {
            get
            {
                var kostStellen = new List<KostenstelleStammdaten>();
                if (KostkreisKostenstellen == null)
                    return kostStellen;

                IKostenstellenVerwaltung kostVerwaltung = KostkreisKostenstellen.GetKostenstellen(null);
                if (kostVerwaltung == null)
                    return kostStellen;

                foreach (IKostenstelle kostStelle in kostVerwaltung)
                {
                    // Number 1 marks records from the first Kostkreis. IsKanzlei() is called again
                    // for every cost centre.
                    var kostenStelle = new KostenstelleHelper(_Mandant.MandantNr, _Mandant.IsKanzlei(), 1, kostStelle);
                    kostStellen.Add(kostenStelle.KostenstelleStammdaten);
                }

                return kostStellen;
            }
        }

        public List<KostenstelleStammdaten> KostentraegerStammdaten
        {
            get
            {
                var kostkreis = new List<KostenstelleStammdaten>();
                if (KostkreisKostentraeger == null)
                    return kostkreis;

                IKostenstellenVerwaltung kostVerwaltung = KostkreisKostentraeger.GetKostenstellen(null);
                if (kostVerwaltung == null)
                    return kostkreis;

                foreach (IKostenstelle kostStelle in kostVerwaltung)
                {
                    // Number 2 lets consumers tell Kostenträger records from Kostenstellen, since
                    // both share the KostenstelleStammdaten type.
                    var kostenStelle = new KostenstelleHelper(_Mandant.MandantNr, _Mandant.IsKanzlei(), 2, kostStelle);
                    kostkreis.Add(kostenStelle.KostenstelleStammdaten);
                }

                return kostkreis;
            }
        }

        /// <summary>
        /// Null here, from a missing project or zero Kostkreise, makes KostenstellenStammdaten
        /// return an empty list.
        /// </summary>
        private IKostkreis KostkreisKostenstellen
        {
            get
            {
                if (_ControllingProject == null)
                    return null;

                //Sonst wirft er einen Fehler (RCWIN32: 34689, Das Element wurde bereits gelöscht)
                if (_ControllingProject.AnzahlKostkreise < 1)
                    return null;

                //Kostenstellen - Immer der erste im Controlling Projekt.
                return _ControllingProject.GetKostkreisAt(0);
            }
        }

        /// <summary>
        /// Needs at least two Kostkreise; with exactly one, Kostenstellen are listed but
        /// KostentraegerStammdaten comes back empty.
        /// </summary>
        private IKostkreis KostkreisKostentraeger
        {
            get
            {
                if (_ControllingProject == null)
                    return null;

                //Sonst wirft er einen Fehler (RCWIN32: 34689, Das Element wurde bereits gelöscht)
                if (_ControllingProject.AnzahlKostkreise < 2)
                    return null;

                //Kostenträger - Immer der zweite im Controlling Projekt.
                return _ControllingProject.GetKostkreisAt(1);
            }
        }
    }
}
