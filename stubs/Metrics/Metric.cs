// Stand-in for Metrics.NET: Metric.Timer registry, Unit and the timer contexts the code uses.
using System;
using System.Collections.Concurrent;
using Metrics.Core;
using Metrics.Utils;

namespace Metrics
{
    public struct Unit
    {
        public static readonly Unit Calls = new Unit("Calls");

        public readonly string Name;

        public Unit(string name)
        {
            Name = name;
        }

        public override string ToString() => Name;
    }

    public interface Timer
    {
        TimerContext NewContext(string userValue = null);
        void Time(Action action, string userValue = null);
    }

    public struct TimerContext : IDisposable
    {
        private readonly TimerMetric _timer;
        private readonly long _start;
        private readonly string _userValue;

        internal TimerContext(TimerMetric timer, string userValue)
        {
            _timer = timer;
            _start = Clock.Nanoseconds;
            _userValue = userValue;
        }

        public void Dispose()
        {
            _timer?.Record(Clock.Nanoseconds - _start, _userValue);
        }
    }

    public static class Metric
    {
        private static readonly ConcurrentDictionary<string, TimerMetric> Timers = new ConcurrentDictionary<string, TimerMetric>();

        /// <summary>The same name gives the same timer.</summary>
        public static Timer Timer(string name, Unit unit)
        {
            return Timers.GetOrAdd(name, n => new TimerMetric(n, unit));
        }
    }
}

namespace Metrics.Utils
{
    public static class Clock
    {
        public static long Nanoseconds => (long)(System.Diagnostics.Stopwatch.GetTimestamp() * (1000000000.0 / System.Diagnostics.Stopwatch.Frequency));
    }
}

namespace Metrics.Core
{
    /// <summary>Counts the timed calls and keeps their total, minimum, maximum and last user value.</summary>
    public class TimerMetric : Timer
    {
        private readonly object _lock = new object();

        public TimerMetric(string name, Unit unit)
        {
            Name = name;
            Unit = unit;
            Min = long.MaxValue;
        }

        public string Name { get; }
        public Unit Unit { get; }
        public long Count { get; private set; }
        public long TotalNanoseconds { get; private set; }
        public long Min { get; private set; }
        public long Max { get; private set; }
        public string LastUserValue { get; private set; }

        public TimerContext NewContext(string userValue = null) => new TimerContext(this, userValue);

        public void Time(Action action, string userValue = null)
        {
            using (NewContext(userValue))
            {
                action();
            }
        }

        /// <summary>
        /// Each duration only updates these plain totals; the Metrics.NET timer also feeds a rate
        /// meter and a sampled histogram, which this stub does not keep.
        /// </summary>
        internal void Record(long nanoseconds, string userValue)
        {
            lock (_lock)
            {
                Count++;
                TotalNanoseconds += nanoseconds;
                Min = Math.Min(Min, nanoseconds);
                Max = Math.Max(Max, nanoseconds);
                LastUserValue = userValue;
            }
        }
    }
}
