using System;

namespace CyvoFen.Core.DTO.Data
{
    /// <summary>
    /// A plain receipt line: an adjustment, a serving option or an information line.
    /// </summary>
    [Serializable]
    public class GenericOrderedItem : OrderedItem
    {
        public bool IsTaxExempt { get; set; }
    }
}
