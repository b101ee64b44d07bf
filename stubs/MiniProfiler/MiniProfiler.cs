// Stand-in for MiniProfiler 3: a profiler for the current call flow that times named steps and SQL commands.
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Threading;
using StackExchange.Profiling.Data;

namespace StackExchange.Profiling
{
    public class MiniProfiler : IDbProfiler
    {
        private static readonly AsyncLocal<MiniProfiler> _current = new AsyncLocal<MiniProfiler>();
        private readonly Stopwatch _watch = Stopwatch.StartNew();
        private readonly List<Timing> _timings = new List<Timing>();

        /// <summary>The profiler of this call flow; this code starts none, so it is null and no step is timed.</summary>
        public static MiniProfiler Current => _current.Value;

        /// <summary>Times a step of the current profiler until disposed; null (nothing timed) when none was started.</summary>
        public static Timing StepStatic(string name)
        {
            return Current?.Step(name);
        }

        public Timing Step(string name)
        {
            return new Timing(this, name, _watch.Elapsed);
        }

        internal TimeSpan Elapsed => _watch.Elapsed;

        internal void Add(Timing timing)
        {
            lock (_timings) _timings.Add(timing);
        }

        private readonly Dictionary<IDbCommand, Timing> _running = new Dictionary<IDbCommand, Timing>();

        void IDbProfiler.ExecuteStart(IDbCommand command, SqlExecuteType executeType)
        {
            lock (_running) _running[command] = Step(executeType + ": " + command.CommandText);
        }

        void IDbProfiler.ExecuteFinish(IDbCommand command, SqlExecuteType executeType)
        {
            Timing timing;
            lock (_running)
            {
                if (!_running.TryGetValue(command, out timing)) return;
                _running.Remove(command);
            }
            timing.Dispose();
        }
    }

    public class Timing : IDisposable
    {
        private readonly MiniProfiler _profiler;

        internal Timing(MiniProfiler profiler, string name, TimeSpan start)
        {
            _profiler = profiler;
            Name = name;
            Start = start;
        }

        public string Name { get; }
        public TimeSpan Start { get; }
        public TimeSpan? Duration { get; private set; }

        public void Dispose()
        {
            if (Duration != null) return;
            Duration = _profiler.Elapsed - Start;
            _profiler.Add(this);
        }
    }
}
