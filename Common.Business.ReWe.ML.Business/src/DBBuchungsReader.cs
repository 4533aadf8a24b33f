/*
 * Reads the bookings of one client from the accounting database, converts them into Buchung
 * objects, and fetches the first attached document of a booking as a file. The constructor looks
 * up the client, its Fibu project and its document management once and keeps them for the reader's
 * lifetime. Failures there are traced, not thrown, so a reader can exist with nothing loaded and
 * then returns null or empty results. ReadBuchung remembers the booking guids it has converted, so
 * a repeated request for one of them returns null. Dispose closes the document management that the
 * constructor opened.
 */
namespace Common.Business.ReWe.ML.Business
{
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using Common.Business.Global.QueueWatcher;
   using Common.Business.ReWe.ML.Business.DbAccess;
   using Common.Business.ReWe.ML.Business.Model;
   using Common.Business.ReWe.ML.Business.Tools;
   using WeldeVia.Definitions;
   using WeldeVia.Definitions.Fibu;

   public class DBBuchungsReader : IDisposable
   {
      /// <summary>
      /// DBBuchungsReader for a specific mandant (normal or kanzlei)
      /// </summary>
      /// <param name="boLibrary">The boLibrary.</param>
      /// <param name="clientNumber">actual client</param>
      /// <param name="officeClient"><c>true</c> for normal clients, <c>false</c> for offices</param>
      /// <param name="target">The target.</param>
      public DBBuchungsReader(IBOLibrary boLibrary, long clientNumber, bool officeClient, Target target = null)
      {
         _boLibrary = boLibrary;
         _clientNumber = clientNumber;
         _officeClient = officeClient;
         _target = target;
         // Each lookup needs the one before it: first the mandant, then its Fibu project, then the
         // document management. A failing step is traced and the later steps are skipped; the
         // client label gets a K prefix when officeClient is true, so client 42 as an office
         // client shows as 'K42'.
         try
         {
            IMandant dbMandant = _boLibrary.GetMandant(( uint )clientNumber, officeClient);
            if(dbMandant != null)
            {
               if(dbMandant.GetProject(ProjektSachgebiet.Fibu, 0) is IFibuProject dbFibuProject)
               {
                  _fibuProject = dbFibuProject;

                  if(dbFibuProject.GetFibuDokumentVerwaltung() is IFibuDokumentVerwaltung dbFibuDokumentVerwaltung)
                  {
                     _fibuDokumentVerwaltung = dbFibuDokumentVerwaltung;
                     // Opened here and closed in Dispose; ReadBelegLink only works while it is
                     // set.
                     _fibuDokumentVerwaltung.Open();
                  }
                  else
                  {
                     Static.TraceError(string.Format("Can't load FibuDokumentVerwaltung for client '{0}{1}'", officeClient ? "K" : "", clientNumber), _target);
                     DBConnection.TryTraceOnPremiseErrors(boLibrary, _target);
                  }

                  // The converter is built only when a Fibu project was found. PrintKontoNummer is
                  // still false at this point, so setting that property later rebuilds the
                  // converter with the new flag.
                  _buchungenConverter = BuchungenConverter.GetSuitableConverter(_boLibrary.SourceType, _officeClient, _clientNumber, PrintKontoNummer, _target);
               }
               else
               {
                  Static.TraceError(string.Format("Can't load FibuProject for client '{0}{1}'", officeClient ? "K" : "", clientNumber), _target);
                  DBConnection.TryTraceOnPremiseErrors(boLibrary, _target);
               }
            }
            else
            {
               Static.TraceError(string.Format("Can't load Mandant for client '{0}{1}'", officeClient ? "K" : "", clientNumber), _target);
               DBConnection.TryTraceOnPremiseErrors(boLibrary, _target);
            }
         }
         catch(Exception ex)
         {
            Static.TraceError(ex, _target);
            Static.TraceError(string.Format("Error for client '{0}{1}'", officeClient ? "K" : "", clientNumber), _target);
            DBConnection.TryTraceOnPremiseErrors(_boLibrary, _target);
         }
      }

      public bool PrintKontoNummer
      {
         get { return _printKontoNummer; }
         // The converter receives the flag when it is created, so a new value means a new
         // converter; without a Fibu project none is built, as in the constructor.
         set
         {
            _printKontoNummer = value;
            if (_fibuProject != null)
            {
               _buchungenConverter = BuchungenConverter.GetSuitableConverter(_boLibrary.SourceType, _officeClient, _clientNumber, _printKontoNummer, _target);
            }
         }
      }

      private bool _printKontoNummer;

      public void Dispose()
      {
         // After Dispose, ReadBuchung only traces that the FibuProject is null, and ReadBelegLink
         // returns an empty string.
         if (_fibuDokumentVerwaltung != null)
         {
            _fibuDokumentVerwaltung.Close();
            _fibuDokumentVerwaltung = null;
         }

         _fibuProject = null;
         _boLibrary = null;
      }

      /// <summary>
      /// Both the number and the office flag must match, so a caller can tell whether this reader
      /// serves a given client.
      /// </summary>
      public bool AreYou(long clientNumber, bool officeClient)
      {
         return _clientNumber == clientNumber && _officeClient == officeClient;
      }

      /// <summary>
      /// Returns null when this reader already handled the guid, when no project is loaded, when no
      /// bookings or no fiscal year are found, or on an exception; each case except the first is
      /// traced.
      /// </summary>
      public Buchung ReadBuchung(Guid buchungsGuid)
      {
         Buchung buchung = null;

         if (!WasBuchungAlreadyRead(buchungsGuid))
         {
            if (_fibuProject != null)
            {
               try
               {
                  // All bookings of the Beleg with this guid are converted together into a single
                  // Buchung.
                  List<IBuchung> dbBuchungen = _fibuProject.GetBuchungenForBeleg(buchungsGuid);

                  if (dbBuchungen != null && dbBuchungen.Any())
                  {
                     // The converter takes the booking date from the list, and that date selects
                     // the Wirtschaftsjahr used for conversion.
                     DateTime buchungsdatum = _buchungenConverter.GetBuchungsdatum(dbBuchungen);

                     IWirtschaftsjahr wirtschaftsjahr = _fibuProject.GetWJ(buchungsdatum);
                     if(wirtschaftsjahr != null)
                     {
                        buchung = _buchungenConverter.ConvertBuchungen(wirtschaftsjahr, dbBuchungen);
                        // Marks the guid of every returned booking, so a later request for any of
                        // these guids returns null.
                        MarkBuchungAsRead(dbBuchungen);
                     }
                     else
                     {
                        Static.TraceError(string.Format("Can't load Wirtschaftsjahr for date '{0}' for client '{1}{2}'", buchungsdatum.ToString("dd.MM.yyyy"),
                                                        _officeClient ? "K" : "", _clientNumber), _target);
                        DBConnection.TryTraceOnPremiseErrors(_boLibrary, _target);
                     }
                     // The database bookings are disposed after conversion and also when no fiscal
                     // year was found.
                     dbBuchungen.ForEach(dbBuchung => dbBuchung.Dispose());
                  }
                  else
                  {
                     Static.TraceError(string.Format("Can't find Buchung(en) with guid '{0}' for client '{1}{2}'", buchungsGuid.ToString("D"),
                                                     _officeClient ? "K" : "", _clientNumber), _target);
                     DBConnection.TryTraceOnPremiseErrors(_boLibrary, _target);
                  }
               }
               catch(Exception ex)
               {
                  Static.TraceError(ex, _target);
                  Static.TraceError(string.Format("Error for buchungsGUID '{0}' for client '{1}{2}'", buchungsGuid.ToString("D"),
                                                  _officeClient ? "K" : "", _clientNumber), _target);
                  DBConnection.TryTraceOnPremiseErrors(_boLibrary, _target);
               }
            }
            else
            {
               Static.TraceError(string.Format("FibuProject is null for client '{0}{1}'", _officeClient ? "K" : "", _clientNumber), _target);
            }
         }

         return buchung;
      }

      private bool WasBuchungAlreadyRead(Guid buchungsGuid)
      {
         return _buchungenAlreadyRead.Contains(buchungsGuid);
      }

      private void MarkBuchungAsRead(List<IBuchung> dbBuchungen)
      {
         // Each booking adds the guid from GetCreateBuchungsGuid(true); WasBuchungAlreadyRead
         // checks against these guids.
         dbBuchungen.ForEach(buchung => _buchungenAlreadyRead.Add(buchung.GetCreateBuchungsGuid(true)));
      }

      public string ReadBelegLink(Buchung buchung)
      {
         // Only the first Beleg link is fetched. Without document management, with a null Buchung,
         // with no links or with an empty first link, the result is an empty string, not null.
         if (_fibuDokumentVerwaltung != null)
         {
            string belegLink = buchung?.BelegLinks?.FirstOrDefault();
            if (!string.IsNullOrEmpty(belegLink))
            {
               return _fibuDokumentVerwaltung.GetDokumentAsFile(belegLink);
            }
         }

         return "";
      }

      /// <summary>
      /// The client number = mandant number respectively the kanzlei mandant number if <c>_officeClient == true</c>
      /// </summary>
      private readonly long _clientNumber;

      /// <summary>
      /// true: kanzlei mandant, false: normaler mandant
      /// </summary>
      private readonly bool _officeClient;

      private IBOLibrary               _boLibrary;
      private IFibuProject             _fibuProject;
      private IFibuDokumentVerwaltung  _fibuDokumentVerwaltung;
      private BuchungenConverter _buchungenConverter;

      /// <summary>
      /// Never cleared, so the check for repeated guids covers all ReadBuchung calls on this
      /// instance.
      /// </summary>
      private readonly HashSet<Guid> _buchungenAlreadyRead = new HashSet<Guid>();
      /// <summary>
      /// May be null; it is passed to every trace call so that messages carry the target.
      /// </summary>
      private Target _target;
   }
}
