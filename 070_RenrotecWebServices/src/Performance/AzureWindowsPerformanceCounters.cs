/*
 * Samples machine-wide processor, memory and disk counters, thread-pool headroom and four shared
 * queue lengths on a background thread, and sends each reading through
 * PerformanceCounterFactory.TrackMetric. The constructor only builds the thread. Start launches it
 * only when metrics were enabled at construction. The loop runs until telemetry reports itself
 * disabled or Dispose cancels the shared token, which both ends the loop and wakes it early from
 * its wait. Dispose also flushes buffered telemetry, once.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Renrotec.Common.Performance;
using log4net;

namespace Renrotec.WebServices.Performance
{
    public class AzureWindowsPerformanceCounters : IDisposable
    {
        private static readonly ILog Log = PerformanceCounterFactory.Logger;

        /// <summary>
        /// When false, Start never runs the worker, but Dispose still cancels and flushes.
        /// </summary>
        private readonly bool _metricsEnabled;
        private readonly TimeSpan _collectionInterval;
        private readonly Thread _workerThread;
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly CancellationToken _cancellationToken;

        public AzureWindowsPerformanceCounters(bool metricsEnabled, TimeSpan collectionInterval)
        {
            // A zero interval would make WaitOne return at once and the loop sample without
            // pausing, so only positive intervals are accepted.
            if (collectionInterval <= TimeSpan.Zero) throw new ArgumentOutOfRangeException("collectionInterval");

            _cancellationTokenSource = new CancellationTokenSource();
            _cancellationToken = _cancellationTokenSource.Token;
            _metricsEnabled = metricsEnabled;
            _collectionInterval = collectionInterval;
            // Background so a still-running sampler does not keep the process alive at shutdown.
            _workerThread = new Thread(DoWork) { IsBackground = true };
        }

        public void Start()
        {
            // After Dispose the token is cancelled, so a late Start fails here instead of starting
            // a thread that would exit straight away.
            if (_cancellationToken.IsCancellationRequested) throw new ObjectDisposedException("AzureWindowsPerformanceCounters");
            if (_metricsEnabled)
            {
                _workerThread.Start();
            }
        }

        private void DoWork()
        {
            Log.Debug("Windows performance collector thread started....");
            try
            {
                // Counters are created on the worker thread, so a missing category fails inside
                // the try below and is only logged. A rate counter such as processor time needs
                // two samples, so its first NextValue reads 0.
                var cpuCounter = new PerformanceCounter
                {
                    CategoryName = "Processor",
                    CounterName = "% Processor Time",
                    InstanceName = "_Total"
                };

                var availableMemory = new PerformanceCounter
                {
                    CategoryName = "Memory",
                    CounterName = "Available MBytes",
                };

                var diskFree = new PerformanceCounter
                {
                    CategoryName = "LogicalDisk",
                    CounterName = "% Free Space",
                    InstanceName = "_Total"
                };

                int worker, ioCompletion;
                // Both conditions are re-checked after every wait, so disabling telemetry also
                // stops the sampler within one interval.
                while (PerformanceCounterFactory.IsEnabled && !_cancellationToken.IsCancellationRequested)
                {
                    PerformanceCounterFactory.TrackMetric("CPU % Utilization", cpuCounter.NextValue());
                    PerformanceCounterFactory.TrackMetric("Available Memory (MB)", availableMemory.NextValue());
                    PerformanceCounterFactory.TrackMetric("Total % Free Disk Space", diskFree.NextValue());

                    // Only the worker-thread count is reported; the I/O completion count is read
                    // but not sent.
                    ThreadPool.GetAvailableThreads(out worker, out ioCompletion);
                    PerformanceCounterFactory.TrackMetric("Available Threads", worker);
                    // Interlocked.Read gives an untorn 64-bit read of counters that other threads
                    // update concurrently.
                    PerformanceCounterFactory.TrackMetric("Socket Message Queue", Interlocked.Read(ref Measurements.DispatchSocketMessagesQueueLength));
                    PerformanceCounterFactory.TrackMetric("Notify Listener Queue", Interlocked.Read(ref Measurements.NotifyListenersWaitQueueLength));
                    PerformanceCounterFactory.TrackMetric("Transaction Number Queue", Interlocked.Read(ref Measurements.TransactionNumberQueueLength));
                    PerformanceCounterFactory.TrackMetric("Kitchen Print Queue", Interlocked.Read(ref Measurements.KitchenPrinterQueueLength));

                    // Waiting on the token's handle instead of sleeping lets Cancel in Dispose
                    // wake the loop immediately. The return value is ignored because the loop
                    // condition checks cancellation itself.
                    _cancellationToken.WaitHandle.WaitOne(_collectionInterval);
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the sampler thread for good after logging; nothing restarts
                // it.
                Log.Error(ex);
            }
        }

        public void Dispose()
        {
            // A second Dispose sees the already-cancelled token and does nothing, so Cancel and
            // Flush run at most once.
            if (!_cancellationToken.IsCancellationRequested)
            {
                Log.Debug("Windows performance collector thread stopping....");
                // Dispose returns without waiting for the worker thread, which exits at its next
                // check of the token.
                _cancellationTokenSource.Cancel();
                _cancellationTokenSource.Dispose();
                PerformanceCounterFactory.Flush();
            }
        }
    }
}
