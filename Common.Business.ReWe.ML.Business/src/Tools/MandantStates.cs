/*
 * Keeps per-client machine-learning state, one State entry per learning system, saved as indented
 * XML in a per-client file via DataContractSerializer. GetMandantStates loads that file or creates
 * an empty instance, then CompleteMandantStates adds a default entry for each available system
 * that has none. The result is cached in a static field for one client at a time. Callers change
 * the returned State objects and call Write to save them.
 */
namespace Common.Business.ReWe.ML.Business.Tools
{
   using System;
   using System.Collections.Generic;
   using System.Globalization;
   using System.IO;
   using System.Linq;
   using System.Runtime.Serialization;
   using System.Xml;

   [DataContract]
   public class MandantStates
   {
      public MandantStates()
      {
      }

      public MandantStates(MandantIdent mandantIdent)
      {
         _mandantIdent = mandantIdent;
      }

      [DataContract]
      public class State
      {
         [DataMember] public MachineLearningSystem MachineLearningSystem { get; set; }
         [DataMember] public MandantSupplyState SupplyState { get; set; }
         /// <summary>
         /// The date is stored as dd.MM.yyyy text, so the XML holds only the day;
         /// SupplySinceWjBeginn converts it to and from DateTime.
         /// </summary>
         [DataMember(Name = "SupplySinceWjBeginn")] private string _supplySinceWjBeginn;
         [DataMember] public MandantPhase MandantPhase { get; set; }
         private const string DateTimeFormat = "dd.MM.yyyy";

         internal State()
         {
            // A default State stores DateTime.MinValue, which is written as '01.01.0001'.
            MachineLearningSystem = MachineLearningSystem.Undefined;
            SupplyState           = MandantSupplyState.NotSupplied;
            SupplySinceWjBeginn   = DateTime.MinValue;
            MandantPhase          = MandantPhase.InActive;
         }

         /// <summary>
         /// CompleteMandantStates uses this for newly added systems: not supplied, inactive, with a
         /// fixed start date.
         /// </summary>
         internal State( MachineLearningSystem machineLearningSystem )
         {
            MachineLearningSystem = machineLearningSystem;
            SupplyState           = MandantSupplyState.NotSupplied;
            SupplySinceWjBeginn   = new DateTime( 2017, 1, 1 );
            MandantPhase          = MandantPhase.InActive;
         }
         public DateTime SupplySinceWjBeginn
         {
            get
            {
               // Parses with the same format the setter writes; text in any other format makes
               // ParseExact throw a FormatException.
               return DateTime.ParseExact( _supplySinceWjBeginn, DateTimeFormat, CultureInfo.CurrentCulture );
            }
            set { _supplySinceWjBeginn = value.ToString( DateTimeFormat ); }
         }
      }

      /// <summary>
      /// Returns null when the file does not exist, and GetMandantStates then creates the instance.
      /// </summary>
      private static MandantStates Read(MandantIdent mandantIdent)
      {
         MandantStates mandantStates = null;

         string filePath = Tools.GetMandantStatesFilePath( mandantIdent );
         if (File.Exists( filePath ))
         {
            using (var file = new FileStream(filePath, FileMode.Open))
            {
               using (var rdr = XmlDictionaryReader.CreateTextReader(file, new XmlDictionaryReaderQuotas()))
               {
                  var ser = new DataContractSerializer(typeof(MandantStates));
                  // The serializer runs no constructors or field initializers, so _mandantIdent is
                  // unset after reading until CompleteMandantStates assigns it.
                  mandantStates = ( MandantStates )ser.ReadObject(rdr, true);
               }
            }
         }

         return mandantStates;
      }

      public void Write()
      {
         XmlWriterSettings ws = new XmlWriterSettings() { Indent = true };
         DataContractSerializer ser = new DataContractSerializer(typeof(MandantStates));

         // The file path comes from _mandantIdent, so an instance that was never given an ident
         // writes with the default (0, normal client).
         using (XmlWriter writer = XmlWriter.Create(Tools.GetMandantStatesFilePath(_mandantIdent), ws))
         {
            ser.WriteObject(writer, this);
         }
      }

      public State GetSystemState( MachineLearningSystem machineLearningSystem )
      {
         return _states.FirstOrDefault(ss => ss.MachineLearningSystem == machineLearningSystem );
      }

      public void CompleteMandantStates(MandantIdent mandantIdent)
      {
         // This also restores the ident after deserialization. Existing entries stay as they are,
         // and missing systems are added as not supplied and inactive.
         _mandantIdent = mandantIdent;

         var machineLearningSystems = Tools.GetAvailableMachineLearningSystems();
         foreach (MachineLearningSystem machineLearningSystem in machineLearningSystems)
         {
            State systemState = GetSystemState( machineLearningSystem );
            if (systemState == null)
            {
               systemState = new State( machineLearningSystem );
               _states.Add( systemState );
            }
         }
      }

      public static MandantStates GetMandantStates(MandantIdent mandantIdent)
      {
         // Only one client is cached. Asking for a different number or office flag drops the
         // cached instance and reads from disk again, so unsaved changes to the previous client's
         // states are lost.
         if (_cachedMandantStates == null ||
            _cachedMandantStates._mandantIdent.IsKanzleiMandant != mandantIdent.IsKanzleiMandant ||
            _cachedMandantStates._mandantIdent.MandantenNr != mandantIdent.MandantenNr )
         {
            _cachedMandantStates = Read( mandantIdent );
            if (_cachedMandantStates == null)
            {
               _cachedMandantStates = new MandantStates(mandantIdent);
            }

            _cachedMandantStates.CompleteMandantStates(mandantIdent);
         }
         return _cachedMandantStates;
      }

      /// <summary>
      /// Clears the shared static cache, not just this instance, so the next GetMandantStates call
      /// reads the file again.
      /// </summary>
      public void ClearCache()
      {
         _cachedMandantStates = null;
      }

      public bool HasSystemsSupplyNeededForInitialUpload()
      {
         return _states.Any(systemState => systemState.MandantPhase == MandantPhase.Learn);
      }

      public bool IsSystemSupplyNeededForInitialUpload(MachineLearningSystem machineLearningSystem)
      {
         // A system with no entry gives false.
         return _states.Any(state => state.MachineLearningSystem == machineLearningSystem && state.MandantPhase == MandantPhase.Learn);
      }

      private static MandantStates _cachedMandantStates;
      /// <summary>
      /// Default ident (0, normal client) for instances created without one.
      /// </summary>
      private MandantIdent _mandantIdent = new MandantIdent( 0, false );

      [DataMember(Name = "States")]
      private readonly List<State> _states = new List<State>();
   }
}
