/*
 * Drives the queue workers on a repeating timer. Each tick starts every idle QueueWorker and
 * counts consecutive ticks on which a worker is still busy. Once that count reaches
 * MaxWorkerBusyCount, the next busy tick stops the worker, waits ten seconds, resets it and starts
 * it again. Stop disables the timer, then stops and disposes every worker.
 */
namespace Common.Business.ReWe.ML.QueueWatcher
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;
	using System.Timers;

	internal class TimedWorkerStarter
	{
		private bool _cancelled;
		private System.Timers.Timer _timer;
		private List<QueueWorker> _queueWorkers;

		/// <summary>
		/// Overwritten in the constructor from the MaxWorkerBusyCount setting.
		/// </summary>
		private readonly int MAX_BUSY_COUNT = 10;
		private Dictionary<QueueWorker, int> _dictBusyCount = new Dictionary<QueueWorker, int>();

		public TimedWorkerStarter(IEnumerable<IWorker> workers) {
			int queueIntervalSeconds = Properties.Settings.Default.QueueInterval;
			MAX_BUSY_COUNT = Properties.Settings.Default.MaxWorkerBusyCount;

			if (workers.Any()) {
				// QueueInterval is in seconds: 60 gives a 60000 ms interval. With no workers
				// neither timer nor list exists, so Start and ticks do nothing.
				_timer = new System.Timers.Timer(queueIntervalSeconds * 1000);
				_timer.Elapsed += Timer_Elapsed;
				_timer.AutoReset = true;
				_queueWorkers = new List<QueueWorker>();
				foreach (IWorker worker in workers) {
					_queueWorkers.Add(new QueueWorker(worker));
				}
			} else
				Static.TraceError("Empty list of workers. No timer started.");
		}

		public void Start() {
			if (_timer != null) {
				Static.TraceInformation(">>> Starting Timer");
				// One tick runs synchronously first, so work begins at once instead of after the
				// first interval.
				Timer_Elapsed(this, null);
				_timer.Start();
			}
		}

		public void Stop() {
			Static.TraceInformation("<<< Stopping Timer and QueueWorkers");

			_cancelled = true;

			if (_timer != null) {
				_timer.Stop();
				_timer.Dispose();
				_timer = null;
			}

			if (_queueWorkers != null) {
				foreach (QueueWorker worker in _queueWorkers) {
					worker.Stop();
					worker.Dispose();
				}

				_queueWorkers.Clear();
			}

			_dictBusyCount?.Clear();
		}

		private void Timer_Elapsed(object sender, ElapsedEventArgs e) {
			if (_queueWorkers != null) {
				foreach (QueueWorker queueWorker in _queueWorkers) {
					// Haben wir einen "hängenden" QueueWorker?
					if (queueWorker.IsBusy) {
						if (!_dictBusyCount.TryGetValue(queueWorker, out int busyCount))
							busyCount = 0;

						// With a limit of 10, ten busy ticks in a row are tolerated and the
						// eleventh forces the stop and reset.
						if (busyCount < MAX_BUSY_COUNT) {
							_dictBusyCount[queueWorker] = ++busyCount;
							// Continuing here skips only the busy worker in this tick, not the
							// later ones.
							continue;
						} else {
							Static.TraceError($"Busy count exeeded: Stopping QueueWorker for {queueWorker.WorkerName}");
							queueWorker.Stop();

							// Wir lassen dem QueueWorker ein wenig Zeit, sich zu beruhigen, mit ReSet() soll er dann wieder gestartet werden...
							Thread.Sleep(10000);
							queueWorker.ReSet();
						}
					}

					// Reached when the worker was idle or has just been reset, so its busy streak
					// starts over.
					_dictBusyCount[queueWorker] = 0;
					if (!_cancelled) {
						queueWorker.Start();
					}
				}
			}
		}
	}
}
