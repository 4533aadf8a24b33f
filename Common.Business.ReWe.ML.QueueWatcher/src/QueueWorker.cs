/*
 * Runs one IWorker on a BackgroundWorker thread. Each run walks the subfolders of the worker's
 * ParentDirectory and calls the worker's Start once for every folder whose name parses as a client
 * number. A SecurityProtocol instance is held while clients are handled. Stop cancels both this
 * loop and the worker.
 */
namespace Common.Business.ReWe.ML.QueueWatcher
{
    using System;
    using System.ComponentModel;
    using System.IO;

    internal class QueueWorker : IDisposable {
		private IWorker _worker;
		private BackgroundWorker _backgroundWorker;
		private SecurityProtocol _securityProtocol;

		public string WorkerName => _worker?.GetType().Name ?? "";
		public bool IsBusy => _backgroundWorker.IsBusy;

		public QueueWorker(IWorker worker) {
			_worker = worker;
			_backgroundWorker = new BackgroundWorker {
				WorkerSupportsCancellation = true
			};

			_backgroundWorker.DoWork += Worker_DoWork;
		}

		public void Start() {
			Static.TraceInformation($">>> Starting QueueWorker for {WorkerName}");

			// RunWorkerAsync throws InvalidOperationException while a previous run is still busy.
			_backgroundWorker?.RunWorkerAsync();
		}

		public void Stop() {
			Static.TraceInformation($"<<< Stopping QueueWorker for {WorkerName}");

			// CancelAsync only sets CancellationPending, which the loop checks between client
			// folders; the worker's own Stop takes effect between files.
			_backgroundWorker?.CancelAsync();

			_worker?.Stop();
		}

		public void ReSet() {
			_worker.ReSet();
		}

		private void Worker_DoWork(object sender, DoWorkEventArgs e) {
			DirectoryInfo dirInfo = new DirectoryInfo(_worker.ParentDirectory);

			try {
				if (dirInfo.Exists) {
					foreach (DirectoryInfo dir in dirInfo.EnumerateDirectories()) {
						if (ExtractClientNumber(dir.Name, out long clientNumber, out bool officeClient)) {
							// Created lazily, so a run with no client folder never switches the
							// TLS setting; the finally block disposes it.
							if (_securityProtocol == null)
								_securityProtocol = new SecurityProtocol();

							_worker.Start(dir, clientNumber, officeClient);
						}

						if (_backgroundWorker.CancellationPending) {
							Static.TraceInformation($"QueueWorker for {WorkerName} cancelled");
							break;
						}
					}
				}
			} catch (Exception ex) {
				Static.TraceError(ex);
			} finally {
				if (_securityProtocol != null) {
					_securityProtocol.Dispose();
					_securityProtocol = null;
				}
			}
		}

		/// <summary>
		/// "K123" or "k123" gives office client 123 and "123" gives client 123; a name that fails
		/// to parse, such as "abc" or a lone "K", gives -1 and false.
		/// </summary>
		private bool ExtractClientNumber(string dirName, out long clientNumber, out bool officeClient) {
			// Office-Clients beginnen mit "K", xxx-Clients nicht...
			if (dirName.ToLower().StartsWith("k")) {
				officeClient = true;
				dirName = dirName.Substring(1);
			}
			else {
				officeClient = false;
			}

			if (long.TryParse(dirName, out clientNumber))
				return true;

			clientNumber = -1;
			return false;
		}

		public void Dispose() {
			if (_backgroundWorker != null) {
				_backgroundWorker.Dispose();
				_backgroundWorker = null;
			}

			if (_worker != null) {
				_worker.Dispose();
				_worker = null;
			}

			if (_securityProtocol != null) {
				_securityProtocol.Dispose();
				_securityProtocol = null;
			}
		}
	}
}
