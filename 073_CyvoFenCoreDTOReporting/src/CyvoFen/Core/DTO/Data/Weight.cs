using System;

namespace CyvoFen.Core.DTO.Data
{
    /// <summary>
    /// The weight of an item sold by weight, as printed (e.g. 1.25 lb).
    /// </summary>
    [Serializable]
    public class Weight
    {
        public decimal Value { get; set; }
        public string UnitOfMeasureLabel { get; set; }
    }
}
