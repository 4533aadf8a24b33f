/*
 * Describes one loaded assembly and rates how fast it loads, for printing in a fixed-column
 * report. The constructor copies the assembly's flags, then resolves a code base, then derives the
 * rating from those values. The code base is the matching process module's file path if one
 * exists, otherwise the assembly's own code base. Dynamic assemblies get a text listing their
 * references instead. ToString and GetHeaderLine share one column layout so rows line up under the
 * header.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Dorrinex.Diagnostics.AssemblyPerformance
{
    public class AssemblyPerformanceInfo
    {
        public AssemblyPerformanceInfo(Assembly assembly, ProcessModuleCollection processModuleCollection = null)
        {
            if (assembly == null)
                throw new ArgumentNullException("assembly");

            // When no collection is passed, the current process's modules are read for each
            // instance; callers building many infos can pass one shared collection.
            processModuleCollection = processModuleCollection ?? Process.GetCurrentProcess().Modules;

            Name = assembly.GetName().Name;
            IsDynamic = assembly.IsDynamic;
            IsInGlobalAssemblyCache = assembly.GlobalAssemblyCache;
            IsReflectionOnly = assembly.ReflectionOnly;
            CodeBase = DetermineCodeBase(assembly, processModuleCollection);
            // Must come after CodeBase and the flags are set, because the rating reads them.
            PerformanceRating = DeterminePerformanceRating();
        }

        private string DetermineCodeBase(Assembly assembly, ProcessModuleCollection processModuleCollection)
        {
            if (IsDynamic)
            {
                var referencedAssemblies = string.Join(", ", assembly.GetReferencedAssemblies().Select(a => a.Name).ToArray());
                return string.Format("N/A (REFERENCES: {0})", referencedAssemblies);
            }

            // The fallbacks "X" and "Y" differ, so a missing assembly file name never matches a
            // module that has no original file name.
            var fileName = (Path.GetFileName(assembly.CodeBase) ?? "X").ToLower();
            var processModule = processModuleCollection
                .Cast<ProcessModule>()
                .FirstOrDefault(m => (m.FileVersionInfo.OriginalFilename ?? "Y").ToLower() == fileName);

            if (processModule != null)
            {
                // The suffix marks that the path came from a loaded module rather than from the
                // assembly's code base.
                return processModule.FileName + " (ProcessModule)";
            }

            return assembly.CodeBase;
        }

        private AssemblyPerformanceRating DeterminePerformanceRating()
        {
            if (IsInGlobalAssemblyCache)
                return AssemblyPerformanceRating.FAST;

            if (IsDynamic)
                PerformanceRating = AssemblyPerformanceRating.SLOW;

            // Outside the GAC, a code base path containing \NativeImages rates FAST, and any other
            // path rates SLOW.
            if (!CodeBase.Contains(@"\NativeImages"))
                return AssemblyPerformanceRating.SLOW;

            return AssemblyPerformanceRating.FAST;
        }

        public string Name { get; private set; }
        public string CodeBase { get; private set; }
        public bool IsReflectionOnly { get; private set; }
        public bool IsDynamic { get; private set; }
        public bool IsInGlobalAssemblyCache { get; private set; }
        public AssemblyPerformanceRating PerformanceRating { get; private set; }

        public override string ToString()
        {
            // Flags print as fixed three-letter columns or blanks, and the name is left-aligned
            // and padded to 70 characters so code bases start in one column.
            return string.Format("{0} {1} {2} {3} {4,-70} {5}",
                PerformanceRating,
                IsDynamic ? "DYN" : "   ",
                IsInGlobalAssemblyCache ? "GAC" : "   ",
                IsReflectionOnly ? "RFL" : "   ",
                Name,
                CodeBase);
        }

        public static string GetHeaderLine()
        {
            return string.Format("{0} {1} {2} {3} {4,-70} {5}",
                "RATE",
                "DYN",
                "GAC",
                "RFL",
                "NAME",
                "CODEBASE");
        }
    }

    public enum AssemblyPerformanceRating
    {
        FAST,
        SLOW
    }
}
