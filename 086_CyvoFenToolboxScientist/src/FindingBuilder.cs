using System;
using System.Collections.Generic;

namespace CyvoFen.Toolbox.Scientist
{
    /// <summary>
    /// A builder for the finding class.
    /// </summary>
    internal class FindingBuilder<T>
    {
        private string _experimentName;
        private Observation<T> _control;
        private Observation<T> _candidate;
        private IEqualityComparer<T> _comparer;

        /// <summary>
        /// Sets the experiment name.
        /// </summary>
        /// <param name="experimentName">The name of the experiment.</param>
        /// <returns>The instance of Finding Builder.</returns>
        public FindingBuilder<T> ForExperiment(string experimentName)
        {
            _experimentName = experimentName;
            return this;
        }

        /// <summary>
        /// Specify the control observation.
        /// </summary>
        /// <param name="control">The control observation.</param>
        /// <returns>The instance of Finding Builder.</returns>
        public FindingBuilder<T> WithControl(Observation<T> control)
        {
            _control = control;
            return this;
        }

        /// <summary>
        /// Specify the candidate observation.
        /// </summary>
        /// <param name="candidate">The candidate observation.</param>
        /// <returns>The instance of Finding Builder.</returns>
        public FindingBuilder<T> WithCandidate(Observation<T> candidate)
        {
            _candidate = candidate;
            return this;
        }

        /// <summary>
        /// Specify the comparer.
        /// </summary>
        /// <param name="comparer">The comparer.</param>
        /// <returns>The instance of Finding Builder.</returns>
        public FindingBuilder<T> WithComparer(IEqualityComparer<T> comparer)
        {
            _comparer = comparer;
            return this;
        }

        /// <summary>
        /// Builds a finding with the passed experiment information.
        /// </summary>
        /// <returns>A finding instance.</returns>
        public Finding Build()
        {
            // All four parts are required. A missing one means the experiment was never set up, so
            // no partial finding is produced.
            if (_experimentName == null || _control == null || _candidate == null || _comparer == null)
            {
                throw new InvalidOperationException("Not built yet");
            }

            // Equivalence is decided once, at build time, with the comparer as it stands then.
            var comparison = ObservationsAreEquivalent();
            var finding = new Finding(_experimentName, _control, _candidate, comparison);
            return finding;
        }

        /// <summary>
        /// There are three cases. If both returned values, the comparer decides. If only one threw,
        /// they never match. If both threw, they match only when the exception types are the same
        /// and the messages are equal as strings.
        /// </summary>
        private bool ObservationsAreEquivalent()
        {
            // if they're both exceptions, but of the same type and with
            // the same message, treat them as equivalent
            var bothExceptions = _control.ThrewException && _candidate.ThrewException;

            // if neither has an exception thrown, we are going to use the typed comparer
            // with the typed return values.
            if (!_control.ThrewException && !_candidate.ThrewException)
            {
                return _comparer.Equals(_control.TypedReturnValue, _candidate.TypedReturnValue);
            }

            // The inner exception and the stack trace are not compared. For example, two
            // ArgumentExceptions with the same message match even if they were thrown from
            // different places.
            return (bothExceptions && _control.Exception.GetType() == _candidate.Exception.GetType() &&
                    _control.Exception.Message == _candidate.Exception.Message);
        }
    }
}
