/*
 * Declares a disposable contract over VaSt rights. It loads a list from a dictionary of variables
 * and creates rights one at a time or in bulk, from clients or from persons, each bulk call taking
 * an ignore list. Save, delete and reorganise each work on one right and return an int.
 */
using System;
using System.Collections.Generic;
using WeldeVia.Definitions;

namespace Common.Business.Global.Elster.VastBRM
{
    /// <summary>
    /// Lesen, Anlegen, Speichern, Löschen und Reorganisieren der VaSt-Rechte.
    /// </summary>
    public interface IRechteDataProvider : IDisposable
    {
        IList<IVastRecht> LoadVastRechte(Dictionary<string, string> variablen);
        IVastRecht AddNewRecht();
        IList<IVastRecht> AddNewVastRechte(IEnumerable<MandantOrKanzlei> mandantenListe, IEnumerable<IVastRecht> ignoreList);
        IList<IVastRecht> AddNewVastRechte(IEnumerable<PersonDataViewModel> personenListe, IEnumerable<IVastRecht> ignoreList, bool isKanzlei);
        int SaveRecht(IVastRecht vastRecht);
        int DeleteRecht(IVastRecht vastRecht);
        int ReorganisiereRecht(IVastRecht vastRecht);
        IList<string> GetSystemMessages();
    }
}
