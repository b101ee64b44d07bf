using CyvoFen.Toolbox.Scientist.Publishers;
using System;
using System.Threading.Tasks;

namespace CyvoFen.Toolbox.Scientist
{
    /// <summary>
    /// A wrapper class around a static version of Laboratory.
    /// </summary>
    public static class Science
    {
        /// <summary>
        /// The static lab starts with a publisher that discards everything, so calls made before
        /// any setup run both functions and publish nothing.
        /// </summary>
        static Science()
        {
            StaticLaboratory = new Laboratory()
            {
                Publisher = new VoidPublisher()
            };
        }

        /// <summary>
        /// An instance of the laboratory in which experiments will be run.
        /// </summary>
        public static Laboratory StaticLaboratory { get; private set; }

        /// <summary>
        /// The publisher associated with this static lab.
        /// </summary>
        public static IFindingPublisher Publisher
        {
            // This forwards to the shared lab. Setting it changes the publisher for every later
            // static experiment, on all threads.
            get
            {
                return StaticLaboratory.Publisher;
            }
            set
            {
                StaticLaboratory.Publisher = value;
            }
        }

        /// <summary>
        /// Creates and runs a new synchronous experiment.
        /// </summary>
        /// <typeparam name="T">The return type of the experiment.</typeparam>
        /// <param name="name">The name of the experiment</param>
        /// <param name="designer">A delegate for designing an experiment.</param>
        /// <returns>The value of the control.</returns>
        public static T Experiment<T>(string name, Action<IExperimentDesign<T>> designer)
        {
            // Every static call shares one lab, so the publisher in use is whichever was set most
            // recently when the experiment publishes.
            return StaticLaboratory.Experiment(name, designer);
        }

        /// <summary>
        /// Creates and runs a new asynchronous experiment.
        /// </summary>
        /// <typeparam name="T">The return type of the experiment.</typeparam>
        /// <param name="name">The name of the experiment.</param>
        /// <param name="designer">A delegate for designing an experiment.</param>
        /// <returns>The awaitable value of the control.</returns>
        public static Task<T> ExperimentAsync<T>(string name, Action<IAsyncExperimentDesign<T>> designer)
        {
            return StaticLaboratory.ExperimentAsync(name, designer);
        }
    }
}
