using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace CyvoFen.Toolbox.Scientist.Publishers
{
    /// <summary>
    /// A publisher that stores results in memory.
    /// </summary>
    public class InMemoryPublisher : IFindingPublisher
    {
        /// <summary>
        /// A single completed task is shared by all calls, so publishing allocates no new task.
        /// </summary>
        private static Task _completedTask = Task.FromResult<object>(null);
        
        /// <summary>
        /// Initializes a new instance of an InMemory Publisher.
        /// </summary>
        public InMemoryPublisher()
        {
            // A concurrent bag lets experiments on several threads add findings at once. It keeps
            // no order, so findings are not in run order.
            Findings = new ConcurrentBag<Finding>();
        }

        /// <summary>
        /// All of the results published.
        /// </summary>
        public ConcurrentBag<Finding> Findings { get; private set; }

        /// <summary>
        /// Publishes a result to the list, asynchronously.
        /// </summary>
        /// <param name="result">A Result to Publish.</param>
        /// <returns>A completed task</returns>
        public Task PublishAsync(Finding result)
        {
            // The add happens before the return, so the finding is visible as soon as PublishAsync
            // returns.
            Findings.Add(result);
            return _completedTask;
        }
    }
}
