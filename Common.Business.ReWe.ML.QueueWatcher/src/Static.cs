/*
 * Logging helpers used throughout the program. Each Trace* method writes one semicolon-separated
 * record to the program's trace source and echoes the level and text to the console. A record
 * holds the local time, level, target system, the work file's current path and the calling method.
 * When arguments are not yet parsed or no work file is given, those fields are empty.
 */
namespace Common.Business.ReWe.ML.QueueWatcher
{
    using System;
    using System.Diagnostics;
    using System.Reflection;

    using Common.Business.ReWe.ML.Business.Tools;

    internal static class Static {
		internal static Dorrinex.Diagnostics.TraceSource Trace = new Dorrinex.Diagnostics.TraceSource(Assembly.GetExecutingAssembly().GetName().Name);
		/// <summary>
		/// Named after the business library; this class writes only to Trace, but Program redirects
		/// the listeners of both sources.
		/// </summary>
		internal static Dorrinex.Diagnostics.TraceSource TraceBusiness = new Dorrinex.Diagnostics.TraceSource("Common.Business.ReWe.ML.Business");

		internal static void TraceVerbose(string text, WorkFile workFile = null) {
			string callingFunction = GetCallingFunction();
			string targetSystem = CommandLineArguments.Instance?.TargetSystem ?? "";
			string currentFilePath = workFile?.CurrentFilePath ?? "";
			// Fields run time;level;target;file;caller;text, so a record without a work file shows
			// two adjacent semicolons.
			Static.Trace.TraceEvent(TraceEventType.Verbose, 0, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ";Verbose;" + targetSystem + ";" + currentFilePath + ";" + callingFunction + ";" + text);
			Console.WriteLine("Verbose: " + text);
		}

		internal static void TraceInformation(string text, WorkFile workFile = null) {
			string callingFunction = GetCallingFunction();
			string targetSystem = CommandLineArguments.Instance?.TargetSystem ?? "";
			string currentFilePath = workFile?.CurrentFilePath ?? "";
			// Uses TraceInformation instead of TraceEvent, with the same record layout.
			Static.Trace.TraceInformation(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ";Info;" + targetSystem + ";" + currentFilePath + ";" + callingFunction + ";" + text);
			Console.WriteLine("Info: " + text);
		}

		internal static void TraceWarning(string text, WorkFile workFile = null) {
			string callingFunction = GetCallingFunction();
			string targetSystem = CommandLineArguments.Instance?.TargetSystem ?? "";
			string currentFilePath = workFile?.CurrentFilePath ?? "";
			Static.Trace.TraceEvent(TraceEventType.Warning, 0, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ";Warning;" + targetSystem + ";" + currentFilePath + ";" + callingFunction + ";" + text);
			Console.WriteLine("Warn: " + text);
		}

		internal static void TraceError(string text, WorkFile workFile = null) {
			string callingFunction = GetCallingFunction();
			string targetSystem = CommandLineArguments.Instance?.TargetSystem ?? "";
			string currentFilePath = workFile?.CurrentFilePath ?? "";
			Static.Trace.TraceEvent(TraceEventType.Error, 0, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ";Error;" + targetSystem + ";" + currentFilePath + ";" + callingFunction + ";" + text);
			Console.WriteLine("Error: " + text);
		}

		/// <summary>
		/// Logs e.ToString(), so the record carries the exception type, message and stack trace.
		/// </summary>
		internal static void TraceError(Exception e, WorkFile workFile = null) {
			string callingFunction = GetCallingFunction();
			string targetSystem = CommandLineArguments.Instance?.TargetSystem ?? "";
			string currentFilePath = workFile?.CurrentFilePath ?? "";
			Static.Trace.TraceEvent(TraceEventType.Error, 0, $"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")};Error;{targetSystem};{currentFilePath};{callingFunction};{e.ToString()}");
			Console.WriteLine($"Error: {e.ToString()}");
		}

		private static string GetCallingFunction() {
			// Frame 0 is this method and frame 1 the Trace* method, so frame 2 is the code that
			// asked to log; on a shallower stack the name is empty.
			System.Reflection.MethodBase method = new StackTrace().GetFrame(2)?.GetMethod();
			if (method != null)
				return $"{method.DeclaringType}.{method.Name}";
			else
				return "";
		}
	}
}
