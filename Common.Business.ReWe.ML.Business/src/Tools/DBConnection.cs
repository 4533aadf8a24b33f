/*
 * Shares one library connection across the process and guards it with a manual reference count.
 * GetInstance returns the same object each time and increments the count. Dispose decrements the
 * count and, at zero, releases the context and library, so each GetInstance must be paired with
 * one Dispose, normally through a using block. GetBOLibrary connects lazily under a lock. Load
 * picks between an in-process connection and a read-only one built from a connection string, based
 * on a process check that the constructor makes once and caches statically.
 */
using System;
using System.Diagnostics;
using Dorrinex.Configuration;
using Dorrinex.Diagnostics;
using WeldeVia.Definitions;
using static WeldeVia.Definitions.Enums;

namespace Common.Business.ReWe.ML.Business.Tools
{
    public class DBConnection : IDisposable
    {
        /// <summary>
        /// Stays null until the first constructor call decides it. Load reads .Value, so it relies
        /// on the constructor having run.
        /// </summary>
        private static bool? _internal;
        private static readonly object _mutex = new object();

        /// <summary>
        /// Counts GetInstance calls that have not yet been matched by Dispose. The count is static
        /// and shared by every caller.
        /// </summary>
        private static int _linkcount;
        private IBOLibrary _boLibrary;
        private static DBConnection _dbConnection;
        private IContext _context;

        public static DBConnection GetInstance()
        {
            // The instance is kept even after the count reaches zero. A later GetBOLibrary
            // reconnects because Dispose reset the fields to null.
            if (_dbConnection == null) { _dbConnection = new DBConnection(); }
            _linkcount++;
            return _dbConnection;
        }

        ~DBConnection()
        {
            // A positive count at finalization means some GetInstance had no matching Dispose. The
            // count is zeroed first so that Dispose's cleanup runs. The condition is then traced,
            // with a console fallback if tracing throws.
            if (_linkcount > 0)
            {
                _linkcount = 0;
                Dispose();
                try { "DBConnection linkcount > 0".TraceError(); }
                catch
                {
                    try { Console.WriteLine(@"DBConnection linkcount > 0"); }
                    catch { /*Ignore*/ }
                }
            }
        }
        private DBConnection()
        {
            if (!_internal.HasValue)
            {
                // A process whose name starts with the queue-watcher prefix takes the external
                // path. Otherwise the host-process checks decide.
                if (Process.GetCurrentProcess().ProcessName.ToLowerInvariant().StartsWith("common.business.rewe.ml.queuewatcher")) { _internal = false; }
                else if (ResourceConnection.IsDorrinexProcess() || ResourceConnection.IsTsenitProcess() || ResourceConnection.IsSBSProcess()) { _internal = true; }
                else { _internal = false; }
            }
        }
        public void Dispose()
        {
            _linkcount--;
            // Uses less-than-or-equal, so extra Dispose calls still leave the fields cleared.
            if (_linkcount <= 0)
            {
                if (_context != null)     { _context.Dispose();     _context = null;     }
                if (_boLibrary != null)   { _boLibrary.Dispose();   _boLibrary = null;   }
            }
        }
        public IBOLibrary GetBOLibrary(string applicationData = "", string clientType = "", bool silent = false)
        {
            lock (_mutex)
            {
                // Only a successful load is cached. After a failure _boLibrary stays null, so the
                // next call tries again with its own arguments.
                if (_boLibrary == null)
                {
                    Load(applicationData, clientType);
                    if (_boLibrary != null && _context != null && !silent) { "BOLibrary loaded successfully".TraceInformation(); }
                }
                // Returns null when the context is missing, so callers only receive a library that
                // was locked.
                if (_boLibrary != null && _context != null) { return _boLibrary; }
                return null;
            }
        }
        private bool Load(string applicationData = "", string clientType = "")
        {
            bool hasConnection = false;

            // Internal path: reuses the current connection type or detects it once, then connects
            // with no arguments.
            if (_internal.Value)
            {
                try
                {
                    ResourceConnection.CurrentConnectionType = ResourceConnection.CurrentConnectionType ?? ResourceConnection.DetectConnectionType();
                    _boLibrary                               = ResourceConnection.ConnectToLibrary();

                    if (_boLibrary != null)
                    {
                        // Lock yields the context that Dispose later releases. A null context is
                        // turned into an exception so that the catch below disposes the library.
                        _context = _boLibrary.Lock();
                        if (_context != null) { hasConnection = true; }
                        else                  { throw new Exception("WeldeVia Context is null"); }
                    }
                    else { throw new Exception("WeldeVia BOLibrary is null"); }
                }
                catch (Exception e)
                {
                    e.TraceError();
                    // Error text is read from the library object, so it is traced before the
                    // library is disposed.
                    TryTraceOnPremiseErrors(_boLibrary);
                    _boLibrary?.Dispose();
                    _boLibrary = null;
                }
                catch
                {
                    "WeldeVia Unmanaged Exception".TraceError();
                    TryTraceOnPremiseErrors(_boLibrary);
                    _boLibrary?.Dispose();
                    _boLibrary = null;
                }
            }
            else
            {
                // Empty arguments fall back to the parsed command line, so Build must have run
                // before this path is used.
                if (string.IsNullOrEmpty(applicationData)) { applicationData = CommandLineArguments.Instance.ApplicationData; }
                if (string.IsNullOrEmpty(clientType))      { clientType      = CommandLineArguments.Instance.ClientType;      }

                // When the application data matches neither accepted format, nothing is traced and
                // Load returns false.
                if (HelperFunctions.ResolveConnectionString(applicationData, out var logicalPath, out var dbName))
                {
                    try
                    {
                        // The client type selects the connection type. Both credential strings are
                        // empty, and the database opens read-only.
                        _boLibrary = ResourceConnection.ConnectToLibrary(HelperFunctions.ResolveConnectionType(clientType), string.Empty, string.Empty, new DatabaseInformation(logicalPath, dbName), OpenMode.ReadOnly);
                        if (_boLibrary != null)
                        {
                            _context = _boLibrary.Lock();
                            if (_context != null) {  hasConnection = true; }
                            else                  { throw new Exception("WeldeVia Context is null"); }
                        }
                        else { throw new Exception("WeldeVia BOLibrary is null"); }
                    }
                    catch (Exception e)
                    {
                        e.TraceError();
                        TryTraceOnPremiseErrors(_boLibrary);
                        _boLibrary?.Dispose();
                        _boLibrary = null;
                    }
                    catch
                    {
                        "WeldeVia Unmanaged Exception".TraceError();
                        TryTraceOnPremiseErrors(_boLibrary);
                        _boLibrary?.Dispose();
                        _boLibrary = null;
                    }
                }
            }
            return hasConnection;
        }
        /// <summary>
        /// Best-effort tracing: any exception raised while reading the error message is swallowed,
        /// so it does not reach the caller.
        /// </summary>
        public static void TryTraceOnPremiseErrors(IBOLibrary boLibrary, Common.Business.Global.QueueWatcher.Target target = null)
        {
            try
            {
                if (boLibrary != null)
                {
                    var messageProcessing = boLibrary.GetPortalMessageProcessing();
                    if (messageProcessing != null)
                    {
                        var error = messageProcessing.GetErrorMessage();
                        if (!string.IsNullOrEmpty(error)) { error.TraceError(target); }
                    }
                }
            }
            catch (Exception) { /*Ignore*/ }
        }
    }
}
