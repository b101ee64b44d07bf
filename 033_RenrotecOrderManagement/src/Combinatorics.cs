using System.Collections.Generic;
using System.Linq;

namespace Renrotec.OrderManagement
{
    /// <summary>
    /// Combinations that take one element from each of several sequences (their cartesian
    /// product). An empty sequence among them gives no combinations.
    /// </summary>
    public class Combinatorics
    {
        public IEnumerable<IEnumerable<T>> Combinations<T>(IEnumerable<T>[] sequences)
        {
            IEnumerable<IEnumerable<T>> combinations = new[] { Enumerable.Empty<T>() };
            foreach (var sequence in sequences)
            {
                var items = sequence.ToList();
                combinations = combinations.SelectMany(combination => items.Select(item => combination.Concat(new[] { item })));
            }
            return combinations;
        }
    }
}
