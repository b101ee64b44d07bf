using System;

namespace Renrotec.TransactionManagement
{
    /// <summary>
    /// A named counter from start to max by step; after max it starts again at start. Serializable
    /// so the repository can store the counter between runs.
    /// </summary>
    [Serializable]
    public class NumberSequence : INumberSequence
    {
        public string Name { get; set; }
        public int Start { get; set; }
        public int Max { get; set; }
        public int Step { get; set; }
        public int Current { get; set; }

        public NumberSequence()
        {
        }

        public NumberSequence(string name, int start, int max, int step)
        {
            Name = name;
            Start = start;
            Max = max;
            Step = step;
            Current = start;
        }

        public int GetNext()
        {
            int number = Current;
            // long, so that a step past int.MaxValue wraps instead of overflowing.
            long next = (long)Current + Step;
            Current = next > Max ? Start : (int)next;
            return number;
        }
    }
}
