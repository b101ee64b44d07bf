using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CyvoFen.Toolbox.Scientist
{
    /// <summary>
    /// A builder interface that allows you to supply scientific methods to your async experiment run.
    /// </summary>
    /// <typeparam name="T">The expected return type of all experiment runs.</typeparam>
    public interface IAsyncExperimentDesign<T>
    {
        /// <summary>
        /// If run returns true, will execute the trial and observe and publish results. 
        /// 
        /// If run returns false, the trial run will return the control value only.
        /// </summary>
        /// <param name="check">A delegate function will be invoked to determine if the experiment is to be run or not.</param>
        void RunIf(Func<bool> check);

        /// <summary>
        /// The control of the experiment - a task with the current accepted behavior code 
        /// of the experiment, used as the observed control throughout an experiment.
        /// </summary>
        /// <param name="action">A delegate function for the awaitable control function.</param>
        void Use(Func<Task<T>> action);

        /// <summary>
        /// The trial method being evaluated for replacement based on experiment parameters. 
        /// This function runs after the use method so that its results can be compared.
        /// </summary>
        /// <param name="action">A delegate function for the awaitable trail function.</param>
        void Try(Func<Task<T>> action);

        /// <summary>
        /// An alternative way to pass a method that has two parameters to the Compare method.
        /// </summary>
        /// <param name="comparer">A delegate that compares two values of the T for equivalency. Returns true when passed.</param>
        void Compare(Func<T, T, bool> comparer);

        /// <summary>
        /// Compares the experiment results for equivalency, returning true for a candidate success.
        /// </summary>
        /// <param name="comparer">A class that implements IEqualityComparer of T.</param>
        void Compare(IEqualityComparer<T> comparer);
    }
}
