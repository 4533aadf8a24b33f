/*
 * Holds the global phase of each machine-learning system, saved as indented XML in one system-wide
 * file. GetSystemStates reads the file once, falls back to an empty instance, and adds missing
 * systems in the Learn phase. The instance stays in a static cache until ClearCache is called. The
 * query methods use these phases to decide whether any system is active or still needs an initial
 * upload.
 */
namespace Common.Business.ReWe.ML.Business.Tools
{
   using System.Collections.Generic;
   using System.IO;
   using System.Linq;
   using System.Runtime.Serialization;
   using System.Xml;

   [DataContract]
   public class SystemStates
   {
      [DataContract]
      public class State
      {
         [DataMember] internal MachineLearningSystem MachineLearningSystem { get; set; }
         [DataMember] public SystemPhase SystemPhase { get; set; }

         internal State(MachineLearningSystem machineLearningSystem, SystemPhase systemPhase )
         {
            MachineLearningSystem = machineLearningSystem;
            SystemPhase           = systemPhase;
         }
      };

      private static SystemStates Read()
      {
         SystemStates systemStates = null;

         string filePath = Tools.GetSystemStatesFilePath();
         if (File.Exists( filePath ))
         {
            using (var file = new FileStream(filePath, FileMode.Open))
            {
               using (var rdr = XmlDictionaryReader.CreateTextReader(file, new XmlDictionaryReaderQuotas()))
               {
                  var ser = new DataContractSerializer(typeof(SystemStates));
                  systemStates = ( SystemStates )ser.ReadObject(rdr, true);

                  // Read also fills the static cache itself. When the file is missing, it stores a
                  // new instance there but returns null, so GetSystemStates replaces that with
                  // another new instance.
                  _cachedSystemStates = systemStates;
               }
            }
         }
         else
         {
            _cachedSystemStates = new SystemStates();
         }

         return systemStates;
      }

      public static SystemStates GetSystemStates()
      {
         if (_cachedSystemStates == null)
         {
            _cachedSystemStates = Read();

            if (_cachedSystemStates == null)
            {
               _cachedSystemStates = new SystemStates();
            }

            // Completion runs only when the cache is empty, so systems that become available later
            // are added only after ClearCache.
            _cachedSystemStates.CompleteSystemStates();
         }
         return _cachedSystemStates;
      }

      private void CompleteSystemStates()
      {
         var machineLearningSystems = Tools.GetAvailableMachineLearningSystems();
         foreach (MachineLearningSystem machineLearningSystem in machineLearningSystems)
         {
            // Looks up entries on the cached instance, which is this same instance when the call
            // comes from GetSystemStates.
            State systemState = _cachedSystemStates.GetSystemState( machineLearningSystem );
            if (systemState == null)
            {
               // New systems start in Learn, while new client entries in MandantStates start
               // inactive.
               systemState = new State( machineLearningSystem, SystemPhase.Learn );
               _states.Add( systemState );
            }
         }
      }

      internal bool IsAnySystemActive()
      {
         // Learn counts as active, since only InActive is excluded; an empty list gives false.
         return _states.Any(state => state.SystemPhase != SystemPhase.InActive);
      }

      public bool HasSytemsSupplyNeededForInitialUpload()
      {
         return _states.Any(systemState => systemState.SystemPhase == SystemPhase.Learn);
      }

      public bool IsSytemSupplyNeededForInitialUpload( MachineLearningSystem machineLearningSystem )
      {
         // True only when the given system has an entry in Learn; a system with no entry gives
         // false.
         return _states.Any(systemState => systemState.MachineLearningSystem == machineLearningSystem && systemState.SystemPhase == SystemPhase.Learn);
      }

      public State GetSystemState( MachineLearningSystem machineLearningSystem )
      {
         return _states.FirstOrDefault(ss => ss.MachineLearningSystem == machineLearningSystem );
      }

      public void Write()
      {
         XmlWriterSettings ws = new XmlWriterSettings() { Indent = true };
         DataContractSerializer ser = new DataContractSerializer(typeof(SystemStates));

         // Overwrites the system-wide file with all entries, including those added during
         // completion.
         using (XmlWriter writer = XmlWriter.Create(Tools.GetSystemStatesFilePath(), ws))
         {
            ser.WriteObject(writer, this);
         }
      }

      public void ClearCache()
      {
         // Clears the static cache for all callers; the next GetSystemStates call reads the file
         // from disk and completes it again.
         _cachedSystemStates = null;
      }

      private static SystemStates _cachedSystemStates;

      [DataMember(Name = "States")]
      private readonly IList<State> _states = new List<State>();
   }
}
