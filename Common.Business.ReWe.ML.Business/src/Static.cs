namespace Common.Business.ReWe.ML.Business
{
   using System;
   using System.Diagnostics;
   using System.Linq;
   using Dorrinex.Diagnostics;
   using Common.Business.Global.QueueWatcher;
   using Common.Business.ReWe.ML.Business.Tools;

   /// <summary>
   /// Tracing or trace exception.
   /// </summary>
   internal static class Static
   {
      /// <summary>
      /// <see cref="Dorrinex.Diagnostics.TraceSource"/>
      /// </summary>
      internal static Dorrinex.Diagnostics.TraceSource Trace = new Dorrinex.Diagnostics.TraceSource(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name);

      /// <summary>
      /// Traces the or trace exception.
      /// </summary>
      /// <param name="text">The text to write to the trace source.</param>
      /// <param name="target">The target for which a response is to be calculated (optional).</param>
      /// <param name="workFile">The workfile (optional).</param>
      internal static void TraceInformation(this string text, Target target = null, WorkFile workFile = null)
      {
         string method = GetCallingFunction();
         string targetString = target?.ToString() ?? "";
         string workFilePath = workFile?.CurrentFilePath ?? "";
         ((System.Diagnostics.TraceSource)Trace).TraceInformation(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ";Info;" + targetString + ";" + workFilePath + ";" + method + ";" + text);
         // The message is also written to the console, without the prefix fields.
         Console.WriteLine("Info: " + text);
      }

      /// <summary>
      /// Traces the or trace exception.
      /// </summary>
      /// <param name="text">The text to write to the trace source.</param>
      /// <param name="target">The target for which a response is to be calculated (optional).</param>
      /// <param name="workFile">The workfile (optional).</param>
      internal static void TraceWarning(this string text, Target target = null, WorkFile workFile = null)
      {
         string method = GetCallingFunction();
         string targetString = target?.ToString() ?? "";
         string workFilePath = workFile?.CurrentFilePath ?? "";
         ((System.Diagnostics.TraceSource)Trace).TraceEvent(TraceEventType.Warning, 0, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ";Warning;" + targetString + ";" + workFilePath + ";" + method + ";" + text);
         Console.WriteLine("Warn: " + text);
      }

      /// <summary>
      /// Traces the or trace exception.
      /// </summary>
      /// <param name="text">The text to write to the trace source.</param>
      /// <param name="target">The target for which a response is to be calculated (optional).</param>
      /// <param name="workFile">The workfile (optional).</param>
      internal static void TraceError(this string text, Target target = null, WorkFile workFile = null)
      {
         string method = GetCallingFunction();
         string targetString = target?.ToString() ?? "";
         string workFilePath = workFile?.CurrentFilePath ?? "";
         ((System.Diagnostics.TraceSource)Trace).TraceEvent(TraceEventType.Error, 0, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ";Error;" + targetString + ";" + workFilePath + ";" + method + ";" + text);
         Console.WriteLine("Error: " + text);
      }

      /// <summary>
      /// Traces the or trace exception.
      /// </summary>
      /// <param name="e">The exception to write to the trace source.</param>
      /// <param name="target">The target for which a response is to be calculated (optional).</param>
      /// <param name="workFile">The workfile (optional).</param>
      internal static void TraceError(this Exception e, Target target = null, WorkFile workFile = null)
      {
         string method = GetCallingFunction();
         string targetString = target?.ToString() ?? "";
         string workFilePath = workFile?.CurrentFilePath ?? "";
         ((System.Diagnostics.TraceSource)Trace).TraceEvent(TraceEventType.Error, 0, $"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")};Error;{targetString};{workFilePath};{method};{e}");
         Console.WriteLine($"Error: {e}");
      }

      internal static void TraceWarning(this string text, WorkFile workFile) => TraceWarning(text, null, workFile);

      internal static void TraceError(this string text, WorkFile workFile) => TraceError(text, null, workFile);

      internal static void TraceError(this Exception e, WorkFile workFile) => TraceError(e, null, workFile);

      /// <summary>
      /// Get the calling function.
      /// </summary>
      /// <returns></returns>
      private static string GetCallingFunction()
      {
         StackTrace stackTrace = new StackTrace();
         // The first frame outside this class is the method that asked for the trace.
         System.Reflection.MethodBase callingMethod = stackTrace.GetFrames()?.Select(f => f.GetMethod()).FirstOrDefault(m => m?.DeclaringType != typeof(Static));
         return callingMethod != null ? $"{callingMethod.DeclaringType}.{callingMethod.Name}" : "";
      }
   }
}
