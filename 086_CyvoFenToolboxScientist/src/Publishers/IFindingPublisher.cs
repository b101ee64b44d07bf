using System.Threading.Tasks;

namespace CyvoFen.Toolbox.Scientist.Publishers
{
    /// <summary>
    /// An interface for publishing all results of experiments.
    /// </summary>
    /// <remarks>
    /// Users of this library are expected to implement an implementation of this interface to change
    /// the presentation, if any, of the experimental data.
    /// 
    /// While the results are available in memory, it is anticipated that the results must be stored
    /// in some place that will be subsequently viewable in order to do anything terribly useful.  The
    /// entire objective is to gather more information about alternate paths of your code in your application.
    /// </remarks>
    public interface IFindingPublisher
    {
        /// <summary>
        /// Publish a result to a representation. By default, results are discarded;
        /// this package also ships with an in-memory publisher that simply stores
        /// the results of the trial to memory.
        /// 
        /// Users of the library will need to inherit this interface to provide an actual
        /// implementation for the results to be published to.
        /// </summary>
        /// <param name="result">A Result to Publish.</param>
        /// <returns>An awaitable task to publish a result.</returns>
        Task PublishAsync(Finding result);
    }
}
