using System;

namespace CyvoFen.Toolbox.Scientist
{
    /// <summary>
    /// An observation that holds on to a type.
    /// </summary>
    /// <typeparam name="T">The return value of the experiment.</typeparam>
    internal class Observation<T> : Observation
    {
        /// <summary>
        /// A constructor specifying a return value.
        /// </summary>
        /// <param name="returnValue">The return value of the experiment.</param>
        /// <param name="duration">The amount of time the experiment took.</param>
        public Observation(T returnValue, TimeSpan duration)
        {
            // Both the typed and untyped copies are kept, so comparers get T while publishers can
            // read the value without knowing T.
            TypedReturnValue = returnValue;
            ReturnValue = returnValue;
            ThrewException = false;
            Duration = duration;
        }

        /// <summary>
        /// A constructor taking an exception that was thrown during the experiment.
        /// </summary>
        /// <param name="exception">The exception that was thrown during the experiment.</param>
        /// <param name="duration">The amount of time the experiment took.</param>
        public Observation(Exception exception, TimeSpan duration)
        {
            // The return value stays at its default here; callers must check ThrewException before
            // reading it.
            Exception = exception;
            ThrewException = true;
            Duration = duration;
        }

        /// <summary>
        /// The return value typed.
        /// </summary>
        public T TypedReturnValue { get; private set; }
    }
}
