using System;

namespace CyvoFen.Core.DTO.Data
{
    /// <summary>
    /// One line of a printed check: an item, a component, an adjustment or a serving option.
    /// </summary>
    [Serializable]
    public abstract class OrderedItem : ICloneable
    {
        public Guid Id { get; set; }
        public Guid? ParentId { get; set; }
        public string Name { get; set; }
        public decimal Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal ExtendedPrice { get; set; }
        public decimal Tax { get; set; }
        public string SeatNumber { get; set; }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }
}
