/*
 * Hands out the next number for a given range, creating and storing that range's sequence the
 * first time it is requested. Each call runs under one shared lock, so the repository's retrieve,
 * draw and save steps never interleave between threads.
 */
namespace Renrotec.TransactionManagement
{
    public static class NumberGeneratorService
    {
        #region Private Member Variables

        private static NumberSequenceRepository repository;
        private static readonly object syncRoot = new object();

        #endregion

        #region Public Methods

        public static int GetNextNumber(NumberSequenceRange range)
        {
            lock (syncRoot)
            {
                // The repository is created lazily inside the lock, so only one instance is ever
                // built.
                if (repository == null)
                {
                    repository = new NumberSequenceRepository();
                }
                var sequence = repository.Retrieve(range);
                if (sequence == null)
                {
                    sequence = NumberSequenceFactory.Create(range);
                    repository.Save(range, sequence);
                }
                var number = sequence.GetNext();
                // The sequence is saved again after the draw so the repository holds its state
                // after GetNext.
                repository.Save(range, sequence);
                return number;
            }
        }

        #endregion
    }
}
