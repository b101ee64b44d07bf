using System;
using System.Threading.Tasks;

using CyvoFen.Toolbox.Scientist.Internal;
using CyvoFen.Toolbox.Scientist.Publishers;

namespace CyvoFen.Toolbox.Scientist
{
    /// <summary>
    /// An experiment with associated state.
    /// </summary>
    public class Laboratory
    {
        /// <summary>
        /// Initializes a laboratory.
        /// </summary>
        public Laboratory()
        {
            // A new lab discards every finding until a caller assigns a real publisher.
            Publisher = new VoidPublisher();
        }

        /// <summary>
        /// The publisher associated with this lab.
        /// </summary>
        public IFindingPublisher Publisher { get; set; }

        /// <summary>
        /// Creates and runs a new synchronous experiment.
        /// </summary>
        /// <typeparam name="T">The return type of the experiment.</typeparam>
        /// <param name="name">The name of the experiment</param>
        /// <param name="designer">A delegate for designing an experiment.</param>
        /// <returns>The value of the control.</returns>
        public T Experiment<T>(string name, Action<IExperimentDesign<T>> designer)
        {
            // The constructor runs the designer and validates it, so a design missing Use, Try or
            // Compare throws here, before either function runs.
            var experiment = new Experiment<T>(this, name, designer);
            // The caller always gets the control's value, or the control's exception rethrown; the
            // candidate's outcome only reaches the publisher.
            return experiment.Run();
        }

        /// <summary>
        /// Creates and runs a new asynchronous experiment.
        /// </summary>
        /// <typeparam name="T">The return type of the experiment.</typeparam>
        /// <param name="name">The name of the experiment.</param>
        /// <param name="designer">A delegate for designing an experiment.</param>
        /// <returns>The awaitable value of the control.</returns>
        public Task<T> ExperimentAsync<T>(string name, Action<IAsyncExperimentDesign<T>> designer)
        {
            // Construction runs the designer and validates it synchronously, so design errors
            // throw from this call rather than from the returned task.
            var experiment = new AsyncExperiment<T>(this, name, designer);
            return experiment.RunAsync();
        }

    }
}
