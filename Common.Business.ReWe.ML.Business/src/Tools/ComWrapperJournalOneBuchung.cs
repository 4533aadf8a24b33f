namespace Common.Business.ReWe.ML.Business.Tools
{
   using System;
   using System.Runtime.InteropServices;
   using Common.Business.ReWe.ML.Business.Journal;
   using WeldeVia.Definitions.Fibu;

   /// <summary>
   /// Wrapper class providing a COM interface to call VB based routines from C++.
   /// </summary>
   [ComVisible(true)]
   public class ComWrapperJournalOneProperties
   {
      /// <summary>
      /// Plain public fields so that COM clients can set them directly.
      /// </summary>
      public int MandantNr;
      public bool IsKanzlei;
      public DateTime WjBeginn;
      public string BuchungsGuid;
      public int Herkunftsdetail1;

      public ComWrapperJournalOneProperties()
      {
         // MinValue marks an unset fiscal-year start, which IsInitialized rejects.
         WjBeginn = DateTime.MinValue;
      }
   }

   /// <summary>
   /// Wrapper class providing a COM interface to call VB based routines from C++.
   /// </summary>
   [ComVisible(true)]
   [ClassInterface(ClassInterfaceType.None)]
   [ComDefaultInterface(typeof(IComWrapperJournalOneBuchung))]
   public class ComWrapperJournalOneBuchung : IComWrapperJournalOneBuchung
   {
      /// <summary>
      /// Starts the journalizing for a single buchung.
      /// </summary>
      /// <param name="comProperties">The com properties.</param>
      /// <param name="errors">The error code.</param>
      /// <param name="errormessage">The error message.</param>
      public void Journal(ref ComWrapperJournalOneProperties comProperties, ref int errors, ref string errormessage)
      {
         // Error outputs are reset first, so a caller's old values never leak into a successful
         // run.
         errors = 0;
         errormessage = string.Empty;

         ((System.Diagnostics.TraceSource)Static.Trace).TraceInformation("JournalOneBuchung (VB): Start");

         Journal.JournalOneBuchung.Properties properties = BuildUpProperties(comProperties);

         if (IsInitialized(properties))
         {
            Journal.JournalOneBuchung journalOneBuchung = new Journal.JournalOneBuchung(properties);
            journalOneBuchung.Journal();
         }
         else
         {
            // Only a failed input check is reported; errors thrown by Journal() are not caught
            // here.
            errors       = 1;
            errormessage = "Der JournalOneBuchung wurde unvollständig initialisiert!";
            ((System.Diagnostics.TraceSource)Static.Trace).TraceInformation("JournalOneBuchung: Is not fully initialized!");
         }
         ((System.Diagnostics.TraceSource)Static.Trace).TraceInformation("JournalOneBuchung (VB): End");
      }

      /// <summary>
      /// Builds up the properties.
      /// </summary>
      /// <param name="comProperties">The com wrapper properties.</param>
      private Journal.JournalOneBuchung.Properties BuildUpProperties(ComWrapperJournalOneProperties comProperties)
      {
         // Translate the guid string to a Guid in case that failed set to Empty.
         if (!Guid.TryParse( comProperties.BuchungsGuid, out Guid buchungsGuid ))
         {
            // An unparsable or null guid becomes Guid.Empty, which then fails IsInitialized
            // instead of throwing.
            buchungsGuid = Guid.Empty;
         }

         // Herkunftsdetail1 is cast to the enum unchecked, so any integer passes.
         Journal.JournalOneBuchung.Properties properties = new Journal.JournalOneBuchung.Properties
         {
            BuchungsherkunftStufe1 = (BuchungsherkunftDetail)comProperties.Herkunftsdetail1,
            BuchungsId             = buchungsGuid,
            MandantIdent           = new MandantIdent((uint)comProperties.MandantNr, comProperties.IsKanzlei),
            WjBeginn               = comProperties.WjBeginn
         };

         return properties;
      }

      /// <summary>
      /// Check if properties are correct set.
      /// </summary>
      /// <returns><c>true</c> if propertis are consistent set <c>false</c> otherwise.</returns>
      private bool IsInitialized(Journal.JournalOneBuchung.Properties properties)
      {
         // All three of client number, fiscal-year start and booking id must be set; Kanzlei and
         // origin may keep their defaults.
         if (properties.MandantIdent != null &&
            properties.MandantIdent.MandantenNr != 0 &&
            properties.WjBeginn != DateTime.MinValue &&
            properties.BuchungsId != Guid.Empty)
         {
            return true;
         }

         return false;
      }
   }
}
