using CyvoFen.Toolbox.Scientist.Publishers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

namespace CyvoFen.Toolbox.Scientist.Internal
{
    /// <summary>
    /// A synchronous experiment.
    /// </summary>
    /// <typeparam name="T">The return type of the experiment.</typeparam>
    internal class Experiment<T> : IExperimentDesign<T>
    {
        private Func<T> _use;
        private Func<T> _try;
        private IEqualityComparer<T> _comparer;
        private Laboratory _lab;
        private string _experimentName;

        /// <summary>
        /// Default check; experiments always run unless RunIf replaces this.
        /// </summary>
        private static bool True() { return true; }
        private Func<bool> _runIf = True;

        /// <summary>
        /// Initializes a new instance of an experiment.
        /// </summary>
        /// <param name="lab">The laboratory in which to run the experiment.</param>
        /// <param name="experimentName">The name of the experiment.</param>
        /// <param name="design">The experiment design delegate.</param>
        public Experiment(Laboratory lab, string experimentName, Action<IExperimentDesign<T>> design)
        {
            _lab = lab;
            _experimentName = experimentName;
            // Design calls mutate this instance; a second Use, Try or Compare throws from inside
            // the designer.
            design(this);
            // Validate after the designer so an incomplete design fails before running anything.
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
                throw new InvalidOperationException("Equality comparer is required.");
            }
        }

        /// <summary>
        /// Provides a function to be run to determine if we are to run an experiment.
        /// 
        /// True = Experiment, False = Use, only
        /// </summary>
        /// <param name="check">The function to be run prior to running an experiment.</param>
        void IExperimentDesign<T>.RunIf(Func<bool> check)
        {
            // Not guarded like the other setters: a later RunIf call overrides an earlier one.
            _runIf = check;
        }

        /// <summary>
        /// Provides a function to be run as the control.
        /// </summary>
        /// <param name="action">The control function.</param>
        void IExperimentDesign<T>.Use(Func<T> action)
        {
            if (_use != null)
            {
                throw new InvalidOperationException("Control function has already been set.");
            }

            _use = action;
        }

        /// <summary>
        /// Provides a function to be run as the candidate.
        /// </summary>
        /// <param name="action">The candidate function.</param>
        void IExperimentDesign<T>.Try(Func<T> action)
        {
            if (_try != null)
            {
                throw new InvalidOperationException("Candidate function has already been set.");
            }

            _try = action;
        }

        /// <summary>
        /// Provides a delegate function that can be used to evaluate equality between the results of the experiment.
        /// </summary>
        /// <param name="comparer">Compares the results of the experiment. Returns true if match.</param>
        void IExperimentDesign<T>.Compare(Func<T, T, bool> comparer)
        {
            ((IExperimentDesign<T>)this).Compare(new LambdaComparer<T>(comparer));
        }

        /// <summary>
        /// Provides an IEqualityComparer class for evaluating equality between the results of the experiment.
        /// </summary>
        /// <param name="comparer">IEqualityComparer type class</param>
        void IExperimentDesign<T>.Compare(IEqualityComparer<T> comparer)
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
        /// <returns>The control value of the experiment.</returns>
        public T Run()
        {
            // Evaluated on every Run; an exception from the check propagates to the caller
            // unobserved by any publisher.
            if (_runIf())
            {
                return RunExperiment();
            }

            // Bypass path: the control runs bare, so its exceptions propagate directly and no
            // finding is produced.
            return _use();
        }

        /// <summary>
        /// Performs all of the steps required to run an experiment and publish the results.
        /// </summary>
        /// <returns>The result of the control observation.</returns>
        private T RunExperiment()
        {
            // The control always runs first, then the candidate on the same thread; their
            // durations are sequential, not overlapping.
            var control = Observe(_use);
            var candidate = Observe(_try);

            var finding = new FindingBuilder<T>()
                .ForExperiment(_experimentName)
                .WithControl(control)
                .WithCandidate(candidate)
                .WithComparer(_comparer)
                .Build();

            // Publishing is not awaited: Run returns without waiting, and a faulting publisher
            // does not affect the caller's result.
            AttachErrorContinuation(_lab.Publisher.PublishAsync(finding));

            if (control.ThrewException)
            {
                // Raised only after the finding is handed to the publisher, so failed controls are
                // still recorded.
                throw control.Exception;
            }

            return control.TypedReturnValue;
        }

        /// <summary>
        /// Puts a continuation on a task that runs only when a task faults.
        /// </summary>
        /// <param name="task">The task to attach the continuation to.</param>
        /// <returns>The task that was passed in.</returns>
        private static Task AttachErrorContinuation(Task task)
        {
            // Reading t.Exception marks the fault as observed, so a failed publish is not reported
            // as an unobserved task exception.
            task.ContinueWith(t =>
            {
                GC.KeepAlive(t.Exception);
            }, TaskContinuationOptions.OnlyOnFaulted);

            return task;
        }

        /// <summary>
        /// Runs a function and creates an observation.
        /// </summary>
        /// <param name="func">The function to run to make an observation.</param>
        /// <returns>The observation after the function runs.</returns>
        private Observation<T> Observe(Func<T> func)
        {
            // Timing starts immediately before the call so Duration measures only the delegate.
            var sw = Stopwatch.StartNew();

            try
            {
                var returnValue = func();
                sw.Stop();
                return new Observation<T>(returnValue, sw.Elapsed);
            }
            catch (Exception ex)
            {
                sw.Stop();
                // Any exception from the delegate becomes an observation instead of escaping, so
                // the candidate cannot disturb the control's outcome.
                return new Observation<T>(ex, sw.Elapsed);
            }
        }
    }
}
