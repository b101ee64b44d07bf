using System;
using System.Collections.Generic;

namespace CyvoFen.Toolbox.Scientist
{
    /// <summary>
    /// A builder interface that allows you to supply scientific methods to your experiment run.
    /// </summary>
    /// <typeparam name="T">The expected return type of all experiment runs.</typeparam>
    public interface IExperimentDesign<T>
    {
        /// <summary>
        /// If run returns true, will execute the trial and observe and publish results. 
        /// 
        /// If run returns false, the trial run will return return the use value only.
        /// </summary>
        /// <param name="check">A delegate function will be invoked to determine if the experiment is to be run or not.</param>
        void RunIf(Func<bool> check);

        /// <summary>
        /// What's being *trusted* - use is the current accepted behavior of the experiment. 
        /// 
        /// Use is the value returned from an experiment run.
        /// </summary>
        /// <param name="action">A delegate function that returns a value T.</param>
        void Use(Func<T> action);

        /// <summary>
        /// What's being *evaluated* - try is the candidate behavior that we experiment to determine if the candidate is equivalent or not to the use method.
        /// </summary>
        /// <param name="action">A delegate function that returns a value T.</param>
        void Try(Func<T> action);

        /// <summary>
        /// An alternative delegate syntax for passing a comparison function to the experiment evaluation.
        /// </summary>
        /// <param name="comparer">A delegate that compares two instances of T for equivalency.</param>
        void Compare(Func<T, T, bool> comparer);

        /// <summary>
        /// Compares the experiment results for equivalency, returning true for a candidate success.
        /// </summary>
        /// <param name="comparer">A class that implements IEqualityComparer of T.</param>
        void Compare(IEqualityComparer<T> comparer);
    }
}
