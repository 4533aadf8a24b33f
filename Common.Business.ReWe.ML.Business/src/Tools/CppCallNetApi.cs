namespace Common.Business.ReWe.ML.Business.Tools
{
   using System;
   using WeldeVia.Definitions.Fibu;
   using Static = Common.Business.ReWe.ML.Business.Static;

   /// <summary>
   /// Class providing Interface routines to be called from C++.
   /// This is especially important for module dependancies (depency to the common lib per C++).
   /// </summary>
   public class CppCallNetApi
   {
      /// <summary>
      /// Journalizes the one buchung without any dependencies to the common lib.
      /// </summary>
      /// <param name="cppProperties">The cpp properties.</param>
      /// <param name="errors">The errors.</param>
      /// <param name="warnings">The warnings.</param>
      /// <param name="errorMessage">The error message.</param>
      /// <param name="logFile">The log file.</param>
      public void JournalOneBuchung(string cppProperties , ref string errors, ref string warnings, ref string errorMessage, ref string logFile)
      {
         ((System.Diagnostics.TraceSource)Static.Trace).TraceInformation("JournalOneBuchung (CppApi): Start");

         // Input looks like
         // "Mandant=12;Kanzleimandant=true;WJBeginn=01.01.2020;BuchungsId=<guid>"; unknown keys
         // and unparsable values are skipped silently.
         Journal.JournalOneBuchung.Properties properties = AnalyzeJournalOneBuchungProperties(cppProperties);

         if (IsInitialized(properties))
         {
            Journal.JournalOneBuchung journalOneBuchung = new Journal.JournalOneBuchung(properties);
            journalOneBuchung.Journal();
         }
         else
         {
            // Unlike the COM entry, the errors and warnings outputs are never written, only
            // errorMessage.
            errorMessage = "Der JournalOneBuchung wurde unvollständig initialisiert!";
            ((System.Diagnostics.TraceSource)Static.Trace).TraceInformation("JournalOneBuchung (CppApi): Is not fully initialized!");
         }

         ((System.Diagnostics.TraceSource)Static.Trace).TraceInformation("JournalOneBuchung (CppApi): End");
      }

      /// <summary>
      /// Analyzes the journal one buchung properties.
      /// </summary>
      /// <param name="cppProperties">The cpp properties.</param>
      private Journal.JournalOneBuchung.Properties AnalyzeJournalOneBuchungProperties(string cppProperties)
      {
         var properties = new Journal.JournalOneBuchung.Properties();

         if (string.IsNullOrEmpty(cppProperties))
         {
            return properties;
         }

         // Values containing ';' cannot be passed, because they would be split into separate
         // entries.
         foreach (string p in cppProperties.Split(';'))
         {
            // Only the first '=' separates, so "a=b=c" gives name "a" and value "b=c"; names are
            // case-sensitive and not trimmed.
            int index = p.IndexOf('=');
            if (index >= 0)
            {
               string name  = p.Substring(0, index);
               string value = p.Substring(index + 1);

               switch (name)
               {
                  case "Mandant":
                     if (uint.TryParse(value, out uint mandantNr))
                     {
                        // Assumes a new Properties already holds a MandantIdent; otherwise this
                        // throws.
                        properties.MandantIdent.MandantenNr = mandantNr;
                     }
                     break;
                  case "Kanzleimandant":
                     if (bool.TryParse(value, out bool isKanzlei))
                     {
                        properties.MandantIdent.IsKanzleiMandant = isKanzlei;
                     }
                     break;
                  case "WJBeginn":
                     // Dates are parsed with the current culture, so the same string can mean a
                     // different day on another machine.
                     if (DateTime.TryParse(value, out DateTime wjBeginn))
                     {
                        properties.WjBeginn = wjBeginn;
                     }
                     break;
                  case "BuchungsId":
                     if (Guid.TryParse(value, out Guid buchungsGuid))
                     {
                        properties.BuchungsId = buchungsGuid;
                     }
                     break;
                  case "BuchungsherkunftStufe1":
                     // Enum.TryParse also accepts numbers and comma lists, including values not
                     // defined in the enum.
                     if (Enum.TryParse(value, out BuchungsherkunftDetail bedenum))
                     {
                        properties.BuchungsherkunftStufe1 = bedenum;
                     }
                     break;
               }
            }
         }

         return properties;
      }

      /// <summary>
      /// Check if properties are correct set.
      /// </summary>
      /// <returns><c>true</c> if propertis are consistent set <c>false</c> otherwise.</returns>
      private bool IsInitialized(Journal.JournalOneBuchung.Properties properties)
      {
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
