namespace Common.Business.ReWe.ML.QueueWatcher.Coraixx
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using Common.Business.ReWe.ML.Business.Tools;

    internal class CoraixxDownloadWorker : IWorker {
		private bool _cancel;
		private List<IWorkItem> _workItems;
		private DirectoryInfo _dirToDownload, _dirDownloading, _dirDownloaded;

		private DBConnection _dbConnection;

		public string ParentDirectory { get; }

		public CoraixxDownloadWorker(string parentDirectory) {
			ParentDirectory = parentDirectory;
			_workItems = new List<IWorkItem>();
		}

		public void Dispose() {
			foreach (IWorkItem workItem in _workItems) {
				workItem.Dispose();
			}

			_workItems.Clear();
		}

		/// <summary>
		/// Creates the per-client state folders ToDownload, Downloading and Downloaded if
		/// missing; a missing client folder leaves the fields null.
		/// </summary>
		private void InitDirs(DirectoryInfo parentDir) {
			// Clearing first means a client whose folder is missing does not reuse the previous
			// client's folders; Start then skips that client because _dirToDownload is null.
			_dirToDownload = _dirDownloading = _dirDownloaded = null;
			if (parentDir.Exists) {
				string path = Path.Combine(parentDir.FullName, WorkFile.State.ToDownload.ToString());
				_dirToDownload = new DirectoryInfo(path);

				if (!_dirToDownload.Exists)
					_dirToDownload.Create();

				path = Path.Combine(parentDir.FullName, WorkFile.State.Downloading.ToString());
				_dirDownloading = new DirectoryInfo(path);

				if (!_dirDownloading.Exists)
					_dirDownloading.Create();

				path = Path.Combine(parentDir.FullName, WorkFile.State.Downloaded.ToString());
				_dirDownloaded = new DirectoryInfo(path);

				if (!_dirDownloaded.Exists)
					_dirDownloaded.Create();
			}
		}

		/// <summary>
		/// Returns true only when the connection yields a non-null BO library; on a null result or
		/// an exception the field ends up null and Start does nothing for this client.
		/// </summary>
		private bool InitDBConnection() {
			try {
				_dbConnection = DBConnection.GetInstance();

				if (_dbConnection.GetBOLibrary("", "", false) != null)
					return true;

				_dbConnection = null;
				Static.TraceError("Can't load BOLibrary");

			} catch (Exception ex) {
				if (_dbConnection != null) {
					_dbConnection.Dispose();
					_dbConnection = null;
				}

				Static.TraceError(ex);
			}

			return false;
		}

		private void InitWorkItems() {
			foreach (IWorkItem workItem in _workItems) {
				workItem.Dispose();
			}

			_workItems.Clear();

			_workItems.Add(new WorkItems.CoraixxPredictDownloader(_dbConnection));
		}

		public void Start(DirectoryInfo dir, long clientNumber, bool officeClient) {
			if (_cancel) {
				Static.TraceInformation($"{this.GetType().Name} cancelled");
				return;
			}

			InitDirs(dir);
			if (_dirToDownload != null && InitDBConnection()) {
				InitWorkItems();
				try {
					foreach (FileInfo fileInfo in _dirToDownload.EnumerateFiles()) {
						WorkFile workFile = new WorkFile(fileInfo.FullName);
						IWorkItem workItem = null;
						// There is no break, so when several items accept the file, the last one
						// in the list handles it.
						foreach (IWorkItem wi in _workItems) {
							if (wi.AreYou(workFile))
								workItem = wi;
						}

						if (workItem != null) {
							// A false PreProcess skips the file without a trace entry; PostProcess
							// runs only after Process succeeds.
							if (workItem.PreProcess(clientNumber, officeClient)) {
								if (workItem.Process(clientNumber, officeClient)) {
									if (!workItem.PostProcess()) {
										Static.TraceError(workItem.GetType().Name + ".PostProcess failed", workFile);
									}
								} else {
									Static.TraceError(workItem.GetType().Name + ".Process failed", workFile);
								}
							}
						} else {
							Static.TraceError($"No WorkItem found for file {fileInfo.Name}", workFile);
						}

						// Cancellation is checked between files, so the file in progress is
						// handled before the loop stops.
						if (_cancel) {
							Static.TraceInformation($"{this.GetType().Name} cancelled");
							break;
						}
					}
				} catch (Exception ex) {
					Static.TraceError(ex);
				} finally {
					// Finish runs for each item even when processing threw; a failing Finish is
					// logged and the remaining items still finish.
					foreach (IWorkItem wi in _workItems) {
						try {
							wi.Finish();
						} catch (Exception ex) {
							Static.TraceError(ex);
						}
					}

					_workItems.Clear();

					if (_dbConnection != null) {
						_dbConnection.Dispose();
						_dbConnection = null;
					}
				}
			}
		}

		public void Stop() {
			_cancel = true;
			Static.TraceInformation($"<<< Stopping {this.GetType().Name}");
		}

		/// <summary>
		/// Acts only after Stop. It releases the connection and finishes any items a cancelled run
		/// left, then clears the flag so the next Start processes files again.
		/// </summary>
		public void ReSet() {
			if (_cancel) {
				if (_dbConnection != null) {
					_dbConnection.Dispose();
					_dbConnection = null;
				}

				foreach (IWorkItem wi in _workItems) {
					try {
						wi.Finish();
					} catch (Exception ex) {
						Static.TraceError(ex);
					}
				}

				_workItems.Clear();

				_cancel = false;
			}
		}
	}
} // namespace Common.Business.ReWe.ML.QueueWatcher.Coraixx
