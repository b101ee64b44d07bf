using System;

namespace CyvoFen.Toolbox.Scientist
{
    /// <summary>
    /// An observation of a single experiment run.
    /// </summary>
    public abstract class Observation
    {
        /// <summary>
        /// Can this observation only be created by internal classes, e.g. Observation&lt;T&gt;
        /// </summary>
        internal Observation()
        {
            
        }
        /// <summary>
        /// The result of the work in untyped form.
        /// </summary>
        public object ReturnValue { get; protected set; }

        /// <summary>
        /// If the function being tested threw an exception, it'll be here.
        /// </summary>
        public Exception Exception { get; protected set; }

        /// <summary>
        /// A flag indicating if the experiment threw an exception.
        /// </summary>
        public bool ThrewException { get; protected set; }

        /// <summary>
        /// The amount of time the experiment took.
        /// </summary>
        public TimeSpan Duration { get; protected set; }
    }
}
