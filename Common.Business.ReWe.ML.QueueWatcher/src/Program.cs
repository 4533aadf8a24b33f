/*
 * Console host for the queue workers. Main parses the command line into
 * CommandLineArguments.Instance, redirects file trace listeners and validates settings. For target
 * system "1" it builds the upload and download workers under Directory\TargetSystem and hands them
 * to a TimedWorkerStarter, which runs them until a console line is read. Argument, settings or
 * directory-check failures return -1; a normal shutdown stops the starter and returns 0.
 */
namespace Common.Business.ReWe.ML.QueueWatcher
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using Common.Business.ReWe.ML.Business.Tools;

    internal class Program {
		private static TimedWorkerStarter _workerStarter;

		private static int Main(string[] args) {
			Console.WriteLine("Starting Common.Business.ReWe.ML.QueueWatcher.exe ... Type \"exit\" to quit.");

			try {
				// Build fills CommandLineArguments.Instance, which everything below reads.
				new CommandLineArguments.Builder().SetArguments(args).Build();
			} catch (ArgumentException ae) {
				Static.TraceError(ae);

				return -1;
			}

			// Must follow argument parsing, because the redirected log paths use DataPath,
			// TargetSystem and Id1.
			UpdateTraceListeners();

			Static.TraceWarning(">>> Begin execution");

			Static.TraceInformation(
				"Arguments: " +
				$"ClientType={CommandLineArguments.Instance.ClientType}, " +
				$"AppData={CommandLineArguments.Instance.ApplicationData}, " +
				$"Id1={CommandLineArguments.Instance.Id1}, " +
				$"Directory={CommandLineArguments.Instance.Directory}"
			);

			try {
				CheckSettings();
			} catch (Exception e) {
				Static.TraceError(e);
				Static.TraceWarning("<<< Abort execution");

				return -1;
			}

			// A missing directory only warns; only an exception while checking aborts.
			try {
				if (!Directory.Exists(CommandLineArguments.Instance.Directory))
					Static.TraceWarning($"Directory '{CommandLineArguments.Instance.Directory}' not found. Machine Learning is inactive.");
			} catch (Exception e) {
				Static.TraceError(e);
				Static.TraceWarning("<<< Abort execution");

				return -1;
			}

			List<IWorker> workers = new List<IWorker>();
			string parentDirectory = Path.Combine(CommandLineArguments.Instance.Directory, CommandLineArguments.Instance.TargetSystem);
			// Any other target system leaves the list empty, so TimedWorkerStarter logs an error
			// and starts no timer, yet Main still waits for input.
			if (CommandLineArguments.Instance.TargetSystem == "1") {
				workers.Add(new Coraixx.CoraixxUploadWorker(parentDirectory));
				workers.Add(new Coraixx.CoraixxDownloadWorker(parentDirectory));
			}

			_workerStarter = new TimedWorkerStarter(workers);
			Static.TraceInformation(">>> Starting TimedWorkerStarter...");

			_workerStarter.Start();

			try {
				// ReadLine returns null once the input stream has ended, and the loop then polls
				// every five seconds; any line read, not just "exit", ends the wait.
				while (Console.ReadLine() == null) {
					Thread.Sleep(5000);
				}
			} catch (Exception e) {
				Static.TraceError(e);
			}

			Static.TraceInformation("<<< Stopping TimedWorkerStarter...");
			_workerStarter.Stop();
			_workerStarter = null;

			Static.TraceWarning("<<< End execution");

			return 0;
		}

		/// <summary>
		/// Counts the listeners of both trace sources that were redirected or already log outside
		/// the program folder.
		/// </summary>
		private static void UpdateTraceListeners() {
			int num = 0;
			foreach (TraceListener traceListener in Static.Trace.Listeners) {
				if (UpdateTraceListener(traceListener))
					++num;
			}

			foreach (TraceListener traceListener in Static.TraceBusiness.Listeners) {
				if (UpdateTraceListener(traceListener))
					++num;
			}

			Static.Trace.TraceEvent(TraceEventType.Warning, 0, "----------------------------------------------------------------------------------------------------");
			Static.TraceInformation($"UpdateTraceListeners successfull for {num} listeners");
		}

		/// <summary>
		/// Handles only TextWriterTraceListener, reading and writing its non-public fileName field
		/// by reflection; without that field nothing changes. A log resolving to the executable's
		/// folder moves to DataPath\0\0\Logs\ML-Processing with TargetSystem and Id1 appended:
		/// trace.log with TargetSystem 1 and Id1 42 becomes trace_1_42.log. Any exception leaves
		/// the listener as it was and returns false.
		/// </summary>
		private static bool UpdateTraceListener(TraceListener listener) {
			bool flag = false;
			try {
				FieldInfo fieldInfo = null;
				string path2 = "";
				if (listener is TextWriterTraceListener) {
					fieldInfo = typeof(TextWriterTraceListener).GetField("fileName", BindingFlags.Instance | BindingFlags.NonPublic);
					path2 = fieldInfo?.GetValue(listener) as string;
				}

				if (!string.IsNullOrEmpty(path2)) {
					FileInfo fileInfo1 = new FileInfo(Assembly.GetExecutingAssembly().Location);
					// A relative name (initializeData) means the config file's folder, as .NET resolves
					// it; Mono leaves it relative to the working folder.
					FileInfo fileInfo2 = new FileInfo(Path.Combine(fileInfo1.DirectoryName, path2));
					// Folders are compared case-insensitively after trimming trailing backslashes;
					// a log already elsewhere counts as updated without change.
					if (fileInfo1.DirectoryName.TrimEnd('\\').Equals(fileInfo2.DirectoryName.TrimEnd('\\'), StringComparison.InvariantCultureIgnoreCase)) {
						path2 = Path.Combine(CommandLineArguments.Instance.DataPath, "0\\0\\Logs\\ML-Processing");
						if (!Directory.Exists(path2))
							Directory.CreateDirectory(path2);
						string path1 = fileInfo2.Name.Replace(fileInfo2.Extension, "") + "_" + CommandLineArguments.Instance.TargetSystem + "_" + CommandLineArguments.Instance.Id1 + fileInfo2.Extension;
						path2 = Path.Combine(path2, path1);
						if (fieldInfo != null) {
							fieldInfo.SetValue(listener, path2);
							flag = true;
						}
					} else
						flag = true;
				}
			} catch (Exception) { }

			return flag;
		}

		/// <summary>
		/// Throws when upload is enabled but the web folder name or password is missing, or when
		/// the debug output folder can't be created; Main turns this into exit code -1.
		/// </summary>
		private static void CheckSettings() {
			if (!Properties.Settings.Default.DebugEnableUpload) {
				Static.TraceWarning("Upload disabled");
			} else {
				if (string.IsNullOrEmpty(Properties.Settings.Default.CoraixxWebDirName))
					throw new Exception("Missing 'CoraixxWebDirName' in config file settings");
				if (string.IsNullOrEmpty(Properties.Settings.Default.CoraixxWebDirPW))
					throw new Exception("Missing 'CoraixxWebDirPW' in config file settings");
			}

			if (!string.IsNullOrWhiteSpace(Properties.Settings.Default.DebugOutputDir)) {
				Static.TraceWarning($"Additional output in directory '{Properties.Settings.Default.DebugOutputDir}'");
				try {
					if (!Directory.Exists(Properties.Settings.Default.DebugOutputDir)) {
						Directory.CreateDirectory(Properties.Settings.Default.DebugOutputDir);
						Static.TraceWarning($"Directory '{Properties.Settings.Default.DebugOutputDir}' created");
					}
				} catch (Exception ex) {
					throw new Exception($"Can't access directory '{Properties.Settings.Default.DebugOutputDir}': {ex}");
				}
			}
		}
	}
}
