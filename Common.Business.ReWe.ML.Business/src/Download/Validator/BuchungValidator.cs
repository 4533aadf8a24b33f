/*
 * Checks a list of predicted bookings against the bookings already stored in the client's Fibu
 * project for the same document GUID. IsValid loads the client and its Fibu project on first use
 * and caches them. It then fetches the stored bookings and hands both lists to the subclass's
 * CompareBuchungen. Subclasses record messages with AddValidationResult, which GetValidationResult
 * joins into one text. Dispose releases the cached objects, and GetSuitableBuchungValidator picks
 * the subclass by source type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Common.Business.Global.QueueWatcher;
using Common.Business.ReWe.ML.Business.DbAccess;
using Common.Business.ReWe.ML.Business.Model;
using Common.Business.ReWe.ML.Business.Tools;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Fibu;

namespace Common.Business.ReWe.ML.Business.Download.Validator
{
    internal abstract class BuchungValidator : IDisposable
    {
        private readonly IBOLibrary _library;
        private readonly MandantIdent _mandantIdent;
        protected readonly BuchungenConverter BuchungenConverter;
        /// <summary>
        /// IsValid never clears this list; only ClearValidationResults does, so messages pile up
        /// across calls until a subclass clears them.
        /// </summary>
        private readonly List<string> _validationResults = new List<string>();

        private IMandant _mandant;
        protected readonly IFormatProvider CurrentCultureInfo = CultureInfo.CurrentCulture;
        protected IFibuProject FibuProject;
        /// <summary>
        /// Nothing in this base class assigns this field except to reset it to null.
        /// </summary>
        protected IBuchung LastValidatedStbBuchung;

        public BuchungValidator(DBConnection dbConnection, MandantIdent mandantIdent)
        {
            _mandantIdent = mandantIdent;
            _library = dbConnection.GetBOLibrary();

            BuchungenConverter = BuchungenConverter.GetSuitableConverter(_library.SourceType, _mandantIdent.IsKanzleiMandant, _mandantIdent.MandantenNr);
        }

        /// <summary>
        /// Releases the kept booking, the project and the client in that order and nulls each one,
        /// so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (LastValidatedStbBuchung != null)
            {
                LastValidatedStbBuchung.Dispose();
                LastValidatedStbBuchung = null;
            }
            if (FibuProject != null)
            {
                FibuProject.Dispose();
                FibuProject = null;
            }
            if (_mandant != null)
            {
                _mandant.Dispose();
                _mandant = null;            
            }
        }

        /// <summary>
        /// Prefers the first day of the booking month of LastValidatedStbBuchung. Otherwise it uses
        /// the BuchungsDatum of the first predicted booking, and today only if that first entry is
        /// null. An empty list makes First throw.
        /// </summary>
        public DateTime GetStBBuchungsdatumFromLastValidatedBuchung(List<Business.Model.Buchung> predictedBuchungen)
        {
            if (LastValidatedStbBuchung != null)
            {
                return new DateTime(LastValidatedStbBuchung.BuchungsJahr, LastValidatedStbBuchung.BuchungsMonat, 1);
            }

            var stbBuchungMlBuchung = predictedBuchungen.First();

            if (stbBuchungMlBuchung != null)
            {
                return stbBuchungMlBuchung.BuchungsDatum;
            }
            
            return DateTime.Today;
        }

        public bool IsValid(List<Business.Model.Buchung> predictedBuchungen)
        {
            // The client and its Fibu project are loaded once and reused by later calls.
            if (_mandant == null)
            {
                _mandant = _library.GetMandant(_mandantIdent.MandantenNr, _mandantIdent.IsKanzleiMandant);
            }
            if (FibuProject == null)
            {
                // If the project is abstract or not an IFibuProject, FibuProject stays null and
                // IsValid returns false. The lookup is then tried again on the next call.
                var project = _mandant.GetProject(ProjektSachgebiet.Fibu, 0);
                if (project != null && !project.IsAbstract)
                {
                    var fibuProject = project as IFibuProject;
                    if (fibuProject != null)
                    {
                        FibuProject = fibuProject;
                    }
                }
            }

            // The booking kept from the previous call is released before a new comparison starts.
            if (LastValidatedStbBuchung != null)
            {
                LastValidatedStbBuchung.Dispose();
                LastValidatedStbBuchung = null;
            }

            var validationResult = false;
            var stbBuchungMlBuchung = predictedBuchungen.First();

            if (stbBuchungMlBuchung != null && FibuProject != null)
            {
                // Stored bookings are looked up only by the GUID of the first predicted booking.
                var stbBuchungs = FibuProject.GetBuchungenForBeleg(stbBuchungMlBuchung.BuchungsGuid);

                if (stbBuchungs.Count > 0)
                {
                    validationResult = CompareBuchungen(predictedBuchungen, stbBuchungs);
                    // Every fetched booking is disposed except the one LastValidatedStbBuchung
                    // points to after the comparison. That one stays alive for the date method,
                    // GetValidationResult and Dispose.
                    stbBuchungs.ForEach(stbBuchung =>
                    {
                        if (LastValidatedStbBuchung != stbBuchung)
                        {
                            stbBuchung.Dispose();
                        }
                    });
                }
                else
                {
                    // A GUID with no stored booking is only traced, and the result stays false.
                    Static.TraceInformation($"Stb-Buchung for BuchungsId {stbBuchungMlBuchung.BuchungsGuid} couldn't be found!");
                }
            }
            
            return validationResult;
        }

        internal abstract bool CompareBuchungen(List<Business.Model.Buchung> predictedBuchungen, List<IBuchung> predictedBuchung);

        protected void AddValidationResult(string validationResult)
        {
            _validationResults.Add(validationResult);
        }

        protected void ClearValidationResults()
        {
            _validationResults.Clear();
        }

        /// <summary>
        /// Starts with the GUID of the kept booking when there is one, then adds one line per
        /// collected message.
        /// </summary>
        public string GetValidationResult()
        {
            var validationResult = new StringBuilder();

            if (LastValidatedStbBuchung != null)
            {
                validationResult.AppendLine($"BuchungsId: {LastValidatedStbBuchung.GetCreateBuchungsGuid(false)}");
            }

            foreach (var validationResultPart in _validationResults)
            {
                validationResult.AppendLine(validationResultPart);
            }

            return validationResult.ToString();
        }

        /// <summary>
        /// Only Dorrinex gets a validator. Akte throws NotImplementedException, and any other type
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        internal static BuchungValidator GetSuitableBuchungValidator(Implementierung sourceType, DBConnection dbConnection, MandantIdent mandantIdent)
        {
            switch (sourceType)
            {
                case Implementierung.Dorrinex:
                    return new BuchungValidatorEinfachBuchungOrBruttoAtb(dbConnection, mandantIdent);
                case Implementierung.Akte:
                    throw new NotImplementedException();
                default:
                    throw new ArgumentOutOfRangeException("sourceType", sourceType, null);
            }
        }
    }
}
