namespace CyvoFen.Toolbox.Scientist
{
    /// <summary>
    /// A finding represents a single invocation of an experiment.
    /// </summary>
    public class Finding
    {
        /// <summary>
        /// Initializes a new instance of a finding.
        /// </summary>
        /// <param name="experimentName">The name of the experiment.</param>
        /// <param name="control">The control method's observation.</param>
        /// <param name="candidate">The candidate method's observation.</param>
        /// <param name="matched">Pass/Fail of the experiment.</param>
        public Finding(string experimentName, Observation control, Observation candidate, bool matched)
        {
            // The finding only carries what it is given. Matched is worked out beforehand by the
            // builder, not recomputed from the two observations.
            ExperimentName = experimentName;
            Matched = matched;
            // Control and Candidate are exposed untyped, so publishers can handle findings of any
            // experiment type in one place.
            Control = control;
            Candidate = candidate;
        }

        #region Properties

        /// <summary>
        /// The title of the experiment.
        /// </summary>
        public string ExperimentName { get; private set; }

        /// <summary>
        /// Whether the observations were equivalent.
        /// </summary>
        public bool Matched { get; private set; }

        /// <summary>
        /// The observational information of the control method.
        /// </summary>
        public Observation Control { get; private set; }

        /// <summary>
        /// The observational information of the candidate method.
        /// </summary>
        public Observation Candidate { get; private set; }

        #endregion
    }
}
