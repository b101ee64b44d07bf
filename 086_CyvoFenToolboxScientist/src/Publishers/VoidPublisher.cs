using System.Threading.Tasks;

namespace CyvoFen.Toolbox.Scientist.Publishers
{
    /// <summary>
    /// A publisher that does absolutely nothing.
    /// </summary>
    internal class VoidPublisher : IFindingPublisher
    {
        /// <summary>
        /// A completed task.
        /// </summary>
        private static Task _completedTask = Task.FromResult<object>(null);

        /// <summary>
        /// Does nothing.  Doesn't fail.
        /// </summary>
        /// <param name="result">A Result to Publish.</param>
        /// <returns>A void task.</returns>
        public Task PublishAsync(Finding result)
        {
            // The returned task is always already completed. Awaiting it never yields and never
            // throws.
            return _completedTask;
        }
    }
}
