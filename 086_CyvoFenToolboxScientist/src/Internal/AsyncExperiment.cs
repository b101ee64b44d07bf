using CyvoFen.Toolbox.Scientist.Publishers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

namespace CyvoFen.Toolbox.Scientist.Internal
{
    /// <summary>
    /// An asynchronous experiment.
    /// </summary>
    /// <typeparam name="T">The return type of the experiments.</typeparam>
    internal class AsyncExperiment<T> : IAsyncExperimentDesign<T>
    {
        private Func<Task<T>> _use;
        private Func<Task<T>> _try;
        private IEqualityComparer<T> _comparer;
        private Laboratory _lab;
        private string _experimentName;

        /// <summary>
        /// The default check always returns true, so an experiment runs unless RunIf supplies
        /// another check.
        /// </summary>
        private static bool True() { return true; }
        private Func<bool> _runIf = True;

        /// <summary>
        /// Initializes a new instance of an async experiment.
        /// </summary>
        /// <param name="lab">The laboratory in which to run the experiment.</param>
        /// <param name="experimentName">The name of the experiment.</param>
        /// <param name="design">The experiment design delegate.</param>
        public AsyncExperiment(Laboratory lab, string experimentName, Action<IAsyncExperimentDesign<T>> design)
        {
            _lab = lab;
            _experimentName = experimentName;
            // The designer runs against this instance, so Use, Try and Compare set its fields
            // directly. Calling any of them twice throws.
            design(this);
            // Validation runs after design, so missing pieces are reported before any control or
            // candidate runs.
            Validate();
        }

        /// <summary>
        /// Ensures that all of the required pieces of the experiment are present.
        /// </summary>
        private void Validate()
        {
            if (_use == null)
            {
                throw new InvalidOperationException("Control function is required.");
            }

            if (_try == null)
            {
                throw new InvalidOperationException("Trial function is required.");
            }

            if (_comparer == null)
            {
                throw new InvalidOperationException("Equality comparer is required");
            }
        }

        /// <summary>
        /// Sets the access check function.
        /// </summary>
        /// <param name="check">A delegate that when run indicates whether instead of running a scientific experiment, the control function should simply be run.</param>
        void IAsyncExperimentDesign<T>.RunIf(Func<bool> check)
        {
            // RunIf has no duplicate guard, unlike the other setters; a later call replaces the
            // earlier check.
            _runIf = check;
        }

        /// <summary>
        /// Sets the function for the control observation.
        /// </summary>
        /// <param name="action">Sets the method to run for the control flow.</param>
        void IAsyncExperimentDesign<T>.Use(Func<Task<T>> action)
        {
            if (_use != null)
            {
                throw new InvalidOperationException("Control function has already been set.");
            }

            _use = action;
        }

        /// <summary>
        /// Sets the function for the candidate observation.
        /// </summary>
        /// <param name="action">Sets the method to run for the candidate observation.</param>
        void IAsyncExperimentDesign<T>.Try(Func<Task<T>> action)
        {
            if (_try != null)
            {
                throw new InvalidOperationException("Candidate function has already been set.");
            }

            _try = action;
        }

        /// <summary>
        /// Sets the equality comparer delegate.
        /// </summary>
        /// <param name="comparer">A delegate that compares the two values for equality.</param>
        void IAsyncExperimentDesign<T>.Compare(Func<T, T, bool> comparer)
        {
            ((IAsyncExperimentDesign<T>)this).Compare(new LambdaComparer<T>(comparer));
        }

        /// <summary>
        /// Sets the equality comparer.
        /// </summary>
        /// <param name="comparer">A comparer class that implements the IEqualityComparer of T</param>
        void IAsyncExperimentDesign<T>.Compare(IEqualityComparer<T> comparer)
        {
            if (_comparer != null)
            {
                throw new InvalidOperationException("Equality comparer has already been set.");
            }
            _comparer = comparer;
        }

        /// <summary>
        /// Runs the experiment.
        /// </summary>
        /// <returns>The value of the experiment.</returns>
        public Task<T> RunAsync()
        {
            // The check runs once per experiment, before anything else. Any exception it throws
            // reaches the caller.
            if (_runIf())
            {
                return RunExperimentAsync();
            }

            // When the check is false, the control's task is returned directly: nothing is timed,
            // compared or published.
            return _use();
        }

        /// <summary>
        /// Performs all of the steps required to run an experiment and publish the results.
        /// 
        /// This method awaits each step without capturing the context, so the experiment
        /// may continue on a different thread.
        /// </summary>
        /// <returns>The control observation's awaitable value.</returns>
        private async Task<T> RunExperimentAsync()
        {
            // Control and candidate run one after the other, never at the same time. The candidate
            // starts only after the control's task has finished.
            var control = await ObserveAsync(_use).ConfigureAwait(false);
            var candidate = await ObserveAsync(_try).ConfigureAwait(false);

            var finding = new FindingBuilder<T>()
                .ForExperiment(_experimentName)
                .WithControl(control)
                .WithCandidate(candidate)
                .WithComparer(_comparer)
                .Build();

            // Publishing is awaited, so the returned task completes only after the publisher
            // finishes, and a publisher fault becomes the caller's fault.
            await _lab.Publisher.PublishAsync(finding).ConfigureAwait(false);

            if (control.ThrewException)
            {
                // The control's exception reaches the caller only after the finding has been
                // published.
                throw control.Exception;
            }

            return control.TypedReturnValue;
        }

        /// <summary>
        /// Runs an awaitable function and creates an observation.
        /// </summary>
        /// <param name="func">A delegate for the awaitable function to observe.</param>
        /// <returns>The observation of the awaited function.</returns>
        private async Task<Observation<T>> ObserveAsync(Func<Task<T>> func)
        {
            // The timing covers the delegate call and the full wait for its task, so Duration
            // includes any asynchronous wait.
            var sw = Stopwatch.StartNew();

            try
            {
                // Exceptions are caught whether the delegate throws synchronously or its task
                // faults, and both are recorded as observations.
                var returnValue = await func().ConfigureAwait(false);
                sw.Stop();
                return new Observation<T>(returnValue, sw.Elapsed);
            }
            catch (Exception ex)
            {
                sw.Stop();
                return new Observation<T>(ex, sw.Elapsed);
            }
        }
    }
}
